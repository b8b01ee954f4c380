/*
 * Wraps Windows DPAPI so strings can be sealed to the current user or to the machine. Factories
 * return a subclass whose constructor fixes the scope and clears the entropy. Protect seals the
 * UTF-16 bytes of the text, and Unprotect reverses both steps. Null and empty inputs return early
 * without calling DPAPI, and failures are rethrown as a plain Exception carrying a prefix plus the
 * original message.
 */
using System;
using System.Security.Cryptography;

public class DataProtector
{
	protected DataProtectionScope Scope;

	public byte[] Entropy;

	private static readonly string ProtectErrorPrefix;

	private static readonly string UnprotectErrorPrefix;

	public static DataProtector Create(DataProtectionScope scope)
	{
		// Any scope other than CurrentUser yields the machine-scoped protector.
		if (scope == DataProtectionScope.CurrentUser)
		{
			return new UserDataProtector();
		}
		return new MachineDataProtector();
	}

	public static DataProtector Create(CipherAlgorithm algorithm)
	{
		int key = 11;
		if (algorithm == CipherAlgorithm.b)
		{
			return new UserDataProtector();
		}
		if (algorithm == CipherAlgorithm.c)
		{
			return new MachineDataProtector();
		}
		throw new NotImplementedException(TimestampForm.DecodeString("", key));
	}

	public byte[] Protect(string text)
	{
		if (text == null)
		{
			return null;
		}
		if (text.Length == 0)
		{
			return new byte[0];
		}
		byte[] result;
		try
		{
			result = ProtectedData.Protect(UnicodeText.EncodeUnicode(text), this.Entropy, Scope);
		}
		catch (Exception ex)
		{
			throw new Exception(ProtectErrorPrefix + ex.Message);
		}
		return result;
	}

	public string Unprotect(byte[] data)
	{
		if (data == null)
		{
			return null;
		}
		if (data.Length == 0)
		{
			return "";
		}
		string result;
		try
		{
			result = UnicodeText.DecodeUnicode(ProtectedData.Unprotect(data, this.Entropy, Scope));
		}
		catch (Exception ex)
		{
			throw new Exception(UnprotectErrorPrefix + ex.Message);
		}
		return result;
	}

	static DataProtector()
	{
		int key = 11;
		ProtectErrorPrefix = TimestampForm.DecodeString("", key);
		UnprotectErrorPrefix = TimestampForm.DecodeString("", key);
	}
}
