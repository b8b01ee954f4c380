using System;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

/// <summary>The network adapters' addresses the network check lists.</summary>
public class AdapterAddresses
{
	public IPAddress[] Addresses = new IPAddress[0];
}

/// <summary>How a settings file is protected: the algorithm, the element path and whether whole or by element.</summary>
public class AppConfig
{
	public string Folder = "";
	private readonly CipherAlgorithm primary;
	private readonly CipherMode format;

	public AppConfig(CipherAlgorithm primary, CipherMode format, string folder)
	{
		this.primary = primary;
		this.format = format;
		Folder = folder ?? "";
	}

	public CipherAlgorithm Primary() { return primary; }

	public CipherMode Format() { return format; }
}

/// <summary>Writes the log records of a session to a file in the background.</summary>
public class AsyncLogger
{
	private FileFormat format;
	private string source;
	private bool track;
	private Thread worker;
	private readonly AutoResetEvent wake = new AutoResetEvent(false);

	public void Configure(FileFormat format, string source, bool track)
	{
		this.format = format;
		this.source = source;
		this.track = track;
	}

	public bool IsRunning()
	{
		return worker != null && worker.IsAlive;
	}

	/// <summary>Starts the background writer: it notes the session start in the source file.</summary>
	public void Start()
	{
		worker = new Thread(() =>
		{
			try
			{
				if (!string.IsNullOrEmpty(source))
				{
					System.IO.File.AppendAllText(source, DateTime.Now.ToString("s") + " " + format + " session" + (track ? " (tracked)" : "") + Environment.NewLine);
				}
			}
			catch (Exception)
			{
			}
			wake.WaitOne(1000);
		});
		worker.IsBackground = true;
		worker.Start();
	}

	public void ReportState()
	{
		ReportBase.WriteLine(ReportBase.BasePrefix + "Logger " + format + ": " + (IsRunning() ? "running" : "stopped") + (string.IsNullOrEmpty(source) ? "" : " (" + source + ")"));
	}
}

/// <summary>A runtime package named by a registry subkey: its version and platform.</summary>
public class ConfigSource
{
	private readonly string name;
	private readonly PlatformTarget platform;
	private readonly Version version;

	private ConfigSource(string name, PlatformTarget platform)
	{
		this.name = name ?? "";
		this.platform = platform;
		Match match = Regex.Match(this.name, @"\d+(\.\d+){1,3}");
		Version parsed;
		if (match.Success && Version.TryParse(match.Value, out parsed))
		{
			version = parsed;
		}
	}

	/// <summary>The package the subkey name describes.</summary>
	public static ConfigSource Create(string name, PlatformTarget platform)
	{
		return new ConfigSource(name, platform);
	}

	/// <summary>True when the name holds a version.</summary>
	public bool HasVersion() { return version != null; }

	/// <summary>The key that tells packages apart: name and platform.</summary>
	public string GetKey() { return name.ToLowerInvariant() + "|" + platform; }

	public Version GetVersion() { return version; }

	public PlatformTarget GetPlatform() { return platform; }

	public string GetPackageName() { return name; }

	public string GetEdition() { return version == null ? null : version.Major.ToString(); }

	public string GetCount() { return version == null ? null : version.ToString(); }

	public string GetDescription() { return name + " (" + PlatformExtensions.PlatformLabel(platform) + ")"; }
}

/// <summary>Asks a daytime server (RFC 867) for its time to compare it with this machine's.</summary>
public class DaytimeSync
{
	public static string DefaultTitle = "Time check";
	public static string FallbackMessage = "The time server could not be reached; check the network and the clock of this machine.";

	/// <summary>The server asked: FM_DAYTIME_HOST, or the NIST daytime service.</summary>
	public static string Host = Environment.GetEnvironmentVariable("FM_DAYTIME_HOST") ?? "time.nist.gov";

	private string serverTime;
	private DateTime localTime;
	private string error;

	public void Refresh()
	{
		error = null;
		serverTime = null;
		localTime = DateTime.Now;
		try
		{
			using (TcpClient client = new TcpClient())
			{
				IAsyncResult pending = client.BeginConnect(Host, 13, null, null);
				if (!pending.AsyncWaitHandle.WaitOne(3000))
				{
					throw new TimeoutException("No answer from " + Host);
				}
				client.EndConnect(pending);
				client.ReceiveTimeout = 3000;
				byte[] buffer = new byte[256];
				int read = client.GetStream().Read(buffer, 0, buffer.Length);
				serverTime = Encoding.ASCII.GetString(buffer, 0, read).Trim();
			}
		}
		catch (Exception ex)
		{
			error = ex.Message;
		}
	}

	public string GetErrorMessage() { return error; }

	public string GetServerTimeText() { return serverTime; }

	public string GetLocalTimeText() { return localTime.ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss") + " UTC"; }
}

/// <summary>A registry value pair the quarantine check compares: where it is read and where it is copied.</summary>
public class DirectoryPair
{
	public class RegistryValue
	{
		public string KeyPath;
		public string ValueName;
		public string Value;
	}

	public RegistryValue Source = new RegistryValue();
	public RegistryValue Target = new RegistryValue();
}

/// <summary>An environment variable the path editor knows: its name, group and folder.</summary>
public class HostEntry
{
	private readonly string host;
	private readonly string label;
	private readonly string path;

	public HostEntry(string host, string label) : this(host, label, null) { }

	public HostEntry(string host, string label, string path)
	{
		this.host = host;
		this.label = label;
		this.path = path;
	}

