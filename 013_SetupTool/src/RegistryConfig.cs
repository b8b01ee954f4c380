/*
 * Holds one process-wide copy of the setup settings (LM version, bind mode, address mode, IP
 * address, network class) in static fields, converts each to and from text, and persists them
 * under HKEY_LOCAL_MACHINE. LoadSettings fills the fields by reading each value from the settings
 * key first and trying the fallback key when the first read gives nothing usable. SaveSettings and
 * SaveAddressSettings write the current fields back, and IsInstalled checks for an existing
 * installation and updates an INI entry. The key paths are fixed by the static constructor before
 * any member is used, and every loader catches its own registry errors.
 */
using Microsoft.Win32;
using System;
using System.IO;
using System.Net;

public static class RegistryConfig
{
	/// <summary>
	/// Set through SetLmVersion, which leaves None for any text that is not a defined member.
	/// </summary>
	public static SetupTool.eLMVersion LmVersion;

	public static SetupTool.eSpecifiedType AddressMode;

	public static IPAddress IpAddress;

	public static SetupTool.eNetworkClass NetworkClass;

	[NonSerialized]
	internal static string PendingText;

	private static readonly string BaseKeyPath;

	private static readonly string SettingsKeyPath;

	private static readonly string FallbackKeyPath;

	public static BindMode Mode;

	/// <summary>
	/// Set to true only when LoadLmVersion accepts the caller-supplied text; a version read from
	/// the registry leaves it unchanged.
	/// </summary>
	public static bool IsConfigured;

	public static void SetMode(string value)
	{
		Mode = ScopeNames.ParseScope(value);
	}

	public static string GetMode()
	{
		return ScopeNames.GetScopeName(Mode);
	}

	/// <summary>
	/// Enum.Parse ignores case and also accepts numbers, so IsDefined is needed. For example, "99"
	/// parses but is rejected unless 99 is a declared member. Null, empty or unknown names throw,
	/// and the catch turns that into None.
	/// </summary>
	public static void SetLmVersion(string value)
	{
		try
		{
			SetupTool.eLMVersion parsed = (SetupTool.eLMVersion)Enum.Parse(typeof(SetupTool.eLMVersion), value, true);
			if (Enum.IsDefined(typeof(SetupTool.eLMVersion), parsed))
			{
				LmVersion = parsed;
				return;
			}
		}
		catch
		{
		}
		LmVersion = SetupTool.eLMVersion.None;
	}

	public static string GetLmVersion()
	{
		return LmVersion.ToString();
	}

	/// <summary>
	/// Follows the same rules as SetLmVersion: case-insensitive parse, then IsDefined, with None
	/// for anything rejected or thrown.
	/// </summary>
	public static void SetAddressMode(string value)
	{
		try
		{
			SetupTool.eSpecifiedType parsed = (SetupTool.eSpecifiedType)Enum.Parse(typeof(SetupTool.eSpecifiedType), value, true);
			if (Enum.IsDefined(typeof(SetupTool.eSpecifiedType), parsed))
			{
				AddressMode = parsed;
				return;
			}
		}
		catch
		{
		}
		AddressMode = SetupTool.eSpecifiedType.None;
	}

	public static string GetAddressMode()
	{
		return AddressMode.ToString();
	}

	/// <summary>
	/// IPAddress.Parse throws on null or malformed text, and the catch stores IPAddress.None so
	/// later checks can detect the failure.
	/// </summary>
	public static void SetIpAddress(string value)
	{
		try
		{
			IpAddress = IPAddress.Parse(value);
		}
		catch
		{
			IpAddress = IPAddress.None;
		}
	}

	public static string GetIpAddress()
	{
		return IpAddress.ToString();
	}

	public static void SetNetworkClass(string value)
	{
		NetworkClass = NetworkClassHelper.ParseNetworkClass(value);
	}

	public static string GetNetworkClass()
	{
		return NetworkClassHelper.FormatNetworkClass(NetworkClass);
	}

