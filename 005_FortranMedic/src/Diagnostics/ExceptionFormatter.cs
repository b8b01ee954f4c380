using System;
using System.Net;
using System.Net.Sockets;
using System.Text;

/// <summary>The general exception description and the failure classification the formatter's callers use.</summary>
public static partial class ExceptionFormatter
{
	public static string Describe(Exception exception, string message)
	{
		return FormatByType(exception, message, DetailLevel.Detailed);
	}

	/// <summary>Type, message, context and the chain of inner exceptions (with the stack when detailed).</summary>
	private static string DescribeWithDetail(Exception exception, string message, DetailLevel level)
	{
		StringBuilder builder = new StringBuilder();
		if (!string.IsNullOrEmpty(message))
		{
			builder.AppendLine(message);
		}
		for (Exception current = exception; current != null; current = current.InnerException)
		{
			builder.AppendLine(IndentOne + current.GetType().FullName + ": " + current.Message);
			if (level == DetailLevel.Detailed && !string.IsNullOrEmpty(current.StackTrace))
			{
				builder.AppendLine(IndentTwo + current.StackTrace.Replace(Environment.NewLine, Environment.NewLine + IndentTwo));
			}
		}
		return builder.ToString();
	}

	private static string FormatMemberAccessDetail(MemberAccessException exception, string message, DetailLevel level)
	{
		return DescribeWithDetail(exception, message, level);
	}

	private static int CountInnerExceptions(Exception exception)
	{
		int count = 0;
		for (Exception current = exception == null ? null : exception.InnerException; current != null; current = current.InnerException)
		{
			count++;
		}
		return count;
	}

	/// <summary>True when the socket failed because this machine's network is down or unreachable.</summary>
	private static bool IsEnvironmentFailure(SocketException exception)
	{
		return exception.SocketErrorCode == SocketError.NetworkDown || exception.SocketErrorCode == SocketError.NetworkUnreachable
			|| exception.SocketErrorCode == SocketError.SystemNotReady;
	}

	/// <summary>The probe result one exception stands for.</summary>
	private static DirectoryState ClassifyFailure(Exception exception, Type type)
	{
		if (exception == null)
		{
			return DirectoryState.a;
		}
		if (exception is SocketException)
		{
			return FromSocketException((SocketException)exception);
		}
		if (exception is WebException)
		{
			WebExceptionStatus status = ((WebException)exception).Status;
			return status == WebExceptionStatus.NameResolutionFailure || status == WebExceptionStatus.ConnectFailure ? DirectoryState.NoNetwork : DirectoryState.Unavailable;
		}
		if (exception is System.ServiceModel.EndpointNotFoundException)
		{
			return DirectoryState.Unavailable;
		}
		if (exception is TimeoutException)
		{
			return DirectoryState.NoNetwork;
		}
		if (exception is System.Security.SecurityException || exception is UnauthorizedAccessException)
		{
			return DirectoryState.Failed;
		}
		return DirectoryState.cq;
	}
}

/// <summary>Loads the runtime switches (name=true|false lines) that change the TLS defaults of the network stack.</summary>
public static class AppContextSwitches
{
	/// <summary>Lets the network stack use the system's TLS versions and strong cryptography.</summary>
	public static void LoadDefaultSwitches(string unused)
	{
		AppContext.SetSwitch("Switch.System.Net.DontEnableSystemDefaultTlsVersions", false);
		AppContext.SetSwitch("Switch.System.Net.DontEnableSchUseStrongCrypto", false);
	}

	/// <summary>Sets the switches listed in the file; nothing when there is no file.</summary>
	public static void LoadSwitches(string file)
	{
		if (string.IsNullOrEmpty(file) || !System.IO.File.Exists(file))
		{
			return;
		}
		foreach (string line in System.IO.File.ReadAllLines(file))
		{
			string[] parts = line.Split('=');
			bool value;
			if (parts.Length == 2 && bool.TryParse(parts[1].Trim(), out value))
			{
				AppContext.SetSwitch(parts[0].Trim(), value);
			}
		}
	}
}
