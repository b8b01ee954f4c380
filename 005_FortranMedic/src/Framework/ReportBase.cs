using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Base of the diagnostic checks. RunFirst collects, RunSecond analyses (through p or v), RunThird writes the
/// report. The static members write report lines as LogRecords to the handlers added to Logged.
/// </summary>
public abstract class ReportBase
{
	public static string BasePrefix = "    ";
	public static string Indent = "    ";
	public static string ItemIndent = "        ";
	public static string DetailPrefix = "        ";
	public static string DetailIndent = "            ";
	public static string ShortIndent = "  ";
	public static string PlusPrefix = "    + ";
	public static string MinusPrefix = "    - ";
	public static string WideIndent = "      ";
	public static string StarPrefix = "  * ";
	public static string ArrowPrefix = "  > ";
	public static string Bullet = "  * ";
	public static string ListHeader = "  ";
	public static string ItemPrefix = "      ";
	public static string SubItemPrefix = "          ";
	public static string SectionPrefix = "  ";
	public static string Separator = "----------------------------------------";
	public static string PrimaryDistribution = "Primary";
	public static string SecondaryDistribution = "Secondary";
	public static string ArchiveDistribution = "Archive";

	/// <summary>Receives every report line.</summary>
	public static event HostAdapter Logged;

	/// <summary>Collects (checks without a collect step do nothing here).</summary>
	public virtual void RunFirst()
	{
	}

	/// <summary>Analyses what was collected.</summary>
	public virtual void RunSecond()
	{
		Analyse();
	}

	/// <summary>Writes the report.</summary>
	public virtual void RunThird()
	{
	}

	protected virtual void Analyse()
	{
	}

	protected virtual void ReadRegistryEntries()
	{
	}

	private static void Write(LogRecord record)
	{
		HostAdapter handler = Logged;
		if (handler != null)
		{
			handler(null, record);
		}
	}

	/// <summary>A blank line between report sections.</summary>
	public static void WriteBlankLine()
	{
		Write(new LogRecord(ErrorCategory.Value0, ""));
	}

	/// <summary>A plain report line.</summary>
	public static void WriteLine(string text)
	{
		Write(new LogRecord(ErrorCategory.Value0, text));
	}

	/// <summary>A heading (emphasised when the flag is set).</summary>
	public static void WriteHeading(string text, bool emphasis)
	{
		Write(new LogRecord(ErrorCategory.Value0, text, emphasis));
	}

	/// <summary>A report line linked to the action id that Reporter gave (null: no action).</summary>
	public static void WriteEntry(object actionId, string text)
	{
		Write(new LogRecord(actionId, ErrorCategory.Value0, text));
	}

	/// <summary>An error line linked to an action id.</summary>
	public static void WriteError(object actionId, string text)
	{
		Write(new LogRecord(actionId, ErrorCategory.Value7, text));
	}

	/// <summary>A detail (debug) line.</summary>
	public static void WriteDetail(string text)
	{
		Write(new LogRecord(ErrorCategory.Value3, text));
	}

	/// <summary>A warning line.</summary>
	public static void WriteWarning(string text)
	{
		Write(new LogRecord(ErrorCategory.Value6, text));
	}

	/// <summary>True on a 64-bit operating system.</summary>
	public static bool Is64BitSystem()
	{
		return Environment.Is64BitOperatingSystem;
	}

	public static void AddLine(string text) { WriteLine(text); }

	public static void AppendLine(string text) { WriteLine(text); }

	public static void AddToReport(string text) { WriteLine(text); }

	public static void AddRow(object actionId, string text) { WriteEntry(actionId, text); }

	public static void AddItem(object actionId, string text) { WriteEntry(actionId, text); }

	public static void WriteMessage(object actionId, string text) { WriteEntry(actionId, text); }

	public static void WriteTitle(string text, bool emphasis) { WriteHeading(text, emphasis); }

	public static void AddHeading(string text, bool emphasis) { WriteHeading(text, emphasis); }

	public static void NewLine() { WriteBlankLine(); }

	public static void AddSpacer() { WriteBlankLine(); }

	public static void AddBlankLine() { WriteBlankLine(); }

	public static void StartGroup() { WriteBlankLine(); }

	public static void Reset() { WriteBlankLine(); }

	public static void Out(string text) { WriteLine(text); }

	public static void WriteText(string text) { WriteLine(text); }

	public static void WriteItem(object actionId, string text) { WriteEntry(actionId, text); }

