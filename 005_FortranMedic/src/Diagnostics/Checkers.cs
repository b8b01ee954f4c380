using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Management;
using System.Security.Principal;
using Microsoft.Win32;

/// <summary>Whether this build of the tool is outdated: twelve months after its build date it is.</summary>
public class ExpiryCheck : ReportBase, IPipeline
{
	public const int ValidMonths = 12;

	private DateTime buildDate;
	private bool expired;
	private int messageId = -1;

	/// <summary>True when now is on or after the build date plus twelve months.</summary>
	public static bool IsExpired(DateTime buildDate, DateTime now)
	{
		return now.CompareTo(buildDate.AddMonths(ValidMonths)) >= 0;
	}

	public override void RunFirst()
	{
		buildDate = DateTime.ParseExact(BuildInfo.Stamp.Substring(0, 10), "yyyy.MM.dd", CultureInfo.InvariantCulture);
	}

	public override void RunSecond()
	{
		expired = IsExpired(buildDate, DateTime.Now);
		messageId = expired ? Reporter.Register(new ErrorMessage("This Fortran Medic was built on " + buildDate.ToString("yyyy-MM-dd") + " and is outdated: its checks no longer match the current PSCAD releases. Download the current version.")) : -1;
	}

	public override void RunThird()
	{
		ReportBase.WriteBlankLine();
		ReportBase.WriteHeading("Tool version", true);
		ReportBase.WriteLine(ReportBase.BasePrefix + "built " + buildDate.ToString("yyyy-MM-dd") + ", valid until " + buildDate.AddMonths(ValidMonths).ToString("yyyy-MM-dd"));
		if (expired)
		{
			ReportBase.WriteError((object)messageId, ReportBase.BasePrefix + "this tool is outdated");
		}
	}
}

/// <summary>The environment variables the compilers read: their values in the process, user and machine scopes.</summary>
public class EnvironmentProbe : ReportBase, IPipeline
{
	public static readonly string[] Names = { "PATH", "LIBRARY_PATH", "INCLUDE", "LIB", "FC", "F77", "MATLAB", "TEMP", "TMP" };

	private readonly List<string[]> values = new List<string[]>();

	public override void RunFirst()
	{
		values.Clear();
		foreach (string name in Names)
		{
			values.Add(new[] { name, Read(name, EnvironmentVariableTarget.Process), Read(name, EnvironmentVariableTarget.User), Read(name, EnvironmentVariableTarget.Machine) });
		}
	}

	private static string Read(string name, EnvironmentVariableTarget target)
	{
		try
		{
			return Environment.GetEnvironmentVariable(name, target);
		}
		catch (Exception)
		{
			return null;
		}
	}

	public override void RunThird()
	{
		ReportBase.WriteBlankLine();
		ReportBase.WriteHeading("Environment variables", true);
		foreach (string[] row in values)
		{
			string value = row[1] ?? row[2] ?? row[3];
			ReportBase.WriteLine(ReportBase.BasePrefix + row[0] + " = " + (value == null ? "(not set)" : value.Length > 200 ? value.Substring(0, 200) + "... (" + value.Length + " characters)" : value));
		}
	}
}

/// <summary>The user: name, domain, rights and profile folders.</summary>
public class UserInfoCollector : ReportBase, IPipeline
{
	private string name;
	private bool administrator;
	private string profile;
	private string appData;
	private bool profileHasBlank;

	public override void RunFirst()
	{
		name = Environment.UserDomainName + "\\" + Environment.UserName;
		administrator = IoHelper.IsAdministrator();
		profile = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
		appData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
	}

	public override void RunSecond()
	{
		profileHasBlank = !IMessage.HasNoBlank(profile);
	}

	public override void RunThird()
	{
		ReportBase.WriteBlankLine();
		ReportBase.WriteHeading("User", true);
		ReportBase.WriteLine(ReportBase.BasePrefix + "name: " + name + (administrator ? " (administrator)" : ""));
		ReportBase.WriteLine(ReportBase.BasePrefix + "profile: " + profile);
		ReportBase.WriteLine(ReportBase.BasePrefix + "local application data: " + appData);
		if (profileHasBlank)
		{
			int id = Reporter.Register(new TextMessage("The user profile folder " + profile + " contains blanks; the GNU Fortran compiler may fail on such paths. Use a project folder without blanks."));
			ReportBase.WriteEntry((object)id, ReportBase.MinusPrefix + "the profile folder contains blanks");
		}
	}
}

