using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

namespace ComponentWizard
{
    /// <summary>
    /// Shows an enumeration in the property grid through the display names of its IStrings class.
    /// </summary>
    internal class EnumTypeConverter<TEnum, TStrings> : EnumConverter
        where TEnum : struct, System.Enum
        where TStrings : IStrings<TEnum>, new()
    {
        static readonly Dictionary<TEnum, string> oNames = new TStrings().GetDictionary();

        public EnumTypeConverter()
            : base(typeof(TEnum))
        {
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string text = value as string;
            if (text != null)
            {
                foreach (KeyValuePair<TEnum, string> pair in oNames)
                {
                    if (pair.Value == text)
                        return pair.Key;
                }
            }
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            string text;
            if (destinationType == typeof(string) && value is TEnum && oNames.TryGetValue((TEnum)value, out text))
                return text;
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(oNames.Keys.ToArray());
        }
    }
}
