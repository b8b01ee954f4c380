/*
 * Exposes the parameters of one XmlCategoryWriter as properties to a component-model consumer such
 * as a property grid. RefreshData builds one XmlParameterDescriptor per parameter and keeps them
 * ordered by each parameter's Order value. The same cached collection is returned for every
 * property query, and GetPropertyOwner hands back this object. The descriptor's GetValue ignores
 * that owner and returns its own parameter. Calls other than the property calls go to the standard
 * TypeDescriptor defaults.
 */
using System;
using System.ComponentModel;

namespace XmlFormManager.Editor
{
    internal class XmlCategoryTypeDescriptor : ICustomTypeDescriptor
    {
        private XmlCategoryWriter oCategory;
        /// <summary>
        /// Built from an array rather than left null, so it is an empty collection that can still
        /// be changed. Clear and Add in RefreshData need that.
        /// </summary>
        private PropertyDescriptorCollection cDescriptor = new PropertyDescriptorCollection(new PropertyDescriptor[0]);

        public XmlCategoryTypeDescriptor(XmlCategoryWriter cat)
        {
            oCategory = cat;
            RefreshData();
        }

        public XmlCategoryWriter Category
        {
            get
            {
                return oCategory;
            }
        }

        /// <summary>
        /// Call this after parameters are added or removed so the grid sees the new set. If the
        /// category is null, nothing changes and the collection stays as it was.
        /// </summary>
        public void RefreshData()
        {
            if (oCategory != null)
            {
                cDescriptor.Clear();
                System.Collections.ArrayList al = new System.Collections.ArrayList();
                oCategory.ForEachParameter((p) =>
                {
                    al.Add(new XmlParameterDescriptor(p, this));
                });
                // ArrayList.Sort uses XmlParameterDescriptor.CompareTo, which orders the
                // descriptors by Order from low to high. The sort is not stable, so parameters
                // with equal Order have no fixed relative position.
                al.Sort();
                foreach (XmlParameterDescriptor pd in al)
                {
                    cDescriptor.Add(pd);
                }
            }
        }

        public string GetClassName()
        {
            return TypeDescriptor.GetClassName(this, true);
        }

        public AttributeCollection GetAttributes()
        {
            return TypeDescriptor.GetAttributes(this, true);
        }

        public string GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }

        public TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }

        public EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }

        /// <summary>
        /// After RefreshData this is the descriptor with the lowest Order. It is null when the
        /// category has no parameters.
        /// </summary>
        public PropertyDescriptor GetDefaultProperty()
        {
            if (cDescriptor.Count > 0)
                return cDescriptor[0];
            return null;
        }

        public object GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }

        public EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }

        /// <summary>
        /// The attribute filter is ignored, and the cached collection is returned unfiltered.
        /// </summary>
        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            return cDescriptor;
        }

        public PropertyDescriptorCollection GetProperties()
        {
            return cDescriptor;
        }

        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            return this;
        }
    }
}
