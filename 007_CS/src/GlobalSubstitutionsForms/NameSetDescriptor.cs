using System;
using System.ComponentModel;

namespace GlobalSubstitutionsForms
{
    /// <summary>
    /// The first column of the values grid: the name of each value set.
    /// </summary>
    class NameSetDescriptor : PropertyDescriptor
    {
        public NameSetDescriptor() : base("Name", new Attribute[] { })
        {
        }

        public override object GetValue(object component)
        {
            IDataValues values = component as IDataValues;
            return values != null ? values.Name : string.Empty;
        }

        public override void SetValue(object component, object value)
        {
            IDataValues values = component as IDataValues;
            if (values != null)
            {
                values.Name = Convert.ToString(value);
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
    }
}
