/*
 * Shows comparison result rows in a read-only grid and lets the user hide them through a toolbar
 * filter menu and a right-click context menu. Hiding a row means writing "False" into its
 * COL_FILTER cell in cDataTable, and the view's row filter set in loadTable then leaves that row
 * out. Every filter handler changes rows, calls refresh and raises Action with ACTION_FILTER,
 * while entering a row raises ACTION_FOCUS with the bound DataRow. setCurrentRow selects a row
 * from outside without raising that focus event.
 */
using System;
using System.Linq;
using System.Data;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using XmlProperty.Properties;
using XmlTable;

namespace Xml_Comparator
{
    public class ComparatorXmlDataGrid : BaseDataGrid
    {
        public event EventHandler<ComparatorTableEventArgs> Action;

        protected ToolStripMenuItem btnFilter;
        protected ToolStripMenuItem btnFilterComponent;
        protected ToolStripMenuItem btnFilterType;
        protected ToolStripMenuItem btnFilterTypeBoth;
        protected ToolStripMenuItem btnFilterTypePrimary;
        protected ToolStripMenuItem btnFilterTypeSecondary;
        protected ToolStripMenuItem btnFilterGeneral;
        protected ToolStripMenuItem btnFilterGeneralID;
        protected ToolStripMenuItem btnFilterGeneralSize;
        protected ToolStripMenuItem btnFilterGeneralPos;
        protected ToolStripButton btnResetFilters;
        protected ToolStripSeparator spSeperator;
        protected ToolStripMenuItem mnuFilters;
        protected ToolStripMenuItem mnuFilterThisDifference;
        protected ToolStripMenuItem mnuFilterAllComponentsOf;
        protected ToolStripMenuItem mnuFilterAllAttributesOf;

        public ComparatorXmlDataGrid()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            contextMenuStrip1 = new ContextMenuStrip(new Container());
            btnResetFilters = new ToolStripButton();
            spSeperator = new ToolStripSeparator();

            btnFilter = new ToolStripMenuItem();
            btnFilterComponent = new ToolStripMenuItem();
            mnuFilters = new ToolStripMenuItem();

            mnuFilterThisDifference = new ToolStripMenuItem();
            mnuFilterAllComponentsOf = new ToolStripMenuItem();
            mnuFilterAllAttributesOf = new ToolStripMenuItem();

            btnResetFilters.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnResetFilters.Image = Resources.funnel_delete;
            btnResetFilters.ForeColor = System.Drawing.Color.Black;
            btnResetFilters.ToolTipText = "Reset Filters (Show all differences).";
            btnResetFilters.Alignment = ToolStripItemAlignment.Left;
            btnResetFilters.Click += btnResetFilters_Clicked;

            btnFilter.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnFilter.Image = Resources.funnel;
            btnFilter.ForeColor = System.Drawing.Color.Black;
            btnFilter.ToolTipText = "Filter Comparison Tool Results.";
            btnFilter.Alignment = ToolStripItemAlignment.Left;
            btnFilter.DropDownOpening += btnFilter_DropDownOpening;

