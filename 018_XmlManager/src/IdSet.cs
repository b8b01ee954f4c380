/*
 * Keeps a list of distinct positive long ids and renders them as one delimited string. AddId and
 * ContainsId both pass input through NormalizeId, so zero and negative ids are never stored or
 * found. ToDelimitedString writes one formatted entry per id, gives id 5 its own format, then
 * trims the trailing separator.
 */
using System;
using System.Collections;
using System.Text;

public class IdSet {
    static IdSet()
    {
        separator = SettingsFile.Resolve("؃؁؁؝ة", 0);
    }
    private const long InvalidId = -1L;
    private const long SpecialId = 5L;
    private static readonly string separator;
    private ArrayList ids;
    [NonSerialized]
    internal string Description;
    public void AddId(long j) {
        try {
            // Zero or negative ids map to -1 and are dropped without error.
            if (NormalizeId(j) == -1L)
                return;
            if (this.ids == null)
                return;
            // ArrayList.Contains compares the boxed longs by value, so a repeated id is skipped.
            if (this.ids.Contains(j))
                return;
            this.ids.Add((object)j);
        }
        catch {}
    }

    public bool ContainsId(long j) {
        bool flag = false;
        if (NormalizeId(j) == -1L)
            return flag;
        if (this.ids == null)
            return flag;
        return this.ids.Contains(j);
    }

    public int GetCount() {
        if (this.ids != null)
            return this.ids.Count;
        return 0;
    }

    public bool IsNotEmpty() {
        return this.GetCount() > 0;
    }

    public string ToDelimitedString() {
        var stringBuilder = new StringBuilder();
        if (this.ids != null) {
            var enumerator = this.ids.GetEnumerator();
            try {
                while (enumerator.MoveNext()) {
                    // The unboxing cast relies on AddId storing only long values.
                    var num = (long) enumerator.Current;
                    if (num != 5L)
                        stringBuilder.AppendFormat(SettingsFile.Resolve("יײױ", 7), (object)num, (object)separator);
                    else
                        stringBuilder.AppendFormat(SettingsFile.Resolve("יע׷ױײױ", 7), (object)SettingsFile.Resolve("׺װ׳װװ׶", 7), (object)separator);
                }
            }
            finally {
                var disposable = enumerator as IDisposable;
                disposable?.Dispose();
            }
        }

        // Cutting separator.Length characters assumes the last entry ends with the separator, and
        // output no longer than one separator gives an empty string.
        var length = separator.Length;
        if (stringBuilder.Length > length)
            return stringBuilder.ToString(0, stringBuilder.Length - length);
        return string.Empty;
    }

    public IdSet() {
        ids = new ArrayList();
    }

    private static long NormalizeId(long j) {
        // Only values above zero pass through unchanged.
        if (j > -1L && j != 0L)
            return j;
        j = -1L;
        return j;
    }
}
