/*
 * Turns member-access-related exceptions into multi-line text. Each public method passes its
 * exception to a private worker with DetailLevel.Detailed. The worker starts the text with a blank
 * line, then writes the message, the target site, the stack trace through AppendBlock, and the
 * inner exception through FormatDetails. Every worker catches its own errors and appends their
 * message, so a caller always gets a string back. The field-access worker also writes the
 * exception's Data entries.
 */
using System;
using System.Collections;
using System.Linq;
using System.Reflection.Emit;
using System.Text;

public static partial class ExceptionFormatter
{
	/// <summary>
	/// Always passes Detailed, so the stack-trace branch in the worker runs on every call made
	/// through this method.
	/// </summary>
	public static String FormatInvalidOperation(InvalidOperationException exception, string message)
	{
		return FormatInvalidOperationDetails(exception, message, DetailLevel.Detailed);
	}
	private static String FormatInvalidOperationDetails(InvalidOperationException exception, string message, DetailLevel level)
	{
		// The capacity of 65 is only a starting size, and the builder grows as needed. The leading
		// newline means a null exception still yields two line breaks: this one and the one from
		// the else branch.
		StringBuilder builder = new StringBuilder(65); builder.AppendLine("");
		try
		{
			if (exception != null)
			{
				// A null or empty message still writes a line, so the lines after it always sit in
				// the same positions.
				if (!string.IsNullOrEmpty(exception.Message))
					builder.AppendLine("" + exception.Message);
				else
					builder.AppendLine("");
				// Concatenating a null with "" gives an empty string, so a missing target site
				// becomes a blank line.
				builder.AppendLine("" + (exception.TargetSite == null ? null : exception.TargetSite.ToString()));
				if (level == DetailLevel.Detailed)
					AppendBlock(ref builder, exception.StackTrace, level);
				// The inner exception's text is appended with no separating newline of its own.
				builder.Append(FormatDetails(exception.InnerException));
			}
			else
				builder.AppendLine("");
		}
		catch (Exception ex)
		{
			// Anything that throws while formatting ends up here. The text built so far is kept,
			// and the failure's message is added after it.
			builder.AppendLine("" + ex.Message);
		}
		return builder.ToString();
	}

    public static String FormatMissingMethod(MissingMethodException exception, string message)
    {
        return FormatMissingMethodDetails(exception, message, DetailLevel.Detailed);
    }
    private static String FormatMissingMethodDetails(MissingMethodException exception, string message, DetailLevel level)
	{
		StringBuilder builder = new StringBuilder(65); builder.AppendLine("");
		try
		{
            if (exception != null)
            {
                if (!string.IsNullOrEmpty(exception.Message))
                    builder.AppendLine("" + exception.Message);
                else
                    builder.AppendLine("");
                // This inner try keeps a failure while reading TargetSite from skipping the stack
                // trace and inner exception. A blank line takes its place.
                try
                {
                    builder.AppendLine("" + exception.TargetSite?.ToString());
                }
                catch
                {
                    builder.AppendLine("");
                }
                if (level == DetailLevel.Detailed)
                    AppendBlock(ref builder, exception.StackTrace, level);
                builder.AppendLine("" + exception.StackTrace);
                builder.Append(FormatDetails(exception.InnerException));
            }
            else
                builder.AppendLine("");
        }
		catch (Exception ex)
		{
			builder.AppendLine("" + ex.Message);
		}

        return builder.ToString();
    }
    public static String FormatMissingMember(MissingMemberException exception, string message)
    {
        return FormatMissingMemberDetails(exception, message, DetailLevel.Detailed);
    }
    private static String FormatMissingMemberDetails(MissingMemberException exception, string message, DetailLevel level)
    {
        StringBuilder builder = new StringBuilder(65); builder.AppendLine("");
        try
        {
            if (exception != null)
            {
                if (!string.IsNullOrEmpty(exception.Message))
                    builder.AppendLine("" + exception.Message);
                else
                    builder.AppendLine("");
                try
                {
                    builder.AppendLine("" + exception.TargetSite?.ToString());
                }
                catch
                {
                    builder.AppendLine("");
                }
                if (level == DetailLevel.Detailed)
                    AppendBlock(ref builder, exception.StackTrace, level);
                builder.Append(FormatDetails(exception.InnerException));
            }
            else
                builder.AppendLine("");
        }
        catch (Exception ex)
        {
            builder.AppendLine("" + ex.Message);
        }

        return builder.ToString();
    }

    public static String FormatFieldAccess(FieldAccessException exception, string message)
	{
        return FormatFieldAccessDetails(exception, message, DetailLevel.Detailed);
	}
	private static String FormatFieldAccessDetails(FieldAccessException exception, string message, DetailLevel level)
	{
		StringBuilder builder = new StringBuilder(65); builder.AppendLine("");
		try
		{
			if (exception != null)
			{
				if (!string.IsNullOrEmpty(exception.Message))
					builder.AppendLine("" + exception.Message);
				else
					builder.AppendLine("");
				try
				{
					builder.AppendLine("" + exception.TargetSite?.ToString());
				}
				catch
				{
					builder.AppendLine("");
				}
				// Data is written only when it has entries, so an empty dictionary adds no stray
				// blank line. For example, an entry with key "Field" and value "x" becomes a line
				// reading "Field = x", after one blank separator line.
				if (exception.Data != null && exception.Data.Count > 0)
				{
					builder.AppendLine("");
					foreach (DictionaryEntry entry in exception.Data)
					{
						builder.AppendFormat("{0} = {1}", entry.Key, entry.Value);
						builder.AppendLine();
					}
				}
				if (level == DetailLevel.Detailed)
					AppendBlock(ref builder, exception.StackTrace, level);
				builder.Append(FormatDetails(exception.InnerException));
			}
			else
				builder.AppendLine("");
        }
		catch (Exception ex)
		{
			builder.AppendLine("" + ex.Message);
		}
		return builder.ToString();
	}
	/// <summary>
	/// MissingMethodException, MissingMemberException and FieldAccessException all derive from
	/// MemberAccessException, so they can be passed here too. This path, unlike the field-access
	/// worker, never writes Data entries.
	/// </summary>
	public static String FormatMemberAccess(MemberAccessException exception, string message)
	{
        return FormatMemberAccessDetails(exception, message, DetailLevel.Detailed);
	}
	private static String FormatMemberAccessDetails(MemberAccessException exception, string message, DetailLevel level)
	{
		StringBuilder builder = new StringBuilder(65); builder.AppendLine("");
		try
		{
			if (exception != null)
			{
				if (!string.IsNullOrEmpty(exception.Message))
					builder.AppendLine("" + exception.Message);
				else
					builder.AppendLine("");
				try
				{
					builder.AppendLine("" + exception.TargetSite?.ToString());
				}
				catch
				{
					builder.AppendLine("");
				}
				// Without Detailed, only the message, target site and inner exception would
				// appear.
				if (level == DetailLevel.Detailed)
					AppendBlock(ref builder, exception.StackTrace, level);
				builder.Append(FormatDetails(exception.InnerException));
			}
			else
				builder.AppendLine("");
        }
		catch (Exception ex)
		{
			builder.AppendLine("" + ex.Message);
		}
		return builder.ToString();
	}
}
