using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace XmlFormManager
{
    /// <summary>
    /// Expandable object converter that lists the properties sorted by their display name.
    /// </summary>
    public class SortedExpandableObjectConverter : ExpandableObjectConverter
    {
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            PropertyDescriptorCollection props = base.GetProperties(context, value, attributes);
            return props.Sort(props.Cast<PropertyDescriptor>().OrderBy(p => p.DisplayName).Select(p => p.Name).ToArray());
        }
    }

    /// <summary>
    /// Enum converter that shows each member by its [Description] text and reads the text back.
    /// </summary>
    public class EnumTypeConverter<T> : EnumConverter where T : struct
    {
        public EnumTypeConverter() : base(typeof(T)) { }

        private static string Text(object value)
        {
            FieldInfo fi = typeof(T).GetField(Convert.ToString(value, CultureInfo.InvariantCulture));
            DescriptionAttribute desc = fi == null ? null : Attribute.GetCustomAttribute(fi, typeof(DescriptionAttribute)) as DescriptionAttribute;
            return desc != null ? desc.Description : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is T)
                return Text(value);
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string text = value as string;
            if (text != null)
                foreach (T item in Enum.GetValues(typeof(T)))
                    if (Text(item) == text)
                        return item;
            return base.ConvertFrom(context, culture, value);
        }
    }
}
