// Stand-in for the licence server of 018_XmlManager (the vendor's server is not available here).
// It serves the Free and Normal licence contracts over HTTP on this machine only (127.0.0.1).
// Ping(n) answers n+1; every login, query, request, renewal, release and group request is refused:
// the answer is a licence document with a failed status, never a licence.
using System;
using System.ServiceModel;

namespace LicenseServer
{
    [ServiceContract(Namespace = "http://vendor.example/Licensing/NormalService", Name = "INormalService")]
    public interface INormalService
    {
        [OperationContract(Action = "http://vendor.example/Licensing/NormalService/INormalService/Ping", ReplyAction = "http://vendor.example/Licensing/NormalService/INormalService/PingResponse")]
        int Ping(int Data);
        [OperationContract(Action = "http://vendor.example/Licensing/NormalService/INormalService/Query", ReplyAction = "http://vendor.example/Licensing/NormalService/INormalService/QueryResponse")]
        string Query(string Data);
        [OperationContract(Action = "http://vendor.example/Licensing/NormalService/INormalService/Login", ReplyAction = "http://vendor.example/Licensing/NormalService/INormalService/LoginResponse")]
        string Login(string Data);
        [OperationContract(Action = "http://vendor.example/Licensing/NormalService/INormalService/Request", ReplyAction = "http://vendor.example/Licensing/NormalService/INormalService/RequestResponse")]
        string Request(string Data);
        [OperationContract(Action = "http://vendor.example/Licensing/NormalService/INormalService/Renew", ReplyAction = "http://vendor.example/Licensing/NormalService/INormalService/RenewResponse")]
        string Renew(string Data);
        [OperationContract(Action = "http://vendor.example/Licensing/NormalService/INormalService/Release", ReplyAction = "http://vendor.example/Licensing/NormalService/INormalService/ReleaseResponse")]
        string Release(string Data);
        [OperationContract(Action = "http://vendor.example/Licensing/NormalService/INormalService/RequestLicenseGroups", ReplyAction = "http://vendor.example/Licensing/NormalService/INormalService/RequestLicenseGroupsResponse")]
        string RequestLicenseGroups(string Data);
        [OperationContract(Action = "http://vendor.example/Licensing/NormalService/INormalService/RequestLicenseFromGroup", ReplyAction = "http://vendor.example/Licensing/NormalService/INormalService/RequestLicenseFromGroupResponse")]
        string RequestLicenseFromGroup(string Data);
    }

    [ServiceContract(Namespace = "http://vendor.example/Licensing/FreeService", Name = "IFreeService")]
    public interface IFreeService
    {
        [OperationContract(Action = "http://vendor.example/Licensing/FreeService/IFreeService/Ping", ReplyAction = "http://vendor.example/Licensing/FreeService/IFreeService/PingResponse")]
        int Ping(int Data);
        [OperationContract(Action = "http://vendor.example/Licensing/FreeService/IFreeService/Query", ReplyAction = "http://vendor.example/Licensing/FreeService/IFreeService/QueryResponse")]
        string Query(string Data);
        [OperationContract(Action = "http://vendor.example/Licensing/FreeService/IFreeService/Login", ReplyAction = "http://vendor.example/Licensing/FreeService/IFreeService/LoginResponse")]
        string Login(string Data);
        [OperationContract(Action = "http://vendor.example/Licensing/FreeService/IFreeService/Request", ReplyAction = "http://vendor.example/Licensing/FreeService/IFreeService/RequestResponse")]
        string Request(string Data);
        [OperationContract(Action = "http://vendor.example/Licensing/FreeService/IFreeService/Renew", ReplyAction = "http://vendor.example/Licensing/FreeService/IFreeService/RenewResponse")]
        string Renew(string Data);
        [OperationContract(Action = "http://vendor.example/Licensing/FreeService/IFreeService/Release", ReplyAction = "http://vendor.example/Licensing/FreeService/IFreeService/ReleaseResponse")]
        string Release(string Data);
        [OperationContract(Action = "http://vendor.example/Licensing/FreeService/IFreeService/RequestLicenseGroups", ReplyAction = "http://vendor.example/Licensing/FreeService/IFreeService/RequestLicenseGroupsResponse")]
        string RequestLicenseGroups(string Data);
        [OperationContract(Action = "http://vendor.example/Licensing/FreeService/IFreeService/RequestLicenseFromGroup", ReplyAction = "http://vendor.example/Licensing/FreeService/IFreeService/RequestLicenseFromGroupResponse")]
        string RequestLicenseFromGroup(string Data);
    }

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class LicenseService : INormalService, IFreeService
    {
        // Status the licence client reads as "licence not granted".
        public const int RefusedStatus = 23020;

        public int Ping(int data) { return data + 1; }
        public string Query(string data) { return Refuse("Query"); }
        public string Login(string data) { return Refuse("Login"); }
        public string Request(string data) { return Refuse("Request"); }
        public string Renew(string data) { return Refuse("Renew"); }
        public string Release(string data) { return Refuse("Release"); }
        public string RequestLicenseGroups(string data) { return Refuse("RequestLicenseGroups"); }
        public string RequestLicenseFromGroup(string data) { return Refuse("RequestLicenseFromGroup"); }

        private static string Refuse(string operation)
        {
            Console.WriteLine("{0}: refused", operation);
            return "<license status=\"" + RefusedStatus + "\" />";
        }
    }

    public static class Program
    {
        // LicenseServer [port]: serves http://127.0.0.1:<port>/normal and /free until Enter is pressed
        // (or, with no console input, until the process is stopped).
        public static int Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8731;
            ServiceHost host = Start(port);
            Console.WriteLine("Licence server stand-in on http://127.0.0.1:{0}/normal and /free", port);
            if (Console.IsInputRedirected)
                System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
            Console.ReadLine();
            host.Close();
            return 0;
        }

        // Mono serves only the first endpoint of a host, so /free has a host of its own on the same service,
        // closed when the /normal host is closed.
        public static ServiceHost Start(int port)
        {
            LicenseService service = new LicenseService();
            BasicHttpBinding binding = new BasicHttpBinding { HostNameComparisonMode = HostNameComparisonMode.Exact };
            ServiceHost free = new ServiceHost(service);
            free.AddServiceEndpoint(typeof(IFreeService), binding, new Uri("http://127.0.0.1:" + port + "/free"));
            ServiceHost host = new ServiceHost(service);
            host.AddServiceEndpoint(typeof(INormalService), binding, new Uri("http://127.0.0.1:" + port + "/normal"));
            host.Closing += (sender, e) => free.Close();
            free.Open();
            host.Open();
            return host;
        }
    }
}
