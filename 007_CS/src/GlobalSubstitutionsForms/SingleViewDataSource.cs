/*
 * Wraps one IDataValues set and builds a list of per-name views over it, so each name can be read
 * and edited as its own row. Each SingleValueDataSource reads and writes its value by indexing the
 * shared IDataValues with its name's current Name. Group and Category pass through only when the
 * name is an IDataGroup.
 */
using System.Collections.Generic;

namespace GlobalSubstitutionsForms
{
    public class SingleViewDataSource
    {
        public SingleViewDataSource(IEnumerable<IDataName> names, IDataValues values)
        {
            ValueList = values;

            Value = new List<SingleValueDataSource>();
            foreach (IDataName name in names)
            {
                Value.Add(new SingleValueDataSource(name, ValueList));
            }
        }

        public override string ToString()
        {
            return Name;
        }

        public void AddName(IDataName name)
        {
            Value.Add(new SingleValueDataSource(name, ValueList));
        }

        public void RemoveName(IDataName name)
        {
            // Matches by reference on DataName, so only the first entry holding that exact object
            // is removed, and a name that is not present is ignored.
            SingleValueDataSource source = Value.Find(delegate(SingleValueDataSource vs) { return vs.DataName == name; });
            if (source != null)
            {
                Value.Remove(source);
            }
        }

        public string Name { get { return ValueList.Name; } }
        public IDataValues ValueList { get; private set; }
        public List<SingleValueDataSource> Value { get; private set; }
    }

    public class SingleValueDataSource
    {
        public SingleValueDataSource(IDataName name, IDataValues value)
        {
            DataName = name;
            DataValues = value;
        }

        public string Name { get { return DataName.Name; } set { DataName.Name = value; } }
        public string Group
        {
            // Names that are not IDataGroup read as empty, and writes to them are dropped.
            get { return (DataName as IDataGroup) != null ? ((IDataGroup)DataName).Group : string.Empty; }
            set { if ((DataName as IDataGroup) != null) ((IDataGroup)DataName).Group = value; }
        }
        public string Category
        {
            get { return (DataName as IDataGroup) != null ? ((IDataGroup)DataName).Category : string.Empty; }
            set { if ((DataName as IDataGroup) != null) ((IDataGroup)DataName).Category = value; }
        }
        /// <summary>
        /// Renaming through Name changes the key used here, so this row then reads a different
        /// entry.
        /// </summary>
        public string Value { get { return DataValues[DataName.Name]; } set { DataValues[DataName.Name] = value; } }
        public IDataName DataName { get; private set; }
        public IDataValues DataValues { get; protected set; }
    }
}
