using System;
using System.Collections;
using System.Diagnostics;
using System.Text.RegularExpressions;

namespace AutomationLibrary
{
	/// <summary>Where the Automation Library records its install folder (key and value of the same name).</summary>
	public static class VersionControl
	{
		public const string Ap32DeLearning = @"SOFTWARE\AutomationLibrary";
	}
}

public partial class ConstantFlagBlock
{
	/// <summary>Collects: the install flag value, the firewall rules and the component files.</summary>
	public override void RunFirst()
	{
		ReadInstallRegistry();
		InitializeCacheSafely();
		DetectInstallations();
	}

	public override void RunThird()
	{
		ReportBase.WriteBlankLine();
		ReportBase.WriteHeading("Components and firewall", true);
		ReportBase.WriteLine(ReportBase.BasePrefix + "install flag: " + (ValueNumber.HasValue ? ValueNumber.Value.ToString() : "(not set)") + (string.IsNullOrEmpty(ErrorText) ? "" : " " + ErrorText));
		ReportBase.WriteLine(ReportBase.BasePrefix + "firewall rules: " + CachedEntries.Count + " inbound, " + CachedAliases.Count + " outbound");
		ReportBase.WriteLine(ReportBase.BasePrefix + "common files: " + (CommonFilesExists ? CommonFilesPath + ", " + CommonFilesCount + " file(s)" : "no folder"));
		if (ProgramFilesPath != null)
		{
			ReportBase.WriteLine(ReportBase.BasePrefix + "program files: " + (ProgramFilesExists ? ProgramFilesPath + ", " + ProgramFilesCount + " file(s)" : "no folder"));
		}
	}

	/// <summary>The host of an address, without a ":port" suffix.</summary>
	private static string StripPortSuffix(string address)
	{
		if (string.IsNullOrEmpty(address))
		{
			return address;
		}
		string host = address.Trim();
		int colon = host.LastIndexOf(':');
		if (colon > 0 && host.IndexOf(':') == colon)
		{
			host = host.Substring(0, colon);
		}
		return host.Trim('[', ']');
	}
}

/// <summary>Compares the MATLAB version a project names with the one installed.</summary>
public static class VersionLookup
{
	/// <summary>True when both texts hold the same major.minor version.</summary>
	public static bool IsMatch(string installed, string project)
	{
		Version a = Parse(installed);
		Version b = Parse(project);
		return a != null && b != null && a.Major == b.Major && a.Minor == b.Minor;
	}

	/// <summary>The version as the report shows it.</summary>
	public static string ReadText(string version)
	{
		Version parsed = Parse(version);
		return parsed == null ? "MATLAB (version unknown)" : "MATLAB " + parsed;
	}

	private static Version Parse(string text)
	{
		Match match = Regex.Match(text ?? "", @"\d+\.\d+(\.\d+)?");
		Version version;
		return match.Success && Version.TryParse(match.Value, out version) ? version : null;
	}
}

/// <summary>Finds the compiler program on the PATH and reads its version.</summary>
public partial class ExecutableProbe
{
	public static string ProgramName = "gfortran.exe";

	private Version version = new Version(0, 0, 0);

	/// <summary>0 when the program was found and has a version; 1 not found, 2 no version. detail: the PATH entries looked at.</summary>
	public uint ProbeStatusDetailed(out int detail)
	{
		detail = 0;
		foreach (string folder in CacheLog.GetPaths(EnvironmentVariableTarget.Process))
		{
			detail++;
			string path = System.IO.Path.Combine(Environment.ExpandEnvironmentVariables(folder), ProgramName);
			if (System.IO.File.Exists(path))
			{
				version = FileFacts.GetFileVersionTriple(path);
				return version.Major > 0 || version.Minor > 0 ? 0u : 2u;
			}
		}
		return 1u;
	}

	public uint Major() { return (uint)version.Major; }

	public int Minor() { return version.Minor; }

	public int Build() { return Math.Max(version.Build, 0); }

	/// <summary>True when the last probe found the program.</summary>
	public bool IsActive() { return version.Major > 0 || version.Minor > 0; }
}

/// <summary>An application error of the event log (event 1000): the faulting program and its message.</summary>
public class EventLogRecord : EventRecordBase
{
	private string message = "";

	public EventLogRecord(EventLogEntry entry)
	{
		if (entry != null)
		{
			Populate(entry);
		}
	}

	protected override void Populate(EventLogEntry entry)
	{
		SetRecordNumber(entry.InstanceId);
		SetSource(StringArrayUtils.IsEmptyArray(entry.ReplacementStrings) ? entry.Source : entry.ReplacementStrings[0]);
		message = entry.Message ?? "";
	}

	public override bool IsApplicationEntry()
	{
		return true;
	}

	public override bool Matches(string processName)
	{
		return !string.IsNullOrEmpty(processName) && (GetSource() ?? "").IndexOf(processName, StringComparison.OrdinalIgnoreCase) >= 0;
	}

	public override bool MatchesFields(string processName, string text)
	{
		return Matches(processName) && message.IndexOf(text ?? "", StringComparison.OrdinalIgnoreCase) >= 0;
	}

	public override string Describe(string prefix)
	{
		return prefix + GetRecordNumber() + " " + GetSource() + ": " + message;
	}
}
