/*
 * Wraps an existing PropertyDescriptor so that its read-only state is decided at run time.
 * IsReadOnly calls a supplied delegate on each read, while every other member forwards to the
 * wrapped descriptor. A caller can put the wrapper in place of the original descriptor to lock or
 * unlock a property without changing the object's attributes.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;

namespace ComponentWizard
{
    /// <summary>
    /// Helper class to enable or disable a readonly state to
    /// the object for modifying.
    /// </summary>
    internal class CustomReadOnlyProperty : PropertyDescriptor
    {
        /// <summary>
        /// The base constructor receives the wrapped descriptor's name and a copied array of its
        /// attributes; prop must be non-null, since it is dereferenced here.
        /// </summary>
        public CustomReadOnlyProperty(PropertyDescriptor prop, Func<bool> enabled)
            : base(prop.Name, prop.Attributes.Cast<Attribute>().ToArray())
        {
            BaseProperty = prop;
            // A true result from this delegate makes the property read-only.
            fncEnabled = enabled;
        }

        public PropertyDescriptor BaseProperty { get; protected set; }

        #region Override stuff.
        /// <summary>
        /// Equality and hash code come from the wrapped descriptor rather than from this wrapper.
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
            return BaseProperty.GetEditor(editorBaseType);
        }

        public override object GetValue(object component)
        {
            return BaseProperty.GetValue(component);
        }

        public override bool CanResetValue(object component)
        {
            return BaseProperty.CanResetValue(component);
        }

        public override void ResetValue(object component)
        {
            BaseProperty.ResetValue(component);
        }

        public override void SetValue(object component, object value)
        {
            // Writes go straight to the wrapped descriptor; the wrapper does not check IsReadOnly
            // before setting.
            BaseProperty.SetValue(component, value);
        }

        public override bool ShouldSerializeValue(object component)
        {
            return BaseProperty.ShouldSerializeValue(component);
        }

        /// <summary>
        /// Returns the wrapped descriptor's attributes, not the copy handed to the base
        /// constructor.
        /// </summary>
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

        public override bool DesignTimeOnly
        {
            get { return BaseProperty.DesignTimeOnly; }
        }

        public override Boolean IsReadOnly 
        {
            // The delegate runs on every read, so the read-only state follows whatever it checks
            // without rebuilding the descriptor; it must not be null.
            get { return fncEnabled(); }
        }

        public override Boolean IsBrowsable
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
        #endregion

        #region Private Variables
        private Func<bool> fncEnabled;
        #endregion
    }
}
