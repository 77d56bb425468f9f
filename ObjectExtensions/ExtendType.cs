/*
 * Gives the default value of a type known only at run time: zero for value types, null otherwise.
 */
using System;

namespace ObjectExtensions
{
    public static class ExtendType
    {
        public static object GetDefaultValue(this Type type)
        {
            return type.IsValueType ? Activator.CreateInstance(type) : null;
        }
    }
}
