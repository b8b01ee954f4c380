/*
 * Inspects registry class registrations for a Fortran compiler in both the 32-bit and 64-bit
 * registry views and reports where they point. RunFirst resolves each of the five ProbeNames per
 * view through OpenEntry, which reads a source value and then follows it to a second key to get a
 * target path, filling entries32 and entries64. RunThird must come after RunFirst. It reduces each
 * array to its distinct target paths, then prints one path when all probes agree, or a padded
 * per-probe list plus a warning when they differ. Each path is checked on disk through ReportFile,
 * and registry and report errors are swallowed throughout.
 */
using System;
using System.Collections;
using System.IO;
using Microsoft.Win32;

public class CompilerRegistrationCheck : ReportBase, IPipeline
{
	public static readonly string[] ProbeNames;

	private static readonly int ProbeCount;

	/// <summary>
	/// Resolved pairs for the 32-bit view, one slot per entry of ProbeNames and in the same order.
	/// </summary>
	private DirectoryPair[] entries32;

	private DirectoryPair[] entries64;

	private EntryCache cache;

	[NonSerialized]
	internal string Label;

	public CompilerRegistrationCheck()
	{
		// Five slots match the five ProbeNames. Until RunFirst fills them they stay null, which
		// CollectPaths turns into a single empty path, so RunThird reports ERROR.
		entries32 = new DirectoryPair[5];
		entries64 = new DirectoryPair[5];
		cache = new EntryCache();
	}

	public override void RunFirst()
	{
		entries32 = new DirectoryPair[5];
		entries64 = new DirectoryPair[5];
		int num = 0;
		string[] probeNames = ProbeNames;
		// The slot index num advances in step with i, so entries32[k] belongs to ProbeNames[k];
		// RunThird relies on that pairing when it labels rows.
		for (int i = 0; i < probeNames.Length; i++)
		{
			string text = probeNames[i];
			string text2 = string.Format("", text);
			entries32[num] = OpenEntry(text2, RegistryView.Registry32);
			num++;
		}
		int num2 = 0;
		probeNames = ProbeNames;
		for (int j = 0; j < probeNames.Length; j++)
		{
			string text = probeNames[j];
			string text3 = string.Format("", text);
			entries64[num2] = OpenEntry(text3, RegistryView.Registry64);
			num2++;
		}
	}

	protected void Reset()
	{
		cache = new EntryCache();
	}

	/// <summary>
	/// Never throws: any failure leaves whatever fields were already set, so callers may get a
	/// DirectoryPair whose Source or Target Value is null.
	/// </summary>
	protected DirectoryPair OpenEntry(string keyPath, RegistryView view)
	{
		DirectoryPair result = new DirectoryPair();
		RegistryKey registryKey2 = null;
		RegistryKey registryKey = null;
		try
		{
			registryKey2 = RegistryKey.OpenBaseKey(RegistryHive.ClassesRoot, view);
			if (registryKey2 == null)
			{
				return result;
			}
			try
			{
				try
				{
					result.Source.KeyPath = keyPath;
					result.Source.ValueName = "";
					registryKey = registryKey2.OpenSubKey(result.Source.KeyPath);
					if (registryKey != null)
					{
						object value = registryKey.GetValue(result.Source.ValueName);
						if (value != null)
						{
							result.Source.Value = ValueFlattener.Flatten(value);
						}
					}
				}
				catch
				{
				}
			}
			finally
			{
				if (registryKey != null)
				{
					registryKey.Close();
				}
			}
			// The second lookup runs only when the source value was found and non-empty; that
			// value is appended to a fixed key prefix and opened under the same hive and view.
			try
			{
				try
				{
					if (!string.IsNullOrEmpty(result.Source.Value))
					{
						result.Target.KeyPath = "SOFTWARE\\Frmc\\quarantine" + result.Source.Value + "";
						result.Target.ValueName = "";
						registryKey = registryKey2.OpenSubKey(result.Target.KeyPath);
						if (registryKey != null)
						{
							object value2 = registryKey.GetValue(result.Target.ValueName);
							if (value2 != null)
							{
								result.Target.Value = ValueFlattener.Flatten(value2);
								if (!string.IsNullOrEmpty(result.Target.Value))
								{
									result.Target.Value = result.Target.Value.Trim();
									// Keeps everything up to one character past the first "exe":
									// for the quoted path "C:\f\a.exe" followed by -q, the quote
									// is at 0 and the match at 8, so 12 characters are kept,
									// ending with the closing quote. A match at index 0, or no
									// match, leaves the value unchanged.
									int num = result.Target.Value.IndexOf("exe", 0, StringComparison.InvariantCultureIgnoreCase);
									if (num > 0)
									{
										result.Target.Value = result.Target.Value.Substring(0, num + 4);
									}
								}
							}
						}
					}
				}
				catch
				{
				}
			}
			finally
			{
				if (registryKey != null)
				{
					registryKey.Close();
				}
			}
		}
		catch
		{
		}
		return result;
	}

