using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using PropertyDescriptors.XmlDialog;
using XmlFormManager;
using XmlFormManager.Editor;

namespace XmlFormDesigner
{
    /// <summary>
    /// Live preview of the form being designed, as the end user's parameter dialog shows it: the categories
    /// on the left (indented by level), the parameters of the selected category in a property grid on the
    /// right, with the default paramlist's values. It sits inside the designer's edit panel; selecting a
    /// category or parameter here is reported to the designer, and resizing the preview resizes the form.
    /// </summary>
    public class UserForm : Form
    {
        public PropertyGridEx oProperties;
        private SplitContainer oSplit;
        private TreeView oCategories;
        private XmlCategoryWriter oCategory;
        private XmlParameterWriter oParameter;
        private bool bViewSymbols;
        private int iQuiet;

        public event EventHandler<EventArgs> TitleBarClick;
        public event EventHandler<EventArgs> SelectedCategoryChanged;
        public event EventHandler<EventArgs> ParameterSelected;
        public event EventHandler<MouseEventArgs> SplitterPositionChanged;
        public event PropertyValueChangedEventHandler PropertyChanged;

        public UserForm()
        {
            TopLevel = false;
            FormBorderStyle = FormBorderStyle.Sizable;
            oCategories = new TreeView { Dock = DockStyle.Fill, HideSelection = false, FullRowSelect = true, ShowLines = false };
            oProperties = new PropertyGridEx { Dock = DockStyle.Fill, ToolbarVisible = false, PropertySort = PropertySort.Categorized, AutoScrollOnFocus = false };
            oSplit = new SplitContainer { Dock = DockStyle.Fill, FixedPanel = FixedPanel.Panel1 };
            oSplit.Panel1.Controls.Add(oCategories);
            oSplit.Panel2.Controls.Add(oProperties);
            Controls.Add(oSplit);

            oCategories.AfterSelect += (s, e) =>
            {
                if (iQuiet > 0) return;
                Category = e.Node?.Tag as XmlCategoryWriter;
                SelectedCategoryChanged?.Invoke(this, EventArgs.Empty);
            };
            oProperties.SelectedGridItemChanged += (s, e) =>
            {
                XmlParameterWriter param = WriterOf(e.NewSelection);
                if (iQuiet > 0 || param == null) return;
                oParameter = param;
                ParameterSelected?.Invoke(this, EventArgs.Empty);
            };
            oProperties.SplitterPositionChanged += (s, e) => SplitterPositionChanged?.Invoke(this, e);
            oProperties.PropertyValueChanged += (s, e) => PropertyChanged?.Invoke(this, e);
            oSplit.SplitterMoved += (s, e) =>
            {
                if (iQuiet == 0 && XmlForm != null && oSplit.Panel1.Width != XmlForm.CategoryWidth)
                    XmlForm.CategoryWidth = oSplit.Panel1.Width;
            };
            Visible = true;
        }

        public XmlFormWriter XmlForm { get; set; }

        public XmlElement XmlDefaultParamlist { get; set; }

        public ContextMenuStrip PropertyEditorContextMenuStrip
        {
            get { return oProperties.ContextMenuStrip; }
            set { oProperties.ContextMenuStrip = value; }
        }

        public ContextMenuStrip TreeContextMenuStrip
        {
            get { return oCategories.ContextMenuStrip; }
            set { oCategories.ContextMenuStrip = value; }
        }

        /// <summary>Shows parameter names (symbols) instead of their descriptions.</summary>
        public bool ViewSymbols
        {
            get { return bViewSymbols; }
            set
            {
                bViewSymbols = value;
                RefreshPropertyGrid();
            }
        }

        public int ScaledWidth
        {
            get { return ClientSize.Width; }
            set { using (new Quiet(this)) ClientSize = new Size(value, ClientSize.Height); }
        }

        public int ScaledHeight
        {
            get { return ClientSize.Height; }
            set { using (new Quiet(this)) ClientSize = new Size(ClientSize.Width, value); }
        }

        /// <summary>Position of the grid's splitter in percent of its width.</summary>
        public int FormSplitterPos
        {
            get { return oProperties.PercentageSplitterPosition; }
            set { oProperties.PercentageSplitterPosition = value; }
        }

        public int CategoryWidth
        {
            get { return oSplit.Panel1.Width; }
            set { using (new Quiet(this)) if (value > 0 && value < oSplit.Width) oSplit.SplitterDistance = value; }
        }

        public int CommentLines
        {
            get { return oProperties.CommentLines; }
            set { oProperties.CommentLines = value; }
        }

        public XmlCategoryWriter Category
        {
            get { return oCategory; }
            set
            {
                oCategory = value;
                using (new Quiet(this))
                    oCategories.SelectedNode = FindNode(oCategories.Nodes, value);
                if (oParameter != null && oParameter.Category != value)
                    oParameter = null;
                RefreshPropertyGrid();
            }
        }

        public XmlParameterWriter Parameter
        {
            get { return oParameter; }
            set
            {
                if (value != null && value.Category != null && value.Category != oCategory)
                    Category = value.Category;
                oParameter = value;
                SelectParameter();
            }
        }

