/*
 * Writes a plain-text command file in ASCII, one token per line: the report options, then the
 * input file, run number and output folder, then an "-id" pair for each trace, ending with
 * "-export". Start creates or overwrites the destination file and runs the writing on a
 * thread-pool task. The stream stays open until that task completes. The output folder written is
 * the folder that holds the destination file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using CurveFileNet;

namespace OutputConverterGUI
{
    public class ConfigGenerator
    {
        /// <summary>
        /// 1 MiB buffer, shared as the size for both the FileStream and the StreamWriter.
        /// </summary>
        private const int BUFFER_SIZE = 1024 * 1024;
        public string Destination { get; private set; }
        public ConfigGenerator()
        {
        }

        internal async Task Start(IEnumerable<Trace> traces, string psout_file_path, int run, OutputConverterGUI.GUI_Components.Settings.SettingsAccessor settings, string destination)
        {
            string psout_file_name = Path.GetFileNameWithoutExtension(psout_file_path);
            using (Stream file_stream = new FileStream(destination, FileMode.Create, FileAccess.Write, FileShare.None, BUFFER_SIZE))
            using (StreamWriter stream_writer = new StreamWriter(file_stream, Encoding.ASCII, BUFFER_SIZE))
            {
                // Awaiting inside the using blocks keeps the writer open until CreateFile returns,
                // so disposal flushes the buffered text only after everything is written.
                await Task.Run(() => CreateFile(stream_writer, traces, psout_file_path, run, destination, settings));
            }
        }
        private void CreateFile(StreamWriter sw, IEnumerable<Trace> traces, string file_path, int run, string destination, OutputConverterGUI.GUI_Components.Settings.SettingsAccessor settings)
        {
            AddDisplaySettingsCommands(sw, settings);
            AddLoadingCommands(sw, file_path, run, Path.GetDirectoryName(destination));
            AddTraceCommands(sw, traces);
            // "-export" is written last, after every other command.
            sw.WriteLine("-export");
        }
        private void AddLoadingCommands(StreamWriter sw, string file_path, int run, string destination_folder)
        {
            sw.WriteLine("-input");
            sw.WriteLine(file_path);
            sw.WriteLine("-run");
            sw.WriteLine(run);
            sw.WriteLine("-output");
            // For example, a destination of "C:\out\cfg.txt" writes "C:\out" here.
            sw.WriteLine(destination_folder);
        }
        private void AddDisplaySettingsCommands(StreamWriter sw, OutputConverterGUI.GUI_Components.Settings.SettingsAccessor settings)
        {
            // Exactly one of the two report flags is written, chosen by the setting.
            if (settings.ShowReportConfigOption)
            {
                sw.WriteLine("-enablereport");
            }
            else
            {
                sw.WriteLine("-disablereport");
            }
            sw.WriteLine("-reportinterval");
            sw.WriteLine(settings.ReportIntervalConfigOption);
        }
        private void AddTraceCommands(StreamWriter sw, IEnumerable<Trace> traces)
        {
            // Traces are written in enumeration order; an empty sequence writes no "-id" lines.
            foreach (Trace t in traces)
            {
                sw.WriteLine("-id");
                sw.WriteLine(t.GetID());
            }
        }
        /* Sample of typical config file
        -enablereport
        -reportinterval
        2
        -input
        F(BASE).psout
        -run
        1
        -output
        OUTPUT/
        -id
        1
        -id
        2
        -export
        */
    }
}
