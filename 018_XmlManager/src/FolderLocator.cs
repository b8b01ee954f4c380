/*
 * Resolves Windows folder locations for the program, mostly through Environment.GetFolderPath and,
 * for several common and system folders, through the shell32 SHGetSpecialFolderPath call.
 * ResolveKind and ResolveSpecialFolder are the entry points. They first honour the AppDataPath and
 * UserDataPath overrides, then look the folder up, and finally rewrite user-scoped paths to
 * another user's name when IsUserOverridden holds. All state is static and shared: the override
 * paths, the lazily cached CommonDataPath and RegistryPath, the ForceCreate flag passed to the
 * shell, and Attempts, which each resolve resets to 0 and the shell lookup sets to an error code.
 * The remaining methods list the known folders or test whether a path equals one of them.
 */
using Microsoft.Win32;
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;
using System.Windows.Forms;

public class FolderLocator
{
    /// <summary>
    /// CSIDL numbers passed to SHGetSpecialFolderPath by GetKindPath; they match the values of the
    /// corresponding FolderKind members.
    /// </summary>
    private const int CsidlCommonStartMenu = 22;
    private const int CsidlCommonPrograms = 23;
    private const int CsidlCommonDesktopDirectory = 25;
    private const int CsidlWindows = 36;
    private const int CsidlProfile = 40;
    private const int CsidlProgramFilesX86 = 42;
    private const int CsidlCommonDocuments = 46;

    /// <summary>
    /// Override paths and caches; null means unset, and the public getters report an unset or empty
    /// value as null.
    /// </summary>
    private static string appDataPath;
    private static string userDataPath;
    private static string commonDataPath;
    private static string registryPath;
    /// <summary>
    /// Substring that CleanRegistryPath removes from registry-derived paths; set once in the static
    /// constructor.
    /// </summary>
    private static string registryPathMarker;
    /// <summary>
    /// Passed as the create argument of SHGetSpecialFolderPath, so when true the shell is asked to
    /// create a missing folder.
    /// </summary>
    public static bool ForceCreate;
    /// <summary>
    /// Status of the latest lookup: 0 when each resolve starts, the Win32 error code when the shell
    /// call fails, 2 when the failed call left invalid path characters, 1 when the call threw.
    /// </summary>
    private static int attempts;
    /// <summary>
    /// One of the conditions IsUserOverridden requires before user-name rewriting happens.
    /// </summary>
    public static bool IsPortable;
    private static string userNameOverride;

    [NonSerialized]
    internal string label;

