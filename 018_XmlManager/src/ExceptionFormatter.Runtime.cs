/*
 * Turns exceptions from thread and unhandled-exception events, timeouts, type-load failures and
 * type-initialization failures into report text. Each builder writes a header line from
 * SettingsFile.Resolve, then adds the message, the stack trace and the inner exception chain
 * through the shared helpers FormatException, AppendMessage, AppendStackTrace and
 * FormatInnerException. The work sits inside catch-all blocks, so a failure part way keeps the
 * text built so far and the method returns a string instead of throwing. The Timeout, TypeLoad and
 * TypeInitialization ToString methods only forward to their detail builders.
 */
using System;
using System.Collections;
using System.Text;
using System.Threading;

public static partial class ExceptionFormatter
{
	/// <summary>
	/// The header is appended before the try, so even a failure on the first step still yields a
	/// one-line report.
	/// </summary>
	public static string ThreadExceptionToString(ThreadExceptionEventArgs e)
	{
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.AppendLine(SettingsFile.Resolve("", 2));
		try
		{
			Exception ex = e.Exception;
			if (ex == null)
			{
				stringBuilder.AppendLine(SettingsFile.Resolve("", 2));
			}
			else if (ex.Message == null)
			{
				stringBuilder.AppendLine(SettingsFile.Resolve("", 2));
			}
			else
			{
				// The flag records whether the full FormatException path finished; if it throws,
				// the flag stays false and the shorter fallback of type, message and stack trace
				// is written instead.
				bool flag = false;
				try
				{
					string text = ExceptionFormatter.FormatException(e.Exception);
					stringBuilder.AppendLine(SettingsFile.Resolve("", 2));
					stringBuilder.AppendLine(SettingsFile.Resolve("", 2));
					stringBuilder.AppendLine(SettingsFile.Resolve("", 2));
					stringBuilder.Append(text);
					flag = true;
				}
				catch
				{
				}
				if (!flag)
				{
					stringBuilder.AppendLine(SettingsFile.Resolve("", 2) + ex.GetType());
					stringBuilder.AppendLine(SettingsFile.Resolve("", 2) + ex.Message);
					if (ex.StackTrace != null)
					{
						ExceptionFormatter.AppendMessage(ref stringBuilder, ex.StackTrace);
					}
				}
				// The inner exception chain is appended after either path, full or fallback.
				stringBuilder.AppendLine(SettingsFile.Resolve("", 2));
				stringBuilder.Append(ExceptionFormatter.FormatInnerException(ex.InnerException));
			}
		}
		catch
		{
		}
		return stringBuilder.ToString();
	}

	public static string UnhandledExceptionToString(UnhandledExceptionEventArgs e)
	{
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.AppendLine(SettingsFile.Resolve("", 17));
		try
		{
			// The cast throws if ExceptionObject is not an Exception, and the outer catch then
			// leaves only the header line; a null ExceptionObject casts to null and takes the next
			// branch.
			Exception ex = (Exception)e.ExceptionObject;
			if (ex == null)
			{
				stringBuilder.AppendLine(SettingsFile.Resolve("", 17));
			}
			else if (ex.Message == null)
			{
				stringBuilder.AppendLine(SettingsFile.Resolve("", 17));
			}
			else
			{
				// Same two-path scheme as ThreadExceptionToString: formatted text when
				// FormatException succeeds, type, message and stack trace otherwise.
				bool flag = false;
				try
				{
					string text = ExceptionFormatter.FormatException(ex);
					stringBuilder.AppendLine(SettingsFile.Resolve("", 17));
					stringBuilder.AppendLine(SettingsFile.Resolve("", 17));
					stringBuilder.AppendLine(SettingsFile.Resolve("", 17));
					stringBuilder.Append(text);
					flag = true;
				}
				catch
				{
				}
				if (!flag)
				{
					stringBuilder.AppendLine(SettingsFile.Resolve("", 17) + ex.GetType());
					stringBuilder.AppendLine(SettingsFile.Resolve("", 17) + ex.Message);
					if (ex.StackTrace != null)
					{
						ExceptionFormatter.AppendMessage(ref stringBuilder, ex.StackTrace);
					}
				}
				stringBuilder.AppendLine(SettingsFile.Resolve("", 17));
				stringBuilder.Append(ExceptionFormatter.FormatInnerException(ex.InnerException));
			}
		}
		catch
		{
		}
		return stringBuilder.ToString();
	}

