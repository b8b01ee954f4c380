using System;
using System.Diagnostics;
using System.Text;

public class EventLogEntryRecord : EventRecordBase
{
	private static string sourceStartMarker;

	private static string sourceEndMarker;

	private string applicationData;

	[NonSerialized]
	internal string Tag;

	public new string GetTimeGenerated()
	{
		return applicationData;
	}

	private void SetApplicationData(string value)
	{
		applicationData = value;
	}

	public EventLogEntryRecord()
	{
		Initialize();
	}

	public EventLogEntryRecord(EventLogEntry _Entry)
		: this()
	{
		if (_Entry != null)
		{
			Populate(_Entry);
		}
	}

	private void Initialize()
	{
		SetSource("");
		SetApplicationData("");
	}

	protected override void Populate(EventLogEntry _Entry)
	{
		if (_Entry == null)
		{
			return;
		}
		SetRecordNumber(_Entry.InstanceId);
		SetSource(ExtractBetween(_Entry.Message, sourceStartMarker, sourceEndMarker));
		SetApplicationData(ExtractBetween(_Entry.Message, sourceEndMarker, null));
		try
		{
			SetTimeGenerated(_Entry.TimeGenerated);
		}
		catch
		{
		}
	}

	public override bool IsApplicationEntry()
	{
		int key = 11;
		if (string.IsNullOrEmpty(GetSource()))
		{
			return false;
		}
		try
		{
			return GetSource().EndsWith(TimestampForm.DecodeString("", key), StringComparison.InvariantCultureIgnoreCase);
		}
		catch
		{
			return true;
		}
	}

	public override bool Matches(string _ProcessName)
	{
		try
		{
			if (string.IsNullOrEmpty(_ProcessName))
			{
				return false;
			}
			if (!string.IsNullOrEmpty(GetSource()) && GetSource().IndexOf(_ProcessName, StringComparison.InvariantCultureIgnoreCase) >= 0)
			{
				return true;
			}
			if (!string.IsNullOrEmpty(GetTimeGenerated()) && GetTimeGenerated().IndexOf(_ProcessName, StringComparison.InvariantCultureIgnoreCase) >= 0)
			{
				return true;
			}
		}
		catch
		{
		}
		return false;
	}

	public override bool MatchesFields(string _ProcessName, string _Message)
	{
		try
		{
			if (string.IsNullOrEmpty(_ProcessName) || string.IsNullOrEmpty(_Message))
			{
				return false;
			}
			if (!string.IsNullOrEmpty(GetSource()) && GetSource().IndexOf(_ProcessName, StringComparison.InvariantCultureIgnoreCase) >= 0 && GetSource().IndexOf(_Message, StringComparison.InvariantCultureIgnoreCase) >= 0)
			{
				return true;
			}
			if (!string.IsNullOrEmpty(GetTimeGenerated()) && GetTimeGenerated().IndexOf(_ProcessName, StringComparison.InvariantCultureIgnoreCase) >= 0 && GetTimeGenerated().IndexOf(_Message, StringComparison.InvariantCultureIgnoreCase) >= 0)
			{
				return true;
			}
		}
		catch
		{
		}
		return false;
	}

	public override string Describe(string _Prefix)
	{
		int key = 3;
		StringBuilder stringBuilder = new StringBuilder();
		if (_Prefix == null)
		{
			_Prefix = "";
		}
		try
		{
			DateTime dateTime = base.GetTimeGenerated();
			stringBuilder.AppendFormat(TimestampForm.DecodeString("" + "" + "" + "" + "" + "" + "" + "", key), _Prefix, dateTime.ToString(TimestampForm.DecodeString("" + "" + "et" + "tA" + "t" + "s", key)));
			stringBuilder.AppendLine();
			stringBuilder.AppendFormat(TimestampForm.DecodeString("" + "" + "tT" + "yp" + "ts" + "s", key), _Prefix, GetSource());
			stringBuilder.AppendLine();
			stringBuilder.AppendFormat(TimestampForm.DecodeString("" + "" + "t" + "eAs" + "s", key), _Prefix, GetTimeGenerated());
			stringBuilder.AppendLine();
		}
		catch
		{
		}
		return stringBuilder.ToString();
	}

	static EventLogEntryRecord()
	{
		int key = 6;
		sourceStartMarker = TimestampForm.DecodeString("" + "'," + ".les", key);
		sourceEndMarker = TimestampForm.DecodeString("" + "',s" + "" + "Tes", key);
	}
}
