/*
 * Gathers DNS and local TCP facts for a network report. DNS servers of active adapters are split
 * into two lists by whether they share a prefix with ExcludedAddresses, host lookups store their
 * addresses or error messages in fields, and a self-connect probe tests TCP on each local IPv4
 * address. Every method resets its fields before filling them, so a repeat call replaces earlier
 * results. Failures are caught and either stored as messages or ignored, never thrown.
 */
using System;
using System.Collections;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Windows.Forms;

public partial class NetworkCheck : ReportBase, IPipeline
{
	#region SystemDNS
	/// <summary>
	/// A null status text gives one success line; otherwise the credentials are compared by
	/// reference with the two CredentialCache defaults, and null or any other credentials share one
	/// message.
	/// </summary>
	private void ReportCredentialState(string statusBarText, ICredentials authenticationDetails)
	{
		if (statusBarText == null) { ReportBase.AppendLine(ReportBase.Indent + Strings.SetDnsSuccess); return; }
		ReportBase.AppendLine(ReportBase.Indent + Strings.SetDnsSuccess + statusBarText);
		if (authenticationDetails == null) { ReportBase.AppendLine(ReportBase.Indent + TimestampForm.DecodeString("", 14)); return; }
		if (authenticationDetails == CredentialCache.DefaultCredentials) { ReportBase.AppendLine(ReportBase.Indent + Strings.NoPermissions); return; }
		if (authenticationDetails == CredentialCache.DefaultNetworkCredentials) { ReportBase.AppendLine(ReportBase.Indent + Strings.AdminNoPermissions); return; }
		ReportBase.AppendLine(ReportBase.Indent + TimestampForm.DecodeString("", 14));
	}
	#endregion

	#region LocalDNS
	//Get Active Adapters
	private void CollectAdapterAddresses()
	{
		ResolvedNames = new ArrayList();
		ResolvedAddresses = new ArrayList();

		try
		{
			foreach (var adapter in NetworkInterface.GetAllNetworkInterfaces())
			{
				// Only adapters that are up and only IPv4 DNS servers count, and a server seen on
				// another adapter is skipped.
				if (adapter.OperationalStatus != OperationalStatus.Up) continue;
				var properties = adapter.GetIPProperties();
				if (properties == null) continue;
				foreach (var addr in properties.DnsAddresses)
				{
					if (addr.AddressFamily != AddressFamily.InterNetwork) continue;
					var dns = addr.ToString();
					// Servers matching an excluded prefix go to ResolvedNames and the rest go to
					// ResolvedAddresses; on an exception, whatever was already gathered stays.
					if (ContainsAddress(ExcludedAddresses, addr))
					{
						if (ResolvedNames.Contains(dns)) continue;
						ResolvedNames.Add(dns);
					}
					else
					{
						if (ResolvedAddresses.Contains(dns)) continue;
						ResolvedAddresses.Add(dns);
					}
				}
			}
		}
		catch (Exception)
		{
			// ignored
		}
		
	}
	// Append the name of a known DNS server
	private static string ExpandName(string nameServer)
	{
		// Null, empty or unmatched input comes back unchanged; the first entry whose Value equals
		// it case-insensitively adds BasePrefix and its Name.
		var stringReturn = nameServer;
		try
		{
			if (!string.IsNullOrEmpty(nameServer))
				foreach (var serverObj in Entries2)
				{
					if (serverObj == null) continue;
					if (string.Compare(nameServer, serverObj.Value, true) == 0)
					{
						return nameServer + ReportBase.BasePrefix + serverObj.Name;
					}
				}
		}
		catch (Exception)
		{
			// ignored
		}
		return stringReturn;
	}

	private static bool ContainsAddress(IPAddress[] current, IPAddress nameServer)
	{
		if ((current != null) && (current.Length > 0) && (nameServer != null) && (nameServer.AddressFamily == AddressFamily.InterNetwork))
		{
			var nameServerString = nameServer.ToString();
			foreach (var server in current)
			{
				try
				{
					if (server.AddressFamily != AddressFamily.InterNetwork) continue;
					var serverString = server.ToString();
					// The prefix runs up to and including the first occurrence of the DecodeString
					// result, and a name server matches if its text starts with it; an excluded
					// address without that text is skipped.
					var index = serverString.IndexOf(TimestampForm.DecodeString("", 13));
					if (index < 0) continue;
					var prefix = serverString.Substring(0, index + 1);
					if (string.IsNullOrEmpty(prefix)) continue;
					if (!nameServerString.StartsWith(prefix)) continue;
					return true;
				}
				catch (Exception)
				{
					// ignored
				}
			}
		}
		return false;
	}
	#endregion

