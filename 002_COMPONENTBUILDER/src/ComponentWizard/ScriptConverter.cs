/*
 * Shows a Script in a property grid as a dropdown offering only "Included" or "Not Included",
 * while still letting it expand into its own properties. For a CodeScript, the IncludeStorage
 * property is replaced by a read-only wrapper whose lock follows the AutoGenerate setting. These
 * strings must match the ones ScriptProperty.SetValue compares against, or picking a value changes
 * nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Diagnostics.Contracts;

namespace ComponentWizard
{
    class ScriptConverter : ExpandableObjectConverter
    {
        /// <summary>
        /// One static list shared by every converter; its order sets the dropdown order.
        /// </summary>
        static readonly StandardValuesCollection oValues = new StandardValuesCollection(new[] { "Included", "Not Included" });

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is Script)
            {
                var script = value as Script;
                if (!script.Include)
                    return "Not Included";
                else
                    return "Included";
            }
            else
            {
                return base.ConvertTo(context, culture, value, destinationType);
            }
        }
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }
        /// <summary>
        /// Returning true makes the grid accept only the two listed strings, not free text.
        /// </summary>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return oValues;
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            var pds = base.GetProperties(context, value, attributes);
            // Any exception while rebuilding is swallowed, and the base collection is returned
            // unchanged.
            try
            {
                if(pds != null)
                {
                    var include = pds.Find("IncludeStorage", false);
                    if(include != null && value is CodeScript)
                    {
                        List<PropertyDescriptor> prop = new List<PropertyDescriptor>();
                        prop.AddRange(pds.Cast<PropertyDescriptor>());
                        // The original descriptor is removed and a wrapped copy appended, so
                        // IncludeStorage moves to the end of the list. It is read-only unless
                        // AutoGenerate is AutoC.
                        prop.Remove(include);
                        prop.Add(new CustomReadOnlyProperty(include, () =>
                            {
                                return ((value as CodeScript).AutoGenerate != AutoGenerateType.AutoC);
                            }));

                        pds = new PropertyDescriptorCollection(prop.ToArray());
                    }    
                }
                
            }
            catch (Exception)
            {
                
            }
            return pds;
        }
    }
}
