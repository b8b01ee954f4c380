/*
 * Keeps one shared Logger instance that probes a fixed set of framework kinds and reports the
 * results to static subscribers. RunFirst tries each kind in the kinds array with a
 * NetFrameworkCheck and keeps the installed ones in a sorted list keyed by their description.
 * RunThird publishes an offline record, a login status and any pending records, then calls Report
 * on each kept check. Every record goes through Publish to OnMessage and on to the shared handler
 * delegate. ContainsKind and MatchesKind answer questions about the installed kinds through
 * whichever instance was constructed last.
 */
using System;
using System.Collections;
using System.Threading;

public class Logger : IPipeline
{
    public delegate void Handler(object sender, LogRecord record);

    private const string Indent = "   ";

    private const string WideIndent = "      ";

    /// <summary>
    /// Maps each check's BuildDescription text to its NetFrameworkCheck, so entries are ordered and
    /// unique by that text; capacity 20 matches the length of kinds.
    /// </summary>
    private System.Collections.SortedList checks;

    private System.Collections.ArrayList pending;

    /// <summary>
    /// Set by every constructor call, so the most recently constructed Logger is the one the static
    /// queries read; null until the first construction.
    /// </summary>
    private static Logger instance;

    public static bool Initialized;

    /// <summary>
    /// Shared by all instances; changed only through the compare-and-swap loops in AddHandler and
    /// RemoveHandler.
    /// </summary>
    private static Handler handler;

    [NonSerialized]
    internal string Caption;

    public static Logger GetInstance()
    {
        return instance;
    }

    private static void SetInstance(Logger logger)
    {
        instance = logger;
    }

    /// <summary>
    /// The order of probing in RunFirst; not every ColorPalette value appears, so ContainsKind can
    /// only be true for kinds listed here.
    /// </summary>
    private ColorPalette[] kinds = new ColorPalette[20]
    {
        ColorPalette.Value1,
        ColorPalette.Value2,
        ColorPalette.Value3,
        ColorPalette.Value4,
        ColorPalette.Value5,
        ColorPalette.Value6,
        ColorPalette.Value7,
        ColorPalette.Value9,
        ColorPalette.Value11,
        ColorPalette.Value13,
        ColorPalette.Value15,
        ColorPalette.Value17,
        ColorPalette.Value19,
        ColorPalette.Value21,
        ColorPalette.Value23,
        ColorPalette.Value25,
        ColorPalette.Value27,
        ColorPalette.Value29,
        ColorPalette.Value31,
        ColorPalette.Value32
    };

    public Logger()
    {
        pending = new System.Collections.ArrayList();
        checks = new System.Collections.SortedList(20);
        // Registering here means the static queries see this instance's checks as soon as RunFirst
        // fills them.
        SetInstance(this);
    }

    public void RunFirst()
    {
        // The static constructor sets this to true, so the info record is posted unless other code
        // clears the flag first.
        if (Initialized)
        {
            PostInfo(TimestampForm.DecodeString("", 13));
        }
        // Starts each run with an empty pending list, so RunThird publishes nothing left over from
        // an earlier run.
        pending = new System.Collections.ArrayList();
        ColorPalette[] kinds = this.kinds;
        int num = 0;
        while (num < kinds.Length)
        {
            ColorPalette kind = kinds[num];
            // Each probe is wrapped on its own, so a kind that throws is skipped and the loop goes
            // on to the next one.
            try
            {
                NetFrameworkCheck check = new NetFrameworkCheck();
                check.SetTarget(kind);
                check.DetectFramework();
                // Only installed kinds are kept; if two kinds give the same description, the first
                // one probed wins and later ones are dropped.
                if (check.IsInstalled && !checks.ContainsKey(check.BuildDescription()))
                {
                    checks.Add(check.BuildDescription(), check);
                }
            }
            catch
            {
            }
            num++;
        }
    }

    public void RunSecond()
    {
    }

