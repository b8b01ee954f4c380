/*
 * Gives a property a drop-down that holds its current value plus browse and edit entries. Picking
 * an entry opens a folder picker, a file picker or a macro-aware text dialog. The chosen value is
 * kept in sValue while the drop-down is open. A browsed path is rewritten relative to the
 * directory of the path given to the constructor. EditValue then returns sValue once the drop-down
 * has closed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;
using System.Design;
using System.IO;

namespace XmlFormManager.Editor
{
    /// <summary>
    /// Provides a dropdown file selector menu, similar to the Filename selector that
    /// comes up with the VS.NET "Build Action" property of a project file.
    /// 
    /// This is a designer UI smarts that we can associate with a property
    /// using an [Editor] attribute
    /// 
    /// Note - this editor isn't specific to ListItems so it
    /// can be used with any class's property
    /// </summary>
    public class UIRelativeFileNameEditor : UITypeEditor
    {
        /// <summary>
        /// This chooses what the browse entry opens: a folder picker for Folder, a file picker for
        /// File. For String the browse entry is not offered and paths are not made relative.
        /// </summary>
        public enum EditorType {
            File = 0,
            Folder = 1,
            String = 2
        }

        /// <summary>
        ///   default value
        /// </summary>
        private string sValue;
        private System.Windows.Forms.Design.IWindowsFormsEditorService _editorService;

        /// <summary>
        /// These are handed to the edit dialogs as their macro data source.
        /// </summary>
        private Dictionary<string, string> oMacros;
        private string sFilters;
        private string sReferencePath;
        private EditorType iEditorType;
        private PropertyDescriptor oPropertyDescriptor;

        /// <summary>
        /// The path is taken as a file path, and only its directory is kept as the reference. A
        /// directory that comes back null or blank ends up as a lone separator. Any other directory
        /// gets a trailing separator so the prefix comparison in toRelative stops on a whole folder
        /// name.
        /// </summary>
        public UIRelativeFileNameEditor(string filter, Dictionary<string, string> macros, string path, EditorType editor_type)
            : base()
        {
            sFilters = filter;
            oMacros = macros;
            iEditorType = editor_type;

            if (!string.IsNullOrEmpty(path))
            {
                FileInfo fi = new FileInfo(path);
                sReferencePath = fi.DirectoryName;

                if (string.IsNullOrWhiteSpace(sReferencePath))
                {
                    sReferencePath = string.Empty;
                }
                sReferencePath.Trim();

                if (!sReferencePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    sReferencePath = sReferencePath + Path.DirectorySeparatorChar.ToString();
                }
            }
            else
            {
                sReferencePath = string.Empty;
            }
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        /// <summary>
        /// The property descriptor is stored so the folder picker title can show the property's
        /// display name.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            _editorService = provider.GetService(
                typeof(System.Windows.Forms.Design.IWindowsFormsEditorService)) as System.Windows.Forms.Design.IWindowsFormsEditorService;
            oPropertyDescriptor = context.PropertyDescriptor;

            sValue = Convert.ToString(value);

            if (provider != null)
            {
                // This blocks until the handler below closes the drop-down. By then a dialog may
                // have replaced sValue.
                _editorService.DropDownControl(CreateDropDown(sValue));
            }

            return sValue;
        }

        /// <summary>
        /// Choosing the current value itself opens nothing and leaves sValue as it was. Any choice
        /// closes the drop-down.
        /// </summary>
        private void OnListBoxSelectedValueChanged(object sender, EventArgs e)
        {
            // act on the click only if there is any value
            // in the list box

            // note selection can be taken care of 
            // after the listbox is closed.
            ListBox listbox = sender as ListBox;
            if (listbox != null && listbox.SelectedItem != null)
            {
                if (listbox.SelectedItem.ToString() == "<browse...>")
                {
                    ShowOpenFileDialog();
                }
                else if (listbox.SelectedItem.ToString() == "<edit...>")
                {
                    ShowEditDialog();
                }
            }

            if (_editorService != null)
            {
                _editorService.CloseDropDown();
            }
        }

        /// <summary>
        /// Items are the current value, then the browse entry (left out for String), then the edit
        /// entry. The handler tells them apart by their text.
        /// </summary>
        protected System.Windows.Forms.Control CreateDropDown(string default_value)
        {
            ListBox listbox = new ListBox();
            listbox.Items.Add(default_value);
            if (iEditorType != EditorType.String) {
                listbox.Items.Add("<browse...>");
            }
            listbox.Items.Add("<edit...>");
            listbox.SelectedValueChanged +=
                new EventHandler(OnListBoxSelectedValueChanged);

            // The height fits four rows. With the browse entry left out only three items appear.
            listbox.Height = listbox.GetItemHeight(0) * 4;
            listbox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            return listbox;
        }

        /// <summary>
        /// String type matches neither branch, which never happens through the drop-down because it
        /// hides the browse entry for String. A cancelled dialog leaves sValue unchanged.
        /// </summary>
        protected void ShowOpenFileDialog()
        {
            if (iEditorType == EditorType.Folder)
            {
                using (Dialogs.FolderDialog dialog = new Dialogs.FolderDialog())
                {
                    dialog.Title = string.Format("Select {0} " +
                    " (   Note:  Only folders from the file system can be selected; virtual folders cannot)", oPropertyDescriptor.DisplayName);

                    if (dialog.ShowDialog() == DialogResult.OK) {
                        sValue = toRelative(dialog.Folder);
                    }
                }
            }
            else if (iEditorType == EditorType.File)
            {
                using (OpenFileDialog dialog = new OpenFileDialog())
                {
                    dialog.Filter = sFilters;
                    dialog.Multiselect = false;
                    dialog.InitialDirectory = sReferencePath;

                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        sValue = toRelative(dialog.FileName);
                    }
                }
            }
        }

        /// <summary>
        /// The plain string dialog is used for String type. File and Folder use the path dialog,
        /// which also receives the reference directory.
        /// </summary>
        protected void ShowEditDialog() {
            if (iEditorType == EditorType.String)
            {
                XmlRelativeStringDialog dialog = new XmlRelativeStringDialog();
                dialog.Value = sValue;
                dialog.MacrosDataSource = oMacros;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    sValue = dialog.Value;
                }
            }
            else
            {
                XmlRelativePathDialog dialog = new XmlRelativePathDialog();
                dialog.Value = sValue;
                dialog.MacrosDataSource = oMacros;
                dialog.ReferencePath = sReferencePath;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    sValue = dialog.Value;
                }
            }
        }

        /// <summary>
        /// Rewrites an absolute path relative to sReferencePath. The two are compared character by
        /// character, ignoring case. The common part is cut back to its last separator, and each
        /// separator left in the reference after that point adds one level up. On Windows, with
        /// reference C:\Forms\Data\: C:\Forms\Images\a.png becomes ..\Images\a.png, and
        /// C:\Forms\Data\x.xml becomes .\x.xml.
        /// </summary>
        protected string toRelative(string value)
        {
            value = value.Trim();

            if (iEditorType == EditorType.String)
            {
                return value;
            }

            // find the common part
            int n = Math.Min(value.Length, sReferencePath.Length);
            int i = 0;
            for (i = 0; i < n; i++)
            {
                string a = value[i].ToString();
                string b = sReferencePath[i].ToString();
                if (!a.Equals(b, StringComparison.CurrentCultureIgnoreCase))
                {
                    break;
                }
            }

            // If the common part holds no separator, for example a different drive, l is 0 and the
            // trimmed path is returned as it is.
            int l = value.Substring(0, i).LastIndexOf(Path.DirectorySeparatorChar) + 1;
            if (l > 0)
            {
                // This counts the folders in the reference below the common point. For the
                // reference above and a common point after C:\Forms\, Data\ leaves one, giving a
                // single level up.
                int dotdot = sReferencePath.Substring(l).Count((ch) => ch == Path.DirectorySeparatorChar);
                if (dotdot == 0)
                {
                    value = ".\\" + value.Substring(l);
                }
                else
                {
                    StringBuilder sb = new StringBuilder();

                    sb.Append(value.Substring(l));

                    n = dotdot;
                    for (i = 0; i < n; i++)
                    {
                        sb.Insert(0, "..\\");
                    }

                    value = sb.ToString();
                }
            } 
            return value;
        }
    }
}
