/*
 * Abstract base for a WCF service client. It expands an address template, builds an endpoint,
 * chooses an HTTP or TCP binding configured from a ConnectionInfo object, and hands both to the
 * subclass's CreateChannel. OpenChannelInternal first closes any existing channel and then maps
 * each failure to a DirectoryState result. CloseChannel aborts a faulted channel or closes a live
 * one, then calls Reinitialize. Logging goes through static helpers that wrap each message in a
 * LogRecord and pass it to a process-wide multicast handler list; static mode fields, shared by
 * every instance, record the last connection mode and when it was recorded.
 */
using System;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading;

public abstract class ServiceClientBase
{
	/// <summary>
	/// Lower bound for MaxItemCount; the setter raises any smaller value to this.
	/// </summary>
	private const int DefaultMaxItemCount = 16384;
	/// <summary>
	/// Placeholder that ExpandAddress replaces with AddressValue inside AddressTemplate.
	/// </summary>
	private const string ServicePathToken = "$(ServicePath)";

	/// <summary>
	/// OpenChannelInternal reports Success only when this returns a non-null object; null gives
	/// Failed.
	/// </summary>
	public abstract ICommunicationObject CreateChannel(Binding binding, EndpointAddress address);
	/// <summary>
	/// Called at the end of CloseChannel whenever a channel existed, whether or not it closed
	/// cleanly.
	/// </summary>
	public abstract void Reinitialize();
	public abstract DirectoryState Connect();

	protected readonly string[] ServiceNames = new string[] { "$(ServicePath)" };
	/// <summary>
	/// Used as the DNS endpoint identity when EndpointConfig.IsReadyFlag() is true; ParseAddress
	/// overwrites it.
	/// </summary>
	private string dnsIdentity = "$(ServicePath)";
	private string baseAddress = "$(ServicePath)";
	private string[] prefixes;
	private int maxItemCount = DefaultMaxItemCount;

	/// <summary>
	/// Static, so one value is shared by every client instance.
	/// </summary>
	protected static string LogPrefix = "";
	protected static string MessagePrefix = "";

	public delegate void HandlerList(object sender, LogRecord record);

	/// <summary>
	/// Null until the first AddHandler; it changes only through the compare-exchange loops in
	/// AddHandler and RemoveHandler.
	/// </summary>
	private static HandlerList handlers;

	public ServiceClientBase()
	{
		ActiveMode = ConnectionMode.Http;
		AddressTemplate = null;
		AddressValue = null;
		IsSecure = false;
		EndpointConfig = null;
	}

	/// <summary>
	/// The stored ConnectionInfo supplies the timeouts, quotas, security, credential and proxy
	/// choices for both bindings.
	/// </summary>
	public ServiceClientBase(ConnectionInfo connectionInfo)
	{
		ActiveMode = ConnectionMode.Http;
		AddressValue = null;
		IsSecure = false;
		EndpointConfig = connectionInfo;
	}

	public string BaseAddress
	{
		get
		{
			return baseAddress;
		}
		private set
		{
			baseAddress = value;
		}
	}

	public string[] Prefixes
	{
		get
		{
			return prefixes;
		}
		private set
		{
			prefixes = value;
		}
	}

	public int MaxItemCount
	{
		get
		{
			return maxItemCount;
		}
		// Clamps upward only: 1000 becomes 16384, while 50000 is kept. The binding builders use it
		// only when it exceeds the binding's own MaxArrayLength.
		set
		{
			if (value < DefaultMaxItemCount)
			{
				value = DefaultMaxItemCount;
			}
			maxItemCount = value;
		}
	}

	/// <summary>
	/// Null, empty, or six-or-fewer-character input leaves both fields unchanged. Otherwise the
	/// whole string becomes BaseAddress, and dnsIdentity takes everything after the first three
	/// characters, so "abcdefgh" gives "defgh".
	/// </summary>
	public void ParseAddress(string address)
	{
		if (string.IsNullOrEmpty(address))
		{
			return;
		}
		if (!address.StartsWith(""))
		{
			return;
		}
		if (address.Length <= 6)
		{
			return;
		}
		BaseAddress = address;
		dnsIdentity = BaseAddress.Substring(3);
	}

