using System;
using System.Runtime.CompilerServices;
using System.Text;

public class ZoneTimeReporter
{
	static ZoneTimeReporter()
	{
		TargetZoneId = "Eastern Standard Time";
	}

	public ZoneTimeReporter()
	{
		DateTime dateTime = DateTime.Now;
		this.Initialize(dateTime);
	}

	public ZoneTimeReporter(DateTime time)
	{
		this.Initialize(time);
	}

	public DateTime LocalTime
	{
		get { return this.localTime; }
		private set { this.localTime = value; }
	}

	public DateTime UniversalTime
	{
		get { return this.universalTime; }
		private set { this.universalTime = value; }
	}

	public DateTime TargetTime
	{
		get { return this.targetTime; }
		private set { this.targetTime = value; }
	}

	public DateTime LocalWindowStart
	{
		get { return this.localWindowStart; }
		private set { this.localWindowStart = value; }
	}

	public DateTime LocalWindowEnd
	{
		get { return this.localWindowEnd; }
		private set { this.localWindowEnd = value; }
	}

	public DateTime UtcWindowStart
	{
		get { return this.utcWindowStart; }
		private set { this.utcWindowStart = value; }
	}

	public DateTime UtcWindowEnd
	{
		get { return this.utcWindowEnd; }
		private set { this.utcWindowEnd = value; }
	}

	public DateTime WindowStart
	{
		get { return this.windowStart; }
		private set { this.windowStart = value; }
	}

	public DateTime WindowEnd
	{
		get { return this.windowEnd; }
		private set { this.windowEnd = value; }
	}

	public bool IsInitialized
	{
		get { return this.initialized; }
		private set { this.initialized = value; }
	}

	public bool IsInDaylightPeriod
	{
		get
		{
			try
			{
				if (this.IsInitialized && this.TargetTime.CompareTo(this.WindowStart) >= 0 && this.TargetTime.CompareTo(this.WindowEnd) <= 0)
				{
					return true;
				}
			}
			catch
			{
			}
			return false;
		}
	}

	private void Initialize(DateTime time)
	{
		this.IsInitialized = false;
		try
		{
			this.localZone = TimeZoneInfo.Local;
			this.utcZone = TimeZoneInfo.Utc;
			this.targetZone = TimeZoneInfo.FindSystemTimeZoneById(ZoneTimeReporter.TargetZoneId);
			this.LocalTime = time;
			this.UniversalTime = this.LocalTime.ToUniversalTime();
			this.TargetTime = TimeZoneInfo.ConvertTime(this.LocalTime, this.localZone, this.targetZone);
			this.CalculateWindow();
			this.UtcWindowStart = TimeZoneInfo.ConvertTime(this.WindowStart, this.targetZone, this.utcZone);
			this.UtcWindowEnd = TimeZoneInfo.ConvertTime(this.WindowEnd, this.targetZone, this.utcZone);
			this.LocalWindowStart = TimeZoneInfo.ConvertTime(this.WindowStart, this.targetZone, this.localZone);
			this.LocalWindowEnd = TimeZoneInfo.ConvertTime(this.WindowEnd, this.targetZone, this.localZone);
			this.IsInitialized = true;
		}
		catch
		{
		}
	}

	private void CalculateWindow()
	{
		int num = 0;
		switch (this.TargetTime.DayOfWeek)
		{
		case DayOfWeek.Sunday:
			num = 0;
			break;
		case DayOfWeek.Monday:
			num = 6;
			break;
		case DayOfWeek.Tuesday:
			num = 5;
			break;
		case DayOfWeek.Wednesday:
			num = 4;
			break;
		case DayOfWeek.Thursday:
			num = 3;
			break;
		case DayOfWeek.Friday:
			num = 2;
			break;
		case DayOfWeek.Saturday:
			num = 1;
			break;
		}
		DateTime date = this.TargetTime.Date;
		if (num > 0)
		{
			date = date.AddDays(num);
		}
		this.WindowStart = date.AddHours(StartHour);
		this.WindowEnd = this.WindowStart.AddMinutes(DurationMinutes);
	}

