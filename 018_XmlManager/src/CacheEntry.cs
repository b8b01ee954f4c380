/*
 * Holds an ErrorCode2 source with a key, enabled flag and CacheOptions, fixed at construction by
 * private setters.
 */
using System;

public class CacheEntry
{
	private string key;

	private ErrorCode2 source;

	private CacheOptions options;

	private bool isEnabled;

	/// <summary>
	/// Serializers that honor this attribute skip Note; it stays writable inside the assembly.
	/// </summary>
	[NonSerialized]
	internal string Note;

	public string Key
	{
		get { return key; }
		private set { key = value; }
	}

	public ErrorCode2 Source
	{
		get { return source; }
		private set { source = value; }
	}

	public CacheOptions Options
	{
		get { return options; }
		private set { options = value; }
	}

	public bool IsEnabled
	{
		get { return isEnabled; }
		private set { isEnabled = value; }
	}

	public CacheEntry(ErrorCode2 source, string key, bool isEnabled, CacheOptions options)
	{
		Key = key;
		IsEnabled = isEnabled;
		Source = source;
		Options = options;
	}

	/// <summary>
	/// Gives a disabled entry whose Key and Options are null.
	/// </summary>
	public static CacheEntry Create(ErrorCode2 source)
	{
		return new CacheEntry(source, null, false, null);
	}
}
