using System;
using System.Net.Sockets;

/// <summary>
/// Classifies exceptions into error codes.
/// </summary>
public static partial class ExceptionFormatter
{
    #region Winsock errors

    private const int WsaInterrupted = 10004; // &H2714L   WSAEINTR             Interrupted call
    private const int WsaAccessDenied = 10013; // &H271DL   WSAEACCES            Permission denied
    private const int WsaBadAddress = 10014; // &H271EL   WSAEFAULT            Bad address
    private const int WsaInvalidArgument = 10022; // &H2726L   WSAEINVAL            Invalid argument
    private const int WsaTooManyFiles = 10024; // &H2728L   WSAEMFILE            Insufficient resources
    private const int WsaWouldBlock = 10035; // &H2733L   WSAEWOULDBLOCK       Resource temporarily unavailable
    private const int WsaInProgress = 10036; // &H2734L   WSAEINPROGRESS       Operation now in progress
    private const int Limit = 10037; // &H2735L   WSAEALREADY          Operation already in progress
    private const int WsaNotSocket = 10038; // &H2736L   WSAENOTSOCK          Socket operation on nonsocket
    private const int WsaDestAddressRequired = 10039; // &H2737L   WSAEDESTADDRREQ      Destination address required
    private const int WsaMessageTooLong = 10040; // &H2738L   WSAEMSGSIZE          Message too long
    private const int WsaWrongProtocolType = 10041; // &H2739L   WSAEPROTOTYPE        Protocol wrong type for socket
    private const int WsaProtocolUnavailable = 10042; // &H273AL   WSAENOPROTOOPT       Option not supported by protocol
    private const int FirstCode = 10043; // &H273BL   WSAEPROTONOSUPPORT   Protocol not supported
    private const int WsaSocketTypeNotSupported = 10044; // &H273CL   WSAESOCKTNOSUPPORT   Socket type not supported
    private const int WsaOperationNotSupported = 10045; // &H273DL   WSAEOPNOTSUPP        Operation not supported
    private const int WsaProtocolFamilyNotSupported = 10046; // &H273EL   WSAEPFNOSUPPORT      Protocol family not supported
    private const int SecondCode = 10047; // &H273FL   WSAEAFNOSUPPORT      Address family not supported by protocol family
    private const int WsaAddressInUse = 10048; // &H2740L   WSAEADDRINUSE        Address already in use
    private const int WsaAddressNotAvailable = 10049; // &H2741L   WSAEADDRNOTAVAIL     Cannot assign requested address
    private const int WsaNetworkDown = 10050; // &H2742L   WSAENETDOWN          Network is down
    private const int WsaNetworkUnreachable = 10051; // &H2743L   WSAENETUNREACH       Network is unreachable
    private const int WsaNetworkReset = 10052; // &H2744L   WSAENETRESET         Network dropped connection on reset
    private const int WsaConnectionAborted = 10053; // &H2745L   WSAECONNABORTED      Software caused connection abort
    private const int WsaConnectionReset = 10054; // &H2746L   WSAECONNRESET        Connection reset by peer
    private const int WsaNoBufferSpace = 10055; // &H2747L   WSAENOBUFS           No buffer space available
    private const int WsaAlreadyConnected = 10056; // &H2748L   WSAEISCONN           Socket is already connected
    private const int WsaNotConnected = 10057; // &H2749L   WSAENOTCONN          Socket is not connected
    private const int WsaShutdown = 10058; // &H274AL   WSAESHUTDOWN         Cannot send after socket shutdown
    private const int WsaTimedOut = 10060; // &H274CL   WSAETIMEDOUT         Connection timed out
    private const int WsaConnectionRefused = 10061; // &H274DL   WSAECONNREFUSED      Connection refused
    private const int WsaHostDown = 10064; // &H2750L   WSAEHOSTDOWN         Host is down
    private const int WsaHostUnreachable = 10065; // &H2751L   WSAEHOSTUNREACH      No route to host
    private const int WsaProcessLimit = 10067; // &H2753L   WSAEPROCLIM          Too many processes
    private const int WsaNetworkNotReady = 10091; // &H276BL   WSASYSNOTREADY       Network subsystem is unavailable
    private const int WsaVersionNotSupported = 10092; // &H276CL   WSAVERNOTSUPPORTED   Winsock.dll version out of range
    private const int WsaNotInitialised = 10093; // &H276DL   WSANOTINITIALISED    Successful WSAStartup not yet performed
    private const int WsaDisconnecting = 10101; // &H2775L   WSAEDISCON           Graceful shutdown in progress
    private const int WsaTypeNotFound = 10109; // &H277DL   WSATYPE_NOT_FOUND    Class type not found
    private const int HostNotFound = 11001; // &H2AF9L   WSAHOST_NOT_FOUND      Host not found
    private const int TryAgain = 11002; // &H2AFAL   WSATRY_AGAIN            Nonauthoritative host not found
    private const int NoRecovery = 11003; // &H2AFBL   WSANO_RECOVERY          This is a nonrecoverable error
    private const int NoData = 11004; // &H2AFCL   WSANO_DATA              Valid name, no data record of requested type

    #endregion

    private static FilterSet[] PrimaryRules;
    private static FilterSet[] formatters;
    private const string IndentSmall = "   ";
    private const string IndentMedium = "      ";
    private const string IndentLarge = "         ";
    private static string[] FieldNames;
    private static string[] LookupAliases;
    private static bool Initialized;
    private static readonly char[] Separators;
    private const string PadSmall = "   ";
    private const string PadMedium = "      ";
    private const string PadLarge = "         ";
    [NonSerialized]
    internal static string Context;

