using System;
using System.Diagnostics;

public abstract class EventRecordBase
{
	protected const string TimeFormat = "yyyy.MM.dd HH.mm.ss";

	protected const string ExecutableExtension = ".exe";

	private long recordNumber;

	private DateTime timeGenerated;

	private string source;

	[NonSerialized]
	internal string Label;

	protected abstract void Populate(EventLogEntry _Entry);

	public abstract bool IsApplicationEntry();

	public abstract bool Matches(string _ProcessName);

	public abstract bool MatchesFields(string _ProcessName, string _Message);

	public abstract string Describe(string _Prefix);

	public long GetRecordNumber()
	{
		return recordNumber;
	}

	protected void SetRecordNumber(long value)
	{
		recordNumber = value;
	}

	public DateTime GetTimeGenerated()
	{
		return timeGenerated;
	}

	protected void SetTimeGenerated(DateTime value)
	{
		timeGenerated = value;
	}

	public string GetSource()
	{
		return source;
	}

	protected void SetSource(string value)
	{
		source = value;
	}

	protected static string ExtractBetween(string _Data, string _StartTag, string _StopTag)
	{
		int key = 10;
		try
		{
			if (string.IsNullOrEmpty(_Data) || string.IsNullOrEmpty(_StartTag))
			{
				return "";
			}
			int startIndex = _Data.IndexOf(_StartTag);
			if (startIndex <= 0)
			{
				return "";
			}
			startIndex += _StartTag.Length;
			int stopIndex;
			if (!string.IsNullOrEmpty(_StopTag))
			{
				stopIndex = _Data.IndexOf(_StopTag, startIndex);
			}
			else
			{
				stopIndex = _Data.Length - 1;
			}
			if (stopIndex <= 0)
			{
				return "";
			}
			string text = _Data.Substring(startIndex, stopIndex - startIndex);
			if (string.IsNullOrEmpty(text))
			{
				return "";
			}
			text = text.Replace(TimestampForm.DecodeString("" + "&" + "" + "Q" + "u" + "o" + "" + "t" + "" + "" + "" + "" + ";", key), "");
			text = text.Replace(TimestampForm.DecodeString("" + "'" + " \'", key), "");
			text = text.Replace(TimestampForm.DecodeString("" + "'" + " >", key), "");
			text = text.Trim();
			if (string.Compare(text, TimestampForm.DecodeString("" + "" + "s", key)) == 0)
			{
				return "";
			}
			return text;
		}
		catch
		{
		}
		return "";
	}

	protected static string ExtractSection(string _Data, string _StartTag, string _MidTag, string _StopTag)
	{
		int key = 12;
		try
		{
			if (string.IsNullOrEmpty(_Data) || string.IsNullOrEmpty(_StartTag) || string.IsNullOrEmpty(_MidTag) || string.IsNullOrEmpty(_StopTag))
			{
				return "";
			}
			int startIndex = _Data.IndexOf(_StartTag);
			if (startIndex <= 0)
			{
				return "";
			}
			startIndex += _StartTag.Length;
			int midIndex = _Data.IndexOf(_MidTag, startIndex);
			if (midIndex <= 0)
			{
				return "";
			}
			midIndex += _MidTag.Length;
			int stopIndex;
			if (!string.IsNullOrEmpty(_StopTag))
			{
				stopIndex = _Data.IndexOf(_StopTag, midIndex);
			}
			else
			{
				stopIndex = _Data.Length - 1;
			}
			if (stopIndex <= 0)
			{
				return "";
			}
			string text = _Data.Substring(midIndex, stopIndex - midIndex);
			if (string.IsNullOrEmpty(text))
			{
				return "";
			}
			text = text.Replace(TimestampForm.DecodeString("" + "&" + "" + "Q" + "u" + "o" + "" + "t" + "" + "" + "" + "" + ";", key), "");
			text = text.Replace(TimestampForm.DecodeString("" + "' " + "'", key), "");
			text = text.Replace(TimestampForm.DecodeString("" + "' " + ">", key), "");
			text = text.Trim();
			if (string.Compare(text, TimestampForm.DecodeString("" + "" + "s", key)) == 0)
			{
				return "";
			}
			return text;
		}
		catch
		{
		}
		return "";
	}
}
