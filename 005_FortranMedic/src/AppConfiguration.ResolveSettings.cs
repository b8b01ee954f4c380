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
			machineValue = ReadMachineVariable(BuildCachedPath());
			defaultValue = ReadDefaultVariable();
			defaultEntries = PathSplitter.Split(defaultValue);
			hasExistingEntry = false;
			alk = false;
			matchedPath = MatchPathPair(defaultEntries);
			for (int i = 0; i < defaultEntries.Length; i++)
			{
				string text2 = defaultEntries[i];
				if (ContainsSeparator(text2) || !Directory.Exists(text2))
				{
					continue;
				}
				hasExistingEntry = true;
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
			aln = FoldersHolding(text, DisplayName, TimestampForm.DecodeString("", 0));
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
				alo = base.FoldersHolding(text, DisplayName, null);
				flag = true;
			}
			else if (ArgumentText.StartsWith(TimestampForm.DecodeString("", 0)))
			{
				alo = base.FoldersHolding(text, DisplayName, null);
				flag = true;
			}
			else if (ArgumentText.StartsWith(TimestampForm.DecodeString("", 0)))
			{
				alo = base.FoldersHolding(text, DisplayName, null);
			}
			else if (ArgumentText.StartsWith(TimestampForm.DecodeString("", 0)))
			{
				alo = base.FoldersHolding(text, DisplayName, null);
			}
			else if (ArgumentText.StartsWith(TimestampForm.DecodeString("", 0)))
			{
				alo = base.FoldersHolding(text, DisplayName, null);
			}
			else if (ArgumentText.StartsWith(TimestampForm.DecodeString("", 0)))
			{
				alo = base.FoldersHolding(text, DisplayName, null);
			}
			else if (ArgumentText.StartsWith(TimestampForm.DecodeString("", 0)))
			{
				alo = base.FoldersHolding(text, DisplayName, null);
			}
			else if (ArgumentText.StartsWith(TimestampForm.DecodeString("", 0)))
			{
				alo = base.FoldersHolding(text, DisplayName, null);
			}
			else
			{
				alo = FoldersHolding(text, DisplayName, TimestampForm.DecodeString("", 0));
			}
			Initialize();
			array = FilesIn(Author, TimestampForm.DecodeString("", 0));
			if (Is64Bit())
			{
				alt = FilesForPlatform(array, flag);
			}
			else
			{
				alt = base.ExistingFiles(array);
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
							string[] array2 = FilesIn(path, TimestampForm.DecodeString("", 0));
							if (Is64Bit())
							{
								alv = FilesForPlatform(array2, flag);
							}
							else
							{
								alv = base.ExistingFiles(array2);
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
			array = FilesIn(text3, GetDisplayName2());
			if (Is64Bit())
			{
				alu = FilesForPlatform(array, false);
			}
			else
			{
				alu = base.ExistingFiles(array);
			}
			ScanDirectories();
			DetectInstall();
		}
		catch
		{
		}
	}
}
