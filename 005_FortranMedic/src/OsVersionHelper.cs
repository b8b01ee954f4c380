/*
 * Works out which Windows version is running by combining Environment.OSVersion, the native
 * RtlGetVersion export from ntdll, values read under HKEY_LOCAL_MACHINE, and a WMI query.
 * GetCachedVersion and GetVersionString start from Environment.OSVersion and use the RtlGetVersion
 * result only when the reported version string contains a decoded marker text. Release checks go
 * through GetRegistryProductName, which tries the 64-bit registry view before the 32-bit one.
 * Results are kept in static fields after the first successful lookup, so later calls read the
 * cached value. Most lookups catch exceptions and fall back to false, null or a default text.
 */
using System;
using System.Management;
using System.Runtime.InteropServices;
using System.Security;
using Microsoft.Win32;

/* OsVersionHelper contains the methods and static attributes used to find out the running Windows version
 *  Information is cached in static attributes once computed
 */
public static class OsVersionHelper
{

    #region Public members
    /// <summary>
    /// Indicates whether the running OS reports major version 10
    /// </summary>
    /// <returns>true if major version is 10, false otherwise</returns>
    public static bool IsWindows10OrLater()
    {
        // The result stays false if reading Environment.OSVersion throws, and the test is for a
        // major of exactly 10, so any other major value gives false.
        bool result = false;
        try
        {
            if (Environment.OSVersion.Version.Major == 10)
            {
                result = true;
            }
        }
        catch
        {
        }
        return result;
    }

    /// <summary>
    /// Indicates whether the running Windows 10 has a release id of 1803 or later
    /// </summary>
    /// <returns>true if release is 1803 or later, false otherwise</returns>
    public static bool IsBuild1803OrLater()
    {
        try
        {
            // Systems whose major version is not 10 return false without touching the registry.
            if (!IsWindows10OrLater())
            {
                return false;
            }
            // A null or empty value means neither registry view held the release, and that counts
            // as not 1803 or later.
            string release = GetRegistryProductName();
            if (string.IsNullOrEmpty(release))
            {
                return false;
            }
            // The registry text must be a plain integer: "1809" parses to 1809 and gives true,
            // while "1709" gives false. A non-numeric value makes int.Parse throw, and the catch
            // below turns that into false.
            return int.Parse(release) >= 1803;
        }
        catch
        {
        }
        return false;
    }

    /// <summary>
    /// Return the version of the OS currently running
    /// </summary>
    /// <returns>Version of th OS</returns>
    public static Version GetCachedVersion()
    {
        // Once set, _osVersion is never null again, so the first call fixes the value for the rest
        // of the process.
        if (_osVersion == null)
        {
            Version version = Environment.OSVersion.Version;
            // RtlGetVersion is called only when the Environment string contains the decoded
            // marker, and a failed native call keeps the Environment version.
            if (Environment.OSVersion.VersionString.Contains(TimestampForm.DecodeString("", 11)))
            {
                Version rtlVersion = getVersionFromRtlGetVersion();
                if (rtlVersion != null)
                {
                    version = rtlVersion;
                }
            }
            _osVersion = version;
        }
        return _osVersion;
    }

    private static Version getVersionFromRtlGetVersion()
    {
        Version version = null;
        try
        {
            OsVersionInfoEx osVersionInfo = new OsVersionInfoEx();
            // RtlGetVersion reads this size field to tell which structure layout it was handed, so
            // it must be set before the call.
            osVersionInfo.OsVersionInfoSize = Marshal.SizeOf(typeof(OsVersionInfoEx));
            // A zero return is NTSTATUS success. Any other status leaves version null so the
            // caller keeps its own fallback. The revision part is always 0.
            if (RtlGetVersion(ref osVersionInfo) == 0)
            {
                version = new Version(osVersionInfo.MajorVersion, osVersionInfo.MinorVersion, osVersionInfo.BuildNumber, 0);
            }
        }
        catch
        {
        }
        return version;
    }

