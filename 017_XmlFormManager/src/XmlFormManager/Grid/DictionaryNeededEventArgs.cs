/*
 * Event data asking handlers to supply name/value pairs for a named value of a given type in a
 * grid row. Handlers fill it through Add, and assembly code reads the collected pairs back through
 * the internal Value property.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace XmlFormManager.Grid
{
    public class DictionaryNeededEventArgs : EventArgs
    {
        private Dictionary<string, string> oDictionary = new Dictionary<string, string>();
        public DictionaryNeededEventArgs(string name, string value_type, DataGridViewRow row)
        {
            Name = name;
            ValueType = value_type;
            Row = row;
        }
        public void Add(string name, string value)
        {
            // The first value added for a name wins, and later duplicates are ignored silently
            // instead of throwing.
            if (!oDictionary.ContainsKey(name))
            {
                oDictionary.Add(name, value);
            }
        }
        public string Name { get; protected set; }

        public string ValueType { get; protected set; }
        internal Dictionary<string, string> Value
        {
            get
            {
                return this.oDictionary;
            }
        }

        public DataGridViewRow Row { get; protected set; }
    }
}
