using System;
using System.Globalization;

// Connection parameters of a licence request: server host, licence database, user and port.
public class ConnectionSettings
{
    private readonly string host;
    private readonly string database;
    private readonly string userName;
    private readonly int port;

    public ConnectionSettings(string host, string database, string userName, int port)
    {
        this.host = host;
        this.database = database;
        this.userName = userName;
        this.port = port;
    }

    public string Host() { return host; }
    public string Database() { return database; }
    public string UserName() { return userName; }
    public int Port() { return port; }
    public string PortText() { return port > 0 ? port.ToString(CultureInfo.InvariantCulture) : ""; }
}

// Builds the connection parameters and the client that fits a server address.
public static class ServiceFactory
{
    public static ConnectionSettings BuildService(string host, string userName, string database, string port)
    {
        if (string.IsNullOrEmpty(host))
            throw new ArgumentException("No server host was given.");
        int number = 0;
        if (!string.IsNullOrEmpty(port) && (!int.TryParse(port, NumberStyles.Integer, CultureInfo.InvariantCulture, out number) || number <= 0 || number > 65535))
            throw new ArgumentException("The port '" + port + "' is not a valid port number.");
        return new ConnectionSettings(host, database, userName, number);
    }

    public static ConnectionSettings CreateService(string host, string database, string userName)
    {
        return BuildService(host, userName, database, null);
    }

    // The "Free" tag asks the free-mode service, any other the normal one.
    public static CacheOptions CreateClientFromAddress(string tag, FeatureFlag kind, RecordBase record, string address)
    {
        if (kind == FeatureFlag.Item15)
            return null;
        if (string.Equals(tag, "Free", StringComparison.OrdinalIgnoreCase))
            return new FreeModeClient(kind, record, address);
        return new NormalModeClient(kind, record, address);
    }
}

// Kind of a server address, read from its scheme: http, https or net.tcp (anything else is Item15).
public static class TextConverter
{
    public static FeatureFlag ParseKind(string address)
    {
        Uri uri;
        if (string.IsNullOrEmpty(address) || !Uri.TryCreate(address.Trim(), UriKind.Absolute, out uri))
            return FeatureFlag.Item15;
        switch (uri.Scheme)
        {
            case "http": return FeatureFlag.Item0;
            case "https": return FeatureFlag.Item1;
            case "net.tcp": return FeatureFlag.Item2;
            default: return FeatureFlag.Item15;
        }
    }

    public static string ToDisplayName(FeatureFlag kind)
    {
        switch (kind)
        {
            case FeatureFlag.Item0: return "HTTP";
            case FeatureFlag.Item1: return "HTTPS";
            case FeatureFlag.Item2: return "TCP";
            default: return "unknown";
        }
    }
}
