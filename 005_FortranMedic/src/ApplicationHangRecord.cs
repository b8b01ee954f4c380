/*
 * Wraps one Windows event log entry as a record. The entry constructor runs Initialize first and
 * then Populate. Populate copies the InstanceId, the first replacement string as source, the
 * message text and the generation time. Matches and MatchesFields search the source and message
 * text without regard to case. Describe turns the label, time, source and message lines into
 * multi-line text. Exceptions are caught, so these methods give false or partial text instead of
 * throwing.
 */
using System;
using System.Diagnostics;
using System.Text;

public class ApplicationHangRecord : EventRecordBase
{
	private string message;

	[NonSerialized]
	internal string lastMessage;

	/// <summary>
	/// Hides the base method and returns the stored message text, not a time. Code calling through
	/// the base type gets the base version, which Describe reaches via base.GetTimeGenerated.
	/// </summary>
	public new string GetTimeGenerated()
	{
		return message;
	}

	private void SetMessage(string value)
	{
		message = value;
	}

	public ApplicationHangRecord()
	{
		Initialize();
	}

	public ApplicationHangRecord(EventLogEntry entry)
	{
		Initialize();
		if (entry != null)
		{
			Populate(entry);
		}
	}

	/// <summary>
	/// Sets empty strings first, so the null checks in the later string searches start from a known
	/// value.
	/// </summary>
	private void Initialize()
	{
		base.SetSource("");
		SetMessage("");
	}

	protected override void Populate(EventLogEntry entry)
	{
		if (entry == null)
		{
			return;
		}
		SetRecordNumber(entry.InstanceId);
		// The source is the first replacement string. With none, it stays empty and
		// IsApplicationEntry returns false.
		if (StringArrayUtils.IsEmptyArray(entry.ReplacementStrings))
		{
			base.SetSource("");
		}
		else
		{
			base.SetSource(entry.ReplacementStrings[0]);
		}
		if (string.IsNullOrEmpty(entry.Message))
		{
			SetMessage("");
		}
		else
		{
			SetMessage(entry.Message);
		}
		// If setting the time fails, the error is ignored and the fields already copied are kept.
		try
		{
			SetTimeGenerated(entry.TimeGenerated);
		}
		catch
		{
		}
	}

	public override bool IsApplicationEntry()
	{
		if (string.IsNullOrEmpty(base.GetSource()))
		{
			return false;
		}
		return true;
	}

	public override bool Matches(string text)
	{
		try
		{
			if (string.IsNullOrEmpty(text))
			{
				return false;
			}
			if (!string.IsNullOrEmpty(base.GetSource()) && base.GetSource().IndexOf(text, StringComparison.InvariantCultureIgnoreCase) >= 0)
			{
				return true;
			}
			// Falls back to the message text. For example, "hang" matches a message "Application
			// Hang" because case is ignored.
			if (!string.IsNullOrEmpty(GetTimeGenerated()) && GetTimeGenerated().IndexOf(text, StringComparison.InvariantCultureIgnoreCase) >= 0)
			{
				return true;
			}
		}
		catch
		{
		}
		return false;
	}

	public override bool MatchesFields(string first, string second)
	{
		try
		{
			if (string.IsNullOrEmpty(first) || string.IsNullOrEmpty(second))
			{
				return false;
			}
			// Both terms must occur in the same field. If first is only in the source and second
			// only in the message, the result is false.
			if (!string.IsNullOrEmpty(base.GetSource())
				&& base.GetSource().IndexOf(first, StringComparison.InvariantCultureIgnoreCase) >= 0
				&& base.GetSource().IndexOf(second, StringComparison.InvariantCultureIgnoreCase) >= 0)
			{
				return true;
			}
			if (string.IsNullOrEmpty(GetTimeGenerated()))
			{
				return false;
			}
			if (GetTimeGenerated().IndexOf(first, StringComparison.InvariantCultureIgnoreCase) >= 0
				&& GetTimeGenerated().IndexOf(second, StringComparison.InvariantCultureIgnoreCase) >= 0)
			{
				return true;
			}
		}
		catch
		{
		}
		return false;
	}

	public override string Describe(string label)
	{
		StringBuilder stringBuilder = new StringBuilder();
		if (label == null)
		{
			label = "";
		}
		try
		{
			string arg = TimestampForm.DecodeString("\\WoÈ8E®ª×¾\bÞN\f.F", 19);
			string arg2 = label;
			DateTime dateTime = base.GetTimeGenerated();
			stringBuilder.AppendFormat(arg, arg2, dateTime.ToString(TimestampForm.DecodeString("\\WoÈ8E®ª×¾\bÞN\f.F", 19)));
			stringBuilder.AppendLine();
			stringBuilder.AppendFormat(TimestampForm.DecodeString("\\WnØ9NºÄÆ³¤Ì\a\b", 19), label, base.GetSource());
			stringBuilder.AppendLine();
			string text2 = GetTimeGenerated();
			if (!string.IsNullOrEmpty(text2))
			{
				// Splitting on CR and LF with empty entries removed gives one output line per
				// non-blank message line.
				string[] array = text2.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
				if (!StringArrayUtils.IsEmptyArray(array))
				{
					stringBuilder.AppendFormat(TimestampForm.DecodeString("\\WoÈ8E®", 19), label);
					stringBuilder.AppendLine();
					string text = label + TimestampForm.DecodeString("\f", 19);
					string[] array2 = array;
					for (int num = 0; num < array2.Length; num++)
					{
						string value = array2[num];
						if (!string.IsNullOrEmpty(value))
						{
							stringBuilder.AppendFormat(TimestampForm.DecodeString("", 19), text, value);
							stringBuilder.AppendLine();
						}
					}
				}
			}
		}
		catch
		{
		}
		// If an exception occurs, whatever text was built before it is returned.
		return stringBuilder.ToString();
	}
}
