/*
 * Builds plain-text reports for exceptions raised on UI threads, in the app domain, by timeouts,
 * by type loading and by type initialization. Each builder writes a header line from
 * TimestampForm.DecodeString, then branches on a null exception or a null message. Otherwise it
 * appends the message, the stack trace through AppendSection or AppendBlock, and the inner
 * exception's text from FormatDetails. Catch blocks around that work swallow any failure, so the
 * caller gets whatever text was built before the error rather than an exception.
 */
using System;
using System.Collections;
using System.Text;
using System.Threading;

public static partial class ExceptionFormatter
{
	public static string FormatThreadException(ThreadExceptionEventArgs e)
	{
		// Records whether Describe finished. If it threw, the fallback below writes the type,
		// message and stack trace directly instead.
		bool described = false;
		StringBuilder builder = new StringBuilder();
		builder.AppendLine(TimestampForm.DecodeString("", 2));
		try
		{
			Exception exception = e.Exception;
			if (exception == null)
			{
				builder.AppendLine(TimestampForm.DecodeString("", 2));
			}
			else if (exception.Message == null)
			{
				builder.AppendLine(TimestampForm.DecodeString("", 2));
			}
			else
			{
				try
				{
					// Describe runs before any of the following lines are appended, so if it
					// throws, the builder holds no partial header for the described form.
					string description = Describe(e.Exception);
					builder.AppendLine(TimestampForm.DecodeString("", 2));
					builder.AppendLine(TimestampForm.DecodeString("", 2));
					builder.AppendLine(TimestampForm.DecodeString("", 2));
					builder.Append(description);
					described = true;
				}
				catch
				{
				}
				if (!described)
				{
					builder.AppendLine(TimestampForm.DecodeString("", 2) + exception.GetType());
					if (exception.Message != null)
					{
						builder.AppendLine(TimestampForm.DecodeString("", 2) + exception.Message);
					}
					if (exception.StackTrace != null)
					{
						AppendSection(ref builder, exception.StackTrace);
					}
				}
				// Reached on both the described and fallback paths, so the inner exception's
				// details are always appended after the main exception.
				builder.AppendLine(TimestampForm.DecodeString("", 2));
				builder.Append(FormatDetails(exception.InnerException));
			}
		}
		catch
		{
		}
		return builder.ToString();
	}

	public static string FormatUnhandledException(UnhandledExceptionEventArgs e)
	{
		bool described = false;
		StringBuilder builder = new StringBuilder();
		builder.AppendLine(TimestampForm.DecodeString("", 12));
		try
		{
			// ExceptionObject is typed as object. A non-Exception value makes this cast throw, and
			// the outer catch then leaves only the header line in the report.
			Exception exception = (Exception)e.ExceptionObject;
			if (exception == null)
			{
				builder.AppendLine(TimestampForm.DecodeString("", 12));
			}
			else if (exception.Message == null)
			{
				builder.AppendLine(TimestampForm.DecodeString("", 12));
			}
			else
			{
				try
				{
					string description = Describe(exception);
					builder.AppendLine(TimestampForm.DecodeString("", 12));
					builder.AppendLine(TimestampForm.DecodeString("", 12));
					builder.AppendLine(TimestampForm.DecodeString("", 12));
					builder.Append(description);
					described = true;
				}
				catch
				{
				}
				// Same fallback as in FormatThreadException, using the decoded labels with key 12
				// in place of 2.
				if (!described)
				{
					builder.AppendLine(TimestampForm.DecodeString("", 12) + exception.GetType());
					if (exception.Message != null)
					{
						builder.AppendLine(TimestampForm.DecodeString("", 12) + exception.Message);
					}
					if (exception.StackTrace != null)
					{
						AppendSection(ref builder, exception.StackTrace);
					}
				}
				builder.AppendLine(TimestampForm.DecodeString("", 12));
				builder.Append(FormatDetails(exception.InnerException));
			}
		}
		catch
		{
		}
		return builder.ToString();
	}

	public static string FormatTimeoutException(TimeoutException exception, string context)
	{
		return BuildTimeoutReport(exception);
	}

	public static string BuildTimeoutReport(TimeoutException exception)
	{
		StringBuilder builder = new StringBuilder();
		builder.AppendLine(TimestampForm.DecodeString("", 2));
		try
		{
			if (exception == null)
			{
				builder.AppendLine(TimestampForm.DecodeString("", 2));
			}
			else if (exception.Message == null)
			{
				builder.AppendLine(TimestampForm.DecodeString("", 2));
			}
			else
			{
				// Message, stack trace and inner details follow in a fixed order, with no Describe
				// step and no fallback branch.
				builder.AppendLine(TimestampForm.DecodeString("", 2) + exception.Message);
				AppendSection(ref builder, exception.StackTrace);
				builder.Append(FormatDetails(exception.InnerException));
			}
		}
		catch
		{
		}
		return builder.ToString();
	}

	public static string FormatTypeLoadException(TypeLoadException exception, string context)
	{
		// Passes the context through and fixes the level at Detailed, so the stack trace block is
		// included.
		return BuildTypeLoadReport(exception, context, DetailLevel.Detailed);
	}

	public static string BuildTypeLoadReport(TypeLoadException exception, string context, DetailLevel level)
	{
		StringBuilder builder = new StringBuilder();
		builder.AppendLine(TimestampForm.DecodeString("", 3));
		try
		{
			if (exception == null)
			{
				builder.AppendLine(TimestampForm.DecodeString("", 3));
			}
			else if (exception.Message == null)
			{
				builder.AppendLine(TimestampForm.DecodeString("", 3));
			}
			else
			{
				builder.AppendLine(TimestampForm.DecodeString("", 3) + exception.Message);
				if (exception.Source != null)
				{
					builder.AppendLine(TimestampForm.DecodeString("", 3) + exception.Source);
				}
				if (exception.TargetSite != null)
				{
					builder.AppendLine(TimestampForm.DecodeString("", 3) + exception.TargetSite);
				}
				if (exception.TypeName != null)
				{
					builder.AppendLine(TimestampForm.DecodeString("", 3) + exception.TypeName);
				}
				// The Data check covers both a null dictionary and an empty one, so the Data
				// heading is written only when there is at least one entry.
				if (exception.Data != null && exception.Data.Count > 0)
				{
					builder.AppendLine(TimestampForm.DecodeString("", 3));
					foreach (DictionaryEntry entry in exception.Data)
					{
						// Each entry is formatted with its key as argument 0 and its value as
						// argument 1, then followed by a line break.
						builder.AppendFormat(TimestampForm.DecodeString("", 3), entry.Key, entry.Value);
						builder.AppendLine();
					}
				}
				// The stack trace is written only at Detailed level. At any other level the report
				// goes straight from the Data entries to the inner exception.
				if (level == DetailLevel.Detailed)
				{
					AppendBlock(ref builder, exception.StackTrace, level);
				}
				builder.Append(FormatDetails(exception.InnerException));
			}
		}
		catch
		{
		}
		return builder.ToString();
	}

	public static string FormatTypeInitializationException(TypeInitializationException exception, string context)
	{
		// Forwards to the three-argument overload with DetailLevel.Detailed, matching how
		// FormatTypeLoadException fixes its level.
		return FormatTypeInitializationException(exception, context, DetailLevel.Detailed);
	}
}
