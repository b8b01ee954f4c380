/*
 * A typed list of XmlCategoryWriter objects built on CollectionBase. Add, AddRange, Insert and
 * Remove raise OnCategoryAdded or OnCategoryRemoved after the list has changed, so handlers see
 * the updated contents. The ICustomTypeDescriptor members let a property grid inspect the
 * collection. Most of them pass through to TypeDescriptor, but GetProperties returns its own
 * collection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Linq;

namespace XmlFormManager
{
	public sealed class CategoryCollection : CollectionBase, ICustomTypeDescriptor
	{
		/// <summary>
		/// The form that owns these categories, set once by the constructor.
		/// </summary>
		public XmlFormWriter formWriter;
		public event EventHandler<CategoryEventArgs> OnCategoryAdded;
		public event EventHandler<CategoryEventArgs> OnCategoryRemoved;

		public CategoryCollection(XmlFormWriter writer)
		{
			formWriter = writer;
		}

		public int Add(XmlCategoryWriter value)
		{
			// CollectionBase rejects a null value with ArgumentNullException, so neither the list
			// nor the event sees null.
			int pos = List.Add(value);
			if (OnCategoryAdded != null)
				OnCategoryAdded(this, new CategoryEventArgs(value));
			return pos;
		}

		public void AddRange(XmlCategoryWriter[] value)
		{
			// A null or empty array adds nothing. Each element goes through Add, so each raises
			// its own OnCategoryAdded.
			if (value != null && value.Length > 0)
			{
				foreach (XmlCategoryWriter xp in value)
					Add(xp);
			}
		}

		public XmlCategoryWriter this[int index]
		{
			get { return (XmlCategoryWriter)this.List[index]; }
		}

		public bool Contains(XmlCategoryWriter value)
		{
			return List.Contains(value);
		}

		public void CopyTo(XmlCategoryWriter[] array, int index)
		{
			List.CopyTo(array, index);
		}

		public int IndexOf(XmlCategoryWriter value)
		{
			return List.IndexOf(value);
		}

		public void Insert(int index, XmlCategoryWriter value)
		{
			List.Insert(index, value);
			if (OnCategoryAdded != null)
				OnCategoryAdded(this, new CategoryEventArgs(value));
		}

		public void Remove(XmlCategoryWriter value)
		{
			// CollectionBase throws ArgumentException when the value is not in the list, so the
			// event below fires only after an actual removal.
			List.Remove(value);
			if (OnCategoryRemoved != null)
				OnCategoryRemoved(this, new CategoryEventArgs(value));
		}

		#region ICustomTypeDescriptor interface definitions

		public string GetClassName()
		{
			// Passing true (noCustomTypeDesc) makes TypeDescriptor use the default metadata
			// instead of calling back into this ICustomTypeDescriptor, which would recurse.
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

		public PropertyDescriptor GetDefaultProperty()
		{
			return TypeDescriptor.GetDefaultProperty(this, true);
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

		public object GetPropertyOwner(PropertyDescriptor pd)
		{
			return this;
		}

		public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
		{
			// The attribute filter is ignored, and both overloads return the same collection.
			return GetProperties();
		}

		public PropertyDescriptorCollection GetProperties()
		{
			// Create a collection object to hold property descriptors
			PropertyDescriptorCollection pds = new PropertyDescriptorCollection(null);

			for (int i = 0; i < List.Count; i++)
			{
			}

			// return the property descriptor collection
			return pds;
		}
		#endregion
	}
}
