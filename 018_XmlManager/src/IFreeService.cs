[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.ServiceModel.ServiceContractAttribute(Namespace="http://vendor.example/Licensing/FreeService", ConfigurationName="IFreeService")]
public interface IFreeService {

    [System.ServiceModel.OperationContractAttribute(Action="http://vendor.example/Licensing/FreeService/IFreeService/Ping", ReplyAction="http://vendor.example/Licensing/FreeService/IFreeService/PingResponse")]
    int Ping(int Data);

    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://vendor.example/Licensing/FreeService/IFreeService/Ping", ReplyAction="http://vendor.example/Licensing/FreeService/IFreeService/PingResponse")]
    System.IAsyncResult BeginPing(int Data, System.AsyncCallback callback, object asyncState);
    
    int EndPing(System.IAsyncResult result);

    [System.ServiceModel.OperationContractAttribute(Action="http://vendor.example/Licensing/FreeService/IFreeService/Query", ReplyAction="http://vendor.example/Licensing/FreeService/IFreeService/QueryResponse")]
    string Query(string Data);

    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://vendor.example/Licensing/FreeService/IFreeService/Query", ReplyAction="http://vendor.example/Licensing/FreeService/IFreeService/QueryResponse")]
    System.IAsyncResult BeginQuery(string Data, System.AsyncCallback callback, object asyncState);
    
    string EndQuery(System.IAsyncResult result);

    [System.ServiceModel.OperationContractAttribute(Action="http://vendor.example/Licensing/FreeService/IFreeService/Login", ReplyAction="http://vendor.example/Licensing/FreeService/IFreeService/LoginResponse")]
    string Login(string Data);

    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://vendor.example/Licensing/FreeService/IFreeService/Login", ReplyAction="http://vendor.example/Licensing/FreeService/IFreeService/LoginResponse")]
    System.IAsyncResult BeginLogin(string Data, System.AsyncCallback callback, object asyncState);
    
    string EndLogin(System.IAsyncResult result);

    [System.ServiceModel.OperationContractAttribute(Action="http://vendor.example/Licensing/FreeService/IFreeService/Request", ReplyAction="http://vendor.example/Licensing/FreeService/IFreeService/RequestResponse")]
    string Request(string Data);

    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://vendor.example/Licensing/FreeService/IFreeService/Request", ReplyAction="http://vendor.example/Licensing/FreeService/IFreeService/RequestResponse")]
    System.IAsyncResult BeginRequest(string Data, System.AsyncCallback callback, object asyncState);
    
    string EndRequest(System.IAsyncResult result);

    [System.ServiceModel.OperationContractAttribute(Action="http://vendor.example/Licensing/FreeService/IFreeService/Renew", ReplyAction="http://vendor.example/Licensing/FreeService/IFreeService/RenewResponse")]
    string Renew(string Data);

    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://vendor.example/Licensing/FreeService/IFreeService/Renew", ReplyAction="http://vendor.example/Licensing/FreeService/IFreeService/RenewResponse")]
    System.IAsyncResult BeginRenew(string Data, System.AsyncCallback callback, object asyncState);
    
    string EndRenew(System.IAsyncResult result);

    [System.ServiceModel.OperationContractAttribute(Action="http://vendor.example/Licensing/FreeService/IFreeService/Release", ReplyAction="http://vendor.example/Licensing/FreeService/IFreeService/ReleaseResponse")]
    string Release(string Data);

    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://vendor.example/Licensing/FreeService/IFreeService/Release", ReplyAction="http://vendor.example/Licensing/FreeService/IFreeService/ReleaseResponse")]
    System.IAsyncResult BeginRelease(string Data, System.AsyncCallback callback, object asyncState);
    
    string EndRelease(System.IAsyncResult result);

    [System.ServiceModel.OperationContractAttribute(Action="http://vendor.example/Licensing/FreeService/IFreeService/RequestLicenseGroups", ReplyAction="http://vendor.example/Licensing/FreeService/IFreeService/RequestLicenseGroupsResponse")]
    string RequestLicenseGroups(string Data);

    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://vendor.example/Licensing/FreeService/IFreeService/RequestLicenseGroups", ReplyAction="http://vendor.example/Licensing/FreeService/IFreeService/RequestLicenseGroupsResponse")]
    System.IAsyncResult BeginRequestLicenseGroups(string Data, System.AsyncCallback callback, object asyncState);
    
    string EndRequestLicenseGroups(System.IAsyncResult result);

    [System.ServiceModel.OperationContractAttribute(Action="http://vendor.example/Licensing/FreeService/IFreeService/RequestLicenseFromGroup", ReplyAction="http://vendor.example/Licensing/FreeService/IFreeService/RequestLicenseFromGroupResponse")]
    string RequestLicenseFromGroup(string Data);

    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://vendor.example/Licensing/FreeService/IFreeService/RequestLicenseFromGroup", ReplyAction="http://vendor.example/Licensing/FreeService/IFreeService/RequestLicenseFromGroupResponse")]
    System.IAsyncResult BeginRequestLicenseFromGroup(string Data, System.AsyncCallback callback, object asyncState);
    
    string EndRequestLicenseFromGroup(System.IAsyncResult result);
}
