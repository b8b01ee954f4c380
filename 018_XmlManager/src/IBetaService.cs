[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.ServiceModel.ServiceContractAttribute(Namespace="http://vendor.example/Licensing/BetaService", ConfigurationName="IBetaService")]
public interface IBetaService {

    [System.ServiceModel.OperationContractAttribute(Action="http://vendor.example/Licensing/BetaService/IBetaService/Ping", ReplyAction="http://vendor.example/Licensing/BetaService/IBetaService/PingResponse")]
    int Ping(int Data);

    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://vendor.example/Licensing/BetaService/IBetaService/Ping", ReplyAction="http://vendor.example/Licensing/BetaService/IBetaService/PingResponse")]
    System.IAsyncResult BeginPing(int Data, System.AsyncCallback callback, object asyncState);
    
    int EndPing(System.IAsyncResult result);

    [System.ServiceModel.OperationContractAttribute(Action="http://vendor.example/Licensing/BetaService/IBetaService/Query", ReplyAction="http://vendor.example/Licensing/BetaService/IBetaService/QueryResponse")]
    string Query(string Data);

    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://vendor.example/Licensing/BetaService/IBetaService/Query", ReplyAction="http://vendor.example/Licensing/BetaService/IBetaService/QueryResponse")]
    System.IAsyncResult BeginQuery(string Data, System.AsyncCallback callback, object asyncState);
    
    string EndQuery(System.IAsyncResult result);

    [System.ServiceModel.OperationContractAttribute(Action="http://vendor.example/Licensing/BetaService/IBetaService/Login", ReplyAction="http://vendor.example/Licensing/BetaService/IBetaService/LoginResponse")]
    string Login(string Data);

    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://vendor.example/Licensing/BetaService/IBetaService/Login", ReplyAction="http://vendor.example/Licensing/BetaService/IBetaService/LoginResponse")]
    System.IAsyncResult BeginLogin(string Data, System.AsyncCallback callback, object asyncState);
    
    string EndLogin(System.IAsyncResult result);

    [System.ServiceModel.OperationContractAttribute(Action="http://vendor.example/Licensing/BetaService/IBetaService/Request", ReplyAction="http://vendor.example/Licensing/BetaService/IBetaService/RequestResponse")]
    string Request(string Data);

    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://vendor.example/Licensing/BetaService/IBetaService/Request", ReplyAction="http://vendor.example/Licensing/BetaService/IBetaService/RequestResponse")]
    System.IAsyncResult BeginRequest(string Data, System.AsyncCallback callback, object asyncState);
    
    string EndRequest(System.IAsyncResult result);

    [System.ServiceModel.OperationContractAttribute(Action="http://vendor.example/Licensing/BetaService/IBetaService/Renew", ReplyAction="http://vendor.example/Licensing/BetaService/IBetaService/RenewResponse")]
    string Renew(string Data);

    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://vendor.example/Licensing/BetaService/IBetaService/Renew", ReplyAction="http://vendor.example/Licensing/BetaService/IBetaService/RenewResponse")]
    System.IAsyncResult BeginRenew(string Data, System.AsyncCallback callback, object asyncState);
    
    string EndRenew(System.IAsyncResult result);

    [System.ServiceModel.OperationContractAttribute(Action="http://vendor.example/Licensing/BetaService/IBetaService/Release", ReplyAction="http://vendor.example/Licensing/BetaService/IBetaService/ReleaseResponse")]
    string Release(string Data);

    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://vendor.example/Licensing/BetaService/IBetaService/Release", ReplyAction="http://vendor.example/Licensing/BetaService/IBetaService/ReleaseResponse")]
    System.IAsyncResult BeginRelease(string Data, System.AsyncCallback callback, object asyncState);
    
    string EndRelease(System.IAsyncResult result);

    [System.ServiceModel.OperationContractAttribute(Action="http://vendor.example/Licensing/BetaService/IBetaService/RequestLicenseGroups", ReplyAction="http://vendor.example/Licensing/BetaService/IBetaService/RequestLicenseGroupsResponse")]
    string RequestLicenseGroups(string Data);

    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://vendor.example/Licensing/BetaService/IBetaService/RequestLicenseGroups", ReplyAction="http://vendor.example/Licensing/BetaService/IBetaService/RequestLicenseGroupsResponse")]
    System.IAsyncResult BeginRequestLicenseGroups(string Data, System.AsyncCallback callback, object asyncState);
    
    string EndRequestLicenseGroups(System.IAsyncResult result);

    [System.ServiceModel.OperationContractAttribute(Action="http://vendor.example/Licensing/BetaService/IBetaService/RequestLicenseFromGroup", ReplyAction="http://vendor.example/Licensing/BetaService/IBetaService/RequestLicenseFromGroupResponse")]
    string RequestLicenseFromGroup(string Data);

    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://vendor.example/Licensing/BetaService/IBetaService/RequestLicenseFromGroup", ReplyAction="http://vendor.example/Licensing/BetaService/IBetaService/RequestLicenseFromGroupResponse")]
    System.IAsyncResult BeginRequestLicenseFromGroup(string Data, System.AsyncCallback callback, object asyncState);
    
    string EndRequestLicenseFromGroup(System.IAsyncResult result);
}
