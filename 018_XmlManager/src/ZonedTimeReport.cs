using System;
using System.Text;

public class ZonedTimeReport
{
	/// <summary>
	/// Zone id looked up in the target zone by every instance; it is filled once per type by the
	/// static constructor, and if it names no system zone, every instance stays invalid.
	/// </summary>
	private static readonly string TargetZoneId;

    /// <summary>
    /// The window opens 21 hours after midnight and lasts 150 minutes, so it runs from 21:00 to
    /// 23:30 in the target zone.
    /// </summary>
    private const double StartHours = 21;
    private const double DurationMinutes = 150;
    private const string Spacer = "   ";

    private TimeZoneInfo localZone;
    private TimeZoneInfo utcZone;
    private TimeZoneInfo targetZone;

    public DateTime LocalTime { get; private set; }

    public DateTime UniversalTime { get; private set; }

    public DateTime TargetTime { get; private set; }

    public DateTime LocalStart { get; private set; }

    public DateTime LocalEnd { get; private set; }

    public DateTime UtcStart { get; private set; }

    public DateTime UtcEnd { get; private set; }

    public DateTime TargetStart { get; private set; }

    public DateTime TargetEnd { get; private set; }

    public bool IsValid { get; private set; }

    [NonSerialized] internal string Annotation;

    static ZonedTimeReport()
    {
        // Resolved once, before any instance is built, so all reports share one target zone.
        TargetZoneId = SettingsFile.Resolve("", 0);
    }

    /// <summary>
    /// True when the target-zone time falls inside the window, with both ends inclusive, e.g.
    /// exactly 21:00 or 23:30 counts.
    /// </summary>
    public bool IsInRange
    {
        get
        {
            try
            {
                if (!IsValid)
                {
                    return false;
                }

                DateTime now = TargetTime;

                if (now.CompareTo(TargetStart) < 0)
                {
                    return false;
                }

                if (now.CompareTo(TargetEnd) > 0)
                {
                    return false;
                }

                return true;
            }
            catch
            {
                return false;
            }
        }
    }

    public string FormatLocalRange(string title)
    {
        try
        {
            if (!IsValid)
            {
                return null;
            }

            if (title == null)
            {
                // With no title given, the title is resolved from the same input and key as the
                // format string on the next line.
                title = SettingsFile.Resolve("y7RZusumo/XSjLxHkKzWgEPyj6JX" + Spacer + "FcVvIC2KA3jDMFJ4I2x3VhZqISSlmDSwDzq/grXpvWWZ" + Spacer + "pI5D5TD3DUf8BPIXzKgVng==", 2);
            }

            StringBuilder builder = new StringBuilder();
            // The format receives title, start, end and zone name as arguments 0 to 3; the zone
            // name is picked for the start time.
            builder.AppendFormat(SettingsFile.Resolve("y7RZusumo/XSjLxHkKzWgEPyj6JX" + Spacer + "FcVvIC2KA3jDMFJ4I2x3VhZqISSlmDSwDzq/grXpvWWZ" + Spacer + "pI5D5TD3DUf8BPIXzKgVng==", 2), title, LocalStart, LocalEnd, GetZoneName(localZone, LocalStart));
            return builder.ToString();
        }
        catch
        {
            return null;
        }
    }

    public string FormatUtcRange(string title)
    {
        try
        {
            if (!IsValid)
            {
                return null;
            }

            if (title == null)
            {
                title = SettingsFile.Resolve("j/h8nzL1VqDSjLxHkKzWgEPyj6JX" + Spacer + "Fw04MfXtC8xOScayNP09uInuk52v0rYRtlUTs9DHqjT1" + Spacer + "EsVkbRrpkmlh3kQZ6W9gzg==", 4);
            }

            StringBuilder builder = new StringBuilder();
            builder.AppendFormat(SettingsFile.Resolve("j/h8nzL1VqDSjLxHkKzWgEPyj6JX" + Spacer + "Fw04MfXtC8xOScayNP09uInuk52v0rYRtlUTs9DHqjT1" + Spacer + "EsVkbRrpkmlh3kQZ6W9gzg==", 4), title, UtcStart, UtcEnd, GetZoneName(utcZone, UtcStart));
            return builder.ToString();
        }
        catch
        {
            return null;
        }
    }

