using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

/// <summary>The CRYPT_CONTEXT_FUNCTIONS buffer of bcrypt: the count of names and the pointer to them.</summary>
[StructLayout(LayoutKind.Sequential)]
public struct ContextBuffer
{
	public uint Flags;
	public IntPtr Handle;
}

/// <summary>One SCHANNEL protocol setting: the protocol, the side (client or server) and its two values.</summary>
public class ProcessRequest
{
	private readonly string protocol;
	private readonly string side;
	public string Result;
	public string ErrorMessage;

	public ProcessRequest(string protocol, string side)
	{
		this.protocol = protocol;
		this.side = side;
	}

	public string FileName() { return protocol; }

	public string Arguments() { return side; }

	/// <summary>True when the registry holds a value for the setting.</summary>
	public bool IsReady() { return Result != null || ErrorMessage != null; }
}

/// <summary>AES encryption with a key derived from the passphrase (or the element path) of the settings.</summary>
public class CipherWrapper : SymmetricCipher
{
	public CipherWrapper(AppConfig config)
	{
		Options = config;
		Algorithm = config.Primary();
		Mode = config.Format();
		ElementPath = config.Folder;
	}

	private Aes Create()
	{
		Aes aes = Aes.Create();
		aes.Padding = Padding;
		using (SHA256 sha = SHA256.Create())
		{
			aes.Key = sha.ComputeHash(Encoding.UTF8.GetBytes(Passphrase ?? ElementPath ?? ""));
		}
		return aes;
	}

	public override string Encrypt(string text)
	{
		using (Aes aes = Create())
		{
			aes.GenerateIV();
			byte[] plain = Encoding.UTF8.GetBytes(text ?? "");
			byte[] cipher = aes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length);
			byte[] all = new byte[aes.IV.Length + cipher.Length];
			aes.IV.CopyTo(all, 0);
			cipher.CopyTo(all, aes.IV.Length);
			return Convert.ToBase64String(all);
		}
	}

	public override string Decrypt(string text)
	{
		byte[] all = Convert.FromBase64String(text ?? "");
		using (Aes aes = Create())
		{
			byte[] iv = new byte[aes.BlockSize / 8];
			Array.Copy(all, iv, iv.Length);
			aes.IV = iv;
			byte[] plain = aes.CreateDecryptor().TransformFinalBlock(all, iv.Length, all.Length - iv.Length);
			return Encoding.UTF8.GetString(plain);
		}
	}
}

/// <summary>Reads a &lt;GroupVersion&gt; node of the settings: Version, Platform and Server attributes.</summary>
public class XmlVersionReader
{
	private readonly XmlNode node;

	public XmlVersionReader(XmlNode node)
	{
		this.node = node;
	}

	private string Attribute(string name)
	{
		XmlAttribute attribute = node == null || node.Attributes == null ? null : node.Attributes[name];
		return attribute == null ? null : attribute.Value;
	}

	public Version ParseVersion()
	{
		Version version;
		return Version.TryParse(Attribute("Version"), out version) ? version : new Version(0, 0);
	}

	public PlatformTarget ParseArchitecture()
	{
		return PlatformExtensions.ParsePlatform(Attribute("Platform"), default(PlatformTarget));
	}

	public string ReadNodeValue()
	{
		return Attribute("Server") ?? (node == null ? null : node.InnerText);
	}
}

/// <summary>The Windows firewall rules, read through WMI (none where the system has no such firewall).</summary>
public static class FirewallRuleRegistry
{
	private static SortedList inbound = new SortedList();
	private static SortedList outbound = new SortedList();

	private static ManagementObjectCollection Rules()
	{
		ManagementScope scope = new ManagementScope(@"root\StandardCimv2");
		return new ManagementObjectSearcher(scope, new ObjectQuery("SELECT InstanceID, DisplayName, Direction FROM MSFT_NetFirewallRule")).Get();
	}

	/// <summary>The number of rules, or -1 when they can't be read.</summary>
	public static int TryCountRules()
	{
		try
		{
			return Rules().Count;
		}
		catch (Exception)
		{
			return -1;
		}
	}

	/// <summary>Reads the rules into the inbound and outbound lists (by name).</summary>
	public static void LoadRules()
	{
		inbound = new SortedList();
		outbound = new SortedList();
		foreach (ManagementObject rule in Rules())
		{
			string name = Convert.ToString(rule["DisplayName"]) + " (" + Convert.ToString(rule["InstanceID"]) + ")";
			SortedList list = Convert.ToInt32(rule["Direction"]) == 1 ? inbound : outbound;
			if (!list.ContainsKey(name))
			{
				list.Add(name, rule["InstanceID"]);
			}
		}
	}

	public static SortedList GetInboundRules() { return inbound; }

	public static SortedList GetOutboundRules() { return outbound; }
}

/// <summary>Makes the log records of the event log reader.</summary>
public static class EntryFactory
{
	public static LogRecord CreateEntry(string message, DateTime time)
	{
		return new LogRecord(ErrorCategory.Value0, time.ToString("yyyy-MM-dd HH:mm:ss") + " " + message);
	}

	public static LogRecord CreateErrorEntry(string message)
	{
		return new LogRecord(ErrorCategory.Value7, message);
	}
}

/// <summary>Facts about running processes by id.</summary>
public static class EventFilter
{
	/// <summary>True when a process with the id runs.</summary>
	public static bool IsKnownProcess(int id)
	{
		return GetProcessName(id) != null;
	}

	/// <summary>The name of the process with the id, or null.</summary>
	public static string GetProcessName(int id)
	{
		try
		{
			return Process.GetProcessById(id).ProcessName;
		}
		catch (Exception)
		{
			return null;
		}
	}
}

namespace fMedic
{
	/// <summary>The tool's application id, as its settings and folders are named.</summary>
	public static class FM_TOOL
	{
		public const string ApplicationId = "FortranMedic";
	}
}

namespace fMedic.Forms.Profiles
{
	/// <summary>The simple start page of the settings (the report only).</summary>
	public class Simple
	{
	}

	/// <summary>The advanced start page of the settings (report and fix actions).</summary>
	public class Advanced
	{
	}
}

public static partial class PlatformExtensions
{
	public static bool IsNetworkKind(this KeyBinding binding) { return binding == KeyBinding.Value11 || binding == KeyBinding.Value12; }

	public static bool IsSystemKind(this KeyBinding binding) { return binding == KeyBinding.Value14 || binding == KeyBinding.Value15; }

	public static bool IsUserKind(this KeyBinding binding) { return binding >= KeyBinding.Value16 && binding <= KeyBinding.Value19; }
}
