/*
 * Splits backslash-separated path strings into segment arrays, searches and filters those arrays
 * with case-insensitive matching, and joins them back into a single string. SplitPath or
 * SplitAndFilter turn a string into segments, the search methods return a bool, index or segment,
 * and JoinSegments rebuilds the string. RemoveEmptySegments is the common compaction step for the
 * methods that edit arrays: they first overwrite unwanted entries with null in the caller's array,
 * then copy the remaining entries into a new array. Callers should therefore expect the array they
 * pass in to be changed.
 */
using System;
using System.Windows.Forms;
using System.Security.Principal;
using System.Security.AccessControl;

/// <summary>
/// Every method is static and keeps nothing between calls; the separator array is the only static
/// value they share.
/// </summary>
public class PathUtils
{
    /// <summary>
    /// Splitting and joining both use this array, so a path split here and joined again round-trips
    /// with single backslashes.
    /// </summary>
    private static char[] Separators = new char[] { '\\' };

    [NonSerialized]
    internal string LastPath;

    /// <summary>
    /// Returns an empty string for null or empty input; otherwise null or empty entries are dropped
    /// before joining, so {"a","","b"} becomes "a\b" with no doubled separator.
    /// </summary>
    public static string JoinSegments(string[] segments)
    {
        if (segments != null)
        {
            if (segments.Length != 0)
            {
                segments = RemoveEmptySegments(segments);
                return string.Join(Separators[0].ToString(), segments);
            }

            return "";
        }

        return "";
    }
    /// <summary>
    /// Empty entries are removed while splitting, so leading, trailing or repeated backslashes add
    /// no segments: "\a\\b\" gives {"a","b"}. Never returns null; null or empty input gives an
    /// empty array.
    /// </summary>
    public static string[] SplitPath(string path)
    {
        string[] parts = null;
        if (!string.IsNullOrEmpty(path))
        {
            parts = path.Split(Separators, StringSplitOptions.RemoveEmptyEntries);
        }
        if (parts != null)
        {
            if (parts.Length != 0)
            {
                return parts;
            }

            return new string[0];
        }

        return new string[0];
    }
    /// <summary>
    /// Splits like SplitPath, then keeps only the segments that pass FilterBySubstring with the
    /// same two texts.
    /// </summary>
    public static string[] SplitAndFilter(string path, string text, string secondText)
    {
        string[] parts = null;
        if (!string.IsNullOrEmpty(path))
        {
            parts = path.Split(Separators, StringSplitOptions.RemoveEmptyEntries);
        }
        if (parts != null)
        {
            if (parts.Length != 0)
            {
                return FilterBySubstring(parts, text, secondText);
            }

            return new string[0];
        }

        return new string[0];
    }
    /// <summary>
    /// Keeps segments that contain text and, when secondText is given, also contain secondText,
    /// comparing lower-cased copies. For example, {"Root","Items","ItemList"} with "item" and
    /// "list" gives {"ItemList"}, and the caller's array is left as {null,null,"ItemList"}.
    /// </summary>
    public static string[] FilterBySubstring(string[] segments, string text, string secondText)
    {
        int count = 0;
        if (segments != null)
        {
            if (segments.Length != 0)
            {
                // An empty first text matches nothing, rather than matching everything.
                if (string.IsNullOrEmpty(text))
                {
                    return new string[0];
                }
                text = text.ToLower();
                if (!string.IsNullOrEmpty(secondText))
                {
                    secondText = secondText.ToLower();
                }
                // The first pass counts matches and nulls out rejects, so the second pass can size
                // the result exactly.
                for (int i = 0; i < segments.Length; i++)
                {
                    if (segments[i].ToLower().Contains(text)
                        && (string.IsNullOrEmpty(secondText) || segments[i].ToLower().Contains(secondText)))
                    {
                        count++;
                    }
                    else
                    {
                        segments[i] = null;
                    }
                }
                if (count == 0)
                {
                    return new string[0];
                }
                string[] matches = new string[count];
                int next = 0;
                for (int i = 0; i < segments.Length; i++)
                {
                    if (segments[i] != null)
                    {
                        matches[next++] = segments[i];
                    }
                }
                return matches;
            }

            return new string[0];
        }

        return new string[0];
    }
    /// <summary>
    /// Matches a whole segment only, ignoring case. "items" matches "Items" but not "ItemList".
    /// Null or empty segments are skipped.
    /// </summary>
    public static bool ContainsSegment(string[] segments, string text)
    {
        string segment = null;
        if (segments != null && segments.Length != 0 && !string.IsNullOrEmpty(text))
        {
            for (int i = 0; i < segments.Length; i++)
            {
                segment = segments[i];
                if (!string.IsNullOrEmpty(segment) && string.Compare(text, segment, ignoreCase: true) == 0)
                {
                    return true;
                }
            }

            return false;
        }

        return false;
    }
    /// <summary>
    /// Unlike ContainsSegment, this matches any segment that has text as a substring, ignoring
    /// case.
    /// </summary>
    public static bool HasSegmentContaining(string[] segments, string text)
    {
        string segment = null;
        if (segments != null && segments.Length != 0 && !string.IsNullOrEmpty(text))
        {
            text = text.ToLower();
            for (int i = 0; i < segments.Length; i++)
            {
                segment = segments[i];
                if (!string.IsNullOrEmpty(segment))
                {
                    segment = segment.ToLower();
                    if (segment.Contains(text))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        return false;
    }
    /// <summary>
    /// Returns the first segment containing text in its original casing, because the lower-cased
    /// copy is used only for the test. Returns null when nothing matches or the input is null or
    /// empty.
    /// </summary>
    public static string FindSegment(string[] segments, string text)
    {
        string segment = null;
        if (segments != null && !string.IsNullOrEmpty(text))
        {
            if (segments.Length != 0)
            {
                text = text.ToLower();
                for (int i = 0; i < segments.Length; i++)
                {
                    segment = segments[i];
                    if (!string.IsNullOrEmpty(segment))
                    {
                        segment = segment.ToLower();
                        if (segment.Contains(text))
                        {
                            return segments[i];
                        }
                    }
                }

                return null;
            }

            return null;
        }

        return null;
    }
    /// <summary>
    /// Gives the index of the first segment equal to text, ignoring case, or -1. Empty text always
    /// gives -1 because the check is made inside the loop.
    /// </summary>
    public static int IndexOfSegment(string[] segments, string text)
    {
        if (segments != null)
        {
            if (segments.Length != 0)
            {
                for (int i = 0; i < segments.Length; i++)
                {
                    if (!string.IsNullOrEmpty(text) && string.Compare(segments[i], text, ignoreCase: true) == 0)
                    {
                        return i;
                    }
                }

                return -1;
            }

            return -1;
        }

        return -1;
    }
    /// <summary>
    /// Gives the index of the first segment starting with prefix, ignoring case, or -1. With
    /// {"Root","Items"}, the prefix "it" gives 1.
    /// </summary>
    public static int IndexOfPrefix(string[] segments, string prefix)
    {
        if (segments != null)
        {
            if (segments.Length != 0 && !string.IsNullOrEmpty(prefix))
            {
                prefix = prefix.ToLower();
                for (int i = 0; i < segments.Length; i++)
                {
                    if (!string.IsNullOrEmpty(segments[i]) && segments[i].ToLower().StartsWith(prefix))
                    {
                        return i;
                    }
                }

                return -1;
            }

            return -1;
        }

        return -1;
    }
    /// <summary>
    /// Builds a new array holding the first array's entries followed by the second's, treating null
    /// as empty. Null entries inside either array are copied as they are. Any exception yields an
    /// empty array instead of propagating.
    /// </summary>
    public static string[] Combine(string[] first, string[] second)
    {
        string[] combined = null;
        string[] result;
        int total = 0;
        try
        {
            if (first != null && first.Length != 0)
            {
                total += first.Length;
            }
            if (second != null && second.Length != 0)
            {
                total += second.Length;
            }
            combined = new string[total];
            int next = 0;
            if (first != null && first.Length != 0)
            {
                for (int i = 0; i < first.Length; i++)
                {
                    combined[next++] = first[i];
                }
            }
            if (second != null && second.Length != 0)
            {
                for (int i = 0; i < second.Length; i++)
                {
                    combined[next++] = second[i];
                }
            }
            result = combined;
        }
        catch
        {
            result = new string[0];
        }

        return result;
    }
    /// <summary>
    /// Nulls the last entry in the caller's array and then compacts. Any other empty entries are
    /// dropped too, so {"a","","b"} becomes {"a"}. An empty array is returned unchanged, and null
    /// becomes a new empty array.
    /// </summary>
    public static string[] DropLastSegment(string[] segments)
    {
        if (segments != null)
        {
            if (segments.Length != 0)
            {
                segments[segments.Length - 1] = null;
                return RemoveEmptySegments(segments);
            }

            return segments;
        }
        return new string[0];
    }
    /// <summary>
    /// Nulls every entry from startIndex to the end, then compacts: {"a","b","c","d"} with 2 gives
    /// {"a","b"}. A startIndex at or past the length nulls nothing, so the result is only the
    /// compacted input.
    /// </summary>
    public static string[] RemoveSegments(string[] segments, int startIndex)
    {
        if (segments != null)
        {
            if (segments.Length != 0)
            {
                for (int i = startIndex; i < segments.Length; i++)
                {
                    segments[i] = null;
                }
                return RemoveEmptySegments(segments);
            }

            return segments;
        }

        return new string[0];
    }
    /// <summary>
    /// Removes the segments that contain text, ignoring case; it does not keep them. For example,
    /// {"Root","Items"} with "item" gives {"Root"}. When nothing matches, the same array object is
    /// returned without compaction.
    /// </summary>
    public static string[] FilterContaining(string[] segments, string text)
    {
        bool flag = false;
        string segment = null;
        if (segments != null)
        {
            if (segments.Length != 0 && !string.IsNullOrEmpty(text))
            {
                text = text.ToLower();
                flag = false;
                for (int num = 0; num < segments.Length; num++)
                {
                    segment = segments[num];
                    if (!string.IsNullOrEmpty(segment))
                    {
                        segment = segment.ToLower();
                        if (segment.Contains(text))
                        {
                            segments[num] = null;
                            flag = true;
                        }
                    }
                }
                if (flag)
                {
                    segments = RemoveEmptySegments(segments);
                }
                return segments;
            }

            return segments;
        }
        return segments;
    }
    /// <summary>
    /// Counts the non-empty entries first so that the result array is allocated at its exact size,
    /// then copies those entries in their original order. Null or empty input is returned as it is,
    /// so a null input returns null.
    /// </summary>
    public static string[] RemoveEmptySegments(string[] segments)
    {
        string[] result = null;
        int count = 0;
        if (segments != null && segments.Length != 0)
        {
            for (int i = 0; i < segments.Length; i++)
            {
                if (!string.IsNullOrEmpty(segments[i]))
                {
                    count++;
                }
            }
            result = new string[count];
            int j = 0;
            int next = 0;
            while (j < segments.Length)
            {
                if (!string.IsNullOrEmpty(segments[j]))
                {
                    result[next++] = segments[j];
                }
                j++;
            }
            return result;
        }
        return segments;
    }
}