	public static void Report(object actionId, string text) { WriteEntry(actionId, text); }

	public static void Report(string text, bool emphasis) { WriteHeading(text, emphasis); }

	public static void Report(string text) { WriteLine(text); }

	public static void NewSection() { WriteBlankLine(); }

	public static void WriteLinkedEntry(object actionId, string text) { WriteEntry(actionId, text); }

	/// <summary>The value with its environment references expanded.</summary>
	protected static string ExpandValue(string value) { return IMessage.ExpandVariables(value); }

	/// <summary>The files of the list that exist.</summary>
	protected string[] ExistingFiles(string[] files)
	{
		List<string> found = new List<string>();
		foreach (string file in files ?? new string[0])
		{
			if (!string.IsNullOrEmpty(file) && File.Exists(file))
			{
				found.Add(file);
			}
		}
		return found.ToArray();
	}

	/// <summary>The existing files of the list built for 64-bit (wide) or 32-bit machines, by their PE header.</summary>
	protected string[] FilesForPlatform(string[] files, bool wide)
	{
		List<string> found = new List<string>();
		foreach (string file in ExistingFiles(files))
		{
			try
			{
				using (BinaryReader reader = new BinaryReader(File.OpenRead(file)))
				{
					reader.BaseStream.Seek(0x3C, SeekOrigin.Begin);
					reader.BaseStream.Seek(reader.ReadInt32() + 4, SeekOrigin.Begin);
					ushort machine = reader.ReadUInt16();
					if ((machine == 0x8664) == wide)
					{
						found.Add(file);
					}
				}
			}
			catch (Exception)
			{
			}
		}
		return found.ToArray();
	}

	/// <summary>The entries that contain the text (and, when given, the second text).</summary>
	protected string[] EntriesContaining(string[] entries, string text, string also)
	{
		return PathSplitter.EntriesContaining(PathSplitter.Join(entries), text, also);
	}

	public static void Clear() { WriteBlankLine(); }

	public static void Open(string text, bool emphasis) { WriteHeading(text, emphasis); }

	public static void Info(string text) { WriteLine(text); }

	/// <summary>Writes a prepared record.</summary>
	public static void WriteRecord(LogRecord record)
	{
		if (record != null)
		{
			Write(record);
		}
	}

	/// <summary>The entries of a ';'-separated list value.</summary>
	protected string[] SplitList(string value)
	{
		return PathSplitter.Split(value);
	}

	/// <summary>The files under the folder that match the pattern.</summary>
	protected string[] FindFiles(string folder, string pattern, SearchOption option)
	{
		try
		{
			if (!string.IsNullOrEmpty(folder) && Directory.Exists(folder))
			{
				return Directory.GetFiles(folder, pattern, option);
			}
		}
		catch (Exception)
		{
		}
		return new string[0];
	}

	/// <summary>True when the entry is one of the paths.</summary>
	protected bool ContainsEntry(string[] paths, string entry)
	{
		return PathSplitter.Contains(paths, entry);
	}

	/// <summary>The files in the folder that match the pattern (none when the folder is missing).</summary>
	protected string[] FilesIn(string folder, string pattern)
	{
		try
		{
			if (!string.IsNullOrEmpty(folder) && Directory.Exists(folder))
			{
				return Directory.GetFiles(folder, string.IsNullOrEmpty(pattern) ? "*" : pattern);
			}
		}
		catch (Exception)
		{
		}
		return new string[0];
	}

	/// <summary>
	/// The folders of a path list (separated by ';') that hold the file, looked for in the folder itself or,
	/// when subFolder is given, in that subfolder.
	/// </summary>
	protected string[] FoldersHolding(string pathList, string fileName, string subFolder)
	{
		List<string> found = new List<string>();
		if (string.IsNullOrEmpty(pathList) || string.IsNullOrEmpty(fileName))
		{
			return found.ToArray();
		}
		foreach (string entry in pathList.Split(';'))
		{
			try
			{
				string folder = Environment.ExpandEnvironmentVariables(entry.Trim().Trim('"'));
				if (folder.Length == 0)
				{
					continue;
				}
				string look = string.IsNullOrEmpty(subFolder) ? folder : Path.Combine(folder, subFolder);
				if (File.Exists(Path.Combine(look, fileName)) && !found.Contains(folder))
				{
					found.Add(folder);
				}
			}
			catch (Exception)
			{
			}
		}
		return found.ToArray();
	}
}
