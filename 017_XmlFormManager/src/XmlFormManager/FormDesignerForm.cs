using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Microsoft.VisualC.MFC;

namespace XmlFormManager
{
    /// <summary>
    /// Host window of the designer control (PSCAD hosted it in its MFC frame): opens a form definition from an
    /// XML file (a &lt;form&gt; document, or any document holding one, such as a component definition), routes its
    /// menu commands to the control's command handlers, saves the form back, and shows the control's help
    /// requests and errors. Start: XmlFormManager.exe [file.xml]
    /// </summary>
    public class FormDesignerForm : Form, ICommandSource
    {
        // Command ids the control registers its handlers under (as PSCAD's menus did).
        const uint IDM_EDIT_CUT = 33045, IDM_EDIT_COPY = 33046, IDM_EDIT_PASTE = 33047;
        const uint IDM_FD_CAT_ADD = 6940, IDM_FD_CAT_UP = 6941, IDM_FD_CAT_DOWN = 6942, IDM_FD_CAT_OUTDENT = 6943, IDM_FD_CAT_INDENT = 6944;
        const uint IDM_FD_TEST = 6953, IDM_FD_SELECT_FORM = 6954, IDM_FD_SELECT_CAT = 6955, IDM_FD_FORM_REVERT = 6956, IDM_FD_SYMBOLS = 6992;

        private readonly Dictionary<uint, CommandHandler> oHandlers = new Dictionary<uint, CommandHandler>();
        private readonly Dictionary<uint, CommandUIHandler> oUIHandlers = new Dictionary<uint, CommandUIHandler>();
        private FormDesignerCtrl oDesigner;
        private XmlDocument oDocument;
        private string sFileName;

        public FormDesignerForm()
        {
            Text = "Form Designer";
            Size = new System.Drawing.Size(1000, 700);
            oDesigner = new FormDesignerCtrl { Dock = DockStyle.Fill };
            oDesigner.Initialize(this);
            oDesigner.Help += (s, e) => MessageBox.Show(this, string.Format("Help topic: {0}", e.Name), "Form Designer Help");
            oDesigner.onError += (s, e) => MessageBox.Show(this, e.Exception.Message, "Form Designer", MessageBoxButtons.OK, MessageBoxIcon.Error);
            oDesigner.FormModified += (s, e) => UpdateTitle();

            MenuStrip menu = new MenuStrip();
            menu.Items.Add(Menu("&File",
                Item("&New", (s, e) => { if (AskSave()) NewForm(); }, Keys.Control | Keys.N),
                Item("&Open...", (s, e) => { if (AskSave()) OpenForm(); }, Keys.Control | Keys.O),
                Item("&Save", (s, e) => SaveForm(sFileName), Keys.Control | Keys.S),
                Item("Save &As...", (s, e) => SaveForm(null)),
                new ToolStripSeparator(),
                Item("E&xit", (s, e) => Close())));
            menu.Items.Add(Menu("&Edit", Command("Cu&t", IDM_EDIT_CUT, Keys.Control | Keys.X), Command("&Copy", IDM_EDIT_COPY, Keys.Control | Keys.C), Command("&Paste", IDM_EDIT_PASTE, Keys.Control | Keys.V)));
            menu.Items.Add(Menu("&Category", Command("&Add Category", IDM_FD_CAT_ADD), Command("Move &Up", IDM_FD_CAT_UP), Command("Move &Down", IDM_FD_CAT_DOWN),
                Command("&Indent", IDM_FD_CAT_INDENT), Command("&Outdent", IDM_FD_CAT_OUTDENT), Command("&Select Category", IDM_FD_SELECT_CAT)));
            menu.Items.Add(Menu("&Parameter", AddParameterItems().ToArray()));
            menu.Items.Add(Menu("F&orm", Command("&Test...", IDM_FD_TEST), Command("Select &Form", IDM_FD_SELECT_FORM), Command("&Revert", IDM_FD_FORM_REVERT), Command("Show S&ymbols", IDM_FD_SYMBOLS)));
            Controls.Add(oDesigner);
            Controls.Add(menu);
            MainMenuStrip = menu;

            string[] args = Environment.GetCommandLineArgs();
            if (args.Length > 1)
                LoadFile(args[1]);
            if (oDocument == null)
                NewForm();
        }

        #region ICommandSource
        public void AddCommandHandler(uint cmdID, CommandHandler cmdHandler)
        {
            oHandlers[cmdID] = cmdHandler;
        }

        public void AddCommandUIHandler(uint cmdID, CommandUIHandler cmdUIHandler)
        {
            oUIHandlers[cmdID] = cmdUIHandler;
        }

