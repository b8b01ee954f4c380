/*
 * Builds multi-line text reports for socket, WCF action-not-supported and web exceptions, and
 * holds the static setup for the shared formatter class. Each public entry point passes
 * DetailLevel.Full to a matching Details method. That method fills one StringBuilder with the
 * message, the target site, type-specific fields, any Data entries, an optional stack trace and
 * the inner exception's text. Each Details method wraps its work in a try block, so a failure
 * while reading the exception adds that failure's message to the report instead of propagating.
 */
using System;
using System.Collections;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.ServiceModel;
using System.Text;

public static partial class ExceptionFormatter
{
	/// <summary>
	/// Runs once before any static member of the class is used, filling the rule, formatter,
	/// field-name and alias tables. It sets Initialized to false and sets Separators to carriage
	/// return and line feed. The fourth formatter entry is the only one built with two arguments.
	/// </summary>
	static ExceptionFormatter()
	{
		PrimaryRules = new FilterSet[]
		{
			new FilterSet(""),
			new FilterSet("")
		};
		formatters = new FilterSet[]
		{
			new FilterSet(""),
			new FilterSet(""),
			new FilterSet(""),
			new FilterSet("", ""),
			new FilterSet(""),
			new FilterSet(""),
			new FilterSet(""),
			new FilterSet(""),
			new FilterSet(""),
			new FilterSet(""),
			new FilterSet("")
		};
		FieldNames = new string[] { "", "", "", "", "" };
		LookupAliases = new string[] { "", "" };
		Initialized = false;
		Separators = new char[] { '\r', '\n' };
	}

	public static string FormatSocketException(SocketException exception, string context)
	{
		// Always requests the Full level, so the stack trace is always included through this
		// overload.
		return ExceptionFormatter.FormatSocketExceptionDetails(exception, context, ExceptionFormatter.DetailLevel.Full);
	}

	/// <summary>
	/// A null exception produces only the opening line and a single fallback line. Otherwise lines
	/// are appended in this order: message, ErrorCode, SocketErrorCode, NativeErrorCode, target
	/// site, Data entries, stack trace (Full only) and inner exception.
	/// </summary>
	public static string FormatSocketExceptionDetails(SocketException exception, string context, ExceptionFormatter.DetailLevel detailLevel)
	{
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.AppendLine("");
		try
		{
			string text;
			if (exception != null)
			{
				if (!string.IsNullOrEmpty(exception.Message))
				{
					stringBuilder.AppendLine("" + exception.Message);
				}
				else
				{
					stringBuilder.AppendLine("");
				}
				stringBuilder.AppendLine("" + exception.ErrorCode);
				SocketError socketErrorCode = exception.SocketErrorCode;
				stringBuilder.AppendLine("" + socketErrorCode.ToString());
				// Native codes above 20000 take the formatted ToString overload; smaller codes
				// such as 10061 are appended through default integer conversion.
				if (exception.NativeErrorCode > 20000)
				{
					stringBuilder.AppendLine("" + exception.NativeErrorCode.ToString(""));
				}
				else
				{
					stringBuilder.AppendLine("" + exception.NativeErrorCode);
				}
				MethodBase targetSite = exception.TargetSite;
				if (targetSite != null)
				{
					text = targetSite.ToString();
				}
				else
				{
					// Concatenating a null string adds nothing after the prefix, so a missing
					// target site still yields its line.
					text = null;
				}
				stringBuilder.AppendLine("" + text);
				// Data is written only when it holds at least one entry, one formatted key and
				// value pair per line.
				if (exception.Data != null && exception.Data.Count > 0)
				{
					stringBuilder.AppendLine("");
					foreach (DictionaryEntry dictionaryEntry in exception.Data)
					{
						stringBuilder.AppendFormat("", dictionaryEntry.Key, dictionaryEntry.Value);
						stringBuilder.AppendLine();
					}
				}
				if (detailLevel == ExceptionFormatter.DetailLevel.Full)
				{
					// AppendStackTrace receives the builder by reference together with the detail
					// level; Brief skips this call entirely.
					ExceptionFormatter.AppendStackTrace(ref stringBuilder, exception.StackTrace, detailLevel);
				}
				stringBuilder.Append(ExceptionFormatter.FormatInnerException(exception.InnerException));
			}
			else
			{
				stringBuilder.AppendLine("");
			}
		}
		catch (Exception ex)
		{
			// Any exception raised while reading properties or enumerating Data ends up here. The
			// lines written before the failure are kept, and the returned text is partial.
			stringBuilder.AppendLine("" + ex.Message);
		}
		return stringBuilder.ToString();
	}

	public static string FormatActionNotSupportedException(ActionNotSupportedException exception, string context)
	{
		// Same Full-level wrapper pattern as the socket overload.
		return ExceptionFormatter.FormatActionNotSupportedExceptionDetails(exception, context, ExceptionFormatter.DetailLevel.Full);
	}

