/*
 * Builds a record from an EventLogEntry by cutting pieces out of the entry's message text between
 * fixed marker strings and storing them in string properties. Both constructors run Initialize
 * first, so each field starts as an empty string rather than null, and the entry constructor then
 * calls Populate only for a non-null entry. Matches and MatchesFields search Source and Message
 * without regard to case. Describe writes the fields as indented lines and then splits the
 * GetTimeGenerated text into lines that are written one level deeper.
 */
using System;
using System.Diagnostics;
using System.Text;

[Serializable]
public class DotNetRuntimeErrorRecord : EventRecordBase
{
	public string Message
	{
		get
		{
			return this.message;
		}
		private set
		{
			this.message = value;
		}
	}

	/// <summary>
	/// The new keyword hides a base member of the same name. This string is cut from the message
	/// text and is separate from the value passed to SetRecordNumber.
	/// </summary>
	public new string GetRecordNumber
	{
		get
		{
			return this.recordNumber;
		}
		private set
		{
			this.recordNumber = value;
		}
	}

	/// <summary>
	/// This also hides a base member. It holds the section that ExtractSection returns, which is
	/// separate from base.GetTimeGenerated(), the value Describe formats on its first line.
	/// </summary>
	public new string GetTimeGenerated
	{
		get
		{
			return this.timeGenerated;
		}
		private set
		{
			this.timeGenerated = value;
		}
	}

	public DotNetRuntimeErrorRecord()
	{
		this.Initialize();
	}

	public DotNetRuntimeErrorRecord(EventLogEntry entry)
	{
		this.Initialize();
		if (entry != null)
		{
			this.Populate(entry);
		}
	}

	private void Initialize()
	{
		base.SetSource("");
		this.Message = "";
		this.GetRecordNumber = "";
		this.GetTimeGenerated = "";
	}

	/// <summary>
	/// Source, Message and GetRecordNumber are each cut from entry.Message between markers.
	/// SetTimeGenerated sits in its own try, so if it throws, the fields already filled are kept.
	/// </summary>
	protected override void Populate(EventLogEntry entry)
	{
		if (entry != null)
		{
			this.SetRecordNumber(entry.InstanceId);
			base.SetSource(EventRecordBase.ExtractBetween(entry.Message, DotNetRuntimeErrorRecord.sourceStartMarker, DotNetRuntimeErrorRecord.sourceEndMarker));
			this.Message = EventRecordBase.ExtractBetween(entry.Message, DotNetRuntimeErrorRecord.messageStartMarker, DotNetRuntimeErrorRecord.sectionMarker);
			this.GetRecordNumber = EventRecordBase.ExtractBetween(entry.Message, DotNetRuntimeErrorRecord.sectionMarker, DotNetRuntimeErrorRecord.sectionMarker);
			this.GetTimeGenerated = EventRecordBase.ExtractSection(entry.Message, DotNetRuntimeErrorRecord.sectionMarker, DotNetRuntimeErrorRecord.sectionMarker, null);
			try
			{
				this.SetTimeGenerated(entry.TimeGenerated);
			}
			catch
			{
			}
		}
	}

	/// <summary>
	/// An empty source gives false. Otherwise the result is true only when the source ends with a
	/// fixed suffix, ignoring case, and any exception in the check also gives true.
	/// </summary>
	public override bool IsApplicationEntry()
	{
		if (string.IsNullOrEmpty(base.GetSource()))
		{
			return false;
		}
		try
		{
			if (base.GetSource().EndsWith(TimestampForm.DecodeString("월향저Ⱥᔾ◀얂丄", 8), StringComparison.InvariantCultureIgnoreCase))
			{
				return true;
			}
			return false;
		}
		catch
		{
			return true;
		}
	}