    /// <summary>
    /// Return the version (full string format) of the running OS
    /// </summary>
    /// <returns>version string</returns>
    public static string GetVersionString()
    {
        // An empty string counts as not cached, so an empty result would be recomputed on every
        // call.
        if (string.IsNullOrEmpty(_osVersionString))
        {
            string versionString = Environment.OSVersion.VersionString;
            if (versionString.Contains(TimestampForm.DecodeString("", 4)))
            {
                string rtlVersionString = getVersionAsStringFromRtlGetVersion();
                // An empty or short RTL string is rejected, and the Environment string is kept.
                if (!string.IsNullOrEmpty(rtlVersionString) && rtlVersionString.Length > 5)
                {
                    versionString = rtlVersionString;
                }
            }
            _osVersionString = versionString;
        }
        return _osVersionString;
    }

    /// <summary>
    /// Get the more complete OS version string correctly formated
    /// </summary>
    /// <returns>OS version string</returns>
    private static string getVersionAsStringFromRtlGetVersion()
    {
        string both = null;

        try
        {
            OsVersionInfoEx osVersionInfo = new OsVersionInfoEx();
            osVersionInfo.OsVersionInfoSize = Marshal.SizeOf(typeof(OsVersionInfoEx));

            String osCaption = "";
            String osRelease = "";

            if (RtlGetVersion(ref osVersionInfo) == 0)
            {
                if (osVersionInfo.MajorVersion == 10 && osVersionInfo.MinorVersion == 0)
                {
                    osCaption = "Microsoft Windows 10";
                }

                osRelease = GetRegistryProductName();
                if (!string.IsNullOrEmpty(osRelease))
                {
                    osRelease = String.Format("Service Pack {0}", osRelease);
                }
                both = String.Format("{0}.{1}.{2} {3} {4}", osVersionInfo.MajorVersion, osVersionInfo.MinorVersion, osVersionInfo.BuildNumber, osCaption, osRelease);
            }
        }
        catch
        {
        }

        return both;
    }

    /// <summary>
    /// Fetch the Windows release value from the registry, looking first in the 64 bit view then in the 32 bit view.
    /// The value is only searched on Windows 10 and cached once found.
    /// </summary>
    /// <returns>release value or null</returns>
    public static string GetRegistryProductName()
    {
        // Only non-empty results are stored. A failed lookup on Windows 10 is therefore retried on
        // every call, and a system whose major version is not 10 keeps getting null.
        if (string.IsNullOrEmpty(_registryProductName))
        {
            String release = "";
            if (IsWindows10OrLater())
            {
                // The 64-bit view is tried first. On a 32-bit OS, queryRegistryForUBR returns null
                // for it at once, so the 32-bit view supplies the value.
                release = queryRegistryForUBR(RegistryView.Registry64);
                if (string.IsNullOrEmpty(release))
                {
                    release = queryRegistryForUBR(RegistryView.Registry32);
                }
                if (!string.IsNullOrEmpty(release))
                {
                    _registryProductName = release;
                }
            }
        }
        return _registryProductName;
    }

