using Microsoft.Win32;
using System;
using System.Collections;
using System.IO;
using System.Threading;

public class InstalledSoftwareScanner : IPipeline
{
	public const string Suffix64Bit = " (64-bit)";

	private const string TextPadding = "   ";

	private const string NamePadding = "      ";

	public static bool ScanCompleted;

	private SortedList entries;

	public static InstalledSoftwareScanner Instance;

	private static int? cachedEntryCount;

	private ArrayList messages;

	private static InstalledSoftwareScanner.ChangeHandler changeHandlers;

	public InstalledSoftwareScanner()
	{
		this.messages = new ArrayList();
		this.entries = new SortedList(200);
		InstalledSoftwareScanner.Instance = this;
	}

	public SortedList Entries()
	{
		return this.entries;
	}

	public void RunFirst()
	{
		this.PublishMessage("2011");
		this.messages = new ArrayList();
		InstalledSoftwareScanner.ScanCompleted = false;
		this.AddHeader(this.messages);
		this.AddMessage(this.messages, "2011", true);
		this.ScanRegistry(true, RegistryView.Registry32);
		this.ScanRegistry(false, RegistryView.Registry32);
		this.ScanEnvironment();
		this.ScanFolders();
	}

	private void ScanRegistry(bool is64Bit, RegistryView view)
	{
		this.AddMessage(this.messages, TimestampForm.DecodeString("", 2));
		try
		{
			RegistryKey registryKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, view);
			string text = TimestampForm.DecodeString("", 2);
			RegistryKey registryKey2 = registryKey.OpenSubKey(text);
			if (registryKey2 != null)
			{
				foreach (string text2 in StringArrayUtils.SortByVersion(registryKey2.GetSubKeyNames()))
				{
					VersionInfo versionInfo = VersionInfo.Create(text2, is64Bit);
					if (versionInfo.GetIsValid())
					{
						if (!this.entries.ContainsKey(versionInfo.ToVersion()))
						{
							AppConfiguration value = new AppConfiguration();
							value.TryLoadFromRegistry(versionInfo, Path.Combine(text, text2));
							value.ResolveSettings();
							try
							{
								this.AddMessage(this.messages, TimestampForm.DecodeString("", 2) + text2);
								this.entries.Add(versionInfo.ToVersion(), value);
							}
							catch
							{
							}
						}
					}
				}
			}
		}
		catch
		{
		}
	}

	private void ScanEnvironment()
	{
		this.AddMessage(this.messages, TimestampForm.DecodeString("", 9));
		string environmentVariable = Environment.GetEnvironmentVariable("FMSDATA", EnvironmentVariableTarget.Machine);
		string[] array = PathSplitter.EntriesContaining(environmentVariable, "2010", null);
		string[] array2 = PathSplitter.EntriesContaining(environmentVariable, "2009", null);
		string[] array3 = PathSplitter.Concat(array, array2);
		string environmentVariable2 = Environment.GetEnvironmentVariable("FMSDATA64", EnvironmentVariableTarget.Machine);
		string[] array4 = PathSplitter.EntriesContaining(environmentVariable2, "2010", null);
		string[] array5 = PathSplitter.EntriesContaining(environmentVariable2, "2009", null);
		string[] array6 = PathSplitter.Concat(array4, array5);
		string[] array7 = PathSplitter.Concat(array3, array6);
		for (int i = 0; i < array7.Length; i++)
		{
			string text = array7[i];
			VersionInfo versionInfo = VersionInfo.Parse(text);
			if (versionInfo.GetIsValid())
			{
				if (!this.entries.ContainsKey(versionInfo.ToVersion()))
				{
					AppConfiguration value = new AppConfiguration();
					value.TryLoadFromSource(versionInfo, text);
					value.ResolveSettings();
					try
					{
						this.AddMessage(this.messages, TimestampForm.DecodeString("", 9) + text);
						this.entries.Add(versionInfo.ToVersion(), value);
					}
					catch
					{
					}
				}
			}
		}
	}

	private void ScanFolders()
	{
		this.AddMessage(this.messages, TimestampForm.DecodeString("", 6));
		this.ScanFirstNamedFolder();
		this.ScanSecondNamedFolder();
		this.ScanFirstNumberedFolder();
		this.ScanSecondNumberedFolder();
	}

	private void ScanFirstNamedFolder()
	{
		string path = FolderLocator.ProgramFilesRoot;
		string text = TimestampForm.DecodeString("", 18);
		path = Path.Combine(path, TimestampForm.DecodeString("", 18));
		string[] array2 = InstalledSoftwareScanner.FindDirectories(path, text, false, false);
		for (int i = 0; i < array2.Length; i++)
		{
			string text2 = array2[i];
			VersionInfo versionInfo = VersionInfo.FromString(text2);
			if (versionInfo.GetIsValid())
			{
				AppConfiguration value = new AppConfiguration();
				value.Initialize(path, text2, versionInfo.GetMajorText(), versionInfo.ShortText(), versionInfo);
				value.ResolveSettings();
				try
				{
					if (!this.entries.ContainsKey(versionInfo.ToVersion()))
					{
						this.AddMessage(this.messages, TimestampForm.DecodeString("", 18) + text2);
						this.entries.Add(versionInfo.ToVersion(), value);
					}
				}
				catch
				{
				}
			}
		}
	}

	private void ScanSecondNamedFolder()
	{
		string path = FolderLocator.ProgramFilesRoot;
		string text = TimestampForm.DecodeString("", 4);
		path = Path.Combine(path, TimestampForm.DecodeString("", 4));
		string[] array2 = InstalledSoftwareScanner.FindDirectories(path, text, false, false);
		for (int i = 0; i < array2.Length; i++)
		{
			string text2 = array2[i];
			VersionInfo versionInfo = VersionInfo.FromString(text2);
			if (versionInfo.GetIsValid())
			{
				AppConfiguration value = new AppConfiguration();
				value.Initialize(path, text2, versionInfo.GetMajorText(), versionInfo.ShortText(), versionInfo);
				value.ResolveSettings();
				try
				{
					if (!this.entries.ContainsKey(versionInfo.ToVersion()))
					{
						this.AddMessage(this.messages, TimestampForm.DecodeString("", 4) + text2);
						this.entries.Add(versionInfo.ToVersion(), value);
					}
				}
				catch
				{
				}
			}
		}
	}

	private void ScanFirstNumberedFolder()
	{
		string path = FolderLocator.ProgramFilesRoot;
		path = Path.Combine(path, TimestampForm.DecodeString("", 4));
		string[] array2 = InstalledSoftwareScanner.FindNumberedDirectories(path);
		for (int i = 0; i < array2.Length; i++)
		{
			string text = array2[i];
			VersionInfo versionInfo = VersionInfo.FromString(text);
			if (versionInfo.GetIsValid())
			{
				AppConfiguration value = new AppConfiguration();
				value.Description = path;
				value.Initialize(path, text, versionInfo.GetMajorText(), versionInfo.ShortText(), versionInfo);
				value.ResolveSettings();
				try
				{
					if (!this.entries.ContainsKey(versionInfo.ToVersion()))
					{
						this.AddMessage(this.messages, TimestampForm.DecodeString("", 4) + text);
						this.entries.Add(versionInfo.ToVersion(), value);
					}
				}
				catch
				{
				}
			}
		}
	}

	private void ScanSecondNumberedFolder()
	{
		string path = FolderLocator.ProgramFilesRoot;
		path = Path.Combine(path, TimestampForm.DecodeString("", 3));
		string[] array2 = InstalledSoftwareScanner.FindNumberedDirectories(path);
		for (int i = 0; i < array2.Length; i++)
		{
			string text = array2[i];
			VersionInfo versionInfo = VersionInfo.FromString(text);
			if (versionInfo.GetIsValid())
			{
				AppConfiguration value = new AppConfiguration();
				value.Initialize(path, text, versionInfo.GetMajorText(), versionInfo.ShortText(), versionInfo);
				value.ResolveSettings();
				try
				{
					if (!this.entries.ContainsKey(versionInfo.ToVersion()))
					{
						this.AddMessage(this.messages, TimestampForm.DecodeString("", 3) + text);
						this.entries.Add(versionInfo.ToVersion(), value);
					}
				}
				catch
				{
				}
			}
		}
	}

	public void RunSecond()
	{
		if (this.entries != null)
		{
			for (int i = 0; i < this.entries.Count; i++)
			{
				try
				{
					((AppConfiguration)this.entries.GetByIndex(i)).Execute();
				}
				catch
				{
				}
			}
		}
	}

	public void RunThird()
	{
		if (this.messages != null)
		{
			foreach (LogRecord record in this.messages)
			{
				this.Publish(record);
			}
		}
		if (this.entries != null)
		{
			for (int i = 0; i < this.entries.Count; i++)
			{
				try
				{
					((AppConfiguration)this.entries.GetByIndex(i)).ApplyPathSettings();
				}
				catch
				{
				}
			}
		}
	}

	public static AppConfiguration FindEntry(string prefix)
	{
		try
		{
			if (!string.IsNullOrEmpty(prefix))
			{
				if (InstalledSoftwareScanner.Instance != null)
				{
					if (InstalledSoftwareScanner.Instance.entries != null)
					{
						if (InstalledSoftwareScanner.Instance.entries.Count != 0)
						{
							foreach (object obj in InstalledSoftwareScanner.Instance.entries)
							{
								DictionaryEntry dictionaryEntry = (DictionaryEntry)obj;
								AppConfiguration config = (AppConfiguration)dictionaryEntry.Value;
								if (config != null && !string.IsNullOrEmpty(config.ArgumentText))
								{
									if (config.ArgumentText.StartsWith(prefix))
									{
										return config;
									}
								}
							}
						}
					}
				}
			}
		}
		catch
		{
		}
		return null;
	}

	public static int CountNames(string prefix)
	{
		ArrayList arrayList = new ArrayList();
		int result = 0;
		try
		{
			if (!string.IsNullOrEmpty(prefix))
			{
				if (InstalledSoftwareScanner.Instance != null)
				{
					if (InstalledSoftwareScanner.Instance.entries != null)
					{
						if (InstalledSoftwareScanner.Instance.entries.Count != 0)
						{
							foreach (object obj in InstalledSoftwareScanner.Instance.entries)
							{
								DictionaryEntry dictionaryEntry = (DictionaryEntry)obj;
								AppConfiguration config = (AppConfiguration)dictionaryEntry.Value;
								if (config != null && !string.IsNullOrEmpty(config.ArgumentText))
								{
									if (config.ArgumentText.StartsWith(prefix))
									{
										if (!arrayList.Contains(config.ArgumentText))
										{
											arrayList.Add(config.ArgumentText);
										}
									}
								}
							}
						}
					}
				}
			}
		}
		catch
		{
		}
		result = arrayList.Count;
		return result;
	}

	public static int CountEntries()
	{
		int num = 0;
		try
		{
			if (InstalledSoftwareScanner.Instance != null)
			{
				if (InstalledSoftwareScanner.Instance.entries != null)
				{
					if (InstalledSoftwareScanner.Instance.entries.Count != 0)
					{
						foreach (object obj in InstalledSoftwareScanner.Instance.entries)
						{
							DictionaryEntry dictionaryEntry = (DictionaryEntry)obj;
							AppConfiguration config = (AppConfiguration)dictionaryEntry.Value;
							if (config != null && !string.IsNullOrEmpty(config.ArgumentText))
							{
								num++;
							}
						}
					}
				}
			}
		}
		catch
		{
		}
		return num;
	}

	public static int EntryCount()
	{
		if (InstalledSoftwareScanner.cachedEntryCount == null)
		{
			if (InstalledSoftwareScanner.Instance != null && InstalledSoftwareScanner.Instance.entries != null)
			{
				ArrayList arrayList = new ArrayList(30);
				foreach (object obj in InstalledSoftwareScanner.Instance.entries)
				{
					DictionaryEntry dictionaryEntry = (DictionaryEntry)obj;
					AppConfiguration config = (AppConfiguration)dictionaryEntry.Value;
					if (config != null && !config.IsVersionValid())
					{
						if (!string.IsNullOrEmpty(config.ArgumentText))
						{
							if (!arrayList.Contains(config.ArgumentText))
							{
								arrayList.Add(config.ArgumentText);
							}
						}
					}
				}
				InstalledSoftwareScanner.cachedEntryCount = new int?(arrayList.Count);
			}
			else
			{
				InstalledSoftwareScanner.cachedEntryCount = new int?(0);
			}
		}
		return InstalledSoftwareScanner.cachedEntryCount.Value;
	}

	public static bool HasEntries()
	{
		bool result = false;
		try
		{
			if (InstalledSoftwareScanner.Instance != null)
			{
				if (InstalledSoftwareScanner.Instance.entries != null)
				{
					if (InstalledSoftwareScanner.Instance.entries.Count > 0)
					{
						result = true;
					}
				}
			}
		}
		catch
		{
			return false;
		}
		return result;
	}

	public static bool HasVersionAtLeast(string versionText)
	{
		try
		{
			if (!string.IsNullOrEmpty(versionText))
			{
				if (InstalledSoftwareScanner.Instance != null)
				{
					if (InstalledSoftwareScanner.Instance.entries != null)
					{
						if (InstalledSoftwareScanner.Instance.entries.Count != 0)
						{
							Version version = new Version(versionText);
							foreach (object obj in InstalledSoftwareScanner.Instance.entries)
							{
								DictionaryEntry dictionaryEntry = (DictionaryEntry)obj;
								AppConfiguration config = (AppConfiguration)dictionaryEntry.Value;
								if (config != null && !string.IsNullOrEmpty(config.ArgumentText))
								{
									Version value2 = new Version(config.ArgumentText);
									if (value2.CompareTo(version) >= 0)
									{
										return true;
									}
								}
							}
						}
					}
				}
			}
		}
		catch
		{
		}
		return false;
	}

	public static bool HasPrefix(string prefix)
	{
		try
		{
			if (!string.IsNullOrEmpty(prefix))
			{
				if (InstalledSoftwareScanner.Instance != null)
				{
					if (InstalledSoftwareScanner.Instance.entries != null)
					{
						if (InstalledSoftwareScanner.Instance.entries.Count != 0)
						{
							foreach (object obj in InstalledSoftwareScanner.Instance.entries)
							{
								DictionaryEntry dictionaryEntry = (DictionaryEntry)obj;
								AppConfiguration config = (AppConfiguration)dictionaryEntry.Value;
								if (config != null && !string.IsNullOrEmpty(config.ArgumentText))
								{
									if (config.ArgumentText.StartsWith(prefix))
									{
										return true;
									}
								}
							}
						}
					}
				}
			}
		}
		catch
		{
		}
		return false;
	}

	public ArrayList FindInRange(Version minimum, Version maximum)
	{
		ArrayList arrayList = new ArrayList();
		if (minimum == null || maximum == null)
		{
			return arrayList;
		}
		foreach (object obj in InstalledSoftwareScanner.Instance.entries)
		{
			DictionaryEntry dictionaryEntry = (DictionaryEntry)obj;
			AppConfiguration config = (AppConfiguration)dictionaryEntry.Value;
			if (config != null && !string.IsNullOrEmpty(config.ArgumentText))
			{
				Version version = new Version(config.ArgumentText);
				if (version.CompareTo(minimum) >= 0 && version.CompareTo(maximum) <= 0)
				{
					arrayList.Add(config);
				}
			}
		}
		return arrayList;
	}

	public ServiceCredentials[] Components()
	{
		ServiceCredentials[] result = new ServiceCredentials[0];
		try
		{
			if (InstalledSoftwareScanner.Instance.entries != null)
			{
				if (InstalledSoftwareScanner.Instance.entries.Count > 0)
				{
					result = new ServiceCredentials[InstalledSoftwareScanner.Instance.entries.Count];
					int num = 0;
					foreach (object obj in InstalledSoftwareScanner.Instance.entries)
					{
						DictionaryEntry dictionaryEntry = (DictionaryEntry)obj;
						AppConfiguration config = (AppConfiguration)dictionaryEntry.Value;
						if (config != null)
						{
							string text = TimestampForm.DecodeString("", 17) + config.ArgumentText;
							if (!config.Is64Bit())
							{
								text += InstalledSoftwareScanner.TextPadding;
							}
							string text2 = config.GetDisplayName();
							if (!config.Is64Bit())
							{
								text2 += InstalledSoftwareScanner.NamePadding;
							}
							result[num] = new ServiceCredentials(text, text2);
							num++;
						}
					}
				}
			}
		}
		catch
		{
		}
		return result;
	}

	private static string[] FindNumberedDirectories(string path)
	{
		if (string.IsNullOrEmpty(path))
		{
			return new string[0];
		}
		string[] result;
		try
		{
			DirectoryInfo directoryInfo = new DirectoryInfo(path);
			if (!directoryInfo.Exists)
			{
				return new string[0];
			}
			DirectoryInfo[] directories = directoryInfo.GetDirectories(TimestampForm.DecodeString("", 13), SearchOption.TopDirectoryOnly);
			if (directories == null || directories.Length == 0)
			{
				return new string[0];
			}
			string[] found = new string[directories.Length];
			int count = 0;
			foreach (DirectoryInfo directory in directories)
			{
				try
				{
					if (int.Parse(directory.Name) > 0)
					{
						found[count++] = directory.FullName;
					}
				}
				catch
				{
				}
			}
			string[] array2 = new string[count];
			int num2 = 0;
			for (int i = 0; i < count; i++)
			{
				if (!string.IsNullOrEmpty(found[i]))
				{
					array2[num2++] = found[i];
				}
			}
			result = array2;
		}
		catch
		{
			result = new string[0];
		}
		return result;
	}

	private static string[] FindDirectories(string path, string pattern, bool appendWildcard, bool recursive)
	{
		string[] array;
		try
		{
			if (!string.IsNullOrEmpty(path))
			{
				if (!string.IsNullOrEmpty(pattern))
				{
					if (appendWildcard)
					{
						pattern += " *";
					}
					DirectoryInfo directoryInfo = new DirectoryInfo(path);
					if (!directoryInfo.Exists)
					{
						return new string[0];
					}
					DirectoryInfo[] directories = directoryInfo.GetDirectories(pattern, (!recursive) ? SearchOption.TopDirectoryOnly : SearchOption.AllDirectories);
					if (directories == null)
					{
						array = new string[0];
					}
					else if (directories.Length != 0)
					{
						string[] array2 = new string[directories.Length];
						int num = 0;
						foreach (DirectoryInfo directoryInfo2 in directories)
						{
							array2[num++] = directoryInfo2.FullName;
						}
						array = array2;
					}
					else
					{
						array = new string[0];
					}
					return array;
				}
			}
			return new string[0];
		}
		catch
		{
			array = new string[0];
		}
		return array;
	}

	private void AddHeader(ArrayList list)
	{
		if (list != null)
		{
			list.Add(new LogRecord(ErrorCategory.Value0, TimestampForm.DecodeString("", 2)));
		}
	}

	private void AddMessage(ArrayList list, string text, bool flag)
	{
		if (list != null)
		{
			list.Add(new LogRecord(ErrorCategory.Value0, text, flag));
		}
	}

	private void AddMessage(ArrayList list, string text)
	{
		if (list != null)
		{
			list.Add(new LogRecord(ErrorCategory.Value0, text));
		}
	}

	public static void AddChangeHandler(InstalledSoftwareScanner.ChangeHandler handler)
	{
		InstalledSoftwareScanner.ChangeHandler current = InstalledSoftwareScanner.changeHandlers;
		InstalledSoftwareScanner.ChangeHandler previous;
		do
		{
			previous = current;
			InstalledSoftwareScanner.ChangeHandler combined = (InstalledSoftwareScanner.ChangeHandler)Delegate.Combine(previous, handler);
			current = Interlocked.CompareExchange<InstalledSoftwareScanner.ChangeHandler>(ref InstalledSoftwareScanner.changeHandlers, combined, previous);
		}
		while ((object)current != (object)previous);
	}

	public static void RemoveChangeHandler(InstalledSoftwareScanner.ChangeHandler handler)
	{
		InstalledSoftwareScanner.ChangeHandler current = InstalledSoftwareScanner.changeHandlers;
		InstalledSoftwareScanner.ChangeHandler previous;
		do
		{
			previous = current;
			InstalledSoftwareScanner.ChangeHandler remaining = (InstalledSoftwareScanner.ChangeHandler)Delegate.Remove(previous, handler);
			current = Interlocked.CompareExchange<InstalledSoftwareScanner.ChangeHandler>(ref InstalledSoftwareScanner.changeHandlers, remaining, previous);
		}
		while ((object)current != (object)previous);
	}

	protected void RaiseChanged(LogRecord record)
	{
		try
		{
			InstalledSoftwareScanner.ChangeHandler handler = InstalledSoftwareScanner.changeHandlers;
			if (handler != null)
			{
				if (record != null)
				{
					handler(this, record);
				}
			}
		}
		catch
		{
		}
	}

	private void Publish(LogRecord record)
	{
		this.RaiseChanged(record);
	}

	private void PublishHeader()
	{
		this.Publish(new LogRecord(ErrorCategory.Value0, TimestampForm.DecodeString("", 5)));
	}

	private void PublishMessage(string text, bool flag)
	{
		this.Publish(new LogRecord(ErrorCategory.Value0, text, flag));
	}

	private void PublishMessage(string text)
	{
		this.Publish(new LogRecord(ErrorCategory.Value0, text));
	}

	protected void AddTagged(object tag, string text)
	{
		this.Publish(new LogRecord(tag, ErrorCategory.Value7, text));
	}

	private void ReportStatus(string text)
	{
		this.Publish(new LogRecord(ErrorCategory.Value6, text));
	}

	private void ReportIssue(string text)
	{
		this.Publish(new LogRecord(ErrorCategory.Value3, text));
	}

	public delegate void ChangeHandler(object sender, LogRecord record);
}
