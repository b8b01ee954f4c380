/*
 * Packs string arrays into one backslash-separated string and unpacks them, and offers
 * case-insensitive lookup and filtering over such arrays. JoinValues drops null and empty entries
 * before joining, and the split methods drop empty pieces, so empty values do not survive a round
 * trip. RemoveMatching, RemoveLast, NullifyFrom and FilterByText mark unwanted entries by setting
 * them to null in the caller's own array, then compact them out through RemoveEmpty. Matching
 * either lower-cases both sides with ToLower or uses string.Compare with ignoreCase.
 */
using System;

public class DelimitedText
{
    /// <summary>
    /// Holds a single backslash; index 0 is the separator for joining, and the whole array is
    /// passed to Split.
    /// </summary>
    private static char[] Separators;

    [NonSerialized]
    internal string note;

    static DelimitedText()
    {
        // The static constructor fills the array before any static method can run, so
        // Separators[0] is always set.
        DelimitedText.Separators = new char[] { '\\' };
    }

    public DelimitedText()
    {
    }

    public static string JoinValues(string[] values)
    {
        if (values == null || values.Length == 0)
        {
            return "";
        }
        // Compacting first avoids doubled separators, e.g. {"a", "", "b"} becomes "a\b" rather
        // than "a\\b".
        values = DelimitedText.RemoveEmpty(values);
        return string.Join(DelimitedText.Separators[0].ToString(), values);
    }

