/*
 * Builds multi-line text reports for four exception types: MessageSecurityException,
 * SecurityNegotiationException, SecurityTokenValidationException and ProtocolException. Each type
 * has a detailed formatter that takes a DetailLevel, plus a wrapper that calls it with
 * DetailLevel.Full. Every formatter writes lines in the same order: a heading, then the message or
 * a fallback line, the target site, the Data entries, the stack trace (only at Full, through
 * AppendStackTrace) and the text from FormatInnerException. All label and format text comes from
 * SettingsFile.ConvertChars. Anything thrown while the report is being built is caught, and the
 * report is then returned with that error's message added.
 */
using System;
using System.Collections;
using System.IdentityModel.Tokens;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Security;
using System.Text;

public static partial class ExceptionFormatter
{
	/// <summary>
	/// Writes the report for a MessageSecurityException, and the other three detailed formatters
	/// copy its steps. The context argument is never read here, so reports with different contexts
	/// come out the same.
	/// </summary>
	public static string FormatMessageSecurityExceptionDetailed(MessageSecurityException exception, string context, DetailLevel level)
	{
		StringBuilder stringBuilder = new StringBuilder();
		// The heading is written before the try block, so it appears even when a later step
		// throws.
		stringBuilder.AppendLine(SettingsFile.ConvertChars("鞙頯閧쳍葮走〲ᵴ磶芸㹺肼㾾㔀⛂㓄牆p笈鹊駌衎㲐㔒⹔ᑖ籘蹚觜⛞䓠牢怤起妦灨㚪馬蠮茰㟲㽴伶獸舺誼碾磀紂敄欆䅈◊䩌㡎騐虒埔㻖䷘肚肜⛞恠湢娤㎦攨䬪鑬㋮醰", 1));
		try
		{
			// A null exception produces the heading and one line, and nothing else is read from
			// it, so none of the member accesses below can meet a null reference.
			if (exception == null)
			{
				stringBuilder.AppendLine(SettingsFile.ConvertChars("얛頽閧搈頼赫", 1));
			}
			else
			{
				// An empty message gets a fixed fallback line instead of a label followed by
				// nothing.
				if (!string.IsNullOrEmpty(exception.Message))
				{
					stringBuilder.AppendLine(SettingsFile.ConvertChars("얛頽聿以葐赐〞崒磀芆浲肢㿰贲∴倶摸◲坺猘㛂瘄怆䗈賊癌朎", 1) + exception.Message);
				}
				else
				{
					stringBuilder.AppendLine(SettingsFile.ConvertChars("얛頽聿以葐赐〞崒磀৆佤㧦靚肨舊◌䩎䓐㛒艔蘖鞘鳚剜牞䓠䗢鏤䭦䧨٪楬祮樰", 1));
				}
				MethodBase targetSite = exception.TargetSite;
				// TargetSite can be null, for example on an exception that was created but never
				// thrown. The line is still written, and appending a null string adds no text, so
				// only the label appears.
				string text2 = ((targetSite != null) ? targetSite.ToString() : null);
				stringBuilder.AppendLine(SettingsFile.ConvertChars("얛頽閧搈葮走〲崴磶芸忺肼㾾贀∂倄敆◈坊猌◎㔐㗒⟔⹖籘輚㋜⛞䀠", 1) + text2);
				// The Data block and its header line appear only when there is at least one entry,
				// so an empty dictionary adds nothing to the report.
				if (exception.Data != null && exception.Data.Count > 0)
				{
					stringBuilder.AppendLine(SettingsFile.ConvertChars("", 1));
					foreach (DictionaryEntry dictionaryEntry in exception.Data)
					{
						// The format string gets the key as argument 0 and the value as argument
						// 1. AppendFormat adds no line break, so the AppendLine after it ends each
						// entry.
						stringBuilder.AppendFormat(SettingsFile.ConvertChars("얛頽聿以㸐郒谔赪⹶崘䨚ᵜ斞", 1), dictionaryEntry.Key, dictionaryEntry.Value);
						stringBuilder.AppendLine();
					}
				}
				// At any level other than Full the stack trace is left out, and the inner
				// exception text is still added below.
				if (level == DetailLevel.Full)
				{
					// The builder is passed by ref, so AppendStackTrace can write into it or
					// replace it. The ToString at the end reads whatever instance it leaves
					// behind.
					AppendStackTrace(ref stringBuilder, exception.StackTrace, level);
				}
				// This runs at every detail level, so inner exceptions are reported even when the
				// stack trace is left out.
				stringBuilder.Append(FormatInnerException(exception.InnerException));
			}
		}
		catch (Exception ex)
		{
			// A failure while formatting does not reach the caller. The text written up to that
			// point is kept and the failure's message is added after it.
			stringBuilder.AppendLine(SettingsFile.ConvertChars("얛頽閧搈膌赮〳崴਺芞忺耰スο伨㠤◄ⷄ攨䫪", 1) + ex.Message);
		}
		return stringBuilder.ToString();
	}

	/// <summary>
	/// This wrapper always asks for the full report, with the stack trace included.
	/// </summary>
	public static string BuildMessageSecurityReport(MessageSecurityException exception, string context)
	{
		return FormatMessageSecurityExceptionDetailed(exception, context, DetailLevel.Full);
	}

