public static partial class ExceptionFormatter
{
    /// <summary>
    /// The constants hold Windows Sockets error numbers, and FromErrorCode lets only these values
    /// through as DirectoryState values. Ones with other names, such as ReportLimit, LoadErrorCode
    /// and DataErrorCode, sit in the same range and are handled the same way.
    /// </summary>
    private const int WsaInterrupted = 10004;

    private const int WsaAccessDenied = 10013;

    private const int WsaFault = 10014;

    private const int WsaInvalidArgument = 10022;

    private const int WsaTooManyFiles = 10024;

    private const int WsaWouldBlock = 10035;

    private const int WsaInProgress = 10036;

    private const int ReportLimit = 10037;

    private const int WsaNotSocket = 10038;

    private const int WsaDestinationAddressRequired = 10039;

    private const int WsaMessageTooLong = 10040;

    private const int WsaWrongProtocolType = 10041;

    private const int WsaProtocolOption = 10042;

    private const int LoadErrorCode = 10043;

    private const int WsaSocketTypeNotSupported = 10044;

    private const int WsaOperationNotSupported = 10045;

    private const int WsaProtocolFamilyNotSupported = 10046;

    private const int DataErrorCode = 10047;

    private const int WsaAddressInUse = 10048;

    private const int WsaAddressNotAvailable = 10049;

    private const int WsaNetworkDown = 10050;

    private const int WsaNetworkUnreachable = 10051;

    private const int WsaNetworkReset = 10052;

    private const int WsaConnectionAborted = 10053;

    private const int WsaConnectionReset = 10054;

    private const int WsaNoBufferSpace = 10055;

    private const int WsaAlreadyConnected = 10056;

    private const int WsaNotConnected = 10057;

    private const int WsaShutdown = 10058;

    private const int WsaTimedOut = 10060;

    private const int WsaConnectionRefused = 10061;

    private const int WsaHostDown = 10064;

    private const int WsaHostUnreachable = 10065;

    private const int WsaProcessLimit = 10067;

    private const int WsaNotInitialised = 10091;

    private const int WsaVersionNotSupported = 10092;

    private const int WsaNotStarted = 10093;

    private const int WsaDisconnecting = 10101;

    private const int WsaClassType = 10109;

    private const int WsaHostNotFound = 11001;

    private const int WsaTryAgain = 11002;

    private const int WsaNoRecovery = 11003;

    private const int WsaNoData = 11004;

    private static PathFilter[] ErrorRules;

    private static PathFilter[] Buffers;

    /// <summary>
    /// The indents step by three spaces per level: three, six and nine.
    /// </summary>
    private const string IndentOne = "   ";

    private const string IndentTwo = "      ";

    private const string IndentThree = "         ";

    private static string[] ErrorLabels;

    private static string[] Descriptions;

    private static bool IsInitialized = default(bool);

    private static readonly char[] Separators;

    private const string LogIndentOne = "   ";

    private const string LogIndentTwo = "      ";

    private const string LogIndentThree = "         ";

    [System.NonSerialized]
    internal static string Details;

    /// <summary>
    /// Uses cq as the fallback. Translate already uses cq to mean that neither exception could be
    /// classified, so a caller of this method sees cq in that case.
    /// </summary>
    public static DirectoryState MapException(System.Exception exception)
    {
        return Translate(exception, DirectoryState.cq);
    }

