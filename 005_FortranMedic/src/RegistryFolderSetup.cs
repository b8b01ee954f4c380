/*
 * Lets the user pick a folder and stores it as the string value StartupPath under
 * HKLM\SOFTWARE\Intel\TXT. It writes through the 32-bit registry view and, on 64-bit systems, also
 * through the 64-bit view. Execute runs a fixed sequence: OS version check, confirmation, folder
 * dialog, path trimming, then the registry writes. A failed write is reported but does not stop
 * the other write, and the result is true only if every attempted write succeeded.
 */
using Microsoft.Win32;
using System;
using System.Windows.Forms;

public class RegistryFolderSetup : IMessage
{
	/// <summary>
	/// Set to 6.0.6000 by the static constructor; OS versions below it skip the whole setup.
	/// </summary>
	private static Version MinimumVersion;

	[NonSerialized]
	internal string SelectedPath;

	static RegistryFolderSetup()
	{
		MinimumVersion = new Version(6, 0, 6000);
	}

	public RegistryFolderSetup()
	{
	}

	public override bool Execute()
	{
		string str = null;
		int num = 7;
		try
		{
			// On an older OS a message is shown and true is returned, so an unsupported system
			// counts as success rather than failure.
			if (Environment.OSVersion.Version.CompareTo(RegistryFolderSetup.MinimumVersion) < 0)
			{
				MessageBox.Show(TimestampForm.DecodeString("", num));
				return true;
			}
			if (MessageBox.Show(TimestampForm.DecodeString("", num), TimestampForm.DecodeString("", num), MessageBoxButtons.OKCancel) != System.Windows.Forms.DialogResult.OK)
			{
				return false;
			}
			str = null;
			try
			{
				FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
				folderBrowserDialog.Description = TimestampForm.DecodeString("", num);
				folderBrowserDialog.ShowNewFolderButton = true;
				// str is null here, so the dialog opens without a preselected folder.
				folderBrowserDialog.SelectedPath = str;
				if (folderBrowserDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
				{
					return false;
				}
				else
				{
					str = folderBrowserDialog.SelectedPath;
				}
			}
			catch (Exception exception4)
			{
				MessageBox.Show(TimestampForm.DecodeString("", num) + exception4.Message, TimestampForm.DecodeString("", num), MessageBoxButtons.OK);
				return false;
			}
			if (str != null)
			{
				// Whitespace is trimmed first, then slashes: "C:\Data\" becomes "C:\Data", and
				// "C:\" becomes "C:". A path made only of separators ends up empty and is rejected
				// below.
				str = str.Trim();
				str = str.Trim(new char[] { '\\', '/' });
			}
			if (string.IsNullOrEmpty(str))
			{
				MessageBox.Show(TimestampForm.DecodeString("", num), TimestampForm.DecodeString("", num), MessageBoxButtons.OK);
				return false;
			}
			// flag1 and flag2 track the 32-bit and 64-bit writes; flag2 stays true when the 64-bit
			// write is not attempted.
			bool flag1 = true;
			bool flag2 = true;
			string value = "SOFTWARE\\Intel\\TXT\\";
			RegistryView registry32 = RegistryView.Registry32;
			RegistryKey registryKeys = null;
			string value1 = "StartupPath";
			string str1 = str;
			try
			{
				registry32 = RegistryView.Registry32;
				// CreateSubKey opens the key if it already exists, so repeated runs overwrite the
				// value. Writing under HKLM needs sufficient rights, and a refusal is caught
				// below.
				registryKeys = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, registry32).CreateSubKey(value);
				registryKeys.SetValue(value1, (object)str1, RegistryValueKind.String);
			}
			catch (Exception exception3)
			{
				flag1 = false;
				MessageBox.Show(string.Concat(new string[] { TimestampForm.DecodeString("", num), value, TimestampForm.DecodeString("", num), value1, TimestampForm.DecodeString("", num), str1, TimestampForm.DecodeString("", num), exception3.Message }), TimestampForm.DecodeString("", num), MessageBoxButtons.OK);
			}
			finally
			{
				// Runs whether or not SetValue threw, so the opened key is closed on both paths.
				if (registryKeys != null)
				{
					registryKeys.Close();
				}
			}
			// On a 64-bit OS the 64-bit view is a separate location from the 32-bit view, so the
			// same value is written again there.
			if (IMessage.Is64BitSystem())
			{
				// Cleared so the finally block below cannot close the first write's key a second
				// time if CreateSubKey throws.
				registryKeys = null;
				try
				{
					registry32 = RegistryView.Registry64;
					registryKeys = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, registry32).CreateSubKey(value);
					registryKeys.SetValue(value1, (object)str1, RegistryValueKind.String);
				}
				catch (Exception exception2)
				{
					flag2 = false;
					MessageBox.Show(string.Concat(new string[] { TimestampForm.DecodeString("", num), value, TimestampForm.DecodeString("", num), value1, TimestampForm.DecodeString("", num), str1, TimestampForm.DecodeString("", num), exception2.Message }), TimestampForm.DecodeString("", num), MessageBoxButtons.OK);
				}
				finally
				{
					if (registryKeys != null)
					{
						registryKeys.Close();
					}
				}
			}
			return flag1 && flag2;
		}
		catch (Exception exception)
		{
			// Catches failures outside the inner handlers, such as from the version check or first
			// dialog, and the method then returns false.
			MessageBox.Show(TimestampForm.DecodeString("", num) + exception.Message, TimestampForm.DecodeString("", num));
		}
		return false;
	}
}
