/*
 * Edits a property's text in a multiline control shown as a drop-down under the property grid.
 */
using System;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Windows;

namespace XmlFormManager.Editor
{
    class TextTypeEditor : System.Drawing.Design.UITypeEditor
    {
        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Without the editor service no drop-down can be shown, so the incoming value is
            // returned unchanged.
            if (provider.GetService(typeof(System.Windows.Forms.Design.IWindowsFormsEditorService)) is System.Windows.Forms.Design.IWindowsFormsEditorService svc)
            {
                using (MultilineTextControl control = new MultilineTextControl())
                {
                    // Convert.ToString turns a null value into an empty string, so the control
                    // always starts with a string.
                    control.Value = Convert.ToString(value);

                    svc.DropDownControl(control);

                    // DropDownControl blocks until the drop-down closes, so the edited text is
                    // read here, before the control is disposed.
                    value = control.Value;
                }
            }

            return value;
        }

        // selects the editor's editstyle as being a drop down style. 
        public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            return System.Drawing.Design.UITypeEditorEditStyle.DropDown;
        }
    }
}
