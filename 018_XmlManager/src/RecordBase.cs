/*
 * Defines an abstract record of twenty-five abstract properties plus static helpers that create,
 * copy, compare, report on and validate such records. Defaults and copies are built as
 * SessionOptions, while records loaded from strings or XML are built as CryptoUtil, so both types
 * derive from this one. Validate calls ClassifyState before its own URL, title and summary checks,
 * and each check returns an ErrorCode2 at the first failure, with Code0 returned when none fails.
 * Report and validation text comes from SettingsFile.ConvertChars with a fixed key per method.
 */
using System;
using System.Text;
using System.Xml;

public abstract class RecordBase
{
    private const string CdataEnd = "]]>";
    /// <summary>
    /// Validate rejects a title longer than this with Code25015; a title of exactly 300 characters
    /// passes.
    /// </summary>
    public const int MaxTitleLength = 300;
    /// <summary>
    /// Validate rejects a summary longer than this with Code25016; 512 characters still pass.
    /// </summary>
    public const int MaxSummaryLength = 512;

    /// <summary>
    /// BuildReport writes this on its second line when it is not null or empty; Clone does not copy
    /// it.
    /// </summary>
    protected string notes;

    [NonSerialized]
    internal string pendingText;

    public RecordBase()
    {
    }

    public abstract bool Enabled { get; set; }

    public abstract string Title { get; set; }

    public abstract string Summary { get; set; }

    public abstract FeatureFlag Kind { get; set; }

    public abstract string Author { get; set; }

    public abstract string Category { get; set; }

    public abstract string Publisher { get; set; }

    public abstract string Tags { get; set; }

    public abstract int Priority { get; set; }

    public abstract bool IsPublished { get; set; }

    public abstract TimeSpan StartTime { get; set; }

    public abstract TimeSpan EndTime { get; set; }

    public abstract TimeSpan Duration { get; set; }

    public abstract TimeSpan Offset { get; set; }

    public abstract bool IsLocked { get; set; }

    public abstract string Code { get; set; }

    public abstract string Label { get; set; }

    public abstract string Name { get; set; }

    public abstract string Url { get; set; }

    public abstract string Identifier { get; set; }

    public abstract string Owner { get; set; }

    public abstract string Reference { get; set; }

    public abstract string Version { get; set; }

    public abstract bool IsReadOnly { get; set; }

    public abstract bool IsHidden { get; set; }

    /// <summary>
    /// Read-only alias of Identifier, so it always follows whatever value the subclass stores
    /// there.
    /// </summary>
    public string Key
    {
        get { return Identifier; }
    }

    /// <summary>
    /// Sets the same Availability on two static settings, NetworkDefaults.Phase and then
    /// CryptoUtil.Backend.
    /// </summary>
    public static void Install(Availability availability)
    {
        NetworkDefaults.Phase = availability;
        CryptoUtil.Backend = availability;
    }

    public static RecordBase CreateDefault()
    {
        return new SessionOptions();
    }

    /// <summary>
    /// Both strings are passed in order to LoadFile on a new CryptoUtil; there is no try here, so
    /// any exception from LoadFile reaches the caller.
    /// </summary>
    public static RecordBase LoadFromStrings(string first, string second)
    {
        var instance = new CryptoUtil();
        instance.LoadFile(first, second);
        return instance;
    }

    /// <summary>
    /// As with LoadFromStrings, loading is delegated to the new CryptoUtil and any exception
    /// propagates.
    /// </summary>
    public static RecordBase LoadFromXml(XmlDocument document, string path)
    {
        var instance = new CryptoUtil();
        instance.LoadFromXml(document, path);
        return instance;
    }

    /// <summary>
    /// Copies each abstract property into a new SessionOptions whatever the source's concrete type;
    /// a null source yields a default SessionOptions rather than null. Key needs no copy because it
    /// reads Identifier.
    /// </summary>
    public static RecordBase Clone(RecordBase source)
    {
        RecordBase copy;
        if (source != null)
        {
            copy = new SessionOptions
            {
                Enabled = source.Enabled,
                Title = source.Title,
                Summary = source.Summary,
                Kind = source.Kind,
                Author = source.Author,
                Category = source.Category,
                Publisher = source.Publisher,
                Tags = source.Tags,
                Priority = source.Priority,
                IsPublished = source.IsPublished,
                StartTime = source.StartTime,
                EndTime = source.EndTime,
                Duration = source.Duration,
                Offset = source.Offset,
                IsLocked = source.IsLocked,
                Code = source.Code,
                Label = source.Label,
                Name = source.Name,
                Url = source.Url,
                Identifier = source.Identifier,
                Owner = source.Owner,
                Reference = source.Reference,
                Version = source.Version,
                IsReadOnly = source.IsReadOnly,
                IsHidden = source.IsHidden
            };
        }
        else
        {
            copy = new SessionOptions();
        }
        return copy;
    }

