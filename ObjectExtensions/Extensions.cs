/*
 * Decides whether two values are equal by walking their structure. Primitives, enums, strings, date-times
 * and StringBuilders are compared directly, lists and arrays item by item, and any other object
 * property by property. The runtime type of the first argument picks the branch. Nested values go
 * back through the same method, so a whole object graph is compared down to its leaves.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Text;

namespace ObjectExtensions
{
    public static class Extensions
    {
        public static bool CompareEquals<T>(this T objectFromCompare, T objectToCompare, bool includeNonPublic = false)
        {
            // Two nulls count as equal. If exactly one side is null, IsEqual stays false and every
            // branch below is skipped.
            bool IsEqual = objectFromCompare == null && objectToCompare == null;
            if (!IsEqual && objectFromCompare != null && objectToCompare != null)
            {
                // The branch is chosen from the runtime type of the first object, not from T, so
                // CompareEquals<object> on a boxed int still takes the primitive path.
                Type t = objectFromCompare.GetType();
                if (t.IsPrimitive || t.IsEnum)
                {
                    IsEqual = objectFromCompare.Equals(objectToCompare);
                }
                else if (t == typeof(string))
                {
                    IsEqual = (objectFromCompare as string) == (objectToCompare as string);
                }
                else if (t.FullName.StartsWith("System.DateTime"))
                {
                    // Both values are formatted with ToString and parsed back, so only what that
                    // text form carries takes part in the tick comparison.
                    IsEqual = DateTime.Parse(objectFromCompare.ToString()).Ticks == DateTime.Parse(objectToCompare.ToString()).Ticks;
                }
                else if (t == typeof(StringBuilder))
                {
                    string strValueOfFromObject = (objectFromCompare as StringBuilder).ToString();
                    string strValueOfToObject = (objectToCompare as StringBuilder).ToString();
                    IsEqual = strValueOfFromObject == strValueOfToObject;
                }
                else if (t.IsGenericType || t.IsArray)
                {
                    // Generic types are read through Count and the get_Item indexer accessor,
                    // arrays through Length and Get; for example a List<int> of 3 items gives
                    // Count 3 and then get_Item(0), get_Item(1) and get_Item(2).
                    string MethodCall = t.IsGenericType ? "Count" : "Length";
                    string AccessMethod = t.IsGenericType ? "get_Item" : "Get";
                    PropertyInfo CountPI = t.GetProperty(MethodCall);
                    MethodInfo GetMet = t.GetMethod(AccessMethod);
                    // If either member is missing, IsEqual keeps the false it got from the null
                    // check, so such a type compares unequal.
                    if (CountPI != null && GetMet != null)
                    {
                        int ObjFromCount = (int)CountPI.GetValue(objectFromCompare, null);
                        int ObjToCount = (int)CountPI.GetValue(objectToCompare, null);
                        IsEqual = ObjFromCount == ObjToCount;
                        // Different counts end the comparison as unequal, while two empty
                        // collections stay equal without entering the loop.
                        if (IsEqual && ObjFromCount > 0)
                        {
                            for (int i = 0; i < ObjFromCount; i++)
                            {
                                object ArrayItmFrmObj = GetMet.Invoke(objectFromCompare, new object[] { i });
                                object ArrayItmToObj = GetMet.Invoke(objectToCompare, new object[] { i });
                                // Items are passed as object, so each pair again picks its branch
                                // from its own runtime type.
                                IsEqual = CompareEquals<object>(ArrayItmFrmObj, ArrayItmToObj);
                                if (!IsEqual)
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
                else
                {
                    BindingFlags flags = BindingFlags.Instance | BindingFlags.Public;
                    if (includeNonPublic == true)
                    {
                        flags |= BindingFlags.NonPublic;
                    }
                    // Properties are listed from the declared type T, but each value below is read
                    // by name from each object's own runtime type.
                    PropertyInfo[] myPropertyInfo = typeof(T).GetProperties(flags);

                    foreach (PropertyInfo pi in myPropertyInfo)
                    {
                        object value1 = objectFromCompare.GetType().GetProperty(pi.Name, flags).GetValue(objectFromCompare, null);
                        object value2 = objectToCompare.GetType().GetProperty(pi.Name, flags).GetValue(objectToCompare, null);

                        // A null on one side makes the pair unequal; nulls on both sides count as
                        // equal and the loop moves on.
                        if (value1 == null || value2 == null)
                        {
                            IsEqual = value1 == null && value2 == null;
                        }
                        else
                        {
                            // Both values are converted to the runtime type of the second object's
                            // property value before they are compared recursively.
                            Type targetType = value2.GetType();

                            IsEqual = CompareEquals(Convert.ChangeType(value1, targetType),
                                Convert.ChangeType(value2, targetType), includeNonPublic);
                        }

                        // The first unequal property stops the loop, so that mismatch is what the
                        // method returns.
                        if (!IsEqual)
                        {
                            break;
                        }
                    }
                }
            }
            return IsEqual;
        }
    }
}
