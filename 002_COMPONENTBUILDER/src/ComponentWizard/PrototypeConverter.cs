/*
 * Builds the property list a property grid shows for a Prototype. It starts from the base
 * expandable properties and wraps IsModule so its read-only state is decided each time it is
 * queried. When the prototype is not a module, it adds one ScriptProperty per script.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.Contracts;

namespace ComponentWizard
{
    class PrototypeConverter : ExpandableObjectConverter
    {
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            PropertyDescriptorCollection pdc = base.GetProperties(context, value, attributes);
            PropertyDescriptorCollection toRet = new PropertyDescriptorCollection(null);

            for (int index = 0, len = pdc.Count; index < len; index++)
            {
                if (pdc[index].Name == "IsModule")
                {
                    // The lambda runs on every query. IsModule is locked whenever CanNonModule is
                    // not true, which includes a value that is not a Prototype, since null
                    // compares unequal to true.
                    toRet.Add(new CustomReadOnlyProperty(pdc[index], () =>
                    {
                        return (value as Prototype)?.CanNonModule != true;
                    }));
                }
                else
                {
                    toRet.Add(pdc[index]);
                }
            }
            Prototype proxy = value as Prototype;
            // Module prototypes get no script rows; otherwise each index from 0 to ScriptCount-1
            // becomes its own entry.
            if (proxy != null && !proxy.IsModule)
            {
                for (int index = 0, len = proxy.ScriptCount; index < len; index++)
                {
                    toRet.Add(new ScriptProperty(proxy.getScript(index), attributes));
                }
            }

            return toRet;
        }
    }
}
