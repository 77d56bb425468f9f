/*
 * Named tool tips, each a title and a text, looked up by name.
 */
namespace WpfCommon.Converters
{
    using System.Collections.Generic;

    public class ToolTipItems : Dictionary<string, KeyValuePair<string, string>>
    {
        /// <summary>
        /// Adds or replaces the tool tip of the given name.
        /// </summary>
        public void Add(string name, string title, string text)
        {
            this[name] = new KeyValuePair<string, string>(title, text);
        }
    }
}
