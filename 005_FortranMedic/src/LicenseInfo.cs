using System;
using System.Collections;
using System.IO;

public class LicenseInfo : XmlDocumentLoader
{
	private static readonly Version MinimumVersion = new Version(5, 1);

	private static readonly string DefaultLabel = TimestampForm.DecodeString("", 6);

	private string label;

	private string description;

	private string state;

	private string stateMessage;

	public new string Label
	{
		get
		{
			return label;
		}
		private set
		{
			label = value;
		}
	}

	public new string Description
	{
		get
		{
			return description;
		}
		private set
		{
			description = value;
		}
	}

	public new string State
	{
		get
		{
			return state;
		}
		private set
		{
			state = value;
		}
	}

	public new string GetStateMessage
	{
		get
		{
			return stateMessage;
		}
		private set
		{
			stateMessage = value;
		}
	}

	public LicenseInfo()
	{
		base.Initialize();
		Label = null;
		IsLoaded = LoadDocument(Label);
		base.Label = DefaultLabel;
		Description = TimestampForm.DecodeString("ؘ֦ڍ܄ދࢰ२ৰ", 6);
		State = "";
		GetStateMessage = "";
	}

	public LicenseInfo(string sourcePath, string label)
	{
		base.Initialize();
		SourcePath = sourcePath;
		Label = label;
		IsLoaded = LoadDocument(Label);
		base.Label = DefaultLabel;
		Description = TimestampForm.DecodeString("ؘ֦ڍ܄ދࢰ२ৰ", 9);
		State = "";
		GetStateMessage = "";
	}

	public new static bool LoadDocument(string version)
	{
		if (string.IsNullOrEmpty(version))
		{
			return false;
		}
		Version parsed = null;
		if (!Version.TryParse(version, out parsed))
		{
			return false;
		}
		if (parsed == null)
		{
			return false;
		}
		return parsed.CompareTo(MinimumVersion) >= 0;
	}

	public new void Initialize()
	{
		base.State = LoadState.Idle;
	}

	public override LoadState GetFailedState()
	{
		try
		{
			if (base.State != LoadState.Idle)
			{
				return base.State;
			}
			if (!IsLoaded)
			{
				base.State = LoadState.Loaded;
				return base.State;
			}
			base.State = LoadState.Failed;
			if (string.IsNullOrEmpty(Label))
			{
				base.State = LoadState.Loading;
				return base.State;
			}
			if (!IsNonEmpty(SourcePath))
			{
				base.State = LoadState.Parsed;
				return base.State;
			}
			base.Description = Path.Combine(SourcePath, base.Label);
			if (!base.FileExists(base.Description))
			{
				base.State = LoadState.Validating;
				return base.State;
			}
			base.State = LoadState.Reset;
			if (base.CanOpenFile(base.Description))
			{
				base.State = LoadState.Validated;
				return base.State;
			}
			if (base.LoadDocument(base.Description))
			{
				base.State = LoadState.InvalidXml;
				return base.State;
			}
		}
		catch (Exception)
		{
		}
		return base.State;
	}
}
public class LicenseRegistry
{
	private static SortedList entries = new SortedList();

	public static LicenseInfo Find(string key)
	{
		if (string.IsNullOrEmpty(key))
		{
			return new LicenseInfo();
		}
		int index = entries.IndexOfKey(key);
		if (index < 0)
		{
			return new LicenseInfo();
		}
		return (LicenseInfo)entries.GetByIndex(index);
	}

	public static void Register(string key, LicenseInfo license)
	{
		if (license == null)
		{
			return;
		}
		if (string.IsNullOrEmpty(key))
		{
			return;
		}
		if (entries.ContainsKey(key))
		{
			entries.Remove(key);
		}
		entries.Add(key, license);
	}

	public static void CheckAll()
	{
		IDictionaryEnumerator enumerator = entries.GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				DictionaryEntry entry = (DictionaryEntry)enumerator.Current;
				try
				{
					((LicenseInfo)entry.Value).GetFailedState();
				}
				catch (Exception)
				{
				}
			}
		}
		finally
		{
			if (enumerator is IDisposable)
			{
				((IDisposable)enumerator).Dispose();
			}
		}
	}

	public static void ResetAll()
	{
		IDictionaryEnumerator enumerator = entries.GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				DictionaryEntry entry = (DictionaryEntry)enumerator.Current;
				try
				{
					((LicenseInfo)entry.Value).Initialize();
				}
				catch (Exception)
				{
				}
			}
		}
		finally
		{
			if (enumerator is IDisposable)
			{
				((IDisposable)enumerator).Dispose();
			}
		}
	}
}
