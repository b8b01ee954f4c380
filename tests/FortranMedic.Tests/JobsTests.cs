using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

/// <summary>The jobs as the started window runs them (its menu handlers call these methods).</summary>
public class JobsTests
{
	private static object Call(MainForm form, string method, params object[] arguments)
	{
		return typeof(MainForm).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, arguments);
	}

	[Fact]
	public void FullCheckReportsTheCompilerAndTheLogIsSavedToAFile()
	{
		string compiler = Seeded.Compiler("4.6.3", true);
		string folder = Path.Combine(Seeded.Root, "logs");
		using (MainForm form = new MainForm())
		{
			Call(form, "RunOperations", false);
			Call(form, "WriteLogFile", folder);
		}
		string log = File.ReadAllText(Directory.GetFiles(folder).Single());
		Assert.Contains("GNU Fortran 4.6.3", log);
		Assert.Contains(Path.Combine(compiler, "bin", "PscadGnu.bat"), log);
		Assert.Contains("Tool version", log);
	}

	[Fact]
	public void QuickCheckCollectsTheCompilers()
	{
		Seeded.Compiler("4.6.4", true);
		using (MainForm form = new MainForm())
		{
			Call(form, "RunQuickCheck");
		}
		Assert.True(RegistryScanner6.FindEntry("4.6.4").IsInstalled);
	}

	[Fact]
	public void FixActionOfTheReportCreatesTheMissingFolder()
	{
		string missing = Path.Combine(Seeded.Root, "missing-temp");
		Reporter.Enabled = true;
		int id = Reporter.a(new FolderCreationTask("create", missing, true));
		Assert.True(Reporter.Run(id));
		Assert.True(Directory.Exists(missing));
	}
}
