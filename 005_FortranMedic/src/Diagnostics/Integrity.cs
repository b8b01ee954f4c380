using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using Microsoft.Win32;
using System.Windows.Forms;

/// <summary>
/// Checks the program file the tool runs from: its PE section table must list exactly the expected sections,
/// in order. Read from the file itself (managed), so it works where GetModuleHandle does not.
/// </summary>
public static class ModuleIntegrity
{
	/// <summary>The file of the assembly's main module.</summary>
	public static string GetModuleHandle(Assembly assembly)
	{
		return assembly == null ? null : assembly.ManifestModule.FullyQualifiedName;
	}

	/// <summary>The names of the PE sections of the file, in order.</summary>
	public static string[] ReadSections(string file)
	{
		List<string> names = new List<string>();
		using (BinaryReader reader = new BinaryReader(File.OpenRead(file)))
		{
			if (reader.ReadUInt16() != 0x5A4D)
			{
				throw new BadImageFormatException("No MZ header", file);
			}
			reader.BaseStream.Seek(0x3C, SeekOrigin.Begin);
			int pe = reader.ReadInt32();
			reader.BaseStream.Seek(pe, SeekOrigin.Begin);
			if (reader.ReadUInt32() != 0x00004550)
			{
				throw new BadImageFormatException("No PE header", file);
			}
			reader.ReadUInt16();
			int count = reader.ReadUInt16();
			reader.BaseStream.Seek(12, SeekOrigin.Current);
			int optionalSize = reader.ReadUInt16();
			reader.ReadUInt16();
			reader.BaseStream.Seek(optionalSize, SeekOrigin.Current);
			for (int i = 0; i < count; i++)
			{
				names.Add(Encoding.ASCII.GetString(reader.ReadBytes(8)).TrimEnd('\0'));
				reader.BaseStream.Seek(32, SeekOrigin.Current);
			}
		}
		return names.ToArray();
	}

	/// <summary>True when the file's sections are exactly the three expected ones, in order.</summary>
	public static bool VerifySections(string module, string first, string second, string third)
	{
		try
		{
			string[] sections = ReadSections(module);
			return sections.Length == 3 && sections[0] == first && sections[1] == second && sections[2] == third;
		}
		catch (Exception)
		{
			return false;
		}
	}
}

/// <summary>Writes a DWORD registry value (and tells whether it was there already).</summary>
public class RegistryValueSetter : IMessage
{
	private readonly string description;
	private readonly string target;
	private readonly RegistryHive hive;
	private readonly RegistryView view;
	private readonly string subKey;
	private readonly string valueName;
	private readonly long value;
	private bool existed;

	public RegistryValueSetter(string description, string target, RegistryHive hive, RegistryView view, string subKey, string valueName, long value)
	{
		this.description = description;
		this.target = target;
		this.hive = hive;
		this.view = view;
		this.subKey = subKey;
		this.valueName = valueName;
		this.value = value;
	}

	/// <summary>True when the value was set before this write.</summary>
	public bool ValueExisted()
	{
		return existed;
	}

	public override bool Execute()
	{
		if (description != null && MessageBox.Show(description, target, MessageBoxButtons.OKCancel) != DialogResult.OK)
		{
			return false;
		}
		try
		{
			using (RegistryKey root = RegistryKey.OpenBaseKey(hive, view))
			using (RegistryKey key = root.CreateSubKey(subKey))
			{
				existed = key.GetValue(valueName) != null;
				key.SetValue(valueName, (int)value, RegistryValueKind.DWord);
				return Convert.ToInt64(key.GetValue(valueName)) == value;
			}
		}
		catch (Exception)
		{
			return false;
		}
	}
}