/// <summary>Runs each GNU Fortran compiler found and reports the version it prints.</summary>
public class CompilerVersionRunner : ReportBase, IPipeline
{
	private readonly List<string> lines = new List<string>();

	/// <summary>The first line the program prints for the arguments, or the reason it could not run.</summary>
	public static string Run(string program, string arguments)
	{
		try
		{
			ProcessStartInfo start = new ProcessStartInfo(program, arguments);
			start.UseShellExecute = false;
			start.RedirectStandardOutput = true;
			start.RedirectStandardError = true;
			start.CreateNoWindow = true;
			using (Process process = Process.Start(start))
			{
				string output = process.StandardOutput.ReadToEnd() + process.StandardError.ReadToEnd();
				process.WaitForExit(10000);
				string[] all = StringArrayUtils.SplitLines(output);
				return all == null || all.Length == 0 ? "(no output)" : all[0].Trim();
			}
		}
		catch (Exception ex)
		{
			return "could not run: " + ex.Message;
		}
	}

	public override void RunFirst()
	{
		lines.Clear();
		foreach (string header in GnuFortranScanner.Headers())
		{
			CacheBootstrapper entry = GnuFortranScanner.FindEntry(header);
			if (entry != null && entry.IsInstalled)
			{
				lines.Add(entry.Label + ": " + Run(entry.Label, "--version"));
			}
		}
	}

	public override void RunThird()
	{
		ReportBase.WriteBlankLine();
		ReportBase.WriteHeading("Compiler runs", true);
		if (lines.Count == 0)
		{
			ReportBase.WriteLine(ReportBase.BasePrefix + "no compiler to run");
		}
		foreach (string line in lines)
		{
			ReportBase.WriteLine(ReportBase.BasePrefix + line);
		}
	}
}

/// <summary>The operating system version (OsVersionHelper: ntdll's where there is one) and the runtime.</summary>
public class VersionQuery : ReportBase, IPipeline
{
	private string os;
	private string runtime;

	public override void RunFirst()
	{
		os = OsVersionHelper.GetVersionString() + (Environment.Is64BitOperatingSystem ? " (64-bit)" : " (32-bit)");
		runtime = Environment.Version + (Type.GetType("Mono.Runtime") != null ? " (Mono)" : " (.NET Framework)") + (Environment.Is64BitProcess ? ", 64-bit process" : ", 32-bit process");
	}

	public override void RunThird()
	{
		ReportBase.WriteBlankLine();
		ReportBase.WriteHeading("Operating system", true);
		ReportBase.WriteLine(ReportBase.BasePrefix + os);
		ReportBase.WriteLine(ReportBase.BasePrefix + "runtime: " + runtime);
	}
}

/// <summary>The Visual Studio releases installed (by their install folders); the other checks ask which are there.</summary>
public class LoggerHub : ReportBase, IPipeline
{
	private static readonly List<KeyBinding> installed = new List<KeyBinding>();

	public override void RunFirst()
	{
		lock (installed)
		{
			installed.Clear();
			foreach (KeyBinding binding in Enum.GetValues(typeof(KeyBinding)))
			{
				string folder = binding.GetInstallPath();
				if (!string.IsNullOrEmpty(folder) && Directory.Exists(folder))
				{
					installed.Add(binding);
				}
			}
		}
	}

	/// <summary>True when the release is installed.</summary>
	public static bool Accepts(KeyBinding binding)
	{
		lock (installed)
		{
			return installed.Contains(binding);
		}
	}

	/// <summary>True when the release or a later one is installed.</summary>
	public static bool Permits(KeyBinding binding)
	{
		lock (installed)
		{
			return installed.Exists(b => b >= binding);
		}
	}

	/// <summary>True when any release is installed.</summary>
	public static bool IsEnabled()
	{
		lock (installed)
		{
			return installed.Count > 0;
		}
	}

