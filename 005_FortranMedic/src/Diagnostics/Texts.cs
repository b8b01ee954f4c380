/// <summary>Texts of the network check.</summary>
public static class Strings
{
	public static string AdminNoPermissions = "The proxy uses the default network credentials: no permission to read them.";
	public static string NoPermissions = "The proxy uses the default credentials: no permission to read them.";
	public static string CouldNotConnect = "Could not connect: {0} {1} {2}";
	public static string Host1 = "www.pscad.com";
	public static string SetDnsSuccess = "Proxy: ";
}

/// <summary>Keys of the service check's texts.</summary>
public enum S
{
	Checked,
	NotFound,
	ServiceNameNotFound
}

/// <summary>The service check's texts, by S.</summary>
public static class Lang
{
	public static string[] T = { "Checked", "Not found", "Service name not found" };
}
