using System;
using System.ComponentModel;
using System.Globalization;

namespace LayerManager
{
    /// <summary>
    /// Shows a component's int state in a layer state as a drop-down of names:
    /// 0 invisible, 1 disabled, 2 enabled (2 is what the grid shows for a row that has no component yet).
    /// </summary>
    internal class DroplistConverter :
        TypeConverter
    {
        private static readonly string[] oNames = { "Invisible", "Disabled", "Enabled" };

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(new[] { 0, 1, 2 });
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            var text = value as string;
            if (text != null)
            {
                int index = Array.FindIndex(oNames, n => n.Equals(text.Trim(), StringComparison.OrdinalIgnoreCase));
                return index >= 0 ? index : int.Parse(text, culture);
            }
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is int)
            {
                int state = (int)value;
                return state >= 0 && state < oNames.Length ? oNames[state] : Convert.ToString(state, culture);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