        private class CommandUI : ICommandUI
        {
            public bool Enabled { get; set; } = true;
        }
        #endregion

        private ToolStripMenuItem Menu(string text, params ToolStripItem[] items)
        {
            ToolStripMenuItem menu = new ToolStripMenuItem(text);
            menu.DropDownItems.AddRange(items);
            // the control decides which of its commands apply now
            menu.DropDownOpening += (s, e) =>
            {
                foreach (ToolStripItem item in menu.DropDownItems)
                {
                    CommandUIHandler handler;
                    if (item.Tag is uint && oUIHandlers.TryGetValue((uint)item.Tag, out handler))
                    {
                        CommandUI ui = new CommandUI();
                        handler((uint)item.Tag, ui);
                        item.Enabled = ui.Enabled;
                    }
                }
            };
            return menu;
        }

        private static ToolStripMenuItem Item(string text, EventHandler click, Keys keys = Keys.None)
        {
            return new ToolStripMenuItem(text, null, click) { ShortcutKeys = keys };
        }

        private ToolStripMenuItem Command(string text, uint id, Keys keys = Keys.None)
        {
            return new ToolStripMenuItem(text, null, (s, e) =>
            {
                CommandHandler handler;
                if (oHandlers.TryGetValue(id, out handler))
                    handler(id);
            }) { Tag = id, ShortcutKeys = keys };
        }

        // One entry per parameter kind, as the kinds name themselves with [AddMenuItem].
        private IEnumerable<ToolStripItem> AddParameterItems()
        {
            return typeof(XmlParameterWriter).Assembly.GetTypes()
                .Select(t => new { Type = t, Menu = (AddMenuItemAttribute)Attribute.GetCustomAttribute(t, typeof(AddMenuItemAttribute)) })
                .Where(k => k.Menu != null && typeof(XmlParameterWriter).IsAssignableFrom(k.Type))
                .OrderBy(k => k.Menu.Order).ThenBy(k => k.Menu.Text)
                .Select(k => new ToolStripMenuItem("Add " + k.Menu.Text, null, (s, e) => AddParameter(k.Type)) { ToolTipText = k.Menu.ToolTip, Tag = IDM_FD_SELECT_CAT }); // enabled as "Select Category": when a category is current
        }

        private void AddParameter(Type type)
        {
            try
            {
                oDesigner.AddParameter(type);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Form Designer", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void NewForm()
        {
            oDocument = new XmlDocument();
            oDocument.AppendChild(XmlFormWriter.CreateXml(oDocument, "Untitled"));
            sFileName = null;
            oDesigner.LoadForm(oDocument.DocumentElement);
            UpdateTitle();
        }

        private void OpenForm()
        {
            using (OpenFileDialog dialog = new OpenFileDialog { Filter = "XML files (*.xml)|*.xml|All files (*.*)|*.*" })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    LoadFile(dialog.FileName);
            }
        }

        public void LoadFile(string path)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(path);
                XmlElement form = doc.DocumentElement.Name == "form" ? doc.DocumentElement : doc.DocumentElement.SelectSingleNode(".//form") as XmlElement;
                if (form == null)
                    throw new InvalidDataException(string.Format("{0} holds no <form>.", path));
                oDocument = doc;
                sFileName = path;
                oDesigner.LoadForm(form);
                UpdateTitle();
            }
            catch (Exception ex) when (ex is IOException || ex is XmlException || ex is UnauthorizedAccessException || ex is InvalidDataException)
            {
                MessageBox.Show(this, ex.Message, "Open Form", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private bool SaveForm(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                using (SaveFileDialog dialog = new SaveFileDialog { Filter = "XML files (*.xml)|*.xml", FileName = sFileName ?? "form.xml" })
                {
                    if (dialog.ShowDialog(this) != DialogResult.OK)
                        return false;
                    path = dialog.FileName;
                }
            }
            oDesigner.SaveForm();
            oDocument.Save(path);
            sFileName = path;
            UpdateTitle();
            return true;
        }

        private bool AskSave()
        {
            if (!oDesigner.IsModified)
                return true;
            DialogResult answer = MessageBox.Show(this, "Save the changes to the form?", "Form Designer", MessageBoxButtons.YesNoCancel);
            return answer == DialogResult.No || (answer == DialogResult.Yes && SaveForm(sFileName));
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing && !AskSave())
                e.Cancel = true;
            base.OnFormClosing(e);
        }

        private void UpdateTitle()
        {
            Text = string.Format("Form Designer - {0}{1}", sFileName != null ? Path.GetFileName(sFileName) : "Untitled", oDesigner.IsModified ? " *" : string.Empty);
        }
    }
}
