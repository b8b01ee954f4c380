/*
 * Checks for a fixed library file in a given folder, or in the running executable's folder when
 * none is given, and records its path, whether it exists, its four-part file version and its size
 * in bytes. The properties keep their constructor defaults until ReadFileInfo runs, and every
 * failure inside it is swallowed, leaving any value not yet set unchanged.
 */
using System;
using System.Diagnostics;
using System.IO;

public class FileInspector
{
	private const string LibraryFileName = "sx32w.dll";

	private string filePath;

	private bool exists;

	private string fileVersion;

	private string fileSize;

	[NonSerialized]
	internal string Note;

	public string FilePath
	{
		get
		{
			return this.filePath;
		}
		private set
		{
			this.filePath = value;
		}
	}

	public bool Exists
	{
		get
		{
			return this.exists;
		}
		private set
		{
			this.exists = value;
		}
	}

	public string FileVersion
	{
		get
		{
			return this.fileVersion;
		}
		private set
		{
			this.fileVersion = value;
		}
	}

	public string FileSize
	{
		get
		{
			return this.fileSize;
		}
		private set
		{
			this.fileSize = value;
		}
	}

	public FileInspector()
	{
		this.FilePath = null;
		this.Exists = false;
		this.FileVersion = null;
		this.FileSize = null;
	}

	public void ReadFileInfo(string folder)
	{
		try
		{
			if (string.IsNullOrEmpty(folder))
			{
				// A null or empty folder falls back to the directory of the process's main module.
				folder = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName);
			}
			this.FilePath = Path.Combine(folder, "sx32w.dll");
			this.Exists = File.Exists(this.FilePath);
			if (!this.Exists)
			{
				// A missing file leaves FileVersion and FileSize as they were.
				return;
			}
			try
			{
				FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(this.FilePath);
				Version version = new Version(versionInfo.FileMajorPart, versionInfo.FileMinorPart, versionInfo.FileBuildPart, versionInfo.FilePrivatePart);
				this.FileVersion = version.ToString();
			}
			catch
			{
			}
			try
			{
				FileInfo fileInfo = new FileInfo(this.FilePath);
				long length = fileInfo.Length;
				// Stored as a decimal string, such as "40960".
				this.FileSize = length.ToString();
			}
			catch
			{
			}
		}
		catch
		{
		}
	}
}
