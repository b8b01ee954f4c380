/*
 * Holds a release's year, name, architecture and version, and builds one from a space-separated
 * line. Parse takes the year from the tokens, the version from the last token, and the name "xxx"
 * if that token is present, else "x86". The constructor derives the architecture from that name,
 * passing X86 as the default. MatchesRelease and IsSupported compare the stored year and version
 * against a requested year and minimum version.
 */
using System;

public class ReleaseInfo
{
	private int releaseYear;

	private PlatformTarget architecture;

	private string name;

	private Version version;

	[NonSerialized]
	internal string label;

	public int GetReleaseYear()
	{
		return releaseYear;
	}

	private void SetReleaseYear(int value)
	{
		releaseYear = value;
	}

	public string GetReleaseYearText()
	{
		int result = GetReleaseYear();
		return result.ToString();
	}

	public PlatformTarget GetArchitecture()
	{
		return architecture;
	}

	private void SetArchitecture(PlatformTarget value)
	{
		architecture = value;
	}

	public string GetName()
	{
		return name;
	}

	private void SetName(string value)
	{
		name = value;
	}

	public Version GetVersion()
	{
		return version;
	}

	private void SetVersion(Version value)
	{
		version = value;
	}

	public ReleaseInfo()
	{
		SetReleaseYear(0);
		SetVersion(null);
	}

	public ReleaseInfo(int year, string releaseName, Version releaseVersion)
	{
		SetReleaseYear(year);
		SetName(releaseName);
		SetArchitecture(PlatformExtensions.ParsePlatform(GetName(), PlatformTarget.X86));
		SetVersion(releaseVersion);
	}

	public static ReleaseInfo Parse(string text)
	{
		if (string.IsNullOrEmpty(text))
		{
			return null;
		}
		// Trims trailing whitespace before splitting on spaces. Fewer than two tokens cannot hold
		// both a year and a version.
		text = text.TrimEnd(Array.Empty<char>());
		string[] parts = text.Split(new char[1]
		{
			' '
		}, StringSplitOptions.RemoveEmptyEntries);
		int count = StringArrayUtils.SafeLength(parts);
		if (count < 2)
		{
			return null;
		}
		int year = 0;
		string[] tokens = parts;
		for (int i = 0; i < tokens.Length; i++)
		{
			string token = tokens[i];
			if (token == null || token.StartsWith("x86"))
			{
				continue;
			}
			year = 0;
			if (!int.TryParse(token, out year))
			{
				continue;
			}
			if (year >= 2000)
			{
				break;
			}
		}
		// A failed int.TryParse sets year to 0, so year keeps only the last token tried. For
		// "Build 1999 1.0", year is 0 after "1.0", and the result is null.
		if (year < 2000)
		{
			return null;
		}
		string releaseName = PathSplitter.Contains(parts, "xxx") ? "xxx" : "x86";
		Version releaseVersion;
		// The last token must parse as a Version such as "19.1". A bare "2019" fails.
		if (!Version.TryParse(parts[count - 1], out releaseVersion))
		{
			return null;
		}
		return new ReleaseInfo(year, releaseName, releaseVersion);
	}

	public bool MatchesName(string otherName)
	{
		return string.Compare(GetName(), otherName, ignoreCase: true) == 0;
	}

	public bool MatchesRelease(int year, Version minVersion)
	{
		if (GetReleaseYear() != year)
		{
			return false;
		}
		if (GetVersion() == null)
		{
			return false;
		}
		if (minVersion == null)
		{
			return false;
		}
		return GetVersion().CompareTo(minVersion) >= 0;
	}

	public bool IsSupported(int year, Version minVersion)
	{
		// Releases before 2015 are always rejected. A later year than requested passes with no
		// version check, so stored 2019 against 2018 is true. An equal year needs version ≥
		// minVersion.
		if (GetReleaseYear() < 2015)
		{
			return false;
		}
		if (GetReleaseYear() > year)
		{
			return true;
		}
		if (GetReleaseYear() != year)
		{
			return false;
		}
		if (GetVersion() == null)
		{
			return false;
		}
		if (minVersion == null)
		{
			return false;
		}
		return GetVersion().CompareTo(minVersion) >= 0;
	}
}
