using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace XmlFormManager.Editor
{
    /// <summary>
    /// Drop-down editor body for multi-line text: the edited text is Value.
    /// </summary>
    public class MultilineTextControl : UserControl
    {
        private TextBox oText = new TextBox { Multiline = true, AcceptsReturn = true, ScrollBars = ScrollBars.Both, WordWrap = false, Dock = DockStyle.Fill };

        public MultilineTextControl()
        {
            Size = new Size(300, 120);
            Controls.Add(oText);
        }

        public string Value
        {
            get { return oText.Text; }
            set { oText.Text = value ?? string.Empty; }
        }
    }

    /// <summary>
    /// Dialog to edit a text that may hold macros such as $(Name); it shows the macros to pick from
    /// and the text as it evaluates.
    /// </summary>
    public class XmlRelativeStringDialog : Form
    {
        private static readonly Regex rxMacro = new Regex(@"\$\((\w+)\)");
        private TextBox oValue = new TextBox { Dock = DockStyle.Top };
        private Label oResult = new Label { Dock = DockStyle.Top, Height = 36, AutoEllipsis = true };
        private ListView oMacros = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };
        private Dictionary<string, string> oMacroData;

        public XmlRelativeStringDialog()
        {
            Text = "Edit Value";
            Size = new Size(460, 340);
            StartPosition = FormStartPosition.CenterParent;
            oMacros.Columns.Add("Macro", 140);
            oMacros.Columns.Add("Value", 280);
            oMacros.DoubleClick += (s, e) =>
            {
                if (oMacros.SelectedItems.Count > 0)
                    oValue.SelectedText = oMacros.SelectedItems[0].Text;
            };
            oValue.TextChanged += (s, e) => oResult.Text = "Result: " + evaluate(oValue.Text);
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
            buttons.Controls.AddRange(new Control[] { cancel, ok });
            Controls.Add(oMacros);
            Controls.Add(oResult);
            Controls.Add(oValue);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public string Value
        {
            get { return oValue.Text; }
            set { oValue.Text = value ?? string.Empty; }
        }

        public Dictionary<string, string> MacrosDataSource
        {
            get { return oMacroData; }
            set
            {
                oMacroData = value;
                oMacros.Items.Clear();
                if (value != null)
                    foreach (KeyValuePair<string, string> macro in value)
                        oMacros.Items.Add(new ListViewItem(new[] { string.Format("$({0})", macro.Key), macro.Value }));
                oResult.Text = "Result: " + evaluate(oValue.Text);
            }
        }

        /// <summary>
        /// The text with each known macro replaced by its value.
        /// </summary>
        protected virtual string evaluate(string text)
        {
            return rxMacro.Replace(text ?? string.Empty, m =>
                oMacroData != null && oMacroData.ContainsKey(m.Groups[1].Value) ? oMacroData[m.Groups[1].Value] : m.Value);
        }
    }
}

namespace XmlFormManager
{
    /// <summary>
    /// A dialog of editable properties whose change events can be switched off while the
    /// program itself writes values (see QuietChangedEvents).
    /// </summary>
    public class PropertiesDialog : Form
    {
        public bool IgnoreChangeEvents { get; set; }
    }
}

namespace XmlFormManager.Grid
{
    using XmlFormManager.Editor;

    /// <summary>
    /// Editing control of a relative path cell: the text of the path, with a drop-down to browse for
    /// a file or folder (made relative to RelativePath) or to edit the text with its macros.
    /// </summary>
    class DataGridViewRelativePathEditingControl : ComboBox, IDataGridViewEditingControl
    {
        const string BROWSE = "-- Browse --";
        const string EDIT = "-- Edit --";

        public DataGridViewRelativePathEditingControl()
        {
            DropDownStyle = ComboBoxStyle.DropDown;
        }

        public Dictionary<string, string> Macros { get; set; }
        public string Filters { get; set; }
        public string RelativePath { get; set; }
        public bool IsString { get; set; }
        public bool IsFolder { get; set; }
        public string DisplayName { get; set; }

        protected override void OnDropDown(EventArgs e)
        {
            Items.Clear();
            if (!IsString) Items.Add(BROWSE);
            Items.Add(EDIT);
            base.OnDropDown(e);
        }

        protected override void OnSelectionChangeCommitted(EventArgs e)
        {
            string choice = SelectedItem as string;
            string value = EditingControlFormattedValue as string;
            BeginInvoke(new Action(() =>
            {
                if (choice == BROWSE)
                {
                    string path = null;
                    if (IsFolder)
                        using (Dialogs.FolderDialog dialog = new Dialogs.FolderDialog { Title = string.Format("Select {0}", DisplayName) })
                            path = dialog.ShowDialog() == DialogResult.OK ? dialog.Folder : null;
                    else
                        using (OpenFileDialog dialog = new OpenFileDialog { Filter = Filters ?? string.Empty, Multiselect = false })
                            path = dialog.ShowDialog() == DialogResult.OK ? dialog.FileName : null;
                    if (path != null)
                        value = new Relativizer(RelativePath).Relative(path);
                }
                else if (choice == EDIT)
                {
                    using (XmlRelativePathDialog dialog = new XmlRelativePathDialog { Value = value, MacrosDataSource = Macros, ReferencePath = RelativePath ?? string.Empty })
                        if (dialog.ShowDialog() == DialogResult.OK) value = dialog.Value;
                }
                Items.Clear();
                Text = value;
                EditingControlValueChanged = true;
                EditingControlDataGridView?.NotifyCurrentCellDirty(true);
            }));
            base.OnSelectionChangeCommitted(e);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (SelectedIndex < 0)
            {
                EditingControlValueChanged = true;
                EditingControlDataGridView?.NotifyCurrentCellDirty(true);
            }
        }

        // toRelative of the drop-down editor, which makes a path relative to the reference path.
        private class Relativizer : UIRelativeFileNameEditor
        {
            public Relativizer(string path) : base(null, null, path, EditorType.File) { }
            public string Relative(string value) { return toRelative(value); }
        }

        public DataGridView EditingControlDataGridView { get; set; }
        public object EditingControlFormattedValue { get { return Text; } set { Text = Convert.ToString(value); } }
        public int EditingControlRowIndex { get; set; }
        public bool EditingControlValueChanged { get; set; }
        public Cursor EditingPanelCursor { get { return Cursors.Default; } }
        public bool RepositionEditingControlOnValueChange { get { return false; } }

        public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
        {
            Font = dataGridViewCellStyle.Font;
        }

        public bool EditingControlWantsInputKey(Keys keyData, bool dataGridViewWantsInputKey)
        {
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Left: case Keys.Right: case Keys.Home: case Keys.End: case Keys.Up: case Keys.Down:
                    return true;
            }
            return !dataGridViewWantsInputKey;
        }

        public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
        {
            return Text;
        }

        public void PrepareEditingControlForEdit(bool selectAll)
        {
            if (selectAll) SelectAll();
        }
    }
}