    public string FormatTargetRange(string title)
    {
        try
        {
            if (!IsValid)
            {
                return null;
            }

            if (title == null)
            {
                title = SettingsFile.Resolve("" + Spacer + "FXgd3hZwmq3SjLxHkKzWgEPyj6JX" + Spacer + "FJdSqHFYQK/S80hdEe3iASYt8tYvjZe03S7zfZFTkIiq" + Spacer + "LLi08RNeW90g8Yng9ZN6swD4d4u/eN7iUt37/kJSk1c=", 0);
            }

            StringBuilder builder = new StringBuilder();
            builder.AppendFormat(SettingsFile.Resolve("" + Spacer + "FXgd3hZwmq3SjLxHkKzWgEPyj6JX" + Spacer + "FJdSqHFYQK/S80hdEe3iASYt8tYvjZe03S7zfZFTkIiq" + Spacer + "LLi08RNeW90g8Yng9ZN6swD4d4u/eN7iUt37/kJSk1c=", 0), title, TargetStart, TargetEnd, GetZoneName(targetZone, TargetStart));
            return builder.ToString();
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// Returns the daylight name when the given time is in daylight saving time in that zone,
    /// otherwise the standard name, and an empty string for a null zone or on any error.
    /// </summary>
    private string GetZoneName(TimeZoneInfo zone, DateTime time)
    {
        try
        {
            if (zone == null)
            {
                return "";
            }

            if (zone.IsDaylightSavingTime(time))
            {
                return zone.DaylightName;
            }

            return zone.StandardName;
        }
        catch
        {
            return "";
        }
    }

    public ZonedTimeReport()
    {
        DateTime now = DateTime.Now;

        Initialize(now);
    }

    public ZonedTimeReport(DateTime time)
    {
        Initialize(time);
    }

    private void Initialize(DateTime time)
    {
        // Set false first so that any failure below leaves the report invalid, even though some
        // properties may already hold values.
        IsValid = false;

        try
        {
            localZone = TimeZoneInfo.Local;
            utcZone = TimeZoneInfo.Utc;
            // Throws when the id is missing or unknown, which the catch turns into an invalid
            // report.
            targetZone = TimeZoneInfo.FindSystemTimeZoneById(TargetZoneId);

            LocalTime = time;
            UniversalTime = LocalTime.ToUniversalTime();
            // The source zone is the local zone, so a time whose Kind is Utc makes this conversion
            // throw and leaves the report invalid.
            TargetTime = TimeZoneInfo.ConvertTime(LocalTime, localZone, targetZone);

            // The window is computed in the target zone, and the UTC and local bounds are
            // converted from it, so all three describe the same instants.
            CalculateRange();

            UtcStart = TimeZoneInfo.ConvertTime(TargetStart, targetZone, utcZone);
            UtcEnd = TimeZoneInfo.ConvertTime(TargetEnd, targetZone, utcZone);
            LocalStart = TimeZoneInfo.ConvertTime(TargetStart, targetZone, localZone);
            LocalEnd = TimeZoneInfo.ConvertTime(TargetEnd, targetZone, localZone);

            IsValid = true;
        }
        catch {}
    }

    /// <summary>
    /// Finds the Sunday on or after the target date and places the window on it; e.g. Wednesday
    /// 10:00 gives days = 4 and a window from Sunday 21:00 to 23:30, while any Sunday keeps its own
    /// date.
    /// </summary>
    private void CalculateRange()
    {
        int days;

        switch (TargetTime.DayOfWeek)
        {
            case DayOfWeek.Sunday:
                days = 0;
                break;

            case DayOfWeek.Monday:
                days = 6;
                break;

            case DayOfWeek.Tuesday:
                days = 5;
                break;

            case DayOfWeek.Wednesday:
                days = 4;
                break;

            case DayOfWeek.Thursday:
                days = 3;
                break;

            case DayOfWeek.Friday:
                days = 2;
                break;

            case DayOfWeek.Saturday:
                days = 1;
                break;

            // DayOfWeek has only seven values, so this branch is not reached; the days > 0 check
            // below also leaves the date unchanged for it.
            default:
                days = -1;
                break;
        }

        DateTime start = TargetTime.Date;

        if (days > 0)
        {
            start = start.AddDays(days);
        }

        TargetStart = start.AddHours(StartHours);
        TargetEnd = TargetStart.AddMinutes(DurationMinutes);
    }

    /// <summary>
    /// Returns an empty string unless the current time is inside the window or when anything fails.
    /// Otherwise it returns the resolved heading, a blank line, the local and UTC ranges, and
    /// another blank line.
    /// </summary>
    public string BuildReport()
    {
        string report = "";

        try
        {
            if (IsInRange)
            {
                string title = SettingsFile.Resolve("" + Spacer + "F7JlLA0TFG9SjLxHkKzWgEPyj6JX" + Spacer + "FfTa1mIu7wWQRX1j+5HAekNNwzIheHCINRCDPVY7KBN0" + Spacer + "jchkx6n9f7BxrwapJ0Y+Vw==", 18);
                StringBuilder builder = new StringBuilder();
                builder.AppendLine(SettingsFile.Resolve("" + Spacer + "F7JlLA0TFG9SjLxHkKzWgEPyj6JX" + Spacer + "FfTa1mIu7wWQRX1j+5HAekNNwzIheHCINRCDPVY7KBN0" + Spacer + "jchkx6n9f7BxrwapJ0Y+Vw==", 18));
                builder.AppendLine();
                // A null result from a formatter appends only a line break.
                builder.AppendLine(FormatLocalRange(title));
                builder.AppendLine(FormatUtcRange(title));
                builder.AppendLine();
                report = builder.ToString();
            }
        }
        catch {}

        return report;
    }
}
