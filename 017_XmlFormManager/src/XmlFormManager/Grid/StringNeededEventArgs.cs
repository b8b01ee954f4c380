/*
 * Event data asking a handler to supply one string for a named value of a given type in a grid
 * row. Value is the only property outside code can set.
 */
using System;
using System.Windows.Forms;

namespace XmlFormManager.Grid
{
    public class StringNeededEventArgs : EventArgs
    {
        public StringNeededEventArgs(string name, string value_type, DataGridViewRow row)
        {
            Name = name;
            ValueType = value_type;
            // Value starts empty, not null, so it stays empty if no handler sets it.
            Value = string.Empty;
            Row = row;
        }

        public string Name { get; protected set; }

        public string ValueType { get; protected set; }

        public string Value { get; set; }

        public DataGridViewRow Row { get; protected set; }
    }
}