	public string BuildReport()
	{
		string text = "";
		try
		{
			if (this.IsInDaylightPeriod)
			{
				string label = TimestampForm.DecodeString("\uE44C\uE7C3\uED7C\uE336\uE54F\uED6F\uE34C\uE742\uED25\uE727\uEA6F\uE945\uE765\uE953\uE968\uE846\uE749\uE800\uE800\uE80A\uE813\uE813\uE81E\uE815\uE81C\uE82B\uE806\uE90A", 17);
				StringBuilder stringBuilder = new StringBuilder();
				stringBuilder.AppendLine(TimestampForm.DecodeString("\uE44C\uE7C3\uED7C\uE336\uE54F\uED6F\uE34C\uE742\uED25\uE727\uEA6F\uE945\uE765\uE953\uE968\uE846\uE749\uE800\uE800\uE80A\uE813\uE813\uE81E\uE815\uE81C\uE82B\uE806\uE90A", 17));
				stringBuilder.AppendLine();
				stringBuilder.AppendLine(this.FormatLocalTime(label));
				stringBuilder.AppendLine(this.FormatUtcTime(label));
				stringBuilder.AppendLine();
				text = stringBuilder.ToString();
			}
		}
		catch
		{
		}
		return text;
	}

	public string FormatTargetTime(string label)
	{
		string result = null;
		try
		{
			if (this.IsInitialized)
			{
				if (label == null)
				{
					label = TimestampForm.DecodeString("\uE6C8\uE955\uE6B9\uE97F\uE6A7\uEA15\uE944\uE9CE\uED48\uEF37", 6);
				}
				StringBuilder stringBuilder = new StringBuilder();
				stringBuilder.AppendFormat(TimestampForm.DecodeString("\uE709\uEA7F\uE6EB\uEC23\uE733\uE945\uE69A\uE90A\uEC99\uEA42", 6), new object[]
				{
					label,
					this.WindowStart,
					this.WindowEnd,
					this.GetZoneName(this.targetZone, this.WindowStart)
				});
				result = stringBuilder.ToString();
			}
		}
		catch
		{
			result = null;
		}
		return result;
	}

	public string FormatUtcTime(string label)
	{
		string result = null;
		try
		{
			if (this.IsInitialized)
			{
				if (label == null)
				{
					label = TimestampForm.DecodeString("\uE6C8\uE955\uE6B9\uE97F\uE6A7\uEA15\uE944\uE9D0", 5);
				}
				StringBuilder stringBuilder = new StringBuilder();
				stringBuilder.AppendFormat(TimestampForm.DecodeString("\uE6C8\uE955\uEDEA\uEC89\uE908\uE8B4\uEA1A\uEC64\uEDE0\uE95E", 5), new object[]
				{
					label,
					this.UtcWindowStart,
					this.UtcWindowEnd,
					this.GetZoneName(this.utcZone, this.UtcWindowStart)
				});
				result = stringBuilder.ToString();
			}
		}
		catch
		{
			result = null;
		}
		return result;
	}

	public string FormatLocalTime(string label)
	{
		string result = null;
		try
		{
			if (this.IsInitialized)
			{
				if (label == null)
				{
					label = TimestampForm.DecodeString("\uE727\uE99E\uED6F\uE945\uE96D\uEA10\uEC23\uE942\uEC7C\uEC9F", 16);
				}
				StringBuilder stringBuilder = new StringBuilder();
				stringBuilder.AppendFormat(TimestampForm.DecodeString("\u0731\uED70\uE9E5\uEB67\uE91C\uEA1A\uEC40\uED5B\uEB85", 16), new object[]
				{
					label,
					this.LocalWindowStart,
					this.LocalWindowEnd,
					this.GetZoneName(this.localZone, this.LocalWindowStart)
				});
				result = stringBuilder.ToString();
			}
		}
		catch
		{
			result = null;
		}
		return result;
	}

	private string GetZoneName(TimeZoneInfo zone, DateTime time)
	{
		string result = "";
		try
		{
			result = (zone != null) ? (zone.IsDaylightSavingTime(time) ? zone.DaylightName : zone.StandardName) : "";
		}
		catch
		{
			result = "";
		}
		return result;
	}

	private static readonly string TargetZoneId;

	private const double StartHour = 21.0;

	private const double DurationMinutes = 150.0;

	private const string Indent = "   ";

	private TimeZoneInfo localZone;

	private TimeZoneInfo utcZone;

	private TimeZoneInfo targetZone;

	private DateTime localTime;

	private DateTime universalTime;

	private DateTime targetTime;

	private DateTime localWindowStart;

	private DateTime localWindowEnd;

	private DateTime utcWindowStart;

	private DateTime utcWindowEnd;

	private DateTime windowStart;

	private DateTime windowEnd;

	private bool initialized;

	[NonSerialized]
	internal string cachedReport;
}