	/// <summary>
	/// An array the utility reports as empty keeps the previous Prefixes. The array reference is
	/// stored as given, so later edits by the caller show through.
	/// </summary>
	public void ApplyPrefixes(string[] values)
	{
		if (StringArrayUtils.IsEmptyArray(values))
		{
			return;
		}
		if (!values[0].Contains(""))
		{
			return;
		}
		Prefixes = values;
	}

	public static int HandlerCount
	{
		get
		{
			// With no handlers registered the field is null, and the NullReferenceException from
			// GetInvocationList is caught here to return 0.
			try
			{
				return handlers.GetInvocationList().Length;
			}
			catch
			{
				return 0;
			}
		}
	}

	/// <summary>
	/// Length of the window, in seconds, that IsTimedOut measures from LastModeChange.
	/// </summary>
	protected double TimeoutSeconds = 60.0;
	/// <summary>
	/// Static, so these are shared across all instances; RecordModeChange sets them and ResetMode
	/// clears them.
	/// </summary>
	protected static ConnectionMode CurrentMode = ConnectionMode.None;
	protected static DateTime LastModeChange = DateTime.MinValue;

	protected static void InitializeSwitches()
	{
		AppContextSwitches.LoadSwitches("");
	}

	public void ConfigureServicePoint()
	{
		// Revocation checking is switched off for the whole process. Combine appends this
		// instance's validator to any callback already registered, so each call adds one more
		// entry.
		ServicePointManager.CheckCertificateRevocationList = false;
		ServicePointManager.ServerCertificateValidationCallback = (RemoteCertificateValidationCallback) System.Delegate.Combine(ServicePointManager.ServerCertificateValidationCallback, new RemoteCertificateValidationCallback(ValidateServerCertificate));
	}

	public bool ValidateServerCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
	{
		// Accepts a server certificate only when SSL reported no policy errors.
		return sslPolicyErrors == SslPolicyErrors.None;
	}

	public DirectoryState OpenChannel()
	{
		return OpenChannelInternal(0);
	}

	/// <summary>
	/// Set by OpenChannelInternal to the mode of the binding it just built; RecordModeChange copies
	/// it into CurrentMode.
	/// </summary>
	protected ConnectionMode PreferredMode = ConnectionMode.None;
	/// <summary>
	/// Chooses the binding; a value other than Http or Tcp leaves the binding null, and that null
	/// is passed on to CreateChannel.
	/// </summary>
	protected ConnectionMode ActiveMode = ConnectionMode.Http;
	/// <summary>
	/// When true, the binding builders also log the resulting quota and security settings.
	/// </summary>
	public bool IsSecure;
	/// <summary>
	/// Gates the informational log calls in this class; error logging is not gated.
	/// </summary>
	public bool IsEnabled = true;
	protected string AddressTemplate;
	protected string AddressValue;
	public bool IsClosing;
	protected ICommunicationObject Channel;

	protected ConnectionInfo EndpointConfig;

	/// <summary>Notes in the log that the service channel was created.</summary>
	protected void onInitalisedWCFService()
	{
		if (IsEnabled)
		{
			LogInfo(LogPrefix + "channel created for " + AddressTemplate);
		}
	}

