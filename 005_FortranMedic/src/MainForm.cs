using System;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Security.Principal;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;

public partial class MainForm : Form
{
	private void ValidateRegistration(string title, string prompt, string target, int value)
	{
		MainForm.hasReport = true;
		MainForm.reportSaved = false;
		this.LogHeader();
		this.LogWithFlag(title, true);
		this.LogHeader();
		this.LogSystemInfo();
		this.LogHeader();
		Application.DoEvents();
		if (MessageBox.Show(prompt, TimestampForm.DecodeString("uLCteSyuJ^SX", 7), MessageBoxButtons.OKCancel) == DialogResult.Cancel)
		{
			this.LogWarning(MainForm.logPrefix + TimestampForm.DecodeString("", 7));
			this.LogHeader();
			return;
		}
		if (!IoHelper.IsAdministrator())
		{
			MessageBox.Show(TimestampForm.DecodeString("", 7), TimestampForm.DecodeString("", 7), MessageBoxButtons.OK);
			this.LogError(MainForm.logPrefix + TimestampForm.DecodeString("", 7));
			this.LogHeader();
			return;
		}
		RegistryValueSetter registryValueSetter = new RegistryValueSetter(null, target, RegistryHive.LocalMachine, RegistryView.Registry32, MainForm.RegistrySubKey, MainForm.RegistryValueName, (long)value);
		bool flag = registryValueSetter.Execute();
		if (registryValueSetter.ValueExisted())
		{
			this.LogWarning(MainForm.logPrefix + TimestampForm.DecodeString("", 7));
		}
		else if (flag)
		{
			this.LogInfo(string.Format(TimestampForm.DecodeString("", 7), MainForm.logPrefix, value));
		}
		else
		{
			this.LogError(MainForm.logPrefix + TimestampForm.DecodeString("", 7));
		}
		this.LogHeader();
	}

	private void LogSystemInfo()
	{
		this.LogInfo(string.Concat(TimestampForm.DecodeString("", 17), TimestampForm.DecodeString("", 17).Replace('/', '.')));
		this.LogInfo(TimestampForm.DecodeString("", 17) + DateTime.Now.ToString(TimestampForm.DecodeString("", 17), DateTimeFormatInfo.InvariantInfo));
		string text = string.Format(TimestampForm.DecodeString("", 17), Environment.UserDomainName, Environment.UserName);
		try
		{
			text = WindowsIdentity.GetCurrent().Name;
		}
		catch (Exception)
		{
		}
		this.LogInfo(string.Format(TimestampForm.DecodeString("", 17), Environment.MachineName));
		this.LogInfo(string.Format(TimestampForm.DecodeString("", 17), text));
		bool flag = false;
		bool flag2 = false;
		bool flag3 = false;
		bool flag4 = false;
		try
		{
			WindowsPrincipal windowsPrincipal = new WindowsPrincipal(WindowsIdentity.GetCurrent());
			try
			{
				flag = windowsPrincipal.IsInRole(WindowsBuiltInRole.Administrator);
			}
			catch (Exception)
			{
			}
			try
			{
				flag2 = windowsPrincipal.IsInRole(WindowsBuiltInRole.PowerUser);
			}
			catch (Exception)
			{
			}
			try
			{
				flag3 = windowsPrincipal.IsInRole(WindowsBuiltInRole.User);
			}
			catch (Exception)
			{
			}
			try
			{
				flag4 = windowsPrincipal.IsInRole(WindowsBuiltInRole.Guest);
			}
			catch (Exception)
			{
			}
		}
		catch (Exception)
		{
		}
		this.LogInfo(TimestampForm.DecodeString("", 17));
		this.LogInfo(MainForm.logPrefix + TimestampForm.DecodeString("", 17) + flag.ToString());
		this.LogInfo(MainForm.logPrefix + TimestampForm.DecodeString("", 17) + flag2.ToString());
		this.LogInfo(MainForm.logPrefix + TimestampForm.DecodeString("", 17) + flag3.ToString());
		this.LogInfo(MainForm.logPrefix + TimestampForm.DecodeString("", 17) + flag4.ToString());
	}

	private static string FormatLines(string prefix, string text)
	{
		if (string.IsNullOrEmpty(prefix))
		{
			return text;
		}
		if (string.IsNullOrEmpty(text))
		{
			return prefix;
		}
		string result = text;
		try
		{
			text = text.Replace(TimestampForm.DecodeString("", 7), TimestampForm.DecodeString("", 7));
			string[] array = text.Split(new char[]
			{
				'\n',
				'\r'
			}, StringSplitOptions.None);
			StringBuilder stringBuilder = new StringBuilder();
			for (int i = 0; i < array.Length; i++)
			{
				string line = array[i];
				stringBuilder.AppendFormat(TimestampForm.DecodeString("", 7), prefix, line);
				stringBuilder.AppendLine();
			}
			result = stringBuilder.ToString();
		}
		catch
		{
		}
		return result;
	}

