/*
 * Wraps a System.Diagnostics.EventLogEntry as a record whose text fields are cut out of the
 * entry's Message between pairs of marker strings. The static constructor fills those markers
 * once, from TimestampForm.DecodeString, before any instance parses. Either constructor resets
 * every field to empty, and when given a non-null entry it then calls Populate, which also copies
 * InstanceId and TimeGenerated into the base class. Matches and MatchesFields search the base
 * source and Source, and Describe renders the fields as indented lines.
 */
using System;
using System.Text;

public class EventRecord : EventRecordBase
{
    /// <summary>
    /// Start and end markers, one pair per extracted field. They are shared by all instances and
    /// assigned only in the static constructor.
    /// </summary>
    private static string baseSourceStart;
    private static string baseSourceEnd;
    private static string sourceStart;
    private static string sourceEnd;
    private static string categoryStart;
    private static string categoryEnd;
    private static string machineNameStart;
    private static string machineNameEnd;
    private static string timeGeneratedStart;
    private static string timeGeneratedEnd;
    private string source;
    private string category;
    private string machineName;
    private string recordNumberText;
    private string timeGeneratedText;
    /// <summary>
    /// Neither constructor sets this field, and nothing in this class reads or writes it.
    /// </summary>
    [NonSerialized]
    internal string CachedValue;

    public string Source { get { return this.source; } private set { this.source = value; } }
    public string Category { get { return this.category; } private set { this.category = value; } }
    public string MachineName { get { return this.machineName; } private set { this.machineName = value; } }
    /// <summary>
    /// Hides the base member and returns the record number as text read from the message. It is
    /// filled only when Category equals the decoded marker; otherwise it keeps the empty value from
    /// Reset.
    /// </summary>
    public new string GetRecordNumber() { return this.recordNumberText; }
    private void SetRecordNumberText(string value) { this.recordNumberText = value; }
    /// <summary>
    /// Time text read from the message. Populate fills it in both branches, but with different
    /// markers in each.
    /// </summary>
    public new string GetTimeGenerated() { return this.timeGeneratedText; }
    private void SetTimeGeneratedText(string value) { this.timeGeneratedText = value; }

    public EventRecord()
    {
        this.Reset();
    }

    public EventRecord(System.Diagnostics.EventLogEntry entry)
    {
        // Reset runs first, so a null entry still leaves every text field empty rather than null.
        this.Reset();
        if (entry != null)
        {
            this.Populate(entry);
        }
    }

    /// <summary>
    /// Gives every text field an empty value, so a record built without an entry describes and
    /// matches as blank.
    /// </summary>
    private void Reset()
    {
        base.SetSource("");
        this.Source = "";
        this.Category = "";
        this.MachineName = "";
        this.SetRecordNumberText("");
        this.SetTimeGeneratedText("");
    }

    protected override void Populate(System.Diagnostics.EventLogEntry entry)
    {
        if (entry == null)
        {
            return;
        }

        // InstanceId goes to the inherited record number; the text form read from the message is
        // kept separately.
        this.SetRecordNumber(entry.InstanceId);
        base.SetSource(EventRecordBase.ExtractBetween(entry.Message, baseSourceStart, baseSourceEnd));
        this.Source = EventRecordBase.ExtractBetween(entry.Message, sourceStart, sourceEnd);
        this.Category = EventRecordBase.ExtractBetween(entry.Message, categoryStart, categoryEnd);
        this.MachineName = EventRecordBase.ExtractBetween(entry.Message, machineNameStart, machineNameEnd);

        // A machine name equal to this decoded value, ignoring case, counts as absent and is
        // blanked, so Describe skips its line.
        if (string.Compare(this.MachineName, TimestampForm.DecodeString("", 17), true) == 0)
        {
            this.MachineName = "";
        }

        // Category decides which markers delimit the time text. Any other category reads it with
        // the shared time markers. A matching category reads both the record number and the time
        // with markers decoded at this point.
        if (string.Compare(this.Category, TimestampForm.DecodeString("", 17), true) != 0)
        {
            this.SetTimeGeneratedText(EventRecordBase.ExtractBetween(entry.Message, timeGeneratedStart, timeGeneratedEnd));
        }
        else
        {
            this.SetRecordNumberText(EventRecordBase.ExtractBetween(entry.Message, TimestampForm.DecodeString("", 17), TimestampForm.DecodeString("", 17)));
            this.SetTimeGeneratedText(EventRecordBase.ExtractBetween(entry.Message, TimestampForm.DecodeString("", 17), TimestampForm.DecodeString("", 17)));
        }

        // A failure while reading or storing TimeGenerated is ignored, so the fields already
        // parsed are kept.
        try
        {
            this.SetTimeGenerated(entry.TimeGenerated);
        }
        catch
        {
        }
    }

