/*
 * Event data for a connection string change, naming which item changed and carrying its old and
 * new values as strings.
 */
using System;

namespace EntityFactory.Database
{
    public class ConnStringArgs : EventArgs
    {
        public ConnStringChangedItem Changed { get; set; }
        public string OldValue { get; set; }
        public string NewValue { get; set; }

        public ConnStringArgs(ConnStringChangedItem changed, string oldValue, string newValue)
        {
            Changed = changed;
            OldValue = oldValue;
            NewValue = newValue;
        }
    }
}