	/// <summary>
	/// Follows the same steps as the MessageSecurityException formatter, for a
	/// SecurityNegotiationException.
	/// </summary>
	public static string FormatSecurityNegotiationExceptionDetailed(SecurityNegotiationException exception, string context, DetailLevel level)
	{
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.AppendLine(SettingsFile.ConvertChars("", 1));
		try
		{
			if (exception == null)
			{
				stringBuilder.AppendLine(SettingsFile.ConvertChars("", 1));
			}
			else
			{
				if (!string.IsNullOrEmpty(exception.Message))
				{
					stringBuilder.AppendLine(SettingsFile.ConvertChars("", 1) + exception.Message);
				}
				else
				{
					stringBuilder.AppendLine(SettingsFile.ConvertChars("", 1));
				}
				MethodBase targetSite = exception.TargetSite;
				string text2 = ((targetSite != null) ? targetSite.ToString() : null);
				stringBuilder.AppendLine(SettingsFile.ConvertChars("", 1) + text2);
				if (exception.Data != null && exception.Data.Count > 0)
				{
					stringBuilder.AppendLine(SettingsFile.ConvertChars("", 1));
					foreach (DictionaryEntry dictionaryEntry in exception.Data)
					{
						stringBuilder.AppendFormat(SettingsFile.ConvertChars("", 1), dictionaryEntry.Key, dictionaryEntry.Value);
						stringBuilder.AppendLine();
					}
				}
				if (level == DetailLevel.Full)
				{
					AppendStackTrace(ref stringBuilder, exception.StackTrace, level);
				}
				stringBuilder.Append(FormatInnerException(exception.InnerException));
			}
		}
		catch (Exception ex)
		{
			stringBuilder.AppendLine(SettingsFile.ConvertChars("", 1) + ex.Message);
		}
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Always returns the full-level report, stack trace included.
	/// </summary>
	public static string FormatSecurityNegotiationException(SecurityNegotiationException exception, string context)
	{
		return FormatSecurityNegotiationExceptionDetailed(exception, context, DetailLevel.Full);
	}

	/// <summary>
	/// Follows the same steps as the MessageSecurityException formatter, for a
	/// SecurityTokenValidationException.
	/// </summary>
	public static string FormatSecurityTokenValidationExceptionDetailed(SecurityTokenValidationException exception, string context, DetailLevel level)
	{
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.AppendLine(SettingsFile.ConvertChars("", 1));
		try
		{
			if (exception == null)
			{
				stringBuilder.AppendLine(SettingsFile.ConvertChars("", 1));
			}
			else
			{
				if (!string.IsNullOrEmpty(exception.Message))
				{
					stringBuilder.AppendLine(SettingsFile.ConvertChars("", 1) + exception.Message);
				}
				else
				{
					stringBuilder.AppendLine(SettingsFile.ConvertChars("", 1));
				}
				MethodBase targetSite = exception.TargetSite;
				string text2 = ((targetSite != null) ? targetSite.ToString() : null);
				stringBuilder.AppendLine(SettingsFile.ConvertChars("", 1) + text2);
				if (exception.Data != null && exception.Data.Count > 0)
				{
					stringBuilder.AppendLine(SettingsFile.ConvertChars("", 1));
					foreach (DictionaryEntry dictionaryEntry in exception.Data)
					{
						stringBuilder.AppendFormat(SettingsFile.ConvertChars("", 1), dictionaryEntry.Key, dictionaryEntry.Value);
						stringBuilder.AppendLine();
					}
				}
				if (level == DetailLevel.Full)
				{
					AppendStackTrace(ref stringBuilder, exception.StackTrace, level);
				}
				stringBuilder.Append(FormatInnerException(exception.InnerException));
			}
		}
		catch (Exception ex)
		{
			stringBuilder.AppendLine(SettingsFile.ConvertChars("", 1) + ex.Message);
		}
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Always returns the full-level report, stack trace included.
	/// </summary>
	public static string FormatSecurityTokenValidationException(SecurityTokenValidationException exception, string context)
	{
		return FormatSecurityTokenValidationExceptionDetailed(exception, context, DetailLevel.Full);
	}

	/// <summary>
	/// Follows the same steps as the other formatters, for a ProtocolException. Unlike them, it
	/// passes 12 instead of 1 as the second argument of every ConvertChars call.
	/// </summary>
	public static string FormatProtocolExceptionDetailed(ProtocolException exception, string context, DetailLevel level)
	{
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.AppendLine(SettingsFile.ConvertChars("", 12));
		try
		{
			if (exception == null)
			{
				stringBuilder.AppendLine(SettingsFile.ConvertChars("", 12));
			}
			else
			{
				if (!string.IsNullOrEmpty(exception.Message))
				{
					stringBuilder.AppendLine(SettingsFile.ConvertChars("", 12) + exception.Message);
				}
				else
				{
					stringBuilder.AppendLine(SettingsFile.ConvertChars("", 12));
				}
				MethodBase targetSite = exception.TargetSite;
				string text2 = ((targetSite != null) ? targetSite.ToString() : null);
				stringBuilder.AppendLine(SettingsFile.ConvertChars("", 12) + text2);
				if (exception.Data != null && exception.Data.Count > 0)
				{
					stringBuilder.AppendLine(SettingsFile.ConvertChars("", 12));
					foreach (DictionaryEntry dictionaryEntry in exception.Data)
					{
						stringBuilder.AppendFormat(SettingsFile.ConvertChars("", 12), dictionaryEntry.Key, dictionaryEntry.Value);
						stringBuilder.AppendLine();
					}
				}
				if (level == DetailLevel.Full)
				{
					AppendStackTrace(ref stringBuilder, exception.StackTrace, level);
				}
				stringBuilder.Append(FormatInnerException(exception.InnerException));
			}
		}
		catch (Exception ex)
		{
			stringBuilder.AppendLine(SettingsFile.ConvertChars("", 12) + ex.Message);
		}
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Always returns the full-level report, stack trace included.
	/// </summary>
	public static string FormatProtocolException(ProtocolException exception, string context)
	{
		return FormatProtocolExceptionDetailed(exception, context, DetailLevel.Full);
	}
}
