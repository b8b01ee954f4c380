// Stand-in for the support server that Fortran Medic pings (no such server is reachable here): it hosts the
// ping contract on this machine and answers Ping(n) with n + 1. The address is the first argument, or
// FM_SERVICE_ADDRESS, or http://localhost:8733/FortranMedic/Ping (the client's default).
using System;
using System.ServiceModel;
using System.Threading;

[ServiceContract(Namespace = "http://pscad.com/FortranMedic")]
public interface IPingService
{
	[OperationContract]
	int Ping(int value);
}

public class PingService : IPingService
{
	public int Ping(int value)
	{
		Console.WriteLine("Ping(" + value + ")");
		return value + 1;
	}

	public static void Main(string[] args)
	{
		string address = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("FM_SERVICE_ADDRESS") ?? "http://localhost:8733/FortranMedic/Ping";
		using (ServiceHost host = new ServiceHost(typeof(PingService), new Uri(address)))
		{
			WSHttpBinding binding = new WSHttpBinding(SecurityMode.None);
			host.AddServiceEndpoint(typeof(IPingService), binding, "");
			host.Open();
			Console.WriteLine("Ping service on " + address);
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
