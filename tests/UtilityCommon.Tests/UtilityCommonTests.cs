using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using UtilityCommon;
using Xunit;

// The inventory reads this machine's registry (Mono's, moved to a folder of the test's own), processes and PATH.
public class InventoryTests : IDisposable
{
    static readonly string Registry = Path.Combine(Path.GetTempPath(), "uc-tests-registry");
    readonly string exe = Path.Combine(Path.GetTempPath(), "UCSIMX" + Process.GetCurrentProcess().Id);
    readonly Process running;

    public InventoryTests()
    {
        Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Registry);
        using (var k = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{UC-TEST}"))
        {
            k.SetValue("DisplayName", "Zephyr Simulator 5.0");
            k.SetValue("DisplayVersion", "5.0.1");
            k.SetValue("InstallLocation", "/opt/zephyr");
        }
        using (var k = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{UC-VC}"))
        {
            k.SetValue("DisplayName", "Microsoft Visual C++ 2015 Redistributable (x64) - 14.0.24215");
            k.SetValue("DisplayVersion", "14.0.24215.1");
        }
        using (var k = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\Updates\Windows\KB4012345"))
        {
            k.SetValue("ThisVersionInstalled", "Y");
        }
        File.Copy("/bin/sleep", exe, true);
        running = Process.Start(exe, "60");
    }

    public void Dispose()
    {
        running.Kill();
        running.WaitForExit();
        File.Delete(exe);
    }

    [Fact]
    public void DetectAll_lists_programs_updates_processes_and_reports_progress()
    {
        var messages = new List<string>();
        InstalledPrograms.MsgEventHandler handler = (s, e) => messages.Add(e.msg);
        InstalledPrograms.MsgEvent += handler;
        InstalledPrograms.DetectAll();
        InstalledPrograms.MsgEvent -= handler;

        Assert.Contains(InstalledPrograms.ProgramsList.Cast<UninstallInfo>(), u => u.DisplayName == "Zephyr Simulator 5.0" && u.DisplayVersion == "5.0.1");
        Assert.Contains("KB4012345", InstalledPrograms.UpdatesList.Cast<string>());
        Assert.Contains(InstalledPrograms.VCPrerequistesList.Cast<string>(), s => s.StartsWith("Visual C++ 2015 Redistributable (x64)"));
        Assert.Contains(InstalledPrograms.ProcessesList.Cast<ProcessInfo>(), p => p.ProcessName == Path.GetFileName(exe));
        Assert.Empty(InstalledPrograms.ServicesList); // services can't be listed under Mono: the error is swallowed
        Assert.Contains("   Processing running services", messages);
        Assert.Equal(Environment.GetEnvironmentVariable("PATH").Split(';'), InstalledPrograms.GetPathSegments(EnvironmentVariableTarget.Process));
    }

    [Fact]
    public void Questions_about_installed_and_running_items()
    {
        InstalledPrograms.Detect(false, false, true, true, true, false);
        string name = Path.GetFileName(exe);
        Assert.True(InstalledPrograms.IsInstalled("Zephyr Simulator"));
        Assert.False(InstalledPrograms.IsInstalled("Nothing Like This"));
        Assert.True(InstalledPrograms.IsUpdateInstalled("KB4012345"));
        Assert.False(InstalledPrograms.IsUpdateInstalled("KB999"));
        Assert.True(InstalledPrograms.IsProgramRunning(name, true));
        Assert.False(InstalledPrograms.IsProgramRunning(name.Substring(1), true));
        Assert.Equal(1, InstalledPrograms.IsRunning(name.ToLower(), true, false, true));
        Assert.Equal(0, InstalledPrograms.IsRunning("no-such-process", true, true, true));
        Assert.Equal(-1, InstalledPrograms.IsRunning("", true, true, true));

        Assert.Equal("Zephyr Simulator 5.0", InstalledPrograms.IsApplicationInstalledOrRunning("zephyr", new[] { name }).Uninstall.DisplayName);
        Assert.Null(InstalledPrograms.IsApplicationInstalledOrRunning("visual c++", null).Uninstall); // a plain key needs an install location
        Assert.Equal(name, InstalledPrograms.IsApplicationInstalledOrRunning("nothing", new[] { name.ToLower() }).Process.ProcessName);
        var none = InstalledPrograms.IsApplicationInstalledOrRunning("nothing", new[] { "no-such-process" });
        Assert.Null(none.Uninstall ?? (object)none.Process ?? none.Service);
    }
}

public class KeywordAndSegmentTests
{
    [Fact]
    public void A_key_needs_all_includes_and_no_excludes_case_blind()
    {
        var keys = new SearchKey[] { new SearchKey(new[] { "pscad", "x64" }, new[] { "viewer" }), new NamedSearchKey("Intel Fortran", "ifort") };
        Assert.True(SearchKey.MatchesAnyKeyWords("PSCAD 5 (X64)", keys));
        Assert.False(SearchKey.MatchesAnyKeyWords("PSCAD 5 (x86)", keys));
        Assert.False(SearchKey.MatchesAnyKeyWords("PSCAD Viewer x64", keys));
        Assert.Equal(2, SearchKey.MatchesHowManyKeyWords("pscad x64 with ifort", keys));
        Assert.Equal("Intel Fortran", keys[1].OfficialName);
        Assert.False(SearchKey.MatchesAnyKeyWords(null, keys));
    }

    [Fact]
    public void Segment_lists_split_filter_and_remove()
    {
        Assert.Equal(new[] { "a", "b", "c" }, Segments.ToSegments("a;;b;c"));
        Assert.Equal("a;B;c", Segments.Join(Segments.RemoveDuplicates(new[] { "a", "B", "a", "b", "c" })));
        Assert.Equal(new[] { "x", "a", "x" }, Segments.RemoveDuplicates(new[] { "x", "a", "x" }, "a", Segments.eDuplicateItems.KeepFirst));
        Assert.Equal(new[] { "x", "a", "y" }, Segments.RemoveDuplicates(new[] { "x", "a", "x", "y", "x" }, "x", Segments.eDuplicateItems.KeepFirst));
        Assert.Equal(new[] { @"C:\Tools\Bin" }, Segments.Filter(@"C:\Tools\Bin;C:\Tools;D:\bin", "tools", "BIN"));
        Assert.Equal("bin", Segments.LastSegment(@"C:\Tools\bin\"));
        Assert.Equal("lib", Segments.LastSegment("/usr/lib"));
        Assert.Equal(new[] { "a b", "c" }, Segments.DeQuote(new[] { "\"a b\"", " c " }));
        Assert.True(Segments.Contains(new[] { "Alpha", "Beta" }, "ph"));
        Assert.False(Segments.Matches(new[] { "Alpha", "Beta" }, "ph"));
    }
}

public class MessageLogTests
{
    class Recorded : ActionBase
    {
        public int Runs;
        public override bool Execute() { Runs++; return true; }
    }

    [Fact]
    public void Inventory_messages_land_in_the_tree_with_colours_bookmarks_actions_and_save()
    {
        var tree = new TreeView();
        MsgWdw.ConnectTo(tree);
        InstalledPrograms.MsgEventHandler handler = MsgWdw.Add;
        InstalledPrograms.MsgEvent += handler;
        InstalledPrograms.Detect(false, false, false, false, false, false);
        InstalledPrograms.MsgEvent -= handler;
        Assert.Equal("Detecting installed programs", tree.Nodes[0].Text);

        var action = new Recorded();
        int link = ActionMgr.Register(action);
        MsgWdw.Add(null, new MsgEventArgs(link, MsgCategory.Error, "Missing program"));
        MsgWdw.Add(null, new MsgEventArgs(MsgCategory.Debug, "hidden"));
        MsgWdw.Add(null, new MsgEventArgs(MsgCategory.Hint, "Summary\n  first\nsecond", true));
        Assert.Equal(new[] { "Detecting installed programs", "Missing program", "Summary", "  first", "second" }, tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
        Assert.Equal(System.Drawing.Color.Red, tree.Nodes[1].ForeColor);
        Assert.Equal(System.Drawing.Color.MediumBlue, tree.Nodes[2].ForeColor);
        Assert.Equal(2, BookmarkMgr.Find("Summary\n  first\nsecond").Line);

        Assert.True(ActionMgr.Execute(tree.Nodes[1].Tag));
        Assert.Equal(1, action.Runs);
        Assert.Same(action, ActionMgr.Find(link));

        string file = Path.GetTempFileName();
        MsgWdw.Save(file, false);
        Assert.Equal("Missing program", File.ReadAllLines(file)[1]);
        File.Delete(file);
    }
}

public class ExceptionAndFolderTests
{
    [Fact]
    public void Exception_text_names_each_exception_and_its_cause()
    {
        try
        {
            throw new InvalidOperationException("outer", new ArgumentNullException("path"));
        }
        catch (InvalidOperationException e)
        {
            string text = ExceptionDetails.Get(e, "Caller");
            Assert.Contains("InvalidOperationException:", text);
            Assert.Contains("Cause: outer", text);
            Assert.Contains("ArgumentNullException:", text);
            Assert.Contains("Param: path", text);
            Assert.Contains("ArgumentNullException:", ExceptionDetails.Final(e));
        }
        Assert.True(new SilentException().Flag);
    }

    [Fact]
    public void Special_folders_resolve_and_short_names_fail_quietly_without_kernel32()
    {
        Assert.Equal(Environment.GetFolderPath(Environment.SpecialFolder.Personal), SpecialFolders.GetFolderPath(Environment.SpecialFolder.Personal));
        Assert.Null(ActionBase.GetShortPathName(Path.GetTempPath()));
        Assert.False(ActionBase.IsShortPathName(Path.GetTempPath()));
    }
}
