/*
 * Resolves special folder paths through Environment.GetFolderPath, or through shell32's
 * SHGetSpecialFolderPath for the few CSIDL values the class maps itself. Remapping is active when
 * an original user name is set and differs from the current one, the OS major version is at least
 * 6, and IsElevated is set. While it is active, paths of per-user folders have the current user's
 * name segment swapped for the original user's. Error holds a code for the most recent lookup, and
 * the x64 Program Files path is computed once and cached. The root-folder checks compare a path
 * against the resolved path of every known folder.
 */
using System;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace UtilityCommon {
    /// <summary>
    /// Get path of special folders (including that of current user).
    /// Replacement for System.Environment.GetFolderPath for Vista/Win7.
    /// </summary>
    public class SpecialFolders {
        /// <summary>
        /// User-level folder 
        /// </summary>
        public enum SpecialFolder {
            /// <summary>
            /// Values without a CSIDL constant are cast straight to Environment.SpecialFolder in
            /// the fallback branch of GetFolderPath, so each must equal the framework enum's number
            /// for the same folder.
            /// </summary>
            ApplicationData = 0x001a,
            CommonApplicationData = 0x0023,
            LocalApplicationData = 0x001c,
            Cookies = 0x0021,
            Desktop = 0x0000,
            Favorites = 0x0006,
            History = 0x0022,
            InternetCache = 0x0020,
            Programs = 0x0002,
            MyComputer = 0x0011,
            MyMusic = 0x000d,
            MyPictures = 0x0027,
            Recent = 0x0008,
            SendTo = 0x0009,
            StartMenu = 0x000b,
            Startup = 0x0007,
            System = 0x0025,
            Templates = 0x0015,
            DesktopDirectory = 0x0010,
            Personal = 0x0005,
            /// <summary>
            /// Shares the value 5 with Personal, so the two names cannot be told apart at run time;
            /// Personal's case in IsRemapable covers both.
            /// </summary>
            MyDocuments = 0x0005,
            ProgramFiles = 0x0026,
            CommonProgramFiles = 0x002b,
            /// <summary>
            /// The members built from the constants below are the ones GetFolderPath routes to the
            /// shell call instead of the framework.
            /// </summary>
            CommonStartMenu = CSIDL_COMMON_STARTMENU,
            CommonPrograms = CSIDL_COMMON_PROGRAMS,
            /// <summary>
            /// Same value as CommonPrograms, so it resolves identically.
            /// </summary>
            CommonStartMenuPrograms = CSIDL_COMMON_PROGRAMS,
            CommonDesktopDirectory = CSIDL_COMMON_DESKTOPDIRECTORY,
            CommonDocuments = CSIDL_COMMON_DOCUMENTS,
            ProgramFilesx86 = CSIDL_PROGRAM_FILESX86,
            /// <summary>
            /// In Vista, same as SpecialFolder.System
            /// </summary>
            Windows = CSIDL_WINDOWS,
            UserProfile = CSIDL_PROFILE
        }

        /// <summary>
        /// Note: this extended list contains folders that
        ///       ARE NOT remapped
        /// </summary>
        const int CSIDL_COMMON_STARTMENU = 0x16;
        const int CSIDL_COMMON_PROGRAMS = 0x17;
        const int CSIDL_COMMON_DESKTOPDIRECTORY = 0x19;
        /// <summary>
        /// Written in decimal; 36 is 0x24.
        /// </summary>
        const int CSIDL_WINDOWS = 36;
        const int CSIDL_PROFILE = 0x28;
        const int CSIDL_PROGRAM_FILESX86 = 0x2a;
        const int CSIDL_COMMON_DOCUMENTS = 0x2e;

        /// <summary>
        /// SetLastError lets GetFolderPath read the Win32 error code after a false return.
        /// </summary>
        [DllImport("shell32.dll", SetLastError = true)]
        static extern bool
        SHGetSpecialFolderPath(IntPtr hwndOwner, [Out] StringBuilder lpszPath,
                               int nFolder, bool fCreate);

        /// <summary>
        /// Null means not yet computed; an empty result is cached as well, because only null
        /// triggers a new lookup.
        /// </summary>
        private static string _ProgramFilesx64 = null;

        public static string ProgramFilesx64 {
            get {
                if(_ProgramFilesx64 == null)
                    _ProgramFilesx64 = GetProgramFilesX64Dir();

                return _ProgramFilesx64;
            }
        }

        /// <summary>
        /// Obtain the base of Program Files X64 directory
        /// NOT C:\Program Files (X86), but C:\Program Files
        /// </summary>
        public static string GetProgramFilesX64Dir() {
            try {
                // On a 32-bit OS there is only one Program Files folder, so the ordinary lookup is
                // returned.
                if(!Environment.Is64BitOperatingSystem) {
                    return SpecialFolders.GetFolderPath(
                           SpecialFolders.SpecialFolder.ProgramFiles);
                }

                // on a 64-bit op-sys, choose this value except when the process
                // itself is an x86 process
                RegistryKey local = Registry.LocalMachine;
                RegistryKey reg = null;

                try {
                    string regpath =
                        @"SOFTWARE\Microsoft\Windows\CurrentVersion";
                    string regkey = "ProgramW6432Dir";

                    // If the key or value is missing, reg or s is null; the resulting exception is
                    // swallowed and the code falls through to the string fallback.
                    reg = local.OpenSubKey(regpath);
                    string s = (string)reg.GetValue(regkey);

                    if(!string.IsNullOrEmpty(s)) {
                        return s;
                    }
                } catch { } finally {
                    // The key is closed on every path out of the try, including an early return.
                    if(reg != null) reg.Close();
                }

                //  apparently we are running in a 32-bit process on a 
                //  64-bit machine. What's the X86 directory? 

                string root =
                    SpecialFolders.GetFolderPath(
                    SpecialFolders.SpecialFolder.ProgramFiles);
                // The fallback strips the suffix, e.g. "C:\Program Files (x86)" becomes
                // "C:\Program Files"; Contains and Replace are case-sensitive, so "(X86)" would be
                // left in place.
                string trim = " (x86)";

                if(!string.IsNullOrEmpty(root)) {
                    if(root.Contains(trim)) {
                        return root.Replace(trim, "");
                    }
                    return root;
                }
            } catch { }

            // Reached when anything throws or the Program Files lookup comes back empty.
            return "";
        }

        /// <summary>
        /// If the GetFolderPath fails (returns an empty string), 
        /// we will provide an error code in this static field. 
        /// </summary>
        public static int Error { get; private set; }

        /// <summary>
        /// Sets Error to 0 on success, to the last Win32 error when the shell call returns false,
        /// to 2 when that failed call leaves a string with invalid path characters (which is then
        /// cleared), and to 1 on any exception.
        /// </summary>
        private static string GetFolderPath(int FolderID) {
            try {
                SpecialFolders.Error = 0;

                // The buffer holds 260 characters.
                StringBuilder str = new StringBuilder(260);

                // for some reason this call seems to return false
                // but will derive what appears to be a valid string.

                if(!SHGetSpecialFolderPath(IntPtr.Zero, str, FolderID, CreateIfMissing)) {
                    SpecialFolders.Error = Marshal.GetLastWin32Error();

                    // A false return does not discard the buffer: a string without invalid path
                    // characters is still returned, while Error keeps the Win32 code.
                    if(str != null) {
                        string f = str.ToString();
                        if(!string.IsNullOrEmpty(f)) {
                            char[] chs = System.IO.Path.GetInvalidPathChars();
                            if(f.IndexOfAny(chs) >= 0) {
                                str.Clear();
                                SpecialFolders.Error = 2;
                            }
                        }
                    }
                }

                return str.ToString();
            } catch { }

            SpecialFolders.Error = 1;
            return "";
        }

        /// <summary>
        /// Passed to the shell call as its create flag, so it affects only folders resolved through
        /// SHGetSpecialFolderPath, not those resolved by the framework.
        /// </summary>
        public static bool CreateIfMissing = false;

        /// <summary>
        /// Returns SpecialFolders based on the .NET API Environment.GetFolderPath,
        /// because this is *supposed* to be handled by the .NET version.
        /// </summary>
        public static string GetFolderPath(Environment.SpecialFolder folder) {
            SpecialFolders.Error = 0;

            string result = Environment.GetFolderPath(folder);

            // Casting the framework enum to SpecialFolder works for the remap check because the
            // numbers are shared.
            if(IsRemappingActive && IsRemapable((SpecialFolder)folder)) {
                result = RemapPath(result);
            }

            return result;
        }

        public static string GetFolderPath(SpecialFolders.SpecialFolder folder) {
            SpecialFolders.Error = 0;
            string r = "";

            // The CSIDL-only folders go to the shell call; CommonDocuments tries the framework
            // first and falls back to the shell only if that throws; every other member is cast to
            // the framework enum.
            if(folder == SpecialFolder.CommonStartMenu)
                r = GetFolderPath(CSIDL_COMMON_STARTMENU);
            else if(folder == SpecialFolder.CommonPrograms)
                r = GetFolderPath(CSIDL_COMMON_PROGRAMS);
            else if(folder == SpecialFolder.CommonDesktopDirectory)
                r = GetFolderPath(CSIDL_COMMON_DESKTOPDIRECTORY);
            else if(folder == SpecialFolder.ProgramFilesx86)
                r = GetFolderPath(CSIDL_PROGRAM_FILESX86);
            else if(folder == SpecialFolder.CommonDocuments) {
                try {
                    r = Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments);
                } catch {
                    r = GetFolderPath(CSIDL_COMMON_DOCUMENTS);
                }
            } else if(folder == SpecialFolder.Windows) /* windows == system in Vista */
                r = GetFolderPath(CSIDL_WINDOWS);
            else
                r = Environment.GetFolderPath((Environment.SpecialFolder)folder);

            // Remapping runs after resolution, so it applies on every route, including the
            // shell-call ones.
            if(IsRemappingActive && IsRemapable(folder)) {
                r = RemapPath(r);
            }

            return r;
        }

        #region show/debug              
        /// <summary>
        /// Mostly for debugging 
        /// </summary>
        public static string[] ShowValues() {
            // Produces entries such as "26   ApplicationData", one per enum value, pairing the
            // arrays by index.
            string[] names = Enum.GetNames(typeof(SpecialFolder));
            Array nums = Enum.GetValues(typeof(SpecialFolder));
            string[] strs = new string[names.Length];

            for(int i = 0; i < names.Length; i++) {
                int num = (int)nums.GetValue(i);
                strs[i] = num + "   " + names.GetValue(i);
            }

            return strs;
        }

        public static string[] GetAllFolderPaths() {
            string[] names = Enum.GetNames(typeof(SpecialFolder));
            Array nums = Enum.GetValues(typeof(SpecialFolder));
            string[] r = new string[nums.Length];

            for(int i = 0; i < names.Length; i++) {
                SpecialFolder num = (SpecialFolder)nums.GetValue(i);
                string p = "";
                // A failing lookup becomes an entry of the form "Name = < message >" instead of
                // aborting the list.
                try { p = GetFolderPath(num); } catch(Exception ex) { p = "< " + ex.Message + " >"; }
                r[i] = names[i] + " = " + p;
            }

            return r;
        }
        #endregion

        /// <summary>
        /// Appends a backslash unless one is present, so "C:\Users" and "C:\Users\" compare equal;
        /// null and empty strings come back unchanged.
        /// </summary>
        private static string AutoSlash(string s) {
            string slash = new String('\\', 1);
            if(!string.IsNullOrEmpty(s)) {
                if(!s.EndsWith(slash)) {
                    s += slash;
                }
            }
            return s;
        }

        /// <summary>
        /// Check if a path root is a special folder or not.
        /// </summary>
        public static bool IsSpecialRootFolder(string UserFolder) {
            // Compares case-insensitively against each enum member's resolved path, remapped when
            // remapping is active; a folder that resolves to an empty string never matches
            // non-empty input.
            try {
                if(!string.IsNullOrEmpty(UserFolder)) {
                    UserFolder = AutoSlash(UserFolder);

                    Array nums = Enum.GetValues(typeof(SpecialFolder));
                    if(nums != null && nums.Length > 0) {
                        for(int i = 0; i < nums.Length; i++) {
                            try {
                                string sf = GetFolderPath((SpecialFolder)nums.GetValue(i));
                                sf = AutoSlash(sf);
                                if(string.Compare(UserFolder, sf, true) == 0) {
                                    return true;
                                }
                            } catch { }
                        }
                    }
                }
            } catch { }

            return false;
        }

        /// <summary>
        /// Check if a path root is a CSIDL or CLR special folder.
        /// </summary>
        public static bool IsRootFolder(string UserFolder) {
            try {
                if(!string.IsNullOrEmpty(UserFolder)) {
                    UserFolder = AutoSlash(UserFolder);

                    Array nums = Enum.GetValues(typeof(SpecialFolder));
                    if(nums != null && nums.Length > 0) {
                        for(int i = 0; i < nums.Length; i++) {
                            try {
                                string sf = GetFolderPath((SpecialFolder)nums.GetValue(i));
                                sf = AutoSlash(sf);
                                if(string.Compare(UserFolder, sf, true) == 0) {
                                    return true;
                                }
                            } catch { }
                        }
                    }

                    // After the class's own enum, IsRootFolder also checks every framework folder
                    // without remapping, so it accepts a superset of what IsSpecialRootFolder
                    // accepts.
                    nums = Enum.GetValues(typeof(Environment.SpecialFolder));
                    if(nums != null && nums.Length > 0) {
                        for(int i = 0; i < nums.Length; i++) {
                            try {
                                string sf = Environment.GetFolderPath((Environment.SpecialFolder)nums.GetValue(i));
                                sf = AutoSlash(sf);
                                if(string.Compare(UserFolder, sf, true) == 0) {
                                    return true;
                                }
                            } catch { }
                        }
                    }
                }
            } catch { }

            return false;
        }

        /// <summary>
        /// Check if the last directory name is a drive specification
        /// </summary>
        public static bool IsDrive(string FolderName) {
            // Trims whitespace, then trailing slashes, then trailing colons; "C:\" becomes "C" and
            // returns true. Because slashes are trimmed before colons, "C\:" becomes "C\" and
            // returns false. Any single remaining character counts as a drive.
            if(!string.IsNullOrEmpty(FolderName)) {
                FolderName = FolderName.Trim();
                FolderName = FolderName.TrimEnd('\\', '/');
                FolderName = FolderName.TrimEnd(':');
                if(FolderName.Length == 1) {
                    return true;
                }
            }

            return false;
        }

        public static bool IsVista() {
            // Any major version of 6 or above counts, so later Windows versions also return true.
            if(Environment.OSVersion.Version.Major >= 6) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Give the system the user name of the original user.
        /// </summary>
        public static string OriginalUser {
            get { return original; }
            // Stored in lower case; null or empty becomes "", which turns remapping off.
            set {
                if(string.IsNullOrEmpty(value)) {
                    original = "";
                } else {
                    original = value.ToLower();
                }
            }
        }

        /// <summary>
        /// User name of the current user.
        /// </summary>
        public static string CurrentUser {
            get { return Environment.UserName.ToLower(); }
        }

        /// <summary>
        /// Set by callers; nothing in this class detects elevation.
        /// </summary>
        public static bool IsElevated = false;

        private static string original = "";

        public static bool IsRemappingActive {
            get {
                // All four conditions must hold; the user-name comparison ignores case.
                if(!string.IsNullOrEmpty(OriginalUser) &&
                    string.Compare(OriginalUser, CurrentUser, true) != 0 &&
                    SpecialFolders.IsVista() && SpecialFolders.IsElevated) {
                    return true;
                }

                return false;
            }
        }

        public static bool IsRemapable(SpecialFolder folder) {
            // Only per-user folders are remapped; common, system and program folders fall through
            // to false.
            switch(folder) {
                case SpecialFolder.Desktop:
                case SpecialFolder.Programs:
                case SpecialFolder.Personal:
                case SpecialFolder.Favorites:
                case SpecialFolder.Startup:
                case SpecialFolder.Recent:
                case SpecialFolder.SendTo:
                case SpecialFolder.StartMenu:
                case SpecialFolder.MyMusic:
                case SpecialFolder.DesktopDirectory:
                case SpecialFolder.MyComputer:
                case SpecialFolder.Templates:
                case SpecialFolder.ApplicationData:
                case SpecialFolder.LocalApplicationData:
                case SpecialFolder.InternetCache:
                case SpecialFolder.Cookies:
                case SpecialFolder.History:
                case SpecialFolder.MyPictures:
                    return true;
            }
            return false;
        }

        private static string RemapPath(string input) {
            try {
                if(string.IsNullOrEmpty(input)) {
                    return input;
                }

                // The matched result is returned in lower case, while unmatched input comes back
                // with its casing untouched.
                string path = input.ToLower();

                string QueryText = @"\" + OriginalUser + "\\";
                string ReplaceText = @"\" + CurrentUser + "\\";
                if(path.Contains(ReplaceText)) {
                    path = path.Replace(ReplaceText, QueryText);
                    return path;
                }

                // The second pattern catches profile folders whose name has a dotted suffix after
                // the user name, such as "\admin.domain".
                QueryText = @"\" + OriginalUser + ".";
                ReplaceText = @"\" + CurrentUser + ".";
                if(path.Contains(ReplaceText)) {
                    path = path.Replace(ReplaceText, QueryText);
                    return path;
                }
                return input;
            } catch {
                return input;
            }
        }
    }
}
