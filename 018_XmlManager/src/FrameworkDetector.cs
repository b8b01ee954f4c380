using System;
using System.Collections;
using System.IO;

/// <summary>
/// Recognises platform names, version strings and release codes.
/// </summary>
public static class FrameworkDetector
{
    #region Constants

    /// <summary>
    /// Root name.
    /// </summary>
    public static readonly string RootName = "dnn_ContentPane";

    /// <summary>
    /// Client name.
    /// </summary>
    public static readonly string ClientName = "Default.ascx";

    /// <summary>
    /// Server name.
    /// </summary>
    public static readonly string ServerName = "Branorex (TemplateName)";

    /// <summary>
    /// Service name.
    /// </summary>
    public static readonly string ServiceName = "contentpane";

    /// <summary>
    /// First alternative service name.
    /// </summary>
    public static readonly string AlphaName = "Sample-HTML-Module.ascx";

    /// <summary>
    /// Second alternative service name.
    /// </summary>
    public static readonly string BetaName = "Branorex (TemplateName)";

    /// <summary>
    /// Supported release codes.
    /// </summary>
    private static readonly int[] SupportedVersions = new[] { 74, 84, 94, 104, 114, 124 };

    /// <summary>
    /// Old supported release codes.
    /// </summary>
    private static readonly int[] OldSupportedVersions = new[] { 62, 72, 82, 92, 102, 112, 122 };

    #endregion

    /// <summary>
    /// Single name collection.
    /// </summary>
    public static readonly string[] SingleName = new[] { "6.2.0" };

    /// <summary>
    /// All names collection.
    /// </summary>
    public static readonly string[] AllNames = new[]
    {
        "7.4.0",
        "7.4.1",
        "7.4.2",
        "8.4.0",
        "8.4.1",
        "8.4.2",
        "9.4.0",
        "9.4.1",
        "9.4.2",
        "10.4.0",
        "10.4.1",
        "10.4.2",
        null
    };

    /// <summary>
    /// Names for the first prefix.
    /// </summary>
    private static readonly string[] FirstPrefixNames = { "", "", "", "", "", "", "", "", "", "", "", null };

    /// <summary>
    /// Names for the second prefix.
    /// </summary>
    private static readonly string[] SecondPrefixNames = { "", "", "", "", "", "", "", "", "", "", null };

    /// <summary>
    /// Names for the third prefix.
    /// </summary>
    private static readonly string[] ThirdPrefixNames = { "", "", "", "", "", "", "", "", "", null };

    /// <summary>
    /// Names for the fourth prefix.
    /// </summary>
    private static readonly string[] FourthPrefixNames = { "", "", "", "", "", "", "", "", null };

    /// <summary>
    /// Lowest accepted version.
    /// </summary>
    private static readonly Version MinimumVersion = new Version(4, 5, 1);

    /// <summary>
    /// Sorted supported release codes.
    /// </summary>
    private static readonly ArrayList SupportedVersionList = ToSortedList(SupportedVersions);

    /// <summary>
    /// Sorted old supported release codes.
    /// </summary>
    private static readonly ArrayList OldSupportedVersionList = ToSortedList(OldSupportedVersions);

    #region Public methods

    /// <summary>
    /// Resets the detector.
    /// </summary>
    public static void Reset()
    {
    }

    /// <summary>
    /// Builds the list of candidate names for the specified values.
    /// </summary>
    /// <param name="version">The version.</param>
    /// <param name="name">The name.</param>
    /// <returns>Distinct lower-case names</returns>
    public static ArrayList BuildCandidateList(string version, string name)
    {
        if (IsMatchingTag(version, name))
        {
            return ToList(new[] { RootName });
        }

        if (IsMatchingClient(version, name))
        {
            return ToList(new[] { ClientName });
        }

        if (IsMatchingServer(version, name))
        {
            return ToList(new[] { ServerName });
        }

        if (IsServiceMatch(version, name))
        {
            return ToList(new[] { ServiceName, AlphaName, BetaName });
        }

        if (!IsParsableVersion(version))
        {
            return ToList(AllNames);
        }

        if (version.StartsWith(""))
        {
            return ToList(AllNames);
        }

        if (version.StartsWith(""))
        {
            return ToList(FirstPrefixNames);
        }

        if (version.StartsWith(""))
        {
            return ToList(SecondPrefixNames);
        }

        if (version.StartsWith(""))
        {
            return ToList(ThirdPrefixNames);
        }

        if (version.StartsWith(""))
        {
            return ToList(FourthPrefixNames);
        }

        return ToList(AllNames);
    }

    /// <summary>
    /// Determines whether the value has a supported numeric part.
    /// </summary>
    /// <param name="version">The version.</param>
    /// <returns>true/false</returns>
    public static bool HasNumericSuffix(string version)
    {
        return ParseNumericPart(version) > 0;
    }