	/// <summary>
	/// Empty text gives false. For example, "err" matches a Message of "Error", and any exception
	/// gives false.
	/// </summary>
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
			if (!string.IsNullOrEmpty(this.Message) && this.Message.IndexOf(text, StringComparison.InvariantCultureIgnoreCase) >= 0)
			{
				return true;
			}
		}
		catch
		{
		}
		return false;
	}

	/// <summary>
	/// Both strings must occur in the same field. With first in Source and second only in Message,
	/// the result is false.
	/// </summary>
	public override bool MatchesFields(string first, string second)
	{
		try
		{
			if (string.IsNullOrEmpty(first) || string.IsNullOrEmpty(second))
			{
				return false;
			}
			if (!string.IsNullOrEmpty(base.GetSource()) && base.GetSource().IndexOf(first, StringComparison.InvariantCultureIgnoreCase) >= 0 && base.GetSource().IndexOf(second, StringComparison.InvariantCultureIgnoreCase) >= 0)
			{
				return true;
			}
			if (!string.IsNullOrEmpty(this.Message) && this.Message.IndexOf(first, StringComparison.InvariantCultureIgnoreCase) >= 0 && this.Message.IndexOf(second, StringComparison.InvariantCultureIgnoreCase) >= 0)
			{
				return true;
			}
		}
		catch
		{
		}
		return false;
	}

	public override string Describe(string indent)
	{
		StringBuilder stringBuilder = new StringBuilder();
		// A null indent becomes empty so the format calls never receive null.
		if (indent == null)
		{
			indent = "";
		}
		// The catch returns whatever lines were appended before a failure.
		try
		{
			stringBuilder.AppendFormat(TimestampForm.DecodeString("秘樁򠜮疆⼈妊⤌澎Ꜣᷔ瀎Ẃ똎唌쾮ꊂ", 4), indent, base.GetTimeGenerated().ToString(TimestampForm.DecodeString("Ⱂᩴ◆瀎Ẃ똎唌쾮ꊂ", 4)));
			stringBuilder.AppendLine();
			stringBuilder.AppendFormat(TimestampForm.DecodeString("昚寔韪局搬囸", 4), indent, base.GetSource());
			stringBuilder.AppendLine();
			stringBuilder.AppendFormat(TimestampForm.DecodeString("昚寔韪局搬囸", 4), indent, this.Message);
			stringBuilder.AppendLine();
			stringBuilder.AppendFormat(TimestampForm.DecodeString("昚寔韪局搬囸", 4), indent, this.GetRecordNumber);
			stringBuilder.AppendLine();
			string details = this.GetTimeGenerated;
			if (details != null)
			{
				// Empty entries are dropped, so "a\r\n\r\nb" gives two lines, a and b.
				string[] lines = details.Split(new char[]
				{
					'\r',
					'\n'
				}, StringSplitOptions.RemoveEmptyEntries);
				if (!StringArrayUtils.IsEmptyArray(lines))
				{
					stringBuilder.AppendFormat(TimestampForm.DecodeString("旗囶囬", 4), indent);
					stringBuilder.AppendLine();
					// Each detail line is indented by the caller's indent plus a fixed suffix.
					string childIndent = indent + TimestampForm.DecodeString("㍆", 4);
					foreach (string line in lines)
					{
						stringBuilder.AppendFormat(TimestampForm.DecodeString("昚寔挘匾昚妲儬囸", 4), childIndent, line);
						stringBuilder.AppendLine();
					}
				}
			}
		}
		catch
		{
		}
		return stringBuilder.ToString();
	}

	[NonSerialized]
	internal string lastValue;

	/// <summary>
	/// The markers are static, computed once and shared by every instance that Populate parses.
	/// </summary>
	private static string sourceStartMarker = TimestampForm.DecodeString("", 12);

	private static string sourceEndMarker = TimestampForm.DecodeString("", 12);

	private static string messageStartMarker = TimestampForm.DecodeString("", 12);

	private static string sectionMarker = TimestampForm.DecodeString("", 12);

	private string message;

	private string recordNumber;

	private string timeGenerated;
}
