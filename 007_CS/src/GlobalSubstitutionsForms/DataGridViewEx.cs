using System;
using System.Linq;
using System.Windows.Forms;

namespace GlobalSubstitutionsForms
{
    /// <summary>
    /// C# includes impenetrable protection mechanisms for the Clipboard stuff,
    /// we have to hack it by hand. The only exception is the DataGridView,
    /// the GetClipboardContent method might be overridden. In case the cell is being edited,
    /// we grab correct selected data directly from embedded TextCell edit control.
    /// </summary>
    public class DataGridViewEx : DataGridView
    {
        public override DataObject GetClipboardContent()
        {
            //
            // In case the cell is NOT being edited, I could not find another way
            // to correctly obtain the content than simply calling the base method.
            //
            if (!IsCurrentCellInEditMode)
                return base.GetClipboardContent();

            //
            // In case the cell is being edited, I am forced to obtain the selected content
            // directly from embedded text cell edit control, since no other way to get correct
            // selection start and end is possible.
            //
            String strClipboardContent;
            var oTextBox = (EditingControl as TextBox);
            if (null != oTextBox)
            {
                if (oTextBox.SelectionLength > 0)
                {
                    strClipboardContent = oTextBox.SelectedText;
                }
                else
                {
                    strClipboardContent = oTextBox.Text;
                }
            }
            else if (null != EditingControl)
            {
                strClipboardContent = EditingControl.Text;
            }
            else
            {
                strClipboardContent = String.Empty;
            }

            var oClipboardContent = new DataObject();
            oClipboardContent.SetText(strClipboardContent);
            oClipboardContent.SetData(DataFormats.UnicodeText, strClipboardContent);

            return oClipboardContent;
        }
    }
}
