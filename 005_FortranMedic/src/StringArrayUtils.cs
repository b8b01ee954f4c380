/*
 * Helpers for arrays of strings: null or zero-length arrays are treated as "no values", and most
 * methods return early on them. The filtering methods (RemoveNulls, RemoveEmptyStrings,
 * RemoveBlankStrings) count matching entries first, then copy them into an exact-size array.
 * JoinNonEmpty, RemoveMatches and UnionArrays build on these filters, TakeFirst and ContainsValue.
 * RemoveMatches and ReplaceIn change the caller's array in place, while the other array methods
 * allocate a new array or hand back the input unchanged. Comparisons use string.Compare with an
 * ignoreCase flag, and substring searches use case-sensitive Contains.
 */
using System;
using System.Collections;

public static class StringArrayUtils
{
    /// <summary>
    /// Null and zero-length count alike here, and most methods below use this as their guard.
    /// </summary>
    public static bool IsEmptyArray(string[] values)
    {
        return values == null || values.Length == 0;
    }

    /// <summary>
    /// Lets callers size buffers from a possibly null array, with null counting as zero.
    /// </summary>
    public static int SafeLength(string[] values)
    {
        if (values == null)
        {
            return 0;
        }
        return values.Length;
    }

    /// <summary>
    /// Passes a null separator, which string.Join treats as empty, so {"a", "", "b"} gives "ab".
    /// </summary>
    public static string JoinValues(string[] values)
    {
        return JoinNonEmpty(null, values);
    }

    /// <summary>
    /// Returns "" for null or empty input rather than null, so callers can concatenate the result
    /// directly.
    /// </summary>
    public static string JoinNonEmpty(string separator, string[] values)
    {
        if (values == null || values.Length == 0)
        {
            return "";
        }
        // Drops both null and "" entries first, so {"x", null, "", "y"} with "," yields "x,y" and
        // not "x,,,y".
        values = RemoveEmptyStrings(values);
        return string.Join(separator, values);
    }

