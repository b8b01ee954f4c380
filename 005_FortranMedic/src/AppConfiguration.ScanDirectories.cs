/*
 * Builds a ConfigEntry for each name from DefaultNames, storing the package path combined under
 * InstallPath and whether that directory exists, then adds each entry to Entries. Path failures
 * are recorded on the entry rather than stopping the scan. Helpers compare a two-element path pair
 * after normalizing dashes, and parse versions with a zero fallback.
 */
using EosMechanic.Properties;
using System;
using System.Collections;
using System.IO;

public partial class AppConfiguration : ReportBase
{
    private void ScanDirectories()
    {
        // When the version check fails, nothing is scanned and Entries stays unchanged.
        if (!IsVersionValid())
        {
            return;
        }
        foreach (string file in CopyNames(InstallPath))
        {
            if (string.IsNullOrEmpty(file))
            {
                continue;
            }
            ConfigEntry entry = new ConfigEntry();
            try
            {
                string path = Path.Combine(InstallPath, file, Resources.PackageFileName);
                entry.Key = path;
                entry.IsEnabled = Directory.Exists(path);
            }
            catch (Exception ex)
            {
                // The entry keeps no Key here, but it is still added below with the exception
                // message as its Value.
                entry.Value = ex.Message;
            }
            Entries.Add(entry);
        }
    }

    private static ArrayList CopyNames(string path)
    {
        return new ArrayList(DefaultNames);
    }

    private static string MatchPathPair(string[] source)
    {
        string version = null, release = null;
        // Only a pair of exactly two elements can match; anything else yields null.
        if (StringArrayUtils.IsEmptyArray(source) || source.Length != 2)
        {
            return null;
        }
        version = NormalizePath2(source[0]);
        release = NormalizePath2(source[1]);
        // The normalized first element is returned only when both match ignoring case.
        if (string.Compare(strA: version, strB: release, ignoreCase: true) != 0)
        {
            return null;
        }
        return version;
    }

    private static string NormalizePath2(string version)
    {
        if (version == null)
        {
            return version;
        }

        if (version.Contains(Resources.VersionDash))
        {
            version = version.Replace(Resources.VersionDash, Resources.ReleaseSeparator);
        }

        return version;
    }
    private static Version ParseVersion(string version)
    {
        if (Version.TryParse(version, out Version actual))
        {
            return actual;
        }
        else
        {
            // A null or unparsable string yields 0.0.0.
            return new Version(0, 0, 0);
        }
    }
}