	public static string TimeoutExceptionToString(TimeoutException exception, string context)
	{
		// Forwards to TimeoutExceptionDetails, which takes no detail level and, for a non-null
		// message, writes the message, the stack trace and the inner exceptions.
		return ExceptionFormatter.TimeoutExceptionDetails(exception);
	}

	public static string TimeoutExceptionDetails(TimeoutException exception)
	{
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.AppendLine(SettingsFile.Resolve("", 6));
		try
		{
			if (exception == null)
			{
				stringBuilder.AppendLine(SettingsFile.Resolve("", 6));
			}
			else if (exception.Message == null)
			{
				stringBuilder.AppendLine(SettingsFile.Resolve("", 6));
			}
			else
			{
				stringBuilder.AppendLine(SettingsFile.Resolve("", 6) + exception.Message);
				ExceptionFormatter.AppendMessage(ref stringBuilder, exception.StackTrace);
				stringBuilder.Append(ExceptionFormatter.FormatInnerException(exception.InnerException));
			}
		}
		catch
		{
		}
		return stringBuilder.ToString();
	}

	public static string TypeLoadExceptionToString(TypeLoadException exception, string context)
	{
		// The Full level makes TypeLoadExceptionDetails include the stack trace.
		return ExceptionFormatter.TypeLoadExceptionDetails(exception, context, ExceptionFormatter.DetailLevel.Full);
	}

	public static string TypeLoadExceptionDetails(TypeLoadException exception, string context, ExceptionFormatter.DetailLevel detailLevel)
	{
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.AppendLine(SettingsFile.Resolve("", 10));
		try
		{
			if (exception == null)
			{
				stringBuilder.AppendLine(SettingsFile.Resolve("", 10));
			}
			else if (exception.Message == null)
			{
				stringBuilder.AppendLine(SettingsFile.Resolve("", 10));
			}
			else
			{
				stringBuilder.AppendLine(SettingsFile.Resolve("", 10) + exception.Message);
				// Source, TargetSite and TypeName each get a line only when they are non-null.
				if (exception.Source != null)
				{
					stringBuilder.AppendLine(SettingsFile.Resolve("", 10) + exception.Source);
				}
				if (exception.TargetSite != null)
				{
					stringBuilder.AppendLine(SettingsFile.Resolve("", 10) + exception.TargetSite);
				}
				if (exception.TypeName != null)
				{
					stringBuilder.AppendLine(SettingsFile.Resolve("", 10) + exception.TypeName);
				}
				// Data entries get a heading line and then one line per entry; the resolved text
				// serves as the format with key and value as its arguments, and a format error
				// ends the report at that point through the outer catch.
				if (exception.Data != null && exception.Data.Count > 0)
				{
					stringBuilder.AppendLine(SettingsFile.Resolve("", 10));
					foreach (DictionaryEntry dictionaryEntry in exception.Data)
					{
						stringBuilder.AppendFormat(SettingsFile.Resolve("", 10), dictionaryEntry.Key, dictionaryEntry.Value);
						stringBuilder.AppendLine();
					}
				}
				// Lower detail levels skip the stack trace but still append the inner exceptions.
				if (detailLevel == ExceptionFormatter.DetailLevel.Full)
				{
					ExceptionFormatter.AppendStackTrace(ref stringBuilder, exception.StackTrace, detailLevel);
				}
				stringBuilder.Append(ExceptionFormatter.FormatInnerException(exception.InnerException));
			}
		}
		catch
		{
		}
		return stringBuilder.ToString();
	}

	public static string TypeInitializationExceptionToString(TypeInitializationException exception, string context)
	{
		// Forwards with the Full level, as TypeLoadExceptionToString does.
		return ExceptionFormatter.FormatTypeInitError(exception, context, ExceptionFormatter.DetailLevel.Full);
	}
}
