/*
 * Makes sure a directory exists and then passes it to
 * FileAccessGranter.GrantCurrentUserFullControl; Run returns true only when both steps finish
 * without an exception. Unless silent, the user first confirms in an OK/Cancel box and sees any
 * failure in a message box. In silent mode the return value is the only report.
 */
using System;
using System.IO;
using System.Security.Principal;
using System.Windows.Forms;

public class AccessChecker : ActionBase
{
	private string prompt;

	private string path;

	private bool silent;

	public AccessChecker(string prompt, string path)
	{
		this.prompt = prompt;
		this.path = path;
		silent = false;
	}

	public AccessChecker(string prompt, string path, bool silent)
	{
		this.prompt = prompt;
		this.path = path;
		this.silent = silent;
	}

	public override bool Run()
	{
		bool result = false;
		string userName = string.Format(SettingsFile.Resolve("猄渠琠⁥牵呥≥", 5), Environment.UserDomainName, Environment.UserName);
		try
		{
			if (!silent && MessageBox.Show(prompt, SettingsFile.Resolve("猄渠琠⁥牵呥≥", 5), MessageBoxButtons.OKCancel) != DialogResult.OK)
			{
				return result;
			}
			// From here on, failure messages use this identity name instead of the one formatted
			// from the domain and user environment values.
			userName = WindowsIdentity.GetCurrent().Name;
			if (string.IsNullOrEmpty(path))
			{
				throw new Exception(SettingsFile.Resolve("猄渠琠⁥牵呥≥", 5));
			}
			if (!Directory.Exists(path))
			{
				Directory.CreateDirectory(path);
			}
			FileAccessGranter.GrantCurrentUserFullControl(path, true);
			result = true;
		}
		catch (UnauthorizedAccessException ex)
		{
			string text = string.Format(SettingsFile.Resolve("猄渠琠⁥牵呥≥", 5), userName, ex.Message);
			// Extra resolved text is added to access failures only when AccessGuard.c() returns
			// false.
			if (!AccessGuard.c())
			{
				text += SettingsFile.Resolve("猄渠琠⁥牵呥≥", 5);
			}
			if (!silent)
			{
				MessageBox.Show(text, SettingsFile.Resolve("猄渠琠⁥牵呥≥", 5), MessageBoxButtons.OK);
			}
		}
		catch (Exception ex)
		{
			string text = string.Format(SettingsFile.Resolve("猄渠琠⁥牵呥≥", 5), userName, ex.Message);
			if (!silent)
			{
				MessageBox.Show(text, SettingsFile.Resolve("猄渠琠⁥牵呥≥", 5), MessageBoxButtons.OK);
			}
		}
		return result;
	}
}
