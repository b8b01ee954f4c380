using System;
using System.IO;
using Microsoft.Win32;

/// <summary>The collect and report steps of one PSCAD install (RegistryCache runs one for each install key).</summary>
public partial class DiagnosticReporter : ReportBase, IPipeline
{
	/// <summary>Forgets the folders read before.</summary>
	private void ResetPaths()
	{
		this.SetDirectory(null);
		this.SetName(null);
	}

	/// <summary>True when the install key names no existing program folder.</summary>
	private bool HasInvalidState()
	{
		return string.IsNullOrEmpty(this.Directory()) || !System.IO.Directory.Exists(this.Directory())
			|| !File.Exists(Path.Combine(this.Directory(), ExecutableName));
	}

	/// <summary>Reads the install folder and the product facts of the install key.</summary>
	public override void RunFirst()
	{
		ResetPaths();
		try
		{
			using (RegistryKey root = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, this.RegistryView()))
			using (RegistryKey key = root.OpenSubKey(this.Location()))
			{
				if (key == null)
				{
					return;
				}
				this.SetDirectory(Convert.ToString(key.GetValue("InstallDir")));
				this.SetVersion(Convert.ToString(key.GetValue("Version")));
				this.SetEdition(Convert.ToString(key.GetValue("Edition")));
				this.SetAuthor(Convert.ToString(key.GetValue("Publisher")));
				this.SetEnabled(!HasInvalidState());
			}
		}
		catch (Exception ex)
		{
			this.SetDescription(ex.Message);
		}
	}

	public override void RunSecond()
	{
		Execute2();
	}

	public override void RunThird()
	{
		ReportBase.WriteLine(ReportBase.BasePrefix + ProductName + " " + this.DisplayName() + ": " + (this.Directory() ?? "(no folder)"));
		for (int i = 0; i < Writer.Count(); i++)
		{
			CacheEntry entry = (CacheEntry)Writer.Items()[i];
			ReportBase.WriteEntry(entry.Value(), ReportBase.ItemIndent + entry.Key());
		}
	}
}