    /// <summary>
    /// Does nothing here; it is virtual so a subclass can override it.
    /// </summary>
    public virtual void Reset(string value)
    {
    }

    public static void Trace(string message)
    {
    }

    /// <summary>
    /// Builds a multi-line report: a heading line, a notes line, one line for each non-empty
    /// Author, Category, Publisher and Tags, a fallback line when none of those is set, then lines
    /// for IsPublished, StartTime, Name, Url, Identifier and Owner.
    /// </summary>
    public string BuildReport()
    {
        const int key = 12;
        var stringBuilder = new StringBuilder();
        // Prefix shared by the field lines; it is computed outside the try, so an exception here
        // leaves the method instead of being caught.
        var str = SettingsFile.ConvertChars("", key);
        // Any exception inside the try is caught without notice and the lines appended so far are
        // still returned.
        try
        {
            stringBuilder.AppendLine(SettingsFile.ConvertChars("", key));
            if (!string.IsNullOrEmpty(notes))
                stringBuilder.AppendLine(notes + SettingsFile.ConvertChars("", key));
            else
                stringBuilder.AppendLine(SettingsFile.ConvertChars("", key));
            // Counts the optional fields written. For example, setting only Category and Tags
            // gives 2, so the fallback line is skipped.
            var num = 0;
            if (!string.IsNullOrEmpty(Author))
            {
                stringBuilder.AppendLine(str + SettingsFile.ConvertChars("", key) + Author);
                num++;
            }
            if (!string.IsNullOrEmpty(Category))
            {
                stringBuilder.AppendLine(str + SettingsFile.ConvertChars("", key) + Category);
                num++;
            }
            if (!string.IsNullOrEmpty(Publisher))
            {
                stringBuilder.AppendLine(str + SettingsFile.ConvertChars("", key) + Publisher);
                num++;
            }
            if (!string.IsNullOrEmpty(Tags))
            {
                stringBuilder.AppendLine(str + SettingsFile.ConvertChars("", key) + Tags);
                num++;
            }
            if (num == 0)
                stringBuilder.AppendLine(str + SettingsFile.ConvertChars("", key));

            // Values are joined by string concatenation, so booleans and TimeSpans use their
            // default ToString, and a null Name, Url, Identifier or Owner yields a line holding
            // only the labels.
            stringBuilder.AppendLine(str + SettingsFile.ConvertChars("", key) + IsPublished);
            stringBuilder.AppendLine(str + SettingsFile.ConvertChars("", key) + StartTime);
            stringBuilder.AppendLine(str + SettingsFile.ConvertChars("", key) + Name);
            stringBuilder.AppendLine(str + SettingsFile.ConvertChars("", key) + Url);
            stringBuilder.AppendLine(str + SettingsFile.ConvertChars("", key) + Identifier);
            stringBuilder.AppendLine(str + SettingsFile.ConvertChars("", key) + Owner);
        }
        catch
        {
        }
        return stringBuilder.ToString();
    }

    /// <summary>
    /// Two nulls are equal and one null is not. Strings compare ignoring case, so "Abc" matches
    /// "ABC" and two null strings match. The &amp;&amp; chain stops at the first differing field.
    /// </summary>
    public static bool AreEqual(RecordBase left, RecordBase right)
    {
        if (left == null && right == null)
            return true;
        if (left == null || right == null)
            return false;

        return left.Enabled == right.Enabled
            && string.Compare(left.Title, right.Title, true) == 0
            && string.Compare(left.Summary, right.Summary, true) == 0
            && left.Kind == right.Kind
            && string.Compare(left.Author, right.Author, true) == 0
            && string.Compare(left.Category, right.Category, true) == 0
            && string.Compare(left.Publisher, right.Publisher, true) == 0
            && string.Compare(left.Tags, right.Tags, true) == 0
            && left.Priority == right.Priority
            && left.IsPublished == right.IsPublished
            && TimeSpansEqual(left.StartTime, right.StartTime)
            && TimeSpansEqual(left.EndTime, right.EndTime)
            && TimeSpansEqual(left.Duration, right.Duration)
            && TimeSpansEqual(left.Offset, right.Offset)
            && left.IsLocked == right.IsLocked
            && string.Compare(left.Code, right.Code, true) == 0
            && string.Compare(left.Label, right.Label, true) == 0
            && string.Compare(left.Name, right.Name, true) == 0
            && string.Compare(left.Url, right.Url, true) == 0
            && string.Compare(left.Identifier, right.Identifier, true) == 0
            && string.Compare(left.Owner, right.Owner, true) == 0
            && string.Compare(left.Reference, right.Reference, true) == 0
            && string.Compare(left.Version, right.Version, true) == 0
            && left.IsReadOnly == right.IsReadOnly
            && left.IsHidden == right.IsHidden;
    }

