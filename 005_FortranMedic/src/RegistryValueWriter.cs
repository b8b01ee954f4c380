using System;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using Microsoft.Win32;

public class RegistryValueWriter : IMessage
{
	public override bool Execute()
	{
		string text = null;
		string text2 = null;
		if (DialogResult.Cancel == MessageBox.Show(TimestampForm.DecodeString("", 4), TimestampForm.DecodeString("", 4), MessageBoxButtons.OKCancel))
		{
			return false;
		}
		try
		{
			text = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			if (!Directory.Exists(text))
			{
				Directory.CreateDirectory(text);
			}
		}
		catch (Exception ex2)
		{
			MessageBox.Show(TimestampForm.DecodeString("", 4) + text + TimestampForm.DecodeString("", 4) + ex2.Message, TimestampForm.DecodeString("", 4), MessageBoxButtons.OK);
			return false;
		}
		text2 = Path.Combine(text, TimestampForm.DecodeString("", 4));
		StringBuilder stringBuilder = new StringBuilder();
		string empty = TimestampForm.DecodeString("", 4);
		try
		{
			RegistryKey registryKey;
			string text3;
			registryKey = Registry.CurrentUser.OpenSubKey(RegistryValueWriter.KeyPath, true);
			text3 = null;
			try
			{
				if (registryKey != null)
				{
					text3 = text2;
					registryKey.SetValue(empty, text3);
				}
			}
			catch (Exception ex)
			{
				stringBuilder.AppendLine(TimestampForm.DecodeString("", 4) + empty + TimestampForm.DecodeString("", 4));
				stringBuilder.AppendLine(RegistryValueWriter.ErrorPrefix + TimestampForm.DecodeString("", 4) + ex.Message);
				stringBuilder.AppendLine();
			}
			empty = TimestampForm.DecodeString("", 4);
			try
			{
				if (registryKey != null)
				{
					text3 = TimestampForm.DecodeString("", 4);
					registryKey.SetValue(empty, text3);
				}
			}
			catch (Exception ex)
			{
				stringBuilder.AppendLine(TimestampForm.DecodeString("", 4) + empty + TimestampForm.DecodeString("", 4));
				stringBuilder.AppendLine(RegistryValueWriter.ErrorPrefix + TimestampForm.DecodeString("", 4) + ex.Message);
				stringBuilder.AppendLine();
			}
		}
		catch (Exception ex)
		{
			stringBuilder.AppendLine(TimestampForm.DecodeString("", 4));
			stringBuilder.AppendLine(RegistryValueWriter.ErrorPrefix + TimestampForm.DecodeString("", 4) + ex.Message);
			stringBuilder.AppendLine();
		}
		if (stringBuilder.Length > 0)
		{
			MessageBox.Show(TimestampForm.DecodeString("", 4) + stringBuilder.ToString(), TimestampForm.DecodeString("", 4), MessageBoxButtons.OK);
			return false;
		}
		MessageBox.Show(string.Format(TimestampForm.DecodeString("", 4) + text2 + TimestampForm.DecodeString("", 4), RuntimeOptions.SecondaryKey), TimestampForm.DecodeString("", 4), MessageBoxButtons.OK);
		MessageBox.Show(TimestampForm.DecodeString("", 4), TimestampForm.DecodeString("", 4), MessageBoxButtons.OK);
		return true;
	}

	private static string KeyPath = TimestampForm.DecodeString("", 5);

	private static string ErrorPrefix = TimestampForm.DecodeString("", 5);

	[NonSerialized]
	internal string SavedValue;
}

public class RegistryValueRemover : IMessage
{
	public override bool Execute()
	{
		StringBuilder stringBuilder;
		RegistryKey registryKey;
		string text;
		if (DialogResult.Cancel == MessageBox.Show(TimestampForm.DecodeString("", 3), TimestampForm.DecodeString("", 3), MessageBoxButtons.OKCancel))
		{
			return false;
		}
		stringBuilder = new StringBuilder();
		try
		{
			registryKey = Registry.CurrentUser.OpenSubKey(RegistryValueRemover.KeyPath, true);
			text = TimestampForm.DecodeString("", 3);
			try
			{
				if (registryKey != null && registryKey.GetValue(text) != null)
				{
					registryKey.DeleteValue(text);
				}
			}
			catch (Exception ex)
			{
				stringBuilder.AppendLine(TimestampForm.DecodeString("", 3) + text + TimestampForm.DecodeString("", 3));
				stringBuilder.AppendLine(RegistryValueRemover.ErrorPrefix + TimestampForm.DecodeString("", 3) + ex.Message);
				stringBuilder.AppendLine();
			}
			text = TimestampForm.DecodeString("", 3);
			try
			{
				if (registryKey != null && registryKey.GetValue(text) != null)
				{
					registryKey.DeleteValue(text);
				}
			}
			catch (Exception ex)
			{
				stringBuilder.AppendLine(TimestampForm.DecodeString("", 3) + text + TimestampForm.DecodeString("", 3));
				stringBuilder.AppendLine(RegistryValueRemover.ErrorPrefix + TimestampForm.DecodeString("", 3) + ex.Message);
				stringBuilder.AppendLine();
			}
		}
		catch (Exception ex)
		{
			stringBuilder.AppendLine(TimestampForm.DecodeString("", 3));
			stringBuilder.AppendLine(RegistryValueRemover.ErrorPrefix + TimestampForm.DecodeString("", 3) + ex.Message);
			stringBuilder.AppendLine();
		}
		if (stringBuilder.Length <= 0)
		{
			MessageBox.Show(TimestampForm.DecodeString("", 3), TimestampForm.DecodeString("", 3), MessageBoxButtons.OK);
			return true;
		}
		MessageBox.Show(TimestampForm.DecodeString("", 3) + stringBuilder.ToString(), TimestampForm.DecodeString("", 3), MessageBoxButtons.OK);
		return false;
	}

	private static string KeyPath = TimestampForm.DecodeString("", 5);

	private static string ErrorPrefix = TimestampForm.DecodeString("", 5);

	[NonSerialized]
	internal string SavedValue;
}