	/// <summary>
	/// Result starts as Failed and becomes Success only when a channel object comes back. Every
	/// handler closes the channel again, so a failed open never leaves a half-built channel in
	/// Channel.
	/// </summary>
	public DirectoryState OpenChannelInternal(int attempt)
	{
		string address = null;
		EndpointAddress endpoint = null;
		Binding binding = null;
		DirectoryState result = DirectoryState.Failed;
		try
		{
			// Closing first stops a reopen from orphaning the previous channel; this also triggers
			// Reinitialize when a channel existed.
			CloseSafely();
			if (IsEnabled)
			{
				LogInfo("");
			}
			// If the template holds the placeholder but AddressValue is null or empty, this throws
			// ArgumentNullException, which the final catch turns into Failed.
			address = ExpandAddress(AddressTemplate, AddressValue);
			endpoint = null;
			// When the flag is set, the endpoint carries a DNS identity and no headers, matching
			// the Message security mode chosen in the binding builders. A malformed address makes
			// new Uri throw, which the final catch handles.
			if (EndpointConfig.IsReadyFlag())
			{
				EndpointIdentity identity = EndpointIdentity.CreateDnsIdentity(dnsIdentity);
				AddressHeader[] headers = new AddressHeader[0];
				endpoint = new EndpointAddress(new Uri(address), identity, headers);
			}
			else
			{
				endpoint = new EndpointAddress(address);
			}
			if (IsEnabled)
			{
				LogInfo("" + address);
			}
			binding = null;
			if (ActiveMode == ConnectionMode.Http)
			{
				binding = CreateHttpBinding();
				PreferredMode = ConnectionMode.Http;
			}
			else if (ActiveMode == ConnectionMode.Tcp)
			{
				binding = CreateTcpBinding();
				PreferredMode = ConnectionMode.Tcp;
			}
			Channel = CreateChannel(binding, endpoint);
			if (Channel != null)
			{
				result = DirectoryState.Success;
			}
		}
		catch (System.ServiceModel.FaultException ex)
		{
			// FaultException and EndpointNotFoundException both derive from
			// CommunicationException, so these handlers must stay ahead of it or they would never
			// run.
			LogError(null, LogPrefix + "");
			LogError(null, ExceptionFormatter.Describe(ex, null));
			CloseSafely();
		}
		catch (EndpointNotFoundException ex2)
		{
			LogError(null, LogPrefix + "");
			LogError(null, ExceptionFormatter.Describe(ex2, null));
			CloseSafely();
		}
		catch (CommunicationException ex3)
		{
			LogError(null, LogPrefix + "");
			LogError(null, ExceptionFormatter.Describe(ex3, null));
			CloseSafely();
		}
		catch (System.InvalidOperationException ex4)
		{
			LogError(null, LogPrefix + "");
			LogError(null, ExceptionFormatter.FormatInvalidOperation(ex4, null));
			CloseSafely();
			// The message is lowercased before the substring tests; only when both tests match
			// does the result become Unavailable, otherwise it stays Failed.
			if (ex4.Message != null)
			{
				string text = ex4.Message.ToLower();
				if (text.Contains(""))
				{
					if (text.Contains(""))
					{
						result = DirectoryState.Unavailable;
					}
				}
			}
		}
		catch (Exception ex5)
		{
			LogError(null, LogPrefix + "");
			LogError(null, ExceptionFormatter.Describe(ex5, null));
			CloseSafely();
		}
		return result;
	}

	public void CloseChannel()
	{
		if (Channel == null)
		{
			if (IsClosing)
			{
				LogInfo("");
			}
			return;
		}
		if (IsClosing)
		{
			LogInfo("");
		}
		// A faulted channel cannot be closed gracefully, so it is aborted. An already closed
		// channel is left alone, and errors are logged rather than rethrown so that Reinitialize
		// still runs.
		if (Channel.State == CommunicationState.Faulted)
		{
			try
			{
				LogInfo("");
				Channel.Abort();
			}
			catch (System.Exception ex2)
			{
				LogError(null, "");
				LogError(null, ExceptionFormatter.Describe(ex2, null));
			}
		}
		else if (Channel.State != CommunicationState.Closed)
		{
			try
			{
				Channel.Close();
			}
			catch (System.Exception ex)
			{
				LogError(null, "");
				LogError(null, LogPrefix + ex.Message);
			}
		}
		Reinitialize();
	}

	/// <summary>
	/// Swallows every exception from CloseChannel, including any thrown by Reinitialize, so callers
	/// in catch blocks cannot fail a second time.
	/// </summary>
	public void CloseSafely()
	{
		try
		{
			CloseChannel();
		}
		catch
		{
		}
	}

