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
		string arg = string.Format(SettingsFile.Resolve("猄渠琠⁥牵呥≥", 5), Environment.UserDomainName, Environment.UserName);
		try
		{
			if (!silent && MessageBox.Show(prompt, SettingsFile.Resolve("猄渠琠⁥牵呥≥", 5), MessageBoxButtons.OKCancel) != DialogResult.OK)
			{
				return result;
			}
			arg = WindowsIdentity.GetCurrent().Name;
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
			string text = string.Format(SettingsFile.Resolve("猄渠琠⁥牵呥≥", 5), arg, ex.Message);
			if (!AccessGuard.c())
			{
				text += SettingsFile.Resolve("猄渠琠⁥牵呥≥", 5);
			}
			if (!silent)
			{
				MessageBox.Show(text, SettingsFile.Resolve("猄渠琠⁥牵呥≥", 5), MessageBoxButtons.OK);
			}
		}
		catch (Exception ex2)
		{
			string text2 = string.Format(SettingsFile.Resolve("猄渠琠⁥牵呥≥", 5), arg, ex2.Message);
			if (!silent)
			{
				MessageBox.Show(text2, SettingsFile.Resolve("猄渠琠⁥牵呥≥", 5), MessageBoxButtons.OK);
			}
		}
		return result;
	}
}