    public static string[] SplitValues(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return new string[0];
        }
        // RemoveEmptyEntries collapses leading, trailing and repeated separators: "\a\\b\" yields
        // {"a", "b"}, and a string made only of separators yields an empty array.
        string[] parts = text.Split(DelimitedText.Separators, StringSplitOptions.RemoveEmptyEntries);
        if (parts == null || parts.Length == 0)
        {
            return new string[0];
        }
        return parts;
    }

    public static string[] SplitAndRemove(string text, string first, string second)
    {
        if (string.IsNullOrEmpty(text))
        {
            return new string[0];
        }
        string[] parts = text.Split(DelimitedText.Separators, StringSplitOptions.RemoveEmptyEntries);
        if (parts == null || parts.Length == 0)
        {
            return new string[0];
        }
        // Despite its name, this returns the pieces that contain first (and second, when given),
        // as RemoveMatching keeps matches.
        return DelimitedText.RemoveMatching(parts, first, second);
    }

    /// <summary>
    /// Keeps entries that contain first and, unless second is empty, also second, ignoring case;
    /// every other slot in the caller's array is overwritten with null. Entries must be non-null,
    /// because ToLower is called on each one. An empty first gives an empty result.
    /// </summary>
    public static string[] RemoveMatching(string[] values, string first, string second)
    {
        if (values == null || values.Length == 0)
        {
            return new string[0];
        }
        if (string.IsNullOrEmpty(first))
        {
            return new string[0];
        }
        first = first.ToLower();
        if (!string.IsNullOrEmpty(second))
        {
            second = second.ToLower();
        }
        int count = 0;
        for (int i = 0; i < values.Length; i++)
        {
            if (!values[i].ToLower().Contains(first))
            {
                values[i] = null;
            }
            else if (string.IsNullOrEmpty(second) || values[i].ToLower().Contains(second))
            {
                count++;
            }
            else
            {
                values[i] = null;
            }
        }
        // Example: {"Alpha", "beta", "ALPHABET"} with first "alpha" and second "bet" leaves only
        // "ALPHABET", so count is 1 and the result has one slot.
        if (count == 0)
        {
            return new string[0];
        }
        string[] result = new string[count];
        int index = 0;
        for (int j = 0; j < values.Length; j++)
        {
            if (values[j] != null)
            {
                result[index++] = values[j];
            }
        }
        return result;
    }

    /// <summary>
    /// Tests for a whole-value match ignoring case, unlike ContainsText, which accepts a substring.
    /// </summary>
    public static bool ContainsValue(string[] values, string text)
    {
        if (values == null || values.Length == 0)
        {
            return false;
        }
        if (string.IsNullOrEmpty(text))
        {
            return false;
        }
        for (int i = 0; i < values.Length; i++)
        {
            string item = values[i];
            if (!string.IsNullOrEmpty(item) && string.Compare(text, item, true) == 0)
            {
                return true;
            }
        }
        return false;
    }

    public static bool ContainsText(string[] values, string text)
    {
        if (values == null || values.Length == 0)
        {
            return false;
        }
        if (string.IsNullOrEmpty(text))
        {
            return false;
        }
        // The lower-cased text is compared with each lower-cased non-empty entry, so "AB" is found
        // inside "xaby".
        text = text.ToLower();
        for (int i = 0; i < values.Length; i++)
        {
            string item = values[i];
            if (string.IsNullOrEmpty(item))
            {
                continue;
            }
            item = item.ToLower();
            if (item.Contains(text))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the first entry that contains text, with the entry's own casing, or null if none
    /// does or the input is empty.
    /// </summary>
    public static string FindValue(string[] values, string text)
    {
        if (values == null || values.Length == 0)
        {
            return null;
        }
        if (string.IsNullOrEmpty(text))
        {
            return null;
        }
        text = text.ToLower();
        for (int i = 0; i < values.Length; i++)
        {
            string item = values[i];
            if (string.IsNullOrEmpty(item))
            {
                continue;
            }
            item = item.ToLower();
            if (item.Contains(text))
            {
                return values[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the index of the first entry equal to text ignoring case, or -1.
    /// </summary>
    public static int IndexOfValue(string[] values, string text)
    {
        if (values == null || values.Length == 0)
        {
            return -1;
        }
        if (string.IsNullOrEmpty(text))
        {
            return -1;
        }
        for (int i = 0; i < values.Length; i++)
        {
            if (!string.IsNullOrEmpty(values[i]) && string.Compare(values[i], text, true) == 0)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Returns the index of the first entry starting with text ignoring case; "ab" matches "ABC" at
    /// its index.
    /// </summary>
    public static int IndexOfPrefix(string[] values, string text)
    {
        if (values == null || values.Length == 0)
        {
            return -1;
        }
        if (string.IsNullOrEmpty(text))
        {
            return -1;
        }
        text = text.ToLower();
        for (int i = 0; i < values.Length; i++)
        {
            if (!string.IsNullOrEmpty(values[i]) && values[i].ToLower().StartsWith(text))
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// A null or empty array counts as zero length, so two nulls give an empty array, never null;
    /// any exception while copying also yields an empty array.
    /// </summary>
    public static string[] ConcatArrays(string[] first, string[] second)
    {
        string[] combined;
        try
        {
            int total = 0;
            if (first != null && first.Length != 0)
            {
                total += first.Length;
            }
            if (second != null && second.Length != 0)
            {
                total += second.Length;
            }
            string[] result = new string[total];
            int index = 0;
            if (first != null && first.Length != 0)
            {
                for (int i = 0; i < first.Length; i++)
                {
                    result[index++] = first[i];
                }
            }
            if (second != null && second.Length != 0)
            {
                for (int i = 0; i < second.Length; i++)
                {
                    result[index++] = second[i];
                }
            }
            combined = result;
        }
        catch
        {
            combined = new string[0];
        }
        return combined;
    }

    public static string[] RemoveLast(string[] values)
    {
        if (values == null)
        {
            return new string[0];
        }
        if (values.Length == 0)
        {
            return values;
        }
        // Compaction also drops every other empty entry, so {"a", "", "b"} becomes {"a"}.
        values[values.Length - 1] = null;
        return DelimitedText.RemoveEmpty(values);
    }

    public static string[] NullifyFrom(string[] values, int start)
    {
        if (values == null)
        {
            return new string[0];
        }
        if (values.Length == 0)
        {
            return values;
        }
        // Keeps only entries before start: {"a", "b", "c"} with start 1 gives {"a"}; a start at or
        // beyond Length clears nothing, and a negative start makes the first access throw.
        for (int i = start; i < values.Length; i++)
        {
            values[i] = null;
        }
        return DelimitedText.RemoveEmpty(values);
    }

    /// <summary>
    /// Drops entries that contain text ignoring case, the reverse of RemoveMatching.
    /// </summary>
    public static string[] FilterByText(string[] values, string text)
    {
        if (values == null || values.Length == 0)
        {
            return values;
        }
        if (string.IsNullOrEmpty(text))
        {
            return values;
        }
        text = text.ToLower();
        bool removed = false;
        for (int i = 0; i < values.Length; i++)
        {
            string item = values[i];
            if (string.IsNullOrEmpty(item))
            {
                continue;
            }
            item = item.ToLower();
            if (item.Contains(text))
            {
                values[i] = null;
                removed = true;
            }
        }
        // Compaction runs only when something was removed, so otherwise the same array comes back
        // with any empty entries still in it.
        if (removed)
        {
            values = DelimitedText.RemoveEmpty(values);
        }
        return values;
    }

    /// <summary>
    /// Counts non-empty entries in one pass, then copies them in order in a second pass; null or
    /// empty input is returned as it is, and any other input yields a new array.
    /// </summary>
    public static string[] RemoveEmpty(string[] values)
    {
        if (values == null || values.Length == 0)
        {
            return values;
        }
        int count = 0;
        for (int i = 0; i < values.Length; i++)
        {
            if (!string.IsNullOrEmpty(values[i]))
            {
                count++;
            }
        }
        string[] result = new string[count];
        int index = 0;
        for (int j = 0; j < values.Length; j++)
        {
            if (!string.IsNullOrEmpty(values[j]))
            {
                result[index++] = values[j];
            }
        }
        return result;
    }
}