    static EventRecord()
    {
        baseSourceStart = TimestampForm.DecodeString("", 19);
        baseSourceEnd = TimestampForm.DecodeString("", 19);
        sourceStart = TimestampForm.DecodeString("", 19);
        sourceEnd = TimestampForm.DecodeString("", 19);
        categoryStart = TimestampForm.DecodeString("", 19);
        categoryEnd = TimestampForm.DecodeString("", 19);
        machineNameStart = TimestampForm.DecodeString("", 19);
        machineNameEnd = TimestampForm.DecodeString("", 19);
        timeGeneratedStart = TimestampForm.DecodeString("", 19);
        timeGeneratedEnd = TimestampForm.DecodeString("", 19);
    }

    /// <summary>
    /// Returns false when the base source is empty. Otherwise it returns true if the base source
    /// ends, ignoring case, with the decoded suffix. An exception during the check yields true.
    /// </summary>
    public override bool IsApplicationEntry()
    {
        if (string.IsNullOrEmpty(base.GetSource()))
        {
            return false;
        }

        try
        {
            return base.GetSource().EndsWith(TimestampForm.DecodeString("", 1), StringComparison.InvariantCultureIgnoreCase);
        }
        catch
        {
            return true;
        }
    }

    /// <summary>
    /// Case-insensitive substring search over the base source first, then Source. An empty query or
    /// any exception gives false.
    /// </summary>
    public override bool Matches(string text)
    {
        try
        {
            if (string.IsNullOrEmpty(text))
            {
                return false;
            }

            if (!string.IsNullOrEmpty(base.GetSource()) &&
                base.GetSource().IndexOf(text, StringComparison.InvariantCultureIgnoreCase) >= 0)
            {
                return true;
            }

            if (!string.IsNullOrEmpty(this.Source) &&
                this.Source.IndexOf(text, StringComparison.InvariantCultureIgnoreCase) >= 0)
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
    /// Both terms must occur in the same field. For example, first found only in the base source
    /// and second only in Source returns false.
    /// </summary>
    public override bool MatchesFields(string first, string second)
    {
        try
        {
            if (string.IsNullOrEmpty(first) || string.IsNullOrEmpty(second))
            {
                return false;
            }

            if (!string.IsNullOrEmpty(base.GetSource()) &&
                base.GetSource().IndexOf(first, StringComparison.InvariantCultureIgnoreCase) >= 0 &&
                base.GetSource().IndexOf(second, StringComparison.InvariantCultureIgnoreCase) >= 0)
            {
                return true;
            }

            if (!string.IsNullOrEmpty(this.Source) &&
                this.Source.IndexOf(first, StringComparison.InvariantCultureIgnoreCase) >= 0 &&
                this.Source.IndexOf(second, StringComparison.InvariantCultureIgnoreCase) >= 0)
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
    /// A null indent becomes empty. Each line applies a decoded format to the indent and one value.
    /// The time, both sources and the category always get a line. The other three get one only when
    /// non-empty, and the time text is also skipped when it starts with a decoded prefix. An
    /// exception ends the output at the last completed line.
    /// </summary>
    public override string Describe(string indent)
    {
        StringBuilder stringBuilder = new StringBuilder();
        if (indent == null)
        {
            indent = "";
        }

        try
        {
            stringBuilder.AppendFormat(TimestampForm.DecodeString("", 16), indent, base.GetTimeGenerated().ToString(TimestampForm.DecodeString("", 16)));
            stringBuilder.AppendLine();
            stringBuilder.AppendFormat(TimestampForm.DecodeString("", 16), indent, base.GetSource());
            stringBuilder.AppendLine();
            stringBuilder.AppendFormat(TimestampForm.DecodeString("", 16), indent, this.Source);
            stringBuilder.AppendLine();
            stringBuilder.AppendFormat(TimestampForm.DecodeString("", 16), indent, this.Category);
            stringBuilder.AppendLine();

            if (!string.IsNullOrEmpty(this.GetRecordNumber()))
            {
                stringBuilder.AppendFormat(TimestampForm.DecodeString("", 16), indent, this.GetRecordNumber());
                stringBuilder.AppendLine();
            }

            if (!string.IsNullOrEmpty(this.MachineName))
            {
                stringBuilder.AppendFormat(TimestampForm.DecodeString("", 16), indent, this.MachineName);
                stringBuilder.AppendLine();
            }

            if (!string.IsNullOrEmpty(this.GetTimeGenerated()) &&
                !this.GetTimeGenerated().StartsWith(TimestampForm.DecodeString("", 16)))
            {
                stringBuilder.AppendFormat(TimestampForm.DecodeString("", 16), indent, this.GetTimeGenerated());
                stringBuilder.AppendLine();
            }
        }
        catch
        {
        }

        return stringBuilder.ToString();
    }
}
