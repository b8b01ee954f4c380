/*
 * Static helpers for char arrays used as text buffers, where a '\0' ends the text and a null array
 * mostly counts as empty. The copy helpers all go through CopyRange, which stops at whichever
 * array ends first and returns the number of chars moved. Compare and IndexOfTerminator treat
 * trailing '\0's as padding rather than content.
 */
using System;

public static class CharArrays
{
    [NonSerialized]
    internal static string Value;

    public static bool IsNullOrEmpty(char[] chars)
    {
        if (chars == null)
        {
            return true;
        }
        return chars.Length == 0;
    }

    public static int SafeLength(char[] chars)
    {
        if (chars == null)
        {
            return 0;
        }
        return chars.Length;
    }

    public static int IndexOfTerminatorFromStart(char[] chars)
    {
        return CharArrays.IndexOfTerminator(chars, 0);
    }

    /// <summary>
    /// Returns the index of the first '\0' at or after startIndex, or the array length if there is
    /// none. For example, {'a','b','\0','c'} gives 2 and {'a','b'} also gives 2. A null or empty
    /// array, or a startIndex at or past the end, gives 0, not -1.
    /// </summary>
    public static int IndexOfTerminator(char[] chars, int startIndex)
    {
        if (chars == null || chars.Length == 0 || startIndex >= chars.Length)
        {
            return 0;
        }
        for (int i = startIndex; i < chars.Length; i++)
        {
            if (chars[i] == '\0')
            {
                return i;
            }
        }
        return chars.Length;
    }

    public static int IndexOf(char[] chars, char value)
    {
        return CharArrays.IndexOf(chars, value, 0);
    }

    /// <summary>
    /// Returns -1 both for a null or empty array and when the value is not found.
    /// </summary>
    public static int IndexOf(char[] chars, char value, int startIndex)
    {
        if (chars == null || chars.Length == 0)
        {
            return -1;
        }
        for (int i = startIndex; i < chars.Length; i++)
        {
            if (chars[i] == value)
            {
                return i;
            }
        }
        return -1;
    }

    public static void Clear(char[] chars)
    {
        if (chars == null)
        {
            return;
        }
        for (int i = 0; i < chars.Length; i++)
        {
            chars[i] = '\0';
        }
    }

    /// <summary>
    /// A null source gives a count of 0, so nothing is copied and the result is 0.
    /// </summary>
    public static int CopyAll(char[] target, char[] source)
    {
        int count = source == null ? 0 : source.Length;
        return CharArrays.CopyRange(target, 0, source, 0, count);
    }

    public static int CopyFrom(char[] target, char[] source, int sourceIndex, int count)
    {
        return CharArrays.CopyRange(target, 0, source, sourceIndex, count);
    }

    /// <summary>
    /// Copying stops at the first of three limits: the end of target, the end of source, or count.
    /// For example, a 3-char target, a 5-char source and a count of 10 copy 3 chars. A count of
    /// zero or less copies nothing.
    /// </summary>
    public static int CopyRange(char[] target, int targetIndex, char[] source, int sourceIndex, int count)
    {
        int copied = 0;
        if (target == null || source == null)
        {
            return copied;
        }
        int i = targetIndex;
        int j = sourceIndex;
        while (i < target.Length && j < source.Length && copied < count)
        {
            target[i] = source[j];
            i++;
            j++;
            copied++;
        }
        return copied;
    }

    /// <summary>
    /// Chars are compared by code value, and the result is only -1, 0 or 1. A null array sorts
    /// after any non-null one, and two nulls are equal.
    /// </summary>
    public static int Compare(char[] first, char[] second)
    {
        if (first == null)
        {
            return second == null ? 0 : 1;
        }
        if (second == null)
        {
            return -1;
        }
        int firstLength = first.Length;
        int secondLength = second.Length;
        int common = Math.Min(firstLength, secondLength);
        for (int i = 0; i < common; i++)
        {
            if (first[i] > second[i])
            {
                return 1;
            }
            if (first[i] < second[i])
            {
                return -1;
            }
        }
        // Chars past the shorter array's length count only if they are not '\0'. So {'a','b'}
        // equals {'a','b','\0','\0'}, but is less than {'a','b','c'}.
        if (firstLength > secondLength)
        {
            for (int i = common; i < firstLength; i++)
            {
                if (first[i] != '\0')
                {
                    return 1;
                }
            }
        }
        else if (firstLength < secondLength)
        {
            for (int i = common; i < secondLength; i++)
            {
                if (second[i] != '\0')
                {
                    return -1;
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// Null or empty parts add nothing, so two nulls give an empty array. Any exception while
    /// building the array also gives an empty array.
    /// </summary>
    public static char[] Concat(char[] first, char[] second)
    {
        char[] result;
        try
        {
            int length = 0;
            if (first != null && first.Length != 0)
            {
                length += first.Length;
            }
            if (second != null && second.Length != 0)
            {
                length += second.Length;
            }
            char[] combined = new char[length];
            int position = 0;
            if (first != null && first.Length != 0)
            {
                for (int i = 0; i < first.Length; i++)
                {
                    combined[position++] = first[i];
                }
            }
            if (second != null && second.Length != 0)
            {
                for (int i = 0; i < second.Length; i++)
                {
                    combined[position++] = second[i];
                }
            }
            result = combined;
        }
        catch
        {
            result = new char[0];
        }
        return result;
    }

    /// <summary>
    /// Writes to positions 0 to count-1 without clamping, so count must not exceed target.Length.
    /// </summary>
    public static void Fill(char[] target, char value, int count)
    {
        for (int i = 0; i < count; i++)
        {
            target[i] = value;
        }
    }

    /// <summary>
    /// Unlike CopyRange, this method does not clamp the count, so count must not exceed either
    /// array's length.
    /// </summary>
    public static void CopyPrefix(char[] target, char[] source, int count)
    {
        for (int i = 0; i < count; i++)
        {
            target[i] = source[i];
        }
    }
}