    /// <summary>
    /// Creates an error with appropriate code from the exception.
    /// </summary>
    /// <param name="exception">The exception to analyze.</param>
    /// <returns>An appropriate error.</returns>
    public static ErrorCode2 Classify(Exception exception)
    {
        return ClassifyException(exception, ErrorCode2.Code23000);
    }

    /// <summary>
    /// Creates an error with appropriate code from the exception.
    /// </summary>
    /// <param name="exception">The exception to analyze.</param>
    /// <param name="fallback">An error to report if the specific error cannot be detected.</param>
    /// <returns>An appropriate error.</returns>
    public static ErrorCode2 ClassifyException(Exception exception, ErrorCode2 fallback)
    {
        if (exception == null)
        {
            return ErrorCode2.Code0;
        }

        Type exceptionType = exception.GetType();
        Exception baseException = exception.GetBaseException();
        Type baseType = null;

        if (baseException != null)
        {
            baseType = baseException.GetType();
        }

        ErrorCode2 baseCode = TryClassify(baseException, baseType);
        ErrorCode2 exceptionCode = TryClassify(exception, exceptionType);

        if (baseCode == ErrorCode2.Code10061)
        {
            if (exceptionCode == ErrorCode2.Code12003)
            {
                return baseCode;
            }

            if (exceptionCode != ErrorCode2.Code23000)
            {
                return exceptionCode;
            }
        }

        if (baseCode == ErrorCode2.Code21006)
        {
            if (exceptionCode == ErrorCode2.Code21007)
            {
                return ErrorCode2.Code24001;
            }

            if (exceptionCode == ErrorCode2.Code21010)
            {
                return exceptionCode;
            }
        }

        if (baseCode == ErrorCode2.Code23000)
        {
            return exceptionCode == ErrorCode2.Code23000 ? fallback : exceptionCode;
        }

        if (exceptionCode == ErrorCode2.Code21005)
        {
            if (baseCode == ErrorCode2.Code21024)
            {
                if (CountInnerExceptions(exception) <= 2)
                {
                    return ErrorCode2.Code21024;
                }

                Exception innerException = exception.InnerException;

                if (innerException == null)
                {
                    return ErrorCode2.Code21024;
                }

                ErrorCode2 innerCode = TryClassify(innerException, innerException.GetType());

                return innerCode == ErrorCode2.Code21020 ? innerCode : ErrorCode2.Code21024;
            }

            if (baseCode == ErrorCode2.Code12013 || baseCode == ErrorCode2.Code26404 || baseCode == ErrorCode2.Code27404)
            {
                return exceptionCode;
            }
        }

        if (exceptionCode == ErrorCode2.Code21000 && baseCode == ErrorCode2.Code12018)
        {
            return ErrorCode2.Code21025;
        }

        if (exceptionCode == ErrorCode2.Code21029)
        {
            return ErrorCode2.Code21029;
        }

        return baseCode;
    }

    /// <summary>
    /// Creates an error with appropriate code from the socket exception.
    /// </summary>
    /// <param name="exception">The exception to analyze.</param>
    /// <returns>An appropriate error.</returns>
    private static ErrorCode2 ClassifySocketError(SocketException exception)
    {
        if (exception == null)
        {
            return ErrorCode2.Code21013;
        }

        ErrorCode2 code = ClassifyErrorCode(exception.ErrorCode, ErrorCode2.Code21013);

        if (code == ErrorCode2.Code10060 && IsTransientFailure(exception))
        {
            code = ErrorCode2.Code21029;
        }

        return code;
    }

    /// <summary>
    /// Creates an error with appropriate code from the socket error code.
    /// </summary>
    /// <param name="errorCode">The code to analyze.</param>
    /// <param name="fallback">An error to report if the specific error cannot be detected.</param>
    /// <returns>An appropriate error.</returns>
    private static ErrorCode2 ClassifyErrorCode(int errorCode, ErrorCode2 fallback)
    {
        switch (errorCode)
        {
            case WsaInterrupted:
            case WsaAccessDenied:
            case WsaBadAddress:
            case WsaInvalidArgument:
            case WsaTooManyFiles:
            case WsaWouldBlock:
            case WsaInProgress:
            case Limit:
            case WsaNotSocket:
            case WsaDestAddressRequired:
            case WsaMessageTooLong:
            case WsaWrongProtocolType:
            case WsaProtocolUnavailable:
            case FirstCode:
            case WsaSocketTypeNotSupported:
            case WsaOperationNotSupported:
            case WsaProtocolFamilyNotSupported:
            case SecondCode:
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
            case WsaNetworkNotReady:
            case WsaVersionNotSupported:
            case WsaNotInitialised:
            case WsaDisconnecting:
            case WsaTypeNotFound:
            case HostNotFound:
            case TryAgain:
            case NoRecovery:
            case NoData:
                return (ErrorCode2)errorCode;
            default:
                return fallback;
        }
    }

    /// <summary>
    /// Classifies the exception, reporting an invalid error if classification fails.
    /// </summary>
    /// <param name="exception">The exception to analyze.</param>
    /// <param name="exceptionType">The type of the exception.</param>
    /// <returns>An appropriate error.</returns>
    private static ErrorCode2 TryClassify(Exception exception, Type exceptionType)
    {
        try
        {
            return ClassifyException(exception, exceptionType);
        }
        catch
        {
            return ErrorCode2.Code23000;
        }
    }
}