	/// <summary>
	/// Loads the fields in a fixed order. Only the LM version can come from the caller; the other
	/// fields come from the registry alone.
	/// </summary>
	public static void LoadSettings(string value)
	{
		LoadLmVersion(value);
		LoadMode();
		LoadAddressMode();
		LoadIpAddress();
		LoadNetworkClass();
	}

	private static void LoadLmVersion(string value)
	{
		// The empty check runs before Trim, so all-blank text reaches SetLmVersion as "" and
		// yields None. Control then falls through to the registry.
		if (!string.IsNullOrEmpty(value))
		{
			value = value.Trim();
			SetLmVersion(value);
			// Compares with the enum's zero value, so any nonzero parsed version counts as
			// configured and the registry is skipped.
			if (LmVersion != 0)
			{
				IsConfigured = true;
				return;
			}
		}
		string text = ScopeNames.DecodeText("\u0096\u0090", 0);
		try
		{
			RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(SettingsKeyPath);
			if (registryKey != null)
			{
				// The cast throws if the stored value is not a string; the catch then leaves
				// LmVersion as None.
				string text2 = (string)registryKey.GetValue(text);
				if (!string.IsNullOrEmpty(text2))
				{
					SetLmVersion(text2);
					return;
				}
			}
		}
		catch
		{
		}
		LmVersion = SetupTool.eLMVersion.None;
	}

	private static void LoadMode()
	{
		string text = ScopeNames.DecodeText("\u00a8\u00b7\ue40d\ue95b\ue468\ue9cd\ue4a2\uea95", 18);
		// Reset first so the field is None when neither key holds a usable value.
		Mode = BindMode.None;
		try
		{
			RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(SettingsKeyPath);
			if (registryKey != null)
			{
				string text2 = (string)registryKey.GetValue(text);
				if (!string.IsNullOrEmpty(text2))
				{
					SetMode(text2);
					// A value that parses to the zero member is treated like a missing one, so the
					// fallback key is tried next.
					if (Mode != 0)
					{
						return;
					}
				}
			}
		}
		catch
		{
		}
		try
		{
			RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(FallbackKeyPath);
			if (registryKey != null)
			{
				string text3 = (string)registryKey.GetValue(text);
				if (!string.IsNullOrEmpty(text3))
				{
					SetMode(text3);
				}
			}
		}
		catch
		{
		}
	}

	private static void LoadAddressMode()
	{
		string text2 = ScopeNames.DecodeText("\ueb07\uf0b5\uf378\ue422\ue3b2\ue34c\ue997\ue764\ue39b\ue50a", 12);
		AddressMode = SetupTool.eSpecifiedType.None;
		try
		{
			RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(SettingsKeyPath);
			if (registryKey != null)
			{
				string text3 = (string)registryKey.GetValue(text2);
				if (!string.IsNullOrEmpty(text3))
				{
					SetAddressMode(text3);
					// As in LoadMode, a zero result sends the read on to the fallback key.
					if (AddressMode != 0)
					{
						return;
					}
				}
			}
		}
		catch
		{
		}
		try
		{
			RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(FallbackKeyPath);
			if (registryKey != null)
			{
				string text5 = (string)registryKey.GetValue(text2);
				if (!string.IsNullOrEmpty(text5))
				{
					SetAddressMode(text5);
				}
			}
		}
		catch
		{
		}
	}

	private static void LoadIpAddress()
	{
		string text2 = ScopeNames.DecodeText("\ue139\ue0c5\ue799\ueb5d\ueb18\ueb10\ueb0c\ueb1c", 1);
		IpAddress = IPAddress.None;
		try
		{
			RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(SettingsKeyPath);
			if (registryKey != null)
			{
				string text3 = (string)registryKey.GetValue(text2);
				if (!string.IsNullOrEmpty(text3))
				{
					SetIpAddress(text3);
					// A failed parse leaves IPAddress.None, so the fallback key is consulted
					// instead of keeping the broadcast value.
					if (IpAddress != IPAddress.None)
					{
						return;
					}
				}
			}
		}
		catch
		{
		}
		try
		{
			RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(FallbackKeyPath);
			if (registryKey != null)
			{
				string text5 = (string)registryKey.GetValue(text2);
				if (!string.IsNullOrEmpty(text5))
				{
					SetIpAddress(text5);
				}
			}
		}
		catch
		{
		}
	}

