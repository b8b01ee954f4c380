using System;
using System.ServiceModel;
using System.ServiceModel.Channels;

// Base of the licence-service clients (FreeModeClient, NormalModeClient, PageServiceClient):
// builds the binding for the server address, opens the channel and forwards the string operations.
public abstract class CacheOptions
{
    public static event Action<object, string> Logged;

    protected string Description;
    protected FeatureFlag Feature;
    protected string Identifier;
    protected RecordBase Record;
    protected ICommunicationObject Channel;
    protected ICommunicationObject amISyncCaller;
    protected string address;
    protected FeatureFlag flag;
    protected string serviceUrl;

    public bool Enabled = true;

    protected CacheOptions()
    {
        Record = RecordBase.CreateDefault();
    }

    protected CacheOptions(RecordBase record)
    {
        Record = record ?? RecordBase.CreateDefault();
    }

    public virtual ICommunicationObject CreateChannel(Binding binding, EndpointAddress address) { return null; }
    public virtual void ResetChannel() { Channel = null; }
    public virtual void ReleaseChannel() { amISyncCaller = null; }
    public virtual ErrorCode2 CheckStatus() { return InvokeWithRetry(); }
    public virtual ErrorCode2 InvokeWithRetry() { return ErrorCode2.Code23000; }
    public virtual string ForwardLogin(string request) { throw new NotSupportedException(); }
    public virtual string ForwardQuery(string request) { throw new NotSupportedException(); }
    public virtual string ForwardRequest(string request) { throw new NotSupportedException(); }
    public virtual string ForwardRenew(string request) { throw new NotSupportedException(); }
    public virtual string ForwardRelease(string request) { throw new NotSupportedException(); }
    public virtual string ForwardLicenseGroups(string request) { throw new NotSupportedException(); }
    public virtual string ForwardLicenseFromGroup(string request) { throw new NotSupportedException(); }
    public virtual string GetPageUrl(string name) { throw new NotSupportedException(); }
    public virtual string GetPageTitle(string name) { throw new NotSupportedException(); }
    public virtual string GetPageBody(string name) { throw new NotSupportedException(); }
    public virtual string GetPageSummary(string name) { throw new NotSupportedException(); }
    public virtual string GetPageOwner(string name) { throw new NotSupportedException(); }

    private ICommunicationObject Opened
    {
        get { return Channel ?? amISyncCaller; }
    }

    // Builds the binding that fits the address kind, creates the channel and opens it.
    public ErrorCode2 Connect()
    {
        try
        {
            string url = !string.IsNullOrEmpty(Identifier) ? Identifier : serviceUrl;
            FeatureFlag kind = TextConverter.ParseKind(url);
            if (kind == FeatureFlag.Item15)
                return ErrorCode2.Code23513;
            Binding binding = CreateBinding(kind, Record);
            ICommunicationObject channel = CreateChannel(binding, new EndpointAddress(url));
            if (channel == null)
                return ErrorCode2.Code23000;
            channel.Open();
            return ErrorCode2.Code0;
        }
        catch (Exception ex)
        {
            Log(null, ExceptionFormatter.Describe(ex, null));
            return ExceptionFormatter.ClassifyException(ex, ErrorCode2.Code23000);
        }
    }

    private static Binding CreateBinding(FeatureFlag kind, RecordBase record)
    {
        Binding binding;
        if (kind == FeatureFlag.Item2)
            binding = new NetTcpBinding(SecurityMode.None);
        else
            binding = new BasicHttpBinding(kind == FeatureFlag.Item1 ? BasicHttpSecurityMode.Transport : BasicHttpSecurityMode.None);
        if (record != null)
        {
            if (record.StartTime > TimeSpan.Zero) binding.OpenTimeout = record.StartTime;
            if (record.EndTime > TimeSpan.Zero) binding.CloseTimeout = record.EndTime;
            if (record.Duration > TimeSpan.Zero) binding.SendTimeout = record.Duration;
            if (record.Offset > TimeSpan.Zero) binding.ReceiveTimeout = record.Offset;
        }
        return binding;
    }

    // Sends a licence request document; the reply is the server's response document.
    public string Send(string xml) { return ForwardRequest(xml); }

    // Sends a renewal document for a stored licence.
    public string Transform(string xml) { return ForwardRenew(xml); }

    // Asks for the licences the server holds for the request.
    public string Query(string xml) { return ForwardQuery(xml); }

    public void Close()
    {
        ICommunicationObject channel = Opened;
        try
        {
            if (channel != null && channel.State == CommunicationState.Opened)
                channel.Close();
            else if (channel != null)
                channel.Abort();
        }
        catch
        {
            channel.Abort();
        }
        ResetChannel();
        ReleaseChannel();
    }

    public void Abort()
    {
        ICommunicationObject channel = Opened;
        if (channel != null)
            channel.Abort();
        ResetChannel();
        ReleaseChannel();
    }

    protected void ConfigureCredentials()
    {
        System.Net.ServicePointManager.CheckCertificateRevocationList = true;
    }

    protected void PrepareSecurity()
    {
        ConfigureCredentials();
    }

    // No offline mode is configured: every status check asks the server.
    protected bool IsOfflineMode()
    {
        return false;
    }

    protected void EndCall() { }

    protected void AbortCall()
    {
        if (amISyncCaller != null)
            amISyncCaller.Abort();
    }

    public static void Log(object source, string text)
    {
        Action<object, string> handler = Logged;
        if (handler != null)
            handler(source, text);
    }

    public static void WriteLog(object source, string text)
    {
        Log(source, text);
    }

    public static void OnChannelCreated()
    {
        Log(null, "Channel created.");
    }

    public static void UpdateLog()
    {
        OnChannelCreated();
    }
}
