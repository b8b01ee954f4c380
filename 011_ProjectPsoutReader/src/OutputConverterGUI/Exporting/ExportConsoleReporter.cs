/*
 * Prints export progress to the console on a timer. Each tick, while both the shared export flag
 * and this exporter report exporting, it adds the interval to a millisecond counter and prints
 * progress. Once either stops, the timer disables and unsubscribes itself.
 */
using OutputConverterGUI.Properties;
using System;
using System.Timers;

namespace OutputConverterGUI.Exporting
{
	internal class ExportConsoleReporter
	{
		protected static TimeSpan CONSOLE_REPORT_INTERVAL { get; } = TimeSpan.FromSeconds(1);

		protected BaseExporter Exporter;

		protected Timer Timer { get; set; }
		protected int TimerCount { get; set; }

		public ExportConsoleReporter(BaseExporter exporter) : this( exporter, CONSOLE_REPORT_INTERVAL ) {  }

        public ExportConsoleReporter(BaseExporter exporter, TimeSpan report_interval)
		{
			Timer = new Timer();
			Exporter = exporter;
			// Only intervals strictly between zero and 365 days start the timer; otherwise it
			// stays off.
			Timer.Enabled = report_interval < TimeSpan.FromDays( 365 ) && report_interval > TimeSpan.Zero;
			if (Timer.Enabled) Timer.Interval = report_interval.TotalMilliseconds;
			Timer.Elapsed += timer_Elapsed;
		}

		public void AttachConsole() => Program.AttachConsole(Program.ATTACH_PARENT_PROCESS);

		private void timer_Elapsed(object sender, ElapsedEventArgs e)
		{
			if (ExportInterfacer.IsExporting && Exporter.IsExporting)
			{
				// An approximate elapsed time. For example, with a 1000 ms interval, three ticks
				// give 3000, which is printed as 3 seconds by integer division.
				TimerCount += (int)Timer.Interval;
				Console.WriteLine(string.Format(ConsoleResources.sExportReportStringFormat, Exporter.ValuesRead, TimerCount / 1000, Exporter.TotalValues, ((double)Exporter.ValuesRead / Exporter.TotalValues)));
			}
			else
			{
				Timer.Enabled = false;
				Timer.Elapsed -= timer_Elapsed;
			}
		}
	}
}
