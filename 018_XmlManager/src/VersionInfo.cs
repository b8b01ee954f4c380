/*
 * Wraps a System.Version built from trimmed text, returning null instead of throwing for null,
 * blank or unparsable input.
 */
using System;

public class VersionInfo : object
{
	private Version aal;

	[NonSerialized]
	internal string label;

	public Version Version
	{
		get
		{
			return this.aal;
		}
		private set
		{
			this.aal = value;
		}
	}

	public bool IsValid()
	{
		if (this.Version == null)
		{
			return false;
		}
		if (this.Version.CompareTo(new System.Version(0, 0, 0)) <= 0)
		{
			return false;
		}
		return true;
	}

	public VersionInfo(Version value)
	{
		this.Version = value;
	}

	public static VersionInfo Parse(string text)
	{
		try
		{
			if (string.IsNullOrEmpty(text))
			{
				return null;
			}
			// A second check after trimming makes whitespace-only text return null.
			text = text.Trim();
			if (string.IsNullOrEmpty(text))
			{
				return null;
			}
			System.Version version = null;
			if (System.Version.TryParse(text, out version))
			{
				return new VersionInfo(version);
			}
		}
		catch
		{
		}
		return null;
	}
}
