/*
 * String helpers for the generators: SQL LIKE matching, list membership, case and prefix handling,
 * repeated replacement, splitting and class-name checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace ObjectExtensions
{
    public static class ExtendString
    {
        /// <summary>
        /// Matches the text against a SQL LIKE pattern (% for any run, _ for one character),
        /// ignoring case.
        /// </summary>
        public static bool IsLike(this string text, string pattern)
        {
            string regex = "^" + Regex.Escape(pattern).Replace("%", ".*").Replace("_", ".") + "$";
            return Regex.IsMatch(text, regex, RegexOptions.IgnoreCase | RegexOptions.Singleline);
        }

        /// <summary>
        /// True when the text equals one of the items of a comma-separated list.
        /// </summary>
        public static bool IsIn(this string text, string commaSeparatedList, bool ignoreCase)
        {
            StringComparison comparison = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            return commaSeparatedList.Split(',').Any(item => string.Equals(item.Trim(), text, comparison));
        }

        public static string FirstToLower(this string text)
        {
            return string.IsNullOrEmpty(text) ? text : char.ToLower(text[0]) + text.Substring(1);
        }

        /// <summary>
        /// Replaces oldValue with newValue until no oldValue is left.
        /// </summary>
        public static string ReplaceAll(this string text, string oldValue, string newValue)
        {
            while (text.Contains(oldValue))
            {
                text = text.Replace(oldValue, newValue);
            }
            return text;
        }

        /// <summary>
        /// Removes the prefix once from the start of the text, when the text starts with it.
        /// </summary>
        public static string TrimStart(this string text, string prefix, bool ignoreCase)
        {
            StringComparison comparison = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            return text.StartsWith(prefix, comparison) ? text.Substring(prefix.Length) : text;
        }

        public static List<string> SplitToList(this string text, char separator, StringSplitOptions options)
        {
            return text.Split(separator, options).ToList();
        }

        /// <summary>
        /// True for a C# identifier: a letter or underscore followed by letters, digits or underscores.
        /// </summary>
        public static bool IsValidClassName(this string text)
        {
            return text != null && Regex.IsMatch(text, @"^[A-Za-z_][A-Za-z0-9_]*$");
        }
    }
}
