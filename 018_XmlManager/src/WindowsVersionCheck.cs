/*
 * Static predicates compare version strings, names and target platforms against expected values,
 * and an empty expectation counts as a match. The support checks turn string lists into Version
 * arrays and pass them to CheckEntries. CheckEntries looks for an entry with the same major and
 * minor number as the given version. CheckSupportList differs from CheckSupport by first accepting
 * any version at or above minimumVersion without scanning.
 */
using System;

public static class WindowsVersionCheck {
	/// <summary>
	/// Threshold used only by CheckSupportList; versions comparing greater than or equal to it skip
	/// the entry scan.
	/// </summary>
	private static Version minimumVersion = new Version(6, 0, 6000, 0);
	[NonSerialized]
	internal static string DisplayName;

	public static bool MatchesOrEmpty(string value, string expected)
	{
		if (string.IsNullOrEmpty(expected))
		{
			return true;
		}
		return string.Compare(value, expected, true) == 0;
	}

	public static bool IsVersionAtMostChecked(string version, string maximum)
	{
		return IsVersionAtMost(version, maximum);
	}

	/// <summary>
	/// Order matters: an empty maximum wins before version is checked, and a known tag in version
	/// wins before one in maximum. Strings that fail Version parsing give false rather than
	/// throwing.
	/// </summary>
	public static bool IsVersionAtMost(string version, string maximum)
	{
		if (string.IsNullOrEmpty(maximum))
		{
			return true;
		}
		if (string.IsNullOrEmpty(version))
		{
			return false;
		}
		if (string.Compare(version, SettingsFile.ConvertChars("", 12), true) == 0)
		{
			return false;
		}
		if (TagResolver.IsKnownTag(version))
		{
			return true;
		}
		if (TagResolver.IsKnownTag(maximum))
		{
			return false;
		}
		try
		{
			Version current = new Version(version);
			Version limit = new Version(maximum);
			// Example: "6.1.7601" against "6.1" gives false, because the limit's unset build
			// component is -1 and 7601 sorts above it.
			return current.CompareTo(limit) <= 0;
		}
		catch
		{
			return false;
		}
	}

	public static bool EqualsIgnoreCase(string first, string second)
	{
		return string.Compare(first, second, true) == 0;
	}

	public static bool IsStringMatch(string name, string expected)
	{
		return IsNameMatch(name, expected);
	}

	public static bool IsNameMatch(string name, string expected)
	{
		if (string.IsNullOrEmpty(expected))
		{
			return true;
		}
		if (string.Compare(expected, SettingsFile.ConvertChars("", 17), true) == 0)
		{
			return true;
		}
		if (string.IsNullOrEmpty(name))
		{
			return false;
		}
		if (string.Compare(expected, SettingsFile.ConvertChars("", 17), true) == 0)
		{
			return string.Compare(expected, name, true) == 0;
		}
		if (string.Compare(expected, SettingsFile.ConvertChars("", 17), true) == 0)
		{
			return true;
		}
		return string.Compare(expected, name, true) == 0;
	}

	/// <summary>
	/// Only an x64 or x86 requirement restricts the platform; every other required value, Any
	/// included, matches.
	/// </summary>
	public static bool IsSameArchitecture(TargetPlatform platform, TargetPlatform required)
	{
		if (required == TargetPlatform.Any)
		{
			return true;
		}
		if (required == TargetPlatform.x64)
		{
			return required == platform;
		}
		if (required != TargetPlatform.x86)
		{
			return true;
		}
		return required == platform;
	}

	public static SupportStatus CheckSupportFromNames(Version version, string[] names)
	{
		int count = names.Length;
		// Slots are written at filled, so the array keeps its full length.
		Version[] versions = new Version[count];
		int index = 0;
		int filled = 0;
		while (index < count)
		{
			Version parsed = new Version(names[index]);
			if (parsed != null)
			{
				versions[filled++] = parsed;
			}
			index++;
		}
		return CheckSupport(version, versions);
	}

	public static SupportStatus CheckSupport(Version version, Version[] unsupported)
	{
		if (unsupported == null)
		{
			return SupportStatus.Supported;
		}
		if (unsupported.Length == 0)
		{
			return SupportStatus.Supported;
		}
		return CheckEntries(version, unsupported);
	}

	public static SupportStatus CheckSupportFromStrings(Version version, string[] names)
	{
		int count = names.Length;
		Version[] versions = new Version[count];
		int index = 0;
		int filled = 0;
		while (index < count)
		{
			Version parsed = new Version(names[index]);
			if (parsed != null)
			{
				versions[filled++] = parsed;
			}
			index++;
		}
		return CheckSupportList(version, versions);
	}

	public static SupportStatus CheckSupportList(Version version, Version[] unsupported)
	{
		if (unsupported == null)
		{
			return SupportStatus.Supported;
		}
		if (unsupported.Length == 0)
		{
			return SupportStatus.Supported;
		}
		// A null version falls through to the entry scan.
		if (version != null && version.CompareTo(minimumVersion) >= 0)
		{
			return SupportStatus.Supported;
		}
		return CheckEntries(version, unsupported);
	}

	private static SupportStatus CheckEntries(Version version, Version[] unsupported)
	{
		for (int i = 0; i < unsupported.Length; i++)
		{
			Version entry = unsupported[i];
			try
			{
				if (entry == null)
				{
					continue;
				}
				// Entries with a different major or minor number are skipped. Any exception from a
				// single entry is swallowed, and the scan moves on.
				if (version.Major != entry.Major || version.Minor != entry.Minor)
				{
					continue;
				}
				// A build of 9000 or 9999 rejects the whole major.minor family, whatever the
				// version's own build.
				if (entry.Build == 9000 || entry.Build == 9999)
				{
					return SupportStatus.FamilyNotSupported;
				}
				// Example: version 6.0.6000 against entry 6.0.6001 returns VersionNotSupported. An
				// equal or higher build continues to the next entry.
				if (version.Build < entry.Build)
				{
					return SupportStatus.VersionNotSupported;
				}
			}
			catch
			{
			}
		}
		return SupportStatus.Supported;
	}
}
