using System;
using System.Diagnostics;
using System.IO;
using System.Security.AccessControl;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Text;
using System.Windows.Forms;

/// <summary>File facts the checks report: size, dates, version resources and a hash.</summary>
public static class FileFacts
{
	public static long GetFileSize(string path)
	{
		try
		{
			return File.Exists(path) ? new FileInfo(path).Length : 0L;
		}
		catch (Exception)
		{
			return 0L;
		}
	}

	public static DateTime GetLastWriteTime(string path)
	{
		try
		{
			return File.Exists(path) ? File.GetLastWriteTime(path) : DateTime.MinValue;
		}
		catch (Exception)
		{
			return DateTime.MinValue;
		}
	}

	private static FileVersionInfo Info(string path)
	{
		try
		{
			return File.Exists(path) ? FileVersionInfo.GetVersionInfo(path) : null;
		}
		catch (Exception)
		{
			return null;
		}
	}

	public static Version GetFileVersionQuad(string path)
	{
		FileVersionInfo info = Info(path);
		return info == null ? new Version(0, 0, 0, 0) : new Version(info.FileMajorPart, info.FileMinorPart, info.FileBuildPart, info.FilePrivatePart);
	}

	public static Version GetFileVersionTriple(string path)
	{
		FileVersionInfo info = Info(path);
		return info == null ? new Version(0, 0, 0) : new Version(info.FileMajorPart, info.FileMinorPart, info.FileBuildPart);
	}

	public static string GetProductVersion(string path)
	{
		FileVersionInfo info = Info(path);
		return info == null ? null : info.ProductVersion;
	}

	public static string GetSpecialBuild(string path)
	{
		FileVersionInfo info = Info(path);
		return info == null ? null : info.SpecialBuild;
	}

	public static string ComputeSha256(string path)
	{
		try
		{
			using (SHA256 sha = SHA256.Create())
			using (FileStream stream = File.OpenRead(path))
			{
				return BitConverter.ToString(sha.ComputeHash(stream)).Replace("-", "");
			}
		}
		catch (Exception)
		{
			return null;
		}
	}

	/// <summary>Gives everyone full control of the file or folder; false when that is refused.</summary>
	public static bool GrantWorldAccess(string path)
	{
		return FolderVisibility.Grant(path, new SecurityIdentifier(WellKnownSidType.WorldSid, null), false);
	}
}

/// <summary>Reports and changes the access rights of folders.</summary>
public static class FolderVisibility
{
	/// <summary>A report of what the current user may do in the folder (read, write, list), one line each.</summary>
	public static string DescribeAccess(string prefix, string folder, bool read, bool write, bool list)
	{
		StringBuilder text = new StringBuilder();
		if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
		{
			return prefix + "Folder not found: " + folder;
		}
		if (list)
		{
			bool ok = true;
			try
			{
				Directory.GetFileSystemEntries(folder);
			}
			catch (Exception)
			{
				ok = false;
			}
			text.AppendLine(prefix + "List: " + (ok ? "allowed" : "denied"));
		}
		if (read)
		{
			bool ok = true;
			try
			{
				foreach (string file in Directory.GetFiles(folder))
				{
					using (File.OpenRead(file))
					{
					}
					break;
				}
			}
			catch (Exception)
			{
				ok = false;
			}
			text.AppendLine(prefix + "Read: " + (ok ? "allowed" : "denied"));
		}
		if (write)
		{
			bool ok = true;
			string probe = Path.Combine(folder, "fm" + Guid.NewGuid().ToString("N") + ".tmp");
			try
			{
				File.WriteAllText(probe, "");
				File.Delete(probe);
			}
			catch (Exception)
			{
				ok = false;
			}
			text.Append(prefix + "Write: " + (ok ? "allowed" : "denied"));
		}
		return text.ToString().TrimEnd();
	}

