using System;
using System.Collections;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;

public partial class NetworkCheck : ReportBase, IPipeline
{
    private static NetworkCheck Instance;
    private static readonly string DefaultKey;
    private static readonly string DefaultPassword;
    private static readonly string DefaultDomain;
    private static readonly string DefaultServer;
    private string computerName;
    private string domainError;
    private bool? networkAvailable;
    private string networkError;
    private bool ipv4Supported;
    private bool ipv6Supported;
    private string LastError;
    private ArrayList HostAddresses;
    private string hostAlias;
    private string localName;
    private int port;
    private string LastStatus;
    private string primaryErrorMessage;
    private string primaryInnerError;
    private string proxyDomain;
    private string proxyUrl2;
    private int secondaryIndex;
    private AddressFamily addressFamily;
    private string senderAddress;
    private string recipientAddress;
    private string statusInnerError;
    private IPAddress[] ExcludedAddresses;
    private AdapterAddresses adapterCatalog;
    private string cipherSuite;
    private ICredentials credentials;
    private string defaultProxyError;
    private string secondaryUser;
    private ICredentials secondaryCredentials;
    private string secondaryHost;
    private string proxyUrl;
    private ICredentials proxyCredentials;
    private string proxyError;
    private string fallbackProxyUrl;
    private ICredentials fallbackProxyCredentials;
    private string fallbackProxyError;
    private bool? allowRedirect;
    private bool? allowCache;
    private ArrayList ResolvedNames;
    private ArrayList ResolvedAddresses;
    private IPAddress[] PrimaryAddresses;
    private string PrimaryError;
    private IPAddress[] SecondaryAddresses;
    private string SecondaryError;
    private string ProbeError;
    private string ConnectError;
    private SecurityProtocolType securityProtocol;
    private ArrayList Entries;
    public bool? AllowRedirect;
    public bool? AllowCache;
    private string Setting64Bit;
    private string Setting32Bit;
    private string Config64Bit;
    private string Config32Bit;
    private string Option64Bit;
    private string Option32Bit;
    private string Policy64Bit;
    private string Policy32Bit;
    private string Flag64Bit;
    private string Flag32Bit;
    private string Mode64Bit;
    private string Mode32Bit;
    private bool isSecure;
    private ArrayList proxyEntries;
    private ArrayList KnownNames;
    private string ContextError;
    private bool? isAuthenticated;
    private int firstIndex;
    private int lastIndex;
    private EntryCache options;
    private static NameValuePair[] Entries2;
    private const int BufferSize = 1200;
    private static string[] HeaderNames;
    private static string[] Footers;
    public static readonly string RegistryPathFormat;
    private static readonly string Prefix;
    private static readonly int ProtocolLevel;
    private static readonly string ConfigKeyPath;
    private static readonly string DefaultCharset;
    private static readonly string DefaultEncoding;
    private static readonly string DefaultMailbox;
    private static readonly string DefaultFolder;
    private static readonly string DefaultTemplate;
    private const uint FlagDefault = 1u;
    private const uint EnumerateFlags = 65538u;
    private const uint FlagNone = 0u;
    private const uint FlagAll = 4294967295u;

    [NonSerialized]
    internal string Tag;

    [DllImport("Bcrypt.dll", EntryPoint = "BCryptEnumContextFunctions", CharSet = CharSet.Unicode)]
    private static extern uint BCryptEnumContextFunctions(uint table, string context, uint interfaceId, ref uint bufferSize, ref IntPtr buffer);

    [DllImport("Bcrypt.dll", EntryPoint = "BCryptFreeBuffer")]
    private static extern void BCryptFreeBuffer(IntPtr buffer);

    [DllImport("Bcrypt.dll", EntryPoint = "BCryptAddContextFunction", CharSet = CharSet.Unicode)]
    private static extern uint BCryptAddContextFunction(uint table, string context, uint interfaceId, string function, uint position);

    [DllImport("Bcrypt.dll", EntryPoint = "BCryptRemoveContextFunction", CharSet = CharSet.Unicode)]
    private static extern uint BCryptRemoveContextFunction(uint table, string context, uint interfaceId, string function);

    public override void RunSecond()
    {
        this.Initialize();
    }
}
