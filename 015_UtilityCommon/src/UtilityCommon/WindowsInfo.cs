/*
 * Builds a readable Windows version string and reports whether the machine is a workstation or a
 * server. GetWindowsVersion starts from the runtime's OS version text. When that text contains
 * 6.2.9200, it swaps in a version read through ntdll's RtlGetVersion, then appends the registry
 * ReleaseId as a build. The result is cached in a static field shared by all instances.
 * IsWorkstation and IsWindowsServer each run a WMI query over Win32_OperatingSystem and test
 * ProductType, and the exceptions they catch become false.
 */
using System;
using System.Management;
using System.Runtime.InteropServices;
using System.Security;

using Microsoft.Win32;

namespace UtilityCommon
{
    public class WindowsInfo
	{  
		[DllImport("ntdll.dll", SetLastError = true, CharSet = CharSet.Unicode)]
		[SecurityCritical]
		internal static extern int RtlGetVersion(ref OSVERSIONINFOEX versionInfo);

		/// <summary>
		/// Static, so the first computed string serves every WindowsInfo instance for the rest of
		/// the process.
		/// </summary>
		private	static string	 VersionString = null;
       
        public WindowsInfo() 
		{			  
		}

        public string GetWindowsVersion()
        {
            if (string.IsNullOrEmpty(VersionString))
            {
                string strOsVersion = Environment.OSVersion.VersionString;
                // Only reported text containing this value triggers the native query; any other
                // text is kept as the base string.
                bool isOsMinor3 = strOsVersion.Contains("6.2.9200");
                if (isOsMinor3)
				{						
                    string osVersionEx = GetWindowsVersionFromRtl();
                    // Rejects the null that GetWindowsVersionFromRtl returns when the call fails
                    // or throws.
                    if (!string.IsNullOrEmpty(osVersionEx) && osVersionEx.Length > 5)
					{
						strOsVersion = osVersionEx;							
                    }     
				}
				string build = GetWindows10Build();
                if (!string.IsNullOrEmpty(build))
                {
                    // Example: base "Windows 10.0.12345 (Windows 10)" with ReleaseId "1234"
                    // becomes "Windows 10.0.12345 (Windows 10), Build 1234".
                    strOsVersion = string.Format("{0}, Build {1}", strOsVersion, build);
                }				
                VersionString = strOsVersion;
            }
            return VersionString;
        }
		
		private static string GetWindowsVersionFromRtl() 
		{
            string windowsVersion = null;

            try {
                OSVERSIONINFOEX osVersionInfoEx = new OSVERSIONINFOEX();
                // The size field must be filled before the call so the native side knows which
                // structure layout it was given.
                osVersionInfoEx.OSVersionInfoSize = Marshal.SizeOf(typeof(OSVERSIONINFOEX));
                // A zero status means success; any other status leaves windowsVersion null.
                if (RtlGetVersion(ref osVersionInfoEx) == 0)
                {
                    // The suffix is added only for 10.0; for example 10.0.12345 yields "Windows
                    // 10.0.12345 (Windows 10)".
                    string win10Tag = (osVersionInfoEx.MajorVersion == 10 && osVersionInfoEx.MinorVersion == 0) ? " (Windows 10)" : "";
                    windowsVersion = string.Format("Windows {0}.{1}.{2}{3}", osVersionInfoEx.MajorVersion, osVersionInfoEx.MinorVersion, osVersionInfoEx.BuildNumber, win10Tag);
                }

            } catch {
            }

            return windowsVersion;
        }

        private static readonly string Windows10Build_Path = "SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion";
        private static readonly string Windows10Build_ValueName = "ReleaseId";

        public static string GetWindows10Build() 
		{
            string build = "";

            // Tries the 64-bit registry view first and reads the 32-bit view only when the first
            // read gives null or empty.
            build = GetWindows10Build(RegistryView.Registry64);
            if (string.IsNullOrEmpty(build)) 
			{
                build = GetWindows10Build(RegistryView.Registry32);
            }

            return build;
        }

        private static string GetWindows10Build(RegistryView RegView) 
		{
            string build = null;

            // A 32-bit OS has no 64-bit view, so this returns null and the caller falls back to
            // Registry32.
            if (!Environment.Is64BitOperatingSystem && RegView == RegistryView.Registry64) {
                return build;
            }

            RegistryKey baseKey = null;
            RegistryKey subKey = null;

            try {
                baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegView);
                if (baseKey != null) {
                    subKey = baseKey.OpenSubKey(Windows10Build_Path);
                    if (subKey != null) 
					{
                        // The "as" cast yields null when the value is missing or is not a string.
                        build = subKey.GetValue(Windows10Build_ValueName) as string;
                        if (build != null) 
							build = build.Trim();
                    }
                }
            } 
			catch 
			{
                // Any registry access error is reported the same way as a missing value.
                build = null;
            } 
			finally 
			{
                if (subKey != null) 
					subKey.Close();
            }

            return build;
        }

        public static bool IsWorkstation() 
		{
            try {
                ObjectQuery wql = new ObjectQuery("SELECT * FROM Win32_OperatingSystem");
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(wql);
                ManagementObjectCollection results = searcher.Get();

                if (results.Count > 0) 
				{	
					foreach (var result in results) 
					{							
                        // The uint cast below throws if the property is boxed as another type; the
                        // catch then turns that into false.
                        var pt = ((ManagementObject)result)["ProductType"];
						
						// Workstation	1
						// DomainController	2
						// Server	3
						
                        if (pt != null && (uint) pt == 1) 
						{
                            return true;
                        }
                    }
                }
            } catch {
            }

            return false;
        }

        public static bool IsWindowsServer() 
		{
            try {
                ObjectQuery wql = new ObjectQuery("SELECT * FROM Win32_OperatingSystem");
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(wql);
                ManagementObjectCollection results = searcher.Get();

                if (results.Count > 0) 
				{
					foreach (var result in results) 
					{
                        var pt = ((ManagementObject)result)["ProductType"];
						
						// Workstation	1
						// DomainController	2
						// Server	3
						
                        if (pt != null && (uint) pt == 3) 
						{
                            return true;
                        }
                    }
                }
            } catch {
            }
			
            return false;
        }

		#region Private

		#pragma warning disable 0649, 0169

		/// <summary>
		/// Sequential Unicode layout must match the native structure field for field; CSDVersion is
		/// marshalled as a 128-character inline buffer.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		internal struct OSVERSIONINFOEX
		{
			internal int OSVersionInfoSize;
			internal int MajorVersion;
			internal int MinorVersion;
			internal int BuildNumber;
			internal int PlatformId;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst=128)]
			internal string CSDVersion;
			internal ushort ServicePackMajor;
			internal ushort ServicePackMinor;
			internal short SuiteMask;
			internal byte ProductType;
			internal byte Reserved;
		}

		#pragma warning restore 0649, 0169
		
		#endregion
    }
}