	public override void RunThird()
	{
		ReportBase.WriteBlankLine();
		ReportBase.WriteHeading("Visual Studio", true);
		lock (installed)
		{
			if (installed.Count == 0)
			{
				ReportBase.WriteLine(ReportBase.BasePrefix + "none found");
			}
			foreach (KeyBinding binding in installed)
			{
				ReportBase.WriteLine(ReportBase.BasePrefix + binding.GetInstallPath());
			}
		}
	}
}

/// <summary>The variables PSCAD's compile needs: each must name an existing folder.</summary>
public class EnvironmentConfig : ReportBase, IPipeline
{
	public static readonly string[] FolderVariables = { "LIBRARY_PATH", "INCLUDE", "TEMP", "TMP" };

	private readonly List<string[]> broken = new List<string[]>();

	public override void RunFirst()
	{
		broken.Clear();
		foreach (string name in FolderVariables)
		{
			foreach (EnvironmentVariableTarget target in new[] { EnvironmentVariableTarget.User, EnvironmentVariableTarget.Machine })
			{
				string value = null;
				try
				{
					value = Environment.GetEnvironmentVariable(name, target);
				}
				catch (Exception)
				{
				}
				if (string.IsNullOrEmpty(value))
				{
					continue;
				}
				foreach (string entry in PathSplitter.Split(value))
				{
					if (!IMessage.PathExists(entry))
					{
						broken.Add(new[] { name, target.ToString(), entry });
					}
				}
			}
		}
	}

	public override void RunThird()
	{
		ReportBase.WriteBlankLine();
		ReportBase.WriteHeading("Folder variables", true);
		if (broken.Count == 0)
		{
			ReportBase.WriteLine(ReportBase.BasePrefix + "all name existing folders");
		}
		foreach (string[] row in broken)
		{
			EnvironmentVariableTarget target = (EnvironmentVariableTarget)Enum.Parse(typeof(EnvironmentVariableTarget), row[1]);
			int id = Reporter.Register(new EnvironmentOperation(target, row[0], row[2]));
			ReportBase.WriteError((object)id, ReportBase.BasePrefix + row[0] + " (" + row[1] + "): missing folder " + row[2]);
		}
	}
}

/// <summary>The installed programs whose uninstall entries name a compiler, MATLAB or a runtime PSCAD uses.</summary>
public class RegistryCatalog : ReportBase, IPipeline
{
	public const string UninstallKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
	public static readonly string[] Words = { "Fortran", "PSCAD", "MATLAB", "Visual C++", "Visual Studio", "Intel" };

	private readonly SortedList found = new SortedList();