    public void RunThird()
    {
        // Order matters to subscribers: offline first, then the login status, then the queued
        // records, then each check's own report.
        PostOffline();
        PostStatus("login", true);
        if (pending != null)
        {
            IEnumerator enumerator = pending.GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    LogRecord record = (LogRecord)enumerator.Current;
                    Publish(record);
                }
            }
            finally
            {
                IDisposable disposable;
                // The enumerator is disposed only if it implements IDisposable; otherwise nothing
                // is released.
                if ((disposable = enumerator as IDisposable) != null)
                {
                    disposable.Dispose();
                }
            }
        }
        // With no installed checks there is nothing to report, so the method ends after publishing
        // the records.
        if (checks == null || checks.Count == 0)
        {
            return;
        }
        for (int i = 0; i < checks.Count; i++)
        {
            // A failing Report is ignored, so the later checks in sorted order still report.
            try
            {
                ((NetFrameworkCheck)checks.GetByIndex(i)).Report();
            }
            catch
            {
            }
        }
    }

    /// <summary>
    /// Adds nothing if the list is null; the same guard holds for both AddRecord overloads.
    /// </summary>
    private void AddDefault(System.Collections.ArrayList list)
    {
        if (list != null)
        {
            list.Add(new LogRecord(ErrorCategory.Value0, TimestampForm.DecodeString("", 14)));
        }
    }

    private void AddRecord(System.Collections.ArrayList list, string text, bool flag)
    {
        if (list != null)
        {
            list.Add(new LogRecord(ErrorCategory.Value0, text, flag));
        }
    }

    private void AddRecord(System.Collections.ArrayList list, string text)
    {
        if (list != null)
        {
            list.Add(new LogRecord(ErrorCategory.Value0, text));
        }
    }

    public static void AddHandler(Handler value)
    {
        // Compare-and-swap loop: if another thread changed handler between the read and the
        // exchange, CompareExchange returns the newer value and the combine is retried on it.
        Handler current = handler;
        Handler previous;
        do
        {
            previous = current;
            Handler combined = (Handler)Delegate.Combine(previous, value);
            current = Interlocked.CompareExchange(ref handler, combined, previous);
        }
        while (current != previous);
    }

    public static void RemoveHandler(Handler value)
    {
        // Same retry loop as AddHandler; removing a delegate that was never added leaves handler
        // unchanged and ends after one pass.
        Handler current = handler;
        Handler previous;
        do
        {
            previous = current;
            Handler remaining = (Handler)Delegate.Remove(previous, value);
            current = Interlocked.CompareExchange(ref handler, remaining, previous);
        }
        while (current != previous);
    }

    protected void OnMessage(LogRecord record)
    {
        try
        {
            // Reading handler once into a local keeps a concurrent RemoveHandler from making it
            // null between the check and the call.
            Handler callback = handler;
            if (callback != null && record != null)
            {
                callback(this, record);
            }
        }
        catch
        {
        }
    }

    private void Publish(LogRecord record)
    {
        this.OnMessage(record);
    }

    private void PostOffline()
    {
        Publish(new LogRecord(ErrorCategory.Value0, "Offline"));
    }

    private void PostStatus(string text, bool flag)
    {
        Publish(new LogRecord(ErrorCategory.Value0, text, flag));
    }

    private void PostInfo(string text)
    {
        Publish(new LogRecord(ErrorCategory.Value0, text));
    }

    /// <summary>
    /// Unlike the other Post methods, this keeps the caller-supplied origin in the record and uses
    /// category Value7.
    /// </summary>
    protected void LogFrom(object origin, string text)
    {
        this.Publish(new LogRecord(origin, ErrorCategory.Value7, text));
    }

    private void PostNotice(string text)
    {
        this.Publish(new LogRecord(ErrorCategory.Value6, text));
    }

    private void PostAlert(string text)
    {
        this.Publish(new LogRecord(ErrorCategory.Value3, text));
    }

    public static bool ContainsKind(ColorPalette kind)
    {
        // Returns false before any Logger exists or when no checks are held; it matches on the
        // exact Target only.
        if (GetInstance() == null || GetInstance().checks == null)
        {
            return false;
        }
        IDictionaryEnumerator dictionaryEnumerator = GetInstance().checks.GetEnumerator();
        try
        {
            while (dictionaryEnumerator.MoveNext())
            {
                DictionaryEntry dictionaryEntry = (DictionaryEntry)dictionaryEnumerator.Current;
                if (((NetFrameworkCheck)dictionaryEntry.Value).Target == kind)
                {
                    return true;
                }
            }
        }
        finally
        {
            IDisposable disposable;
            if ((disposable = dictionaryEnumerator as IDisposable) != null)
            {
                disposable.Dispose();
            }
        }
        return false;
    }

    /// <summary>
    /// Both the default branch and the listed Value12 to Value30 cases return false; only the
    /// thirteen kinds in the first group count as extended.
    /// </summary>
    private static bool IsExtendedKind(ColorPalette kind)
    {
        switch (kind)
        {
            case ColorPalette.Value7:
            case ColorPalette.Value11:
            case ColorPalette.Value13:
            case ColorPalette.Value15:
            case ColorPalette.Value17:
            case ColorPalette.Value19:
            case ColorPalette.Value21:
            case ColorPalette.Value23:
            case ColorPalette.Value25:
            case ColorPalette.Value27:
            case ColorPalette.Value29:
            case ColorPalette.Value31:
            case ColorPalette.Value32:
                return true;
            default:
                return false;
            case ColorPalette.Value12:
            case ColorPalette.Value14:
            case ColorPalette.Value16:
            case ColorPalette.Value18:
            case ColorPalette.Value20:
            case ColorPalette.Value22:
            case ColorPalette.Value24:
            case ColorPalette.Value26:
            case ColorPalette.Value28:
            case ColorPalette.Value30:
                return false;
        }
    }

    public static bool MatchesKind(ColorPalette kind)
    {
        // Computed before the null checks, though it is needed only while scanning.
        bool extended = IsExtendedKind(kind);
        if (GetInstance() == null || GetInstance().checks == null)
        {
            return false;
        }
        IDictionaryEnumerator dictionaryEnumerator = GetInstance().checks.GetEnumerator();
        try
        {
            while (dictionaryEnumerator.MoveNext())
            {
                DictionaryEntry dictionaryEntry = (DictionaryEntry)dictionaryEnumerator.Current;
                NetFrameworkCheck check = (NetFrameworkCheck)dictionaryEntry.Value;
                // Compares the enums by their underlying integers: a check whose target is
                // numerically below the requested kind never matches.
                if ((int)check.Target < (int)kind)
                {
                    continue;
                }
                bool targetExtended = IsExtendedKind(check.Target);
                // A non-extended request accepts any target that is not lower; an extended request
                // also needs the target itself to be extended, so an extended kind is never
                // satisfied by a non-extended target.
                if (!extended || targetExtended)
                {
                    return true;
                }
            }
        }
        finally
        {
            IDisposable disposable;
            if ((disposable = dictionaryEnumerator as IDisposable) != null)
            {
                disposable.Dispose();
            }
        }
        return false;
    }

    static Logger()
    {
        // Initialized becomes true before any instance exists, so RunFirst's info record depends
        // only on later changes to this public field.
        instance = null;
        Initialized = true;
    }
}
