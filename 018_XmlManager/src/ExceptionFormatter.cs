/*
 * Builds text reports for exceptions. The two Format methods share one layout: a header, then the
 * message, source, target site, and either the type name or the error code. After that come any
 * Data entries, the stack trace at Full level only, and the inner exception's text. If anything
 * throws partway through, the text built so far is returned. AppendExceptionChain walks the
 * inner-exception chain, giving each level a longer prefix. If that walk fails, it writes the
 * failure's own message and stack trace instead.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Text;

public static partial class ExceptionFormatter
{
	/// <summary>
	/// A null exception or a null Message adds one more ConvertChars line after the header and
	/// skips every detail below.
	/// </summary>
	public static string FormatTypeInitError(TypeInitializationException exception, string context, ExceptionFormatter.DetailLevel level)
	{
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.AppendLine(SettingsFile.ConvertChars("", 6));
		try
		{
			if (exception == null)
			{
				stringBuilder.AppendLine(SettingsFile.ConvertChars("", 6));
			}
			else if (exception.Message == null)
			{
				stringBuilder.AppendLine(SettingsFile.ConvertChars("", 6));
			}
			else
			{
				stringBuilder.AppendLine(SettingsFile.ConvertChars("", 6) + exception.Message);
				if (exception.Source != null)
				{
					stringBuilder.AppendLine(SettingsFile.ConvertChars("", 6) + exception.Source);
				}
				if (exception.TargetSite != null)
				{
					stringBuilder.AppendLine(SettingsFile.ConvertChars("", 6) + exception.TargetSite?.ToString());
				}
				if (exception.TypeName != null)
				{
					stringBuilder.AppendLine(SettingsFile.ConvertChars("", 6) + exception.TypeName);
				}
				if (exception.Data != null && exception.Data.Count > 0)
				{
					stringBuilder.AppendLine(SettingsFile.ConvertChars("", 6));
					// The Data dictionary is enumerated by hand, which matches the foreach pattern
					// for a non-generic IDictionary. The finally disposes the enumerator only when
					// it implements IDisposable.
					IDictionaryEnumerator enumerator = exception.Data.GetEnumerator();
					try
					{
						while (enumerator.MoveNext())
						{
							DictionaryEntry dictionaryEntry = (DictionaryEntry)enumerator.Current;
							// Each entry passes its key and its value as the two format arguments,
							// and AppendLine then ends the row.
							stringBuilder.AppendFormat(SettingsFile.ConvertChars("", 6), dictionaryEntry.Key, dictionaryEntry.Value);
							stringBuilder.AppendLine();
						}
					}
					finally
					{
						if (enumerator is IDisposable disposable)
						{
							disposable.Dispose();
						}
					}
				}
				// Only Full adds the stack trace, while the inner exception on the next line is
				// appended at every level.
				if (level == DetailLevel.Full)
				{
					AppendStackTrace(ref stringBuilder, exception.StackTrace, level);
				}
				stringBuilder.Append(FormatInnerException(exception.InnerException));
			}
		}
		catch
		{
		}
		// The empty catch means a failure anywhere above returns partial text rather than throwing
		// to the caller.
		return stringBuilder.ToString();
	}

	public static string FormatComErrorDefault(COMException exception, string context)
	{
		// Forwards to FormatComError with Full, so the result includes the stack trace.
		return FormatComError(exception, context, DetailLevel.Full);
	}

	public static string FormatComError(COMException exception, string context, DetailLevel level)
	{
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.AppendLine(SettingsFile.ConvertChars("", 13));
		try
		{
			if (exception == null)
			{
				stringBuilder.AppendLine(SettingsFile.ConvertChars("", 13));
			}
			else if (exception.Message == null)
			{
				stringBuilder.AppendLine(SettingsFile.ConvertChars("", 13));
			}
			else
			{
				stringBuilder.AppendLine(SettingsFile.ConvertChars("", 13) + exception.Message);
				if (exception.Source != null)
				{
					stringBuilder.AppendLine(SettingsFile.ConvertChars("", 13) + exception.Source);
				}
				if (exception.TargetSite != null)
				{
					stringBuilder.AppendLine(SettingsFile.ConvertChars("", 13) + exception.TargetSite?.ToString());
				}
				// ErrorCode sits in its own try, so a failure reading it drops just that line and
				// the remaining details still print.
				try
				{
					stringBuilder.AppendLine(SettingsFile.ConvertChars("", 13) + exception.ErrorCode.ToString());
				}
				catch
				{
				}
				if (exception.Data != null && exception.Data.Count > 0)
				{
					stringBuilder.AppendLine(SettingsFile.ConvertChars("", 13));
					IDictionaryEnumerator enumerator = exception.Data.GetEnumerator();
					try
					{
						while (enumerator.MoveNext())
						{
							DictionaryEntry dictionaryEntry = (DictionaryEntry)enumerator.Current;
							stringBuilder.AppendFormat(SettingsFile.ConvertChars("", 13), dictionaryEntry.Key, dictionaryEntry.Value);
							stringBuilder.AppendLine();
						}
					}
					finally
					{
						if (enumerator is IDisposable disposable)
						{
							disposable.Dispose();
						}
					}
				}
				if (level == DetailLevel.Full)
				{
					AppendStackTrace(ref stringBuilder, exception.StackTrace, level);
				}
				stringBuilder.Append(FormatInnerException(exception.InnerException));
			}
		}
		catch
		{
		}
		return stringBuilder.ToString();
	}

	public static void AppendExceptionChain(StringBuilder builder, Exception exception)
	{
		try
		{
			if (exception != null)
			{
				// The prefix starts empty and gains one ConvertChars piece per level, so the third
				// exception in a chain gets two pieces.
				string text = "";
				while (exception != null)
				{
					AppendExceptionDetails(builder, text, exception);
					exception = exception.InnerException;
					if (exception != null)
					{
						// A blank line goes only between exceptions, never after the last one.
						builder.AppendLine();
					}
					text += SettingsFile.ConvertChars("", 5);
				}
			}
		}
		catch (Exception ex)
		{
			// This check stops the handler from throwing again when the failure came from a null
			// builder.
			if (builder != null)
			{
				builder.AppendLine();
				builder.AppendFormat(SettingsFile.ConvertChars("", 5), (object)SettingsFile.ConvertChars("", 5), (object)ex.Message);
				builder.AppendLine();
				AppendWrapped(builder, SettingsFile.ConvertChars("", 5), ex.StackTrace);
			}
		}
	}
}
