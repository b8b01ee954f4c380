/*
 * Builds multi-line text reports for exceptions: the type-initialization and COM formatters each
 * write a heading, the message, source and target site, a type-specific field, any Data entries,
 * an optional stack trace and the formatted inner exception. A separate walker appends every
 * exception in an inner chain with growing indentation. All labels and format strings come from
 * TimestampForm.DecodeString, with one fixed second argument per method. Rendering of parts is
 * handed to AppendBlock, FormatDetails, AppendExceptionDetails and AppendWrappedLines.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Text;

public static partial class ExceptionFormatter
{
	/// <summary>
	/// A null exception or a null Message yields only the heading plus one line; otherwise each
	/// field is appended only when non-null, and anything thrown while formatting is dropped, so
	/// the text built so far is returned.
	/// </summary>
	public static string FormatTypeInitializationException(TypeInitializationException exception, string caption, DetailLevel level)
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
					builder.AppendLine(TimestampForm.DecodeString("", 3) + exception.TargetSite.ToString());
				}
				if (exception.TypeName != null)
				{
					builder.AppendLine(TimestampForm.DecodeString("", 3) + exception.TypeName);
				}
				if (exception.Data != null && exception.Data.Count > 0)
				{
					builder.AppendLine(TimestampForm.DecodeString("", 3));
					IDictionaryEnumerator enumerator = exception.Data.GetEnumerator();
					try
					{
						while (enumerator.MoveNext())
						{
							DictionaryEntry entry = (DictionaryEntry)enumerator.Current;
							// Each Data entry is formatted with its key and value as the two
							// arguments, one entry per line.
							builder.AppendFormat(TimestampForm.DecodeString("", 3), entry.Key, entry.Value);
							builder.AppendLine();
						}
					}
					finally
					{
						// The non-generic enumerator is not typed as IDisposable, so disposal is
						// decided at runtime.
						IDisposable disposable = enumerator as IDisposable;
						if (disposable != null)
						{
							disposable.Dispose();
						}
					}
				}
				if (level == DetailLevel.Detailed)
				{
					// The stack trace is included only at the Detailed level.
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

	/// <summary>
	/// Always formats at the Detailed level, so the stack trace is included.
	/// </summary>
	public static string FormatComException(COMException exception, string caption)
	{
		return FormatComExceptionDetails(exception, caption, DetailLevel.Detailed);
	}

	public static string FormatComExceptionDetails(COMException exception, string caption, DetailLevel level)
	{
		StringBuilder builder = new StringBuilder();
		builder.AppendLine(TimestampForm.DecodeString("", 16));
		try
		{
			if (exception == null)
			{
				builder.AppendLine(TimestampForm.DecodeString("", 16));
			}
			else if (exception.Message == null)
			{
				builder.AppendLine(TimestampForm.DecodeString("", 16));
			}
			else
			{
				builder.AppendLine(TimestampForm.DecodeString("", 16) + exception.Message);
				if (exception.Source != null)
				{
					builder.AppendLine(TimestampForm.DecodeString("", 16) + exception.Source);
				}
				if (exception.TargetSite != null)
				{
					builder.AppendLine(TimestampForm.DecodeString("", 16) + exception.TargetSite.ToString());
				}
				// ErrorCode is read in its own try, so a failure here skips only this line and the
				// Data, stack trace and inner exception are still written.
				try
				{
					builder.AppendLine(TimestampForm.DecodeString("", 16) + exception.ErrorCode.ToString());
				}
				catch
				{
				}
				if (exception.Data != null && exception.Data.Count > 0)
				{
					builder.AppendLine(TimestampForm.DecodeString("", 16));
					IDictionaryEnumerator enumerator = exception.Data.GetEnumerator();
					try
					{
						while (enumerator.MoveNext())
						{
							DictionaryEntry entry = (DictionaryEntry)enumerator.Current;
							builder.AppendFormat(TimestampForm.DecodeString("", 16), entry.Key, entry.Value);
							builder.AppendLine();
						}
					}
					finally
					{
						IDisposable disposable = enumerator as IDisposable;
						if (disposable != null)
						{
							disposable.Dispose();
						}
					}
				}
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

	/// <summary>
	/// Walks the InnerException links outermost first, with a blank line between levels; each level
	/// is indented by one more decoded unit than the one before, so three nested exceptions get
	/// indents of zero, one and two units.
	/// </summary>
	public static void AppendExceptionChain(StringBuilder builder, Exception exception)
	{
		string indent;
		try
		{
			indent = "";
			while (exception != null)
			{
				AppendExceptionDetails(builder, indent, exception);
				exception = exception.InnerException;
				if (exception != null)
				{
					builder.AppendLine();
				}
				indent += TimestampForm.DecodeString("", 11);
			}
		}
		catch (Exception error)
		{
			// On failure, the error's message and wrapped stack trace are appended after whatever
			// was already written.
			if (builder != null)
			{
				builder.AppendLine();
				builder.AppendFormat(TimestampForm.DecodeString("", 11), TimestampForm.DecodeString("", 11), error.Message);
				builder.AppendLine();
				AppendWrappedLines(builder, TimestampForm.DecodeString("", 11), error.StackTrace);
			}
		}
	}
}
