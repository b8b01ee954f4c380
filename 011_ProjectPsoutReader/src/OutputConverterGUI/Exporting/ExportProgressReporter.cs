/*
 * Polls an exporter every 100 ms on a System.Timers timer and turns its values-read count into GUI
 * progress. The first ticks work out how many values make one bar step out of BarMaximum. Later
 * ticks report the bar position and a reading message. The timer switches itself off once the
 * exporter is no longer exporting. The timer is static, and each new reporter replaces it.
 */
using System;
using System.Timers;

using ExportProgress = OutputConverterGUI.Properties.ExportProgress;

namespace OutputConverterGUI.Exporting
{
    /// <summary>
    /// Feedback port for reporting exporter progress to the GUI.
    /// Accepts progress, much the same as a ProgressBar and a Label do.
    /// The values reported are used to update what progress they report.
    /// </summary>
    internal class ExportProgressReporter : ExportConsoleReporter
    {
        #region Private Fields
        private string ReportRead = ExportProgress.sReading, ReportWrite = ExportProgress.sWriting;

        /// <summary>
        /// -1 until a tick derives it from the exporter's TotalValues.
        /// </summary>
        private int BarIncrement = -1;
        #endregion Private Fields

        #region Properties & Fields
        /// <summary>
        /// Shared by all instances; each constructor assigns a fresh timer here.
        /// </summary>
        private static Timer GUITimer { get; set; } = new Timer();

        internal IProgress<string> Progress;
        internal IProgress<int> ProgressBar;
        internal readonly int BarMaximum;

        private static int PROGRESS_BAR_REPORT_INTERVAL { get; } = 100;
        #endregion Properties & Fields

        #region Constructors
        public ExportProgressReporter(BaseExporter exporter, IProgress<string> progress, IProgress<int> progress_bar, int bar_increment_count) : base(exporter)
        {
            this.Progress = progress;
            this.ProgressBar = progress_bar;
            this.BarMaximum = bar_increment_count;

            // Ticks every 100 ms and starts at once.
            GUITimer = new Timer(PROGRESS_BAR_REPORT_INTERVAL);
            start_timing();
        }
        #endregion Constructors

        #region Event Handlers
        private void start_timing()
        {
            if (GUITimer != null)
            {
                GUITimer.Elapsed += GUITimer_Elapsed;
                GUITimer.Enabled = true;
            }
        }

        /// <summary>
        /// Runs on a pool thread. With TotalValues 1,000,000 and BarMaximum 100 the step is 10,000,
        /// so 250,000 values read puts the bar at 25. While TotalValues is below BarMaximum the
        /// step is 0, so it is recalculated on each tick.
        /// </summary>
        private void GUITimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (Exporter.IsExporting)
            {
                if (BarIncrement > 0)
                {
                    ProgressBar.Report(Exporter.ValuesRead / BarIncrement);
                    Progress.Report(string.Format(ReportRead, Exporter.ValuesRead, Exporter.TotalValues));
                }
                else if (Exporter.TotalValues >= 0) BarIncrement = Exporter.TotalValues / BarMaximum;
            }
            else GUITimer.Enabled = false;
        }
        #endregion Event Handlers
    }
}
