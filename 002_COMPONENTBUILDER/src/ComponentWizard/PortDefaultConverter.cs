using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ComponentWizard
{
    // Creation of a converter class for the Port Defaults.
    // This allows us to remove settings if they are not required.
    internal class PortDefaultConverter : ExpandableObjectConverter
    {
        public override PropertyDescriptorCollection GetProperties(
            ITypeDescriptorContext context,
            object value,
            Attribute[] attributes)
        {
            PropertyDescriptorCollection pdc = base.GetProperties(context, value, attributes);

            PropertyDescriptorCollection props = new PropertyDescriptorCollection(null);
            for (int i = 0, c = pdc.Count; i < c; i++)
                props.Add(pdc[i]);

            // We only want to edit the defaults on this object.
            PortDefault oDirectPortDefault = value as PortDefault;
            if (oDirectPortDefault != null)
            {
                // Electrical ports have no data type or direction arrow,
                // signal ports have no electrical settings.
                if (oDirectPortDefault.Type == PortType.Electrical)
                {
                    props.Remove(props["DataType"]);
                    props.Remove(props["DrawDirection"]);
                    props.Remove(props["ArrowLength"]);
                    props.Remove(props["ArrowAngle"]);
                }
                else
                {
                    props.Remove(props["ElecticalType"]);
                    props.Remove(props["Internal"]);
                }

                // Add in whether or not we need to draw the arrow, and what direction.
                if (oDirectPortDefault.DrawDirection == false)
                {
                    props.Remove(props["ArrowLength"]);
                    props.Remove(props["ArrowAngle"]);
                }
            }

            return props;
        }
    }
}