	/// <summary>
	/// Unlike the other loaders, NetworkClass is not reset first. If neither key has a value, it
	/// keeps whatever it held before.
	/// </summary>
	private static void LoadNetworkClass()
	{
		string text = ScopeNames.DecodeText("\u00b7\u00a0\u00ad\u00b0", 4);
		try
		{
			RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(SettingsKeyPath);
			if (registryKey != null)
			{
				string text2 = (string)registryKey.GetValue(text);
				if (!string.IsNullOrEmpty(text2))
				{
					SetNetworkClass(text2);
					// Any non-empty text ends the search, whatever NetworkClassHelper makes of it.
					return;
				}
			}
		}
		catch
		{
		}
		try
		{
			RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(FallbackKeyPath);
			if (registryKey != null)
			{
				string text2 = (string)registryKey.GetValue(text);
				if (!string.IsNullOrEmpty(text2))
				{
					SetNetworkClass(text2);
				}
			}
		}
		catch
		{
		}
	}

	/// <summary>
	/// CreateSubKey opens the key or creates it. Exceptions are not caught here and reach the
	/// caller, but finally still closes the key.
	/// </summary>
	public static void SaveSettings()
	{
		RegistryKey registryKey = null;
		try
		{
			registryKey = Registry.LocalMachine.CreateSubKey(SettingsKeyPath);
			registryKey.SetValue(ScopeNames.DecodeText("\u00a8\u00b7\ue40d\ue95b\ue468\ue9cd\ue4a2\uea95", 18), GetLmVersion());
			registryKey.SetValue(ScopeNames.DecodeText("\u009a\u009b\ue00d\ue433\ue5f1\ue676\ue126\ue805\ue1f4", 18), ScopeNames.GetScopeName(Mode));
			registryKey.SetValue(ScopeNames.DecodeText("\ue6d8\ue5b5\ue92e\ue438\ue153\ue4bb\ue687\ue54c\ue6d2\ue71f", 18), GetAddressMode());
			registryKey.SetValue(ScopeNames.DecodeText("\u00d3\u00a2\u00b1\u00bc\u00b1\u00b8", 18), GetIpAddress());
			registryKey.SetValue(ScopeNames.DecodeText("\u00a2\u00b7\u00ac\u00ae\u00b3\u00b7\u00b8\u00be\u00b1", 18), NetworkClassHelper.FormatNetworkClass(NetworkClass));
		}
		finally
		{
			if (registryKey != null)
			{
				registryKey.Close();
			}
		}
	}

	/// <summary>
	/// Writes to a different key than SaveSettings. The second value holds either the address-mode
	/// name or the IP text, depending on the mode.
	/// </summary>
	public static void SaveAddressSettings()
	{
		RegistryKey registryKey = null;
		try
		{
			registryKey = Registry.LocalMachine.CreateSubKey(ScopeNames.DecodeText("\u00b7\u00a0\u00ad\u00b0", 4));
			registryKey.SetValue(ScopeNames.DecodeText("\u0098\u0097\u00ff\ue944\ue023\ue980\ue26c\ue014\ue0fa\ue348", 4), ScopeNames.GetScopeName(Mode));
			// For SpecifiedIP the address itself is stored, because the mode name alone would not
			// say which IP to use.
			if (AddressMode != SetupTool.eSpecifiedType.SpecifiedIP)
			{
				registryKey.SetValue(ScopeNames.DecodeText("\u00a8\u00b7\ue40d\ue95b\ue468\ue9cd\ue4a2\uea95", 4), GetAddressMode());
			}
			else
			{
				registryKey.SetValue(ScopeNames.DecodeText("\u00a8\u00b7\ue40d\ue95b\ue468\ue9cd\ue4a2\uea95", 4), GetIpAddress());
			}
			registryKey.SetValue(ScopeNames.DecodeText("\u00a2\u00b7\u00ac\u00ae\u00b3\u00b7\u00b8\u00be\u00b1", 4), NetworkClassHelper.FormatNetworkClass(NetworkClass));
		}
		finally
		{
			if (registryKey != null)
			{
				registryKey.Close();
			}
		}
	}

