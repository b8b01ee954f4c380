using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;

namespace XmlFormManager.Editor
{
    /// <summary>
    /// Provides a dropdown combo box selector that is populated by
    /// a live list supplied by the client.  The client must message
    /// ChoiceEditor that a new list is available
    /// </summary>
    class ChoiceEditor : UITypeEditor
    {
        private object oCachedValue;
        private System.Windows.Forms.Design.IWindowsFormsEditorService _editorService;
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            _editorService = provider.GetService(typeof(System.Windows.Forms.Design.IWindowsFormsEditorService)) as System.Windows.Forms.Design.IWindowsFormsEditorService;

            oCachedValue = value;

            StandardValuesPropertyAttribute sv = context.PropertyDescriptor.Attributes[typeof(StandardValuesPropertyAttribute)] as StandardValuesPropertyAttribute;
            if (sv != null)
            {
                PropertyInfo pi = context.Instance.GetType().GetProperty(sv.PropertyName);

                if (pi != null)
                {
                    ListBox listbox = new ListBox();

                    System.Collections.IList collection = pi.GetValue(context.Instance, null) as System.Collections.IList;
                    foreach (object item in collection)
                    {
                        listbox.Items.Add(item);
                    }
                    listbox.DisplayMember = sv.DescriptionName;
                    listbox.ValueMember = sv.ValueName;
                    listbox.SelectedItem = value;
                    listbox.SelectionMode = SelectionMode.One;
                    listbox.SelectedValueChanged += new EventHandler(OnListBoxSelectedValueChanged);
                    listbox.BorderStyle = BorderStyle.None;
                    listbox.Height = listbox.ItemHeight * collection.Count + 6;

                    if (provider != null)
                    {
                        _editorService.DropDownControl(listbox);
                    }
                }
            }
            return oCachedValue;
        }

        private void OnListBoxSelectedValueChanged(object sender, EventArgs e)
        {
            // act on the click only if there is any value
            // in the list box

            // note selection can be taken care of 
            // after the listbox is closed.
            ListBox listbox = sender as ListBox;
            if (listbox != null)
            {
                oCachedValue = listbox.SelectedItem;
            }

            if (_editorService != null)
            {
                _editorService.CloseDropDown();
            }
        }
    }

    /// <summary>
    /// Names the property of the edited instance that supplies the list of
    /// standard values, and the members used for display and value.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    class StandardValuesPropertyAttribute : Attribute
    {
        public StandardValuesPropertyAttribute(string property_name, string description_name, string value_name)
        {
            PropertyName = property_name;
            DescriptionName = description_name;
            ValueName = value_name;
        }

        public string PropertyName { get; protected set; }

        public string DescriptionName { get; protected set; }

        public string ValueName { get; protected set; }
    }
}