	#region Local DNS Check
	private void ResolveHostAddresses()
	{
		HostAddresses = new ArrayList();
		LastError = null;
		try
		{
			// On failure, LastError holds the message and HostAddresses stays an empty list, not
			// null.
			var iphostentry = Dns.GetHostEntry(Strings.Host1);
			if (iphostentry != null)
			{
				foreach (var t in iphostentry.AddressList)
				{
					if (t.AddressFamily != AddressFamily.InterNetwork) continue;
					HostAddresses.Add(t);
				}
			}
		}
		catch (Exception ex)
		{
			LastError = ex.Message;
		}
	}

	private void ResolveHostEntries()
	{
		// The two lookups are independent, so a failing DefaultDomain lookup does not skip
		// DefaultServer; each pair ends with either addresses or an error message set.
		PrimaryAddresses = null;
		PrimaryError = null;
		try
		{
			var iphostentry = Dns.GetHostEntry(DefaultDomain);
			if (iphostentry != null)
			{
				PrimaryAddresses = iphostentry.AddressList;
			}
		}
		catch (Exception ex)
		{
			PrimaryError = ex.Message;
		}
		SecondaryAddresses = null;
		SecondaryError = null;
		try
		{
			var iphostentry = Dns.GetHostEntry(DefaultServer);
			if (iphostentry != null)
			{
				SecondaryAddresses = iphostentry.AddressList;
			}
		}
		catch (Exception ex)
		{
			SecondaryError = ex.Message;
		}
	}
	#endregion 
	private int CheckPortAvailability()
	{
		// returnValue counts successful connects and the break stops after the first, so the
		// result is 0 or 1.
		var attempts = 0;
		var returnValue = 0;
		ProbeError = "";
		try
		{
			var ip = Dns.GetHostEntry(Dns.GetHostName()).AddressList;
			foreach (var t in ip)
			{
				if (t.AddressFamily != AddressFamily.InterNetwork) continue;
				Socket listenSocket = null;
				try
				{
					var endPoint = new IPEndPoint(t, BufferSize);
					listenSocket = new Socket(t.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
					listenSocket.Bind(endPoint);
					// Listen must come before Connect so the connect to the local endpoint can be
					// accepted; the finally blocks close both sockets for every address.
					listenSocket.Listen(10);
					Socket socket = null;
					try
					{
						attempts++;
						socket = new Socket(t.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
						socket.Connect(endPoint);
						returnValue++;
						// A success clears an error left by an earlier address; otherwise the last
						// failure's message wins.
						ProbeError = "";
						break;
					}
					catch (SocketException ex)
					{
						ProbeError = string.Format(Strings.CouldNotConnect, ex.SocketErrorCode, ex.ErrorCode, ex.Message);
					}
					catch (Exception ex)
					{
						ProbeError = string.Format(Strings.CouldNotConnect, ex.Message);
					}
					finally
					{
						if (socket != null)
						{
							if (socket.Connected)
							{
								socket.Shutdown(SocketShutdown.Both);
							}
							socket.Close();
						}
					}
				}
				catch (SocketException ex)
				{
					ProbeError = string.Format(Strings.CouldNotConnect, ex.SocketErrorCode, ex.ErrorCode, ex.Message);
				}
				catch (Exception ex)
				{
					ProbeError = string.Format(Strings.CouldNotConnect, ex.Message);
				}
				finally
				{
					if (listenSocket != null)
					{
						listenSocket.Close();
					}
				}
			}
		}
		catch (SocketException ex)
		{
			ProbeError = string.Format(Strings.CouldNotConnect, ex.SocketErrorCode, ex.ErrorCode, ex.Message);
		}
		catch (Exception ex)
		{
			ProbeError = string.Format(Strings.CouldNotConnect, ex.Message);
		}

		// If no IPv4 address was tried and nothing failed, a fixed message explains why the result
		// is 0.
		if (attempts == 0 && string.IsNullOrEmpty(ProbeError))
		{
			ProbeError = "host entry is Null";
		}

		return returnValue;
	}
}
