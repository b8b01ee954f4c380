using Microsoft.Win32;
using System;
using System.IO;
using System.Windows.Forms;

public class InstallChecker : IMessage
{
	private string name;

	private string title;

	public InstallChecker(string name)
	{
		int stringId = 17;
		this.title = TimestampForm.DecodeString("\0", stringId);
		this.name = name;
		this.title = this.title.Replace(TimestampForm.DecodeString("\0", stringId), this.name);
	}

	public override bool Execute()
	{
		int stringId = 9;
		bool result;
		try
		{
			if (string.IsNullOrEmpty(this.name))
			{
				MessageBox.Show(TimestampForm.DecodeString("\0", stringId), this.title);
				return false;
			}
			LibraryPathResolver resolver = LibraryPathResolver.Instance();
			if (resolver == null || !resolver.IsConfigured())
			{
				MessageBox.Show(TimestampForm.DecodeString("\0", stringId), this.title);
				return false;
			}
			if (MessageBox.Show(TimestampForm.DecodeString("\0", stringId) + this.name + TimestampForm.DecodeString("\0", stringId), TimestampForm.DecodeString("\0", stringId), MessageBoxButtons.OKCancel) != DialogResult.OK)
			{
				return false;
			}
			string libraryFolder = LibraryPathResolver.Instance().InstallDirectory();
			if (string.IsNullOrEmpty(libraryFolder))
			{
				MessageBox.Show(TimestampForm.DecodeString("\0", stringId), this.title);
				return false;
			}
			if (!Directory.Exists(libraryFolder))
			{
				MessageBox.Show(TimestampForm.DecodeString("\0", stringId), this.title);
				return false;
			}
			string firstLibraryPath = IMessage.ExpandVariables(Path.Combine(libraryFolder, TimestampForm.DecodeString("\0", stringId))).ToLower();
			string secondLibraryPath = IMessage.ExpandVariables(Path.Combine(libraryFolder, TimestampForm.DecodeString("\0", stringId))).ToLower();
			string scriptFolder = Path.Combine(libraryFolder, TimestampForm.DecodeString("\0", stringId));
			string scriptFile = Path.Combine(scriptFolder, TimestampForm.DecodeString("\0", stringId));
			if (!this.WriteScript(scriptFile, firstLibraryPath, secondLibraryPath))
			{
				return false;
			}
			string registryPath = Path.Combine(TimestampForm.DecodeString("\0", stringId), this.name);
			RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(registryPath);
			if (registryKey == null)
			{
				MessageBox.Show(TimestampForm.DecodeString("\0", stringId) + this.name + TimestampForm.DecodeString("\0", stringId) + registryPath, this.title);
				return false;
			}
			string installFolder = (string)registryKey.GetValue(TimestampForm.DecodeString("\0", stringId));
			if (string.IsNullOrEmpty(installFolder))
			{
				MessageBox.Show(TimestampForm.DecodeString("\0", stringId), this.title);
				return false;
			}
			if (!Directory.Exists(installFolder))
			{
				MessageBox.Show(TimestampForm.DecodeString("\0", stringId) + installFolder, this.title);
				return false;
			}
			string targetFolder = Path.Combine(installFolder, TimestampForm.DecodeString("\0", stringId));
			if (!Directory.Exists(targetFolder))
			{
				MessageBox.Show(TimestampForm.DecodeString("\0", stringId) + targetFolder, this.title);
				return false;
			}
			string requiredFile = Path.Combine(targetFolder, TimestampForm.DecodeString("\0", stringId));
			if (!File.Exists(requiredFile))
			{
				MessageBox.Show(TimestampForm.DecodeString("\0", stringId) + requiredFile, this.title);
				return false;
			}
			string launcherFile = Path.Combine(targetFolder, TimestampForm.DecodeString("\0", stringId));
			if (!this.WriteLauncher(launcherFile, scriptFile, requiredFile))
			{
				return false;
			}
			if (!this.WriteNamedFile(targetFolder, this.name, launcherFile, TimestampForm.DecodeString("\0", stringId)))
			{
				return false;
			}
			if (!this.WriteNamedFile(targetFolder, this.name, launcherFile, TimestampForm.DecodeString("\0", stringId)))
			{
				return false;
			}
			MessageBox.Show(TimestampForm.DecodeString("\0", stringId) + this.name + TimestampForm.DecodeString("\0", stringId), TimestampForm.DecodeString("\0", stringId));
			result = true;
		}
		catch (Exception ex)
		{
			MessageBox.Show(TimestampForm.DecodeString("\0", stringId) + ex.Message, this.title);
			result = false;
		}
		return result;
	}

