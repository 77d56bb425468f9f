/*
 * Tells whether a result column is a key: an identity (auto-increment) column or part of its
 * table's primary key.
 */
using System;
using System.Data;

namespace ObjectExtensions
{
    public static class ExtendDataColumn
    {
        public static bool IsKeyColumn(this DataColumn column)
        {
            return column.AutoIncrement
                || (column.Table != null && Array.IndexOf(column.Table.PrimaryKey, column) >= 0);
        }
    }
}
