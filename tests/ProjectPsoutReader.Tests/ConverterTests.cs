using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using OutputConverterGUI;
using OutputConverterGUI.Exporting;
using Xunit;

namespace ProjectPsoutReader.Tests
{
    /// <summary>The command-line converter, run through the program's own entry point as a user types it.</summary>
    public class ConverterTests
    {
        internal static readonly string Sample = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "sample.psout");

        internal static string Run(params string[] args)
        {
            var output = new StringWriter();
            TextWriter old = Console.Out;
            Console.SetOut(output);
            try { typeof(ExceptionHandler).Assembly.EntryPoint.Invoke(null, new object[] { args }); }
            finally { Console.SetOut(old); }
            return output.ToString();
        }

        /// <summary>Runs the program in a process of its own, with nothing opened or set before.</summary>
        internal static string RunFresh(string args)
        {
            string exe = typeof(ExceptionHandler).Assembly.Location;
            var start = new ProcessStartInfo("mono", $"\"{exe}\" {args}") { UseShellExecute = false, RedirectStandardOutput = true };
            using (Process process = Process.Start(start))
            {
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }

        internal static string NewFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "psout-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        [Fact]
        public void Input_ReportsMissingFileWrongExtensionAndFileInUse()
        {
            string dir = NewFolder();
            Assert.Contains("does not exist", Run("-input", Path.Combine(dir, "none.psout")));

            string txt = Path.Combine(dir, "sample.txt");
            File.Copy(Sample, txt);
            Assert.Contains("The extension \".txt\" is not supported; expected \".psout\"", Run("-input", txt));

            string held = Path.Combine(dir, "held.psout");
            File.Copy(Sample, held);
            using (new FileStream(held, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                Assert.Contains("can't be opened for reading", Run("-input", held));
        }

        [Fact]
        public void Input_MalformedFileIsReportedAsOneThatCannotBeRead()
        {
            string bad = Path.Combine(NewFolder(), "bad.psout");
            File.WriteAllText(bad, File.ReadAllText(Sample).Replace("VALUES|", "VALUE|"));
            Assert.Contains("The command failed for \"" + bad + "\".", Run("-input", bad));
        }

        [Fact]
        public void Run_OutOfRangeAndBeforeInput()
        {
            string output = Run("-input", Sample, "-run", "2", "-details");
            Assert.Contains("The value 2 is out of range; it must be from 0 to 1.", output);
            Assert.DoesNotContain("Marked traces", output);

            Assert.Contains("Error at \"-run\": No .psout file is open", RunFresh("-run 0"));
        }

        [Fact]
        public void Selection_ByIdIndexDescriptionAndPath_ListedByDetails()
        {
            string output = Run("-input", Sample, "-run", "0", "-id", "4", "-index", "2",
                "-description", "Breaker:Ib (2)", "-path", "n Main : n Meter : d Power", "-details");
            string details = output.Substring(output.IndexOf("Marked traces"));
            Assert.Contains("Vsrc:Va    ID 4", details);
            Assert.Contains("Vsrc:Vb    ID 5", details);
            Assert.Contains("Breaker:Ib    ID 7", details);
            Assert.Contains("Power    ID 11", details);
            Assert.DoesNotContain("ID 6", details);
            Assert.DoesNotContain("ID 3", details);
        }

        [Fact]
        public void Selection_OutOfRangeAndWrongType()
        {
            Assert.Contains("The value 99 is out of range; it must be from 3 to 17.", Run("-input", Sample, "-run", "0", "-id", "99"));
            Assert.Contains("The value 13 is out of range; it must be from 0 to 12.", Run("-input", Sample, "-run", "0", "-index", "13"));
            Assert.Contains("The command failed for \"nope\"", Run("-input", Sample, "-run", "0", "-description", "nope"));
            Assert.Contains("must be of type System.Int32", Run("-input", Sample, "-run", "0", "-id", "four"));
        }

        [Fact]
        public void Selection_InARunWithoutTracesSaysSo()
        {
            string empty = Path.Combine(NewFolder(), "empty.psout");
            File.WriteAllText(empty, File.ReadAllText(Sample) + "RUN\n");
            Assert.Contains("Error at \"-id\": The run holds no traces.", Run("-input", empty, "-run", "0", "-run", "2", "-id", "4"));
        }

        [Theory]
        [InlineData("n Main : d Voltage source : d Vsrc:Vb", "ID 5")]
        [InlineData("i 0 : i 1 : i 1", "ID 7")]
        [InlineData("id 1 : id 10 : n Bus", "ID 12")]
        [InlineData("n main : n VSRC : id 4", "ID 4")]
        public void Path_EachSignifierWalksTheCallTree(string path, string expected)
        {
            string output = Run("-input", Sample, "-run", "0", "-path", path, "-details");
            Assert.Contains(expected, output.Substring(output.IndexOf("Marked traces")));
        }

        [Theory]
        [InlineData("n Main : x Foo : d Bar", "Path \"n Main : x Foo\": The segment \"x Foo\" starts with none of the signifiers")]
        [InlineData("n Main : n Nope : d Bar", "Nothing matches \"Nope\" by \"n \" under call 1 (name \"Main\", description \"Main page\")")]
        [InlineData("n Main : i 5 : d Bar", "In segment \"5\", 5 is out of range; it must be from 0 to 4.")]
        [InlineData("n Main : i abc : d Bar", "The segment \"abc\" does not fit its signifier \"i \"")]
        [InlineData("n Main : n Vsrc : i 2", "In segment \"2\", 2 is out of range; it must be from 0 to 2.")]
        [InlineData("n Main : n Vsrc : d Nope", "The command failed.")]
        public void Path_Errors(string path, string message)
        {
            string output = Run("-input", Sample, "-run", "0", "-path", path, "-details");
            Assert.Contains("Error at \"-path\": ", output);
            Assert.Contains(message, output);
            Assert.DoesNotContain("Marked traces", output);
        }

        [Fact]
        public void Export_WritesInfAndOutFiles_WithInterleavedAlternateDomain()
        {
            string dir = NewFolder();
            string output = Run("-input", Sample, "-run", "1", "-id", "4", "-id", "11", "-output", dir, "-export");
            Assert.Contains($"Exported 3 trace(s) from \"{Sample}\" to \"{dir}\".", output);

            string folder = Path.Combine(dir, "sample");
            Assert.Equal(new[] { "PGB(1) Output Desc=\"Vsrc:Va\" Group=\"Source\" Max=2.5 Min=-0.772542 Units=\"kV\"",
                                 "PGB(2) Output Desc=\"Meter\" Group=\"Meter\" Max=75 Min=25 Units=\"MW\"" },
                File.ReadAllLines(Path.Combine(folder, "sample.inf")));

            string[] rows = File.ReadAllLines(Path.Combine(folder, "sample_01.out"));
            Assert.Equal(12, rows.Length);
            double[][] values = rows.Select(r => r.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(v => double.Parse(v, System.Globalization.CultureInfo.InvariantCulture)).ToArray()).ToArray();
            Assert.All(values, row => Assert.Equal(3, row.Length));
            Assert.Equal(0.005, values[5][0], 12);       // time
            Assert.Equal(2.5, values[5][1], 12);         // Vsrc:Va, on the time domain
            // Power is on the alternate domain (0, 0.004, 0.008 s) and is held over the time steps
            Assert.Equal(new double[] { 0, 25, 25, 25, 25, 50, 50, 50, 50, 75, 75, 75 }, values.Select(v => v[2]).ToArray());

            // a second export goes to sample_2; with only the interleaved trace marked, time is still the domain column
            Run("-input", Sample, "-run", "1", "-id", "11", "-output", dir, "-export");
            Assert.Equal(rows.Select(r => r.Substring(0, 24) + r.Substring(48)), File.ReadAllLines(Path.Combine(dir, "sample_2", "sample_01.out")));
        }

        [Fact]
        public void ExportAll_TenTracesAFile()
        {
            string dir = NewFolder();
            Run("-input", Sample, "-run", "0", "-output", dir, "-exportall");
            string folder = Path.Combine(dir, "sample");
            Assert.Equal(11, File.ReadAllLines(Path.Combine(folder, "sample.inf")).Length);
            Assert.Equal(11, File.ReadAllLines(Path.Combine(folder, "sample_01.out"))[0].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Length);
            Assert.Equal(2, File.ReadAllLines(Path.Combine(folder, "sample_02.out"))[0].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Length);
        }

        [Fact]
        public void Export_NeedsAnExistingOutputFolder()
        {
            Assert.Contains("No output folder is set", RunFresh($"-input \"{Sample}\" -run 0 -id 4 -export"));
            Assert.Contains("The command failed for \"/no/such/folder\"", Run("-output", "/no/such/folder"));
        }

        [Theory]
        [InlineData(0.0, "    0.0000000000000     ")]
        [InlineData(-2.5, "   -2.5000000000000     ")]
        [InlineData(0.25, "   0.25000000000000     ")]
        [InlineData(0.001, "   0.10000000000000E-02 ")]
        [InlineData(2.5e15, "   0.25000000000000E+16 ")]
        [InlineData(12.5, "    12.500000000000     ")]
        [InlineData(-12.5, "   -12.500000000000     ")]
        public void OutValueFormat(double value, string text)
        {
            var builder = new StringBuilder();
            OUTWriter.buildValue(value, builder);
            Assert.Equal(text, builder.ToString());
        }

        [Fact]
        public void Config_RunsTheCommandsOfAFile()
        {
            string dir = NewFolder();
            string config = Path.Combine(dir, "commands.cfg");
            File.WriteAllLines(config, new[] { "-input", Sample, "-run", "0", "", "-id", "5", "-details" });
            Assert.Contains("Vsrc:Vb    ID 5", Run("-config", config));
            Assert.Contains("could not be read", Run("-config", Path.ChangeExtension(config, ".txt")));
        }

        [Fact]
        public void Reports_PrintedDuringAnExportOnlyWhenEnabled()
        {
            string dir = NewFolder();
            string big = Path.Combine(dir, "big.psout");
            var text = new StringBuilder("PSOUT|1\nCALL|1|0|A|A\nTRACE|3|0|3|time|time|Time|s|Time\nTRACE|4|1|3|A|A|G|kV|A\nRUN\n");
            text.Append("VALUES|3|").Append(string.Join(" ", Enumerable.Range(0, 800000).Select(i => (i * 1e-5).ToString("R", System.Globalization.CultureInfo.InvariantCulture)))).Append('\n');
            text.Append("VALUES|4|").Append(string.Join(" ", Enumerable.Range(0, 800000).Select(i => (i % 100).ToString()))).Append('\n');
            File.WriteAllText(big, text.ToString());

            string on = Run("-input", big, "-run", "0", "-enablereport", "-reportinterval", "1", "-output", dir, "-exportall");
            Assert.Contains("progress reports: True, every 1 s", on);
            Assert.Contains("values read after 1 s", on);

            string off = Run("-input", big, "-run", "0", "-disablereport", "-output", dir, "-exportall");
            Assert.Contains("progress reports: False", off);
            Assert.DoesNotContain("values read", off);
        }

        [Fact]
        public void Help_MoreSyntaxAndUnrecognizedCommand()
        {
            string help = Run("-help");
            Assert.Contains("-reportinterval...Report interval", help);
            Assert.Contains("Type -more for a description and an example of each command, -syntax for the syntax rules.", help);
            Assert.Contains("Example: OutputConverter -input case.psout", Run("-more"));
            Assert.Contains("separated by \" : \"", Run("-syntax"));
            string unknown = Run("-bogus", "-help");
            Assert.Contains("Error at \"-bogus\": Unrecognized command", unknown);
            Assert.Contains("Commands (run left to right):", unknown);
        }
    }
}
