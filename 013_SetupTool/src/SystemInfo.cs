/*
 * Reports details about the host Windows system: a build-branch string from the local machine
 * registry, a display name derived from the OS version, a combined description text, and a
 * hardware string built from WMI baseboard records. GetRegistryValue runs only when
 * IsRegistryAvailable allows it, tries the 64-bit registry view before the 32-bit one, and caches
 * the first non-empty result in the static buildBranch field. GetOsDescription joins the runtime's
 * version string with the name that GetWindowsNameFromVersion maps from the current version. Most
 * methods catch exceptions and return a fallback value instead of throwing.
 */
using System;
using System.Management;
using Microsoft.Win32;

public static class SystemInfo
{
    /// <summary>
    /// Subkey path under HKEY_LOCAL_MACHINE from which the BuildBranch value is read.
    /// </summary>
    private static readonly string RegPathVersion = "SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion";
    private static readonly string RegPathEntryBuildBranch = "BuildBranch";
    /// <summary>
    /// Cache for GetRegistryValue; it stays null until a non-empty branch is found, so a failed
    /// lookup is retried on every later call.
    /// </summary>
    private static string buildBranch = null;
    /// <summary>
    /// Fallback text that GetOsDescription returns when reading the version throws.
    /// </summary>
    private static string strRoot = "Operating System Unknown";

    //--------------------------------------------------------------------------------
    // Registry availability checking
    //--------------------------------------------------------------------------------
    public static bool IsRegistryAvailable()
    {
        bool retVal = false;

        try
        {
            // Only a reported major version of 10 enables the registry lookup; any exception
            // leaves the result false.
            if (Environment.OSVersion.Version.Major == 10)
            {
                retVal = true;
            }
        }
        catch
        {
        }

        return retVal;
    }

    //--------------------------------------------------------------------------------
    // Registry value detection
    //--------------------------------------------------------------------------------
    private static string GetRegistryBuildBranch(RegistryView aRegistryView)
    {
        RegistryKey localMachineX64View = null;
        RegistryKey ntCurrentVersion = null;
        string tmpBuildBranch = null;

        // A 32-bit OS has no 64-bit view, so this returns null and the caller falls through to the
        // 32-bit view.
        if (!Environment.Is64BitOperatingSystem && aRegistryView == RegistryView.Registry64)
        {
            return tmpBuildBranch;
        }

        try
        {
            localMachineX64View = RegistryKey.OpenBaseKey(
                RegistryHive.LocalMachine,
                aRegistryView
            );

            if (localMachineX64View != null)
            {
                ntCurrentVersion = localMachineX64View.OpenSubKey(RegPathVersion);
                if (ntCurrentVersion != null)
                {
                    // A missing value gives null; a value that is not a string makes the cast
                    // throw, and the catch below turns that into null.
                    tmpBuildBranch = ((string)ntCurrentVersion.GetValue(RegPathEntryBuildBranch));
                    if (tmpBuildBranch != null)
                    {
                        tmpBuildBranch = tmpBuildBranch.Trim();
                    }
                }
            }
        }
        catch
        {
            tmpBuildBranch = null;
        }
        finally
        {
            // The subkey is closed whether the read succeeded or threw.
            if (ntCurrentVersion != null)
            {
                ntCurrentVersion.Close();
            }
        }

        return tmpBuildBranch;
    }

    public static string GetRegistryValue()
    {
        if (string.IsNullOrEmpty(buildBranch))
        {
            string retVal = "";

            if (IsRegistryAvailable())
            {
                retVal = GetRegistryBuildBranch(RegistryView.Registry64);

                // Both null and empty from the 64-bit view count as not found.
                if (string.IsNullOrEmpty(retVal))
                {
                    retVal = GetRegistryBuildBranch(RegistryView.Registry32);
                }

                if (!string.IsNullOrEmpty(retVal))
                {
                    buildBranch = retVal;
                }
            }
        }

        // Null when the registry is unavailable or neither view held a non-empty value, because an
        // empty result is never stored.
        return buildBranch;
    }

    public static string GetWindowsName()
    {
        return GetWindowsNameFromVersion(System.Environment.OSVersion.Version);
    }

