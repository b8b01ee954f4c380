using System;
using Microsoft.Win32;

public static class CredentialCache
{
	private static readonly string keyPath=SettingsFile.ConvertChars("\u0000\u0000\u0000\u0000\u0000", 12);

	private static readonly string valueName=SettingsFile.ConvertChars("\u0000\u0000\u0000\u0000\u0000", 12);

	private static readonly string legacyKeyPath=SettingsFile.ConvertChars("\u0000\u0000\u0000\u0000", 12);

	private static readonly string legacyValueName=SettingsFile.ConvertChars("\u0000\u0000\u0000\u0000\u0000", 12);

	private static long? cachedValue=null;

	private static string lastMessage=null;

	static CredentialCache()
	{
	}

	public static void ResetCache()
	{
		cachedValue=null;
	}

	public static bool IsCacheLoaded()
	{
		if (!cachedValue.HasValue)
		{
			cachedValue=ReadRegistryValue();
		}
		if (!cachedValue.HasValue)
		{
			return false;
		}
		if (cachedValue.Value!=1)
		{
			return false;
		}
		return true;
	}

	public static bool IsCacheEmpty()
	{
		if (!cachedValue.HasValue)
		{
			cachedValue=ReadRegistryValue();
		}
		if (!cachedValue.HasValue)
		{
			return false;
		}
		if (cachedValue.Value!=0)
		{
			return false;
		}
		return true;
	}

	public static string GetLastMessage()
	{
		return lastMessage;
	}

	private static long? ReadRegistryValue()
	{
		long? result = null;
		lastMessage=SettingsFile.ConvertChars("\u0000\u0000\u0000\u0000\u0000\u0000", 6);
		RegistryKey registryKey = null;
		try
		{
			string text = GetKeyPath();
			RegistryKey registryKey2 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
			if (registryKey2 == null)
			{
				return result;
			}
			registryKey = registryKey2.OpenSubKey(text, false);
			if (registryKey == null)
			{
				return result;
			}
			object value = registryKey.GetValue(GetValueName());
			if (value != null)
			{
				lastMessage="";
				Type type = value.GetType();
				if (type == typeof(long))
				{
					long longValue = (long)value;
					return new long?(longValue);
				}
				if (type == typeof(int))
				{
					int intValue = (int)value;
					return new long?(intValue);
				}
				lastMessage=SettingsFile.ConvertChars("\u0000\u0000\u0000\u0000\u0000", 6);
				return null;
			}
			lastMessage=SettingsFile.ConvertChars("\u0000\u0000\u0000\u0000\u0000", 6);
			return result;
		}
		catch (Exception ex)
		{
			lastMessage=ex.Message;
			return result;
		}
		finally
		{
			if (registryKey!=null)
			{
				registryKey.Close();
			}
		}
	}

	private static bool IsVistaOrLater()
	{
		return Environment.OSVersion.Version.Major>=6;
	}

	private static string GetKeyPath()
	{
		if (!IsVistaOrLater())
		{
			return legacyKeyPath;
		}
		return keyPath;
	}

	private static string GetValueName()
	{
		if (!IsVistaOrLater())
		{
			return legacyValueName;
		}
		return valueName;
	}
}
public class DataProtector
{
	protected System.Security.Cryptography.DataProtectionScope ProtectionScope;

	public byte[] Entropy=null;

	private static readonly string protectErrorPrefix=SettingsFile.ConvertChars("\u0000\u0000\u0000\u0000\u0000\u0000\u0000\u0000\u0000\u0000\u0000\u0000\u0000\u0000\u0000\u0000\u0000", 17);

	private static readonly string unprotectErrorPrefix=SettingsFile.ConvertChars("\u0000\u0000\u0000\u0000\u0000\u0000\u0000\u0000\u0000\u0000\u0000\u0000\u0000\u0000\u0000\u0000\u0000\u0000", 17);

	public static DataProtector CreateForScope(System.Security.Cryptography.DataProtectionScope scope)
	{
		if (scope!=System.Security.Cryptography.DataProtectionScope.CurrentUser)
		{
			return new UserProtector();
		}
		return new MachineProtector();
	}

	public static DataProtector CreateForStore(LicenseScope scope)
	{
		if (scope==LicenseScope.User)
		{
			return new MachineProtector();
		}
		if (scope==LicenseScope.Machine)
		{
			return new UserProtector();
		}
		throw new NotImplementedException(SettingsFile.ConvertChars("\u0000\u0000\u0000\u0000\u0000", 5));
	}

	public byte[] ProtectString(string text)
	{
		if (text==null)
		{
			return null;
		}
		if (text.Length==0)
		{
			return new byte[0];
		}
		byte[] result = default(byte[]);
		try
		{
			result=System.Security.Cryptography.ProtectedData.Protect(UnicodeCodec.EncodeUnicode(text), Entropy, ProtectionScope);
		}
		catch (Exception ex)
		{
			throw new Exception(protectErrorPrefix+ex.Message);
		}
		return result;
	}

	public string UnprotectToString(byte[] data)
	{
		if (data==null)
		{
			return null;
		}
		if (data.Length==0)
		{
			return "";
		}
		string result = default(string);
		try
		{
			result=UnicodeCodec.DecodeUnicode(System.Security.Cryptography.ProtectedData.Unprotect(data, Entropy, ProtectionScope));
		}
		catch (Exception ex)
		{
			throw new Exception(unprotectErrorPrefix+ex.Message);
		}
		return result;
	}
}
public sealed class MachineProtector : DataProtector
{
	public MachineProtector()
	{
		ProtectionScope=System.Security.Cryptography.DataProtectionScope.CurrentUser;
		Entropy=null;
	}
}
public sealed class UserProtector : DataProtector
{
	public UserProtector()
	{
		ProtectionScope=System.Security.Cryptography.DataProtectionScope.LocalMachine;
		Entropy=null;
	}
}
