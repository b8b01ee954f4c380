using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CurveFileNet;
using OutputConverterGUI;
using OutputConverterGUI.Exporting;
using OutputConverterGUI.GUI_Components.Settings;
using OutputConverterGUI.Interleaving;
using TraceFilter;
using Xunit;

namespace ProjectPsoutReader.Tests
{
    /// <summary>What the viewer window joins: the trace filter, the command-file generator and the windowed export.</summary>
    public class ViewerTests
    {
        // the tests wait on the exports themselves, with no message loop for the controls
        public ViewerTests() => WindowsFormsSynchronizationContext.AutoInstall = false;

        private static List<Trace> Traces(Run run) => Enumerable.Range(0, run.GetCount()).Select(run.GetTrace).Where(t => t.IsRelevant()).ToList();

        private static List<int> Filter(List<Trace> traces, params FilterCondition[] conditions)
        {
            TraceFilterer.setConditions(conditions.ToList());
            return TraceFilterer.ApplyFilter(traces).Select(t => t.GetID()).ToList();
        }

        [Fact]
        public void Filter_NumericStringAndCombinedConditions_TimeAlwaysPasses()
        {
            List<Trace> traces = Traces(PsoutFile.Open(ConverterTests.Sample).GetRun(1));
            // numeric: Max > 2 (time's max is 0.011 but it always passes)
            Assert.Equal(new[] { 3, 4, 5, 7, 11 }, Filter(traces, new FilterCondition("Max", ">", "2")));
            // string: case-insensitive equality, case-sensitive StartsWith
            Assert.Equal(new[] { 3, 6, 7 }, Filter(traces, new FilterCondition("Group", "==", "breaker")));
            Assert.Equal(new[] { 3 }, Filter(traces, new FilterCondition("Description", "StartsWith", "bus")));
            // a numeric property with an operand that is not a number is compared as text
            Assert.Equal(new[] { 3, 7 }, Filter(traces, new FilterCondition("Max", "Contains", "E+15")));
            // every condition must hold
            Assert.Equal(new[] { 3, 16, 17 }, Filter(traces, new FilterCondition("Component", "Contains", "Bus"), new FilterCondition("Min", ">=", "1.08")));
            Assert.Throws<ArgumentException>(() => new FilterCondition("Colour", "==", "red"));
            Assert.Throws<ArgumentException>(() => new FilterCondition("Max", "~", "1"));
            TraceFilterer.setConditions(new List<FilterCondition>());
        }

        [Fact]
        public void ConfigGenerator_WritesACommandFileTheCommandLineRuns()
        {
            var settings = new SettingsAccessor(new Settings(new SplitContainer(), new CallNodeTreeView(), new FastDataGridView()));
            string dir = ConverterTests.NewFolder();
            string config = Path.Combine(dir, "chosen.cfg");
            Run run = PsoutFile.Open(ConverterTests.Sample).GetRun(1);
            new ConfigGenerator().Start(Traces(run).Where(t => t.GetID() == 4 || t.GetID() == 11), ConverterTests.Sample, 1, settings, config).Wait();

            Assert.Equal(new[] { "-enablereport", "-reportinterval", "1", "-input", ConverterTests.Sample, "-run", "1", "-output", dir,
                "-id", "4", "-id", "11", "-export" }, File.ReadAllLines(config));
            Assert.Contains("Exported 3 trace(s)", ConverterTests.Run("-config", config));
            Assert.Equal(2, File.ReadAllLines(Path.Combine(dir, "sample", "sample.inf")).Length);
        }

        private static OUTExportData ExportData(string dir)
        {
            PsoutFile psout = PsoutFile.Open(ConverterTests.Sample);
            Run run = psout.GetRun(0);
            List<Trace> traces = Traces(run);
            var interleaver = new TraceInterleaver(traces[0]);
            interleaver.TryInterleave(traces);
            return new OUTExportData(interleaver, dir, "sample", traces.Skip(1), run, psout, GlobalVariables.TRACES_PER_EXPORT_BATCH);
        }

        [Fact]
        public void WindowedExport_WritesTheFiles_AndCancelStopsTheOutFiles()
        {
            string dir = ConverterTests.NewFolder();
            using (var window = new ExportWindow())
            {
                window.Show();
                window.WindowedExport(ExportData(dir)).Wait();
            }
            Assert.Equal(11, File.ReadAllLines(Path.Combine(dir, "sample", "sample.inf")).Length);
            Assert.Equal(12, File.ReadAllLines(Path.Combine(dir, "sample", "sample_02.out")).Length);

            dir = ConverterTests.NewFolder();
            using (var window = new ExportWindow())
            {
                window.Show();
                window.Controls.OfType<Button>().Single().PerformClick();
                window.WindowedExport(ExportData(dir)).Wait();
            }
            Assert.True(File.Exists(Path.Combine(dir, "sample", "sample.inf")));
            Assert.Empty(Directory.GetFiles(Path.Combine(dir, "sample"), "*.out"));
        }
    }
}
