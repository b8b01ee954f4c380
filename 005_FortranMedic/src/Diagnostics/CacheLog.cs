using System;
using System.Collections;
using System.IO;
using System.Management;
using System.ServiceProcess;

/// <summary>
/// The machine facts that several checks share, collected once per run: the services with their programs, the
/// compiler products and releases found from them and from the registry, and the environment variables.
/// </summary>
public static partial class CacheLog
{
	public static bool TraceEnabled;
	public static bool VerboseLogging;

	/// <summary>Prefixes of the trace lines.</summary>
	private static string ServiceTraceFormat = "  service {0}: ";
	private static string TraceIndent = "    ";

	/// <summary>When set, versions only found through the registry are kept too.</summary>
	private static bool keepRegistryOnlyVersions;

	private static ArrayList productNames = new ArrayList();
	private static ArrayList releases = new ArrayList();
	private static ArrayList services;
	private static ArrayList handles;

	private static void LogIfEnabled(string text)
	{
		if (TraceEnabled || VerboseLogging)
		{
			ReportBase.WriteDetail(text);
		}
	}

	public static ArrayList GetProductNames() { return productNames; }

	private static void SetProductNames(ArrayList list) { productNames = list; }

	public static ArrayList GetReleases() { return releases; }

	private static void SetReleases(ArrayList list) { releases = list; }

	/// <summary>The installed services with their program paths (empty where the system has no service manager).</summary>
	public static ArrayList GetServices()
	{
		if (services != null)
		{
			return services;
		}
		ArrayList list = new ArrayList();
		try
		{
			using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT Name, PathName, StartMode, Description, StartName FROM Win32_Service"))
			{
				foreach (ManagementObject service in searcher.Get())
				{
					ServiceEntry entry = new ServiceEntry((string)service["Name"], ExecutableOf((string)service["PathName"]), (string)service["StartMode"], (string)service["Description"]);
					entry.AccountName = (string)service["StartName"];
					list.Add(entry);
				}
			}
		}
		catch (Exception)
		{
		}
		services = list;
		return services;
	}

	private static string ExecutableOf(string commandLine)
	{
		if (string.IsNullOrEmpty(commandLine))
		{
			return commandLine;
		}
		string text = commandLine.Trim();
		if (text.StartsWith("\""))
		{
			int end = text.IndexOf('"', 1);
			return end > 0 ? text.Substring(1, end - 1) : text.Trim('"');
		}
		int exe = text.IndexOf(".exe", StringComparison.OrdinalIgnoreCase);
		return exe > 0 ? text.Substring(0, exe + 4) : text;
	}

	public static ArrayList GetServiceEntries() { return GetServices(); }

	/// <summary>The services as controllers (empty where the system has no service manager).</summary>
	public static ArrayList GetServiceHandles()
	{
		if (handles == null)
		{
			handles = new ArrayList();
			try
			{
				foreach (ServiceController controller in ServiceController.GetServices())
				{
					handles.Add(new ServiceHandle(controller));
				}
			}
			catch (Exception)
			{
			}
		}
		return handles;
	}

	/// <summary>The service with the name: its start mode as Value and its program as Path; null when there is none.</summary>
	public static CacheItem FindEntry(string serviceName)
	{
		foreach (ServiceEntry entry in GetServices())
		{
			if (string.Compare(entry.ServiceName, serviceName, true) == 0)
			{
				return new CacheItem(entry.StartMode, entry.ExecutablePath);
			}
		}
		return null;
	}

	public static ArrayList ListEntries() { return new ArrayList(GetServices()); }

	/// <summary>Collects the machine facts again.</summary>
	public static void Refresh()
	{
		services = null;
		handles = null;
		CollectInstalledVersions();
	}

	/// <summary>Sets what is traced and kept (the fourth flag keeps registry-only versions), then collects.</summary>
	public static void ProcessFlags(params bool[] flags)
	{
		TraceEnabled = flags.Length > 0 && flags[0];
		keepRegistryOnlyVersions = flags.Length > 3 && flags[3];
		Refresh();
	}

	/// <summary>The version of the runtime the tool runs on.</summary>
	public static Version GetRuntimeVersion()
	{
		return Environment.Version;
	}

	/// <summary>The entries of the PATH variable of the target.</summary>
	public static string[] GetPaths(EnvironmentVariableTarget target)
	{
		try
		{
			return PathSplitter.Split(Environment.GetEnvironmentVariable("PATH", target));
		}
		catch (Exception)
		{
			return new string[0];
		}
	}

	public static IDictionary GetVariables(EnvironmentVariableTarget target)
	{
		try
		{
			return Environment.GetEnvironmentVariables(target);
		}
		catch (Exception)
		{
			return new Hashtable();
		}
	}

	/// <summary>True when the machine (and/or user) PATH holds the folder.</summary>
	public static bool ContainsPath(string folder, bool machine, bool user)
	{
		return (machine && PathSplitter.Contains(GetPaths(EnvironmentVariableTarget.Machine), folder))
			|| (user && PathSplitter.Contains(GetPaths(EnvironmentVariableTarget.User), folder))
			|| PathSplitter.Contains(GetPaths(EnvironmentVariableTarget.Process), folder);
	}

	/// <summary>True when a variable (machine, user or process) has the value.</summary>
	public static bool HasVariable(string value)
	{
		foreach (EnvironmentVariableTarget target in new[] { EnvironmentVariableTarget.Machine, EnvironmentVariableTarget.User, EnvironmentVariableTarget.Process })
		{
			foreach (DictionaryEntry entry in GetVariables(target))
			{
				if (string.Compare(Convert.ToString(entry.Value), value, true) == 0)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>True when the value, expanded, is an existing folder or file.</summary>
	public static bool IsPathPresent(string value)
	{
		return IMessage.PathExists(value);
	}

	private static string ExpandTemplate(string name, string path)
	{
		return name + " (" + path + ")";
	}

	private static string FormatVersion(string name, string path)
	{
		Version version = FileFacts.GetFileVersionQuad(path);
		return string.Format("{0}.{1}.{2}.{3}", version.Major, version.Minor, version.Build, version.Revision);
	}

	private static string NormalizeEntry(string text)
	{
		return text == null ? "" : text.Trim().TrimStart('v');
	}

	private static string FindMatchingRoot(string name)
	{
		foreach (string folder in GetPaths(EnvironmentVariableTarget.Machine))
		{
			if (folder.IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0)
			{
				return folder;
			}
		}
		return null;
	}

	private static bool MatchesAnyEntry(SortedList versions, string key, string label)
	{
		return versions.ContainsKey(key) || versions.ContainsValue(label);
	}
}

/// <summary>A service with its program, start mode and description.</summary>
public class ServiceEntry
{
	public string ServiceName;
	public string ExecutablePath;
	public string StartMode;
	public string AccountName;
	private readonly string description;

	public ServiceEntry(string serviceName, string executablePath, string startMode, string description)
	{
		ServiceName = serviceName;
		ExecutablePath = executablePath;
		StartMode = startMode;
		this.description = description;
	}

	public string Description() { return description; }
}

/// <summary>A service's controller.</summary>
public class ServiceHandle
{
	public ServiceController Controller;
	public string ServiceName;

	public ServiceHandle(ServiceController controller)
	{
		Controller = controller;
		ServiceName = controller.ServiceName;
	}
}

/// <summary>A value found for a name, and where it was found.</summary>
public class CacheItem
{
	private readonly string value;
	private readonly string path;

	public CacheItem(string value, string path)
	{
		this.value = value;
		this.path = path;
	}

	public string Value() { return value; }

	public string Path() { return path; }
}
