using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CurveFileNet;
using OutputConverterGUI.Exporting;
using OutputConverterGUI.Interleaving;
using OutputConverterGUI.Properties;
using TraceFilter;
using ViewerSettings = OutputConverterGUI.GUI_Components.Settings.Settings;

namespace OutputConverterGUI
{
	/// <summary>
	/// The viewer window: opens a .psout file and a run, shows its call tree, trace values and properties,
	/// filters the traces, exports them and writes command files for the command line.
	/// </summary>
	internal class PsoutViewer : Form
	{
		private readonly CallNodeTreeView tree = new CallNodeTreeView();
		private readonly FastDataGridView grid = new FastDataGridView();
		private readonly OutputConverterPropertyGrid traceGrid = new OutputConverterPropertyGrid();
		private readonly OutputConverterPropertyGrid settingsGrid = new OutputConverterPropertyGrid();
		private readonly SplitContainer tableSplit = new SplitContainer { Dock = DockStyle.Fill, Panel1MinSize = 200 };
		private readonly ComboBox runs = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 90 };
		private readonly ComboBox property = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 100 };
		private readonly ComboBox process = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 100 };
		private readonly TextBox operand = new TextBox { Width = 100 };
		private readonly Label conditions = new Label { AutoSize = true };
		private readonly ViewerSettings settings;

		private readonly List<FilterCondition> filter = new List<FilterCondition>();
		private string path;
		private PsoutFile psout;
		private Run run;
		private Trace domain;
		private TraceInterleaver interleaver;

		public PsoutViewer()
		{
			Text = "Output Converter";
			Width = 1100;
			Height = 700;

			var tabs = new TabControl { Dock = DockStyle.Fill };
			tabs.TabPages.Add("Trace");
			tabs.TabPages.Add("Settings");
			tabs.TabPages[0].Controls.Add(traceGrid);
			var reset = new Button { Text = "Reset settings", Dock = DockStyle.Bottom };
			tabs.TabPages[1].Controls.AddRange(new Control[] { settingsGrid, reset });
			tableSplit.Panel1.Controls.Add(grid);
			tableSplit.Panel2.Controls.Add(tabs);
			var treeSplit = new SplitContainer { Dock = DockStyle.Fill, FixedPanel = FixedPanel.Panel1 };
			treeSplit.Panel1.Controls.Add(tree);
			treeSplit.Panel2.Controls.Add(tableSplit);

			property.Items.AddRange(FilterCondition.ValidProperties.ToArray());
			process.Items.AddRange(FilterCondition.ValidProcesses.ToArray());
			property.SelectedIndex = process.SelectedIndex = 0;
			var add = new Button { Text = "Add filter", AutoSize = true };
			var clear = new Button { Text = "Clear filters", AutoSize = true };
			var bar = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 32 };
			bar.Controls.AddRange(new Control[] { new Label { Text = "Run:", AutoSize = true }, runs,
				new Label { Text = "Filter:", AutoSize = true }, property, process, operand, add, clear, conditions });

			var menu = new MenuStrip();
			var file = new ToolStripMenuItem("&File");
			file.DropDownItems.Add(new ToolStripMenuItem("&Open...", null, (s, e) => OpenFile(), Keys.Control | Keys.O));
			file.DropDownItems.Add(new ToolStripMenuItem("&Export...", null, (s, e) => ExportChosen(), Keys.Control | Keys.E));
			file.DropDownItems.Add(new ToolStripMenuItem("&Save command file...", null, (s, e) => SaveCommandFile(), Keys.Control | Keys.G));
			file.DropDownItems.Add(new ToolStripMenuItem("E&xit", null, (s, e) => Close()));
			var view = new ToolStripMenuItem("&View");
			view.DropDownItems.Add(new ToolStripMenuItem("Calls by name", null, (s, e) => settings.ShowCallNames = true));
			view.DropDownItems.Add(new ToolStripMenuItem("Calls by ID", null, (s, e) => settings.ShowCallIDs = true));
			view.DropDownItems.Add(new ToolStripMenuItem("Calls by description", null, (s, e) => settings.ShowCallDescriptions = true));
			view.DropDownItems.Add(new ToolStripMenuItem("Traces by description", null, (s, e) => settings.ShowTraceDescriptions = true));
			view.DropDownItems.Add(new ToolStripMenuItem("Traces by ID", null, (s, e) => settings.ShowTraceIDs = true));
			view.DropDownItems.Add(new ToolStripMenuItem("Traces by name", null, (s, e) => settings.ShowTraceNames = true));
			menu.Items.AddRange(new ToolStripItem[] { file, view });

			Controls.AddRange(new Control[] { treeSplit, bar, menu });
			MainMenuStrip = menu;

			settings = new ViewerSettings(tableSplit, tree, grid);
			tree.Settings = settings;
			settingsGrid.SelectedObject = settings;
			GlobalVariables.Settings = grid.Settings;

			runs.SelectedIndexChanged += (s, e) => LoadRun(runs.SelectedIndex);
			tree.AfterSelect += (s, e) => ShowSelected();
			add.Click += (s, e) => AddFilter();
			clear.Click += (s, e) => { filter.Clear(); TraceFilterer.setConditions(filter); ShowSelected(); };
			reset.Click += (s, e) => settingsGrid.ResetAllProperties();
			FormClosing += (s, e) =>
			{
				// Mono writes settings still at their default as empty values: set each, so each is written
				foreach (SettingsProperty p in settings.Properties) settings[p.Name] = settings[p.Name];
				settings.Save();
			};
			Load += (s, e) => { treeSplit.SplitterDistance = 250; tableSplit.DataBindings[0].ReadValue(); };
		}

		private void OpenFile()
		{
			using (var dialog = new OpenFileDialog { Filter = "PSCAD output|" + FileNameFormatting.PsoutExtension, InitialDirectory = settings.InitialFileDialogLocation })
			{
				if (dialog.ShowDialog(this) != DialogResult.OK) return;
				settings.InitialFileDialogLocation = Path.GetDirectoryName(dialog.FileName);
				if (PsoutFile.IsFileInUse(dialog.FileName)) { MessageBox.Show(this, string.Format(ConsoleExceptions.sFileAccessDenied, dialog.FileName)); return; }
				PsoutFile opened = PsoutFile.Open(dialog.FileName);
				if (opened == null) { MessageBox.Show(this, string.Format(ConsoleExceptions.sCommandFailed, dialog.FileName)); return; }
				psout?.Dispose();
				psout = opened;
				path = dialog.FileName;
				Text = "Output Converter - " + Path.GetFileName(path);
				runs.Items.Clear();
				for (int i = 0; i < psout.GetRunCount(); i++) runs.Items.Add("Run " + i);
				if (runs.Items.Count > 0) runs.SelectedIndex = 0;
			}
		}

		private void LoadRun(int index)
		{
			run?.Dispose();
			run = psout.GetRun(index);
			List<Trace> traces = Enumerable.Range(0, run.GetCount()).Select(run.GetTrace).Where(t => t.IsRelevant()).ToList();
			if (traces.Count == 0) { run.Dispose(); run = null; tree.Nodes.Clear(); grid.ShowTraces(traces); MessageBox.Show(this, ConsoleExceptions.sEmptyRun); return; }
			domain = traces[0];
			interleaver = new TraceInterleaver(domain);
			interleaver.TryInterleave(traces);
			GarbageProtector.ClearGarbage();
			GarbageProtector.DomainTraceStore.AddRange(traces.Select(t => t.GetDomain()).Where(d => d != null).Distinct());
			tree.LoadCalls(psout.GetRoot(), run);
			tree.SelectedNode = tree.Nodes[0];
		}

		private void ShowSelected()
		{
			if (run == null || tree.SelectedNode == null) return;
			grid.ShowTraces(TraceFilterer.ApplyFilter(new[] { domain }.Concat(tree.TracesUnder(new[] { tree.SelectedNode }, false)).ToList()));
			Trace trace = run.FetchTrace((CallNode)tree.SelectedNode.Tag);
			traceGrid.SelectedObject = trace == null ? null : new TraceProperties(trace);
		}

		private void AddFilter()
		{
			try
			{
				var condition = new FilterCondition((string)property.SelectedItem, (string)process.SelectedItem, operand.Text);
				filter.Add(condition);
				TraceFilterer.addCondition(condition);
				conditions.Text = string.Join(" and ", filter.Select(c => $"{c.Property} {c.Process} {c.Operand}"));
				ShowSelected();
			}
			catch (ArgumentException x) { MessageBox.Show(this, x.Message); }
		}

		/// <summary>The checked traces that pass the filter.</summary>
		private List<Trace> ChosenTraces() =>
			run == null ? new List<Trace>() : TraceFilterer.ApplyFilter(tree.TracesUnder(tree.Nodes.Cast<TreeNode>(), true).ToList());

		private async void ExportChosen()
		{
			List<Trace> chosen = ChosenTraces();
			if (chosen.Count == 0) { MessageBox.Show(this, ConsoleExceptions.sEmptyRun); return; }
			OUTExportData export = ExportInterfacer.openOutputFolderDialog(interleaver, this, Path.GetFileNameWithoutExtension(path), chosen, run, psout);
			if (export == null) return;
			var window = new ExportWindow();
			window.Show(this);
			await window.WindowedExport(export);
		}

		private async void SaveCommandFile()
		{
			List<Trace> chosen = ChosenTraces();
			if (chosen.Count == 0) { MessageBox.Show(this, ConsoleExceptions.sEmptyRun); return; }
			using (var dialog = new SaveFileDialog { Filter = "Command file|" + FileNameFormatting.Config, InitialDirectory = settings.InitialFileDialogLocation })
			{
				if (dialog.ShowDialog(this) != DialogResult.OK) return;
				await new ConfigGenerator().Start(chosen, path, runs.SelectedIndex, GlobalVariables.Settings, dialog.FileName);
			}
		}
	}
}
