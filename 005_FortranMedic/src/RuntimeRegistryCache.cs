/*
 * Finds runtime installations listed under registry subkeys of the local-machine hive, once
 * through the 32-bit view and, on 64-bit systems, again through the 64-bit view. It keeps one
 * RuntimeRequirementCheck per distinct key in two sorted lists, one per platform. Calls must come
 * in order: the constructor sets the shared static Instance, RunFirst fills the lists, RunSecond
 * executes each check, and RunThird publishes the buffered log and writes each check's report. The
 * static queries read the lists through Instance, so they answer for the most recently constructed
 * object.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using Microsoft.Win32;

public class RuntimeRegistryCache : IPipeline
{
	public delegate void LogHandler(object sender, LogRecord record);

	private static RuntimeRegistryCache instance;

	private const string Indent = "   ";

	private const string DoubleIndent = "      ";

	/// <summary>
	/// Maps ConfigSource.GetKey() to a RuntimeRequirementCheck for the 32-bit view. SortedList
	/// keeps the keys sorted, so index loops over it run in key order.
	/// </summary>
	private SortedList x86Entries;

	private SortedList x64Entries;

	/// <summary>
	/// Records buffered during loading. They reach Logged subscribers only when RunThird runs,
	/// unlike Log calls, which publish at once.
	/// </summary>
	private ArrayList log;

	public static event LogHandler Logged;

	public static RuntimeRegistryCache Instance
	{
		get
		{
			return instance;
		}
		private set
		{
			instance = value;
		}
	}

	/// <summary>
	/// Each new object replaces the shared Instance, so static queries stop reading the lists of
	/// any earlier object.
	/// </summary>
	public RuntimeRegistryCache()
	{
		log = new ArrayList();
		x86Entries = new SortedList(20);
		x64Entries = new SortedList(20);
		Instance = this;
	}

	/// <summary>
	/// Only X86 selects the 32-bit list. Amd64, Any and every other value search the 64-bit list.
	/// </summary>
	public RuntimeRequirementCheck FindEntry(string name, PlatformTarget platform)
	{
		if (platform == PlatformTarget.X86)
		{
			return FindIn(name, platform, x86Entries);
		}
		return FindIn(name, platform, x64Entries);
	}

	/// <summary>
	/// Builds the same key that LoadEntries stored. Any exception while building it or looking it
	/// up yields null, just as a missing key does.
	/// </summary>
	private RuntimeRequirementCheck FindIn(string name, PlatformTarget platform, SortedList entries)
	{
		RuntimeRequirementCheck result = null;
		try
		{
			ConfigSource source = ConfigSource.Create(name, platform);
			int num = entries.IndexOfKey(source.GetKey());
			if (num == -1)
			{
				result = null;
			}
			else
			{
				result = (RuntimeRequirementCheck)entries.GetByIndex(num);
			}
		}
		catch
		{
		}
		return result;
	}

	/// <summary>
	/// Starts a fresh log buffer, but the entry lists are kept. A repeated call therefore adds only
	/// keys that are not yet present.
	/// </summary>
	public void RunFirst()
	{
		log = new ArrayList();
		AddHeader(log);
		AddRecord(log, TimestampForm.DecodeString("\x9190\x922b\x4609\x4c2a\x4e03\x51d8\x5508\x55c9\x581a\x5d83\x61be\x624b\x666b\x6330\x6a5f\x7152\x6def\x69dc\x70c3", 0), true);
		Log(TimestampForm.DecodeString("\x9990\x942f\x4209\x4c0a\x4e8f\x52c8\x552a\x5660\x5a2f\x5dee\x61e9\x625b\x6642\x6f13\x6f14\x713f\x7152\x6def\x69dc\x70c3", 0));
		LoadEntries(PlatformTarget.X86, x86Entries);
		// The 64-bit view is read only on a 64-bit system, so elsewhere x64Entries stays empty.
		if (ReportBase.Is64BitSystem())
		{
			Log(TimestampForm.DecodeString("\x9990\x942f\x4209\x4c0a\x4e8f\x52c8\x552a\x5660\x5a2f\x5dee\x61e9\x625b\x6642\x6f13\x6f14\x713f\x7152\x6def\x69dc\x70c3", 0));
			LoadEntries(PlatformTarget.Amd64, x64Entries);
		}
	}

	/// <summary>
	/// Only Amd64 maps to the 64-bit view. X86, Any and any other value map to the 32-bit view.
	/// </summary>
	public static RegistryView GetRegistryView(PlatformTarget platform)
	{
		if (platform == PlatformTarget.Amd64)
		{
			return RegistryView.Registry64;
		}
		return RegistryView.Registry32;
	}

	/// <summary>
	/// Failure to open the base key or the subkey is swallowed, and the list is left as it was.
	/// </summary>
	private void LoadEntries(PlatformTarget platform, SortedList entries)
	{
		AddRecord(log, TimestampForm.DecodeString("\x9190\x922b\x4609\x4c2a\x4e03\x51d8\x5508\x55c9\x581a\x5d83\x61be\x624b\x666b\x6330\x6a5f", 15) + PlatformExtensions.PlatformLabel(platform) + TimestampForm.DecodeString("\x9190\x922b\x4609\x4c2a\x4e03\x51d8\x5508\x55c9\x581a\x5d83\x61be\x624b\x666b\x6330\x6a5f", 15));
		RegistryView view = GetRegistryView(platform);
		RegistryKey registryKey = null;
		RegistryKey registryKey2 = null;
		try
		{
			registryKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, view);
			if (registryKey != null)
			{
				string path = TimestampForm.DecodeString("\x9190\x922b\x4609\x4c2a\x4e03\x51d8\x5508\x55c9\x581a\x5d83\x61be\x624b\x666b\x6330\x6a5f", 15);
				registryKey2 = registryKey.OpenSubKey(path);
				if (registryKey2 != null)
				{
					// Names are sorted by version before the loop. When two names produce the same
					// key, the first in this order wins, because ContainsKey skips the later one.
					string[] array = StringArrayUtils.SortByVersion(registryKey2.GetSubKeyNames());
					for (int num = 0; num < array.Length; num++)
					{
						string text = array[num];
						ConfigSource source = ConfigSource.Create(text, platform);
						if (!source.HasVersion() || entries.ContainsKey(source.GetKey()))
						{
							continue;
						}
						// The check is loaded and its directories are scanned before it is stored.
						// A check whose record or Add throws is simply dropped.
						RuntimeRequirementCheck check = new RuntimeRequirementCheck();
						string installPath = Path.Combine(path, text);
						check.TryLoad(source, installPath);
						check.ScanDirectories();
						try
						{
							StringBuilder stringBuilder = new StringBuilder();
							stringBuilder.AppendFormat(TimestampForm.DecodeString("\x9190\x922b\x4609\x4c2a\x4e28\x5025\x554a\x5624\x5a33\x5d40\x61f9\x622b\x662b\x6309\x6f16\x6f28\x7157\x6de4\x6df3\x69d0", 15), TimestampForm.DecodeString("\x9190\x922b\x4609\x4c2a\x4e28\x5025\x554a\x5624\x5a33\x5d40\x61f9\x622b\x662b\x6309\x6f16\x6f28\x7157\x6de4\x6df3\x69d0", 15), text);
							string value = RuntimeRequirementCheck.FindEntry(text);
							if (!string.IsNullOrEmpty(value))
							{
								stringBuilder.AppendFormat(TimestampForm.DecodeString("\x9190\x922b\x460b\x4c32\x4e3d\x5026\x5533\x5221\x5e33\x5d7c", 15), value);
							}
							// The record is appended before entries.Add, so a failing Add still
							// leaves its record in the log.
							AddRecord(log, stringBuilder.ToString());
							entries.Add(source.GetKey(), check);
						}
						catch
						{
						}
					}
				}
			}
		}
		catch
		{
		}
	}

	/// <summary>
	/// Uses index loops over the live lists with a try around each call, so one failing check does
	/// not stop the others. The 32-bit checks run before the 64-bit ones.
	/// </summary>
	public void RunSecond()
	{
		if (x86Entries != null)
		{
			int num = 0;
			while (num < x86Entries.Count)
			{
				try
				{
					((RuntimeRequirementCheck)x86Entries.GetByIndex(num)).Execute();
				}
				catch
				{
				}
				num++;
			}
		}
		if (x64Entries != null)
		{
			int num2 = 0;
			while (num2 < x64Entries.Count)
			{
				try
				{
					((RuntimeRequirementCheck)x64Entries.GetByIndex(num2)).Execute();
				}
				catch
				{
				}
				num2++;
			}
		}
	}

	/// <summary>
	/// Publishes the buffered records first, then writes reports in the same x86-then-x64,
	/// key-sorted order.
	/// </summary>
	public void RunThird()
	{
		if (log != null)
		{
			foreach (LogRecord record in log)
			{
				Publish(record);
			}
		}
		if (x86Entries != null)
		{
			for (int i = 0; i < x86Entries.Count; i++)
			{
				try
				{
					((RuntimeRequirementCheck)x86Entries.GetByIndex(i)).WriteReport();
				}
				catch
				{
				}
			}
		}
		if (x64Entries != null)
		{
			for (int j = 0; j < x64Entries.Count; j++)
			{
				try
				{
					((RuntimeRequirementCheck)x64Entries.GetByIndex(j)).WriteReport();
				}
				catch
				{
				}
			}
		}
	}

	/// <summary>
	/// The name must be non-empty. With Any, a match in either list is enough, and the 32-bit list
	/// is tried first. Any other platform value returns false.
	/// </summary>
	public static bool IsInstalled(string name, PlatformTarget platform)
	{
		if (platform == PlatformTarget.X86)
		{
			return !string.IsNullOrEmpty(name) && ContainsProduct(name, Instance.x86Entries);
		}
		if (platform == PlatformTarget.Amd64)
		{
			return !string.IsNullOrEmpty(name) && ContainsProduct(name, Instance.x64Entries);
		}
		if (platform == PlatformTarget.Any)
		{
			if (string.IsNullOrEmpty(name))
			{
				return false;
			}
			if (!ContainsProduct(name, Instance.x86Entries))
			{
				if (!ContainsProduct(name, Instance.x64Entries))
				{
					return false;
				}
				return true;
			}
			return true;
		}
		return false;
	}

	private static bool ContainsProduct(string name, SortedList entries)
	{
		try
		{
			if (string.IsNullOrEmpty(name))
			{
				return false;
			}
			// Names that lack this fixed prefix are rejected before any list is searched.
			if (!name.StartsWith(TimestampForm.DecodeString("\x81dc\x93ad\x473c\x45fc\x44e7\x4c00\x414a\x5845\x4d36\x540f\x942d\x5303\x511c\x4a00", 6)))
			{
				return false;
			}
			if (Instance == null)
			{
				return false;
			}
			if (entries != null && entries.Count > 0)
			{
				foreach (DictionaryEntry dictionaryEntry in entries)
				{
					try
					{
						RuntimeRequirementCheck check = (RuntimeRequirementCheck)dictionaryEntry.Value;
						// Compares without regard to case, so a name differing only in case from
						// an entry's product name still counts as installed.
						if (string.Compare(name, check.GetProductName(), true) == 0)
						{
							return true;
						}
					}
					catch
					{
					}
				}
			}
		}
		catch
		{
		}
		return false;
	}

	/// <summary>
	/// Matching needs exact version equality. Any checks both lists, and other values return false.
	/// </summary>
	public static bool HasEntry(string version, PlatformTarget platform)
	{
		if (string.IsNullOrEmpty(version))
		{
			return false;
		}
		if (platform == PlatformTarget.X86)
		{
			if (ContainsVersion(version, Instance.x86Entries))
			{
				return true;
			}
		}
		else if (platform == PlatformTarget.Amd64)
		{
			if (ContainsVersion(version, Instance.x64Entries))
			{
				return true;
			}
		}
		else if (platform == PlatformTarget.Any && (ContainsVersion(version, Instance.x86Entries) || ContainsVersion(version, Instance.x64Entries)))
		{
			return true;
		}
		return false;
	}

	private static bool ContainsVersion(string version, SortedList entries)
	{
		try
		{
			if (string.IsNullOrEmpty(version))
			{
				return false;
			}
			Version required;
			if (!Version.TryParse(version, out required))
			{
				return false;
			}
			if (Instance == null)
			{
				return false;
			}
			if (entries != null && entries.Count > 0)
			{
				foreach (DictionaryEntry dictionaryEntry in entries)
				{
					try
					{
						Version obj = new Version(((RuntimeRequirementCheck)dictionaryEntry.Value).GetPackageName());
						// Version equality counts every given component. For example, "4.0" does
						// not equal "4.0.0", because an unset build (-1) differs from 0. A package
						// name that is not a version throws and is skipped.
						if (required.CompareTo(obj) == 0)
						{
							return true;
						}
					}
					catch
					{
					}
				}
			}
		}
		catch
		{
		}
		return false;
	}

	public static bool IsAtLeast32(string version)
	{
		return IsAtLeast(version, PlatformTarget.X86);
	}

	/// <summary>
	/// Any platform other than X86 reads the 64-bit list.
	/// </summary>
	public static bool IsAtLeast(string version, PlatformTarget platform)
	{
		if (Instance == null)
		{
			return false;
		}
		if (platform == PlatformTarget.X86)
		{
			return HasVersionAtLeast(version, platform, Instance.x86Entries);
		}
		return HasVersionAtLeast(version, platform, Instance.x64Entries);
	}

	private static bool HasVersionAtLeast(string version, PlatformTarget platform, SortedList entries)
	{
		try
		{
			if (Instance == null)
			{
				return false;
			}
			if (entries == null)
			{
				return false;
			}
			if (string.IsNullOrEmpty(version))
			{
				return false;
			}
			// A malformed version throws here, and the outer catch turns it into false.
			Version required = new Version(version);
			foreach (DictionaryEntry dictionaryEntry in entries)
			{
				try
				{
					// One qualifying entry is enough. For example, with entries 4.0 and 4.8 and a
					// required 4.5, the 4.8 entry returns true.
					if (new Version(((RuntimeRequirementCheck)dictionaryEntry.Value).GetPackageName()) >= required)
					{
						return true;
					}
				}
				catch
				{
				}
			}
		}
		catch
		{
		}
		return false;
	}

	public static bool IsAtMost32(string version)
	{
		return IsAtMost(version, PlatformTarget.X86);
	}

	public static bool IsAtMost(string version, PlatformTarget platform)
	{
		if (Instance == null)
		{
			return false;
		}
		if (platform == PlatformTarget.X86)
		{
			return HasVersionAtMost(version, platform, Instance.x86Entries);
		}
		return HasVersionAtMost(version, platform, Instance.x64Entries);
	}

	public static bool HasVersionAtMost(string version, PlatformTarget platform, SortedList entries)
	{
		try
		{
			if (Instance == null)
			{
				return false;
			}
			if (entries == null)
			{
				return false;
			}
			if (string.IsNullOrEmpty(version))
			{
				return false;
			}
			Version limit = new Version(version);
			foreach (DictionaryEntry dictionaryEntry in entries)
			{
				try
				{
					// One entry at or below the limit is enough. For example, with entries 4.0 and
					// 4.8 and a limit of 4.5, the 4.0 entry returns true.
					if (new Version(((RuntimeRequirementCheck)dictionaryEntry.Value).GetPackageName()) <= limit)
					{
						return true;
					}
				}
				catch
				{
				}
			}
		}
		catch
		{
		}
		return false;
	}

	/// <summary>
	/// Returns true only if some 64-bit check reports itself enabled. Stored but disabled entries
	/// do not count.
	/// </summary>
	public static bool HasX64Entries
	{
		get
		{
			try
			{
				if (Instance != null && Instance.x64Entries != null)
				{
					foreach (DictionaryEntry dictionaryEntry in Instance.x64Entries)
					{
						RuntimeRequirementCheck check = (RuntimeRequirementCheck)dictionaryEntry.Value;
						if (check != null && check.GetIsEnabled())
						{
							return true;
						}
					}
				}
			}
			catch
			{
			}
			return false;
		}
	}

	/// <summary>
	/// Covers only the 32-bit list. The array is sized to the list's count, so a slot whose value
	/// is null stays null at the end.
	/// </summary>
	public ServiceCredentials[] Installations
	{
		get
		{
			ServiceCredentials[] result = new ServiceCredentials[0];
			try
			{
				if (Instance.x86Entries != null && Instance.x86Entries.Count > 0)
				{
					result = new ServiceCredentials[Instance.x86Entries.Count];
					int num2 = 0;
					foreach (DictionaryEntry dictionaryEntry in Instance.x86Entries)
					{
						RuntimeRequirementCheck check = (RuntimeRequirementCheck)dictionaryEntry.Value;
						if (check != null)
						{
							string label = check.GetDisplayLabel();
							// The text joins the product and package names with a fixed separator.
							string text = check.GetProductName() + TimestampForm.DecodeString("\x910c", 14) + check.GetPackageName();
							result[num2] = new ServiceCredentials(label, text);
							num2++;
						}
					}
				}
			}
			catch
			{
			}
			return result;
		}
	}

	/// <summary>
	/// Merges both lists under each check's description. SortedList.Add throws on a repeated
	/// description, and the catch then returns whatever was merged up to that point.
	/// </summary>
	public SortedList AllEntries
	{
		get
		{
			SortedList entries = new SortedList();
			try
			{
				if (Instance.x86Entries != null && Instance.x86Entries.Count > 0)
				{
					foreach (DictionaryEntry dictionaryEntry in Instance.x86Entries)
					{
						RuntimeRequirementCheck check = (RuntimeRequirementCheck)dictionaryEntry.Value;
						if (check != null)
						{
							entries.Add(check.GetDescription(), check);
						}
					}
				}
				if (Instance.x64Entries != null && Instance.x64Entries.Count > 0)
				{
					foreach (DictionaryEntry dictionaryEntry2 in Instance.x64Entries)
					{
						RuntimeRequirementCheck check2 = (RuntimeRequirementCheck)dictionaryEntry2.Value;
						if (check2 != null)
						{
							entries.Add(check2.GetDescription(), check2);
						}
					}
				}
			}
			catch
			{
			}
			return entries;
		}
	}

	private void AddHeader(ArrayList list)
	{
		if (list != null)
		{
			list.Add(new LogRecord(ErrorCategory.Value0, TimestampForm.DecodeString("\x9190\x9230\x4608\x4c36\x4e66", 9)));
		}
	}

	private void AddRecord(ArrayList list, string text, bool flag)
	{
		if (list != null)
		{
			list.Add(new LogRecord(ErrorCategory.Value0, text, flag));
		}
	}

	private void AddRecord(ArrayList list, string text)
	{
		if (list != null)
		{
			list.Add(new LogRecord(ErrorCategory.Value0, text));
		}
	}

	protected void OnLogged(LogRecord record)
	{
		try
		{
			// Copies the delegate to a local first, so an unsubscribe between the null test and
			// the call cannot leave a null to invoke. Exceptions from handlers are swallowed.
			LogHandler handler = Logged;
			if (handler != null && record != null)
			{
				handler(this, record);
			}
		}
		catch
		{
		}
	}

	private void Publish(LogRecord record)
	{
		OnLogged(record);
	}

	private void LogDefaultMessage()
	{
		Publish(new LogRecord(ErrorCategory.Value0, TimestampForm.DecodeString("\x9191\x9221\x46ff\x4c63\x4df0\x5031\x5579\x557b", 8)));
	}

	private void Log(string text, bool flag)
	{
		Publish(new LogRecord(ErrorCategory.Value0, text, flag));
	}

	private void Log(string text)
	{
		Publish(new LogRecord(ErrorCategory.Value0, text));
	}

	/// <summary>
	/// The only helper that passes a source object, tagged with category Value7.
	/// </summary>
	protected void AddSourced(object source, string text)
	{
		Publish(new LogRecord(source, ErrorCategory.Value7, text));
	}

	private void LogAsValue6(string text)
	{
		Publish(new LogRecord(ErrorCategory.Value6, text));
	}

	private void LogAsValue3(string text)
	{
		Publish(new LogRecord(ErrorCategory.Value3, text));
	}
}