            btnFilterComponent.Text = "Filter by component";
            btnFilterComponent.ToolTipText = "Filter Comparison Tool results by component.";
            btnFilterComponent.DropDownItemClicked += btnFilterComponent_DropDownItemClicked;
            btnFilter.DropDownItems.Add(btnFilterComponent);
            btnFilterType = new ToolStripMenuItem();
            btnFilterType.Text = "Difference Types";
            btnFilterType.Checked = false;
            btnFilterType.DropDownItemClicked += btnFilterType_DropDownItemClicked;
            btnFilter.DropDownItems.Add(btnFilterType);
            btnFilterTypeBoth = new ToolStripMenuItem();
            btnFilterTypeBoth.Text = "Hide which components exist on both canvases";
            btnFilterTypeBoth.ForeColor = System.Drawing.Color.Black;
            btnFilterTypeBoth.Checked = false;
            btnFilterType.DropDownItems.Add(btnFilterTypeBoth);
            btnFilterTypePrimary = new ToolStripMenuItem();
            btnFilterTypePrimary.Text = "Hide which components only exist on primary canvas";
            btnFilterTypePrimary.ForeColor = System.Drawing.Color.Black;
            btnFilterTypePrimary.Checked = false;
            btnFilterType.DropDownItems.Add(btnFilterTypePrimary);
            btnFilterTypeSecondary = new ToolStripMenuItem();
            btnFilterTypeSecondary.Text = "Hide which components only exist on secondary canvas";
            btnFilterTypeSecondary.ForeColor = System.Drawing.Color.Black;
            btnFilterTypeSecondary.Checked = false;
            btnFilterType.DropDownItems.Add(btnFilterTypeSecondary);
            btnFilterGeneral = new ToolStripMenuItem();
            btnFilterGeneral.Text = "General Filters";
            btnFilterGeneral.ForeColor = System.Drawing.Color.Black;
            btnFilterGeneral.Checked = false;
            btnFilterGeneral.DropDownItemClicked += btnFilterGeneral_DropDownItemClicked;
            btnFilter.DropDownItems.Add(btnFilterGeneral);
            btnFilterGeneralID = new ToolStripMenuItem();
            btnFilterGeneralID.Text = "Hide component ID differences";
            btnFilterGeneralID.ForeColor = System.Drawing.Color.Black;
            btnFilterGeneralID.Tag = new string[] { "id" };
            btnFilterGeneralID.Checked = false;
            btnFilterGeneral.DropDownItems.Add(btnFilterGeneralID);
            btnFilterGeneralSize = new ToolStripMenuItem();
            btnFilterGeneralSize.Text = "Hide component size differences";
            btnFilterGeneralSize.ForeColor = System.Drawing.Color.Black;
            btnFilterGeneralSize.Tag = new string[] { "w", "h" };
            btnFilterGeneralSize.Checked = false;
            btnFilterGeneral.DropDownItems.Add(btnFilterGeneralSize);
            btnFilterGeneralPos = new ToolStripMenuItem();
            btnFilterGeneralPos.Text = "Hide component position differences";
            btnFilterGeneralPos.ForeColor = System.Drawing.Color.Black;
            btnFilterGeneralPos.Tag = new string[] { "x", "y" };
            btnFilterGeneralPos.Checked = false;
            btnFilterGeneral.DropDownItems.Add(btnFilterGeneralPos);

            mnuFilterThisDifference.Text = "Hide this difference";

            mnuFilters.DropDownItems.AddRange(new ToolStripItem[] { mnuFilterThisDifference, mnuFilterAllComponentsOf, mnuFilterAllAttributesOf});
            mnuFilters.Text = "Filters";
            mnuFilters.DropDownItemClicked += mnuFilters_DropDownItemClicked;

            GridView.ReadOnly = true;
            GridView.AllowUserToAddRows = false;
            GridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            GridView.RowEnter += GridView_RowEnter;
            GridView.MouseUp += GridView_MouseUp;

            contextMenuStrip1.Items.AddRange(new ToolStripItem[] { mnuFilters });
            toolStrip = new ToolStrip(new ToolStripItem[] { btnFilter, btnResetFilters });
            GridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        }

