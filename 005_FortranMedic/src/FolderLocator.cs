/*
 * Resolves Windows folder paths from a folder kind, using caller-set override roots first, then
 * .NET's Environment.GetFolderPath or the shell32 SHGetSpecialFolderPath call. GetFolderPathByKind
 * and ResolveSpecialFolder share one flow: check the override roots, look up the system path, then
 * rewrite the user-name segment when IsUserOverride holds. All state is static: override roots,
 * lazily cached roots, the create flag passed to the shell, and LastErrorCode, which each lookup
 * resets. Helper methods list the kinds with their paths and test whether a path equals any known
 * folder.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Win32;

public class FolderLocator
{
	/// <summary>
	/// Several names share a value (SystemFolder and SystemAlias are both 5, and Documents and
	/// DocumentsAlias are both 38). Kinds with no special case in GetSystemFolderPath are cast
	/// straight to Environment.SpecialFolder, so their numbers matter.
	/// </summary>
	public enum FolderKind
	{
		NoFolder = 0,
		Unknown = 2,
		SystemFolder = 5,
		SystemAlias = 5,
		ProgramFiles = 6,
		VideosFolder = 7,
		Templates = 8,
		MusicFolder = 9,
		PicturesFolder = 11,
		Cookies = 13,
		NetworkFolder = 16,
		Fonts = 17,
		UserProfile = 21,
		CommonFolder = 22,
		CommonFolderAlias = 23,
		CommonFolderSecondary = 23,
		Programs = 25,
		Home = 26,
		LocalAppData = 28,
		InternetCache = 40,
		Temp = 35,
		Personal = 36,
		Startup = 33,
		DocumentsAlias = 38,
		Documents = 38,
		SendTo = 37,
		Recent = 32,
		Cache = 34,
		WindowsFolder = 43,
		CommonAppData = 42,
		CommonDocuments = 46,
		Favorites = 39
	}

	/// <summary>
	/// Folder codes that GetShellFolderPath passes to SHGetSpecialFolderPath.
	/// </summary>
	private const int CsidlCommonStartMenu = 22;

	private const int CsidlCommonPrograms = 23;

	private const int CsidlCommonDesktopDirectory = 25;

	private const int CsidlWindows = 36;

	private const int CsidlProfile = 40;

	private const int CsidlProgramFilesX86 = 42;

	private const int CsidlCommonDocuments = 46;

	/// <summary>
	/// Override root returned for CommonDocuments lookups when set. The setter only stores it when
	/// the directory exists.
	/// </summary>
	private static string commonDataRoot;

	private static string userDataRoot;

	private static string programFilesRoot;

	private static string localRoot;

	/// <summary>
	/// Decoded text that NormalizeFolder removes from candidate install paths.
	/// </summary>
	private static string pathMarker = TimestampForm.DecodeString("", 7);

	/// <summary>
	/// Passed as SHGetSpecialFolderPath's create flag.
	/// </summary>
	public static bool createFolders;

	/// <summary>
	/// Holds 0 after a clean lookup, 1 if GetShellFolderPath threw, 2 if the shell output held
	/// invalid path characters, or otherwise the Win32 error code.
	/// </summary>
	private static int lastErrorCode;

	public static bool userOverrideEnabled;

	private static string overrideUserName = "";

	[System.NonSerialized]
	internal string cachedPath;

	/// <summary>
	/// The getter reports an empty root as null. The setter silently ignores empty values and
	/// directories that do not exist, so an earlier valid root stays in place.
	/// </summary>
	public static string CommonDataRoot
	{
		get
		{
			if (!string.IsNullOrEmpty(commonDataRoot))
			{
				return commonDataRoot;
			}
			return null;
		}
		set
		{
			if (!string.IsNullOrEmpty(value))
			{
				if (Directory.Exists(value))
				{
					commonDataRoot = value;
				}
			}
		}
	}

	public static string UserDataRoot
	{
		get
		{
			if (!string.IsNullOrEmpty(userDataRoot))
			{
				return userDataRoot;
			}
			return null;
		}
		set
		{
			if (!string.IsNullOrEmpty(value))
			{
				if (Directory.Exists(value))
				{
					userDataRoot = value;
				}
			}
		}
	}

	[DllImport("shell32.dll", EntryPoint = "SHGetSpecialFolderPath", SetLastError = true)]
	private static extern bool SHGetSpecialFolderPath(IntPtr hwndOwner, [Out] StringBuilder path, int folder, bool create);

	/// <summary>
	/// Same flow as GetFolderPathByKind but falls back to Environment.GetFolderPath. For the
	/// user-override check, the SpecialFolder number is reinterpreted as a FolderKind.
	/// </summary>
	public static string ResolveSpecialFolder(Environment.SpecialFolder folder)
	{
		LastErrorCode = 0;
		string text = null;
		if (folder == Environment.SpecialFolder.CommonDocuments && !string.IsNullOrEmpty(CommonDataRoot))
		{
			text = CommonDataRoot;
		}
		else if (folder == Environment.SpecialFolder.LocalApplicationData && !string.IsNullOrEmpty(UserDataRoot))
		{
			text = UserDataRoot;
		}
		else
		{
			text = Environment.GetFolderPath(folder);
		}
		// The user-name rewrite happens after override roots are chosen, so caller-set roots are
		// rewritten too.
		if (IsUserOverride && IsKnownFolderKind((FolderKind)folder))
		{
			text = ReplaceUserName(text);
		}
		return text;
	}

	public static string GetFolderPathByKind(FolderKind kind)
	{
		LastErrorCode = 0;
		string text = null;
		if (kind == FolderKind.CommonDocuments && !string.IsNullOrEmpty(CommonDataRoot))
		{
			text = CommonDataRoot;
		}
		else if (kind == FolderKind.LocalAppData && !string.IsNullOrEmpty(UserDataRoot))
		{
			text = UserDataRoot;
		}
		else
		{
			text = GetSystemFolderPath(kind);
		}
		if (IsUserOverride && IsKnownFolderKind(kind))
		{
			text = ReplaceUserName(text);
		}
		return text;
	}

	/// <summary>
	/// Only six kinds go through the shell call, each with its own code. For example, Personal asks
	/// for code 36. All other kinds use .NET.
	/// </summary>
	private static string GetSystemFolderPath(FolderKind kind)
	{
		string result = null;
		switch (kind)
		{
		case FolderKind.CommonFolder:
			result = GetShellFolderPath(CsidlCommonStartMenu);
			break;
		case FolderKind.CommonFolderAlias:
			result = GetShellFolderPath(CsidlCommonPrograms);
			break;
		case FolderKind.Programs:
			result = GetShellFolderPath(CsidlCommonDesktopDirectory);
			break;
		case FolderKind.CommonAppData:
			result = GetShellFolderPath(CsidlProgramFilesX86);
			break;
		case FolderKind.CommonDocuments:
			// If .NET throws for CommonDocuments, the shell call with code 46 is tried instead.
			try
			{
				result = Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments);
			}
			catch
			{
				result = GetShellFolderPath(CsidlCommonDocuments);
			}
			break;
		case FolderKind.Personal:
			result = GetShellFolderPath(CsidlWindows);
			break;
		default:
			result = Environment.GetFolderPath((Environment.SpecialFolder)kind);
			break;
		}
		return result;
	}

	public static string ProgramFilesRoot
	{
		get
		{
			// The value is cached only once non-empty, so a failed lookup is retried on the next
			// read. On 64-bit systems the path comes from the CommonAppData kind, which maps to
			// shell code 42.
			if (string.IsNullOrEmpty(programFilesRoot))
			{
				if (Environment.Is64BitOperatingSystem)
				{
					programFilesRoot = GetFolderPathByKind(FolderKind.CommonAppData);
				}
				else
				{
					programFilesRoot = GetFolderPathByKind(FolderKind.Documents);
				}
			}
			return programFilesRoot;
		}
	}

	public static string LocalRoot
	{
		get
		{
			if (string.IsNullOrEmpty(localRoot))
			{
				// FindInstallFolder returns "" on failure, which is treated as not cached, so each
				// read searches again until a path is found.
				localRoot = FindInstallFolder();
			}
			return localRoot;
		}
	}

	private static string FindInstallFolder()
	{
		string text = null;
		try
		{
			// The Documents kind path is accepted only after normalization and only if that
			// directory exists. Otherwise the registry is tried.
			if (Environment.Is64BitOperatingSystem)
			{
				text = GetFolderPathByKind(FolderKind.Documents);
				if (!string.IsNullOrEmpty(text))
				{
					text = NormalizeFolder(text);
					if (Directory.Exists(text))
					{
						return text;
					}
				}
			}
			// Reads a decoded value name under a decoded HKLM subkey. A non-string value makes the
			// cast throw, and the empty catch swallows it. The finally block closes the opened
			// key.
			RegistryKey registryKey = Registry.LocalMachine;
			RegistryKey registryKey2 = null;
			try
			{
				string keyName = TimestampForm.DecodeString("", 2);
				string valueName = TimestampForm.DecodeString("", 2);
				registryKey2 = registryKey.OpenSubKey(keyName);
				if (registryKey2 != null)
				{
					string value = (string)registryKey2.GetValue(valueName);
					if (!string.IsNullOrEmpty(value))
					{
						text = value;
						text = NormalizeFolder(text);
						if (Directory.Exists(text))
						{
							return text;
						}
					}
				}
			}
			catch
			{
			}
			finally
			{
				if (registryKey2 != null)
				{
					registryKey2.Close();
				}
			}
		}
		catch
		{
		}
		// Reached when every candidate is missing or any step threw.
		return "";
	}

	private static string NormalizeFolder(string path)
	{
		if (string.IsNullOrEmpty(path))
		{
			return path;
		}
		// Trailing slashes are removed before the marker is stripped, so "X\" becomes "X".
		path = path.TrimEnd('/', '\\');
		if (path.Contains(pathMarker))
		{
			path = path.Replace(pathMarker, "");
		}
		return path;
	}

	public static int LastErrorCode
	{
		get
		{
			return lastErrorCode;
		}
		private set
		{
			lastErrorCode = value;
		}
	}

	private static string GetShellFolderPath(int folder)
	{
		string result = null;
		try
		{
			LastErrorCode = 0;
			// 260 characters is the Windows MAX_PATH buffer the shell call expects.
			StringBuilder @out = new StringBuilder(260);
			if (!SHGetSpecialFolderPath(IntPtr.Zero, @out, folder, createFolders))
			{
				// The Win32 error is captured right after the failed call, before other calls
				// could overwrite it.
				LastErrorCode = Marshal.GetLastWin32Error();
				string text = @out.ToString();
				if (!string.IsNullOrEmpty(text))
				{
					char[] invalidPathChars = Path.GetInvalidPathChars();
					// Partial output containing invalid path characters is discarded, so the
					// method returns "" with code 2. Otherwise whatever the buffer holds is
					// returned.
					if (text.IndexOfAny(invalidPathChars) >= 0)
					{
						@out.Clear();
						LastErrorCode = 2;
					}
				}
			}
			result = @out.ToString();
		}
		catch
		{
			// Exceptions, such as a missing entry point, yield "" and code 1.
			LastErrorCode = 1;
			result = "";
		}
		return result;
	}

	/// <summary>
	/// Builds "value + decoded separator + name" for every enum name, pairing GetNames and
	/// GetValues by index. Both are ordered by value, so aliases such as SystemAlias appear with
	/// their shared number.
	/// </summary>
	public static string[] FormatEnumEntries()
	{
		string[] names = Enum.GetNames(typeof(FolderKind));
		Array values = Enum.GetValues(typeof(FolderKind));
		string[] array = new string[names.Length];
		int num = 0;
		while (true)
		{
			if (num < names.Length)
			{
				int num2 = (int)values.GetValue(num);
				array[num] = num2 + TimestampForm.DecodeString("", 18) + names.GetValue(num)?.ToString();
				num++;
				continue;
			}
			return array;
		}
	}

	public static string[] GetFolderKindDescriptions()
	{
		string[] names = Enum.GetNames(typeof(FolderKind));
		Array values = Enum.GetValues(typeof(FolderKind));
		string[] array = new string[values.Length];
		int num = 0;
		while (true)
		{
			if (num < names.Length)
			{
				try
				{
					FolderKind kind = (FolderKind)values.GetValue(num);
					// Each kind's path is looked up in its own try block, so one failing kind
					// records its exception message and the loop continues.
					array[num] = names[num] + TimestampForm.DecodeString("", 12) + GetFolderPathByKind(kind);
				}
				catch (Exception ex)
				{
					array[num] = names[num] + TimestampForm.DecodeString("", 12) + TimestampForm.DecodeString("", 12) + ex.Message + TimestampForm.DecodeString("", 12);
				}
				num++;
				continue;
			}
			return array;
		}
	}

	private static string EnsureTrailingSeparator(string path)
	{
		string text = new string('\\', 1);
		if (string.IsNullOrEmpty(path))
		{
			return path;
		}
		if (!path.EndsWith(text))
		{
			path += text;
		}
		return path;
	}

	/// <summary>
	/// Both sides get a trailing backslash and are compared case-insensitively. For example,
	/// "C:\Windows" equals "c:\windows\". Lookup errors for single kinds are skipped.
	/// </summary>
	public static bool MatchesFolderKind(string path)
	{
		try
		{
			if (string.IsNullOrEmpty(path))
			{
				return false;
			}
			path = EnsureTrailingSeparator(path);
			Array values = Enum.GetValues(typeof(FolderKind));
			if (values == null || values.Length <= 0)
			{
				return false;
			}
			for (int index = 0; index < values.Length; index++)
			{
				try
				{
					string text = GetFolderPathByKind((FolderKind)values.GetValue(index));
					text = EnsureTrailingSeparator(text);
					if (string.Compare(path, text, true) == 0)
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

	public static bool MatchesAnyFolder(string path)
	{
		try
		{
			if (string.IsNullOrEmpty(path))
			{
				return false;
			}
			path = EnsureTrailingSeparator(path);
			Array array = Enum.GetValues(typeof(FolderKind));
			if (array != null && array.Length > 0)
			{
				for (int num = 0; num < array.Length; num++)
				{
					try
					{
						string text = GetFolderPathByKind((FolderKind)array.GetValue(num));
						text = EnsureTrailingSeparator(text);
						if (string.Compare(path, text, true) == 0)
						{
							return true;
						}
					}
					catch
					{
					}
				}
			}
			// After the FolderKind pass fails, every Environment.SpecialFolder path is checked the
			// same way.
			Array array2 = Enum.GetValues(typeof(Environment.SpecialFolder));
			if (array2 == null || array2.Length <= 0)
			{
				return false;
			}
			for (int num2 = 0; num2 < array2.Length; num2++)
			{
				try
				{
					string text2 = Environment.GetFolderPath((Environment.SpecialFolder)array2.GetValue(num2));
					text2 = EnsureTrailingSeparator(text2);
					if (string.Compare(path, text2, true) == 0)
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
	/// Trims whitespace, then trailing slashes, then trailing colons, and checks that one character
	/// is left. For example, "C:\" becomes "C", which is true, while "/" becomes "", which is
	/// false.
	/// </summary>
	public static bool IsRootPath(string path)
	{
		if (string.IsNullOrEmpty(path))
		{
			return false;
		}
		path = path.Trim();
		path = path.TrimEnd('\\', '/');
		path = path.TrimEnd(':');
		return path.Length == 1;
	}

	public static bool IsVistaOrLater()
	{
		return Environment.OSVersion.Version.Major >= 6;
	}

	public static string OverrideUserName
	{
		get
		{
			return overrideUserName;
		}
	}

	public static void SetOverrideUserName(string userName)
	{
		if (string.IsNullOrEmpty(userName))
		{
			overrideUserName = "";
		}
		else
		{
			// Stored lowercase so ReplaceUserName can match it against the lowercased path.
			overrideUserName = userName.ToLower();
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
	/// True only when an override name is set, differs from the current user ignoring case, the OS
	/// major version is at least 6, and userOverrideEnabled is set.
	/// </summary>
	public static bool IsUserOverride
	{
		get
		{
			if (string.IsNullOrEmpty(OverrideUserName))
			{
				return false;
			}
			if (string.Compare(OverrideUserName, CurrentUserName, true) == 0)
			{
				return false;
			}
			if (!IsVistaOrLater())
			{
				return false;
			}
			return userOverrideEnabled;
		}
	}

	/// <summary>
	/// Lists the kinds whose paths get the user-name rewrite. CommonFolder, Documents,
	/// CommonAppData and similar kinds are left unchanged.
	/// </summary>
	public static bool IsKnownFolderKind(FolderKind kind)
	{
		switch (kind)
		{
		case FolderKind.NoFolder:
		case FolderKind.Unknown:
		case FolderKind.SystemFolder:
		case FolderKind.ProgramFiles:
		case FolderKind.VideosFolder:
		case FolderKind.Templates:
		case FolderKind.MusicFolder:
		case FolderKind.PicturesFolder:
		case FolderKind.Cookies:
		case FolderKind.NetworkFolder:
		case FolderKind.Fonts:
		case FolderKind.UserProfile:
		case FolderKind.Home:
		case FolderKind.LocalAppData:
		case FolderKind.Recent:
		case FolderKind.Startup:
		case FolderKind.Cache:
		case FolderKind.Favorites:
			return true;
		default:
			return false;
		}
	}

	private static string ReplaceUserName(string path)
	{
		try
		{
			if (string.IsNullOrEmpty(path))
			{
				return path;
			}
			// Matching uses the lowercased path. A match returns the whole path lowercased, while
			// a miss returns the input unchanged.
			string text = path.ToLower();
			string separator = TimestampForm.DecodeString("", 19);
			string text2 = separator + OverrideUserName + separator;
			string text3 = separator + CurrentUserName + separator;
			if (!text.Contains(text3))
			{
				return path;
			}
			// With separator s, each "s+current+s" becomes "s+override+s", so only whole path
			// segments are swapped.
			return text.Replace(text3, text2);
		}
		catch
		{
			return path;
		}
	}
}
