using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using CurveFileNet;
using OutputConverterGUI.GUI_Components.DataGridView;
using OutputConverterGUI.GUI_Components.Settings;
using OutputConverterGUI.Trace_Organization;

namespace OutputConverterGUI
{
	/// <summary>
	/// A table of trace values, one column a trace in ID order; values are read only when a cell is shown.
	/// </summary>
	internal class FastDataGridView : System.Windows.Forms.DataGridView
	{
		private readonly EncapsulatedProperties properties = new EncapsulatedProperties { Selector = new IndexSelector() };
		private List<Trace> traces = new List<Trace>();
		private readonly double[] cell = new double[1];

		internal SettingsAccessor Settings { get; set; }

		public FastDataGridView()
		{
			VirtualMode = true;
			ReadOnly = true;
			AllowUserToAddRows = false;
			AllowUserToDeleteRows = false;
			RowHeadersVisible = false;
			Dock = DockStyle.Fill;
		}

		internal void ShowTraces(IEnumerable<Trace> shown)
		{
			IIndexSelector selector = properties.Selector;
			selector.clear();
			traces = shown.Where(t => selector.insert(t.GetID()) != selector.getFailedReturn()).Take(Settings.MaximumColumns)
				.OrderBy(t => selector.find(t.GetID())).ToList();
			RowCount = 0;
			Columns.Clear();
			foreach (Trace t in traces)
				Columns.Add(new DataGridViewTextBoxColumn { HeaderText = t.GetDescription(), SortMode = DataGridViewColumnSortMode.NotSortable });
			properties.TrySetNewMax(traces.Select(t => t.GetCount()).DefaultIfEmpty(0).Max());
			RowCount = traces.Count == 0 ? 0 : System.Math.Min(properties.MaxRows, Settings.MaximumRows);
			reloadColumnWidth();
		}

		internal void reloadColumnWidth()
		{
			foreach (DataGridViewColumn column in Columns) column.Width = Settings.TableCellWidthLong;
		}

		protected override void OnCellValueNeeded(DataGridViewCellValueEventArgs e)
		{
			Trace trace = traces[e.ColumnIndex];
			if (e.RowIndex < trace.GetCount())
			{
				trace.ReadAtIndex(cell, e.RowIndex);
				e.Value = cell[0];
			}
			base.OnCellValueNeeded(e);
		}
	}
}