        public void LoadForm(XmlFormWriter form)
        {
            XmlForm = form;
            oCategory = null;
            oParameter = null;
            Text = form.Name;
            ScaledWidth = form.Width;
            ScaledHeight = form.Height;
            PopulateCategories();
            CategoryWidth = form.CategoryWidth;
            CommentLines = form.CommentLines;
            Category = form.CategoryCount > 0 ? form.Categories[0] : null;
            FormSplitterPos = form.SplitterPos;
        }

        /// <summary>Rebuilds the category tree from the form; a category is the child of the last one a level up.</summary>
        public void PopulateCategories()
        {
            using (new Quiet(this))
            {
                oCategories.BeginUpdate();
                oCategories.Nodes.Clear();
                List<TreeNode> levels = new List<TreeNode>();
                XmlForm?.ForEachCategory(c =>
                {
                    TreeNode node = new TreeNode(c.Name) { Tag = c };
                    int level = Math.Max(0, Math.Min(c.Level, levels.Count));
                    (level == 0 ? oCategories.Nodes : levels[level - 1].Nodes).Add(node);
                    levels.RemoveRange(level, levels.Count - level);
                    levels.Add(node);
                });
                oCategories.ExpandAll();
                oCategories.EndUpdate();
                oSplit.Panel1Collapsed = oCategories.Nodes.Count <= 1 && (oCategories.Nodes.Count == 0 || oCategories.Nodes[0].Nodes.Count == 0);
                oCategories.SelectedNode = FindNode(oCategories.Nodes, oCategory);
            }
        }

        public void RefreshPropertyGrid()
        {
            using (new Quiet(this))
            {
                XmlElement paramlist = XmlDefaultParamlist ?? new XmlDocument().CreateElement("paramlist");
                XmlCategoryTypeDescriptor descriptor = oCategory != null ? new XmlCategoryTypeDescriptor(oCategory, paramlist, bViewSymbols) : null;
                if (descriptor != null && XmlForm != null)
                {
                    // parameters whose enable condition fails on the default values show disabled
                    using (Evaluater eval = new Evaluater(XmlForm.XmlPeer, paramlist.ChildNodes.Cast<XmlNode>()))
                    {
                        foreach (DisplayOnlyPropertyWrapper prop in descriptor.GetProperties().OfType<DisplayOnlyPropertyWrapper>())
                        {
                            XmlBaseProperty xml_prop = (XmlBaseProperty)prop.BaseProperty;
                            try { xml_prop.Enabled = eval.Evaluate(xml_prop.XmlPeer.SelectSingleNode("cond")?.InnerText); }
                            catch (FormatException) { xml_prop.Enabled = true; }
                        }
                    }
                }
                oProperties.SelectedObject = descriptor;
            }
            SelectParameter();
        }

        /// <summary>The parameter shown after the given one in its category (or before it, when it is the last).</summary>
        public XmlParameterWriter GetNextParameter(XmlParameterWriter param)
        {
            List<XmlParameterWriter> list = new List<XmlParameterWriter>();
            param?.Category?.ForEachParameter(p => list.Add(p));
            list.Sort((a, b) => a.Order - b.Order);
            int index = list.IndexOf(param);
            if (index < 0 || list.Count < 2) return null;
            return index + 1 < list.Count ? list[index + 1] : list[index - 1];
        }

        protected override void OnClientSizeChanged(EventArgs e)
        {
            if (iQuiet == 0 && XmlForm != null && Visible)
            {
                if (XmlForm.Width != ClientSize.Width) XmlForm.Width = ClientSize.Width;
                if (XmlForm.Height != ClientSize.Height) XmlForm.Height = ClientSize.Height;
            }
            base.OnClientSizeChanged(e);
        }

        protected override void WndProc(ref Message m)
        {
            const int WM_NCLBUTTONDOWN = 0x00A1;
            if (m.Msg == WM_NCLBUTTONDOWN)
                TitleBarClick?.Invoke(this, EventArgs.Empty);
            base.WndProc(ref m);
        }

        private void SelectParameter()
        {
            if (oParameter == null || oProperties.SelectedObject == null) return;
            using (new Quiet(this))
            {
                foreach (GridItem item in oProperties.getGridItems())
                {
                    if (WriterOf(item) == oParameter)
                    {
                        item.Select();
                        break;
                    }
                }
            }
        }

        private static XmlParameterWriter WriterOf(GridItem item)
        {
            PropertyDescriptor prop = item?.PropertyDescriptor;
            if (prop is DisplayOnlyPropertyWrapper) prop = ((DisplayOnlyPropertyWrapper)prop).BaseProperty;
            return (prop as XmlBaseProperty)?.oXmlParameterWiter as XmlParameterWriter;
        }

        private static TreeNode FindNode(TreeNodeCollection nodes, XmlCategoryWriter category)
        {
            if (category == null) return null;
            foreach (TreeNode node in nodes)
            {
                if (node.Tag == category) return node;
                TreeNode found = FindNode(node.Nodes, category);
                if (found != null) return found;
            }
            return null;
        }

        // Changes made by the program itself are not reported as the user's.
        private class Quiet : IDisposable
        {
            private UserForm oForm;
            public Quiet(UserForm form) { oForm = form; oForm.iQuiet++; }
            public void Dispose() { oForm.iQuiet--; }
        }
    }
}