	public string Host() { return host; }

	public string Label() { return label; }

	public string Path() { return path; }

	/// <summary>The lower-case name, as entries are compared.</summary>
	public string Key() { return host == null ? null : host.ToLowerInvariant(); }
}

public class NameValuePair
{
	public string Name;
	public string Value;
}

/// <summary>A text pattern and its replacement, as the exception texts are cleaned.</summary>
public class PathFilter
{
	public readonly string Pattern;
	public readonly string Replacement;

	public PathFilter(string pattern) : this(pattern, null) { }

	public PathFilter(string pattern, string replacement)
	{
		Pattern = pattern;
		Replacement = replacement;
	}
}

/// <summary>What a registry view probe found.</summary>
public class RuleSettings
{
	public int Priority;
	public string Label;
	public bool IsActive;
}

/// <summary>A known runtime package: its registry name, platform and product name.</summary>
public class RuntimeEntry
{
	private readonly string name;
	private readonly PlatformTarget platform;
	private readonly string productName;

	public RuntimeEntry(string name, PlatformTarget platform, string productName)
	{
		this.name = name;
		this.platform = platform;
		this.productName = productName;
	}

	public string GetName() { return name; }

	public PlatformTarget GetPlatform() { return platform; }

	public string GetProductName() { return productName; }
}

/// <summary>A requirement of a component: a .NET framework, a Visual Studio product or a runtime version.</summary>
public class ServiceConfigNode
{
	private readonly ColorPalette framework;
	private readonly TokenKind product;
	private readonly Version version;

	public ServiceConfigNode(ColorPalette framework, TokenKind product, Version version)
	{
		this.framework = framework;
		this.product = product;
		this.version = version;
	}

	public bool HasOptionalFlag() { return framework != ColorPalette.Value0; }

	public ColorPalette ReadAccountKind() { return framework; }

	public bool IsNamed() { return product != TokenKind.Value0; }

	public TokenKind ReadStartMode() { return product; }

	public bool HasDefaultFlag() { return version != null; }

	public Version ReadVersion() { return version; }
}

/// <summary>A label and its text, as a report row.</summary>
public class ServiceCredentials
{
	public readonly string Label;
	public readonly string Text;

	public ServiceCredentials(string label, string text)
	{
		Label = label;
		Text = text;
	}
}

/// <summary>Base of the settings files: their errors go to the log.</summary>
public class LoggingBase
{
	public static string Indent = "    ";

	protected void WriteBlankLine()
	{
		ReportBase.WriteBlankLine();
	}

	protected void WriteError(object source, string text)
	{
		ReportBase.WriteRecord(new LogRecord(source, ErrorCategory.Value7, text));
	}

	protected void WriteWarning(string text)
	{
		ReportBase.WriteWarning(text);
	}
}

/// <summary>The connection settings of the service the tool pings.</summary>
public class ConnectionInfo
{
	private string host;

	/// <summary>The service address: FM_SERVICE_ADDRESS, or the ping service on this machine.</summary>
	public static ConnectionInfo CreateDefault()
	{
		ConnectionInfo info = new ConnectionInfo();
		info.host = Environment.GetEnvironmentVariable("FM_SERVICE_ADDRESS") ?? "http://localhost:8733/FortranMedic/Ping";
		return info;
	}

	public string GetHost() { return host; }

	public void SetHost(string value) { host = value; }

	/// <summary>The binding: "http" (basic HTTP) unless the address says net.tcp.</summary>
	public string GetCategory() { return host != null && host.StartsWith("net.tcp:", StringComparison.OrdinalIgnoreCase) ? "tcp" : "http"; }

	public string GetAlias() { return GetCategory(); }

	public string GetOwner() { return GetCategory(); }

	public string GetSource() { return GetCategory(); }

	public string GetTag() { return GetCategory(); }

	/// <summary>Largest message accepted.</summary>
	public int GetPriority() { return 65536; }

	public TimeSpan GetCreated() { return TimeSpan.FromSeconds(10); }

	public TimeSpan GetUpdated() { return TimeSpan.FromSeconds(10); }

	public TimeSpan GetTimeout() { return TimeSpan.FromSeconds(20); }

	public TimeSpan GetExpires() { return TimeSpan.FromSeconds(20); }

	/// <summary>The proxy address (FM_SERVICE_PROXY), empty for none.</summary>
	public string GetComment() { return Environment.GetEnvironmentVariable("FM_SERVICE_PROXY") ?? ""; }

	public bool GetIsEnabled() { return GetComment().Length > 0; }

	public string GetDestination() { return Environment.GetEnvironmentVariable("FM_SERVICE_USER") ?? ""; }

	public string GetVersion() { return Environment.GetEnvironmentVariable("FM_SERVICE_PASSWORD") ?? ""; }

	/// <summary>True for an https address (the server certificate is checked).</summary>
	public bool IsReadyFlag() { return host != null && host.StartsWith("https:", StringComparison.OrdinalIgnoreCase); }
}

/// <summary>The ping contract of the service: Ping(n) answers n + 1.</summary>
[ServiceContract(Namespace = "http://pscad.com/FortranMedic")]
public interface IPingService
{
	[OperationContract]
	int Ping(int value);
}

/// <summary>The client of the ping service.</summary>
public class ServiceClient : ClientBase<IPingService>, IPingService
{
	public ServiceClient(Binding binding, EndpointAddress address) : base(binding, address)
	{
	}

	public int Ping(int value)
	{
		return Channel.Ping(value);
	}
}
