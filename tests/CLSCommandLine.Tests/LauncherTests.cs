using System;
using System.IO;
using System.Linq;
using System.Xml;
using CLS_Simulations;
using CLS_Utility;
using Xunit;

public class LauncherTests : IDisposable
{
    readonly string dir = Path.Combine(Path.GetTempPath(), "cls-" + Guid.NewGuid().ToString("N"));

    public LauncherTests() { Directory.CreateDirectory(dir); }
    public void Dispose() { Directory.Delete(dir, true); }

    string Write(string name, string text)
    {
        string path = Path.Combine(dir, name);
        File.WriteAllText(path, text);
        return path;
    }

    string Clsx(int tasks)
    {
        string body = string.Concat(Enumerable.Range(1, tasks).Select(i =>
            $"<task><pushd value='C:\\sims\\case{i}'/><exe value='mengine.exe'/><version value='v820'/><config value='case{i}.xml'/></task>"));
        return Write("job.clsx", "<tasks>" + body + "</tasks>");
    }

    string Cfg(string psexec, params (string host, int cores)[] hosts)
    {
        var rows = new StringReader(string.Join("\n", hosts.Select(h => h.host + " " + h.cores)) + "\npsexec=" + psexec + "\ndrivemap=S:\n");
        string cfg = Path.Combine(dir, "job.cfg");
        Program.setup(cfg, rows);
        return cfg;
    }

    Simulations Load(string clsx, string cfg)
    {
        var files = new InputFiles();
        files.setFiles(clsx, cfg);
        return new Simulations(new SystemConfiguration(files));
    }

    string Bat(string host) => File.ReadAllText(Path.Combine(dir, "job." + host + ".bat"));

    [Fact]
    public void Parse_reads_the_switches_and_skips_a_single_switch_without_value()
    {
        ApplicationSettings.Parse(new[] { "-x", "a.clsx", "stray", "-n", "-c", "b.cfg", "-x" });
        Assert.Equal("a.clsx", ApplicationSettings.clsxFile);
        Assert.Equal("b.cfg", ApplicationSettings.cfgFile);
        Assert.True(ApplicationSettings.NoWindow);
    }

    [Fact]
    public void SetFiles_reports_every_bad_file_in_one_error()
    {
        var e = Assert.Throws<StatusException>(() => new InputFiles().setFiles(Path.Combine(dir, "none.clsx"), Write("empty.cfg", "")));
        Assert.Contains(".clsx file does not exist.", e.Message);
        Assert.Contains(".cfg file is empty and has no contents.", e.Message);
        Assert.Contains("missing file path", Assert.Throws<StatusException>(() => new InputFiles().setFiles("", Clsx(1))).Message);
    }

    [Fact]
    public void Setup_writes_hosts_and_settings_that_the_configuration_reads_back()
    {
        string cfg = Cfg("/opt/psexec", ("10.1.1.1", 4), ("node2", 2));
        var doc = new XmlDocument();
        doc.Load(cfg);
        Assert.Equal(2, doc.SelectNodes("/cluster/hostlist/host").Count);
        var files = new InputFiles();
        files.setFiles(Clsx(3), cfg);
        var sc = new SystemConfiguration(files);
        Assert.Equal(new[] { "10.1.1.1:4", "node2:2" }, sc.getCluster().Select(h => h.getHostname() + ":" + h.getCores()));
        Assert.Equal("/opt/psexec", sc.getSettings().psExec);
        Assert.Equal("S:", sc.getSettings().driveMap);
        Assert.Equal(new[] { "C:\\sims\\case1", "C:\\sims\\case2", "C:\\sims\\case3" }, sc.getTasks().Select(t => t.PushD));
        Assert.Equal("mengine.exe", sc.getTasks()[0].Exe);
    }

    [Fact]
    public void Batch_files_fill_each_host_to_its_cores_then_go_round_robin_skipping_zero_core_hosts()
    {
        var sim = Load(Clsx(6), Cfg("psexec", ("h1", 2), ("h2", 1), ("h3", 0)));
        var report = new System.Windows.Forms.RichTextBox();
        sim.createBatchFiles(report);
        Assert.StartsWith("Created 2 Batch Files:", report.Text);
        Assert.DoesNotContain("job.h3.bat", report.Text);
        Assert.Equal(new[] { 1, 2, 4, 6 }, Cases(Bat("h1")));
        Assert.Equal(new[] { 3, 5 }, Cases(Bat("h2")));
        Assert.False(File.Exists(Path.Combine(dir, "job.h3.bat")));
        Assert.Contains("pushd \"C:\\sims\\case3\"\r\nstart /MIN mengine.exe v820 -config case3.xml\r\npopd".Replace("\r\n", Environment.NewLine), Bat("h2"));
        Assert.Equal(2, File.ReadAllLines(Path.Combine(dir, "job.h2.kill.bat")).Count(l => l == "TASKKILL /F /IM mengine.exe /T"));
    }

    static int[] Cases(string bat) =>
        bat.Split('\n').Where(l => l.StartsWith("start")).Select(l => int.Parse(l.Split(' ').Last().Trim().Replace("case", "").Replace(".xml", ""))).ToArray();

    [Fact]
    public void Zero_cores_or_zero_tasks_stop_before_any_batch_file()
    {
        Assert.Contains("Cores in Hosts is '0'", Assert.Throws<StatusException>(() => Load(Clsx(2), Cfg("psexec", ("h1", 0))).createBatchFiles(null)).Message);
        Assert.Contains("TASKS is '0'", Assert.Throws<StatusException>(() => Load(Write("job.clsx", "<tasks/>"), Cfg("psexec", ("h1", 1))).createBatchFiles(null)).Message);
        Assert.Empty(Directory.GetFiles(dir, "*.bat"));
    }

    [Fact]
    public void Main_runs_the_remote_hosts_batches_through_the_configured_psexec()
    {
        string psexec = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../stubs/PsExec/psexec"));
        string local = Program.getLocalHostIPAddresses().First();
        string cfg = Cfg(psexec, (local, 1), ("node2", 1), ("node0", 0), ("node3", 1));
        string log = Path.Combine(dir, "psexec.log");
        Environment.SetEnvironmentVariable("PSEXEC_LOG", log);
        Assert.Equal(0, Program.Main(new[] { "-x", Clsx(3), "-c", cfg }));
        var lines = File.ReadAllLines(log).OrderBy(l => l.Split(' ')[1]).ToArray();
        Assert.Equal(new[] { "node2", "node3" }, lines.Select(l => l.Split(' ')[1].Substring(5)));
        Assert.EndsWith("job.node3.bat", lines[1]);
        Assert.True(File.Exists(Path.Combine(dir, "job." + local + ".bat")));
    }

    [Fact]
    public void Main_starts_the_remote_hosts_side_by_side()
    {
        string psexec = Write("psexec", "#!/bin/sh\necho start >> \"$PSEXEC_LOG\"\nsleep 1\necho end >> \"$PSEXEC_LOG\"\n");
        System.Diagnostics.Process.Start("chmod", "+x " + psexec).WaitForExit();
        string log = Path.Combine(dir, "psexec.log");
        Environment.SetEnvironmentVariable("PSEXEC_LOG", log);
        Assert.Equal(0, Program.Main(new[] { "-x", Clsx(2), "-c", Cfg(psexec, ("node2", 1), ("node3", 1)) }));
        Assert.Equal(new[] { "start", "start", "end", "end" }, File.ReadAllLines(log));
    }
}
