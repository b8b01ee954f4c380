using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Security.Cryptography;
using Microsoft.Win32;

public partial class ConstantFlagBlock : ReportBase, IPipeline
{
	void WriteEntry(string section, string label, DirectoryState state, string detail)
	{
		ReportBase.WriteLine(section + label);
		if (state == default(DirectoryState))
		{
			ReportBase.WriteLine(section + ReportBase.BasePrefix + TimestampForm.DecodeString("", 8));
			return;
		}
		ReportBase.WriteEntry(null, section + ReportBase.BasePrefix + TimestampForm.DecodeString("", 8));
		if (state == DirectoryState.cl)
		{
			ReportBase.WriteEntry(Reporter.Register(new TextMessage(TimestampForm.DecodeString("", 8))), section + ReportBase.PlusPrefix + CodeResolver.BuildMessage(state));
		}
		else
		{
			ReportBase.WriteEntry(null, section + ReportBase.PlusPrefix + CodeResolver.BuildMessage(state));
		}
		if (!String.IsNullOrEmpty(detail))
		{
			ReportBase.WriteEntry(null, section + ReportBase.PlusPrefix + detail);
		}
	}

	string BuildProxyPath(bool alternate)
	{
		if (alternate)
		{
			return TimestampForm.DecodeString("", 19);
		}
		else
		{
			return TimestampForm.DecodeString("", 19);
		}
	}

	string BuildProxyKey(bool alternate)
	{
		if (alternate)
		{
			return TimestampForm.DecodeString("", 2);
		}
		else
		{
			return TimestampForm.DecodeString("", 2);
		}
	}

	void WriteProxyCredentials(string userName, ICredentials credentials)
	{
		if (userName == null)
		{
			ReportBase.WriteLine(ReportBase.PlusPrefix + TimestampForm.DecodeString("", 10));
			return;
		}
		ReportBase.WriteLine(ReportBase.PlusPrefix + TimestampForm.DecodeString("", 10) + userName);
		if (credentials == null)
		{
			ReportBase.WriteLine(ReportBase.PlusPrefix + TimestampForm.DecodeString("", 10));
			return;
		}
		else if (credentials == CredentialCache.DefaultCredentials)
		{
			ReportBase.WriteLine(ReportBase.PlusPrefix + TimestampForm.DecodeString("", 10));
			return;
		}
		else if (credentials == CredentialCache.DefaultNetworkCredentials)
		{
			ReportBase.WriteLine(ReportBase.PlusPrefix + TimestampForm.DecodeString("", 10));
			return;
		}
		else
		{
			ReportBase.WriteLine(ReportBase.PlusPrefix + TimestampForm.DecodeString("", 10));
			return;
		}
	}

	DirectoryState ResolveAccess(String folder)
	{
		Int32 steps = 0;
		var result = DirectoryState.fc;
		String probePath = null;
		try
		{
			if (String.IsNullOrEmpty(folder))
				return result;
			if (string.Compare(folder, TimestampForm.DecodeString("", 1), true) == 0)
				return DirectoryState.a;
			if (Directory.Exists(folder) == false)
				Directory.CreateDirectory(folder);
			result = DirectoryState.fc;
			Int32 attempts = 0;
			while (attempts < 10)
			{
				String fileName = Path.GetRandomFileName();
				fileName = Path.GetFileNameWithoutExtension(fileName) + TimestampForm.DecodeString("", 1);
				probePath = Path.Combine(folder, fileName);
				if (File.Exists(probePath) == false)
					break;
				attempts++;
			}
			steps = 0;
			File.WriteAllText(probePath, EncodedText4);
			Thread.Sleep(10);
			if (File.Exists(probePath) == false)
				return result;
			steps++;
			if (FileFacts.GrantWorldAccess(probePath))
				steps++;
			else
				result = DirectoryState.fo;
			File.Delete(probePath);
			Thread.Sleep(20);
			if (File.Exists(probePath))
				return result;
			steps++;
			if (steps == 3)
				result = DirectoryState.a;
			return result;
		}
		catch (Exception error)
		{
			return ExceptionFormatter.MapException(error);
		}
		finally
		{
			try
			{
				if (String.IsNullOrEmpty(probePath) == false)
				{
					if (File.Exists(probePath))
						File.Delete(probePath);
				}
			}
			catch
			{
			}
		}
	}

	void UpdateRegistryKey()
	{
		RegistryKey parentKey = null;
		RegistryKey testKey = null;
		activationMessage = "";
		licenseState = ExecutionStage.Value0;
		try
		{
			RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Registry32);
			if (baseKey == null)
				return;
			parentKey = baseKey.OpenSubKey(TimestampForm.DecodeString("", 13), true);
			if (parentKey == null)
			{
				parentKey = baseKey.CreateSubKey(TimestampForm.DecodeString("", 13));
			}
			testKey = parentKey.OpenSubKey(TimestampForm.DecodeString("", 13));
			if (testKey != null)
			{
				testKey.Close();
				try
				{
					parentKey.DeleteSubKey(TimestampForm.DecodeString("", 13));
				}
				catch
				{
				}
			}
			testKey = parentKey.CreateSubKey(TimestampForm.DecodeString("", 13));
			licenseState = testKey == null ? ExecutionStage.Value3 : ExecutionStage.Value2;
			if (testKey != null)
			{
				parentKey.DeleteSubKey(TimestampForm.DecodeString("", 13));
				testKey = null;
			}
		}
		catch (Exception error)
		{
			licenseState = ExecutionStage.Value1;
			activationMessage = error.Message;
		}
		finally
		{
			if (testKey != null)
			{
				testKey.Close();
			}
			if (parentKey != null)
			{
				parentKey.Close();
			}
		}
	}

	void EncryptCredentials()
	{
		isRegistered = false;
		protectionMessage = "";
		protectionError = "";
		String stage = TimestampForm.DecodeString("", 18);
		try
		{
			var entropyText = TimestampForm.DecodeString("", 18);
			var plainText = TimestampForm.DecodeString("", 18);
			stage = TimestampForm.DecodeString("", 18);
			var entropy = Encoding.UTF8.GetBytes(entropyText);
			stage = TimestampForm.DecodeString("", 18);
			var plainBytes = Encoding.UTF8.GetBytes(plainText);
			stage = TimestampForm.DecodeString("", 18);
			var protectedBytes = ProtectedData.Protect(plainBytes, entropy, DataProtectionScope.CurrentUser);
			stage = TimestampForm.DecodeString("", 18);
			var encoded = Convert.ToBase64String(protectedBytes);
			isRegistered = true;
		}
		catch (ArgumentNullException argumentError)
		{
			protectionMessage = String.Format(TimestampForm.DecodeString("", 18), stage);
			protectionError = argumentError.Message;
		}
		catch (CryptographicException cryptoError)
		{
			protectionMessage = String.Format(TimestampForm.DecodeString("", 18), stage);
			protectionError = cryptoError.Message;
		}
		catch (NotSupportedException notSupportedError)
		{
			protectionMessage = String.Format(TimestampForm.DecodeString("", 18), stage);
			protectionError = notSupportedError.Message;
		}
		catch (OutOfMemoryException memoryError)
		{
			protectionMessage = String.Format(TimestampForm.DecodeString("", 18), stage);
			protectionError = memoryError.Message;
		}
		catch (Exception error)
		{
			protectionMessage = String.Format(TimestampForm.DecodeString("", 18), stage);
			protectionError = error.Message;
		}
	}
}
