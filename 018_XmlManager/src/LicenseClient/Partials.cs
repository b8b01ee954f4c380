using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.ServiceModel.Security;
using System.Text;
using System.Xml;

public static partial class ExceptionFormatter
{
    public static string Describe(Exception exception, string context)
    {
        return FormatByType(exception, context, DetailLevel.Full);
    }

    // Text of any exception: its type, context, message, stack (full level) and inner exceptions.
    private static string DescribeWithDetail(Exception exception, string context, DetailLevel level)
    {
        StringBuilder builder = new StringBuilder();
        builder.AppendLine(exception.GetType().FullName + ": " + exception.Message);
        if (!string.IsNullOrEmpty(context))
            builder.AppendLine(IndentSmall + "Context: " + context);
        if (level == DetailLevel.Full)
            AppendStackTrace(ref builder, exception.StackTrace, level);
        if (exception.InnerException != null)
            builder.Append(FormatInnerException(exception.InnerException));
        return builder.ToString();
    }

    private static int CountInnerExceptions(Exception exception)
    {
        int count = 0;
        for (Exception inner = exception == null ? null : exception.InnerException; inner != null; inner = inner.InnerException)
            count++;
        return count;
    }

    // A timeout the peer may recover from: the socket would block or is still connecting.
    private static bool IsTransientFailure(SocketException exception)
    {
        return exception.SocketErrorCode == SocketError.WouldBlock || exception.SocketErrorCode == SocketError.InProgress
            || exception.SocketErrorCode == SocketError.TryAgain;
    }

    // Error code of one exception, chosen by its type.
    private static ErrorCode2 ClassifyException(Exception exception, Type type)
    {
        if (exception == null)
            return ErrorCode2.Code23000;
        SocketException socket = exception as SocketException;
        if (socket != null)
            return ClassifySocketError(socket);
        WebException web = exception as WebException;
        if (web != null)
            return web.Status == WebExceptionStatus.Timeout ? ErrorCode2.Code10060 : ErrorCode2.Code21006;
        if (exception is EndpointNotFoundException) return ErrorCode2.Code21005;
        if (exception is MessageSecurityException) return ErrorCode2.Code21024;
        if (exception is SecurityNegotiationException) return ErrorCode2.Code21020;
        if (exception is ProtocolException) return ErrorCode2.Code21010;
        if (exception is TimeoutException) return ErrorCode2.Code10060;
        if (exception is CommunicationException) return ErrorCode2.Code21000;
        if (exception is IOException) return ErrorCode2.Code21007;
        return ErrorCode2.Code23000;
    }
}

public partial class MessageResolver
{
    public static string BasePath = "";
    private static readonly string PrimaryLabel = "Licence server: ";
    private static readonly string SecondaryLabel = "The licence store is not available.";
    private static readonly string Prompt = " Please check the licence server settings.";
}

public static partial class ExpressionEvaluator
{
    // Which licence-store scopes are written: Item0 none (the registry is used), Item1 machine, Item2 user, Item3 both.
    public static ProductEdition State = ProductEdition.Item0;

    // Allows a licence whose first value is not positive to replace or be replaced (never set here).
    private static bool IsActive;

    // Version of the licensed application; PurgeAllScopeFiles runs only for a known framework version.
    public static string Target = "";
    private const string FirstLabel = "License";
    private const string PathLabel = "License store";
    private const string ArchiveFolder = "Stored license";
    private const string DateFormat = "yyyy-MM-dd";

    public static event ProtectedStore.LogHandler Changed;

    private static void RaiseChanged(ExportItem item)
    {
        ProtectedStore.LogHandler handler = Changed;
        if (handler != null)
            handler(null, item);
    }

    public static void RecordWrite(object sender, FileEvent e)
    {
        if (e != null)
            TraceMessage("License value " + e.Value);
    }