    /// <summary>
    /// Parses the numeric release code.
    /// </summary>
    /// <param name="version">The version.</param>
    /// <returns>The code or -1</returns>
    public static int ParseNumericPart(string version)
    {
        int res;

        if (string.IsNullOrEmpty(version))
        {
            return -1;
        }

        if (version.EndsWith(".0.0"))
        {
            version = version.Substring(0, version.Length - 4);
        }

        if (string.IsNullOrEmpty(version))
        {
            return -1;
        }

        res = -1;
        if (!int.TryParse(version, out res))
        {
            return -1;
        }

        if (res < 62 || res > 124)
        {
            return -1;
        }

        return res;
    }

    /// <summary>
    /// Gets the release code of the version for the specified name.
    /// </summary>
    /// <param name="version">The version.</param>
    /// <param name="name">The name.</param>
    /// <returns>The code or -1</returns>
    public static int GetVersionRank(string version, string name)
    {
        if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(version))
        {
            return -1;
        }

        Version v1;
        if (!Version.TryParse(version, out v1))
        {
            return -1;
        }

        if (v1.CompareTo(MinimumVersion) < 0)
        {
            return -1;
        }

        if (string.Compare(name, "", true) == 0)
        {
            if (version.StartsWith(""))
            {
                return 74;
            }
            if (version.StartsWith(""))
            {
                return 84;
            }
            if (version.StartsWith(""))
            {
                return 94;
            }
            if (version.StartsWith(""))
            {
                return 104;
            }
            if (version.StartsWith(""))
            {
                return 114;
            }
            if (version.StartsWith(""))
            {
                return 124;
            }
        }

        if (string.Compare(name, "", true) == 0)
        {
            if (version.StartsWith("")
                || version.StartsWith("")
                || version.StartsWith("")
                || version.StartsWith("")
                || version.StartsWith("")
                || version.StartsWith(""))
            {
                return 62;
            }
        }

        if (string.Compare(name, "", true) == 0)
        {
            if (version.StartsWith(""))
            {
                return 79;
            }
            if (version.StartsWith(""))
            {
                return 89;
            }
            if (version.StartsWith(""))
            {
                return 99;
            }
        }