    /// <summary>
    /// A null or empty half adds nothing, so ConcatArrays(null, {"a"}) gives {"a"}. Duplicates and
    /// null entries are kept in their original order.
    /// </summary>
    public static string[] ConcatArrays(string[] first, string[] second)
    {
        string[] result;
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

            // The array is sized to the exact total counted above, so the two copy loops fill
            // every slot.
            string[] combined = new string[total];
            int index = 0;
            if (first != null && first.Length != 0)
            {
                for (int i = 0; i < first.Length; i++)
                {
                    combined[index++] = first[i];
                }
            }
            if (second != null && second.Length != 0)
            {
                for (int i = 0; i < second.Length; i++)
                {
                    combined[index++] = second[i];
                }
            }
            result = combined;
        }
        catch
        {
            // Any exception yields an empty array, never null.
            result = new string[0];
        }
        return result;
    }

    /// <summary>
    /// Entries of first are kept as given, including duplicates and nulls. An entry of second is
    /// appended only if it is non-empty and not already present, which also removes repeats within
    /// second. With first {"a","b"}, second {"B","c"} and ignoreCase true, the result is
    /// {"a","b","c"}.
    /// </summary>
    public static string[] UnionArrays(string[] first, string[] second, bool ignoreCase)
    {
        try
        {
            int firstCount = SafeLength(first);
            int secondCount = SafeLength(second);
            // Sized for the worst case of no duplicates, then trimmed by TakeFirst.
            string[] merged = new string[firstCount + secondCount];
            int count = 0;

            if (firstCount > 0)
            {
                for (int i = 0; i < firstCount; i++)
                {
                    merged[count++] = first[i];
                }
            }

            if (secondCount > 0)
            {
                for (int i = 0; i < secondCount; i++)
                {
                    string value = second[i];
                    if (string.IsNullOrEmpty(value))
                    {
                        continue;
                    }
                    // merged still has trailing null slots, but string.Compare never reports null
                    // equal to a non-empty value, so they cause no false match.
                    if (ContainsValue(merged, value, ignoreCase))
                    {
                        continue;
                    }
                    merged[count++] = value;
                }
            }

            return TakeFirst(merged, count);
        }
        catch
        {
        }
        return new string[0];
    }

    /// <summary>
    /// A null array is returned as null. A count larger than the array is capped at its length, so
    /// TakeFirst({"a","b"}, 5) returns a copy of both entries.
    /// </summary>
    public static string[] TakeFirst(string[] values, int count)
    {
        if (IsEmptyArray(values))
        {
            return values;
        }
        count = Math.Min(count, values.Length);
        string[] result = new string[count];
        for (int i = 0; i < count; i++)
        {
            result[i] = values[i];
        }
        return result;
    }

    public static string[] RemoveNulls(string[] values)
    {
        // Null or empty input is returned as the same reference, not a copy.
        if (values == null || values.Length == 0)
        {
            return values;
        }

        // The first pass counts survivors so the result can be allocated at its exact size before
        // the second pass copies them.
        int count = 0;
        for (int i = 0; i < values.Length; i++)
        {
            if (values[i] != null)
            {
                count++;
            }
        }

        string[] result = new string[count];
        int index = 0;
        for (int i = 0; i < values.Length; i++)
        {
            if (values[i] != null)
            {
                result[index++] = values[i];
            }
        }
        return result;
    }

    /// <summary>
    /// Same two-pass scheme as RemoveNulls, but "" is dropped as well, while whitespace-only
    /// entries such as " " are kept.
    /// </summary>
    public static string[] RemoveEmptyStrings(string[] values)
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
        for (int i = 0; i < values.Length; i++)
        {
            if (!string.IsNullOrEmpty(values[i]))
            {
                result[index++] = values[i];
            }
        }
        return result;
    }

    /// <summary>
    /// Matched entries are set to null in the caller's array, so the input is altered even though a
    /// new filtered array is returned. Null or empty patterns are ignored.
    /// </summary>
    public static string[] RemoveMatches(string[] values, string[] toRemove, bool ignoreCase)
    {
        if (IsEmptyArray(values))
        {
            return values;
        }
        if (IsEmptyArray(toRemove))
        {
            return values;
        }

        for (int i = 0; i < toRemove.Length; i++)
        {
            string pattern = toRemove[i];
            if (string.IsNullOrEmpty(pattern))
            {
                continue;
            }
            for (int j = 0; j < values.Length; j++)
            {
                if (string.Compare(values[j], pattern, ignoreCase) == 0)
                {
                    values[j] = null;
                }
            }
        }

        // This pass removes the nulled matches and any entries that were already null or "".
        values = RemoveEmptyStrings(values);
        return values;
    }

    /// <summary>
    /// Stricter than RemoveEmptyStrings: entries of only spaces, tabs or newlines are also dropped.
    /// </summary>
    public static string[] RemoveBlankStrings(string[] values)
    {
        if (values == null || values.Length == 0)
        {
            return values;
        }

        int count = 0;
        for (int i = 0; i < values.Length; i++)
        {
            if (!string.IsNullOrWhiteSpace(values[i]))
            {
                count++;
            }
        }

        string[] result = new string[count];
        int index = 0;
        for (int i = 0; i < values.Length; i++)
        {
            if (!string.IsNullOrWhiteSpace(values[i]))
            {
                result[index++] = values[i];
            }
        }
        return result;
    }

    public static string[] SplitLines(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return new string[0];
        }

        string[] lines;
        try
        {
            // Splitting on CR and LF separately and removing empty entries means "a\r\n\r\nb"
            // yields {"a","b"}. Blank lines vanish, but lines containing only spaces survive.
            lines = text.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        }
        catch
        {
            lines = null;
        }

        if (lines == null || lines.Length == 0)
        {
            return new string[0];
        }
        return lines;
    }

    /// <summary>
    /// Returns a new array unless the input is null or empty, in which case the input itself is
    /// returned.
    /// </summary>
    public static string[] ToLowerCopy(string[] values)
    {
        if (IsEmptyArray(values))
        {
            return values;
        }

        int length = values.Length;
        string[] result = new string[length];
        for (int i = 0; i < length; i++)
        {
            if (!string.IsNullOrEmpty(values[i]))
            {
                // ToLower() with no arguments uses the current culture's casing rules.
                result[i] = values[i].ToLower();
            }
            else
            {
                result[i] = values[i];
            }
        }
        return result;
    }

    /// <summary>
    /// Edits the given array in place and returns that same array. Null or empty oldValue, or a
    /// null newValue, leaves everything untouched.
    /// </summary>
    public static string[] ReplaceIn(string[] values, string oldValue, string newValue)
    {
        if (IsEmptyArray(values))
        {
            return values;
        }
        if (string.IsNullOrEmpty(oldValue))
        {
            return values;
        }
        if (newValue == null)
        {
            return values;
        }

        int length = values.Length;
        for (int i = 0; i < length; i++)
        {
            string text = values[i];
            if (string.IsNullOrEmpty(text))
            {
                continue;
            }
            if (!text.Contains(oldValue))
            {
                continue;
            }
            // string.Replace changes every occurrence, so "a-a" with "-" replaced by "+" becomes
            // "a+a".
            values[i] = text.Replace(oldValue, newValue);
        }
        return values;
    }

    /// <summary>
    /// Returns the index of the first element containing part, matched case-sensitively, or -1 when
    /// nothing matches or either argument is null or empty.
    /// </summary>
    public static int IndexOfSubstring(string[] values, string part)
    {
        if (IsEmptyArray(values))
        {
            return -1;
        }
        if (string.IsNullOrEmpty(part))
        {
            return -1;
        }

        int length = values.Length;
        for (int i = 0; i < length; i++)
        {
            if (values[i] == null)
            {
                continue;
            }
            if (values[i].Contains(part))
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Same search as IndexOfSubstring, but returns the element itself or null.
    /// </summary>
    public static string FirstContaining(string[] values, string part)
    {
        if (IsEmptyArray(values))
        {
            return null;
        }
        if (string.IsNullOrEmpty(part))
        {
            return null;
        }

        int length = values.Length;
        for (int i = 0; i < length; i++)
        {
            if (values[i] == null)
            {
                continue;
            }
            if (values[i].Contains(part))
            {
                return values[i];
            }
        }
        return null;
    }

    public static bool EqualSequences(string[] first, string[] second, bool ignoreCase)
    {
        // Null and zero-length arrays count as equal sequences, so EqualSequences(null, new
        // string[0], false) is true.
        if (IsEmptyArray(first))
        {
            return IsEmptyArray(second);
        }
        if (IsEmptyArray(second))
        {
            return false;
        }
        if (first.Length != second.Length)
        {
            return false;
        }

        for (int i = 0; i < first.Length; i++)
        {
            // Elements are compared by position, and null entries at the same position compare
            // equal.
            if (string.Compare(first[i], second[i], ignoreCase) != 0)
            {
                return false;
            }
        }
        return true;
    }

    public static bool ContainsAll(string[] values, string[] required, bool ignoreCase)
    {
        // An empty values array fails even when required is also empty, because this check runs
        // first.
        if (IsEmptyArray(values))
        {
            return false;
        }
        if (IsEmptyArray(required))
        {
            return true;
        }

        for (int i = 0; i < required.Length; i++)
        {
            if (!ContainsValue(values, required[i], ignoreCase))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// An empty or null value is reported as present whenever values has at least one entry, so
    /// ContainsAll accepts null or "" entries in required.
    /// </summary>
    public static bool ContainsValue(string[] values, string value, bool ignoreCase)
    {
        if (IsEmptyArray(values))
        {
            return false;
        }
        if (string.IsNullOrEmpty(value))
        {
            return true;
        }

        for (int i = 0; i < values.Length; i++)
        {
            if (string.Compare(values[i], value, ignoreCase) == 0)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns a new, possibly empty array. Entries that Version.TryParse rejects, including null,
    /// are dropped.
    /// </summary>
    public static string[] SortByVersion(string[] values)
    {
        string[] sorted = new string[0];
        if (IsEmptyArray(values))
        {
            return sorted;
        }

        SortedList byVersion = new SortedList(values.Length);
        for (int i = 0; i < values.Length; i++)
        {
            string text = values[i];
            Version version = null;
            if (Version.TryParse(text, out version))
            {
                // Keys are Version objects, so {"1.10","1.2"} sorts as {"1.2","1.10"}, unlike text
                // order. A repeated version keeps only its last text. "1.0" and "1.0.0" parse to
                // different versions, so both are kept.
                byVersion[version] = text;
            }
        }

        if (byVersion.Count <= 0)
        {
            return sorted;
        }

        sorted = new string[byVersion.Count];
        for (int i = 0; i < byVersion.Count; i++)
        {
            // GetByIndex walks the SortedList in ascending key order.
            sorted[i] = (string)byVersion.GetByIndex(i);
        }
        return sorted;
    }
}