    // The first failure of the two scopes, or success.
    private static ErrorCode2 SelectFallback(ErrorCode2 primary, ErrorCode2 secondary)
    {
        return primary != ErrorCode2.Code0 ? primary : secondary;
    }

    private static bool IsPositive(long value) { return value > 0L; }
    private static bool IsNotPositive(long value) { return value <= 0L; }

    // A new licence may not go back behind the stored one.
    private static bool IsValidRange(long value, long stored) { return value >= stored; }
    private static bool IsValidSpan(long value, long stored) { return value >= stored; }

    public static bool MatchesMode(string name)
    {
        return ResolveMode() == ErrorCode2.Code0 && ProtectedStore.StoreFileExists(EnumExtensions.IsDataKind(State) ? ActivationState.Item0 : ActivationState.Item1, name);
    }

    public static CacheRecord ResolveLocation(string name)
    {
        return ProtectedStore.ReadDocument(EnumExtensions.IsDataKind(State) ? ActivationState.Item0 : ActivationState.Item1, name);
    }

    // Opens the store's folders.
    public static ErrorCode2 ResolveMode()
    {
        return ProtectedStore.TryInitialize(PathLabel) ? ErrorCode2.Code0 : ErrorCode2.Code23011;
    }

    // Checks that the store can be written.
    public static ErrorCode2 BuildMode()
    {
        return ProtectedStore.CreateTempFile(EnumExtensions.IsDataKind(State) ? ActivationState.Item0 : ActivationState.Item1);
    }

    // Removes expired, empty and truncated licence files of the known versions from the store.
    public static void PurgeExpired()
    {
        PurgeSingleScopeFiles();
        PurgeAllScopeFiles();
    }

    // Port of a licence server known for the version rank, or -1.
    public static int FindIndex(int rank, string userName, string database)
    {
        return -1;
    }
}

public partial class PageLoader
{
    // Opens the log named after the job and sends the log records to it.
    public static void Initialize(string name)
    {
        if (engine == null)
        {
            engine = new FileLogger
            {
                RootDirectory = AppSettings.BuildConnectionString(),
                SubDirectory = "Logs",
                FileName = string.IsNullOrEmpty(name) ? "XmlManager.log" : name + ".log"
            };
            if (engine.Open())
                AddLogHandler(engine.HandleEvent);
        }
    }

    // Registry entry name of a licence target.
    public static string ResolvePath(string target)
    {
        return string.IsNullOrEmpty(target) ? "Default" : target.Trim();
    }

    // Host of a server address.
    private static string ExtractPrefix(string address)
    {
        Uri uri;
        if (string.IsNullOrEmpty(address) || !Uri.TryCreate(address, UriKind.Absolute, out uri))
            return address ?? "";
        return uri.Host;
    }
}

public partial class DirectoryPreparer
{
    // Set when the user declined to prepare the folder.
    public bool Cancelled { get; private set; }

    private void a(bool cancelled)
    {
        Cancelled = cancelled;
    }
}

// Typed value kept in an XML node: the value's type and data under the node, its name and alias in <values>,
// attributes in <attributes>, dates in <dates>.
public partial class ArticleRecord
{
    private readonly XmlNode configNode;
    private readonly XmlNode valueNode;
    private readonly XmlNode attributeNode;
    private readonly XmlNode dateNode2;
    private readonly string DateFormat = DateTimeFormatter.DateFormat;

    public ArticleRecord(XmlNode node)
    {
        if (node == null)
            throw new ArgumentNullException("node");
        configNode = node;
        valueNode = XmlHelper.SelectOrAppendElement(node, "values");
        attributeNode = XmlHelper.SelectOrAppendElement(node, "attributes");
        dateNode2 = XmlHelper.SelectOrAppendElement(node, "dates");
    }

    public DateTime Created() { return GetStartTime(); }

    public DateTime Modified() { return GetEndTime(); }

    // Size of the record's XML in bytes.
    private long s() { return Encoding.UTF8.GetByteCount(configNode.OuterXml); }
}
