/*
 * Makes sure a directory exists and hands it to FileAccessGranter.GrantFullControl, returning true
 * only when both steps complete without an exception. In a non-silent run, Cancel returns false
 * before anything on disk changes. Errors are caught and, unless silent, shown in a message box.
 */
using System;
using System.IO;
using System.Windows.Forms;

public class DirectoryCleaner : ActionBase
{
	private string prompt;

	private string path;

	private bool silent;

	public DirectoryCleaner(string prompt, string path)
	{
		this.prompt = prompt;
		this.path = path;
		silent = false;
	}

	public DirectoryCleaner(string prompt, string path, bool silent)
	{
		this.prompt = prompt;
		this.path = path;
		this.silent = silent;
	}

	public override bool Run()
	{
		bool result = false;
		try
		{
			if (!silent && MessageBox.Show(prompt, SettingsFile.Resolve("㙻࡭敳ᱳा", 6), MessageBoxButtons.OKCancel) != DialogResult.OK)
			{
				return result;
			}
			// A null or empty path is raised as an exception, so it ends in the general handler
			// and Run returns false.
			if (string.IsNullOrEmpty(path))
			{
				throw new Exception(SettingsFile.Resolve("㙻࡭敳ᱳा", 6));
			}
			if (!Directory.Exists(path))
			{
				Directory.CreateDirectory(path);
			}
			FileAccessGranter.GrantFullControl(path, true);
			result = true;
		}
		catch (UnauthorizedAccessException ex)
		{
			string text = string.Format(SettingsFile.Resolve("㙻࡭敳ᱳा", 6), ex.Message);
			if (!AccessGuard.c())
			{
				text += SettingsFile.Resolve("㙻࡭敳ᱳा", 6);
			}
			if (!silent)
			{
				MessageBox.Show(text, SettingsFile.Resolve("㙻࡭敳ᱳा", 6), MessageBoxButtons.OK);
			}
		}
		catch (Exception ex)
		{
			string text = string.Format(SettingsFile.Resolve("㙻࡭敳ᱳा", 6), ex.Message);
			if (!silent)
			{
				MessageBox.Show(text, SettingsFile.Resolve("㙻࡭敳ᱳा", 6), MessageBoxButtons.OK);
			}
		}
		return result;
	}
}
