using System;

/// <summary>Kind of a log line: Value0 text, Value3 debug, Value6 warning, Value7 error; Install/Remove come from the uninstall checks.</summary>
public enum ErrorCategory
{
	Value0,
	Value3 = 3,
	Value6 = 6,
	Value7 = 7,
	Install,
	Remove
}

/// <summary>Marks a record that starts a new session (the log view is cleared).</summary>
public enum CompressionLevel
{
	Value0,
	Value1
}

/// <summary>Handler that receives the log records of the checks.</summary>
public delegate void HostAdapter(object sender, LogRecord record);

/// <summary>One line of the diagnostic log, optionally linked to a fix action registered with Reporter.</summary>
public class LogRecord
{
	public object Source;
	public ErrorCategory Category;
	public string Text;
	public bool Emphasis;
	public bool StartsSession;

	public LogRecord(ErrorCategory category, string text) : this(null, category, text) { }

	public LogRecord(ErrorCategory category, string text, bool emphasis) : this(null, category, text) { Emphasis = emphasis; }

	public LogRecord(object source, ErrorCategory category, string text)
	{
		Source = source;
		Category = category;
		Text = text ?? "";
	}

	public LogRecord(CompressionLevel level) : this(null, ErrorCategory.Value0, "") { StartsSession = level == CompressionLevel.Value1; }

	/// <summary>The id of the linked action, or -1.</summary>
	public int ActionId
	{
		get { return Source is int ? (int)Source : -1; }
	}

	public override string ToString()
	{
		string prefix = Category == ErrorCategory.Value7 ? "ERROR: " : Category == ErrorCategory.Value6 ? "WARNING: " : "";
		return ActionId >= 0 ? prefix + Text + " [" + ActionId + "]" : prefix + Text;
	}
}
