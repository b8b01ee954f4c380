using System;
using System.Data;
using System.Windows.Forms;

namespace XmlTable
{
    /// <summary>
    /// A control showing a DataTable in a grid, through a DataView that derived grids filter, with a tool strip
    /// on top and a context menu on the grid (both set by the derived class).
    /// </summary>
    public class BaseDataGrid : UserControl
    {
        protected DataGridView dataGridView1;
        protected ToolStrip toolStrip;
        protected ContextMenuStrip contextMenuStrip1;
        protected DataTable cDataTable;
        protected DataView cDataView;

        public BaseDataGrid()
        {
            dataGridView1 = new DataGridView { Dock = DockStyle.Fill };
            Controls.Add(dataGridView1);
        }

        protected override void OnLoad(EventArgs e)
        {
            if (toolStrip != null && !Controls.Contains(toolStrip))
            {
                toolStrip.Dock = DockStyle.Top;
                // items handed to the ToolStrip constructor get no owner under Mono and are not drawn: add them again
                var items = new ToolStripItem[toolStrip.Items.Count];
                toolStrip.Items.CopyTo(items, 0);
                toolStrip.Items.Clear();
                toolStrip.Items.AddRange(items);
                Controls.Add(toolStrip);
            }
            dataGridView1.ContextMenuStrip = contextMenuStrip1;
            base.OnLoad(e);
        }

        /// <summary>Shows the table.</summary>
        public virtual void loadTable(DataTable table)
        {
            cDataTable = table;
            cDataView = new DataView(table);
            dataGridView1.DataSource = cDataView;
        }

        /// <summary>Selects the grid row of the data row; derived grids say how.</summary>
        public virtual void setCurrentRow(DataRow row)
        {
        }
    }
}
