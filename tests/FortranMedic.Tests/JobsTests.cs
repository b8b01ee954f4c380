using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

/// <summary>The jobs as the started window runs them (its menu handlers call these methods).</summary>
public class JobsTests
{
	private static object Call(MainForm form, string method, params object[] arguments)
	{
		return typeof(MainForm).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, arguments);
	}

	[Fact]
	public void FullCheckListsTheCompilersAndTheLogIsSavedToAFile()
	{
		Seeded.Compiler("4.6.3");
		string folder = Path.Combine(Seeded.Root, "logs");
		using (MainForm form = new MainForm())
		{
			Call(form, "RunOperations", false);
			Call(form, "WriteLogFile", folder);
		}
		string log = File.ReadAllText(Directory.GetFiles(folder).Single());
		Assert.Contains("GNU Fortran 4.6.3", log);
		Assert.Contains("Tool version", log);
	}

	[Fact]
	public void QuickCheckCollectsTheRegisteredCompilers()
	{
		Seeded.Compiler("4.6.4");
		using (MainForm form = new MainForm())
		{
			Call(form, "RunQuickCheck");
		}
		Assert.False(GnuFortranScanner.FindEntry("4.6.4").IsInstalled);
	}

	[Fact]
	public void FixActionOfTheReportCreatesTheMissingFolder()
	{
		string missing = Path.Combine(Seeded.Root, "missing-temp");
		Reporter.Enabled = true;
		int id = Reporter.Register(new FolderCreationTask("create", missing, true));
		Assert.True(Reporter.Run(id));
		Assert.True(Directory.Exists(missing));
	}

	[Fact]
	public void FixActionOfTheReportMovesThePathEntryToTheEnd()
	{
		const string name = "FM_TEST_MOVE";
		Environment.SetEnvironmentVariable(name, "/x86/tools;/bin;/usr/bin");
		Reporter.Enabled = true;
		int id = Reporter.Register(new RemoteAppendToEnvVar(EnvironmentVariableTarget.Process, name, "/x86/tools"));
		using (Timer confirm = new Timer { Interval = 300 })
		{
			confirm.Tick += (s, e) => { foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray()) { box.DialogResult = DialogResult.OK; } };
			confirm.Start();
			Assert.True(Reporter.Run(id));
		}
		Assert.Equal("/bin;/usr/bin;/x86/tools;", Environment.GetEnvironmentVariable(name));
	}
}
