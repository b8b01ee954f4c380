/*
 * Describes one XmlParameterWriter as a grid property whose value is the writer object itself.
 * Category comes from the parameter's Group, and the label comes from a static switch shared by
 * all descriptors. The description and the editor are read from attributes on the parameter's
 * runtime type. CompareTo orders descriptors by the parameter's Order, and
 * XmlCategoryTypeDescriptor uses it when it sorts.
 */
using System;
using System.ComponentModel;

namespace XmlFormManager.Editor
{
    [Description("")]
    [DefaultProperty("Description")]
    internal class XmlParameterDescriptor : PropertyDescriptor, IComparable
    {
        public enum DisplayNameTypes
        {
            Name,
            Description,
        }

        /// <summary>
        /// Static, so changing it relabels every descriptor at once. The static constructor sets it
        /// to Description.
        /// </summary>
        public static DisplayNameTypes DisplayNameType { get; set; }

        static XmlParameterDescriptor()
        {
            DisplayNameType = DisplayNameTypes.Description;
        }

        /// <summary>
        /// The parameter must not be null, because its Name is read for the base constructor and
        /// becomes the descriptor's Name.
        /// </summary>
        public XmlParameterDescriptor(XmlParameterWriter param, XmlCategoryTypeDescriptor parent)
            : base(param.Name, new Attribute[0])
        {
            Parameter = param;
            Parent = parent;
            Modified = false;
        }

        public bool Modified { get; set; }
        public string Symbol { get { return Parameter.Name; } }
        public XmlCategoryTypeDescriptor Parent { get; protected set; }
        public XmlParameterWriter Parameter { get; protected set; }

        public int CompareTo(object obj)
        {
            XmlParameterDescriptor desc = obj as XmlParameterDescriptor;
            if (desc != null)
            {
                // Subtracting the two Order values gives the sign the sort needs. Orders 3 and 7
                // give -4, so the first one comes earlier. Any object that is not a descriptor
                // compares as equal.
                return Parameter.Order - desc.Parameter.Order;
            }
            return 0;
        }

        /// <summary>
        /// SetValue is empty, so the grid cannot replace the writer object. Changes happen on the
        /// object that GetValue returns.
        /// </summary>
        public override void SetValue(object component, object value)
        {
        }

        public override object GetValue(object component)
        {
            // The component argument is ignored. The value is always this descriptor's own writer.
            return Parameter;
        }

        public override Type PropertyType
        {
            get
            {
                return typeof(XmlParameterWriter);
            }
        }

        public override Type ComponentType
        {
            get
            {
                return typeof(XmlParameterWriter);
            }
        }

        public override string Category
        {
            get
            {
                // A Group that is null, empty or only whitespace puts the parameter under
                // "General".
                if (!string.IsNullOrWhiteSpace(Parameter.Group))
                {
                    return Parameter.Group;
                }
                return "General";
            }
        }

        public override string Description
        {
            get
            {
                if (Parameter != null)
                {
                    // The attribute is looked up on the parameter's runtime class, not on the
                    // instance, so all parameters of the same class share one description.
                    System.ComponentModel.DescriptionAttribute dscattrib = System.Attribute.GetCustomAttribute(Parameter.GetType(), typeof(System.ComponentModel.DescriptionAttribute)) as System.ComponentModel.DescriptionAttribute;
                    if (dscattrib != null)
                    {
                        return dscattrib.Description;
                    }
                }
                return "";
            }
        }

        public override string DisplayName
        {
            get
            {
                switch (DisplayNameType)
                {
                    case DisplayNameTypes.Name:
                        return Parameter.Name;
                    case DisplayNameTypes.Description:
                        return Parameter.DisplayName;
                    default:
                        return Parameter.Name;
                }
            }
        }

        public override bool CanResetValue(object component)
        {
            return false;
        }

        public override void ResetValue(object component)
        {
            
        }

        /// <summary>
        /// The property grid shows a value in bold when this returns true, so Modified controls
        /// that marking.
        /// </summary>
        public override bool ShouldSerializeValue(object component)
        {
            return Modified;
        }

        public override bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        public override object GetEditor(Type editorBaseType)
        {
            if (Parameter != null)
            {
                // Inherited attributes are skipped because of the false argument, so the
                // EditorAttribute must be on the runtime class itself. When it is found,
                // editorBaseType is not checked.
                System.ComponentModel.EditorAttribute dscattrib = System.Attribute.GetCustomAttribute(Parameter.GetType(), typeof(System.ComponentModel.EditorAttribute), false) as System.ComponentModel.EditorAttribute;
                if (dscattrib != null)
                {
                    // Type.GetType returns null for a type name it cannot resolve. In that case
                    // the code falls through to the base lookup.
                    Type t = Type.GetType(dscattrib.EditorTypeName);
                    if (t != null)
                    {
                        return Activator.CreateInstance(t);
                    }
                }
            }
            return base.GetEditor(editorBaseType);
        }

    }
}
