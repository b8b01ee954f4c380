/*
 * Presents XmlParameterWriter objects to a property grid as property descriptors, and wraps
 * existing descriptors so their values show but can't be changed. XmlParameterDescriptor returns
 * the parameter object itself as its value. It takes its category from the parameter's group and
 * its description and editor from attributes on the parameter's runtime type, and it sorts by the
 * parameter's Order. DisplayOnlyPropertyWrapper forwards most members to the wrapped descriptor
 * but discards writes and resets. It also hands out a DisplayOnlyEditor, which keeps the inner
 * editor's painting and offers no edit style. The remaining classes carry data for property,
 * category, parameter, help and exception events.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Linq;
using System.Reflection;

using XmlFormManager;

using XmlProperty;

namespace XmlFormDesigner
{
    [Description("")]
    [DefaultProperty("Description")]
    public class XmlParameterDescriptor : PropertyDescriptor, IComparable
    {
        /// <summary>
        /// Static, so one setting is shared by every descriptor: changing it switches the
        /// DisplayName of all instances at once. The static constructor starts it at DisplayName.
        /// </summary>
        public static DisplayNameTypes DisplayNameType { get; set; }

        public enum DisplayNameTypes
        {
            Name,
            DisplayName
        }

        static XmlParameterDescriptor()
        {
            DisplayNameType = DisplayNameTypes.DisplayName;
        }

        /// <summary>
        /// The base name comes from param.Name and the attribute list is empty, so param must not
        /// be null; it is read before the body runs.
        /// </summary>
        public XmlParameterDescriptor(XmlParameterWriter param, XmlCategoryTypeDescriptor parent)
            : base(param.Name, new Attribute[] {})
        {
            Parameter = param;
            Parent = parent;
            // Starts false, so ShouldSerializeValue reports false until a caller sets Modified.
            Modified = false;
        }

        public bool Modified { get; set; }

        public string Symbol { get { return Parameter.Name; } }

        public XmlCategoryTypeDescriptor Parent { get; protected set; }

        public XmlParameterWriter Parameter { get; protected set; }

        /// <summary>
        /// Sorts ascending by the parameters' Order: Order 3 against Order 5 gives -2, so the first
        /// sorts earlier. Any object that is not an XmlParameterDescriptor compares as equal.
        /// </summary>
        public int CompareTo(object obj)
        {
            XmlParameterDescriptor param = obj as XmlParameterDescriptor;
            if (param != null)
            {
                return Parameter.Order - param.Parameter.Order;
            }
            return 0;
        }

        /// <summary>
        /// Values assigned through this descriptor are dropped; the only value it exposes is the
        /// parameter object returned by GetValue.
        /// </summary>
        public override void SetValue(object component, object value)
        {
        }

        /// <summary>
        /// Ignores the component and returns the wrapped parameter, which is why PropertyType and
        /// ComponentType both report XmlParameterWriter.
        /// </summary>
        public override object GetValue(object component)
        {
            return Parameter;
        }

        public override Type PropertyType
        {
            get { return typeof(XmlParameterWriter); }
        }

        public override Type ComponentType
        {
            get { return typeof(XmlParameterWriter); }
        }

        public override string Category
        {
            get
            {
                // A group that is null, empty or only whitespace falls back to the "General"
                // category.
                if (!String.IsNullOrWhiteSpace(Parameter.Group))
                    return Parameter.Group;
                return "General";
            }
        }

        public override string Description
        {
            get
            {
                if (Parameter != null)
                {
                    // The attribute is read from the parameter's runtime type, not from the
                    // instance, so all parameters of one type share a description. If there is
                    // none, the empty string is returned.
                    DescriptionAttribute desca = Attribute.GetCustomAttribute(Parameter.GetType(), typeof(DescriptionAttribute)) as DescriptionAttribute;
                    if (desca != null)
                    {
                        return desca.Description;
                    }
                }
                return "";
            }
        }

        public override string DisplayName
        {
            get
            {
                // The fall-through return below covers a DisplayNameType outside the two named
                // members, such as an integer cast to the enum.
                switch (DisplayNameType)
                {
                    case DisplayNameTypes.Name:
                        return Parameter.Name;
                    case DisplayNameTypes.DisplayName:
                        return Parameter.DisplayName;
                }
                return Parameter.Name;
            }
        }

        public override bool CanResetValue(object component)
        {
            return false;
        }

        public override void ResetValue(object component)
        {
        }

        public override bool ShouldSerializeValue(object component)
        {
            return Modified;
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        public override object GetEditor(Type editorBaseType)
        {
            if (Parameter != null)
            {
                // Looks only on the parameter's own runtime type, because inherit is false. Any
                // editor found is used without checking it against editorBaseType.
                EditorAttribute ea = Attribute.GetCustomAttribute(Parameter.GetType(), typeof(EditorAttribute), false) as EditorAttribute;
                if(ea != null)
                {
                    // Type.GetType returns null when the name can't be resolved; in that case the
                    // base descriptor's editor is used instead.
                    Type t = Type.GetType(ea.EditorTypeName);
                    if(t != null)
                    {
                        // The editor type needs a public parameterless constructor, or Activator
                        // throws here.
                        return Activator.CreateInstance(t);
                    }
                }
            }
            return base.GetEditor(editorBaseType);
        }
    }
}

namespace XmlFormManager
{
    using System.Drawing.Design;

    /// <summary>
    /// Wraps an optional inner editor. Painting and drop-down resizing go to that editor when it is
    /// present and to UITypeEditor's defaults otherwise, while the edit style is always None.
    /// </summary>
    class DisplayOnlyEditor : UITypeEditor
    {
        private System.Drawing.Design.UITypeEditor oBase;
        public DisplayOnlyEditor(UITypeEditor base_editor)
        {
            oBase = base_editor;
        }

        /// <summary>
        /// Returns boxed false whatever value is passed in; with edit style None the grid offers no
        /// edit button to reach this.
        /// </summary>
        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            return false;
        }

        public override bool GetPaintValueSupported(System.ComponentModel.ITypeDescriptorContext context)
        {
            if (oBase != null)
                return oBase.GetPaintValueSupported(context);
            return base.GetPaintValueSupported(context);
        }

        public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.None;
        }

        public override void PaintValue(PaintValueEventArgs e)
        {
            if (oBase != null)
                oBase.PaintValue(e);
            else
                base.PaintValue(e);
        }

        public override bool IsDropDownResizable
        {
            get
            {
                if (oBase != null)
                    return oBase.IsDropDownResizable;
                return base.IsDropDownResizable;
            }
        }
    }


    class DisplayOnlyPropertyWrapper : PropertyDescriptor
    {
        /// <summary>
        /// The name and a copy of the attributes go to the base constructor, so prop must not be
        /// null.
        /// </summary>
        public DisplayOnlyPropertyWrapper(PropertyDescriptor prop)
            : base(prop.Name, prop.Attributes.Cast<Attribute>().ToArray())
        {
            BaseProperty = prop;
        }

        /// <summary>
        /// Equality and hash code defer to the wrapped descriptor. A wrapper therefore compares by
        /// the wrapped descriptor's rules, and its hash code matches that descriptor's.
        /// </summary>
        public override bool Equals(object obj)
        {
            return BaseProperty.Equals(obj);
        }

        public override string ToString()
        {
            return BaseProperty.ToString();
        }

        public override int GetHashCode()
        {
            return BaseProperty.GetHashCode();
        }

        public override void AddValueChanged(object component, EventHandler handler)
        {
            BaseProperty.AddValueChanged(component, handler);
        }

        public override PropertyDescriptorCollection GetChildProperties(object instance, Attribute[] filter)
        {
            return BaseProperty.GetChildProperties(instance, filter);
        }

        public override object GetEditor(Type editorBaseType)
        {
            // IsSubclassOf is strict. A request for UITypeEditor gets a DisplayOnlyEditor around
            // the inner editor, which may be null. A request for DisplayOnlyEditor itself, or for
            // any unrelated base type, goes straight to the wrapped descriptor.
            if (typeof(DisplayOnlyEditor).IsSubclassOf(editorBaseType))
                return new DisplayOnlyEditor(BaseProperty.GetEditor(editorBaseType) as UITypeEditor);
            return BaseProperty.GetEditor(editorBaseType);
        }

        public override object GetValue(object component)
        {
            return BaseProperty.GetValue(component);
        }

        public override bool CanResetValue(object component) { return false; }

        public override void ResetValue(object component)
        {
            return;
        }

        /// <summary>
        /// Writes are discarded whatever IsReadOnly reports; IsReadOnly still mirrors the wrapped
        /// descriptor.
        /// </summary>
        public override void SetValue(object component, object value)
        {
            return;
        }

        /// <summary>
        /// Always false, so the wrapper never asks for the value to be serialized.
        /// </summary>
        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }

        public override AttributeCollection Attributes
        {
            get { return BaseProperty.Attributes; }
        }

        public override string Name
        {
            get { return BaseProperty.Name; }
        }

        public override string DisplayName
        {
            get { return BaseProperty.DisplayName; }
        }

        public override string Category
        {
            get { return BaseProperty.Category; }
        }

        public override string Description
        {
            get { return BaseProperty.Description; }
        }

        /// <summary>
        /// Reports true regardless of what the wrapped descriptor says.
        /// </summary>
        public override bool DesignTimeOnly
        {
            get { return true; }
        }

        public override bool IsReadOnly
        {
            get { return BaseProperty.IsReadOnly; }
        }

        public override bool IsBrowsable
        {
            get { return BaseProperty.IsBrowsable; }
        }

        public override bool IsLocalizable
        {
            get { return BaseProperty.IsLocalizable; }
        }

        public override Type PropertyType
        {
            get { return BaseProperty.PropertyType; }
        }

        public override Type ComponentType
        {
            get { return BaseProperty.ComponentType; }
        }

        public override TypeConverter Converter
        {
            get { return BaseProperty.Converter; }
        }

        /// <summary>
        /// Set once in the constructor; every forwarded member reads through it.
        /// </summary>
        public PropertyDescriptor BaseProperty { get; protected set; }
    }
}

namespace XmlFormManager
{
    /// <summary>
    /// Carries the property name with its value before and after a change.
    /// </summary>
    public class PropertyEventArgs : EventArgs
    {
        public PropertyEventArgs(string name, object old_value, object new_value)
        {
            Name = name;
            OldValue = old_value;
            NewValue = new_value;
        }

        public string Name { get; protected set; }

        public object OldValue { get; protected set; }

        public object NewValue { get; protected set; }
    }

    /// <summary>
    /// Carries the XmlCategoryWriter that an event refers to.
    /// </summary>
    public class CategoryEventArgs : EventArgs
    {
        public CategoryEventArgs(XmlCategoryWriter cat)
        {
            Category = cat;
        }

        public XmlCategoryWriter Category { get; protected set; }
    }

    public class ParameterEventArgs : EventArgs
    {
        public ParameterEventArgs(XmlParameterWriter param)
        {
            Parameter = param;
        }

        public XmlParameterWriter Parameter { get; protected set; }
    }

    /// <summary>
    /// Carries only the name for which help is requested.
    /// </summary>
    public class HelpEventArgs : EventArgs
    {
        public HelpEventArgs(string name)
        {
            Name = name;
        }

        public string Name { get; protected set; }
    }

    /// <summary>
    /// Carries an exception so that a handler can receive it as event data.
    /// </summary>
    public class ExceptionEventArgs : EventArgs
    {
        public ExceptionEventArgs(Exception ex)
        {
            Exception = ex;
        }

        public Exception Exception { get; protected set; }
    }
}
