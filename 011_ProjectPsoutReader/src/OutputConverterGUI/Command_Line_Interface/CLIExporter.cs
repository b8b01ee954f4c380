/*
 * Runs a command-line export of the given traces to destination_path. When show_window is true,
 * the export runs in an export window; otherwise it runs on the console with progress reports
 * every report_interval. The caller is blocked until the export task finishes. Any exception that
 * ExceptionHandler.IsCritical does not flag ends the export without a message.
 */
using OutputConverterGUI.Exporting;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using CurveFileNet;
using OutputConverterGUI;
using OutputConverterGUI.Interleaving;

namespace OutputConverterGUI.Command_Line_Interface
{
    static class CLIExporter
    {
        internal static void PerformExport(PsoutFile ps_out, InterleaverData interleaver, bool show_window, string destination_path, string input_path, CurveFileNet.Trace domain_trace, IEnumerable<CurveFileNet.Trace> traces, CurveFileNet.Run run, TimeSpan report_interval)
        {
            try
            {
                // The input file's name, without its extension, is passed to the export data as
                // the base name for the exported output.
                string file_name = Path.GetFileNameWithoutExtension(input_path);

                if (show_window)
                {
                    ExportWindow window = new ExportWindow();
                    window.Show();

                    // The windowed export runs on a thread-pool task, and the export data is built
                    // inside that task.
                    Task thread = Task.Run(() =>
                    {
                        OUTExportData export_data = new OUTExportData(interleaver, destination_path, file_name, traces, run, ps_out, GlobalVariables.TRACES_PER_EXPORT_BATCH);
                        window.WindowedExport(export_data);
                    });

                    thread.Wait();
                }
                else 
                {
                    OUTExportData export_data = new OUTExportData(interleaver, destination_path, file_name, traces, run, ps_out, GlobalVariables.TRACES_PER_EXPORT_BATCH);

                    Task export_thread = Task.Run(async () =>
                    {
                        await ExportInterfacer.ConsoleExport(export_data, report_interval);
                    });

                    // The continuation forces a garbage collection after the console export ends,
                    // whether it succeeds or fails.
                    var cleanup = export_thread.ContinueWith((something) =>
                    {
                        GC.Collect();
                    });

                    // Only the export task is awaited, so the GC.Collect continuation may still be
                    // running after this method returns.
                    Task.WaitAll(new Task[] { export_thread });
                }
            }
            catch (Exception e) when (!ExceptionHandler.IsCritical(e))
            {
                return;
            }
        }
    }
}
