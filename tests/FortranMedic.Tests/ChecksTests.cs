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

	[Fact]
	public void VersionTextsOfFrameworkReleasesAndCompilersAreRead()
	{
		Assert.Equal("4.8", FrameworkInfo.ParseFrameworkVersion());
		ReleaseInfo release = ReleaseInfo.Parse("Visual C++ 2019 x86 14.29.30133");
		Assert.Equal(2019, release.GetReleaseYear());
		Assert.Equal(new Version(14, 29, 30133), release.GetVersion());
		Assert.NotNull(VersionInfo.FromString(@"Intel\-p"));
		Assert.True(RuntimeGuard.IsVersionMissing(new Version(99, 0)));
		Assert.Equal(TokenKind.Value10, PlatformParser.Parse("OLEXP53X"));
		Assert.Equal(XmlDocumentLoader.LoadState.Parsed, new ProjectReader("10.0", "").GetFailedState());
	}

	[Fact]
	public void ConfigFileMadeOnFirstLoadTakesVersionEntries()
	{
		string path = Path.Combine(Path.GetTempPath(), "FortranMedicTests.config.xml");
		File.Delete(path);
		XmlConfigFile config = new XmlConfigFile();
		Assert.True(config.LoadFile(path));
		Assert.True(config.UpdateVersionEntry(new Version(1, 2, 3), PlatformTarget.X86, "server", "domain", ""));
		Assert.True(config.Save());
		Assert.Contains("<Group Version=\"1.2.3\"", File.ReadAllText(path));
	}

	[Fact]
	public void OpenInFolderActionsReportThatExplorerStarted()
	{
		string folder = Path.Combine(Path.GetTempPath(), "FortranMedicTests.bin");
		Directory.CreateDirectory(folder);
		string explorer = Path.Combine(folder, "explorer.exe");
		File.WriteAllText(explorer, "#!/bin/sh\n");
		System.Diagnostics.Process.Start("chmod", "+x " + explorer).WaitForExit();
		string path = Environment.GetEnvironmentVariable("PATH");
		Environment.SetEnvironmentVariable("PATH", folder + Path.PathSeparator + path);
		try
		{
			Assert.True(new PathInspector(explorer).Execute());
			Assert.True(new ItemCycler(new System.Collections.ArrayList { explorer }).Execute());
		}
		finally
		{
			Environment.SetEnvironmentVariable("PATH", path);
		}
	}

	[Fact]
	public void PointerStreamReadsOnThroughTheMemory()
	{
		IntPtr memory = System.Runtime.InteropServices.Marshal.AllocHGlobal(4);
		try
		{
			System.Runtime.InteropServices.Marshal.Copy(new byte[] { 1, 2, 3, 4 }, 0, memory, 4);
			PointerStream stream = new PointerStream(memory);
			byte[] buffer = new byte[2];
			Assert.Equal(2, stream.Read(buffer, 0, 2));
			Assert.Equal(3, stream.ReadByte());
			Assert.Equal(4, stream.ReadByte());
			Assert.Equal(4, stream.Position);
		}
		finally
		{
			System.Runtime.InteropServices.Marshal.FreeHGlobal(memory);
		}
	}

	[Fact]
	public void ElementModeEncryptsTheNamedFolderOnly()
	{
		const string text = "<syncFolder><folder uniqueId=\"a\"><x>1</x></folder><folder uniqueId=\"b\"><x>2</x></folder></syncFolder>";
		CipherBase cipher = CipherBase.Create(new AppConfig(CipherAlgorithm.DpapiUser, CipherMode.Element, "a"));
		string encrypted = cipher.Encrypt(text);
		Assert.DoesNotContain("<x>1</x>", encrypted);
		Assert.Contains("<x>2</x>", encrypted);
		Assert.Equal(text, cipher.Decrypt(encrypted));
	}
}