	protected Binding CreateHttpBinding()
	{
		// Expect100Continue is a process-wide setting, so it affects every HTTP request the
		// application makes, not just this binding.
		if (EndpointConfig.GetIsEnabled())
		{
			System.Net.ServicePointManager.Expect100Continue = true;
		}
		else
		{
			System.Net.ServicePointManager.Expect100Continue = false;
		}
		WSHttpBinding result = new WSHttpBinding();
		result.OpenTimeout = EndpointConfig.GetCreated();
		result.CloseTimeout = EndpointConfig.GetUpdated();
		result.SendTimeout = EndpointConfig.GetExpires();
		result.ReceiveTimeout = EndpointConfig.GetTimeout();
		// Each quota is only ever raised, never lowered, and each sits in its own try so that a
		// rejected value does not stop the settings after it. For example, a priority of 1000000
		// exceeds the default string limit and replaces it.
		try
		{
			if (EndpointConfig.GetPriority() > result.ReaderQuotas.MaxStringContentLength)
			{
				result.ReaderQuotas.MaxStringContentLength = EndpointConfig.GetPriority();
			}
		}
		catch (System.Exception ex)
		{
			LogError(null, "" + ex.Message);
		}
		try
		{
			if (EndpointConfig.GetPriority() > result.MaxReceivedMessageSize)
			{
				result.MaxReceivedMessageSize = (long)EndpointConfig.GetPriority();
			}
		}
		catch (System.Exception ex)
		{
			LogError(null, "" + ex.Message);
		}
		try
		{
			if (this.MaxItemCount > result.ReaderQuotas.MaxArrayLength)
			{
				result.ReaderQuotas.MaxArrayLength = this.MaxItemCount;
			}
		}
		catch (System.Exception ex)
		{
			LogError(null, "" + ex.Message);
		}
		// Message security pairs with the DNS identity that OpenChannelInternal adds under the
		// same flag.
		if (EndpointConfig.IsReadyFlag())
		{
			result.Security.Mode = SecurityMode.Message;
		}
		else
		{
			result.Security.Mode = SecurityMode.None;
		}
		// Comparisons ignore case and the first match wins; if nothing matches, the binding's
		// default credential type stays.
		if (string.Compare(EndpointConfig.GetCategory(), "", true) == 0)
		{
			result.Security.Message.ClientCredentialType = MessageCredentialType.None;
		}
		else if (string.Compare(EndpointConfig.GetCategory(), "", true) == 0)
		{
			result.Security.Message.ClientCredentialType = MessageCredentialType.None;
		}
		else if (string.Compare(EndpointConfig.GetCategory(), "", true) == 0)
		{
			result.Security.Message.ClientCredentialType = MessageCredentialType.Windows;
		}
		else if (string.Compare(EndpointConfig.GetCategory(), "", true) == 0)
		{
			result.Security.Message.ClientCredentialType = MessageCredentialType.UserName;
		}
		if (string.Compare(EndpointConfig.GetOwner(), "", true) == 0)
		{
			result.Security.Transport.ClientCredentialType = HttpClientCredentialType.None;
		}
		else if (string.Compare(EndpointConfig.GetOwner(), "", true) == 0)
		{
			result.Security.Transport.ClientCredentialType = HttpClientCredentialType.None;
		}
		else if (string.Compare(EndpointConfig.GetOwner(), "", true) == 0)
		{
			result.Security.Transport.ClientCredentialType = HttpClientCredentialType.Basic;
		}
		else if (string.Compare(EndpointConfig.GetOwner(), "", true) == 0)
		{
			result.Security.Transport.ClientCredentialType = HttpClientCredentialType.Digest;
		}
		else if (string.Compare(EndpointConfig.GetOwner(), "", true) == 0)
		{
			result.Security.Transport.ClientCredentialType = HttpClientCredentialType.Ntlm;
		}
		else if (string.Compare(EndpointConfig.GetOwner(), "", true) == 0)
		{
			result.Security.Transport.ClientCredentialType = HttpClientCredentialType.Windows;
		}
		// Picks one of three proxy setups: no proxy; an explicit proxy set globally or on the
		// binding; or the system default proxy, whose credentials may be adjusted.
		if (string.Compare(EndpointConfig.GetTag(), "", true) == 0)
		{
			result.ProxyAddress = null;
			result.UseDefaultWebProxy = false;
		}
		else if (string.Compare(EndpointConfig.GetTag(), "", true) == 0)
		{
			if (!string.IsNullOrEmpty(EndpointConfig.GetDestination()))
			{
				// With a user name present, this replaces WebRequest.DefaultWebProxy for the whole
				// process, bypassing local addresses and using the user name and password from the
				// config, and the binding is told to use that default.
				System.Net.WebRequest.DefaultWebProxy = new WebProxy(EndpointConfig.GetComment(), true)
				{
					Credentials = new NetworkCredential(EndpointConfig.GetDestination(), EndpointConfig.GetVersion())
				};
				result.ProxyAddress = null;
				result.UseDefaultWebProxy = true;
			}
			else
			{
				// An empty or malformed proxy address throws here; it is not caught locally and
				// reaches OpenChannelInternal's handlers.
				result.ProxyAddress = new System.Uri(EndpointConfig.GetComment());
				result.UseDefaultWebProxy = false;
			}
		}
		else
		{
			result.ProxyAddress = null;
			result.UseDefaultWebProxy = true;
			if (string.Compare(EndpointConfig.GetSource(), "", true) == 0)
			{
			}
			else if (string.Compare(EndpointConfig.GetSource(), "", true) == 0)
			{
				if (System.Net.WebRequest.DefaultWebProxy != null)
				{
					System.Net.WebRequest.DefaultWebProxy.Credentials = null;
				}
			}
			else if (string.Compare(EndpointConfig.GetSource(), "", true) == 0)
			{
				if (System.Net.WebRequest.DefaultWebProxy != null)
				{
					System.Net.WebRequest.DefaultWebProxy.Credentials = CredentialCache.DefaultNetworkCredentials;
				}
			}
			else if (string.Compare(EndpointConfig.GetSource(), "", true) == 0)
			{
				if (System.Net.WebRequest.DefaultWebProxy != null)
				{
					System.Net.WebRequest.DefaultWebProxy.Credentials = CredentialCache.DefaultCredentials;
				}
			}
		}
		// Sets how the binding authenticates to the proxy; the first match leaves the binding
		// default unchanged.
		if (string.Compare(EndpointConfig.GetAlias(), "", true) == 0)
		{
		}
		else if (string.Compare(EndpointConfig.GetAlias(), "", true) == 0)
		{
			result.Security.Transport.ProxyCredentialType = HttpProxyCredentialType.None;
		}
		else if (string.Compare(EndpointConfig.GetAlias(), "", true) == 0)
		{
			result.Security.Transport.ProxyCredentialType = HttpProxyCredentialType.Basic;
		}
		else if (string.Compare(EndpointConfig.GetAlias(), "", true) == 0)
		{
			result.Security.Transport.ProxyCredentialType = HttpProxyCredentialType.Digest;
		}
		else if (string.Compare(EndpointConfig.GetAlias(), "", true) == 0)
		{
			result.Security.Transport.ProxyCredentialType = HttpProxyCredentialType.Ntlm;
		}
		else if (string.Compare(EndpointConfig.GetAlias(), "", true) == 0)
		{
			result.Security.Transport.ProxyCredentialType = HttpProxyCredentialType.Windows;
		}
		if (IsEnabled)
		{
			LogInfo(LogPrefix + "" + result.Name);
		}
		// Without IsSecure the binding is returned as it is and the diagnostic dump below is
		// skipped.
		if (!IsSecure)
		{
			return result;
		}
		if (result.ReaderQuotas != null)
		{
			LogInfo(MessagePrefix + "" + result.ReaderQuotas.MaxStringContentLength.ToString());
		}
		if (result.Security == null)
		{
			LogInfo(MessagePrefix + "");
			return result;
		}
		LogInfo(MessagePrefix + "" + result.Security.Mode.ToString());
		if (result.Security.Message != null)
		{
			LogInfo(MessagePrefix + "" + result.Security.Message.AlgorithmSuite.ToString());
			LogInfo(MessagePrefix + "" + result.Security.Message.ClientCredentialType.ToString());
		}
		if (result.Security.Transport != null)
		{
			LogInfo(MessagePrefix + "" + result.Security.Transport.ClientCredentialType.ToString());
		}
		return result;
	}