	/// <summary>
	/// Follows the socket layout without the error-code lines.
	/// </summary>
	public static string FormatActionNotSupportedExceptionDetails(ActionNotSupportedException exception, string context, ExceptionFormatter.DetailLevel detailLevel)
	{
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.AppendLine("");
		try
		{
			string text;
			if (exception != null)
			{
				if (!string.IsNullOrEmpty(exception.Message))
				{
					stringBuilder.AppendLine("" + exception.Message);
				}
				else
				{
					stringBuilder.AppendLine("");
				}
				MethodBase targetSite = exception.TargetSite;
				if (targetSite != null)
				{
					text = targetSite.ToString();
				}
				else
				{
					text = null;
				}
				stringBuilder.AppendLine("" + text);
				if (exception.Data != null && exception.Data.Count > 0)
				{
					stringBuilder.AppendLine("");
					foreach (DictionaryEntry dictionaryEntry in exception.Data)
					{
						stringBuilder.AppendFormat("", dictionaryEntry.Key, dictionaryEntry.Value);
						stringBuilder.AppendLine();
					}
				}
				if (detailLevel == ExceptionFormatter.DetailLevel.Full)
				{
					ExceptionFormatter.AppendStackTrace(ref stringBuilder, exception.StackTrace, detailLevel);
				}
				stringBuilder.Append(ExceptionFormatter.FormatInnerException(exception.InnerException));
			}
			else
			{
				stringBuilder.AppendLine("");
			}
		}
		catch (Exception ex)
		{
			stringBuilder.AppendLine("" + ex.Message);
		}
		return stringBuilder.ToString();
	}

	public static string FormatWebException(WebException exception, string context)
	{
		return ExceptionFormatter.FormatWebExceptionDetails(exception, context, ExceptionFormatter.DetailLevel.Full);
	}

	/// <summary>
	/// The stack trace comes before the response details here, unlike the other two formatters.
	/// </summary>
	private static string FormatWebExceptionDetails(WebException exception, string context, ExceptionFormatter.DetailLevel detailLevel)
	{
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.AppendLine("");
		try
		{
			string text;
			if (exception != null)
			{
				if (!string.IsNullOrEmpty(exception.Message))
				{
					stringBuilder.AppendLine("" + exception.Message);
				}
				else
				{
					stringBuilder.AppendLine("");
				}
				MethodBase targetSite = exception.TargetSite;
				if (targetSite != null)
				{
					text = targetSite.ToString();
				}
				else
				{
					text = null;
				}
				stringBuilder.AppendLine("" + text);
				// Status is the WebExceptionStatus, such as ProtocolError, and is written even
				// when no response exists.
				stringBuilder.AppendLine("" + exception.Status.ToString());
				if (detailLevel == ExceptionFormatter.DetailLevel.Full)
				{
					ExceptionFormatter.AppendStackTrace(ref stringBuilder, exception.StackTrace, detailLevel);
				}
				if (exception.Response != null)
				{
					try
					{
						// A response that is not HTTP makes this cast throw InvalidCastException,
						// which moves control to the FTP attempt below. If a later property read
						// fails after a successful cast, the lines already written stay and the
						// FTP cast is then tried.
						HttpWebResponse httpWebResponse = (HttpWebResponse)exception.Response;
						stringBuilder.AppendLine("" + httpWebResponse.Server);
						if (httpWebResponse.ResponseUri != null)
						{
							if (httpWebResponse.ResponseUri.AbsoluteUri != null)
							{
								stringBuilder.AppendLine("" + httpWebResponse.ResponseUri.AbsoluteUri);
							}
						}
						// The numeric code is kept next to the enum name, so a 404 status yields
						// both NotFound and 404 in the concatenated line.
						int num = (int)httpWebResponse.StatusCode;
						string[] array = new string[5];
						array[0] = "";
						HttpStatusCode statusCode = httpWebResponse.StatusCode;
						array[1] = statusCode.ToString();
						array[2] = "";
						array[3] = num.ToString();
						array[4] = "";
						stringBuilder.AppendLine(string.Concat(array));
					}
					catch
					{
						try
						{
							// If the response is neither HTTP nor FTP, the empty catch drops the
							// response details silently and formatting continues with the inner
							// exception.
							FtpWebResponse ftpWebResponse = (FtpWebResponse)exception.Response;
							if (ftpWebResponse.ResponseUri != null)
							{
								if (ftpWebResponse.ResponseUri.AbsoluteUri != null)
								{
									stringBuilder.AppendLine("" + ftpWebResponse.ResponseUri.AbsoluteUri);
								}
							}
							int num3 = (int)ftpWebResponse.StatusCode;
							string[] array2 = new string[5];
							array2[0] = "";
							FtpStatusCode statusCode2 = ftpWebResponse.StatusCode;
							array2[1] = statusCode2.ToString();
							array2[2] = "";
							array2[3] = num3.ToString();
							array2[4] = "";
							stringBuilder.AppendLine(string.Concat(array2));
						}
						catch
						{
						}
					}
				}
				stringBuilder.Append(ExceptionFormatter.FormatInnerException(exception.InnerException));
			}
			else
			{
				stringBuilder.AppendLine("");
			}
		}
		catch (Exception ex)
		{
			stringBuilder.AppendLine("" + ex.Message);
		}
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Only Full adds the stack trace; Brief leaves every other line unchanged.
	/// </summary>
	public enum DetailLevel
	{
		Brief,
		Full
	}
}