	/// <summary>
	/// Returns true only if every check passes in order: two keys exist, the second key holds a
	/// file path that exists, and a file under Program Files exists. Any exception gives false.
	/// </summary>
	public static bool IsInstalled()
	{
		string text = ScopeNames.DecodeText("\u0096\u00c8\u00c0\u00d3\u00b6\u009c\u0080\u00c6\u00bb\u00ad\u00c9\u00d4\u00bb\u00d0\ue29c\ue8ed\ue49c\ue421\ue4b9\ue6d4\ue4dc\ue4e8\ue70a", 13);
		string text2 = ScopeNames.DecodeText("\u0092\u00c9\u00c3\u00bf\u00af\u00ae\u00aa\u009f\u0089\u008a\ue0ce\ue96a\ue4f0\ue1db\ue431\ue639\ue65e\ue729", 13);
		string text3 = ScopeNames.DecodeText("\u00b7\u0096\u008f\u008b\u0085\u009a\u0081\u0080\u0099\u0081\u00e2\u00bd\u00bf\u00c0\u00c2\u00cd\u00c1", 13);
		try
		{
			if (Registry.LocalMachine.OpenSubKey(text) == null)
			{
				return false;
			}
			RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(text2);
			if (registryKey == null)
			{
				return false;
			}
			string text4 = (string)registryKey.GetValue(text3);
			if (string.IsNullOrEmpty(text4))
			{
				return false;
			}
			if (!File.Exists(text4))
			{
				return false;
			}
			string text5 = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), ScopeNames.DecodeText("\u008d\u0087\u00b7\u00bc\u00b4\u00ab\u00b0\u00a0\u00b6\u00ab\ue0d3\ue9b5\ue439\ue3a6\ue3f3\ue600\ue540", 13));
			if (!File.Exists(text5))
			{
				return false;
			}
			// Passing all checks has a side effect: the current network class is written into that
			// INI file before true is returned.
			new IniFile(text5).WriteEntry(ScopeNames.DecodeText("\u00b5\u00e8\u00ce\u00da\u00c6\u00ad\u00c7\u00b2\u00c4\u00d6\u00d6\u00b3\u00de\u00d2\u00c7\u00d7\u00cb\u00d3\u00da\u00db\u00d3", 13), ScopeNames.DecodeText("\u00c3\u00e7\u00dc\u00f1\u00c8\u00bb\u00d0\u00c0\u00e2\u00be\u00f1\u00ef\u00c0\u00e9\u00fc\u00e0\u00e2\u00d4\u00c7\u00f7\u00fd", 13), GetNetworkClass());
			return true;
		}
		catch
		{
			return false;
		}
	}

	/// <summary>
	/// Runs once before first use of any static member, so every loader and saver sees the finished
	/// key paths.
	/// </summary>
	static RegistryConfig()
	{
		BaseKeyPath = ScopeNames.DecodeText("\u0084\u00b2\u00b2\u00af\u008a\u00aa\u008a", 10);
		SettingsKeyPath = BaseKeyPath + ScopeNames.DecodeText("\u0087\u00b9\u00b2\u00ae\u008f", 10);
		FallbackKeyPath = BaseKeyPath + ScopeNames.DecodeText("\u0087\u00b9\u00b2\u00ae\u008f", 10);
		IsConfigured = false;
	}
}