	/// <summary>
	/// Mirrors CreateHttpBinding for NetTcpBinding, but it sets no proxy or Expect100Continue,
	/// offers only None or Windows transport credentials, and does not log reader quotas.
	/// </summary>
	protected Binding CreateTcpBinding()
	{
		NetTcpBinding result = new NetTcpBinding();
		result.OpenTimeout = EndpointConfig.GetCreated();
		result.CloseTimeout = EndpointConfig.GetUpdated();
		result.SendTimeout = EndpointConfig.GetExpires();
		result.ReceiveTimeout = EndpointConfig.GetTimeout();
		try
		{
			if (EndpointConfig.GetPriority() > result.ReaderQuotas.MaxStringContentLength)
			{
				result.ReaderQuotas.MaxStringContentLength = EndpointConfig.GetPriority();
			}
		}
		catch (System.Exception ex)
		{
			LogError(null, "" + ex.Message);
		}
		try
		{
			if (EndpointConfig.GetPriority() > result.MaxReceivedMessageSize)
			{
				result.MaxReceivedMessageSize = (long)EndpointConfig.GetPriority();
			}
		}
		catch (System.Exception ex)
		{
			LogError(null, "" + ex.Message);
		}
		try
		{
			if (this.MaxItemCount > result.ReaderQuotas.MaxArrayLength)
			{
				result.ReaderQuotas.MaxArrayLength = this.MaxItemCount;
			}
		}
		catch (System.Exception ex)
		{
			LogError(null, "" + ex.Message);
		}
		if (EndpointConfig.IsReadyFlag())
		{
			result.Security.Mode = SecurityMode.Message;
		}
		else
		{
			result.Security.Mode = SecurityMode.None;
		}
		if (string.Compare(EndpointConfig.GetCategory(), "", true) == 0)
		{
			result.Security.Message.ClientCredentialType = MessageCredentialType.None;
		}
		else if (string.Compare(EndpointConfig.GetCategory(), "", true) == 0)
		{
			result.Security.Message.ClientCredentialType = MessageCredentialType.None;
		}
		else if (string.Compare(EndpointConfig.GetCategory(), "", true) == 0)
		{
			result.Security.Message.ClientCredentialType = MessageCredentialType.Windows;
		}
		else if (string.Compare(EndpointConfig.GetCategory(), "", true) == 0)
		{
			result.Security.Message.ClientCredentialType = MessageCredentialType.UserName;
		}
		if (string.Compare(EndpointConfig.GetOwner(), "", true) == 0)
		{
			result.Security.Transport.ClientCredentialType = TcpClientCredentialType.None;
		}
		else if (string.Compare(EndpointConfig.GetOwner(), "", true) == 0)
		{
			result.Security.Transport.ClientCredentialType = TcpClientCredentialType.None;
		}
		else if (string.Compare(EndpointConfig.GetOwner(), "", true) == 0)
		{
			result.Security.Transport.ClientCredentialType = TcpClientCredentialType.Windows;
		}
		if (IsEnabled)
		{
			LogInfo(LogPrefix + "" + result.Name);
		}
		if (!IsSecure)
		{
			return result;
		}
		if (result.Security == null)
		{
			LogInfo(MessagePrefix + "");
			return result;
		}
		LogInfo(MessagePrefix + "" + result.Security.Mode.ToString());
		if (result.Security.Message != null)
		{
			LogInfo(MessagePrefix + "" + result.Security.Message.AlgorithmSuite.ToString());
			LogInfo(MessagePrefix + "" + result.Security.Message.ClientCredentialType.ToString());
		}
		if (result.Security.Transport != null)
		{
			LogInfo(MessagePrefix + "" + result.Security.Transport.ClientCredentialType.ToString());
		}
		return result;
	}

