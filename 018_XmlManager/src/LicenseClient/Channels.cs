using System;
using System.Data;
using System.ServiceModel;
using System.ServiceModel.Channels;

// Proxies of the licence service contracts (IFreeService, INormalService), svcutil style like LicenseServiceClient.
public class LicenseServiceChannel : ClientBase<IFreeService>
{
    public LicenseServiceChannel(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress) { }
    public int Ping(int data) { return Channel.Ping(data); }
    public string Query(string data) { return Channel.Query(data); }
    public string Login(string data) { return Channel.Login(data); }
    public string Request(string data) { return Channel.Request(data); }
    public string Renew(string data) { return Channel.Renew(data); }
    public string Release(string data) { return Channel.Release(data); }
    public string RequestLicenseGroups(string data) { return Channel.RequestLicenseGroups(data); }
    public string RequestLicenseFromGroup(string data) { return Channel.RequestLicenseFromGroup(data); }
}

public class NormalServiceChannel : ClientBase<INormalService>
{
    public NormalServiceChannel(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress) { }
    public int Ping(int data) { return Channel.Ping(data); }
    public string Query(string data) { return Channel.Query(data); }
    public string Login(string data) { return Channel.Login(data); }
    public string Request(string data) { return Channel.Request(data); }
    public string Renew(string data) { return Channel.Renew(data); }
    public string Release(string data) { return Channel.Release(data); }
    public string RequestLicenseGroups(string data) { return Channel.RequestLicenseGroups(data); }
    public string RequestLicenseFromGroup(string data) { return Channel.RequestLicenseFromGroup(data); }
}

// Contract of the page service that PageServiceClient calls.
[ServiceContract(Namespace = "http://vendor.example/Licensing/PageService", ConfigurationName = "IPageService")]
public interface IPageService
{
    [OperationContract] int Ping(int Data);
    [OperationContract] string GetPageUrl(string name);
    [OperationContract] string GetPageTitle(string name);
    [OperationContract] string GetPageBody(string name);
    [OperationContract] string GetPageSummary(string name);
    [OperationContract] string GetPageOwner(string name);
    [OperationContract] DataSet LoadPageSet(string[] values, string connectionName, string select, string tables);
    [OperationContract] DataSet LoadPageSetById(int value, string connectionName, string select, string tables);
    [OperationContract] string BuildPageKey(string connectionName, string select, string tables, string order, string filter);
    [OperationContract] DataSet LoadPageTable(string connectionName, string select, string tables);
    [OperationContract] bool CheckPageAccess(int value, string connectionName, string procedure, string form);
    [OperationContract] bool CheckPageLocked(int value, string connectionName, string procedure);
}

public class PageServiceProxy : ClientBase<IPageService>
{
    public PageServiceProxy(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress) { }
    public int Ping(int data) { return Channel.Ping(data); }
    public string GetPageUrl(string name) { return Channel.GetPageUrl(name); }
    public string GetPageTitle(string name) { return Channel.GetPageTitle(name); }
    public string GetPageBody(string name) { return Channel.GetPageBody(name); }
    public string GetPageSummary(string name) { return Channel.GetPageSummary(name); }
    public string GetPageOwner(string name) { return Channel.GetPageOwner(name); }
    public DataSet LoadPageSet(string[] values, string c, string s, string t) { return Channel.LoadPageSet(values, c, s, t); }
    public DataSet LoadPageSetById(int value, string c, string s, string t) { return Channel.LoadPageSetById(value, c, s, t); }
    public string BuildPageKey(string c, string s, string t, string o, string f) { return Channel.BuildPageKey(c, s, t, o, f); }
    public DataSet LoadPageTable(string c, string s, string t) { return Channel.LoadPageTable(c, s, t); }
    public bool CheckPageAccess(int value, string c, string p, string f) { return Channel.CheckPageAccess(value, c, p, f); }
    public bool CheckPageLocked(int value, string c, string p) { return Channel.CheckPageLocked(value, c, p); }
}

// Ping contract of LicenseServiceClient.
[ServiceContract(Namespace = "http://vendor.example/Licensing/FreeService", ConfigurationName = "ILicenseService")]
public interface ILicenseService
{
    [OperationContract(Action = "http://vendor.example/Licensing/FreeService/IFreeService/Ping", ReplyAction = "http://vendor.example/Licensing/FreeService/IFreeService/PingResponse")]
    int Ping(int Data);

    [OperationContract(AsyncPattern = true, Action = "http://vendor.example/Licensing/FreeService/IFreeService/Ping", ReplyAction = "http://vendor.example/Licensing/FreeService/IFreeService/PingResponse")]
    IAsyncResult BeginPing(int Data, AsyncCallback callback, object asyncState);

    int EndPing(IAsyncResult result);
}

public class PingOperationResult : System.ComponentModel.AsyncCompletedEventArgs
{
    private readonly object[] results;

    public PingOperationResult(object[] results, Exception exception, bool cancelled, object userState)
        : base(exception, cancelled, userState)
    {
        this.results = results;
    }

    public int Result
    {
        get
        {
            RaiseExceptionIfNecessary();
            return (int)results[0];
        }
    }
}
