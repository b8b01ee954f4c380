/*
 * Maps FolderKind values to folder paths on disk, using either Environment.GetFolderPath or the
 * shell32 SHGetSpecialFolderPath call. ResolveFolderPath is the entry point. It clears the error
 * code and takes a stored override for CommonDocuments or LocalAppData when one is set; otherwise
 * it calls LookupFolderPath. It then may swap the user-name segment of the path for the app name.
 * All state is static and shared by every caller: the override folders, the app name, the
 * IsEnabled and CreateIfMissing switches, and the last error code, which each lookup resets.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

public class FolderPaths
{
    /// <summary>
    /// Values are either passed unchanged to the shell call or cast to Environment.SpecialFolder in
    /// LookupFolderPath, so each number must suit that target. Some names share a value (Personal
    /// and Documents are both 5, ProgramFiles and ProgramFilesAlt are 38, CommonPrograms and
    /// CommonProgramsAlt are 23), so at run time they are the same value and hit the same switch
    /// cases.
    /// </summary>
    public enum FolderKind
    {
        AppData = 26,
        CommonApplicationData = 35,
        LocalAppData = 28,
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
        SystemDirectory = 37,
        Templates = 21,
        DesktopDirectory = 16,
        Personal = 5,
        Documents = 5,
        ProgramFiles = 38,
        ProgramFilesAlt = 38,
        CommonProgramFiles = 43,
        CommonStartMenu = 22,
        CommonPrograms = 23,
        CommonProgramsAlt = 23,
        CommonDesktopDirectory = 25,
        CommonDocuments = 46,
        ProgramFilesX86 = 42,
        Windows = 36,
        UserProfile = 40
    }

    /// <summary>
    /// Override that ResolveFolderPath returns for CommonDocuments when it is non-empty.
    /// </summary>
    private static string primaryFolder = null;

    /// <summary>
    /// Override that ResolveFolderPath returns for LocalAppData when it is non-empty.
    /// </summary>
    private static string secondaryFolder = null;

    private static string thirdFolder = null;

    private static string fourthFolder = null;

    private static string programDataToken = "%ProgramData%";

    /// <summary>
    /// Passed as fCreate to SHGetSpecialFolderPath, so it affects only kinds resolved through
    /// GetShellFolderPath, not the Environment.GetFolderPath branches.
    /// </summary>
    public static bool CreateIfMissing = false;

    /// <summary>
    /// 1 means the shell lookup threw, 2 means a returned path held invalid characters, and other
    /// non-zero values come from the last Win32 error.
    /// </summary>
    private static int errorCode = 0;

    /// <summary>
    /// Last of the checks in IsUserFolderAllowed; the other checks can still veto replacement when
    /// this is true.
    /// </summary>
    public static bool IsEnabled = false;

    /// <summary>
    /// Empty by default, which makes IsUserFolderAllowed return false, so no path is rewritten
    /// until this is set.
    /// </summary>
    private static string appName = "";

    [NonSerialized]
    internal string Tag ="";

    /// <summary>
    /// SetLastError = true is what lets Marshal.GetLastWin32Error in GetShellFolderPath read the
    /// failure code.
    /// </summary>
    [DllImport("shell32.dll", EntryPoint = "SHGetSpecialFolderPath", SetLastError = true)]
    private static extern bool SHGetSpecialFolderPath(IntPtr hwndOwner, [Out] StringBuilder lpszPath, int nFolder, bool fCreate);

    /// <summary>
    /// An empty override gives null, the same as no override, so callers need only one check.
    /// </summary>
    public static string GetPrimaryFolder()
    {
        if (!string.IsNullOrEmpty(FolderPaths.primaryFolder))
        {
            return FolderPaths.primaryFolder;
        }
        return null;
    }

    public static string GetSecondaryFolder()
    {
        if (!string.IsNullOrEmpty(FolderPaths.secondaryFolder))
        {
            return FolderPaths.secondaryFolder;
        }
        return null;
    }

    public static string ResolveFolderPath(FolderPaths.FolderKind kind)
    {
        FolderPaths.SetErrorCode(0);
        string root = null;
        // An override wins over any lookup, so a set primary folder means the system is never
        // asked for CommonDocuments.
        if (kind == FolderPaths.FolderKind.CommonDocuments && !string.IsNullOrEmpty(FolderPaths.GetPrimaryFolder()))
        {
            root = FolderPaths.GetPrimaryFolder();
        }
        else if (kind == FolderPaths.FolderKind.LocalAppData && !string.IsNullOrEmpty(FolderPaths.GetSecondaryFolder()))
        {
            root = FolderPaths.GetSecondaryFolder();
        }
        else
        {
            root = FolderPaths.LookupFolderPath(kind);
        }
        // CommonDocuments is not a supported kind, so a primary override is never rewritten, while
        // any LocalAppData path, override or looked up, can be.
        if (FolderPaths.IsUserFolderAllowed() && FolderPaths.IsFolderKindSupported(kind))
        {
            root = FolderPaths.ReplaceUserName(root);
        }
        return root;
    }

    private static string LookupFolderPath(FolderPaths.FolderKind kind)
    {
        string str2;
        // The shell-handled kinds pass a number equal to their enum value, for example
        // CommonStartMenu is 22, which is 0x16. The CommonPrograms case also serves
        // CommonProgramsAlt.
        switch (kind)
        {
            case FolderPaths.FolderKind.CommonStartMenu:
                {
                    str2 = FolderPaths.GetShellFolderPath(0x16);
                    break;
                }
            case FolderPaths.FolderKind.CommonPrograms:
                {
                    str2 = FolderPaths.GetShellFolderPath(0x17);
                    break;
                }
            case FolderPaths.FolderKind.CommonDesktopDirectory:
                {
                    str2 = FolderPaths.GetShellFolderPath(0x19);
                    break;
                }
            case FolderPaths.FolderKind.ProgramFilesX86:
                {
                    str2 = FolderPaths.GetShellFolderPath(0x2a);
                    break;
                }
            case FolderPaths.FolderKind.CommonDocuments:
                {
                    // If Environment.GetFolderPath throws, the shell call is tried with 0x2e, the
                    // same 46 as the enum value.
                    try
                    {
                        str2 = Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments);
                    }
                    catch
                    {
                        str2 = FolderPaths.GetShellFolderPath(0x2e);
                    }
                    break;
                }
            case FolderPaths.FolderKind.Windows:
                {
                    str2 = FolderPaths.GetShellFolderPath(0x24);
                    break;
                }
            default:
                {
                    // Works only because the enum number is reused as the matching
                    // Environment.SpecialFolder value.
                    str2 = Environment.GetFolderPath((Environment.SpecialFolder)kind);
                    break;
                }
        }
        return str2;
    }

    private static void SetErrorCode(int code)
    {
        FolderPaths.errorCode = code;
    }

    private static string GetShellFolderPath(int folder)
    {
        try
        {
            FolderPaths.SetErrorCode(0);
            // 260 characters is the buffer the shell call writes into.
            StringBuilder builder1 = new StringBuilder(260);
            // On failure the error code is set, but any text the call wrote is still returned.
            // Only text containing invalid path characters is cleared, with code 2.
            if (!FolderPaths.SHGetSpecialFolderPath(IntPtr.Zero, builder1, folder, FolderPaths.CreateIfMissing))
            {
                FolderPaths.SetErrorCode(Marshal.GetLastWin32Error());
                if (builder1 != null)
                {
                    string text = builder1.ToString();
                    if (!string.IsNullOrEmpty(text) && text.IndexOfAny(Path.GetInvalidPathChars()) >= 0)
                    {
                        builder1.Clear();
                        FolderPaths.SetErrorCode(2);
                    }
                }
            }
            return builder1.ToString();
        }
        catch
        {
            // Any exception yields an empty string rather than null, with code 1.
            FolderPaths.SetErrorCode(1);
            return string.Empty;
        }
    }

    /// <summary>
    /// Checks if the windows version is Vista or later.
    /// </summary>
    public static bool IsVistaOrLater()
    {
        return Environment.OSVersion.Version.Major >= 6;
    }

    /// <summary>
    /// Gets the name that replaces the user name in paths.
    /// </summary>
    public static string GetAppName()
    {
        return FolderPaths.appName;
    }

    /// <summary>
    /// Gets the username of the current windows user.
    /// </summary>
    public static string GetUserName()
    {
        // Lowered so it can match the lowered path in ReplaceUserName.
        return Environment.UserName.ToLower();
    }

    /// <summary>
    /// Checks if the user name in folder paths may be replaced.
    /// </summary>
    public static bool IsUserFolderAllowed()
    {
        // The checks run in order and any one can refuse. For example, app name "Bob" against user
        // "bob" compares equal ignoring case and returns false, since the swap would change
        // nothing.
        if (string.IsNullOrEmpty(FolderPaths.GetAppName()))
        {
            return false;
        }
        if (String.Compare(FolderPaths.GetAppName(), FolderPaths.GetUserName(), true) == 0)
        {
            return false;
        }
        if (!FolderPaths.IsVistaOrLater())
        {
            return false;
        }
        return FolderPaths.IsEnabled;
    }

    public static bool IsFolderKindSupported(FolderPaths.FolderKind kind)
    {
        // The Personal case also matches Documents. Kinds not listed, such as CommonDocuments,
        // ProgramFiles and Windows, return false and keep their paths as looked up.
        switch (kind)
        {
            case FolderPaths.FolderKind.Desktop:
            case FolderPaths.FolderKind.Programs:
            case FolderPaths.FolderKind.Personal:
            case FolderPaths.FolderKind.Favorites:
            case FolderPaths.FolderKind.Startup:
            case FolderPaths.FolderKind.Recent:
            case FolderPaths.FolderKind.SendTo:
            case FolderPaths.FolderKind.StartMenu:
            case FolderPaths.FolderKind.MyMusic:
            case FolderPaths.FolderKind.DesktopDirectory:
            case FolderPaths.FolderKind.MyComputer:
            case FolderPaths.FolderKind.Templates:
            case FolderPaths.FolderKind.AppData:
            case FolderPaths.FolderKind.LocalAppData:
            case FolderPaths.FolderKind.InternetCache:
            case FolderPaths.FolderKind.Cookies:
            case FolderPaths.FolderKind.History:
            case FolderPaths.FolderKind.MyPictures:
                {
                    return true;
                }
        }
        return false;
    }

    /// <summary>
    /// Two segment forms are tried, built from the same prefix text with different suffix text. The
    /// first form found wins, and every occurrence of it is replaced in the lowered copy, which is
    /// then returned. If no form is found, or anything throws, the original path comes back
    /// unchanged.
    /// </summary>
    private static string ReplaceUserName(string path)
    {
        string lowered;
        string appSegment;
        string userSegment;
        int num4 = 14;
        try
        {
            // A null or empty path is returned as given, before any lowering.
            if (string.IsNullOrEmpty(path))
            {
                return path;
            }
            lowered = path.ToLower();
            appSegment = ScopeNames.DecodeText("⡳", num4) + FolderPaths.GetAppName() + ScopeNames.DecodeText("⡳", num4);
            userSegment = ScopeNames.DecodeText("⡳", num4) + FolderPaths.GetUserName() + ScopeNames.DecodeText("⡳", num4);
            if (lowered.Contains(userSegment))
            {
                return lowered.Replace(userSegment, appSegment);
            }
            appSegment = ScopeNames.DecodeText("⡳", num4) + FolderPaths.GetAppName() + ScopeNames.DecodeText("婳", num4);
            userSegment = ScopeNames.DecodeText("⡳", num4) + FolderPaths.GetUserName() + ScopeNames.DecodeText("婳", num4);
            if (lowered.Contains(userSegment))
            {
                return lowered.Replace(userSegment, appSegment);
            }
            return path;
        }
        catch
        {
            return path;
        }
    }

    /// <summary>
    /// Restores the same defaults as the field initializers, so overrides and the app name start
    /// unset.
    /// </summary>
    static FolderPaths()
    {
        FolderPaths.primaryFolder = null;
        FolderPaths.secondaryFolder = null;
        FolderPaths.thirdFolder = null;
        FolderPaths.fourthFolder = null;
        FolderPaths.programDataToken = "%ProgramData%";
        FolderPaths.CreateIfMissing = false;
        FolderPaths.IsEnabled = false;
        FolderPaths.appName = "";
    }
}