    /// <summary>
    /// Read the release value from the registry
    /// </summary>
    /// <param name="registryView">This parameter decides the bitness such as Registry64 is 64bit</param>
    /// <returns>The release value from Registry bit-aware</returns>
    private static string queryRegistryForUBR(RegistryView registryView)
    {
        string val = null;
        // A 32-bit OS has no 64-bit registry view, so a request for it returns null without
        // opening anything.
        if (!Environment.Is64BitOperatingSystem && registryView == RegistryView.Registry64)
        {
            return val;
        }
        RegistryKey rk = null;
        RegistryKey localMachineX64View = null;
        try
        {
            localMachineX64View = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, registryView);
            if (localMachineX64View != null)
            {
                // The subkey path and both value names are decoded strings that are set when the
                // type is initialized.
                rk = localMachineX64View.OpenSubKey(RuntimeInformationKeyLocation);
                if (rk != null)
                {
                    // The cast throws if the stored value is not a string. The catch then returns
                    // null without trying the fallback value name.
                    val = (string)rk.GetValue(UexRegKeyValuePath);
                    if (val != null)
                    {
                        val = val.Trim();
                    }
                    // The fallback value is read only when the first value is missing, or is empty
                    // after Trim.
                    if (string.IsNullOrEmpty(val))
                    {
                        val = (string)rk.GetValue(FallbackRegKeyValuePath);
                        if (val != null)
                        {
                            val = val.Trim();
                        }
                    }
                }
            }
        }
        catch
        {
            // Any failure yields null, which lets GetRegistryProductName move on to the other
            // registry view.
            val = null;
        }
        finally
        {
            if (rk != null)
                rk.Close();
        }
        return val;
    }

    /// <summary>
    /// Return a readable name for the version reported by the Environment class
    /// </summary>
    /// <returns>OS version name</returns>
    public static string GetOsVersionDescription()
    {
        return DescribeVersion(Environment.OSVersion.Version);
    }

    /// <summary>
    /// Return a readable name for the given Windows version
    /// </summary>
    /// <param name="version">Windows version</param>
    /// <returns>OS version name</returns>
    public static string DescribeVersion(Version version)
    {
        // A null version returns a fixed decoded text instead of throwing.
        if (version == null)
        {
            return TimestampForm.DecodeString("", 4);
        }

        // For 10.0, the text depends on the build number in three bands: 22000 and above, 21000 to
        // 21999, and anything lower.
        if (version.Major == 10 && version.Minor == 0)
        {
            if (version.Build >= 22000)
            {
                return TimestampForm.DecodeString("", 4);
            }
            if (version.Build >= 21000)
            {
                return TimestampForm.DecodeString("", 4);
            }
            return TimestampForm.DecodeString("", 4);
        }

        // For major 6, the base name depends on minor 3, 2, 1 or 0. Any other minor keeps the
        // default from the first assignment.
        if (version.Major == 6)
        {
            string name = TimestampForm.DecodeString("", 4);
            if (version.Minor == 3)
            {
                name = TimestampForm.DecodeString("", 4);
            }
            else if (version.Minor == 2)
            {
                name = TimestampForm.DecodeString("", 4);
            }
            else if (version.Minor == 1)
            {
                name = TimestampForm.DecodeString("", 4);
            }
            else if (version.Minor == 0)
            {
                name = TimestampForm.DecodeString("", 4);
            }

            // When the last decimal digit of the build is non-zero, it is appended after a decoded
            // separator. Build 7601 gives 1 and appends "1", while build 9600 gives 0 and appends
            // nothing.
            int servicePack = version.Build % 10;
            if (servicePack > 0)
            {
                name = name + TimestampForm.DecodeString("", 4) + servicePack.ToString();
            }
            return name;
        }

        // Major 5 with a minor outside 0 to 2 falls through to the generic format below.
        if (version.Major == 5)
        {
            if (version.Minor == 2)
            {
                return TimestampForm.DecodeString("", 4);
            }
            if (version.Minor == 1)
            {
                return TimestampForm.DecodeString("", 4);
            }
            if (version.Minor == 0)
            {
                return TimestampForm.DecodeString("", 4);
            }
        }

        // Every version not matched above goes through a decoded format string, with major and
        // minor as its two arguments.
        return string.Format(TimestampForm.DecodeString("", 4), version.Major, version.Minor);
    }

    /// <summary>
    /// Return the Environment version string completed with the readable OS version name
    /// </summary>
    /// <returns>version details</returns>
    public static string GetVersionDetails()
    {
        // DefaultVersionDetails is returned if reading the version string or building the
        // description throws.
        string details = DefaultVersionDetails;
        try
        {
            details = Environment.OSVersion.VersionString;
            string description = GetOsVersionDescription();
            if (!string.IsNullOrEmpty(description))
            {
                // The description is placed between two decoded texts after the Environment
                // version string.
                details = details + TimestampForm.DecodeString("", 4) + description + TimestampForm.DecodeString("", 4);
            }
        }
        catch
        {
            details = DefaultVersionDetails;
        }
        return details;
    }

    /// <summary>
    /// Query the operating system information through WMI
    /// </summary>
    /// <returns>operating system information or empty string</returns>
    public static string QueryOperatingSystemInfo()
    {
        string osInfo = "";

        try
        {
            osInfo = "";
            // The query text and the property names are decoded at call time. Each returned
            // management object appends its own text, with no separator between objects.
            ManagementObjectSearcher moSearcher = new ManagementObjectSearcher(new ObjectQuery(TimestampForm.DecodeString("", 18)));
            ManagementObjectCollection results = moSearcher.Get();

            if (results.Count > 0)
            {
                foreach (ManagementObject wmi_OS in results)
                {
                    // A null property appends a decoded placeholder, so each object contributes
                    // something at this step.
                    object property = wmi_OS[TimestampForm.DecodeString("", 18)];
                    if (property != null)
                    {
                        osInfo += property.ToString();
                    }
                    else
                    {
                        osInfo += TimestampForm.DecodeString("", 18);
                    }

                    property = wmi_OS[TimestampForm.DecodeString("", 18)];
                    if (property != null)
                    {
                        // The unboxing cast requires the property to be a uint. Any other type
                        // throws, and the catch returns whatever text had been appended by then.
                        // ProductType values 1, 2 and 3 each append their own decoded label, and
                        // any other value appends a fourth.
                        uint productType = (uint)property;
                        if (productType == 1u)
                        {
                            osInfo += TimestampForm.DecodeString("", 18);
                        }
                        else if (productType == 2u)
                        {
                            osInfo += TimestampForm.DecodeString("", 18);
                        }
                        else if (productType == 3u)
                        {
                            osInfo += TimestampForm.DecodeString("", 18);
                        }
                        else
                        {
                            osInfo += TimestampForm.DecodeString("", 18);
                        }
                    }
                }
            }
        }
        catch
        {
        }

        return osInfo;
    }

    /// <summary>
    /// The result is only the WMI text from QueryOperatingSystemInfo, and the attribute makes the
    /// compiler warn every caller.
    /// </summary>
    [Obsolete("This method may return an incorrect Windows version number")]
    public static string GetWindowsVersionInfo()
    {
        GetVersionDetails();
        return QueryOperatingSystemInfo();
    }
    #endregion


    #region Private members

    /// <summary>
    /// Object for Windows platform object
    /// </summary>
    private static Version _osVersion = null;

    /// <summary>
    /// Windows version string
    /// </summary>
    private static string _osVersionString = null;

    /// <summary>
    /// These static readonly strings are decoded once, when the type is initialized, and are then
    /// shared by every registry lookup.
    /// </summary>
    private static readonly string RuntimeInformationKeyLocation = TimestampForm.DecodeString("", 13);

    private static readonly string UexRegKeyValuePath = TimestampForm.DecodeString("", 13);

    private static readonly string FallbackRegKeyValuePath = TimestampForm.DecodeString("", 13);

    /// <summary>
    /// Release value read from the registry
    /// </summary>
    private static string _registryProductName = null;

    private static readonly string DefaultVersionDetails = TimestampForm.DecodeString("", 13);

    /// <summary>
    /// ntdll export used by both RTL helpers, which pass the structure by ref so it is marshaled in
    /// with the size set and back out filled.
    /// </summary>
    [SecurityCritical]
    [DllImport("ntdll.dll", CharSet = CharSet.Unicode, SetLastError = true)]
    internal static extern int RtlGetVersion(ref OsVersionInfoEx osVersionInfo);

    /// <summary>
    /// Fields are laid out in declaration order and must follow the native structure that
    /// RtlGetVersion fills. CsdVersion is a fixed buffer of 128 characters.
    /// </summary>
    internal struct OsVersionInfoEx
    {
        internal int OsVersionInfoSize;
        internal int MajorVersion;
        internal int MinorVersion;
        internal int BuildNumber;
        internal int PlatformId;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        internal string CsdVersion;
        internal ushort ServicePackMajor;
        internal ushort ServicePackMinor;
        internal short SuiteMask;
        internal byte ProductType;
        internal byte Reserved;
    }

    #endregion

}
