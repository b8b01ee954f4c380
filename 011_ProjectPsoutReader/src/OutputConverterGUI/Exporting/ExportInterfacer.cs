/*
 * Starts exports of the chosen traces. On the GUI side it asks the user for a folder and packs the
 * choices into an OUTExportData. Both export paths then run the INF export and the OUT export one
 * after the other on pool threads. A reporter object polls the OUT exporter and sends progress
 * either to GUI progress sinks or to the console. The static IsExporting flag is true while either
 * export runs and is cleared in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Threading;
using System.Linq;

using FileNameFormatting = OutputConverterGUI.Properties.FileNameFormatting;
using Progress = OutputConverterGUI.Properties.ExportProgress;
using Resources = OutputConverterGUI.Properties.Resources;
using SysIO = System.IO;

using CurveFileNet;
using OutputConverterGUI.Interleaving;

namespace OutputConverterGUI.Exporting
{
    /// <summary>
    /// Acts as the management layer for the Exporter objects themselves.
    /// Hosts the logic used to start an export.
    /// This is essentially the Export Controller layer with respect to the program as a whole.
    /// </summary>
    internal static class ExportInterfacer
    {
        public static bool IsExporting { get; private set; } = false;

        /// <summary>
        /// Prompts the user to pick a location to save the exported files.
        /// In this method an ExportData object is constructed.
        /// </summary>
        public static OUTExportData openOutputFolderDialog(InterleaverData interleaver, Form form, string naming_scheme, IEnumerable<Trace> traces, Run run, PsoutFile ps_out)
        {
            ExporterSettings settings = new ExporterSettings();
            // Falls back to the desktop when the remembered folder no longer exists.
            string initial_location = settings.DialogInitialLocation;
            if (!SysIO.Directory.Exists(settings.DialogInitialLocation))
                initial_location = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);

            using (Dialogs.FolderDialog folderDialog = new Dialogs.FolderDialog(initial_location))
            {
                bool can_write = false;
                folderDialog.Title = Resources.sExportFolderDialogTitle;

                // The dialog is shown through form.Invoke so that it runs on the form's thread;
                // the result comes back through the captured flag.
                form.Invoke((Action)(() => can_write = folderDialog.ShowDialog() == DialogResult.OK));
                if (can_write)
                {
                    // The chosen folder is remembered as the starting point for the next dialog.
                    settings.DialogInitialLocation = folderDialog.Folder;
                    settings.Save();

                    // The batch size from GlobalVariables decides how many traces go into each OUT
                    // file.
                    return new OUTExportData(interleaver, folderDialog.Folder, naming_scheme, traces, run, ps_out, GlobalVariables.TRACES_PER_EXPORT_BATCH);
                }
                else return null;
            }

        }

        public static async Task Export(OUTExportData export, IProgress<string> progress, IProgress<int> progress_bar, int bar_maximum, CancellationToken token, Mutex mutex)
        {
            try
            {
                IsExporting = true;
                ExporterOUT exporter_out = new ExporterOUT(export.Traces.Count());

                // Creating the reporter starts its timer, which polls exporter_out for the rest of
                // the export.
                ExportProgressReporter reporter = new ExportProgressReporter(exporter_out, progress, progress_bar, bar_maximum);

                // The INF export finishes before any OUT file is written.
                await Task.Run(() => ExporterINF.Export(export));
                await Task.Run(async () => await exporter_out.Export(export, mutex, token));

                // A cancelled export resets the bar to 0. A finished one fills the bar to
                // bar_maximum and reports the trace total.
                if (token.IsCancellationRequested)
                {
                    progress.Report(Progress.sCanceled);
                    progress_bar.Report(0);
                }
                else
                {
                    progress_bar.Report(bar_maximum);
                    progress.Report(string.Format(Progress.sComplete, exporter_out.TotalTraces));
                }
            }
            catch (Exception e) when (!ExceptionHandler.IsCritical(e))
            {
                export.Failed = true;
                progress.Report(Progress.sFailed);
            }
            finally { IsExporting = false; }
        }
        #region Console Exports
        public static async Task ConsoleExport(OUTExportData export, TimeSpan report_interval)
        {
            try
            {
                IsExporting = true;
                ExporterOUT exporter_out = new ExporterOUT(export.Traces.Count());

                ExportConsoleReporter reporter = new ExportConsoleReporter(exporter_out, report_interval);
                reporter.AttachConsole();

                await Task.Run(() => ExporterINF.Export(export));
                // No mutex and a default token are passed, so reads are not locked and this export
                // cannot be cancelled. With no catch block, errors reach the caller after
                // IsExporting is reset.
                await Task.Run(() => exporter_out.Export(export, null, default));
            }
            finally { IsExporting = false; }
        }
        #endregion Console Exports
    }
}
