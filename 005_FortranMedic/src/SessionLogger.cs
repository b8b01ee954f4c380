using System;

public class SessionLogger
{
	public delegate void LogHandler(object sender, LogRecord record);

	private const string TimestampFormat = "yyyy.MM.dd HH.mm.ss";

	private const string NoIndent = "";

	private const string Indent = "   ";

	private const string DoubleIndent = "      ";

	public SessionLogger()
	{
		LocalTime = "";
		LocalTimeLocalized = "";
		LocalTimeInvariant = "";
		UtcTimeLocalized = "";
		UtcTimeInvariant = "";
		Sync = null;
		LocalTimeZone = null;
	}

	public string LocalTime
	{
		get { return localTime; }
		private set { localTime = value; }
	}

	public string LocalTimeLocalized
	{
		get { return localTimeLocalized; }
		private set { localTimeLocalized = value; }
	}

	public string LocalTimeInvariant
	{
		get { return localTimeInvariant; }
		private set { localTimeInvariant = value; }
	}

	public string UtcTimeLocalized
	{
		get { return utcTimeLocalized; }
		private set { utcTimeLocalized = value; }
	}

	public string UtcTimeInvariant
	{
		get { return utcTimeInvariant; }
		private set { utcTimeInvariant = value; }
	}

	public DaytimeSync Sync
	{
		get { return sync; }
		private set { sync = value; }
	}

	public System.TimeZone LocalTimeZone
	{
		get { return timeZone; }
		private set { timeZone = value; }
	}

	public void Refresh()
	{
		Sync = new DaytimeSync();
		try
		{
			now = System.DateTime.Now;
			LocalTime = now.ToString();
			LocalTimeLocalized = now.ToString(TimestampForm.DecodeString("", 4), System.Globalization.DateTimeFormatInfo.CurrentInfo);
			LocalTimeInvariant = now.ToString(TimestampForm.DecodeString("", 4), System.Globalization.DateTimeFormatInfo.InvariantInfo);
			utcNow = now.ToUniversalTime();
			UtcTimeLocalized = utcNow.ToString(TimestampForm.DecodeString("", 4), System.Globalization.DateTimeFormatInfo.CurrentInfo);
			UtcTimeInvariant = utcNow.ToString(TimestampForm.DecodeString("", 4), System.Globalization.DateTimeFormatInfo.InvariantInfo);
			LocalTimeZone = System.TimeZone.CurrentTimeZone;
			if (Enabled)
			{
				Sync.Refresh();
			}
		}
		catch (Exception)
		{
			// Ignore errors.
		}
	}

	public void Report(string indent)
	{
		if (indent == null)
		{
			indent = "";
		}

		try
		{
			WriteInfo(indent + TimestampForm.DecodeString("", 14));
			WriteInfo(indent + TimestampForm.DecodeString("", 14) + LocalTime + TimestampForm.DecodeString("", 14));
			WriteInfo(indent + TimestampForm.DecodeString("", 14) + LocalTimeLocalized);
			WriteInfo(indent + TimestampForm.DecodeString("", 14) + UtcTimeLocalized);
			WriteInfo(indent + TimestampForm.DecodeString("", 14));
			WriteInfo(indent + TimestampForm.DecodeString("", 14) + LocalTimeInvariant);
			WriteInfo(indent + TimestampForm.DecodeString("", 14) + UtcTimeInvariant);

			if (Enabled)
			{
				WriteInfo(indent + TimestampForm.DecodeString("", 14));
				if (!string.IsNullOrEmpty(Sync.GetErrorMessage()))
				{
					int result = Reporter.Show(new FormatSource(DaytimeSync.FallbackMessage, DaytimeSync.DefaultTitle));
					WriteException(result, indent + TimestampForm.DecodeString("", 14) + Sync.GetErrorMessage());
				}
				else
				{
					WriteTrace(indent + TimestampForm.DecodeString("", 14) + Sync.GetServerTimeText());
					WriteInfo(indent + TimestampForm.DecodeString("", 14) + Sync.GetLocalTimeText());
				}
			}

			WriteBlank();
			WriteInfo(indent + TimestampForm.DecodeString("", 14));
			WriteInfo(indent + TimestampForm.DecodeString("", 14) + LocalTimeZone.StandardName);
			WriteInfo(indent + TimestampForm.DecodeString("", 14) + LocalTimeZone.DaylightName);
			TimeSpan offset = LocalTimeZone.GetUtcOffset(System.DateTime.Now);
			string offsetText = offset.ToString();
			if (!offsetText.StartsWith(TimestampForm.DecodeString("", 14)) && !offsetText.StartsWith(TimestampForm.DecodeString("", 14)))
			{
				offsetText = TimestampForm.DecodeString("", 14) + offsetText;
			}
			WriteInfo(indent + TimestampForm.DecodeString("", 14) + offsetText);
		}
		catch (Exception)
		{
			// Ignore errors.
		}
	}

	public static void AddLogged(LogHandler handler)
	{
		do
		{
			LogHandler oldValue = logged;
			LogHandler newValue = (LogHandler)System.Delegate.Combine(oldValue, handler);
			LogHandler foundValue = System.Threading.Interlocked.CompareExchange(ref logged, newValue, oldValue);
			if (System.Delegate.ReferenceEquals(foundValue, oldValue))
				break;
		} while (true);
	}

	public static void RemoveLogged(LogHandler handler)
	{
		do
		{
			LogHandler oldValue = logged;
			LogHandler newValue = (LogHandler)System.Delegate.Remove(oldValue, handler);
			LogHandler foundValue = System.Threading.Interlocked.CompareExchange(ref logged, newValue, oldValue);
			if (System.Delegate.ReferenceEquals(foundValue, oldValue))
				break;
		} while (true);
	}

	protected void OnLogged(LogRecord record)
	{
		try
		{
			LogHandler listener = logged;
			if (listener != null && record != null)
			{
				listener(this, record);
			}
		}
		catch (Exception)
		{
			// Ignore errors.
		}
	}

	protected void Write(LogRecord record)
	{
		OnLogged(record);
	}

	protected void WriteBlank()
	{
		Write(new LogRecord(ErrorCategory.Value0, TimestampForm.DecodeString("", 12)));
	}

	protected void WriteWithFlag(string message, bool flag)
	{
		Write(new LogRecord(ErrorCategory.Value0, message, flag));
	}

	protected void WriteObject(object source, string message)
	{
		Write(new LogRecord(source, ErrorCategory.Value0, message));
	}

	protected void WriteInfo(string message)
	{
		Write(new LogRecord(ErrorCategory.Value0, message));
	}

	protected void WriteDebug(string message)
	{
	}

	protected void WriteException(object source, string message)
	{
		Write(new LogRecord(source, ErrorCategory.Value7, message));
	}

	protected void WriteError(string message)
	{
		Write(new LogRecord(ErrorCategory.Value6, message));
	}

	protected void WriteTrace(string message)
	{
		Write(new LogRecord(ErrorCategory.Value3, message));
	}

	private DateTime now;

	private DateTime utcNow;

	private string localTime;

	private string localTimeLocalized;

	private string localTimeInvariant;

	private string utcTimeLocalized;

	private string utcTimeInvariant;

	private DaytimeSync sync;

	private System.TimeZone timeZone;

	private static LogHandler logged;

	public bool Enabled = true;
}
