using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using Xunit;

public class ChecksTests
{
	private static List<string> Report(IPipeline check)
	{
		List<string> lines = new List<string>();
		HostAdapter handler = (sender, record) => lines.Add(record.ToString());
		ReportBase.Logged += handler;
		try
		{
			check.RunFirst();
			check.RunSecond();
			check.RunThird();
		}
		finally
		{
			ReportBase.Logged -= handler;
		}
		return lines;
	}

	[Fact]
	public void CompilerScanListsTheRegisteredVersionsAndFlagsTheirCompilerMissing()
	{
		Seeded.Compiler("4.6.2");
		List<string> lines = Report(new GnuFortranScanner());

		Assert.Contains(lines, l => l.Contains("GNU Fortran 4.6.2 (64-bit)"));
		Assert.Contains(lines, l => l.StartsWith("ERROR:") && l.Contains("compiler: missing"));
		Assert.Equal("4.6.2", GnuFortranScanner.FindEntry("4.6").ScriptPath);
		Assert.False(GnuFortranScanner.HasAnyInstall("4.6"));
	}

	[Fact]
	public void PathListsCompareEntriesInNormalFormAndKeepTheirOrder()
	{
		string[] items = PathSplitter.Split(@"C:\A;;c:\a\;C:\B");
		Assert.Equal(3, items.Length);
		Assert.Equal(new[] { @"C:\A", @"C:\B" }, PathSplitter.WithoutRepeats(items));
		Assert.Equal(0, PathSplitter.IndexOf(items, "\"C:\\a\""));
		Assert.Same(items, PathSplitter.Add(items, @"c:\b", PathSplitter.ListPosition.Start));
		Assert.Equal(@"C:\N;C:\A;c:\a\;C:\B", PathSplitter.Join(PathSplitter.Add(items, @"C:\N", PathSplitter.ListPosition.Start)));
		Assert.Equal(new[] { @"C:\A", @"C:\B" }, EnvironmentVariableRetry.WithoutRepeats(items, @"C:\A", 0));
	}

	[Fact]
	public void VariableEditsAddAndRemoveListEntries()
	{
		const string name = "FM_TEST_LIST";
		Environment.SetEnvironmentVariable(name, "/one;/two");
		Assert.True(EnvVarEditor.AddListItem(EnvironmentVariableTarget.Process, name, "/zero", PathSplitter.ListPosition.Start));
		Assert.Equal("/zero;/one;/two", Environment.GetEnvironmentVariable(name));
		Assert.True(EnvVarEditor.RemovePathEntry(EnvironmentVariableTarget.Process, name, "/one"));
		Assert.Equal("/zero;/two", Environment.GetEnvironmentVariable(name));
		Assert.Throws<Exception>(() => EnvVarEditor.RemovePathEntry(EnvironmentVariableTarget.Process, name, "/absent"));
	}

	[Fact]
	public void ToolExpiresTwelveMonthsAfterItsBuildDate()
	{
		DateTime built = new DateTime(2024, 3, 15);
		Assert.False(ExpiryCheck.IsExpired(built, built.AddMonths(12).AddDays(-1)));
		Assert.True(ExpiryCheck.IsExpired(built, built.AddMonths(12)));
		List<string> lines = Report(new ExpiryCheck());
		Assert.Contains(lines, l => l.Contains("valid until"));
		Assert.DoesNotContain(lines, l => l.Contains("outdated"));
	}

	[Fact]
	public void IntegrityCheckComparesTheProgramsSections()
	{
		string module = ModuleIntegrity.GetModuleHandle(typeof(MainForm).Assembly);
		Assert.True(ModuleIntegrity.VerifySections(module, ".text", ".rsrc", ".reloc"));
		Assert.False(ModuleIntegrity.VerifySections(module, ".text", ".reloc", ".rsrc"));
		string notAProgram = Path.Combine(Seeded.Root, "plain.txt");
		Directory.CreateDirectory(Seeded.Root);
		File.WriteAllText(notAProgram, "MZ but nothing else");
		Assert.False(ModuleIntegrity.VerifySections(notAProgram, ".text", ".rsrc", ".reloc"));
	}

	[Fact]
	public void RegistrationValueIsWrittenAsDwordAndKnownToExistAfterwards()
	{
		Directory.CreateDirectory(Seeded.Root);
		RegistryValueSetter first = new RegistryValueSetter(null, "t", RegistryHive.LocalMachine, RegistryView.Registry32, MainForm.RegistrySubKey, MainForm.RegistryValueName, 7);
		Assert.True(first.Execute());
		Assert.False(first.ValueExisted());
		RegistryValueSetter second = new RegistryValueSetter(null, "t", RegistryHive.LocalMachine, RegistryView.Registry32, MainForm.RegistrySubKey, MainForm.RegistryValueName, 7);
		Assert.True(second.Execute());
		Assert.True(second.ValueExisted());
		List<string> lines = Report(new RegistrationRecord());
		Assert.Contains(lines, l => l.EndsWith(MainForm.RegistryValueName + " = 7"));
	}
}
