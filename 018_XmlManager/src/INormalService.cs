[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.ServiceModel.ServiceContractAttribute(Namespace="http://vendor.example/Licensing/NormalService", ConfigurationName="INormalService")]
public interface INormalService {

    [System.ServiceModel.OperationContractAttribute(Action="http://vendor.example/Licensing/NormalService/INormalService/Ping", ReplyAction="http://vendor.example/Licensing/NormalService/INormalService/PingResponse")]
    int Ping(int Data);

    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://vendor.example/Licensing/NormalService/INormalService/Ping", ReplyAction="http://vendor.example/Licensing/NormalService/INormalService/PingResponse")]
    System.IAsyncResult BeginPing(int Data, System.AsyncCallback callback, object asyncState);
    
    int EndPing(System.IAsyncResult result);

    [System.ServiceModel.OperationContractAttribute(Action="http://vendor.example/Licensing/NormalService/INormalService/Query", ReplyAction="http://vendor.example/Licensing/NormalService/INormalService/QueryResponse")]
    string Query(string Data);

    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://vendor.example/Licensing/NormalService/INormalService/Query", ReplyAction="http://vendor.example/Licensing/NormalService/INormalService/QueryResponse")]
    System.IAsyncResult BeginQuery(string Data, System.AsyncCallback callback, object asyncState);
    
    string EndQuery(System.IAsyncResult result);

    [System.ServiceModel.OperationContractAttribute(Action="http://vendor.example/Licensing/NormalService/INormalService/Login", ReplyAction="http://vendor.example/Licensing/NormalService/INormalService/LoginResponse")]
    string Login(string Data);

    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://vendor.example/Licensing/NormalService/INormalService/Login", ReplyAction="http://vendor.example/Licensing/NormalService/INormalService/LoginResponse")]
    System.IAsyncResult BeginLogin(string Data, System.AsyncCallback callback, object asyncState);
    
    string EndLogin(System.IAsyncResult result);

    [System.ServiceModel.OperationContractAttribute(Action="http://vendor.example/Licensing/NormalService/INormalService/Request", ReplyAction="http://vendor.example/Licensing/NormalService/INormalService/RequestResponse")]
    string Request(string Data);

    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://vendor.example/Licensing/NormalService/INormalService/Request", ReplyAction="http://vendor.example/Licensing/NormalService/INormalService/RequestResponse")]
    System.IAsyncResult BeginRequest(string Data, System.AsyncCallback callback, object asyncState);
    
    string EndRequest(System.IAsyncResult result);

    [System.ServiceModel.OperationContractAttribute(Action="http://vendor.example/Licensing/NormalService/INormalService/Renew", ReplyAction="http://vendor.example/Licensing/NormalService/INormalService/RenewResponse")]
    string Renew(string Data);

    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://vendor.example/Licensing/NormalService/INormalService/Renew", ReplyAction="http://vendor.example/Licensing/NormalService/INormalService/RenewResponse")]
    System.IAsyncResult BeginRenew(string Data, System.AsyncCallback callback, object asyncState);
    
    string EndRenew(System.IAsyncResult result);

    [System.ServiceModel.OperationContractAttribute(Action="http://vendor.example/Licensing/NormalService/INormalService/Release", ReplyAction="http://vendor.example/Licensing/NormalService/INormalService/ReleaseResponse")]
    string Release(string Data);

    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://vendor.example/Licensing/NormalService/INormalService/Release", ReplyAction="http://vendor.example/Licensing/NormalService/INormalService/ReleaseResponse")]
    System.IAsyncResult BeginRelease(string Data, System.AsyncCallback callback, object asyncState);
    
    string EndRelease(System.IAsyncResult result);

    [System.ServiceModel.OperationContractAttribute(Action="http://vendor.example/Licensing/NormalService/INormalService/RequestLicenseGroups", ReplyAction="http://vendor.example/Licensing/NormalService/INormalService/RequestLicenseGroupsResponse")]
    string RequestLicenseGroups(string Data);

    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://vendor.example/Licensing/NormalService/INormalService/RequestLicenseGroups", ReplyAction="http://vendor.example/Licensing/NormalService/INormalService/RequestLicenseGroupsResponse")]
    System.IAsyncResult BeginRequestLicenseGroups(string Data, System.AsyncCallback callback, object asyncState);
    
    string EndRequestLicenseGroups(System.IAsyncResult result);

    [System.ServiceModel.OperationContractAttribute(Action="http://vendor.example/Licensing/NormalService/INormalService/RequestLicenseFromGroup", ReplyAction="http://vendor.example/Licensing/NormalService/INormalService/RequestLicenseFromGroupResponse")]
    string RequestLicenseFromGroup(string Data);

    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://vendor.example/Licensing/NormalService/INormalService/RequestLicenseFromGroup", ReplyAction="http://vendor.example/Licensing/NormalService/INormalService/RequestLicenseFromGroupResponse")]
    System.IAsyncResult BeginRequestLicenseFromGroup(string Data, System.AsyncCallback callback, object asyncState);
    
    string EndRequestLicenseFromGroup(System.IAsyncResult result);
}
