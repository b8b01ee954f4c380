/*
 * Builds the property list a grid shows for a Port, dropping entries that do not apply to the
 * port's current settings; for any other value the base list passes through unchanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ComponentWizard
{
    class PortConverter : ExpandableObjectConverter
    {
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            // Entries are copied into a new collection so that the removals below act on that copy
            // and not on the collection the base call returned.
            PropertyDescriptorCollection oldProps = base.GetProperties(context, value, attributes);
            PropertyDescriptorCollection modProps = new PropertyDescriptorCollection(null);

            int count = oldProps.Count;
            for (int x = 0; x < count; x++)
                modProps.Add(oldProps[x]);
            Port port = value as Port;
            if (port != null)
            {
                if (port.Type == PortType.Electrical)
                {
                    modProps.Remove(modProps["DataType"]);
                    modProps.Remove(modProps["DrawDirection"]);
                    modProps.Remove(modProps["ArrowLength"]);
                    modProps.Remove(modProps["ArrowAngle"]);
                }
                else
                {
                    modProps.Remove(modProps["ElecticalType"]);
                    modProps.Remove(modProps["Internal"]);
                }
                // Checked after the type branch, so the arrow rows are also removed for input or
                // output ports whose DrawDirection is false.
                if (!port.DrawDirection)
                {
                    modProps.Remove(modProps["ArrowLength"]);
                    modProps.Remove(modProps["ArrowAngle"]);
                }
            }
            return modProps;
        }
    }
}