        public override void loadTable(DataTable table)
        {
            try
            {
                base.loadTable(table);
                // ISNULL maps a DBNull filter cell to 'True', so a row stays visible unless its
                // cell is exactly "False". For example, "False" is hidden, while null and "True"
                // are both shown.
                cDataView.RowFilter = String.Format("NOT ISNULL({0},'True') = 'False'", ComparatorConstants.COL_FILTER);
                GridView.CurrentCell = null;
            }
            catch (Exception)
            {
            }
        }
        public void removeTable()
        {
            try
            {
                cDataTable = null;
                GridView.DataSource = null;
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Forwards the DataRow behind the entered grid row as ACTION_FOCUS. An index outside the
        /// grid's rows sends a null row instead.
        /// </summary>
        private void GridView_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (Action != null)
            {
                if (e.RowIndex >= 0 && e.RowIndex < GridView.RowCount)
                {
                    DataGridViewRow row = GridView.Rows[e.RowIndex];
                    if (row != null)
                    {
                        DataRowView rowView = (row.DataBoundItem as DataRowView);
                        if (rowView != null)
                        {
                            Action(this, new ComparatorTableEventArgs(ComparatorConstants.ACTION_FOCUS, rowView.Row));
                        }
                    }
                }
                else
                {
                    Action(this, new ComparatorTableEventArgs(ComparatorConstants.ACTION_FOCUS, null));
                }
            }
        }
        public override void setCurrentRow(DataRow row)
        {
            try
            {
                foreach (DataGridViewRow newRow in GridView.Rows)
                {
                    DataRowView rowView = (newRow.DataBoundItem as DataRowView);
                    if (rowView != null && rowView.Row == row)
                    {
                        // The handler is detached while selecting and scrolling, so any RowEnter
                        // these steps raise does not send ACTION_FOCUS back to the caller that
                        // chose the row. It is reattached before leaving the loop.
                        GridView.RowEnter -= GridView_RowEnter;
                        newRow.Selected = true;
                        GridView.FirstDisplayedScrollingRowIndex = newRow.Index;
                        GridView.RowEnter += GridView_RowEnter;
                        break;
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Writing "True" into every row makes all rows pass the view's row filter again, undoing
        /// every hide.
        /// </summary>
        private void btnResetFilters_Clicked(object sender, EventArgs e)
        {
            if (cDataTable != null)
            {
                foreach (DataRow row in cDataTable.Rows)
                {
                    row[ComparatorConstants.COL_FILTER] = "True";
                }
            }
            refresh();
            if (Action != null)
            {
                Action(this, new ComparatorTableEventArgs(ComparatorConstants.ACTION_FILTER, null));
            }
        }
        /// <summary>
        /// performFilter hides rows whose primary and secondary presence exactly matches the flags.
        /// Both hides rows that have both values, Primary hides rows with a primary value and no
        /// secondary one, and Secondary is the reverse.
        /// </summary>
        private void btnFilterType_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (e.ClickedItem == btnFilterTypeBoth)
            {
                performFilter(true, true);
            }
            else if (e.ClickedItem == btnFilterTypePrimary)
            {
                performFilter(true, false);
            }
            else if (e.ClickedItem == btnFilterTypeSecondary)
            {
                performFilter(false, true);
            }
            refresh();
            if (Action != null)
            {
                Action(this, new ComparatorTableEventArgs(ComparatorConstants.ACTION_FILTER, null));
            }
        }
        private void btnFilterGeneral_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Each general item's Tag lists attribute names, e.g. {"w","h"} for size, and any row
            // whose COL_ATTRIBUTE equals one of them is hidden.
            peformFilter(e.ClickedItem.Tag as string[], ComparatorConstants.COL_ATTRIBUTE);
            refresh();
            if (Action != null)
            {
                Action(this, new ComparatorTableEventArgs(ComparatorConstants.ACTION_FILTER, null));
            }
        }
        private void btnFilterComponent_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Items here are built in btnFilter_DropDownOpening with a one-element tag holding the
            // component id.
            peformFilter(e.ClickedItem.Tag as string[], ComparatorConstants.COL_COMPONENT);
            refresh();
            if (Action != null)
            {
                Action(this, new ComparatorTableEventArgs(ComparatorConstants.ACTION_FILTER, null));
            }
        }
        /// <summary>
        /// The tags read here are set by initializeContextMenu on the last right-click. For "this
        /// difference" the tag is the DataRowView, and writing through it changes the underlying
        /// row.
        /// </summary>
        private void mnuFilters_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (e.ClickedItem == mnuFilterAllAttributesOf)
            {
                peformFilter(e.ClickedItem.Tag as string[], ComparatorConstants.COL_ATTRIBUTE);
            }
            else if (e.ClickedItem == mnuFilterAllComponentsOf)
            {
                peformFilter(e.ClickedItem.Tag as string[], ComparatorConstants.COL_COMPONENT);
            }
            else if (e.ClickedItem == mnuFilterThisDifference)
            {
                DataRowView rowView = e.ClickedItem.Tag as DataRowView;
                if (rowView != null)
                {
                    rowView[ComparatorConstants.COL_FILTER] = "False";
                }
            }
            refresh();
            if (Action != null)
            {
                Action(this, new ComparatorTableEventArgs(ComparatorConstants.ACTION_FILTER, null));
            }
        }
        private void btnFilter_DropDownOpening(object sender, EventArgs e)
        {
            if (cDataTable != null)
            {
                // ToTable(true, column) yields one row per distinct COL_COMPONENT value.
                DataRowCollection Collection = new DataView(cDataTable).ToTable(true, ComparatorConstants.COL_COMPONENT).Rows;
                // The submenu is cleared and rebuilt only when its item count differs from the
                // number of distinct values.
                if (btnFilterComponent.DropDownItems.Count != Collection.Count)
                {
                    btnFilterComponent.DropDownItems.Clear();
                    foreach (DataRow row in Collection)
                    {
                        string id = (string)row[ComparatorConstants.COL_COMPONENT];
                        // Empty component ids get no menu item.
                        if (!String.IsNullOrEmpty(id))
                        {
                            string text = string.Format("Hide all differences with {0} components", id);
                            string[] tag = new string[] { string.Format("{0}", id) };
                            ToolStripMenuItem newItem = new ToolStripMenuItem() { Text = text, Tag = tag, ForeColor = System.Drawing.Color.Black };
                            btnFilterComponent.DropDownItems.Add(newItem);
                        }
                    }
                }
            }
        }
        private void GridView_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.Button == MouseButtons.Right)
                {
                    // Right-clicks on headers or empty space give a negative RowIndex and leave
                    // the menu items unchanged.
                    DataGridView.HitTestInfo info = GridView.HitTest(e.X, e.Y);
                    if (info.RowIndex < 0)
                    {
                        return;
                    }
                    DataGridViewRow row = GridView.Rows[info.RowIndex];
                    if (row != null)
                    {
                        var rowView = row.DataBoundItem as DataRowView;
                        if (rowView != null)
                        {
                            initializeContextMenu(rowView);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Marks every row whose value in the column equals one of the tags as hidden. A DBNull
        /// cell becomes null through the as cast and matches no string tag. A null or empty tag
        /// array changes nothing, and this method never makes a row visible again.
        /// </summary>
        protected void peformFilter(string[] tags, string column)
        {
            if (cDataTable != null && tags != null && tags.Count() > 0)
            {
                foreach (DataRow row in cDataTable.Rows)
                {
                    if (tags.Contains(row[column] as string))
                    {
                        row[ComparatorConstants.COL_FILTER] = "False";
                    }
                }
            }
        }

        private void performFilter(bool primary, bool secondary)
        {
            if (cDataTable == null)
            {
                return;
            }
            foreach (System.Data.DataRow row in cDataTable.Rows)
            {
                // Presence means a non-empty string, so a DBNull or "" cell counts as absent.
                if (!String.IsNullOrEmpty(row[ComparatorConstants.COL_PRIMARY] as string) == primary &&
                    !String.IsNullOrEmpty(row[ComparatorConstants.COL_SECONDARY] as string) == secondary)
                {
                    row[ComparatorConstants.COL_FILTER] = "False";
                }
            }
        }
        /// <summary>
        /// Prepares the context menu for the clicked row. The attribute and component items are
        /// shown only when the row has a non-empty value, and their text and Tag carry that value
        /// for mnuFilters_DropDownItemClicked.
        /// </summary>
        private void initializeContextMenu(DataRowView rowView)
        {
            if (rowView != null)
            {
                string attr = rowView[ComparatorConstants.COL_ATTRIBUTE] as string;
                string comp = rowView[ComparatorConstants.COL_COMPONENT] as string;
                if (!String.IsNullOrEmpty(attr))
                {
                    string[] tag = new string[] { string.Format("{0}", attr) };
                    mnuFilterAllAttributesOf.Visible = true;
                    mnuFilterAllAttributesOf.Text = string.Format("Hide all differences with attribute \"{0}\"", rowView[ComparatorConstants.COL_ATTRIBUTE]);
                    mnuFilterAllAttributesOf.Tag = tag;
                }
                else
                {
                    mnuFilterAllAttributesOf.Visible = false;
                }
                if (!String.IsNullOrEmpty(comp))
                {
                    string[] tag = new string[] { string.Format("{0}", comp) };
                    mnuFilterAllComponentsOf.Visible = true;
                    mnuFilterAllComponentsOf.Text = string.Format("Hide all differences with component \"{0}\"", rowView[ComparatorConstants.COL_COMPONENT]);
                    mnuFilterAllComponentsOf.Tag = tag;
                }
                else
                {
                    mnuFilterAllComponentsOf.Visible = false;
                }

                mnuFilterThisDifference.Tag = rowView;
                // A DBNull filter cell gives an empty string here, so the item shows unchecked
                // unless the row is already marked "False".
                string filtered = rowView[ComparatorConstants.COL_FILTER].ToString();
                mnuFilterThisDifference.Checked = (filtered.Equals("False") ? true : false);
            }
        }
        public void refresh()
        {
            try
            {
                // Suspending and resuming binding around the repaint makes the grid pick up the
                // changed COL_FILTER values. If the data source has no CurrencyManager, nothing is
                // refreshed.
                var currencyManager = (this.BindingContext[GridView.DataSource] as CurrencyManager);
                if (currencyManager != null)
                {
                    currencyManager.SuspendBinding();
                    GridView.Refresh();
                    currencyManager.ResumeBinding();
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Alias for the base class's dataGridView1 used throughout this class.
        /// </summary>
        protected DataGridView GridView
        {
            get
            {
                return dataGridView1;
            }
        }
    }
    /// <summary>
    /// Carries the action name and the related DataRow. The row is null for ACTION_FILTER and for
    /// focus on a row index outside the grid.
    /// </summary>
    public class ComparatorTableEventArgs : EventArgs
    {
        public ComparatorTableEventArgs(string action, System.Data.DataRow row)
        {
            Action = action;
            Row = row;
        }

        public string Action
        {
            get; protected set;
        }
        public System.Data.DataRow Row
        {
            get; protected set;
        }
    }

}