	/// <summary>
	/// Returns distinct target paths in first-seen order. A null entry, a null Target or a null or
	/// empty value all count as the empty path, so five unresolved probes yield a single empty
	/// string.
	/// </summary>
	private static ArrayList CollectPaths(DirectoryPair[] entries)
	{
		ArrayList arrayList = new ArrayList(5);
		for (int i = 0; i < entries.Length; i++)
		{
			DirectoryPair entry = entries[i];
			string text = (entry != null && entry.Target != null) ? entry.Target.Value : null;
			if (string.IsNullOrEmpty(text))
			{
				text = "";
			}
			if (!arrayList.Contains(text))
			{
				arrayList.Add(text);
			}
		}
		return arrayList;
	}

	/// <summary>
	/// True for null or exactly one distinct path. CollectPaths adds at least one item for a
	/// non-empty array, so a count of two or more means the probes disagree.
	/// </summary>
	private static bool IsUnambiguous(ArrayList paths)
	{
		if (paths == null)
		{
			return true;
		}
		if (paths.Count == 1)
		{
			return true;
		}
		return false;
	}

	public override void RunThird()
	{
		// Padding width comes from "install_dir", the longest of the five names, so every label
		// gets at least one space; "Path" gets 11 - 4 + 1 = 8.
		int width = ProbeNames[1].Length;
		try
		{
			ReportBase.WriteBlankLine();
			ReportBase.WriteHeading("Warnings", true);
			ReportBase.WriteLine("Fortran Compiler [x86]");
			ReportBase.WriteLine(ReportBase.BasePrefix + "Frmc.exe");
			ArrayList arrayList = CollectPaths(entries32);
			if (IsUnambiguous(arrayList))
			{
				// With one distinct path every probe agrees. An empty path still goes to
				// ReportFile so that its ERROR line is written.
				string text = (string)arrayList[0];
				if (!string.IsNullOrEmpty(text))
				{
					ReportBase.WriteLine(string.Format("", ReportBase.Indent, text));
				}
				ReportFile(ReportBase.Indent, text);
			}
			else
			{
				int num = 0;
				DirectoryPair[] array = entries32;
				for (int i = 0; i < array.Length; i++)
				{
					DirectoryPair entry = array[i];
					int num5 = width - ProbeNames[num].Length + 1;
					string text2 = new string(' ', num5);
					ReportBase.WriteLine(string.Format("", ReportBase.Indent, ProbeNames[num], text2, entry.Target.Value));
					num++;
					ReportFile(ReportBase.Indent, entry.Target.Value);
				}
				ReportBase.WriteMessage(Reporter.Create(new TextMessage("")), ReportBase.Bullet + "Multiple Fortran installations were found on your machine - this can lead to unexpected compilation issues.");
			}
			ReportBase.WriteBlankLine();
			ReportBase.WriteLine("Fortran Compiler [x64]");
			ReportBase.WriteLine(ReportBase.BasePrefix + "Frmc.exe");
			arrayList = CollectPaths(entries64);
			if (IsUnambiguous(arrayList))
			{
				string text = (string)arrayList[0];
				if (!string.IsNullOrEmpty(text))
				{
					ReportBase.WriteLine(string.Format("", ReportBase.Indent, text));
				}
				ReportFile(ReportBase.Indent, text);
			}
			else
			{
				int num2 = 0;
				DirectoryPair[] array = entries64;
				for (int j = 0; j < array.Length; j++)
				{
					DirectoryPair entry = array[j];
					int num5 = width - ProbeNames[num2].Length + 1;
					string text2 = new string(' ', num5);
					ReportBase.WriteLine(string.Format("", ReportBase.Indent, ProbeNames[num2], text2, entry.Target.Value));
					num2++;
					ReportFile(ReportBase.Indent, entry.Target.Value);
				}
				ReportBase.WriteMessage(Reporter.Create(new TextMessage("")), ReportBase.Bullet + "Multiple Fortran installations were found on your machine - this can lead to unexpected compilation issues.");
			}
		}
		catch
		{
		}
	}

	/// <summary>
	/// An unset path gives a plain ERROR line, a set path with no file gives ERROR as a warning
	/// message, and an existing file gives a plain line.
	/// </summary>
	private void ReportFile(string indent, string path)
	{
		if (string.IsNullOrEmpty(path))
		{
			ReportBase.WriteLine(indent + ReportBase.BasePrefix + "ERROR");
			return;
		}
		try
		{
			if (!File.Exists(path))
			{
				ReportBase.WriteMessage(Reporter.Create(new TextWarning("")), indent + ReportBase.BasePrefix + "ERROR");
			}
			else
			{
				ReportBase.WriteLine(indent + ReportBase.BasePrefix + "'");
			}
		}
		catch
		{
		}
	}

	static CompilerRegistrationCheck()
	{
		// Order matters: index k pairs with slot k of entries32 and entries64, and index 1
		// supplies the padding width in RunThird.
		ProbeNames = new string[]
		{
			"Path",
			"install_dir",
			"lib",
			"include",
			"Debugger"
		};
		ProbeCount = ProbeNames.Length;
	}
}