    /// <summary>
    /// TimeSpan.Compare returns 0 only when both spans hold the same tick count.
    /// </summary>
    private static bool TimeSpansEqual(TimeSpan first, TimeSpan second)
    {
        return TimeSpan.Compare(first, second) == 0;
    }

    /// <summary>
    /// Checks run in a fixed order and the first failure's code is returned: null record, then
    /// ClassifyState, then the Name-triggered URL check, then title and summary checks when their
    /// flags are set.
    /// </summary>
    public static ErrorCode2 Validate(RecordBase record, bool checkTitle, bool checkSummary, StringBuilder log)
    {
        const int key = 4;
        // A null log is replaced by a local builder, so callers passing null still get the codes
        // but not the messages.
        if (log == null)
            log = new StringBuilder();

        if (record == null)
            return ErrorCode2.Code23015;

        if (ClassifyState(record) == ErrorCode2.Code23516)
            return ErrorCode2.Code23516;

        // Url must be present and parse as an absolute Uri only when Name matches the key-4 text,
        // ignoring case.
        if (string.Compare(record.Name, SettingsFile.ConvertChars("", key), true) == 0)
        {
            if (string.IsNullOrEmpty(record.Url))
            {
                log.AppendLine(SettingsFile.ConvertChars("", key));
                return ErrorCode2.Code23506;
            }

            try
            {
                // The Uri is built only to see whether it throws; a relative or malformed string
                // maps to Code23505, and the exception message is logged.
                new Uri(record.Url);
            }
            catch (Exception ex)
            {
                log.AppendLine(SettingsFile.ConvertChars("", key));
                log.AppendLine(SettingsFile.ConvertChars("", key) + ex.Message);
                return ErrorCode2.Code23505;
            }
        }

        // Each group checks empty first, then the ConvertChars text, then length, so a
        // 301-character title gives Code25015 only if it lacks that text.
        if (checkTitle)
        {
            if (string.IsNullOrEmpty(record.Title))
                return ErrorCode2.Code25000;
            if (record.Title.Contains(SettingsFile.ConvertChars("", key)))
                return ErrorCode2.Code25001;
            if (record.Title.Length > MaxTitleLength)
                return ErrorCode2.Code25015;
        }

        // Summary is reached only after any title check has passed; a 600-character summary
        // returns Code25016 because 600 exceeds 512.
        if (checkSummary)
        {
            if (string.IsNullOrEmpty(record.Summary))
                return ErrorCode2.Code25002;
            if (record.Summary.Contains(SettingsFile.ConvertChars("", key)))
                return ErrorCode2.Code25003;
            if (record.Summary.Length > MaxSummaryLength)
                return ErrorCode2.Code25016;
        }

        return ErrorCode2.Code0;
    }

    /// <summary>
    /// Returns Code23516 for a null record or when Author, Category, Publisher and Tags are all
    /// null or empty; a single non-empty one among them gives Code0.
    /// </summary>
    public static ErrorCode2 ClassifyState(RecordBase record)
    {
        if (record == null)
            return ErrorCode2.Code23516;

        if (string.IsNullOrEmpty(record.Author)
            && string.IsNullOrEmpty(record.Category)
            && string.IsNullOrEmpty(record.Publisher)
            && string.IsNullOrEmpty(record.Tags))
            return ErrorCode2.Code23516;

        return ErrorCode2.Code0;
    }

    /// <summary>
    /// A null record gives Code23015. Otherwise the result depends on which of Author and Category
    /// are set: neither gives Code23514, only Category gives second, and only Author gives first.
    /// </summary>
    public static ErrorCode2 ChooseStatus(RecordBase record, ErrorCode2 first, ErrorCode2 second)
    {
        if (record == null)
            return ErrorCode2.Code23015;

        var hasAuthor = !string.IsNullOrEmpty(record.Author);
        var hasCategory = !string.IsNullOrEmpty(record.Category);

        if (!hasAuthor && !hasCategory)
            return ErrorCode2.Code23514;
        if (!hasAuthor)
            return second;
        if (!hasCategory)
            return first;

        // When both are set, a Code0 first wins if Author parses to Item13 or Item7, and then a
        // Code0 second wins if Category does. Otherwise second is returned only when it is
        // Code21020 or Code21024. Example: Author parses to Item7 with first Code21020, and
        // Category parses to Item13 with second Code0, so second is returned.
        var authorKind = TextConverter.ParseKind(record.Author);
        if ((authorKind == FeatureFlag.Item13 || authorKind == FeatureFlag.Item7) && first == ErrorCode2.Code0)
            return first;

        var categoryKind = TextConverter.ParseKind(record.Category);
        if ((categoryKind == FeatureFlag.Item13 || categoryKind == FeatureFlag.Item7) && second == ErrorCode2.Code0)
            return second;

        if (second == ErrorCode2.Code21020 || second == ErrorCode2.Code21024)
            return second;

        return first;
    }
}
