using System;
using System.Collections;
using System.Net;

/// <summary>The collect, analyse and report steps of the network and TLS check.</summary>
public partial class NetworkCheck : ReportBase, IPipeline
{
	static NetworkCheck()
	{
		DefaultDomain = Strings.Host1;
		DefaultServer = "www.verisign.com";
		HeaderNames = new[] { "SSL 3.0", "TLS 1.0", "TLS 1.1", "TLS 1.2", "TLS 1.3" };
		Footers = new[] { "Client", "Server" };
		RegistryPathFormat = @"SYSTEM\CurrentControlSet\Control\SecurityProviders\SCHANNEL\Protocols\{0}\{1}";
	}

	private int portProbes;
	private ArrayList cryptoFunctions = new ArrayList();

	/// <summary>Collects: machine name, DNS servers, name resolution, proxy and the SCHANNEL protocol settings.</summary>
	public override void RunFirst()
	{
		Instance = this;
		computerName = Environment.MachineName;
		try
		{
			Dns.GetHostName();
			networkAvailable = System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable();
		}
		catch (Exception ex)
		{
			networkError = ex.Message;
		}
		CollectAdapterAddresses();
		ResolveHostAddresses();
		ResolveHostEntries();
		LoadRegistrySettings();
		try
		{
			proxyUrl = WebRequest.DefaultWebProxy == null ? null : Convert.ToString(WebRequest.DefaultWebProxy.GetProxy(new Uri("http://" + Strings.Host1)));
			proxyCredentials = WebRequest.DefaultWebProxy == null ? null : WebRequest.DefaultWebProxy.Credentials;
		}
		catch (Exception ex)
		{
			proxyError = ex.Message;
		}
	}

	/// <summary>Analyses: can this machine open sockets and reach the internet, and which TLS functions it offers.</summary>
	private void Initialize()
	{
		CheckNetworkAccess();
		portProbes = CheckPortAvailability();
		cryptoFunctions = EnumerateCryptoFunctions();
	}

	public override void RunThird()
	{
		ReportBase.WriteBlankLine();
		ReportBase.WriteHeading("Network", true);
		ReportBase.WriteLine(ReportBase.BasePrefix + "computer: " + computerName + (networkAvailable == false ? " (no network)" : "") + (string.IsNullOrEmpty(networkError) ? "" : " (" + networkError + ")"));
		ReportBase.WriteLine(ReportBase.BasePrefix + "DNS servers: " + (ResolvedAddresses == null || ResolvedAddresses.Count == 0 ? "none" : string.Join(", ", (string[])ResolvedAddresses.ToArray(typeof(string)))));
		if (!string.IsNullOrEmpty(LastError))
		{
			ReportBase.WriteWarning(ReportBase.BasePrefix + Strings.Host1 + ": " + LastError);
		}
		else
		{
			ReportBase.WriteLine(ReportBase.BasePrefix + Strings.Host1 + ": " + (HostAddresses == null ? 0 : HostAddresses.Count) + " address(es)");
		}
		ReportCredentialState(proxyUrl, proxyCredentials);
		ReportBase.WriteLine(ReportBase.BasePrefix + "TLS protocols of this process: " + securityProtocol);
		foreach (ProcessRequest request in Entries ?? new ArrayList())
		{
			ReportBase.WriteLine(ReportBase.BasePrefix + "SCHANNEL " + request.FileName() + " " + request.Arguments() + ": enabled=" + (request.Result ?? "-") + ", disabled by default=" + (request.ErrorMessage ?? "-"));
		}
		if (!string.IsNullOrEmpty(ConnectError))
		{
			ReportBase.WriteWarning(ReportBase.BasePrefix + ConnectError);
		}
		if (portProbes == 0 && !string.IsNullOrEmpty(ProbeError))
		{
			ReportBase.WriteWarning(ReportBase.BasePrefix + ProbeError);
		}
		ReportBase.WriteLine(ReportBase.BasePrefix + "TLS functions: " + (cryptoFunctions.Count > 0 ? string.Join(", ", (string[])cryptoFunctions.ToArray(typeof(string))) : (ContextError ?? "none")));
	}
}