	internal static bool Grant(string path, IdentityReference who, bool recursive)
	{
		try
		{
			InheritanceFlags inherit = recursive ? InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit : InheritanceFlags.None;
			if (Directory.Exists(path))
			{
				DirectoryInfo info = new DirectoryInfo(path);
				DirectorySecurity security = info.GetAccessControl();
				security.AddAccessRule(new FileSystemAccessRule(who, FileSystemRights.FullControl, inherit, PropagationFlags.None, AccessControlType.Allow));
				info.SetAccessControl(security);
				return true;
			}
			if (File.Exists(path))
			{
				FileSecurity security = File.GetAccessControl(path);
				security.AddAccessRule(new FileSystemAccessRule(who, FileSystemRights.FullControl, AccessControlType.Allow));
				File.SetAccessControl(path, security);
				return true;
			}
		}
		catch (Exception)
		{
		}
		return false;
	}

	/// <summary>Everyone gets full control of the folder.</summary>
	public static bool GrantAccessToDirectory(string folder, bool recursive)
	{
		return Grant(folder, new SecurityIdentifier(WellKnownSidType.WorldSid, null), recursive);
	}

	/// <summary>The built-in users group gets full control of the folder.</summary>
	public static bool GrantUserAccess(string folder, bool recursive)
	{
		return Grant(folder, new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null), recursive);
	}

	/// <summary>The current user gets full control of the folder.</summary>
	public static bool SetDirectoryAccess(string folder, bool recursive)
	{
		try
		{
			return Grant(folder, WindowsIdentity.GetCurrent().User, recursive);
		}
		catch (Exception)
		{
			return false;
		}
	}
}

/// <summary>Facts about the user and the command line.</summary>
public static class IoHelper
{
	/// <summary>The command-line switch that asks for the support details in the log file name.</summary>
	public static string SwitchName = "-support";

	public static bool IsAdministrator()
	{
		try
		{
			return new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator);
		}
		catch (Exception)
		{
			return false;
		}
	}

	/// <summary>True when the program was started with SwitchName.</summary>
	public static bool HasOption()
	{
		foreach (string argument in Environment.GetCommandLineArgs())
		{
			if (string.Compare(argument.Split('=')[0], SwitchName, true) == 0)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>True for a user without administrator rights.</summary>
	public static bool IsRestricted()
	{
		return !IsAdministrator();
	}

	/// <summary>True on the Windows NT family the checks are written for.</summary>
	public static bool IsSupported()
	{
		return Environment.OSVersion.Platform == PlatformID.Win32NT;
	}

	public static bool IsUserInteractive()
	{
		return Environment.UserInteractive;
	}
}

/// <summary>Keeps the text of the log view's session so that it can be written to a log file.</summary>
public static class LogSession
{
	private static readonly StringBuilder session = new StringBuilder();

	/// <summary>Adds one log line to the session text.</summary>
	public static void Add(LogRecord record)
	{
		if (record != null)
		{
			lock (session)
			{
				session.AppendLine(record.ToString());
			}
		}
	}

	/// <summary>Starts a new session text.</summary>
	public static void StartSession()
	{
		lock (session)
		{
			session.Length = 0;
		}
	}

	/// <summary>Lets the window repaint while a run goes on.</summary>
	public static void Repaint()
	{
		Application.DoEvents();
	}

	/// <summary>Ends the analysis part of a run (the window repaints).</summary>
	public static void EndAnalysis()
	{
		Application.DoEvents();
	}

	/// <summary>Ends a run (the window repaints).</summary>
	public static void EndRun()
	{
		Application.DoEvents();
	}

	/// <summary>Writes the session text to the file.</summary>
	public static void Create(string path)
	{
		string folder = Path.GetDirectoryName(path);
		if (!string.IsNullOrEmpty(folder) && !Directory.Exists(folder))
		{
			Directory.CreateDirectory(folder);
		}
		lock (session)
		{
			File.WriteAllText(path, session.ToString());
		}
	}
}
