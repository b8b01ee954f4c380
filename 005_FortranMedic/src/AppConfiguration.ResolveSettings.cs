using System;
using System.IO;

public partial class AppConfiguration : ReportBase
{
	public void ResolveSettings()
	{
		string text = null;
		bool flag = false;
		string[] array = null;
		try
		{
			ali = ReadMachineVariable(BuildCachedPath());
			alj = ReadDefaultVariable();
			ae = PathSplitter.c(alj);
			all = false;
			alk = false;
			alm = MatchPathPair(ae);
			for (int i = 0; i < ae.Length; i++)
			{
				string text2 = ae[i];
				if (ContainsSeparator(text2) || !Directory.Exists(text2))
				{
					continue;
				}
				all = true;
				if (!text2.ToLower().Contains(TimestampForm.DecodeString("", 0)))
				{
					alk = true;
				}
			}
			text = null;
			try
			{
				text = Environment.GetEnvironmentVariable(TimestampForm.DecodeString("", 0), EnvironmentVariableTarget.Machine);
			}
			catch
			{
			}
			aln = a(text, DisplayName, TimestampForm.DecodeString("", 0));
			try
			{
				text = Environment.GetEnvironmentVariable(TimestampForm.DecodeString("", 0), EnvironmentVariableTarget.Machine);
			}
			catch
			{
			}
			flag = false;
			if (ArgumentText.StartsWith(TimestampForm.DecodeString("", 0)))
			{
				alo = base.a(text, DisplayName, null);
				flag = true;
			}
			else if (ArgumentText.StartsWith(TimestampForm.DecodeString("", 0)))
			{
				alo = base.a(text, DisplayName, null);
				flag = true;
			}
			else if (ArgumentText.StartsWith(TimestampForm.DecodeString("", 0)))
			{
				alo = base.a(text, DisplayName, null);
			}
			else if (ArgumentText.StartsWith(TimestampForm.DecodeString("", 0)))
			{
				alo = base.a(text, DisplayName, null);
			}
			else if (ArgumentText.StartsWith(TimestampForm.DecodeString("", 0)))
			{
				alo = base.a(text, DisplayName, null);
			}
			else if (ArgumentText.StartsWith(TimestampForm.DecodeString("", 0)))
			{
				alo = base.a(text, DisplayName, null);
			}
			else if (ArgumentText.StartsWith(TimestampForm.DecodeString("", 0)))
			{
				alo = base.a(text, DisplayName, null);
			}
			else if (ArgumentText.StartsWith(TimestampForm.DecodeString("", 0)))
			{
				alo = base.a(text, DisplayName, null);
			}
			else
			{
				alo = a(text, DisplayName, TimestampForm.DecodeString("", 0));
			}
			Initialize();
			array = a(Author, TimestampForm.DecodeString("", 0));
			if (Is64Bit())
			{
				alt = a(array, flag);
			}
			else
			{
				alt = base.a(array);
			}
			if (IsVersionValid())
			{
				try
				{
					int num = Author.ToLower().IndexOf(TimestampForm.DecodeString("", 0));
					if (num > 0)
					{
						string path = Path.Combine(Author.Substring(0, num + 9), TimestampForm.DecodeString("", 0), TimestampForm.DecodeString("", 0));
						if (Directory.Exists(path))
						{
							string[] array2 = a(path, TimestampForm.DecodeString("", 0));
							if (Is64Bit())
							{
								alv = a(array2, flag);
							}
							else
							{
								alv = base.a(array2);
							}
						}
					}
				}
				catch
				{
				}
			}
			string text3 = Author;
			try
			{
				if (IsVersionValid())
				{
					text3 = Path.Combine(text3, TimestampForm.DecodeString("", 0));
					text3 = Path.GetFullPath(text3);
				}
			}
			catch
			{
			}
			array = a(text3, GetDisplayName2());
			if (Is64Bit())
			{
				alu = a(array, false);
			}
			else
			{
				alu = base.a(array);
			}
			ScanDirectories();
			DetectInstall();
		}
		catch
		{
		}
	}
}