	private void VerifyEnvironment(string context)
	{
		try
		{
			if (!MainForm.hasFatalError)
			{
				this.MarkFatalError(TimestampForm.DecodeString("", 1));
			}
		}
		catch (Exception ex)
		{
			this.LogWarning(TimestampForm.DecodeString("", 1) + ex.Message);
		}
	}

	private void RecordLaunch()
	{
		try
		{
			if (!MainForm.hasFatalError)
			{
				this.MarkFatalError(TimestampForm.DecodeString("", 19));
			}
			this.RegisterLaunch(MainForm.launchCount);
		}
		catch (FieldAccessException ex)
		{
			throw ex;
		}
		catch (InvalidOperationException ex2)
		{
			throw ex2;
		}
		catch (Exception ex3)
		{
			this.LogWarning(TimestampForm.DecodeString("", 19) + ex3.Message);
		}
	}

	private void CloseSession()
	{
		try
		{
			if (MainForm.nestingDepth == 0)
			{
				MainForm.nestingDepth++;
				if (!MainForm.hasFatalError)
				{
					this.MarkFatalError(TimestampForm.DecodeString("", 18));
				}
				if (!MainForm.updateBlocked)
				{
					this.MarkUpdateBlocked((uint)MainForm.launchCount);
				}
				MainForm.nestingDepth--;
			}
		}
		catch (Exception ex)
		{
			this.LogWarning(TimestampForm.DecodeString("", 18) + ex.Message);
		}
	}

	private void MarkFatalError(string reason)
	{
		MainForm.hasFatalError = true;
		this.LogInfo(TimestampForm.DecodeString("", 14));
	}

	private void RegisterLaunch(int count)
	{
		MainForm.launchCount++;
		this.VerifyCallerIntegrity(1, 2, 1976, Application.ProductName);
	}

	private void MarkUpdateBlocked(uint count)
	{
		MainForm.updateBlocked = true;
	}

	private void VerifyCallerIntegrity(int major, int minor, int year, string productName)
	{
		string[] values = this.GetIntegrityValues();
		this.ShowDetails = !ModuleIntegrity.VerifySections(ModuleIntegrity.GetModuleHandle(Assembly.GetAssembly(typeof(MainForm))), values[0], values[1], values[2]);
		try
		{
			StackTrace stackTrace = new StackTrace(true);
			if (stackTrace != null && stackTrace.FrameCount > 0)
			{
				string name = stackTrace.GetFrame(0).GetMethod().Name;
				Type typeFromHandle = typeof(MainForm);
				MethodInfo method = null;
				try
				{
					method = typeFromHandle.GetMethod(name);
				}
				catch
				{
				}
				try
				{
					if (method == null)
					{
						method = typeFromHandle.GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
					}
				}
				catch
				{
				}
				try
				{
					if (method == null)
					{
						method = typeFromHandle.GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, new Type[]
						{
							typeof(int),
							typeof(int),
							typeof(int),
							typeof(string)
						}, null);
					}
				}
				catch
				{
				}
				object[] customAttributes = method.GetCustomAttributes(true);
				string value = TimestampForm.DecodeString("", 7);
				for (int i = 0; i < customAttributes.Length; i++)
				{
					if (customAttributes[i].ToString().Contains(value))
					{
						throw new FieldAccessException();
					}
				}
			}
		}
		catch (FieldAccessException ex)
		{
			throw ex;
		}
		catch (Exception ex2)
		{
			this.LogWarning(TimestampForm.DecodeString("", 7) + ex2.Message);
		}
		if (this.ShowDetails)
		{
			throw new InvalidOperationException();
		}
	}

	private void OnLoadCheck(object sender, EventArgs e)
	{
		string[] values = this.GetIntegrityValues();
		bool flag = !ModuleIntegrity.VerifySections(ModuleIntegrity.GetModuleHandle(Assembly.GetAssembly(typeof(MainForm))), values[0], values[1], values[2]);
		this.ShowDetails = flag;
		MainForm.closeCount++;
	}

	private void HandleFormClosing(object sender, FormClosingEventArgs e)
	{
		MainForm.closeCount++;
		this.CloseSession();
	}

	private void ThrowIfIntegrityFailed()
	{
		if (this.ShowDetails)
		{
			this.CurrentState = MainForm.RunState.Unknown;
			throw new InvalidOperationException();
		}
	}

	private bool autoRun = true;

	public MainForm()
	{
		MainForm.reportSaved = true;
		this.InitializeComponent();
		this.CenterToScreen();
		this.ApplyMinimumSize();
		this.WireEvents();
		this.LoadResources();
		this.OnShown();
		Reporter.Enabled = true;
		this.VerifyEnvironment(TimestampForm.DecodeString("", 15));
		this.RecordLaunch();
		this.UpdateTitle();
		string[] array = null;
		try
		{
			array = Environment.GetCommandLineArgs();
		}
		catch (Exception)
		{
		}
		this.Localizer(array);
		this.mainMenuItem.Visible = true;
		this.mainMenuItem.Enabled = true;
		if (this.ArgumentsValid)
		{
			EntryCache.Initialized = false;
			GnuFortranScanner.cancelRequested = true;
		}
	}
}