    /// <summary>
    /// Classifies the outer exception and its innermost base exception separately, then merges the
    /// two results. The rules run in order, and the first one that matches wins. A null exception
    /// returns a before any classification happens.
    /// </summary>
    public static DirectoryState Translate(System.Exception exception, DirectoryState fallback)
    {
        if (exception == null)
        {
            return DirectoryState.a;
        }

        System.Type type = exception.GetType();
        System.Exception baseException = exception.GetBaseException();
        System.Type baseType = null;
        if (baseException != null)
        {
            baseType = baseException.GetType();
        }

        // Both go through TranslateSafe, so a classifier that throws yields cq here rather than an
        // exception.
        DirectoryState baseState = TranslateSafe(baseException, baseType);
        DirectoryState state = TranslateSafe(exception, type);

        // With base ai, state ay returns ai and any other state except cq returns the outer state.
        // State cq falls through and ends in the final return of ai.
        if (baseState == DirectoryState.ai)
        {
            if (state == DirectoryState.ay)
            {
                return baseState;
            }
            if (state != DirectoryState.cq)
            {
                return state;
            }
        }

        // With base by, state bz is turned into el and state b2 is kept. Any other state falls
        // through to the later rules.
        if (baseState == DirectoryState.by)
        {
            if (state == DirectoryState.bz)
            {
                return DirectoryState.el;
            }
            if (state == DirectoryState.b2)
            {
                return state;
            }
        }

        // If the base could not be classified, the outer state is used. If that is cq as well, the
        // caller's fallback is returned.
        if (baseState == DirectoryState.cq)
        {
            return state == DirectoryState.cq ? fallback : state;
        }

        // An outer bx defers to some base states. Base cg is refined further below, and a8, gg or
        // gv keep bx.
        if (state == DirectoryState.bx)
        {
            if (baseState == DirectoryState.cg)
            {
                // When CountInnerExceptions reports more than two, only the immediate
                // InnerException is checked, not the deeper ones. For example, a chain of outer,
                // middle and root, where the middle one classifies as cc, returns cc instead of
                // cg.
                if (CountInnerExceptions(exception) > 2)
                {
                    System.Exception inner = exception.InnerException;
                    if (inner != null)
                    {
                        DirectoryState innerState = TranslateSafe(inner, inner.GetType());
                        if (innerState == DirectoryState.cc)
                        {
                            return innerState;
                        }
                    }
                }
                return DirectoryState.cg;
            }

            if (baseState == DirectoryState.a8 || baseState == DirectoryState.gg || baseState == DirectoryState.gv)
            {
                return state;
            }
        }

        // This pair is the only one that produces ch.
        if (state == DirectoryState.bs && baseState == DirectoryState.bd)
        {
            return DirectoryState.ch;
        }

        // cl on either side wins over the base state. It is checked after the rules above, so
        // those rules can still return something else when cl is present.
        if (state == DirectoryState.cl || baseState == DirectoryState.cl)
        {
            return DirectoryState.cl;
        }

        return baseState;
    }

    /// <summary>
    /// A null exception maps to b5. Otherwise the socket ErrorCode is mapped, with b5 as the
    /// fallback for unlisted codes.
    /// </summary>
    private static DirectoryState FromSocketException(System.Net.Sockets.SocketException exception)
    {
        if (exception == null)
        {
            return DirectoryState.b5;
        }

        DirectoryState result = FromErrorCode(exception.ErrorCode, DirectoryState.b5);
        // ah is turned into cl only when IsEnvironmentFailure also holds for this exception.
        if (result == DirectoryState.ah && IsEnvironmentFailure(exception))
        {
            result = DirectoryState.cl;
        }
        return result;
    }

    /// <summary>
    /// Each listed code is cast straight to DirectoryState, so the enum value has the same number
    /// as the code: 10054 becomes (DirectoryState)10054. Codes in the gaps, such as 10059 or 10062,
    /// and any other number return the fallback.
    /// </summary>
    private static DirectoryState FromErrorCode(int errorCode, DirectoryState fallback)
    {
        switch (errorCode)
        {
            case WsaInterrupted:
            case WsaAccessDenied:
            case WsaFault:
            case WsaInvalidArgument:
            case WsaTooManyFiles:
            case WsaWouldBlock:
            case WsaInProgress:
            case ReportLimit:
            case WsaNotSocket:
            case WsaDestinationAddressRequired:
            case WsaMessageTooLong:
            case WsaWrongProtocolType:
            case WsaProtocolOption:
            case LoadErrorCode:
            case WsaSocketTypeNotSupported:
            case WsaOperationNotSupported:
            case WsaProtocolFamilyNotSupported:
            case DataErrorCode:
            case WsaAddressInUse:
            case WsaAddressNotAvailable:
            case WsaNetworkDown:
            case WsaNetworkUnreachable:
            case WsaNetworkReset:
            case WsaConnectionAborted:
            case WsaConnectionReset:
            case WsaNoBufferSpace:
            case WsaAlreadyConnected:
            case WsaNotConnected:
            case WsaShutdown:
            case WsaTimedOut:
            case WsaConnectionRefused:
            case WsaHostDown:
            case WsaHostUnreachable:
            case WsaProcessLimit:
            case WsaNotInitialised:
            case WsaVersionNotSupported:
            case WsaNotStarted:
            case WsaDisconnecting:
            case WsaClassType:
            case WsaHostNotFound:
            case WsaTryAgain:
            case WsaNoRecovery:
            case WsaNoData:
                return (DirectoryState)errorCode;
            default:
                return fallback;
        }
    }

    /// <summary>
    /// Any exception thrown by ClassifyFailure is swallowed and reported as cq. This is the value
    /// Translate treats as an unclassified result.
    /// </summary>
    private static DirectoryState TranslateSafe(System.Exception exception, System.Type type)
    {
        DirectoryState result;
        try
        {
            result = ClassifyFailure(exception, type);
        }
        catch
        {
            return DirectoryState.cq;
        }
        return result;
    }
}
