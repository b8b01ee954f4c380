/*
 * Wraps an XmlElement peer in an object model: subclasses supply parsing, formatting, translation
 * and removal, while this base tracks modification, raises change events and snapshots property
 * defaults by reflection. Property setters that use SetProperty mark IsModified and call Changed,
 * which forwards to OnChanged unless a FormQuiet scope is open. ResetDefaults must run before
 * HasPropertyChanged, GetDefaultValue, ResetPropertyValue or RestoreAllPropertiesDefault can
 * report anything, because they only see properties captured in DefaultValues. Static helpers read
 * typed attributes with fallbacks, write CDATA child elements and build unique names.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Xml;

namespace XmlFormManager
{
    /// <summary>
    /// Base class for any properties which are represented in Xml format but need an object-model wrapper
    /// e.g. tasks, parameters inside an operation
    /// These typically need to be translated into XmlElements if they are copied to another operation
    /// They cannot be simply cloned (as if DeepCopy) because the translation may be preceded by Expressions
    /// being renamed (potentially into a completely different namespace
    /// </summary>
    public abstract class XmlPeerWriter
    {
        /// <summary>
        /// Count of FormQuiet scopes open on this writer; any nonzero value makes IsQuiet true.
        /// </summary>
        int iQuietStack;

        public abstract void TranslateXml(XmlElement xml);
        public abstract void ParseXml(XmlElement xml);
        public abstract void FormatXml(XmlElement xml);
        public abstract void RemoveSelf();
        public event EventHandler<PropertyEventArgs> OnChanged;
        /// <summary>
        /// Stores the value and raises the change even when it equals the old one, so every call
        /// sets IsModified. The old value is boxed before the field is overwritten, and the
        /// compiler fills property_name with the calling member's name.
        /// </summary>
        protected void SetProperty<T>(ref T field, T value, [System.Runtime.CompilerServices.CallerMemberName] string property_name = null)
        {
            object old_value = field;
            field = value;
            IsModified = true;
            Changed(new PropertyEventArgs(property_name, old_value, value));
        }

        [Browsable(false)]
        public XmlElement XmlPeer { get; set; }

        [Browsable(false)]
        public int Order
        {
            get
            {
                // Starts at -1 so the peer itself counts as 0; every earlier sibling node counts,
                // including text or comment nodes. Example: a peer with two earlier siblings gives
                // 2, and a null peer gives -1.
                int result = -1;
                for (XmlNode node = XmlPeer; node != null; node = node.PreviousSibling)
                    result++;
                return result;
            }
            set
            {
                // Detaches the peer, then steps value times through the remaining siblings and
                // inserts before where it stops. Example: children A, B, C with peer B and value 1
                // gives A, C after removal, then a step from A to C, so B lands before C. A value
                // past the end, or a non-element sibling that ends the walk, appends the peer
                // instead. A peer whose parent is not an element is left where it is.
                using (new XmlQuiet.Quiet(XmlPeer.OwnerDocument))
                {
                    if (XmlPeer.ParentNode is XmlElement parent)
                    {
                        parent.RemoveChild(XmlPeer);
                        XmlElement ptr = parent.FirstChild as XmlElement;
                        for (int i = 0; i < value; i++)
                        {
                            if (ptr == null) break;
                            ptr = ptr.NextSibling as XmlElement;
                        }
                        if (ptr != null)
                            parent.InsertBefore(XmlPeer, ptr);
                        else
                            parent.AppendChild(XmlPeer);
                    }
                }
            }
        }
        [Browsable(false)]
        public virtual string ObjectType
        {
            // Fixed label that subclasses can override.
            get { return "Object"; }
        }
        /// <summary>
        /// element_name is evaluated as an XPath relative to parent, and the first match is reused
        /// or a new element is appended. Content is replaced only when its text differs. A null
        /// parent returns null.
        /// </summary>
        public static XmlElement SetCDataElement(XmlElement parent, string element_name, string data)
        {
            if (parent != null)
            {
                XmlDocument doc = parent.OwnerDocument;
                XmlElement cdata = parent.SelectSingleNode(element_name) as XmlElement;
                if (cdata == null)
                {
                    cdata = doc.CreateElement(element_name);
                    parent.AppendChild(cdata);
                }
                if (cdata.InnerText != data)
                {
                    cdata.RemoveAll();
                    cdata.AppendChild(doc.CreateCDataSection(data));
                }
                return cdata;
            }
            return null;
        }
        /// <summary>
        /// Always appends a new element, even if one with the same name already exists.
        /// </summary>
        public static void CreateCDataElement(XmlElement parent, string element_name, string data)
        {
            if (parent != null)
            {
                XmlDocument doc = parent.OwnerDocument;
                XmlElement cdata = doc.CreateElement(element_name);
                cdata.AppendChild(doc.CreateCDataSection(data));
                parent.AppendChild(cdata);
            }
        }
        /// <summary>
        /// GetAttribute returns an empty string for a missing attribute, which fails to parse, so
        /// the default is returned; a null element also gives the default.
        /// </summary>
        public static int GetAttributeInt(XmlElement xml, string attr, int default_value = 0)
        {
            if (xml != null)
            {
                if (Int32.TryParse(xml.GetAttribute(attr), out int result))
                    return result;
            }
            return default_value;
        }
        public static bool GetAttributeBool(XmlElement xml, string attr, bool default_value = false)
        {
            if (xml != null)
            {
                if (Boolean.TryParse(xml.GetAttribute(attr), out bool result))
                    return result;
            }
            return default_value;
        }
        /// <summary>
        /// Double.TryParse without a format provider parses using the current culture.
        /// </summary>
        public static double GetAttributeDouble(XmlElement xml, string attr, double default_value = 0.0)
        {
            if (xml != null)
            {
                if (Double.TryParse(xml.GetAttribute(attr), out double result))
                    return result;
            }
            return default_value;
        }
        /// <summary>
        /// A blank seed becomes "Untitled". The seed itself is tried first, then seed_0, seed_1 and
        /// so on. Example: with "Task" and "Task_0" taken, the result is "Task_1". The loop only
        /// ends once is_unique accepts a name.
        /// </summary>
        public static string GetUniqueName(string seed, Predicate<string> is_unique)
        {
            string suggestion = seed;
            if (String.IsNullOrWhiteSpace(suggestion))
                suggestion = "Untitled";
            string trial = suggestion;
            for (int index = 0; !is_unique(trial); ++index)
                trial = String.Format("{0}_{1}", suggestion, index);
            return trial;
        }
        /// <summary>
        /// A missing attribute reads as empty, so the element gets an "Untitled"-based name.
        /// </summary>
        public static void SetUniqueName(XmlElement xml, string attr, Predicate<string> is_unique)
        {
            if (xml != null)
            {
                string name = GetUniqueName(xml.GetAttribute(attr), is_unique);
                xml.SetAttribute(attr, name);
            }
        }
        /// <summary>
        /// Snapshots the current values of public properties that carry both a Browsable and a
        /// ReadOnly attribute with IsReadOnly false. That snapshot is what the other default
        /// methods treat as the default.
        /// </summary>
        protected virtual void ResetDefaults()
        {
            DefaultValues.Clear();
            PropertyInfo[] AllPropertyList = GetType().GetProperties();

            for (int i = 0; i < AllPropertyList.Count(); i++)
            {
                PropertyInfo itm = AllPropertyList[i];

                BrowsableAttribute browsable = System.Attribute.GetCustomAttribute(itm, typeof(BrowsableAttribute)) as BrowsableAttribute;
                ReadOnlyAttribute read_only = System.Attribute.GetCustomAttribute(itm, typeof(ReadOnlyAttribute)) as ReadOnlyAttribute;

                if (browsable != null && read_only != null)
                {
                    if (read_only.IsReadOnly.ToString() == "False")
                    {
                        DefaultValues[itm] = itm.GetValue(this, null);
                    }
                }
            }

        }

        /// <summary>
        /// Does nothing if the name is not a property or its value was not captured.
        /// </summary>
        protected void ResetPropertyValue(string name)
        {
            PropertyInfo itm = GetType().GetProperty(name);
            if (itm != null)
            {
                if (DefaultValues.ContainsKey(itm))
                {
                    itm.SetValue(this, DefaultValues[itm], null);
                }
            }
        }

        /// <summary>
        /// Sets back only captured properties whose current value differs from the snapshot. The
        /// first exception from a getter or setter is traced and stops the loop, so later
        /// properties are left as they are.
        /// </summary>
        public virtual void RestoreAllPropertiesDefault()
        {
            try
            {
                PropertyInfo[] AllPropertyList = GetType().GetProperties();
                for (int i = 0; i < AllPropertyList.Count(); i++)
                {
                    PropertyInfo itm = AllPropertyList[i];
                    object value = null;
                    if (GetDefaultValue(itm.Name, ref value))
                    {
                        if (HasPropertyChanged(itm.Name))
                        {
                            itm.SetValue(this, value, null);
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                Trace.WriteLine(exp);
            }
        }

        /// <summary>
        /// Compares with Equals. A null current value counts as changed only if the default is
        /// non-null. An uncaptured property reports false.
        /// </summary>
        protected bool HasPropertyChanged(string name)
        {
            PropertyInfo itm = GetType().GetProperty(name);
            if (itm != null)
            {
                object setterAccess = itm.GetValue(this, null);
                if (DefaultValues.ContainsKey(itm))
                {
                    if (setterAccess != null)
                    {
                        return !setterAccess.Equals(DefaultValues[itm]);
                    }
                    else
                    {
                        return (DefaultValues[itm] != null);
                    }
                }
            }
            return false;
        }

        protected bool GetDefaultValue(string name, ref object value)
        {
            PropertyInfo itm = GetType().GetProperty(name);
            if (itm != null)
            {
                if (DefaultValues.ContainsKey(itm))
                {
                    value = DefaultValues[itm];
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Keyed by PropertyInfo objects from this instance's runtime type and filled by
        /// ResetDefaults.
        /// </summary>
        protected Dictionary<PropertyInfo, object> DefaultValues = new Dictionary<PropertyInfo, object>();

        /// <summary>
        /// Quiet suppresses only the event; IsModified has already been set by SetProperty.
        /// </summary>
        protected virtual void Changed(PropertyEventArgs e)
        {
            if (!IsQuiet)
            {
                OnChanged?.Invoke(this, e);
            }
        }

        /// <summary>
        /// As a handler for another writer's OnChanged, this marks this writer modified even when
        /// quiet. It re-raises the event with the original sender, so listeners see which object
        /// changed.
        /// </summary>
        protected void Child_OnChanged(object sender, PropertyEventArgs e)
        {
            IsModified = true;
            if (!IsQuiet)
            {
                OnChanged?.Invoke(sender, e);
            }
        }

        [Browsable(false)]
        public bool IsModified { get; set; }

        [Browsable(false)]
        public bool IsQuiet { get { return iQuietStack != 0; } }

        /// <summary>
        /// Meant for a using block, and nested scopes stack through the counter. A null form makes
        /// both construction and disposal no-ops.
        /// </summary>
        public class FormQuiet : IDisposable
        {
            private XmlPeerWriter oForm;
            public FormQuiet(XmlPeerWriter form)
            {
                oForm = form;
                if (oForm != null)
                    ++oForm.iQuietStack;
            }
            public virtual void Dispose()
            {
                if (oForm != null)
                    --oForm.iQuietStack;
            }
        }
    }
}
