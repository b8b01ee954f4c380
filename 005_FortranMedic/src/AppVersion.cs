/*
 * Wraps a System.Version parsed from text, yielding null rather than throwing for empty, blank or
 * malformed input.
 */
using System;

public class AppVersion
{
    private Version version;

    [NonSerialized] internal string tag;

    public Version GetVersion()
    {
        return version;
    }

    private void SetVersion(Version value)
    {
        version = value;
    }

    public AppVersion(Version version)
    {
        SetVersion(version);
    }

    public static AppVersion Parse(string text)
    {
        try
        {
            if (String.IsNullOrEmpty(text))
            {
                return null;
            }

            text = text.Trim();

            // Trimming can leave whitespace-only input empty, and TryParse rejects strings without
            // two to four numeric components.
            if (String.IsNullOrEmpty(text) || !Version.TryParse(text, out Version parsed))
            {
                return null;
            }

            return new AppVersion(parsed);
        }
        catch
        {
            // ignored
        }

        return null;
    }

    public bool HasVersion()
    {
        if (GetVersion() == null)
        {
            return false;
        }

        return GetVersion().CompareTo(new Version(0, 0, 0)) > 0;
    }
}
