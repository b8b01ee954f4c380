/*
 * Collects entries from the Windows Application and System event logs and writes them into a
 * sectioned report. RunFirst reads both logs through ReadLog, which wraps entries with a handled
 * instance ID in an EventRecordBase subtype and keeps those that pass a four-day age cutoff and a
 * text match. Kept records accumulate in the shared entries list, which RunThird later prints.
 * LogOptions is a separate holder for four logging settings.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Security;

public class EventLogCollector : ReportBase, IPipeline {
	private const string ApplicationLogName = "Application";

	private const string SystemLogName = "System";


	/// <summary>
	/// Filled by ReadLog during RunFirst and read by RunThird, so RunFirst must run first for
	/// anything to be printed.
	/// </summary>
	private ArrayList entries;


	[NonSerialized()]
	internal string tag;
	public EventLogCollector() {
		entries = new System.Collections.ArrayList();
	}


	/// <summary>
	/// Application is read before System, so Application records come first in entries and in the
	/// report.
	/// </summary>
	public override void RunFirst()    {
		Out(TimestampForm.DecodeString("", 13));
		Out(TimestampForm.DecodeString("", 13));
		ReadLog(ApplicationLogName);
		ReadLog(SystemLogName);
	}
	
	
	public override void RunSecond() {
		Initialize();
	}

	protected void Initialize() {
	}

	/// <summary>
	/// An empty or null list yields one line and an early return. Otherwise each non-null record
	/// gets its own section. Any exception is swallowed, so output written before it remains.
	/// </summary>
	public override void RunThird() {
		try
		{
			NewSection();
			Report(TimestampForm.DecodeString("", 1), true);
			if (entries == null || entries.Count == 0)
			{
				Out(BasePrefix + TimestampForm.DecodeString("", 1));
				return;
			}
			foreach (EventRecordBase record in entries)
			{
				if (record != null)
				{
					NewSection();
					Out(record.Describe(BasePrefix));
				}
			}
		}
		catch
		{
		}
	}

	private void ReadLog(string name)
	{
		try
		{
			if (string.IsNullOrEmpty(name))
			{
				return;
			}
			Out(TimestampForm.DecodeString("", 2) + name + TimestampForm.DecodeString("", 2));
			EventLog eventLog = new EventLog(name);
			int num = 0;
			try
			{
				// Reading Count is where denied access surfaces. The message is reported and this
				// log is skipped, while RunFirst still goes on to the other log.
				num = eventLog.Entries.Count;
			}
			catch (SecurityException ex)
			{
				Report(null, TimestampForm.DecodeString("", 2));
				Report(null, BasePrefix + ex.Message);
				Report(BasePrefix + TimestampForm.DecodeString("", 2));
				return;
			}
			Out(BasePrefix + TimestampForm.DecodeString("", 2) + num.ToString(TimestampForm.DecodeString("", 2)));
			// Example: if it is now noon on the 10th, entries generated before noon on the 6th are
			// skipped.
			DateTime dateTime = DateTime.Now.AddDays(-4.0);
			foreach (EventLogEntry entry in eventLog.Entries)
			{
				EventRecordBase record = null;
				// Only these five instance IDs map to a record type. Any other ID leaves record
				// null and is skipped.
				if (entry.InstanceId == 1000L)
				{
					record = new EventLogRecord(entry);
				}
				else if (entry.InstanceId == 1001L)
				{
					record = new EventRecord(entry);
				}
				else if (entry.InstanceId == 1002L)
				{
					record = new ApplicationHangRecord(entry);
				}
				else if (entry.InstanceId == 1026L)
				{
					record = new DotNetRuntimeErrorRecord(entry);
				}
				else if (entry.InstanceId == 26L)
				{
					record = new EventLogEntryRecord(entry);
				}
				if (record == null || !record.IsApplicationEntry())
				{
					continue;
				}
				// A positive result means the cutoff is later than the generation time, so the
				// record is too old.
				if (dateTime.CompareTo(record.GetTimeGenerated()) > 0)
				{
					continue;
				}
				// A record is kept if any one match succeeds, and evaluation stops at the first
				// success.
				if (record.MatchesFields(TimestampForm.DecodeString("", 2), TimestampForm.DecodeString("", 2))
					|| record.MatchesFields(TimestampForm.DecodeString("", 2), TimestampForm.DecodeString("", 2))
					|| record.Matches(TimestampForm.DecodeString("", 2))
					|| record.Matches(TimestampForm.DecodeString("", 2))
					|| record.Matches(TimestampForm.DecodeString("", 2))
					|| record.Matches(TimestampForm.DecodeString("", 2))
					|| record.Matches(TimestampForm.DecodeString("", 2))
					|| record.Matches(TimestampForm.DecodeString("", 2))
					|| record.Matches(TimestampForm.DecodeString("", 2))
					|| record.Matches(TimestampForm.DecodeString("", 2)))
				{
					this.entries.Add(record);
				}
			}
		}
		catch
		{
		}
	}
}


public class LogOptions
{
	public bool Enabled;


	public string Name;


	public string Path;


	public int Level;


	[NonSerialized()]
	internal string Label;

	public LogOptions(bool enabled, string name, string path, int level)
	{
		Enabled = enabled;
		Name = name;
		Path = path;
		Level = level;
	}

	/// <summary>
	/// Defaults mean disabled, empty name and path, and a Level of -1.
	/// </summary>
	public LogOptions()
	{
		Enabled = false;
		Name = "";
		Path = "";
		Level = -1;
	}
}