	public override void RunFirst()
	{
		found.Clear();
		foreach (RegistryView view in ReportBase.Is64BitSystem() ? new[] { RegistryView.Registry64, RegistryView.Registry32 } : new[] { RegistryView.Registry32 })
		{
			try
			{
				using (RegistryKey root = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, view))
				using (RegistryKey key = root.OpenSubKey(UninstallKey))
				{
					if (key == null)
					{
						continue;
					}
					foreach (string name in key.GetSubKeyNames())
					{
						using (RegistryKey entry = key.OpenSubKey(name))
						{
							string display = entry == null ? null : Convert.ToString(entry.GetValue("DisplayName"));
							if (!string.IsNullOrEmpty(display) && Array.Exists(Words, w => display.IndexOf(w, StringComparison.OrdinalIgnoreCase) >= 0) && !found.ContainsKey(display))
							{
								found.Add(display, Convert.ToString(entry.GetValue("DisplayVersion")));
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				ReportBase.WriteWarning(ReportBase.BasePrefix + ex.Message);
			}
		}
	}

	public override void RunThird()
	{
		ReportBase.WriteBlankLine();
		ReportBase.WriteHeading("Installed programs", true);
		if (found.Count == 0)
		{
			ReportBase.WriteLine(ReportBase.BasePrefix + "none of interest found");
		}
		foreach (DictionaryEntry entry in found)
		{
			ReportBase.WriteLine(ReportBase.BasePrefix + entry.Key + " " + entry.Value);
		}
	}
}

/// <summary>The registration value that MainForm.ValidateRegistration writes.</summary>
public class RegistrationRecord : ReportBase, IPipeline
{
	private object value;

	public override void RunFirst()
	{
		value = null;
		try
		{
			using (RegistryKey root = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
			using (RegistryKey key = root.OpenSubKey(MainForm.RegistrySubKey))
			{
				value = key == null ? null : key.GetValue(MainForm.RegistryValueName);
			}
		}
		catch (Exception)
		{
		}
	}

	public override void RunThird()
	{
		ReportBase.WriteBlankLine();
		ReportBase.WriteHeading("Registration", true);
		ReportBase.WriteLine(ReportBase.BasePrefix + "HKLM\\" + MainForm.RegistrySubKey + " " + MainForm.RegistryValueName + " = " + (value == null ? "(not set)" : value.ToString()));
	}
}

/// <summary>The machine: name, processors, memory and the folders programs are installed to.</summary>
public class HostEnvironment : ReportBase, IPipeline
{
	private readonly List<string> lines = new List<string>();

	public override void RunFirst()
	{
		lines.Clear();
		lines.Add("machine: " + Environment.MachineName);
		lines.Add("processors: " + Environment.ProcessorCount);
		lines.Add("system folder: " + Environment.SystemDirectory);
		lines.Add("program files: " + Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles));
		try
		{
			lines.Add("free space on the temp drive: " + new DriveInfo(Path.GetPathRoot(Path.GetTempPath())).AvailableFreeSpace / (1024 * 1024) + " MB");
		}
		catch (Exception)
		{
		}
	}

	public override void RunThird()
	{
		ReportBase.WriteBlankLine();
		ReportBase.WriteHeading("Machine", true);
		foreach (string line in lines)
		{
			ReportBase.WriteLine(ReportBase.BasePrefix + line);
		}
	}
}

/// <summary>Whether the registry keys the checks and fixes use can be read and written.</summary>
public class RegistryReport : ReportBase, IPipeline
{
	public static readonly string[] Keys = { GnuFortranScanner.CompilersKey, RuntimeOptions.PrimaryKey, RegistryCatalog.UninstallKey };

	private readonly List<string> lines = new List<string>();

	public override void RunFirst()
	{
		lines.Clear();
		foreach (string path in Keys)
		{
			string read = "missing";
			string write = "no";
			try
			{
				using (RegistryKey key = Registry.LocalMachine.OpenSubKey(path))
				{
					read = key == null ? "missing" : "readable";
				}
				using (RegistryKey key = Registry.LocalMachine.OpenSubKey(path, true))
				{
					write = key == null ? "no" : "yes";
				}
			}
			catch (Exception)
			{
				read = read == "missing" ? "denied" : read;
			}
			lines.Add("HKLM\\" + path + ": " + read + ", writable: " + write);
		}
	}

	public override void RunThird()
	{
		ReportBase.WriteBlankLine();
		ReportBase.WriteHeading("Registry access", true);
		foreach (string line in lines)
		{
			ReportBase.WriteLine(ReportBase.BasePrefix + line);
		}
	}
}

/// <summary>The build tools on the PATH (compilers, linker, make); other checks ask which were found.</summary>
public class BuildToolRunner : ReportBase, IPipeline
{
	public static readonly string[] Tools = { "gfortran.exe", "gcc.exe", "ifort.exe", "ifx.exe", "cl.exe", "link.exe", "make.exe", "mingw32-make.exe" };

	private static BuildToolRunner instance;
	private readonly ArrayList store = new ArrayList();
	private readonly List<string> paths = new List<string>();

	public BuildToolRunner()
	{
		instance = this;
	}

	public static BuildToolRunner GetInstance()
	{
		return instance;
	}

	/// <summary>The names of the tools found.</summary>
	public ArrayList GetStore()
	{
		return store;
	}

	public override void RunFirst()
	{
		store.Clear();
		paths.Clear();
		foreach (string folder in CacheLog.GetPaths(EnvironmentVariableTarget.Process))
		{
			foreach (string tool in Tools)
			{
				string path = Path.Combine(Environment.ExpandEnvironmentVariables(folder), tool);
				if (!store.Contains(tool) && File.Exists(path))
				{
					store.Add(tool);
					paths.Add(path);
				}
			}
		}
	}

	public override void RunThird()
	{
		ReportBase.WriteBlankLine();
		ReportBase.WriteHeading("Build tools on the PATH", true);
		if (paths.Count == 0)
		{
			ReportBase.WriteLine(ReportBase.BasePrefix + "none found");
		}
		foreach (string path in paths)
		{
			ReportBase.WriteLine(ReportBase.BasePrefix + path);
		}
	}
}

/// <summary>The temporary folder: it must exist, be writable and have a short path without blanks.</summary>
public class EnvironmentReport : ReportBase, IPipeline
{
	private string temp;
	private bool exists;
	private bool writable;

	public override void RunFirst()
	{
		temp = Path.GetTempPath();
		exists = Directory.Exists(temp);
		writable = exists && FolderVisibility.DescribeAccess("", temp, false, true, false).EndsWith("allowed");
	}

	public override void RunThird()
	{
		ReportBase.WriteBlankLine();
		ReportBase.WriteHeading("Temporary folder", true);
		ReportBase.WriteLine(ReportBase.BasePrefix + temp);
		if (!exists)
		{
			int id = Reporter.Register(new FolderCreationTask("Create the temporary folder", temp));
			ReportBase.WriteError((object)id, ReportBase.BasePrefix + "the folder does not exist");
		}
		else if (!writable)
		{
			ReportBase.WriteError(Reporter.Register(new ErrorMessage("The temporary folder " + temp + " can't be written: PSCAD can't compile.")), ReportBase.BasePrefix + "the folder can't be written");
		}
		if (!IMessage.HasNoBlank(temp))
		{
			ReportBase.WriteEntry((object)Reporter.Register(new TextMessage("The temporary folder path contains blanks; set TEMP and TMP to a folder without blanks.")), ReportBase.MinusPrefix + "the path contains blanks");
		}
	}
}

/// <summary>The .NET Framework releases installed, as the checks of the tools need them.</summary>
public class ComponentScanner : ReportBase, IPipeline
{
	public const string NdpKey = @"SOFTWARE\Microsoft\NET Framework Setup\NDP";

	private readonly List<string> lines = new List<string>();

	public override void RunFirst()
	{
		lines.Clear();
		try
		{
			using (RegistryKey root = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
			using (RegistryKey key = root.OpenSubKey(NdpKey))
			{
				if (key != null)
				{
					foreach (string name in key.GetSubKeyNames())
					{
						using (RegistryKey release = key.OpenSubKey(name + "\\Full") ?? key.OpenSubKey(name))
						{
							object version = release == null ? null : release.GetValue("Version");
							if (version != null)
							{
								lines.Add(name + ": " + version);
							}
						}
					}
				}
			}
		}
		catch (Exception ex)
		{
			lines.Add(ex.Message);
		}
	}

	public override void RunThird()
	{
		ReportBase.WriteBlankLine();
		ReportBase.WriteHeading(".NET Framework", true);
		ReportBase.WriteLine(ReportBase.BasePrefix + "running on " + Environment.Version);
		foreach (string line in lines)
		{
			ReportBase.WriteLine(ReportBase.BasePrefix + line);
		}
	}
}

/// <summary>The operating system as WMI describes it (caption, build, memory), or the runtime's view where there is no WMI.</summary>
public class SystemInfoCollector : ReportBase, IPipeline
{
	private readonly List<string> lines = new List<string>();

	public override void RunFirst()
	{
		lines.Clear();
		try
		{
			using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT Caption, BuildNumber, TotalVisibleMemorySize, OSArchitecture FROM Win32_OperatingSystem"))
			{
				foreach (ManagementObject os in searcher.Get())
				{
					lines.Add(os["Caption"] + " build " + os["BuildNumber"] + ", " + os["OSArchitecture"] + ", memory " + Convert.ToInt64(os["TotalVisibleMemorySize"]) / 1024 + " MB");
				}
			}
		}
		catch (Exception)
		{
		}
		if (lines.Count == 0)
		{
			lines.Add(Environment.OSVersion.Platform + " " + Environment.OSVersion.Version + " (no WMI)");
		}
	}

	public override void RunThird()
	{
		ReportBase.WriteBlankLine();
		ReportBase.WriteHeading("System information", true);
		foreach (string line in lines)
		{
			ReportBase.WriteLine(ReportBase.BasePrefix + line);
		}
	}
}