	/// <summary>
	/// True only while CurrentMode equals PreferredMode and less than TimeoutSeconds has passed
	/// since LastModeChange. With a 60-second window, a change recorded 30 s ago gives true and one
	/// recorded 60 s ago gives false. After ResetMode the MinValue timestamp makes any elapsed
	/// check fail.
	/// </summary>
	protected bool IsTimedOut()
	{
		if (CurrentMode != PreferredMode)
		{
			return false;
		}
		TimeSpan elapsed = DateTime.Now.Subtract(LastModeChange);
		if (elapsed.TotalSeconds >= TimeoutSeconds)
		{
			return false;
		}
		return true;
	}

	public void ResetMode()
	{
		CurrentMode = ConnectionMode.None;
		LastModeChange = DateTime.MinValue;
	}

	protected void RecordModeChange()
	{
		CurrentMode = PreferredMode;
		LastModeChange = DateTime.Now;
	}

	private static string ExpandAddress(string template, string value)
	{
		if (string.IsNullOrEmpty(template))
		{
			return template;
		}
		if (!template.Contains(ServicePathToken))
		{
			return template;
		}
		if (string.IsNullOrEmpty(value))
		{
			throw new ArgumentNullException("");
		}
		return template.Replace(ServicePathToken, value);
	}

	/// <summary>
	/// Overridable lookups; the base versions always return null.
	/// </summary>
	public virtual string ResolveEndpoint(string name)
	{
		return null;
	}