    /// <summary>
    /// Fills path with the folder for the given CSIDL number; SetLastError lets GetShellFolderPath
    /// read the failure code with Marshal.GetLastWin32Error.
    /// </summary>
    [DllImport("shell32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
    private static extern bool SHGetSpecialFolderPath(IntPtr owner, [Out()] StringBuilder path, int csidl, bool create);

    /// <summary>
    /// Sets the defaults explicitly; registryPathMarker is the only field computed, through
    /// SettingsFile.ConvertChars.
    /// </summary>
    static FolderLocator()
    {
        appDataPath = null;
        userDataPath = null;
        commonDataPath = null;
        registryPath = null;
        registryPathMarker = SettingsFile.ConvertChars("", 10);
        ForceCreate = false;
        IsPortable = false;
        userNameOverride = "";
    }

    public static string AppDataPath
    {
        get
        {
            if (!string.IsNullOrEmpty(appDataPath))
            {
                return appDataPath;
            }
            return null;
        }
        // Ignores null, empty or nonexistent directories and keeps whatever was stored before;
        // once set, ResolveKind and ResolveSpecialFolder return it for CommonDocuments.
        set
        {
            if (string.IsNullOrEmpty(value))
            {
                return;
            }
            if (!Directory.Exists(value))
            {
                return;
            }
            appDataPath = value;
        }
    }

    public static string UserDataPath
    {
        get
        {
            if (!string.IsNullOrEmpty(userDataPath))
            {
                return userDataPath;
            }
            return null;
        }
        // Same rules as AppDataPath; a stored value replaces the LocalApplicationData lookup.
        set
        {
            if (string.IsNullOrEmpty(value))
            {
                return;
            }
            if (!Directory.Exists(value))
            {
                return;
            }
            userDataPath = value;
        }
    }

    public static string CommonDataPath
    {
        // Resolved lazily and cached only when nonempty, so an empty result is looked up again on
        // the next read. On a 64-bit OS this is the shell's ProgramFilesX86 folder, otherwise
        // Environment's ProgramFiles.
        get
        {
            if (string.IsNullOrEmpty(commonDataPath))
            {
                if (Environment.Is64BitOperatingSystem)
                {
                    commonDataPath = ResolveKind(FolderKind.ProgramFilesX86);
                }
                else
                {
                    commonDataPath = ResolveKind(FolderKind.ProgramFiles);
                }
            }
            return commonDataPath;
        }
    }

    public static string RegistryPath
    {
        // Cached like CommonDataPath; because ReadRegistryPath returns an empty string on failure,
        // a failed lookup is repeated on every read.
        get
        {
            if (string.IsNullOrEmpty(registryPath))
            {
                registryPath = ReadRegistryPath();
            }
            return registryPath;
        }
    }

    public static int Attempts
    {
        get
        {
            return attempts;
        }
        private set
        {
            attempts = value;
        }
    }

    public static string UserNameOverride
    {
        get
        {
            return userNameOverride;
        }
        // Stored in lower case so comparisons with CurrentUserName and the substring matching in
        // ReplaceUserName line up; null becomes an empty string.
        set
        {
            if (string.IsNullOrEmpty(value))
            {
                userNameOverride = "";
                return;
            }
            userNameOverride = value.ToLower();
        }
    }

    public static string CurrentUserName
    {
        get
        {
            return Environment.UserName.ToLower();
        }
    }

    /// <summary>
    /// True only when an override is set, it differs from the login name ignoring case, the OS
    /// major version is 6 or more, and IsPortable is set; any one failing disables rewriting.
    /// </summary>
    public static bool IsUserOverridden
    {
        get
        {
            if (string.IsNullOrEmpty(UserNameOverride))
            {
                return false;
            }
            if (string.Compare(UserNameOverride, CurrentUserName, true) == 0)
            {
                return false;
            }
            if (!IsVistaOrLater())
            {
                return false;
            }
            if (!IsPortable)
            {
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Follows the same steps as ResolveKind, but the plain lookup goes straight to
    /// Environment.GetFolderPath. The cast to FolderKind for IsUserScoped relies on the two enums
    /// sharing numeric values, for example LocalApplicationData is 28 in both.
    /// </summary>
    public static string ResolveSpecialFolder(Environment.SpecialFolder folder)
    {
        Attempts = 0;
        string folderPath = null;
        if (folder == Environment.SpecialFolder.CommonDocuments && !string.IsNullOrEmpty(AppDataPath))
        {
            folderPath = AppDataPath;
        }
        else if (folder == Environment.SpecialFolder.LocalApplicationData && !string.IsNullOrEmpty(UserDataPath))
        {
            folderPath = UserDataPath;
        }
        else
        {
            folderPath = Environment.GetFolderPath(folder);
        }
        if (IsUserOverridden && IsUserScoped((FolderKind)folder))
        {
            folderPath = ReplaceUserName(folderPath);
        }
        return folderPath;
    }

    /// <summary>
    /// Overrides come first: CommonDocuments returns AppDataPath and LocalApplicationData returns
    /// UserDataPath when those are set, skipping any lookup; otherwise GetKindPath resolves the
    /// folder. User-name rewriting then applies to override paths too when the kind is user-scoped.
    /// </summary>
    public static string ResolveKind(FolderKind kind)
    {
        // Reset here so Attempts reflects only this call; the shell lookup may overwrite it.
        Attempts = 0;
        string folderPath = null;
        if (kind == FolderKind.CommonDocuments && !string.IsNullOrEmpty(AppDataPath))
        {
            folderPath = AppDataPath;
        }
        else if (kind == FolderKind.LocalApplicationData && !string.IsNullOrEmpty(UserDataPath))
        {
            folderPath = UserDataPath;
        }
        else
        {
            folderPath = GetKindPath(kind);
        }
        if (IsUserOverridden && IsUserScoped(kind))
        {
            folderPath = ReplaceUserName(folderPath);
        }
        return folderPath;
    }

    /// <summary>
    /// Kinds with a matching Csidl constant go to the shell call; the rest are cast to
    /// Environment.SpecialFolder, which works because FolderKind reuses those numbers.
    /// </summary>
    private static string GetKindPath(FolderKind kind)
    {
        string folderPath = null;
        if (kind == FolderKind.CommonStartMenu)
        {
            folderPath = GetShellFolderPath(CsidlCommonStartMenu);
        }
        else if (kind == FolderKind.CommonPrograms)
        {
            folderPath = GetShellFolderPath(CsidlCommonPrograms);
        }
        else if (kind == FolderKind.CommonDesktopDirectory)
        {
            folderPath = GetShellFolderPath(CsidlCommonDesktopDirectory);
        }
        else if (kind == FolderKind.ProgramFilesX86)
        {
            folderPath = GetShellFolderPath(CsidlProgramFilesX86);
        }
        else if (kind == FolderKind.CommonDocuments)
        {
            // If Environment throws for CommonDocuments, the shell call with the same CSIDL number
            // is tried instead.
            try
            {
                folderPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments);
            }
            catch
            {
                folderPath = GetShellFolderPath(CsidlCommonDocuments);
            }
        }
        else if (kind == FolderKind.WindowsFolder)
        {
            folderPath = GetShellFolderPath(CsidlWindows);
        }
        else
        {
            // Members that share a value, such as Personal and MyDocuments (both 5), resolve to
            // the same path here.
            folderPath = Environment.GetFolderPath((Environment.SpecialFolder)kind);
        }
        return folderPath;
    }

    /// <summary>
    /// Tries two sources and returns the first that names an existing directory after
    /// CleanRegistryPath: on a 64-bit OS the ProgramFiles folder, then a string value under
    /// HKEY_LOCAL_MACHINE whose key and value names come from SettingsFile.ConvertChars. Every
    /// error is swallowed, and the result is an empty string when neither source qualifies.
    /// </summary>
    private static string ReadRegistryPath()
    {
        try
        {
            string path = null;
            if (Environment.Is64BitOperatingSystem)
            {
                path = ResolveKind(FolderKind.ProgramFiles);
                if (!string.IsNullOrEmpty(path))
                {
                    path = CleanRegistryPath(path);
                    if (Directory.Exists(path))
                    {
                        return path;
                    }
                }
            }
            RegistryKey root = Registry.LocalMachine;
            RegistryKey key = null;
            try
            {
                string subKeyName = SettingsFile.ConvertChars("", 0);
                string valueName = SettingsFile.ConvertChars("", 0);
                key = root.OpenSubKey(subKeyName);
                if (key != null)
                {
                    // A non-string value makes this cast throw; the inner catch absorbs it and the
                    // method falls through to return the empty string.
                    string value = (string)key.GetValue(valueName);
                    if (!string.IsNullOrEmpty(value))
                    {
                        path = value;
                        path = CleanRegistryPath(path);
                        if (Directory.Exists(path))
                        {
                            return path;
                        }
                    }
                }
            }
            catch
            {
            }
            finally
            {
                // Closed in finally so the handle is released on the early return as well as after
                // exceptions.
                if (key != null)
                {
                    key.Close();
                }
            }
        }
        catch
        {
        }
        return "";
    }

    /// <summary>
    /// Strips trailing slashes and backslashes, then removes every occurrence of
    /// registryPathMarker, so a value ending in a backslash loses it before Directory.Exists is
    /// checked.
    /// </summary>
    private static string CleanRegistryPath(string path)
    {
        if (string.IsNullOrEmpty(path))
        {
            return path;
        }
        path = path.TrimEnd('/', '\\');
        if (path.Contains(registryPathMarker))
        {
            path = path.Replace(registryPathMarker, "");
        }
        return path;
    }

    /// <summary>
    /// Calls the shell with a 260-character buffer and returns its contents, or an empty string if
    /// the call throws. On a false return the text is still returned unless it contains invalid
    /// path characters, in which case it is cleared first.
    /// </summary>
    private static string GetShellFolderPath(int csidl)
    {
        try
        {
            Attempts = 0;
            StringBuilder buffer = new StringBuilder(260);
            if (!SHGetSpecialFolderPath(IntPtr.Zero, buffer, csidl, ForceCreate))
            {
                // Read immediately after the call, before another call can change the last error.
                Attempts = Marshal.GetLastWin32Error();
                string text = buffer.ToString();
                if (!string.IsNullOrEmpty(text) && text.IndexOfAny(Path.GetInvalidPathChars()) >= 0)
                {
                    buffer.Clear();
                    Attempts = 2;
                }
            }
            return buffer.ToString();
        }
        catch
        {
            Attempts = 1;
            return "";
        }
    }

    /// <summary>
    /// Enum.GetNames and Enum.GetValues list members in the same value order, so index i pairs each
    /// name with its number; names sharing a value, like ProgramFiles and ProgramFilesRoot, give
    /// two entries with 38.
    /// </summary>
    public static string[] ListFolderKindEntries()
    {
        string[] names = Enum.GetNames(typeof(FolderKind));
        Array values = Enum.GetValues(typeof(FolderKind));
        string[] entries = new string[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            int value = (int)values.GetValue(i);
            entries[i] = value.ToString() + SettingsFile.ConvertChars("", 7) + names[i];
        }
        return entries;
    }

    /// <summary>
    /// Resolves every FolderKind member, duplicates included, and pairs it with its name. A member
    /// that throws gets the exception message in place of a path, so one failure does not stop the
    /// list; each call also resets Attempts and applies any overrides.
    /// </summary>
    public static string[] ListFolderPaths()
    {
        string[] names = Enum.GetNames(typeof(FolderKind));
        Array values = Enum.GetValues(typeof(FolderKind));
        string[] entries = new string[values.Length];
        for (int i = 0; i < names.Length; i++)
        {
            FolderKind kind = (FolderKind)values.GetValue(i);
            string path = "";
            try
            {
                path = ResolveKind(kind);
            }
            catch (Exception ex)
            {
                path = SettingsFile.ConvertChars("", 8) + ex.Message + SettingsFile.ConvertChars("", 8);
            }
            entries[i] = names[i] + SettingsFile.ConvertChars("", 8) + path;
        }
        return entries;
    }

    /// <summary>
    /// Appends one backslash unless the path already ends with one, so "C:\Windows" and
    /// "C:\Windows\" compare equal; null and empty pass through unchanged and so never match a
    /// nonempty input.
    /// </summary>
    private static string EnsureTrailingSeparator(string path)
    {
        string separator = new string('\\', 1);
        if (string.IsNullOrEmpty(path))
        {
            return path;
        }
        if (!path.EndsWith(separator))
        {
            path += separator;
        }
        return path;
    }

    /// <summary>
    /// Returns true when the path, ignoring case and a trailing backslash, equals the resolved path
    /// of any FolderKind member. Lookups that throw are skipped, and any other error yields false.
    /// </summary>
    public static bool IsFolderKindName(string path)
    {
        try
        {
            if (string.IsNullOrEmpty(path))
            {
                return false;
            }
            path = EnsureTrailingSeparator(path);
            Array kinds = Enum.GetValues(typeof(FolderKind));
            if (kinds == null || kinds.Length <= 0)
            {
                return false;
            }
            for (int i = 0; i < kinds.Length; i++)
            {
                try
                {
                    string kindPath = ResolveKind((FolderKind)kinds.GetValue(i));
                    kindPath = EnsureTrailingSeparator(kindPath);
                    if (string.Compare(path, kindPath, true) == 0)
                    {
                        return true;
                    }
                }
                catch
                {
                }
            }
        }
        catch
        {
        }
        return false;
    }

    /// <summary>
    /// Checks FolderKind paths first, through ResolveKind with its overrides, then every
    /// Environment.SpecialFolder directly, without overrides or user rewriting.
    /// </summary>
    public static bool IsSpecialFolderPath(string path)
    {
        try
        {
            if (string.IsNullOrEmpty(path))
            {
                return false;
            }
            path = EnsureTrailingSeparator(path);
            Array values = Enum.GetValues(typeof(FolderKind));
            if (values != null && values.Length > 0)
            {
                for (int i = 0; i < values.Length; i++)
                {
                    try
                    {
                        string kindPath = ResolveKind((FolderKind)values.GetValue(i));
                        kindPath = EnsureTrailingSeparator(kindPath);
                        if (string.Compare(path, kindPath, true) == 0)
                        {
                            return true;
                        }
                    }
                    catch
                    {
                    }
                }
            }
            values = Enum.GetValues(typeof(Environment.SpecialFolder));
            if (values == null || values.Length <= 0)
            {
                return false;
            }
            for (int i = 0; i < values.Length; i++)
            {
                try
                {
                    string folderPath = Environment.GetFolderPath((Environment.SpecialFolder)values.GetValue(i));
                    folderPath = EnsureTrailingSeparator(folderPath);
                    if (string.Compare(path, folderPath, true) == 0)
                    {
                        return true;
                    }
                }
                catch
                {
                }
            }
        }
        catch
        {
        }
        return false;
    }

    /// <summary>
    /// Accepts only a single character once whitespace, trailing slashes and then trailing colons
    /// are trimmed: "C:\" becomes "C:", then "C", and passes, while "C:\Data" stays long and fails.
    /// </summary>
    public static bool IsValidFolderName(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            return false;
        }
        name = name.Trim();
        name = name.TrimEnd('\\', '/');
        name = name.TrimEnd(':');
        if (name.Length != 1)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Windows Vista and later releases report a major version of 6 or above.
    /// </summary>
    public static bool IsVistaOrLater()
    {
        return Environment.OSVersion.Version.Major >= 6;
    }

    /// <summary>
    /// The listed kinds are the per-user folders whose paths ReplaceUserName may rewrite; common
    /// and system kinds fall to the default and are left alone.
    /// </summary>
    public static bool IsUserScoped(FolderKind kind)
    {
        switch (kind)
        {
            case FolderKind.Desktop:
            case FolderKind.Programs:
            case FolderKind.Personal:
            case FolderKind.Favorites:
            case FolderKind.Startup:
            case FolderKind.Recent:
            case FolderKind.SendTo:
            case FolderKind.StartMenu:
            case FolderKind.MyMusic:
            case FolderKind.DesktopDirectory:
            case FolderKind.MyComputer:
            case FolderKind.Templates:
            case FolderKind.ApplicationData:
            case FolderKind.LocalApplicationData:
            case FolderKind.InternetCache:
            case FolderKind.Cookies:
            case FolderKind.History:
            case FolderKind.MyPictures:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Works on a lowered copy of the path. If the current user name, wrapped in
    /// SettingsFile.ConvertChars separators, appears, every occurrence is swapped for the override
    /// name wrapped the same way, and the whole returned path is lower case. With no match, or on
    /// any error, the original path is returned as it came in.
    /// </summary>
    private static string ReplaceUserName(string path)
    {
        try
        {
            if (string.IsNullOrEmpty(path))
            {
                return path;
            }
            string lowered = path.ToLower();
            string replacement = SettingsFile.ConvertChars("", 8) + UserNameOverride + SettingsFile.ConvertChars("", 8);
            string original = SettingsFile.ConvertChars("", 8) + CurrentUserName + SettingsFile.ConvertChars("", 8);
            if (lowered.Contains(original))
            {
                return lowered.Replace(original, replacement);
            }
            replacement = SettingsFile.ConvertChars("", 8) + UserNameOverride + SettingsFile.ConvertChars("", 8);
            original = SettingsFile.ConvertChars("", 8) + CurrentUserName + SettingsFile.ConvertChars("", 8);
            if (lowered.Contains(original))
            {
                return lowered.Replace(original, replacement);
            }
            return path;
        }
        catch
        {
            return path;
        }
    }

    /// <summary>
    /// Values follow Environment.SpecialFolder and the shell's CSIDL numbers, which lets them be
    /// cast to SpecialFolder or passed to SHGetSpecialFolderPath. Several names share a value (5,
    /// 23, 38), so those names behave identically.
    /// </summary>
    public enum FolderKind : int
    {
        ApplicationData = 26,
        CommonApplicationData = 35,
        LocalApplicationData = 28,
        Cookies = 33,
        Desktop = 0,
        Favorites = 6,
        History = 34,
        InternetCache = 32,
        Programs = 2,
        MyComputer = 17,
        MyMusic = 13,
        MyPictures = 39,
        Recent = 8,
        SendTo = 9,
        StartMenu = 11,
        Startup = 7,
        SystemFolder = 37,
        Templates = 21,
        DesktopDirectory = 16,
        Personal = 5,
        MyDocuments = 5,
        ProgramFiles = 38,
        ProgramFilesRoot = 38,
        CommonProgramFiles = 43,
        CommonStartMenu = 22,
        CommonPrograms = 23,
        CommonProgramsAlt = 23,
        CommonDesktopDirectory = 25,
        CommonDocuments = 46,
        ProgramFilesX86 = 42,
        WindowsFolder = 36,
        UserProfile = 40,
    }
}
