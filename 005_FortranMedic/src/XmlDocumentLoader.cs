using System;
using System.IO;
using System.Xml;

public class XmlDocumentLoader
{
	/// <summary>
	/// The states a loader can report through State; Initialize sets Idle, and LoadDocument sets
	/// InvalidXml or Failed when loading throws.
	/// </summary>
	public enum LoadState
	{
		Idle,
		Loading,
		Loaded,
		Parsing,
		Parsed,
		Validating,
		Validated,
		InvalidXml,
		Closing,
		Closed,
		Saving,
		Saved,
		Failed,
		Reset
	}

	private bool isLoaded;

	private string sourcePath;

	private string label;

	private string description;

	private LoadState state;

	protected XmlDocument document;

	/// <summary>
	/// NonSerialized keeps this field out of serialized copies of the loader, and Initialize does
	/// not clear it.
	/// </summary>
	[NonSerialized]
	internal string lastError;

	public bool IsLoaded
	{
		get
		{
			return isLoaded;
		}
		protected set
		{
			isLoaded = value;
		}
	}

	public string SourcePath
	{
		get
		{
			return sourcePath;
		}
		protected set
		{
			sourcePath = value;
		}
	}

	public string Label
	{
		get
		{
			return label;
		}
		protected set
		{
			label = value;
		}
	}

	public string Description
	{
		get
		{
			return description;
		}
		protected set
		{
			description = value;
		}
	}

	public LoadState State
	{
		get
		{
			return state;
		}
		protected set
		{
			state = value;
		}
	}

	public string GetStateMessage()
	{
		switch (State)
		{
		default:
			return TimestampForm.DecodeString(string.Empty, 1);
		case LoadState.Idle:
			return TimestampForm.DecodeString(string.Empty, 1);
		case LoadState.Validating:
			return TimestampForm.DecodeString(string.Empty, 1);
		case LoadState.Loading:
			return TimestampForm.DecodeString(string.Empty, 1);
		case LoadState.Loaded:
			return TimestampForm.DecodeString(string.Empty, 1);
		case LoadState.Validated:
			return TimestampForm.DecodeString(string.Empty, 1);
		case LoadState.Saved:
			return TimestampForm.DecodeString(string.Empty, 1);
		case LoadState.Closed:
			return TimestampForm.DecodeString(string.Empty, 1);
		case LoadState.Reset:
			return TimestampForm.DecodeString(string.Empty, 1);
		case LoadState.Saving:
			return TimestampForm.DecodeString(string.Empty, 1);
		case LoadState.InvalidXml:
			return TimestampForm.DecodeString(string.Empty, 1);
		case LoadState.Parsing:
			return TimestampForm.DecodeString(string.Empty, 1);
		case LoadState.Parsed:
			return TimestampForm.DecodeString(string.Empty, 1);
		case LoadState.Closing:
			return TimestampForm.DecodeString(string.Empty, 1);
		}
	}

	/// <summary>
	/// Delegating to Initialize means every new instance starts with no document, null path, label
	/// and description, IsLoaded false and State Idle.
	/// </summary>
	public XmlDocumentLoader()
	{
		Initialize();
	}

	/// <summary>
	/// Subclasses can call this to return an instance to the same starting state the constructor
	/// gives it.
	/// </summary>
	protected void Initialize()
	{
		document = null;
		SourcePath = null;
		Label = null;
		Description = null;
		IsLoaded = false;
		State = LoadState.Idle;
	}

	/// <summary>
	/// Virtual so a subclass can report a different failure state; the base always answers Failed.
	/// </summary>
	public virtual LoadState GetFailedState()
	{
		return LoadState.Failed;
	}

	/// <summary>
	/// False for null or "" and true otherwise, so whitespace counts as a value: " " returns true.
	/// </summary>
	protected bool IsNonEmpty(string value)
	{
		if (string.IsNullOrEmpty(value))
		{
			return false;
		}
		return true;
	}

	protected bool HasNonEmptyValue(string value)
	{
		if (string.IsNullOrEmpty(value))
		{
			return false;
		}
		return true;
	}

	protected bool FileExists(string path)
	{
		if (File.Exists(path))
		{
			return true;
		}
		return false;
	}

	protected bool CanOpenFile(string path)
	{
		try
		{
			if (string.IsNullOrEmpty(path))
			{
				return false;
			}
			FileInfo fileInfo = new FileInfo(path);
			if (fileInfo == null)
			{
				return false;
			}
			if (fileInfo.Length >= 10)
			{
				return false;
			}
			return true;
		}
		catch
		{
		}
		return false;
	}

	/// <summary>
	/// Reads the whole file into memory; an empty file yields zero lines and returns false, and any
	/// read exception also returns false.
	/// </summary>
	protected bool TryReadLines(string path)
	{
		try
		{
			string[] array = File.ReadAllLines(path);
			if (array == null || array.Length == 0)
			{
				return false;
			}
			return true;
		}
		catch
		{
		}
		return false;
	}

	/// <summary>
	/// Returns 0 for a null or empty path and when reading the length throws (for example on a
	/// missing file), so 0 cannot tell a missing file from an empty one.
	/// </summary>
	protected long GetFileLength(string path)
	{
		long result = 0L;
		try
		{
			if (!string.IsNullOrEmpty(path))
			{
				FileInfo fileInfo = new FileInfo(path);
				if (fileInfo != null)
				{
					result = fileInfo.Length;
				}
			}
		}
		catch
		{
		}
		return result;
	}

	protected bool LoadDocument(string path)
	{
		// A new document replaces the previous one on every call, even when the load that follows
		// fails.
		document = new XmlDocument();
		// With no resolver the document does not fetch external DTDs or entities that the file
		// references.
		document.XmlResolver = null;
		try
		{
			document.Load(path);
		}
		catch (XmlException)
		{
			State = LoadState.InvalidXml;
			return true;
		}
		catch
		{
			State = LoadState.Failed;
			return true;
		}
		return false;
	}
}
