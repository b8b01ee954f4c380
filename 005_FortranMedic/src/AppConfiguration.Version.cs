using System;
using System.IO;
using System.Runtime.CompilerServices;

public partial class AppConfiguration : ReportBase
{
    private string ResolveDirectory(int version, int variant, string path)
    {
        string result = null;

        switch (version)
        {
            case 9:
            case 10:
                result = Path.Combine(path, TimestampForm.DecodeString("", 11));
                break;
            case 11:
                switch (variant)
                {
                    case 0:
                        result = Path.Combine(path, TimestampForm.DecodeString("", 11));
                        break;
                    default:
                        result = path;
                        break;
                }
                break;
            default:
                result = path;
                break;
        }

        return result;
    }

    // Cuts the path off at a known separator
    private string TrimAtSeparator(int version, int variant, string path)
    {
        if (!IsVersionValid())
        {
            return "";
        }

        if (string.IsNullOrEmpty(path))
        {
            return "";
        }

        string separator = TimestampForm.DecodeString("", 1);
        int idx = path.IndexOf(separator);
        if (idx > 0)
        {
            return path.Substring(0, idx).TrimEnd(new char[] { '\\', '/' });
        }

        separator = TimestampForm.DecodeString("", 1);
        idx = path.IndexOf(separator);
        if (idx > 0)
        {
            return path.Substring(0, idx + separator.Length).TrimEnd(new char[] { '\\', '/' });
        }

        return "";
    }

    private string ExtractSegment(int version, int variant, string value, string marker)
    {
        if (string.IsNullOrEmpty(value))
        {
            return "";
        }

        if (version >= 16)
        {
            return value;
        }

        string[] parts = DelimitedText.SplitValues(value);
        int idx = DelimitedText.IndexOfPrefix(parts, marker);
        if (idx != -1)
        {
            parts = DelimitedText.NullifyFrom(parts, idx + 1);
        }

        return DelimitedText.JoinValues(parts);
    }

    private string ParseSegments(int version, int variant, string value, string marker)
    {
        if (string.IsNullOrEmpty(value))
        {
            return "";
        }

        if (version >= 16)
        {
            return value;
        }

        string[] parts = DelimitedText.SplitValues(value);
        int idx = DelimitedText.IndexOfPrefix(parts, marker);
        if (idx == -1)
        {
            return value;
        }

        switch (version)
        {
            case 9:
            case 10:
                parts = DelimitedText.NullifyFrom(parts, idx + 1);
                break;
            default:
                parts = DelimitedText.NullifyFrom(parts, idx + 2);
                break;
        }

        return DelimitedText.JoinValues(parts);
    }

    public Version GetVersion()
    {
        try
        {
            if (string.IsNullOrEmpty(BasePrefix))
            {
                return new Version(0, 0, 0);
            }

            if (string.IsNullOrEmpty(Edition))
            {
                return Version.Parse(string.Format(TimestampForm.DecodeString("", 4), BasePrefix));
            }

            if (string.IsNullOrEmpty(Build))
            {
                return Version.Parse(string.Format(TimestampForm.DecodeString("", 4), BasePrefix, Edition, 0));
            }

            return Version.Parse(string.Format(TimestampForm.DecodeString("", 4), BasePrefix, Edition, Build));
        }
        catch
        {
            return new Version(0, 0, 0);
        }
    }

    [SpecialName]
    public bool IsVersionValid()
    {
        Version version = GetVersion();
        if (version == LegacyVersion)
        {
            return true;
        }
        return version >= MinimumVersion2;
    }

    [SpecialName]
    private bool IsLegacy()
    {
        return GetVersion() >= BetaVersion;
    }

    [SpecialName]
    public string GetDisplayName2()
    {
        if (IsVersionValid())
        {
            return TimestampForm.DecodeString("", 7);
        }
        return TimestampForm.DecodeString("", 7);
    }
}