    public static string GetWindowsNameFromVersion(Version aVersion)
    {
        string retVal = null;

        int buildNumberTailDigit = 0;

        if (aVersion == null)
        {
            return "Unknown OS";
        }

        // Version 10.0 is split by build, e.g. 10.0.22631 gives "Windows 11 (Unsupported)" and
        // 10.0.19045 gives "Windows 10".
        if ((aVersion.Major == 10) && (aVersion.Minor == 0))
        {
            if (aVersion.Build >= 22000)
            {
                return "Windows 11 (Unsupported)";
            }
            else if (aVersion.Build >= 21000)
            {
                return "Windows 11 (Unsupported)";    //  10.0.21000, Windows 11 pre-releases
            }
            else
            {
                return "Windows 10";
            }
        }

        // Every major-6 minor maps to the same base text; only the build suffix below can differ.
        if (aVersion.Major == 6)
        {
            retVal = "Unsupported OS";

            if (aVersion.Minor == 3)                   //  6.3,     Windows 8.1 or Windows Server 2012 R2
            {
                retVal = "Unsupported OS";
            }
            else if (aVersion.Minor == 2)              //  6.2,     Windows 8 or Windows Server 2012
            {
                retVal = "Unsupported OS";
            }
            else if (aVersion.Minor == 1)              //  6.1,     Windows 7 or Windows Server 2008 R2
            {
                retVal = "Unsupported OS";
            }
            else if (aVersion.Minor == 0)              //  6.0,     Windows Vista or Windows Server 2008
            {
                retVal = "Unsupported OS";
            }

            // Appends the last digit of the build number, e.g. 6.1.7601 gives 7601 % 10 = 1, so
            // "Unsupported OS.1", while 6.2.9200 gives 0 and nothing is appended.
            buildNumberTailDigit = aVersion.Build % 10;
            if (buildNumberTailDigit > 0)
            {
                retVal = retVal + "." + buildNumberTailDigit.ToString();
            }

            return retVal;
        }

        if ((aVersion.Major == 5) && (aVersion.Minor == 2))              //  5.2,     Windows XP Professional x64 Edition or Server 2003
        {
            return "Unsupported OS";
        }

        if ((aVersion.Major == 5) && (aVersion.Minor == 1))              //  5.1,     Windows XP
        {
            return "Unsupported OS";
        }

        if ((aVersion.Major == 5) && (aVersion.Minor == 0))              //  5.0,     Windows 2000
        {
            return "Unsupported OS";
        }

        // Any other version falls here, e.g. 4.0 gives "Unknown OS 4.0".
        return string.Format("Unknown OS {0}.{1}", aVersion.Major, aVersion.Minor);
    }

    public static string GetOsDescription()
    {
        string retVal = strRoot;
        string osName = "";

        try
        {
            retVal = Environment.OSVersion.VersionString;
            osName = GetWindowsName();

            // For a non-null version the name is never empty, so the result is normally the
            // version string followed by a CRLF-delimited "Name:" line.
            if (!string.IsNullOrEmpty(osName))
            {
                retVal = retVal + "\r\nName: " + osName + "\r\n";
            }
        }
        catch
        {
            // Any failure discards the partial text and returns the fixed fallback.
            retVal = strRoot;
        }

        return retVal;
    }

    public static string QueryHardwareInfo()
    {
        string retVal = "";
        ManagementObjectCollection theMOC = null;

        try
        {
            retVal = "";
            // Each baseboard record returned by WMI appends its serial number, or "Unknown",
            // followed by an optional suffix.
            ManagementObjectSearcher searcher = new ManagementObjectSearcher(new ObjectQuery("select * from Win32_BaseBoard"));
            theMOC = searcher.Get();

            // When no records come back, the method returns an empty string.
            if (theMOC.Count > 0)
            {
                using (ManagementObjectCollection.ManagementObjectEnumerator moe = theMOC.GetEnumerator())
                {
                    while (moe.MoveNext())
                    {
                        ManagementObject mo = (ManagementObject)moe.Current;
                        object obj = mo["SerialNumber"];
                        if (obj != null)
                        {
                            retVal += obj.ToString();
                        }
                        else
                        {
                            retVal += "Unknown";
                        }

                        // Suffix codes 1, 2 and 3 append "-1", "-2" and "-3", any other unsigned
                        // value appends "-0", and null adds nothing; if reading or casting it
                        // throws, the catch returns whatever text was built so far.
                        obj = mo["PROPERTY_NAME"];
                        if (obj != null)
                        {
                            uint typeCode = (uint)obj;
                            if (typeCode == 1)
                            {
                                retVal += "-1";
                            }
                            else if (typeCode == 2)
                            {
                                retVal += "-2";
                            }
                            else if (typeCode == 3)
                            {
                                retVal += "-3";
                            }
                            else
                            {
                                retVal += "-0";
                            }
                        }
                    }
                }
            }
        }
        catch
        {
        }

        // Several boards are concatenated with no separator, e.g. "A1-2" followed directly by
        // "Unknown".
        return retVal;
    }
}
