using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using OutputConverterGUI.Exporting;

namespace OutputConverterGUI
{
	/// <summary>
	/// Shows the progress of an export to .out/.inf files, with a button to cancel it.
	/// </summary>
	internal class ExportWindow : Form
	{
		private readonly Label status = new Label { Dock = DockStyle.Top, Height = 40 };
		private readonly ProgressBar bar = new ProgressBar { Dock = DockStyle.Top, Maximum = 100 };
		private readonly Button cancel = new Button { Text = "Cancel", Dock = DockStyle.Bottom };
		private readonly CancellationTokenSource token = new CancellationTokenSource();
		private bool done;

		public ExportWindow()
		{
			Text = "Export";
			Width = 420;
			Height = 150;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			Controls.AddRange(new Control[] { cancel, bar, status });
			cancel.Click += (s, e) => { if (done) Close(); else token.Cancel(); };
		}

		/// <summary>Exports the data, reporting progress in the window until it ends or is canceled.</summary>
		internal async Task WindowedExport(OUTExportData export)
		{
			var progress = new Progress<string>(text => Show(() => status.Text = text));
			var progress_bar = new Progress<int>(value => Show(() => bar.Value = Math.Max(0, Math.Min(value, bar.Maximum))));
			using (var mutex = new Mutex())
				await ExportInterfacer.Export(export, progress, progress_bar, bar.Maximum, token.Token, mutex);
			done = true;
			Show(() => cancel.Text = "Close");
		}

		private void Show(Action action)
		{
			if (IsHandleCreated) BeginInvoke(action);
		}
	}
}
