/*
 * Exposes one substitution name as a string column of an IDataValues row, for data binding.
 * GetValue and SetValue go through the row's indexer, keyed by the name's current text. The column
 * reports itself as writable, not resettable and not serialized.
 */
using System;
using System.ComponentModel;

namespace GlobalSubstitutionsForms
{
    class ValueDescriptor : PropertyDescriptor
    {
        /// <summary>
        /// The base name is taken from the name's text once, here, so a null name fails at this
        /// call before DataName is set.
        /// </summary>
        public ValueDescriptor(IDataName name) : base(name.Name, new Attribute[] { })
        {
            DataName = name;
        }

        public override string Name
        {
            get
            {
                // Read on each access, so renaming the name object shows up without building a new
                // descriptor.
                return DataName != null ? DataName.Name : string.Empty;
            }
        }

        public override string DisplayName
        {
            get
            {
                return Name;
            }
        }

        public override object GetValue(object component)
        {
            IDataValues values = component as IDataValues;
            if (values != null)
            {
                return values[DataName.Name];
            }

            // Components that are not IDataValues read as an empty string.
            return string.Empty;
        }

        public override void SetValue(object component, object value)
        {
            IDataValues values = component as IDataValues;
            if (values != null)
            {
                values[DataName.Name] = Convert.ToString(value);
            }
        }

        public override void ResetValue(object component)
        {
        }

        public override bool CanResetValue(object component)
        {
            return false;
        }

        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        public override Type PropertyType
        {
            get { return typeof(string); }
        }

        public override Type ComponentType
        {
            get { return typeof(IDataValues); }
        }

        public IDataName DataName { get; private set; }
    }
}