	public virtual string ResolveAlias(string name)
	{
		return null;
	}

	/// <summary>
	/// The loop retries until CompareExchange confirms that handlers still held the value it
	/// combined from, so concurrent adds and removes are not lost. Adding the same handler twice
	/// makes it run twice.
	/// </summary>
	public static void AddHandler(HandlerList handler)
	{
		HandlerList current = handlers;
		HandlerList previous;
		do
		{
			previous = current;
			HandlerList combined = (HandlerList)Delegate.Combine(previous, handler);
			current = Interlocked.CompareExchange(ref handlers, combined, previous);
		}
		while (current != previous);
	}

	/// <summary>
	/// Delegate.Remove takes out the last matching entry; removing a handler that is not registered
	/// leaves the list unchanged.
	/// </summary>
	public static void RemoveHandler(HandlerList handler)
	{
		HandlerList current = handlers;
		HandlerList previous;
		do
		{
			previous = current;
			HandlerList remaining = (HandlerList)Delegate.Remove(previous, handler);
			current = Interlocked.CompareExchange(ref handlers, remaining, previous);
		}
		while (current != previous);
	}

	/// <summary>
	/// Reading handlers into a local once means a concurrent RemoveHandler cannot null it between
	/// the check and the call. Any handler exception is swallowed, which also skips the handlers
	/// after it in the invocation list.
	/// </summary>
	protected static void NotifyHandlers(LogRecord record)
	{
		try
		{
			HandlerList handler = handlers;
			if (handler != null && record != null)
			{
				handler(null, record);
			}
		}
		catch
		{
		}
	}

	protected static void Publish(LogRecord record)
	{
		NotifyHandlers(record);
	}

	protected static void LogStartup()
	{
		Publish(new LogRecord(ErrorCategory.Value0, ""));
	}

	protected static void LogFlag(string message, bool flag)
	{
		Publish(new LogRecord(ErrorCategory.Value0, message, flag));
	}

	protected static void LogObjectError(object source, string message)
	{
		Publish(new LogRecord(source, ErrorCategory.Value0, message));
	}

	/// <summary>
	/// Informational messages, like LogStartup, LogFlag and LogObjectError, use category Value0;
	/// errors use Value7, warnings Value6 and debug Value3.
	/// </summary>
	protected static void LogInfo(string message)
	{
		Publish(new LogRecord(ErrorCategory.Value0, message));
	}

	protected static void LogError(object source, string message)
	{
		Publish(new LogRecord(source, ErrorCategory.Value7, message));
	}

	protected static void LogWarning(string message)
	{
		Publish(new LogRecord(ErrorCategory.Value6, message));
	}

	protected static void LogDebug(string message)
	{
		Publish(new LogRecord(ErrorCategory.Value3, message));
	}
}
