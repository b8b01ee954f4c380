using System;
using System.Collections;
using System.Collections.Generic;
using Microsoft.Win32;

/// <summary>
/// Finds the GNU Fortran compilers registered for PSCAD (one registry key a version, in the 32 and 64-bit views),
/// reads each install through CacheBootstrapper and reports them. The static members answer the other checks.
/// </summary>
public class GnuFortranScanner : ReportBase, IPipeline
{
	/// <summary>The key under which each GNU Fortran version has its subkey.</summary>
	public const string CompilersKey = @"SOFTWARE\Manitoba HVDC Research Centre\GFortran";

	/// <summary>The compiler program each install holds (in its bin folder).</summary>
	public const string CompilerFile = "gfortran.exe";

	/// <summary>Set by the command line: the scan is cut short.</summary>
	public static bool cancelRequested;

	/// <summary>The compiler builds known by their hash.</summary>
	public static readonly BuildCatalog catalog = new BuildCatalog();

	private static readonly List<CacheBootstrapper> entries = new List<CacheBootstrapper>();

	private int errorId = -1;

	/// <summary>Reads the compiler keys of both registry views.</summary>
	public override void RunFirst()
	{
		lock (entries)
		{
			entries.Clear();
			RegistryView[] views = Environment.Is64BitOperatingSystem ? new[] { RegistryView.Registry64, RegistryView.Registry32 } : new[] { RegistryView.Registry32 };
			foreach (RegistryView view in views)
			{
				PlatformTarget platform = view == RegistryView.Registry64 ? PlatformTarget.Amd64 : PlatformTarget.X86;
				try
				{
					using (RegistryKey root = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, view))
					using (RegistryKey key = root.OpenSubKey(CompilersKey))
					{
						if (key == null)
						{
							continue;
						}
						foreach (string version in key.GetSubKeyNames())
						{
							CacheBootstrapper entry = new CacheBootstrapper(new RegistrySettings(version, CompilerFile, platform, view, null, "GNU Fortran " + version));
							entry.LoadInstallState();
							if (!entries.Exists(e => e.ScriptPath == entry.ScriptPath && e.OutputPath == entry.OutputPath))
							{
								entries.Add(entry);
							}
							if (cancelRequested)
							{
								break;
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
	}

	/// <summary>Offers advice when no compiler is installed.</summary>
	public override void RunSecond()
	{
		errorId = -1;
		bool installed = false;
		foreach (CacheBootstrapper entry in Entries())
		{
			installed |= entry.IsInstalled;
		}
		if (!installed)
		{
			errorId = Reporter.Register(new ErrorMessage("No GNU Fortran compiler for PSCAD was found. Install the GNU Fortran package from the PSCAD download page, then run the check again."));
		}
	}

	public override void RunThird()
	{
		ReportBase.WriteBlankLine();
		ReportBase.WriteHeading("GNU Fortran compilers", true);
		if (errorId >= 0 && Entries().Length == 0)
		{
			ReportBase.WriteError((object)errorId, ReportBase.BasePrefix + "none registered under HKLM\\" + CompilersKey);
			return;
		}
		foreach (CacheBootstrapper entry in Entries())
		{
			ReportBase.WriteLine(ReportBase.BasePrefix + entry.Description + (entry.CurrentStep == PlatformTarget.Amd64 ? " (64-bit)" : " (32-bit)"));
			ReportBase.WriteLine(ReportBase.ItemIndent + "folder: " + (entry.OutputPath ?? "(not set)"));
			if (!entry.IsInstalled)
			{
				int id = Reporter.Register(new ErrorMessage("The compiler program " + entry.Label + " is missing. Install GNU Fortran " + entry.ScriptPath + " again."));
				ReportBase.WriteError((object)id, ReportBase.ItemIndent + "compiler: missing " + (entry.Label ?? CompilerFile));
				continue;
			}
			ReportBase.WriteLine(ReportBase.ItemIndent + "compiler: " + entry.Label + ", " + entry.Size + " bytes, " + entry.LastModified.ToString("yyyy-MM-dd"));
			string script = entry.Path;
			if (!string.IsNullOrEmpty(script) && System.IO.File.Exists(script))
			{
				ReportBase.WriteLine(ReportBase.ItemIndent + "script: " + script);
			}
			else
			{
				int id = Reporter.Register(new ErrorMessage("The script " + CacheBootstrapper.BatchScriptName + " that PSCAD runs to compile is missing from " + entry.Summary + "."));
				ReportBase.WriteError((object)id, ReportBase.ItemIndent + "script: missing " + CacheBootstrapper.BatchScriptName);
			}
		}
	}

	private static CacheBootstrapper[] Entries()
	{
		lock (entries)
		{
			return entries.ToArray();
		}
	}

	private static Version VersionOf(CacheBootstrapper entry)
	{
		Version version;
		return Version.TryParse(entry.ScriptPath, out version) ? version : null;
	}

	/// <summary>The "major.minor" of each version found.</summary>
	public static string[] Headers()
	{
		List<string> headers = new List<string>();
		foreach (CacheBootstrapper entry in Entries())
		{
			Version version = VersionOf(entry);
			string header = version == null ? entry.ScriptPath : version.Major + "." + version.Minor;
			if (!headers.Contains(header))
			{
				headers.Add(header);
			}
		}
		return headers.ToArray();
	}

	/// <summary>True when an installed version starts with the text.</summary>
	public static bool HasAnyInstall(string header)
	{
		foreach (CacheBootstrapper entry in Entries())
		{
			if (entry.IsInstalled && entry.ScriptPath != null && entry.ScriptPath.StartsWith(header ?? ""))
			{
				return true;
			}
		}
		return false;
	}

	private static bool Any(Func<Version, bool> test)
	{
		foreach (CacheBootstrapper entry in Entries())
		{
			Version version = VersionOf(entry);
			if (entry.IsInstalled && version != null && test(version))
			{
				return true;
			}
		}
		return false;
	}

	public static bool HasEntryBefore(string version)
	{
		Version limit;
		return Version.TryParse(version, out limit) && Any(v => v.CompareTo(limit) < 0);
	}

	public static bool HasEntryAfter(string version)
	{
		Version limit;
		return Version.TryParse(version, out limit) && Any(v => v.CompareTo(limit) > 0);
	}

	/// <summary>True when a version older than the oldest one PSCAD supports is installed.</summary>
	public static bool HasLegacyInstall()
	{
		return Any(v => v.CompareTo(CacheBootstrapper.InstallerVersion) < 0);
	}

	public static bool IsVersionMatch(int major, int minor)
	{
		return Any(v => v.Major == major && v.Minor == minor);
	}

	private static bool AnyOn(PlatformTarget platform, RegistryView view)
	{
		foreach (CacheBootstrapper entry in Entries())
		{
			if (entry.IsInstalled && entry.CurrentStep == platform && entry.RegistryViewMode == view)
			{
				return true;
			}
		}
		return false;
	}

	public static bool ScanX86Entries() { return AnyOn(PlatformTarget.X86, RegistryView.Registry32); }

	public static bool ScanX64Entries() { return AnyOn(PlatformTarget.Amd64, RegistryView.Registry64); }

	/// <summary>True for a 32-bit compiler on a 64-bit system.</summary>
	public static bool ScanWowEntries() { return Environment.Is64BitOperatingSystem && ScanX86Entries(); }

	/// <summary>The installed compilers with a version from first (included) to last (excluded), on the platforms asked.</summary>
	public static ServiceCredentials[] Search(string first, string last, bool x86, bool x64, bool wow)
	{
		Version low, high;
		Version.TryParse(first, out low);
		Version.TryParse(last, out high);
		List<ServiceCredentials> found = new List<ServiceCredentials>();
		foreach (CacheBootstrapper entry in Entries())
		{
			Version version = VersionOf(entry);
			bool platform = (x86 && entry.CurrentStep == PlatformTarget.X86) || (x64 && entry.CurrentStep == PlatformTarget.Amd64)
				|| (wow && Environment.Is64BitOperatingSystem && entry.CurrentStep == PlatformTarget.X86);
			if (entry.IsInstalled && version != null && platform && (low == null || version.CompareTo(low) >= 0) && (high == null || version.CompareTo(high) < 0))
			{
				found.Add(new ServiceCredentials(entry.Description, entry.OutputPath));
			}
		}
		return found.ToArray();
	}

	public static string[] ToNames(ServiceCredentials[] found)
	{
		List<string> names = new List<string>();
		foreach (ServiceCredentials item in found ?? new ServiceCredentials[0])
		{
			names.Add(item.Label);
		}
		return names.ToArray();
	}

	/// <summary>The compiler whose version starts with the text, or null.</summary>
	public static CacheBootstrapper FindEntry(string prefix)
	{
		foreach (CacheBootstrapper entry in Entries())
		{
			if (!string.IsNullOrEmpty(prefix) && entry.ScriptPath != null && entry.ScriptPath.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
			{
				return entry;
			}
		}
		return null;
	}
}

/// <summary>Compiler builds known by the SHA-256 of their program, by version and platform.</summary>
public class BuildCatalog
{
	private readonly Dictionary<string, List<string>> known = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);

	public void Add(string version, PlatformTarget platform, string sha256)
	{
		string key = version + "|" + platform;
		if (!known.ContainsKey(key))
		{
			known[key] = new List<string>();
		}
		known[key].Add(sha256);
	}

	/// <summary>False when builds of the version are known and the hash is none of them.</summary>
	public bool IsKnownBuild(string version, PlatformTarget platform, string sha256)
	{
		List<string> hashes;
		if (!known.TryGetValue(version + "|" + platform, out hashes))
		{
			return true;
		}
		return sha256 != null && hashes.Exists(h => string.Equals(h, sha256, StringComparison.OrdinalIgnoreCase));
	}
}
