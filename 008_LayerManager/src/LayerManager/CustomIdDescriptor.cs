/*
 * Read-only property descriptor that puts a layer component's identifier beside the state columns.
 * GetValue returns the component's Identifier, and any other object gives -1. SetValue and
 * ResetValue do nothing. IsReadOnly reports true, so a bound editor treats the column as not
 * editable.
 */
using System;
using System.ComponentModel;

namespace LayerManager
{
    internal class CustomIdDescriptor :
        PropertyDescriptor
    {
        public CustomIdDescriptor(string name) :
            base(name, new Attribute[0])
        {
            DataName = name;
        }

        public override string Name
        {
            get
            {
                return DataName;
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
            var comp = component as LayerComponent;
            if (comp != null)
            {
                return comp.Identifier;
            }
            return -1;
        }

        /// <summary>
        /// Writes are ignored and the identifier comes only from the underlying component.
        /// </summary>
        public override void SetValue(object component, object value)
        {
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
            get
            {
                return true;
            }
        }

        public override Type PropertyType
        {
            get
            {
                return typeof(int);
            }
        }

        public override Type ComponentType
        {
            get
            {
                return typeof(LayerComponent);
            }
        }

        public override TypeConverter Converter
        {
            get
            {
                // Unlike the state descriptor, this one supplies no DroplistConverter.
                return null;
            }
        }

        public string DataName { get; private set; }

        static private readonly DroplistConverter oConverter = new DroplistConverter();
    }
}
