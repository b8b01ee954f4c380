using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;

/// <summary>Removes an entry from a machine list variable (PATH), after asking.</summary>
public class MachinePathEntryRemover : IMessage
{
	private readonly string name;
	private readonly string value;

	public MachinePathEntryRemover(string name, string value)
	{
		this.name = name;
		this.value = value;
	}

	public override bool Execute()
	{
		if (MessageBox.Show("Remove '" + value + "' from the machine variable " + name + "?", "Environment variable", MessageBoxButtons.OKCancel) != DialogResult.OK)
		{
			return false;
		}
		try
		{
			return EnvVarEditor.RemovePathEntry(EnvironmentVariableTarget.Machine, name, value);
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message, "Environment variable");
			return false;
		}
	}
}

/// <summary>Removes the repeats of an entry from a list variable, keeping the one at the position.</summary>
public class EnvironmentVariableRetry : IMessage
{
	private readonly EnvironmentVariableTarget target;
	private readonly string name;
	private readonly string value;
	private readonly int position;

	public EnvironmentVariableRetry(EnvironmentVariableTarget target, string name, string value, int position)
	{
		this.target = target;
		this.name = name;
		this.value = value;
		this.position = position;
	}

	/// <summary>The list without the repeats of the value; the entry at the position stays.</summary>
	public static string[] WithoutRepeats(string[] entries, string value, int position)
	{
		List<string> kept = new List<string>();
		string[] normal = PathSplitter.Normalize(entries);
		string wanted = PathSplitter.Normalize(new[] { value })[0];
		for (int i = 0; i < entries.Length; i++)
		{
			if (i == position || !string.Equals(normal[i], wanted, StringComparison.OrdinalIgnoreCase))
			{
				kept.Add(entries[i]);
			}
		}
		return kept.ToArray();
	}

	public override bool Execute()
	{
		if (MessageBox.Show("Remove the repeats of '" + value + "' from " + name + " (" + target + ")?", "Environment variable", MessageBoxButtons.OKCancel) != DialogResult.OK)
		{
			return false;
		}
		try
		{
			string[] entries = PathSplitter.Split(Environment.GetEnvironmentVariable(name, target));
			return EnvVarEditor.SetVariable(target, name, PathSplitter.Join(WithoutRepeats(entries, value, position)));
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message, "Environment variable");
			return false;
		}
	}
}

/// <summary>Writes a settings file of an install again from the lines of its template, after asking.</summary>
public class TextLinesFileWriter : IMessage
{
	private readonly string folder;
	private readonly string fileName;

	public TextLinesFileWriter(string folder, string fileName)
	{
		this.folder = folder;
		this.fileName = fileName;
	}

	public override bool Execute()
	{
		string path = Path.Combine(folder ?? "", fileName ?? "");
		string template = path + ".default";
		if (!File.Exists(template))
		{
			MessageBox.Show("There is no template " + template + " to restore " + path + " from.", "Restore file");
			return false;
		}
		if (MessageBox.Show("Restore " + path + " from " + template + "?", "Restore file", MessageBoxButtons.OKCancel) != DialogResult.OK)
		{
			return false;
		}
		File.WriteAllLines(path, File.ReadAllLines(template));
		return true;
	}
}

/// <summary>Sets a registry value to the text made of its two parts and keeps a .reg copy of the change in a file.</summary>
public class FileImportTask : IMessage
{
	private readonly string file;
	private readonly string key;
	private readonly string valueName;
	private readonly string first;
	private readonly string second;

	public FileImportTask(string file, string key, string valueName, string first, string second)
	{
		this.file = file;
		this.key = key;
		this.valueName = valueName;
		this.first = first;
		this.second = second;
	}

	public override bool Execute()
	{
		string value = (first ?? "") + (second ?? "");
		if (MessageBox.Show("Set HKEY_CURRENT_USER\\" + key + " " + valueName + " = " + value + "?", "Registry", MessageBoxButtons.OKCancel) != DialogResult.OK)
		{
			return false;
		}
		try
		{
			using (RegistryKey target = Registry.CurrentUser.CreateSubKey(key))
			{
				target.SetValue(valueName ?? "", value);
			}
			if (!string.IsNullOrEmpty(file))
			{
				File.WriteAllText(Path.Combine(Path.GetTempPath(), Path.GetFileName(file)), "Windows Registry Editor Version 5.00\r\n\r\n[HKEY_CURRENT_USER\\" + key + "]\r\n\"" + valueName + "\"=\"" + value.Replace("\\", "\\\\") + "\"\r\n");
			}
			return true;
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message, "Registry");
			return false;
		}
	}
}
