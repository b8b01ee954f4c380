/*
 * Builds multi-line text reports for several exception types: target-invocation, security,
 * argument-null, argument and not-supported exceptions. Each public Describe method forwards to a
 * private Format method at DetailLevel.Detailed. Each Format method appends a header, labelled
 * lines read from the exception's properties, the stack trace through AppendBlock only at Detailed
 * level, and then the text FormatDetails returns for the inner exception. Every label comes from
 * TimestampForm.DecodeString with that method's own constant key. Any error raised while the
 * report is built is caught and appended as a line, so a string is always returned.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Security;
using System.Security.Permissions;
using System.Text;

public static partial class ExceptionFormatter
{
	/// <summary>
	/// The report holds a header, then the message or a fallback line when the message is null or
	/// empty, then the target site only when it is set, then the stack trace at Detailed level,
	/// then the inner exception's report. A null exception gives just the header and one fallback
	/// line.
	/// </summary>
	private static string FormatTargetInvocation(TargetInvocationException exception, string context, DetailLevel level)
	{
		// Every DecodeString call in this method uses this key, so all its labels change together
		// if the key changes.
		const int key = 3;
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.AppendLine(TimestampForm.DecodeString("", key));
		// If reading a property or formatting the inner exception throws, what was already built
		// is kept and the error message is added after it.
		try
		{
			if (exception != null)
			{
				if (!string.IsNullOrEmpty(exception.Message))
				{
					stringBuilder.AppendLine(TimestampForm.DecodeString("", key) + exception.Message);
				}
				else
				{
					stringBuilder.AppendLine(TimestampForm.DecodeString("", key));
				}
				if (exception.TargetSite != null)
				{
					stringBuilder.AppendLine(TimestampForm.DecodeString("", key) + exception.TargetSite?.ToString());
				}
				if (level == DetailLevel.Detailed)
				{
					AppendBlock(ref stringBuilder, exception.StackTrace, level);
				}
				// The inner report is appended after this exception's own lines and stack trace,
				// so nested exceptions read from the outermost inward.
				stringBuilder.Append(FormatDetails(exception.InnerException));
			}
			else
			{
				stringBuilder.AppendLine(TimestampForm.DecodeString("", key));
			}
		}
		catch (Exception ex)
		{
			stringBuilder.AppendLine(TimestampForm.DecodeString("", key) + ex.Message);
		}
		// These closing lines sit outside the try, so they are appended on both the normal path
		// and the error path.
		stringBuilder.AppendLine();
		stringBuilder.AppendLine(TimestampForm.DecodeString("", key));
		stringBuilder.AppendLine();
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Callers cannot choose the detail level, so the stack trace and the context line are always
	/// included.
	/// </summary>
	public static string DescribeSecurity(SecurityException exception, string context)
	{
		return FormatSecurityDetails(exception, context, DetailLevel.Detailed);
	}

	private static string FormatSecurityDetails(SecurityException exception, string context, DetailLevel level)
	{
		const int key = 18;
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.AppendLine(TimestampForm.DecodeString("", key));
		try
		{
			// The context line appears only at Detailed level and only when context is non-null.
			// An empty context still gives the label followed by nothing.
			if (level == DetailLevel.Detailed && context != null)
			{
				stringBuilder.AppendLine(TimestampForm.DecodeString("", key) + context);
				stringBuilder.AppendLine();
			}
			if (exception != null)
			{
				if (!string.IsNullOrEmpty(exception.Message))
				{
					stringBuilder.AppendLine(TimestampForm.DecodeString("", key) + exception.Message);
				}
				else
				{
					stringBuilder.AppendLine(TimestampForm.DecodeString("", key));
				}
				// The last two of these four lines use the null-conditional operator, so a null
				// permission or method leaves only the label on its line.
				stringBuilder.AppendLine(TimestampForm.DecodeString("", key) + exception.Demanded.ToString());
				SecurityAction action = exception.Action;
				stringBuilder.AppendLine(TimestampForm.DecodeString("", key) + action.ToString());
				stringBuilder.AppendLine(TimestampForm.DecodeString("", key) + exception.FirstPermissionThatFailed?.ToString());
				stringBuilder.AppendLine(TimestampForm.DecodeString("", key) + exception.Method?.ToString());
				if (level == DetailLevel.Detailed)
				{
					AppendBlock(ref stringBuilder, exception.StackTrace, level);
				}
				stringBuilder.Append(FormatDetails(exception.InnerException));
			}
			else
			{
				stringBuilder.AppendLine(TimestampForm.DecodeString("", key));
				stringBuilder.AppendLine();
			}
		}
		catch (Exception ex)
		{
			stringBuilder.AppendLine(TimestampForm.DecodeString("", key) + ex.Message);
		}
		// This trailing blank line is added even after a caught error, which keeps consecutive
		// reports apart.
		stringBuilder.AppendLine();
		return stringBuilder.ToString();
	}

	public static string DescribeArgumentNull(ArgumentNullException exception, string context)
	{
		return FormatArgumentNullDetails(exception, context, DetailLevel.Detailed);
	}

	/// <summary>
	/// The layout is message, target site, parameter name, stack trace and inner report. Unlike
	/// FormatTargetInvocation, no closing lines are added.
	/// </summary>
	private static string FormatArgumentNullDetails(ArgumentNullException exception, string context, DetailLevel level)
	{
		const int key = 18;
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.AppendLine(TimestampForm.DecodeString("", key));
		try
		{
			if (exception != null)
			{
				if (!string.IsNullOrEmpty(exception.Message))
				{
					stringBuilder.AppendLine(TimestampForm.DecodeString("", key) + exception.Message);
				}
				else
				{
					stringBuilder.AppendLine(TimestampForm.DecodeString("", key));
				}
				// This inner try confines a failure to the target-site line. The line is replaced
				// by a fallback and the parameter name is still written.
				try
				{
					stringBuilder.AppendLine(TimestampForm.DecodeString("", key) + exception.TargetSite?.ToString());
				}
				catch
				{
					stringBuilder.AppendLine(TimestampForm.DecodeString("", key));
				}
				if (!string.IsNullOrEmpty(exception.ParamName))
				{
					stringBuilder.AppendLine(TimestampForm.DecodeString("", key) + exception.ParamName);
				}
				else
				{
					stringBuilder.AppendLine(TimestampForm.DecodeString("", key));
				}
				if (level == DetailLevel.Detailed)
				{
					AppendBlock(ref stringBuilder, exception.StackTrace, level);
				}
				stringBuilder.Append(FormatDetails(exception.InnerException));
			}
			else
			{
				stringBuilder.AppendLine(TimestampForm.DecodeString("", key));
			}
		}
		catch (Exception ex)
		{
			stringBuilder.AppendLine(TimestampForm.DecodeString("", key) + ex.Message);
		}
		return stringBuilder.ToString();
	}

	public static string DescribeArgument(ArgumentException exception, string context)
	{
		return FormatArgumentDetails(exception, context, DetailLevel.Detailed);
	}

	/// <summary>
	/// This follows the same layout as FormatArgumentNullDetails and adds a section listing the
	/// entries of the exception's Data dictionary.
	/// </summary>
	private static string FormatArgumentDetails(ArgumentException exception, string context, DetailLevel level)
	{
		const int key = 4;
		// The enumerator is declared outside the loop so the finally block can reach it and
		// dispose of it.
		IDictionaryEnumerator dictionaryEnumerator = null;
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.AppendLine(TimestampForm.DecodeString("", key));
		try
		{
			if (exception != null)
			{
				if (!string.IsNullOrEmpty(exception.Message))
				{
					stringBuilder.AppendLine(TimestampForm.DecodeString("", key) + exception.Message);
				}
				else
				{
					stringBuilder.AppendLine(TimestampForm.DecodeString("", key));
				}
				try
				{
					stringBuilder.AppendLine(TimestampForm.DecodeString("", key) + exception.TargetSite?.ToString());
				}
				catch
				{
					stringBuilder.AppendLine(TimestampForm.DecodeString("", key));
				}
				if (!string.IsNullOrEmpty(exception.ParamName))
				{
					stringBuilder.AppendLine(TimestampForm.DecodeString("", key) + exception.ParamName);
				}
				else
				{
					stringBuilder.AppendLine(TimestampForm.DecodeString("", key));
				}
				// The Data section appears only when the dictionary has at least one entry, so an
				// empty dictionary adds no header.
				if (exception.Data != null && exception.Data.Count > 0)
				{
					stringBuilder.AppendLine(TimestampForm.DecodeString("", key));
					dictionaryEnumerator = exception.Data.GetEnumerator();
					try
					{
						while (dictionaryEnumerator.MoveNext())
						{
							// Current is typed as object, so each item is cast to DictionaryEntry
							// to read its Key and Value.
							DictionaryEntry entry = (DictionaryEntry)dictionaryEnumerator.Current;
							// The decoded string is used as a format pattern, with the entry's key
							// as argument 0 and its value as argument 1.
							stringBuilder.AppendFormat(TimestampForm.DecodeString("", key), entry.Key, entry.Value);
							stringBuilder.AppendLine();
						}
					}
					finally
					{
						// Disposing the enumerator only when it implements IDisposable matches
						// what a foreach loop does. It also runs if formatting an entry throws.
						IDisposable disposable = dictionaryEnumerator as IDisposable;
						if (disposable != null)
						{
							disposable.Dispose();
						}
					}
				}
				if (level == DetailLevel.Detailed)
				{
					AppendBlock(ref stringBuilder, exception.StackTrace, level);
				}
				stringBuilder.Append(FormatDetails(exception.InnerException));
			}
			else
			{
				stringBuilder.AppendLine(TimestampForm.DecodeString("", key));
			}
		}
		catch (Exception ex)
		{
			stringBuilder.AppendLine(TimestampForm.DecodeString("", key) + ex.Message);
		}
		return stringBuilder.ToString();
	}

	public static string DescribeNotSupported(NotSupportedException exception, string context)
	{
		return FormatNotSupportedDetails(exception, context, DetailLevel.Detailed);
	}

	/// <summary>
	/// The layout is message, target site guarded by its own try, stack trace at Detailed level,
	/// and inner report. No closing lines follow.
	/// </summary>
	private static string FormatNotSupportedDetails(NotSupportedException exception, string context, DetailLevel level)
	{
		const int key = 2;
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.AppendLine(TimestampForm.DecodeString("", key));
		try
		{
			if (exception != null)
			{
				if (!string.IsNullOrEmpty(exception.Message))
				{
					stringBuilder.AppendLine(TimestampForm.DecodeString("", key) + exception.Message);
				}
				else
				{
					stringBuilder.AppendLine(TimestampForm.DecodeString("", key));
				}
				try
				{
					stringBuilder.AppendLine(TimestampForm.DecodeString("", key) + exception.TargetSite?.ToString());
				}
				catch
				{
					stringBuilder.AppendLine(TimestampForm.DecodeString("", key));
				}
				if (level == DetailLevel.Detailed)
				{
					AppendBlock(ref stringBuilder, exception.StackTrace, level);
				}
				stringBuilder.Append(FormatDetails(exception.InnerException));
			}
			else
			{
				stringBuilder.AppendLine(TimestampForm.DecodeString("", key));
			}
		}
		catch (Exception ex)
		{
			stringBuilder.AppendLine(TimestampForm.DecodeString("", key) + ex.Message);
		}
		return stringBuilder.ToString();
	}
}
