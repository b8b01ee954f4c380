using System;
using System.Diagnostics;
using System.Text;

public class ApplicationHangRecord : EventRecordBase
{
	private string message;

	[NonSerialized]
	internal string lastMessage;

	public new string GetTimeGenerated()
	{
		return message;
	}

	private void SetMessage(string A_0)
	{
		message = A_0;
	}

	public ApplicationHangRecord()
	{
		Initialize();
	}

	public ApplicationHangRecord(EventLogEntry A_0)
	{
		Initialize();
		if (A_0 != null)
		{
			Populate(A_0);
		}
	}

	private void Initialize()
	{
		base.SetSource("");
		SetMessage("");
	}

	protected override void Populate(EventLogEntry A_0)
	{
		if (A_0 == null)
		{
			return;
		}
		SetRecordNumber(A_0.InstanceId);
		if (StringArrayUtils.IsEmptyArray(A_0.ReplacementStrings))
		{
			base.SetSource("");
		}
		else
		{
			base.SetSource(A_0.ReplacementStrings[0]);
		}
		if (string.IsNullOrEmpty(A_0.Message))
		{
			SetMessage("");
		}
		else
		{
			SetMessage(A_0.Message);
		}
		try
		{
			SetTimeGenerated(A_0.TimeGenerated);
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

	public override bool Matches(string A_0)
	{
		try
		{
			if (string.IsNullOrEmpty(A_0))
			{
				return false;
			}
			if (!string.IsNullOrEmpty(base.GetSource()) && base.GetSource().IndexOf(A_0, StringComparison.InvariantCultureIgnoreCase) >= 0)
			{
				return true;
			}
			if (!string.IsNullOrEmpty(GetTimeGenerated()) && GetTimeGenerated().IndexOf(A_0, StringComparison.InvariantCultureIgnoreCase) >= 0)
			{
				return true;
			}
		}
		catch
		{
		}
		return false;
	}

	public override bool MatchesFields(string A_0, string A_1)
	{
		try
		{
			if (string.IsNullOrEmpty(A_0) || string.IsNullOrEmpty(A_1))
			{
				return false;
			}
			if (!string.IsNullOrEmpty(base.GetSource())
				&& base.GetSource().IndexOf(A_0, StringComparison.InvariantCultureIgnoreCase) >= 0
				&& base.GetSource().IndexOf(A_1, StringComparison.InvariantCultureIgnoreCase) >= 0)
			{
				return true;
			}
			if (string.IsNullOrEmpty(GetTimeGenerated()))
			{
				return false;
			}
			if (GetTimeGenerated().IndexOf(A_0, StringComparison.InvariantCultureIgnoreCase) >= 0
				&& GetTimeGenerated().IndexOf(A_1, StringComparison.InvariantCultureIgnoreCase) >= 0)
			{
				return true;
			}
		}
		catch
		{
		}
		return false;
	}

	public override string Describe(string A_0)
	{
		StringBuilder stringBuilder = new StringBuilder();
		if (A_0 == null)
		{
			A_0 = "";
		}
		try
		{
			string arg = TimestampForm.DecodeString("\\WoÈ8E®ª×¾\bÞN\f.F", 19);
			string arg2 = A_0;
			DateTime dateTime = base.GetTimeGenerated();
			stringBuilder.AppendFormat(arg, arg2, dateTime.ToString(TimestampForm.DecodeString("\\WoÈ8E®ª×¾\bÞN\f.F", 19)));
			stringBuilder.AppendLine();
			stringBuilder.AppendFormat(TimestampForm.DecodeString("\\WnØ9NºÄÆ³¤Ì\a\b", 19), A_0, base.GetSource());
			stringBuilder.AppendLine();
			string text2 = GetTimeGenerated();
			if (!string.IsNullOrEmpty(text2))
			{
				string[] array = text2.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
				if (!StringArrayUtils.IsEmptyArray(array))
				{
					stringBuilder.AppendFormat(TimestampForm.DecodeString("\\WoÈ8E®", 19), A_0);
					stringBuilder.AppendLine();
					string text = A_0 + TimestampForm.DecodeString("\f", 19);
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
		return stringBuilder.ToString();
	}
}