        return -1;
    }

    /// <summary>
    /// Gets the release code that follows the specified one.
    /// </summary>
    /// <param name="code">The code.</param>
    /// <returns>The next code or -1</returns>
    public static int IndexOfCode(int code)
    {
        if (code <= 0)
        {
            return -1;
        }

        if (IsSupportedCode(code))
        {
            return GetNextCode(SupportedVersionList, code);
        }

        if (IsOldSupportedCode(code))
        {
            return GetNextCode(OldSupportedVersionList, code);
        }

        return -1;
    }

    /// <summary>
    /// Resolves the alias to a known name.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <returns>The resolved name</returns>
    public static string ResolveAlias(string name)
    {
        string result = "";

        if (name != null)
        {
            name = name.Trim();
        }

        if (string.IsNullOrEmpty(name))
        {
            return result;
        }

        if (string.Compare(name, "") == 0 || string.Compare(name, RootName, true) == 0)
        {
            return RootName;
        }

        if (string.Compare(name, "") == 0 || string.Compare(name, ClientName, true) == 0)
        {
            return ClientName;
        }

        if (string.Compare(name, ProductInfo.FormatBuildNumber()) == 0 || string.Compare(name, ServerName, true) == 0)
        {
            return ServerName;
        }

        if (string.Compare(name, "") == 0 || string.Compare(name, ServiceName, true) == 0)
        {
            return ServiceName;
        }

        return name;
    }

    /// <summary>
    /// Normalizes the name.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <returns>The normalized name</returns>
    public static string NormalizeFrameworkName(string name)
    {
        if (name == null)
        {
            return name;
        }

        name = name.Trim();

        if (name.ToLower().EndsWith(".xml"))
        {
            name = name.Substring(0, name.Length - 4);
        }

        if (string.Compare(name, "") == 0 || string.Compare(name, RootName, true) == 0)
        {
            return RootName;
        }

        if (string.Compare(name, "") == 0 || string.Compare(name, ClientName, true) == 0)
        {
            return ClientName;
        }

        if (string.Compare(name, "") == 0
            || string.Compare(name, "") == 0
            || string.Compare(name, ProductInfo.FormatBuildNumber()) == 0
            || string.Compare(name, ServerName, true) == 0)
        {
            return ServerName;
        }

        if (string.Compare(name, "") == 0 || string.Compare(name, ServiceName, true) == 0)
        {
            return ServiceName;
        }

        return name;
    }

    /// <summary>
    /// Determines whether the file name is a known name or a supported code.
    /// </summary>
    /// <param name="path">The path.</param>
    /// <returns>true/false</returns>
    public static bool IsFrameworkFile(string path)
    {
        try
        {
            if (string.IsNullOrEmpty(path))
            {
                return false;
            }

            var name = Path.GetFileNameWithoutExtension(path);

            if (string.IsNullOrEmpty(name))
            {
                return false;
            }

            if (string.Compare(name, RootName, true) == 0
                || string.Compare(name, ClientName, true) == 0
                || string.Compare(name, ServerName, true) == 0
                || string.Compare(name, ServiceName, true) == 0)
            {
                return true;
            }

            int code;
            if (!int.TryParse(name, out code))
            {
                return false;
            }

            return code >= 62 && code <= 124;
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// Determines whether either value is the root name.
    /// </summary>
    public static bool IsMatchingTag(string version, string name)
    {
        return string.Compare(version, RootName, true) == 0 || string.Compare(name, RootName, true) == 0;
    }

    /// <summary>
    /// Determines whether either value is the client name.
    /// </summary>
    public static bool IsMatchingClient(string version, string name)
    {
        return string.Compare(version, ClientName, true) == 0 || string.Compare(name, ClientName, true) == 0;
    }

    /// <summary>
    /// Determines whether either value is the server name.
    /// </summary>
    public static bool IsMatchingServer(string version, string name)
    {
        return string.Compare(version, ServerName, true) == 0 || string.Compare(name, ServerName, true) == 0;
    }

    /// <summary>
    /// Determines whether either value is one of the service names.
    /// </summary>
    public static bool IsServiceMatch(string version, string name)
    {
        return string.Compare(version, ServiceName, true) == 0
               || string.Compare(name, ServiceName, true) == 0
               || string.Compare(version, AlphaName, true) == 0
               || string.Compare(name, AlphaName, true) == 0
               || string.Compare(version, BetaName, true) == 0
               || string.Compare(name, BetaName, true) == 0;
    }

    /// <summary>
    /// Determines whether the values match an alias.
    /// </summary>
    public static bool IsAliasMatch(string source, string target)
    {
        if (string.Compare(target, ServerName, true) == 0)
        {
            return false;
        }

        if (!string.IsNullOrEmpty(source) && source.StartsWith(""))
        {
            return true;
        }

        return !string.IsNullOrEmpty(target) && target.StartsWith("");
    }

    /// <summary>
    /// Determines whether the value is a supported release code.
    /// </summary>
    public static bool IsCodeInFirstList(string version)
    {
        return IsSupportedCode(ParseNumericPart(version));
    }

    /// <summary>
    /// Determines whether the value is an old supported release code.
    /// </summary>
    public static bool IsSecondCode(string version)
    {
        return IsOldSupportedCode(ParseNumericPart(version));
    }

    /// <summary>
    /// Determines whether the value is a version of major 5 or later.
    /// </summary>
    /// <param name="version">The version.</param>
    /// <returns>true/false</returns>
    public static bool IsFrameworkVersion(string version)
    {
        if (string.IsNullOrEmpty(version))
        {
            return false;
        }

        if (version.EndsWith(".0.0"))
        {
            version = version.Substring(0, version.Length - 4);
        }

        if (string.IsNullOrEmpty(version))
        {
            return false;
        }

        Version v1;
        if (!Version.TryParse(version, out v1) || v1 == null)
        {
            return false;
        }

        return v1.Major >= 5;
    }

    #endregion

    #region Private methods

    /// <summary>
    /// Collects the distinct non-empty values in lower case.
    /// </summary>
    private static ArrayList ToList(string[] values)
    {
        var list = new ArrayList();

        if (StringArrays.IsNullOrEmpty(values))
        {
            return list;
        }

        foreach (var value in values)
        {
            if (string.IsNullOrEmpty(value))
            {
                continue;
            }

            var lower = value.ToLower();
            if (!list.Contains(lower))
            {
                list.Add(lower);
            }
        }

        return list;
    }

    /// <summary>
    /// Collects the distinct positive codes in ascending order.
    /// </summary>
    private static ArrayList ToSortedList(int[] codes)
    {
        var list = new ArrayList();

        if (codes == null || codes.Length == 0)
        {
            return list;
        }

        foreach (var code in codes)
        {
            if (code > 0 && !list.Contains(code))
            {
                list.Add(code);
            }
        }

        list.Sort();
        return list;
    }

    /// <summary>
    /// Gets the code that follows the specified one in the list.
    /// </summary>
    private static int GetNextCode(ArrayList codes, int code)
    {
        try
        {
            if (code > 0 && codes != null && codes.Count > 0)
            {
                int index = codes.IndexOf(code);
                if (index >= 0)
                {
                    index++;
                    if (index < codes.Count)
                    {
                        return (int)codes[index];
                    }
                }
            }
        }
        catch
        {
        }

        return -1;
    }

    /// <summary>
    /// Determines whether the value can be parsed as a version.
    /// </summary>
    private static bool IsParsableVersion(string version)
    {
        if (string.IsNullOrEmpty(version))
        {
            return false;
        }

        if (version.EndsWith(".0.0"))
        {
            version = version.Substring(0, version.Length - 4);
        }

        if (string.IsNullOrEmpty(version))
        {
            return false;
        }

        Version v1;
        return Version.TryParse(version, out v1);
    }

    /// <summary>
    /// Determines whether the code is in the supported list.
    /// </summary>
    private static bool IsSupportedCode(int code)
    {
        return SupportedVersionList != null && code > 0 && SupportedVersionList.Contains(code);
    }

    /// <summary>
    /// Determines whether the code is in the old supported list.
    /// </summary>
    private static bool IsOldSupportedCode(int code)
    {
        return OldSupportedVersionList != null && code > 0 && OldSupportedVersionList.Contains(code);
    }

    #endregion
}
