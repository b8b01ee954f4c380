/*
 * Offers to open an existing directory by starting the program held in the static field, with the
 * path as its argument, once the user confirms.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

public class PathOpener : ActionBase
{
	private static string program;

	private string path;

	public PathOpener(string path)
	{
		this.path = path;
	}

	public override bool Run()
	{
		try
		{
			if (string.IsNullOrEmpty(path))
			{
				return false;
			}
			if (!Directory.Exists(path))
			{
				return false;
			}
			if (MessageBox.Show(SettingsFile.Resolve("摩澝㈴㈱㌴戵ࡷ朹敻潲潟整㹲", 8) + path, SettingsFile.Resolve("摩澝㈴㈱㌴戵ࡷ朹敻潲潟整㹲", 8), MessageBoxButtons.OKCancel) == DialogResult.OK)
			{
				Process.Start(new ProcessStartInfo(program, path)
				{
					UseShellExecute = false
				});
			}
			// Run returns false on every path, including a successful start, so the result never
			// signals success.
			return false;
		}
		catch (Exception ex)
		{
			MessageBox.Show(SettingsFile.Resolve("摩澝㈴㈱㌴戵ࡷ朹敻潲潟整㹲", 8) + ex.Message, SettingsFile.Resolve("摩澝㈴㈱㌴戵ࡷ朹敻潲潟整㹲", 8));
		}
		return false;
	}

	static PathOpener()
	{
		program = SettingsFile.Resolve("摩澝㈴㈱㌴戵ࡷ朹敻潲潟整㹲", 19);
	}
}
