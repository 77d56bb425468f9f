/*
 * Stand-in for the maker's PaddedwallDAL library, which can't be had: data access as the program
 * calls it. SQL Server can't run here either, so the statements go to FolderServer, which answers
 * them from a folder of database files.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;

namespace PaddedwallDAL
{
    public class DAL
    {
        public string ConnectionString { get; set; }

        public DAL(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public DAL(PWConnectionString connectionString)
            : this(connectionString.ConnectionString)
        {
        }

        /// <summary>
        /// Opens the server and the connection's database.
        /// </summary>
        /// <returns>An empty string when both open, else the error's message.</returns>
        public string TestConnection()
        {
            try
            {
                new FolderServer(ConnectionString).Open();
                return string.Empty;
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        public DataTable GetData(string sql, SqlParameter[] parameters, CommandType commandType)
        {
            return new FolderServer(ConnectionString).Execute(sql, parameters ?? new SqlParameter[0], commandType);
        }

        /// <summary>
        /// Runs the query and makes one T a row, each column copied into T's property of the same name.
        /// </summary>
        public List<T> ExecuteQuery<T>(string sql, params SqlParameter[] parameters) where T : new()
        {
            List<T> result = new List<T>();
            DataTable table = GetData(sql, parameters, CommandType.Text);
            foreach (DataRow row in table.Rows)
            {
                T item = new T();
                foreach (DataColumn column in table.Columns)
                {
                    PropertyInfo property = typeof(T).GetProperty(column.ColumnName);
                    if (property == null || !property.CanWrite)
                    {
                        continue;
                    }
                    object value = row[column];
                    if (value == DBNull.Value)
                    {
                        value = property.PropertyType.IsValueType ? Activator.CreateInstance(property.PropertyType) : null;
                    }
                    else if (!property.PropertyType.IsInstanceOfType(value))
                    {
                        value = Convert.ChangeType(value, property.PropertyType);
                    }
                    property.SetValue(item, value);
                }
                result.Add(item);
            }
            return result;
        }
    }
}