	private bool WriteScript(string A_0, string A_1, string A_2)
	{
		int stringId = 18;
		StreamWriter streamWriter = null;
		bool result;
		try
		{
			streamWriter = new StreamWriter(A_0);
			string str = TimestampForm.DecodeString("\0", stringId);
			streamWriter.WriteLine(str);
			str = TimestampForm.DecodeString("\0", stringId) + A_1;
			streamWriter.WriteLine(str);
			str = TimestampForm.DecodeString("\0", stringId) + A_2 + TimestampForm.DecodeString("\0", stringId);
			streamWriter.WriteLine(str);
			str = TimestampForm.DecodeString("\0", stringId);
			streamWriter.WriteLine(str);
			result = true;
		}
		catch (Exception ex)
		{
			MessageBox.Show(TimestampForm.DecodeString("\0", stringId) + A_0 + TimestampForm.DecodeString("\0", stringId) + ex.Message, this.title);
			result = false;
		}
		finally
		{
			try
			{
				if (streamWriter != null)
				{
					streamWriter.Flush();
					streamWriter.Close();
				}
			}
			catch
			{
			}
		}
		return result;
	}

	private bool WriteLauncher(string A_0, string A_1, string A_2)
	{
		int stringId = 3;
		StreamWriter streamWriter = null;
		bool result;
		try
		{
			streamWriter = new StreamWriter(A_0);
			string str = TimestampForm.DecodeString("\0", stringId) + IMessage.ExpandVariables(A_1);
			streamWriter.WriteLine(str);
			str = IMessage.ExpandVariables(A_2) + TimestampForm.DecodeString("\0", stringId);
			streamWriter.WriteLine(str);
			result = true;
		}
		catch (Exception ex)
		{
			MessageBox.Show(TimestampForm.DecodeString("\0", stringId) + A_0 + TimestampForm.DecodeString("\0", stringId) + ex.Message, this.title);
			result = false;
		}
		finally
		{
			try
			{
				if (streamWriter != null)
				{
					streamWriter.Flush();
					streamWriter.Close();
				}
			}
			catch
			{
			}
		}
		return result;
	}

	private bool WriteNamedFile(string A_0, string A_1, string A_2, string A_3)
	{
		int stringId = 13;
		bool result;
		string fileName;
		string path;
		string str;
		try
		{
			fileName = TimestampForm.DecodeString("\0", stringId) + A_1 + TimestampForm.DecodeString("\0", stringId) + A_3 + TimestampForm.DecodeString("\0", stringId);
			path = Path.Combine(A_0, fileName);
			StreamWriter streamWriter = null;
			try
			{
				try
				{
					streamWriter = new StreamWriter(path);
					str = TimestampForm.DecodeString("\0", stringId) + IMessage.ExpandVariables(A_2) + TimestampForm.DecodeString("\0", stringId) + A_3;
					streamWriter.WriteLine(str);
				}
				catch (Exception ex)
				{
					MessageBox.Show(TimestampForm.DecodeString("\0", stringId) + A_3 + TimestampForm.DecodeString("\0", stringId) + fileName + TimestampForm.DecodeString("\0", stringId) + ex.Message, this.title);
					return false;
				}
			}
			finally
			{
				try
				{
					if (streamWriter != null)
					{
						streamWriter.Flush();
						streamWriter.Close();
					}
				}
				catch
				{
				}
			}
			result = true;
		}
		catch (Exception ex2)
		{
			MessageBox.Show(TimestampForm.DecodeString("\0", stringId) + A_3 + TimestampForm.DecodeString("\0", stringId) + ex2.Message, this.title);
			result = false;
		}
		return result;
	}
}
