using System;
using System.IO;
using System.Management;
using System.Security.Principal;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;

public partial class CacheBootstrapper : ReportBase
{
	private string GetVersionText()
	{
		try
		{
			Version version = FileFacts.GetFileVersionTriple(this.Label);
			if (version.CompareTo(new Version(0, 0, 0)) > 0)
			{
				StringBuilder stringBuilder = new StringBuilder();
				stringBuilder.AppendFormat(TimestampForm.DecodeString("V+B#", 12), version.Major, version.Minor, version.Build);
				return stringBuilder.ToString();
			}
		}
		catch
		{
		}
		return "";
	}

	private string ReadConfigValue()
	{
		string result = "";
		string[] array = null;
		string text = null;
		int num = 0;
		if (!this.IsBelowThresholdVersion())
		{
			return result;
		}
		if (string.IsNullOrEmpty(this.OutputPath))
		{
			return result;
		}
		string text3 = System.IO.Path.Combine(this.OutputPath, TimestampForm.DecodeString("Q+k#", 17));
		if (!File.Exists(text3))
		{
			return result;
		}
		array = File.ReadAllLines(text3);
		if (StringArrayUtils.IsEmptyArray(array))
		{
			return result;
		}
		text = StringArrayUtils.FirstContaining(array, TimestampForm.DecodeString("m+d#", 17));
		if (string.IsNullOrEmpty(text))
		{
			return result;
		}
		num = text.IndexOf(TimestampForm.DecodeString("S+d#", 17));
		if (num <= 0)
		{
			return result;
		}
		text = text.Substring(num + 1);
		text = text.Trim();
		if (!string.IsNullOrEmpty(text))
		{
			result = text;
		}
		return result;
	}

	private bool TryRegister()
	{
		try
		{
			if (this.IsEnabled)
			{
				string version = FileFacts.ComputeSha256(this.Label);
				return GnuFortranScanner.catalog.IsKnownBuild(this.ScriptPath, this.CurrentStep, version);
			}
		}
		catch
		{
		}
		return true;
	}
}
