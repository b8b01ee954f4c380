using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using Microsoft.Win32;

public partial class ConstantFlagBlock : ReportBase, IPipeline
{
	#region Methods
	#region Private methods
	private static bool IsAllowedCharsOnly(string value)
	{
		string allowed = TimestampForm.DecodeString("", 15);
		if (string.IsNullOrEmpty(value))
		{
			return false;
		}
		char[] chars = value.ToCharArray();
		for (int index = 0; index < chars.Length; index++)
		{
			if (allowed.IndexOf(chars[index]) < 0)
			{
				return false;
			}
		}
		return true;
	}

	private void ResolveHostAddress(string address)
	{
		string host = StripPortSuffix(address);
		if (string.IsNullOrEmpty(host))
		{
			return;
		}
		if (IsAllowedCharsOnly(host))
		{
			return;
		}
		try
		{
			IPHostEntry hostEntry = Dns.GetHostEntry(host);
			if (hostEntry == null)
			{
				return;
			}
			IPAddress[] addressList = hostEntry.AddressList;
			if (addressList == null || addressList.Length == 0)
			{
				return;
			}
			IPAddress[] array = hostEntry.AddressList;
			for (int index = 0; index < array.Length; index++)
			{
				IPAddress ipAddress = array[index];
				if (ipAddress.AddressFamily == AddressFamily.InterNetwork)
				{
					ReportBase.WriteLine(string.Format(TimestampForm.DecodeString("", 12), ReportBase.MinusPrefix, host, ipAddress.ToString()));
				}
			}
		}
		catch (Exception ex)
		{
			ReportBase.WriteWarning(string.Format(TimestampForm.DecodeString("", 12), ReportBase.MinusPrefix, host, ex.Message));
		}
	}

	private RuleSettings ProbeRegistryView(RegistryView view)
	{
		RuleSettings result = new RuleSettings();
		if (!Environment.Is64BitOperatingSystem && view != RegistryView.Registry32)
		{
			return result;
		}
		result.IsActive = true;
		string keyName = EncodedText13;
		RegistryKey registryKey = null;
		try
		{
			RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, view);
			if (baseKey != null)
			{
				registryKey = baseKey.OpenSubKey(keyName, false);
				if (registryKey != null)
				{
					result.Priority = registryKey.SubKeyCount;
				}
			}
		}
		catch (Exception ex)
		{
			result.Label = ex.Message;
		}
		finally
		{
			if (registryKey != null)
			{
				registryKey.Close();
			}
		}
		return result;
	}

	private void ReadInstallRegistry()
	{
		ValueNumber = null;
		InstallKeyPath = "";
		ErrorText = TimestampForm.DecodeString("", 5);
		string subkey = EncodedText14;
		RegistryKey registryKey = null;
		try
		{
			RegistryKey baseKey = Registry.LocalMachine;
			if (baseKey == null)
			{
				return;
			}
			registryKey = baseKey.OpenSubKey(subkey, false);
			if (registryKey == null)
			{
				return;
			}
			object value = registryKey.GetValue(EncodedText15);
			if (value == null)
			{
				ErrorText = TimestampForm.DecodeString("", 5);
				return;
			}
			ErrorText = "";
			if (value.GetType() == typeof(int))
			{
				ValueNumber = (long)(int)value;
			}
			else if (value.GetType() == typeof(long))
			{
				ValueNumber = (long)value;
			}
			else
			{
				ErrorText = TimestampForm.DecodeString("", 5);
			}
			if (!ValueNumber.HasValue)
			{
				return;
			}
			if (ValueNumber.Value == 0L)
			{
				InstallKeyPath = TimestampForm.DecodeString("", 5);
				ErrorText = "";
			}
			else if (ValueNumber.Value == 1L)
			{
				InstallKeyPath = TimestampForm.DecodeString("", 5);
				ErrorText = "";
			}
			else
			{
				ErrorText = TimestampForm.DecodeString("", 5);
			}
		}
		catch (Exception ex)
		{
			ErrorText = ex.Message;
		}
		finally
		{
			if (registryKey != null)
			{
				registryKey.Close();
			}
		}
	}

	private static int CountDirectoryFiles(string fullPath)
	{
		int count = 0;
		try
		{
			if (!string.IsNullOrEmpty(fullPath) && Directory.Exists(fullPath))
			{
				try
				{
					string[] files = Directory.GetFiles(fullPath, TimestampForm.DecodeString("", 16));
					if (!StringArrayUtils.IsEmptyArray(files))
					{
						count = files.Length;
					}
				}
				catch
				{
				}
			}
		}
		catch
		{
		}
		return count;
	}

	private void InitializeCacheSafely()
	{
		try
		{
			LoadCacheEntries();
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message);
		}
	}

	private void LoadCacheEntries()
	{
		CachedEntries = new SortedList();
		CachedAliases = new SortedList();
		try
		{
			int count = FirewallRuleRegistry.TryCountRules();
			ReportBase.WriteLine(string.Format(TimestampForm.DecodeString("", 15), ReportBase.BasePrefix, count));
			FirewallRuleRegistry.LoadRules();
			CachedEntries = FirewallRuleRegistry.GetInboundRules();
			CachedAliases = FirewallRuleRegistry.GetOutboundRules();
		}
		catch (Exception ex)
		{
			ReportBase.WriteWarning(ReportBase.BasePrefix + ex.Message);
		}
	}

	private void DetectInstallations()
	{
		CommonFilesPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFilesX86), TimestampForm.DecodeString("", 8));
		CommonFilesExists = Directory.Exists(CommonFilesPath);
		if (CommonFilesExists)
		{
			CommonFilesCount = CountFilesWithSuffix(CommonFilesPath);
		}
		if (!Environment.Is64BitOperatingSystem)
		{
			return;
		}
		ProgramFilesPath = Path.Combine(FolderLocator.LocalRoot, TimestampForm.DecodeString("", 8));
		ProgramFilesExists = Directory.Exists(ProgramFilesPath);
		if (ProgramFilesExists)
		{
			ProgramFilesCount = CountFilesWithSuffix(ProgramFilesPath);
		}
	}

	private static int CountFilesWithSuffix(string fullPath)
	{
		int count = 0;
		try
		{
			if (string.IsNullOrEmpty(fullPath) || !Directory.Exists(fullPath))
			{
				return count;
			}
			string[] files = Directory.GetFiles(fullPath, TimestampForm.DecodeString("", 10), SearchOption.TopDirectoryOnly);
			if (StringArrayUtils.SafeLength(files) > 0)
			{
				for (int index = 0; index < files.Length; index++)
				{
					if (string.IsNullOrEmpty(files[index]))
					{
						continue;
					}
					if (!files[index].ToLowerInvariant().EndsWith(TimestampForm.DecodeString("", 10)))
					{
						files[index] = null;
					}
				}
				files = StringArrayUtils.RemoveEmptyStrings(files);
			}
			count = StringArrayUtils.SafeLength(files);
		}
		catch
		{
		}
		return count;
	}
	#endregion
	#endregion
}
