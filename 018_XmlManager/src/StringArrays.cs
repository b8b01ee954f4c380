//----------------------------------------------------------------------
// System Includes
//----------------------------------------------------------------------

#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

#endregion //System Includes

/// <summary>
///     Provides string array handling functions.
/// </summary>
public static class StringArrays
{
    /// <summary>
    ///     Checks if the string array is null or has no elements.
    /// </summary>
    /// <param name="strArray">The string array to be checked.</param>
    /// <returns>True if the string array is null or empty, false if not.</returns>
    public static bool IsNullOrEmpty(string[] strArray)
    {
        if ((strArray == null) || (strArray.Length == 0))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    ///     Returns the number of elements in the string array.
    /// </summary>
    /// <param name="strArray">The string array.</param>
    /// <returns>The number of elements, 0 if the array is null.</returns>
    public static int CountItems(string[] strArray)
    {
        if (strArray == null)
        {
            return 0;
        }

        return strArray.Length;
    }

    /// <summary>
    ///     Returns the joined string of a string array without any delimiter.
    /// </summary>
    /// <param name="strArray">The string array.</param>
    /// <returns>Joined string is returned.</returns>
    public static string JoinAll(string[] strArray)
    {
        return JoinWith(null, strArray);
    }

    /// <summary>
    ///     Returns the joined string of a string array. Empty elements are skipped.
    /// </summary>
    /// <param name="delim">The string delimiter.</param>
    /// <param name="strArray">The string array.</param>
    /// <returns>Joined string is returned.</returns>
    public static string JoinWith(string delim, string[] strArray)
    {
        if (IsNullOrEmpty(strArray))
        {
            return string.Empty;
        }

        strArray = RemoveEmpty(strArray);

        return string.Join(delim, strArray);
    }

    /// <summary>
    ///     Appends the secondary string array to the primary one and returns a new string array.
    ///     Does not perform duplicates checking.
    /// </summary>
    /// <param name="primary">The primary string array.</param>
    /// <param name="secondary">The secondary string array.</param>
    /// <returns>A new string array if valid data found, else an empty string array is returned.</returns>
    public static string[] Concat(string[] primary, string[] secondary)
    {
        string[] merged = null;
        int totalLength = 0;
        int primaryArrayPointer;
        int mergedArrayPointer;

        try
        {
            if (!IsNullOrEmpty(primary))
            {
                totalLength += primary.Length;
            }

            if (!IsNullOrEmpty(secondary))
            {
                totalLength += secondary.Length;
            }

            // create the merged string array.
            merged = new string[totalLength];
            mergedArrayPointer = 0;

            if (!IsNullOrEmpty(primary))
            {
                for (primaryArrayPointer = 0; primaryArrayPointer < primary.Length; primaryArrayPointer++)
                {
                    merged[mergedArrayPointer++] = primary[primaryArrayPointer];
                }
            }

            if (!IsNullOrEmpty(secondary))
            {
                for (primaryArrayPointer = 0; primaryArrayPointer < secondary.Length; primaryArrayPointer++)
                {
                    merged[mergedArrayPointer++] = secondary[primaryArrayPointer];
                }
            }
        }
        catch
        {
            merged = new string[] { };
        }

        return merged;
    }

    /// <summary>
    ///     Merges string arrays and returns a new string array.
    ///     Strings of the secondary array that are empty or already present are skipped.
    /// </summary>
    /// <param name="primary">The primary string array.</param>
    /// <param name="secondary">The secondary string array.</param>
    /// <param name="ignoreCase">Determines whether two strings are compared ignoring their case.</param>
    /// <returns>A new string array if valid data found, else an empty string array is returned.</returns>
    public static string[] UnionDistinct(string[] primary, string[] secondary, bool ignoreCase)
    {
        try
        {
            int primaryLength = CountItems(primary);
            int secondaryLength = CountItems(secondary);
            var merged = new string[primaryLength + secondaryLength];
            int mergedArrayPointer = 0;
            int primaryArrayPointer;

            // copy strings of the primary array to the merged array.
            for (primaryArrayPointer = 0; primaryArrayPointer < primaryLength; primaryArrayPointer++)
            {
                merged[mergedArrayPointer++] = primary[primaryArrayPointer];
            }

            for (primaryArrayPointer = 0; primaryArrayPointer < secondaryLength; primaryArrayPointer++)
            {
                // get the string from the secondary string array.
                string strHolder = secondary[primaryArrayPointer];

                // this string is empty or has already been added to the merged array. so skip it.
                if (string.IsNullOrEmpty(strHolder) || ContainsValue(merged, strHolder, ignoreCase))
                {
                    continue;
                }

                merged[mergedArrayPointer++] = strHolder;
            }

            return Take(merged, mergedArrayPointer);
        }
        catch
        {
        }

        return new string[] { };
    }

    /// <summary>
    ///     Copies only first n items to the new string array.
    /// </summary>
    /// <param name="strArray">The string array reference to operate on.</param>
    /// <param name="n">The order of first items.</param>
    /// <returns>A new string array is returned. If the array is null or empty, it is returned as it is.</returns>
    public static string[] Take(string[] strArray, int n)
    {
        string[] newStrArray = null;
        int i;

        // safety check...
        if (IsNullOrEmpty(strArray))
        {
            // invalid array. skipping operation...
            return strArray;
        }

        n = Math.Min(n, strArray.Length);
        newStrArray = new string[n];

        for (i = 0; i < n; i++)
        {
            newStrArray[i] = strArray[i];
        }

        return newStrArray;
    }

    /// <summary>
    ///     Creates a new string array from the given string array by removing all null values.
    /// </summary>
    /// <param name="strArray">The string array reference to operate on.</param>
    /// <returns>A new string array is returned. If the array is null or empty, it is returned as it is.</returns>
    public static string[] RemoveNulls(string[] strArray)
    {
        int pointer1;
        int pointer2;
        int count;

        if (IsNullOrEmpty(strArray))
        {
            return strArray;
        }

        // do counting.
        for (count = 0, pointer1 = 0; pointer1 < strArray.Length; pointer1++)
        {
            if (strArray[pointer1] != null)
            {
                count++;
            }
        }

        // do compacting.
        var newStrArray = new string[count];
        for (pointer1 = 0, pointer2 = 0; pointer1 < strArray.Length; pointer1++)
        {
            if (strArray[pointer1] == null)
            {
                continue;
            }

            newStrArray[pointer2++] = strArray[pointer1];
        }

        return newStrArray;
    }

    /// <summary>
    ///     Removes null and empty strings in the array and copies only non empty strings to the new array.
    /// </summary>
    /// <param name="strArray">The string array.</param>
    /// <returns>A new string array is returned. If the array is null or empty, it is returned as it is.</returns>
    public static string[] RemoveEmpty(string[] strArray)
    {
        int pointer1;
        int pointer2;
        int count;

        if (IsNullOrEmpty(strArray))
        {
            return strArray;
        }

        // do counting.
        for (count = 0, pointer1 = 0; pointer1 < strArray.Length; pointer1++)
        {
            if (!string.IsNullOrEmpty(strArray[pointer1]))
            {
                count++;
            }
        }

        // do compacting.
        var newStrArray = new string[count];
        for (pointer1 = 0, pointer2 = 0; pointer1 < strArray.Length; pointer1++)
        {
            if (string.IsNullOrEmpty(strArray[pointer1]))
            {
                continue;
            }

            newStrArray[pointer2++] = strArray[pointer1];
        }

        return newStrArray;
    }

    /// <summary>
    ///     Sets every string of the source array that matches a string of the excluded array to null
    ///     and returns the source array without null and empty strings.
    /// </summary>
    /// <param name="strArray">The source string array.</param>
    /// <param name="excluded">The strings to be removed.</param>
    /// <param name="ignoreCase">Determines whether two strings are compared ignoring their case.</param>
    /// <returns>A new string array is returned. If either array is null or empty, the source array is returned as it is.</returns>
    public static string[] Except(string[] strArray, string[] excluded, bool ignoreCase)
    {
        int i, j;
        string str;

        if (IsNullOrEmpty(strArray))
        {
            return strArray;
        }

        if (IsNullOrEmpty(excluded))
        {
            return strArray;
        }

        for (j = 0; j < excluded.Length; j++)
        {
            str = excluded[j];

            if (string.IsNullOrEmpty(str))
            {
                continue;
            }

            for (i = 0; i < strArray.Length; i++)
            {
                if (string.Compare(strArray[i], str, ignoreCase) == 0)
                {
                    strArray[i] = null;
                }
            }
        }

        strArray = RemoveEmpty(strArray);
        return strArray;
    }

    /// <summary>
    ///     Creates a new string array from the given string array by removing all null, empty and white space strings.
    /// </summary>
    /// <param name="strStrArray">The string array reference to operate on.</param>
    /// <returns>A new string array is returned. If the array is null or empty, it is returned as it is.</returns>
    public static string[] RemoveWhitespace(string[] strStrArray)
    {
        int i, j;
        int count;

        if (IsNullOrEmpty(strStrArray))
        {
            return strStrArray;
        }

        // do counting.
        for (count = 0, i = 0; i < strStrArray.Length; i++)
        {
            if (!string.IsNullOrWhiteSpace(strStrArray[i]))
            {
                count++;
            }
        }

        var strTabStrArray = new string[count];
        for (i = 0, j = 0; i < strStrArray.Length; i++)
        {
            if (string.IsNullOrWhiteSpace(strStrArray[i]))
            {
                continue;
            }

            strTabStrArray[j++] = strStrArray[i];
        }

        return strTabStrArray;
    }

    /// <summary>
    ///     Splits the given string with the line separator and returns it as a string array.
    /// </summary>
    /// <param name="strData">The source string from which to create the string array.</param>
    /// <returns>A new string array. An empty string array if no data found.</returns>
    public static string[] SplitLines(string strData)
    {
        string[] arr = null;

        if (string.IsNullOrEmpty(strData))
        {
            return new string[] { };
        }

        try
        {
            arr = strData.Split(new[] {'\r', '\n'}, StringSplitOptions.RemoveEmptyEntries);
        }
        catch
        {
            arr = null;
        }

        if (arr == null)
        {
            arr = new string[] { };
        }

        return arr;
    }

    /// <summary>
    ///     Converts the given string array to lower case.
    /// </summary>
    /// <remarks>
    ///     Null and empty strings are copied as they are. If the array is null or empty, it is returned intact.
    /// </remarks>
    /// <param name="strArray">The string array.</param>
    /// <returns>A new string array converted to lower case.</returns>
    public static string[] ToLowerAll(string[] strArray)
    {
        int i, length;
        string[] chargeObjects;

        if (IsNullOrEmpty(strArray))
        {
            return strArray;
        }

        length = strArray.Length;
        chargeObjects = new string[length];
        i = 0;

        while (i < length)
        {
            if (!string.IsNullOrEmpty(strArray[i]))
            {
                chargeObjects[i] = strArray[i].ToLower();
            }
            else
            {
                chargeObjects[i] = strArray[i];
            }

            i++;
        }

        return chargeObjects;
    }

    /// <summary>
    ///     Replaces the occurrences of a string in each string with the specified replacement string.
    /// </summary>
    /// <param name="strArray">The string array reference to operate on.</param>
    /// <param name="pattern">The string to search for.</param>
    /// <param name="replacement">The string to replace the old ones.</param>
    /// <returns>The same string array with the pattern substituted by replacement string.</returns>
    public static string[] ReplaceIn(string[] strArray, string pattern, string replacement)
    {
        int i, stringArrayLength;
        string str;

        if (IsNullOrEmpty(strArray))
        {
            return strArray;
        }

        if (string.IsNullOrEmpty(pattern))
        {
            return strArray;
        }

        if (replacement == null)
        {
            return strArray;
        }

        stringArrayLength = strArray.Length;
        i = 0;

        while (i < stringArrayLength)
        {
            str = strArray[i];

            if (string.IsNullOrEmpty(str))
            {
                i++;
                continue;
            }

            if (str.Contains(pattern))
            {
                strArray[i] = str.Replace(pattern, replacement);
            }

            i++;
        }

        return strArray;
    }

    /// <summary>
    ///     Finds the specified string in the target string array.
    /// </summary>
    /// <param name="strArray">The target string array.</param>
    /// <param name="str">The string that is to be found.</param>
    /// <returns>The index at which the string was found. -1 if not found.</returns>
    /// <remarks>
    ///     Performs matching inside the strings in the target array.
    /// </remarks>
    public static int IndexOfContaining(string[] strArray, string str)
    {
        int i;

        // skip invalid data.
        if (IsNullOrEmpty(strArray))
        {
            return -1;
        }

        if (string.IsNullOrEmpty(str))
        {
            return -1;
        }

        for (i = 0; i < strArray.Length; i++)
        {
            // skip null strings.
            if (strArray[i] == null)
            {
                continue;
            }

            // if the string in string array contains the given string then return the index.
            if (strArray[i].Contains(str))
            {
                return i;
            }
        }

        // not found...
        return -1;
    }

    /// <summary>
    ///     Finds the specified string in the target string array.
    /// </summary>
    /// <param name="strArray">The target string array.</param>
    /// <param name="str">The string that is to be found.</param>
    /// <returns>The first string that contains the given string. NULL if no match found.</returns>
    public static string FirstContaining(string[] strArray, string str)
    {
        // skip invalid data.
        if (IsNullOrEmpty(strArray))
        {
            return null;
        }

        if (string.IsNullOrEmpty(str))
        {
            return null;
        }

        int i;

        for (i = 0; i < strArray.Length; i++)
        {
            // skip null strings.
            if (strArray[i] == null)
            {
                continue;
            }

            // if the string in string array contains the given string then return it.
            if (strArray[i].Contains(str))
            {
                return strArray[i];
            }
        }

        return null;
    }

    /// <summary>
    ///     Checks if both the string arrays are equal or not.
    /// </summary>
    /// <param name="strArray1">The first string array.</param>
    /// <param name="strArray2">The second string array.</param>
    /// <param name="ignoreCase">Determines whether two strings are compared ignoring their case.</param>
    /// <returns>True if both are null or empty or hold equal strings, false if not.</returns>
    public static bool SequenceEqual(string[] strArray1, string[] strArray2, bool ignoreCase)
    {
        int i;

        if (IsNullOrEmpty(strArray1) && IsNullOrEmpty(strArray2))
        {
            return true;
        }

        if (IsNullOrEmpty(strArray1))
        {
            return false;
        }

        if (IsNullOrEmpty(strArray2))
        {
            return false;
        }

        if (strArray1.Length != strArray2.Length)
        {
            return false;
        }

        i = 0;

        while (i < strArray1.Length)
        {
            if (string.Compare(strArray1[i], strArray2[i], ignoreCase) != 0)
            {
                return false;
            }

            i++;
        }

        return true;
    }

    /// <summary>
    ///     Checks if the string array holds all strings of the given values.
    /// </summary>
    /// <param name="strArray">The source string array.</param>
    /// <param name="values">The strings to be found.</param>
    /// <param name="ignoreCase">Determines whether two strings are compared ignoring their case.</param>
    /// <returns>True if all strings found or no values given, false if not.</returns>
    public static bool ContainsAll(string[] strArray, string[] values, bool ignoreCase)
    {
        int i;

        if (IsNullOrEmpty(strArray))
        {
            return false;
        }

        if (IsNullOrEmpty(values))
        {
            return true;
        }

        for (i = 0; i < values.Length; i++)
        {
            if (!ContainsValue(strArray, values[i], ignoreCase))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    ///     Checks if the string array holds a string equal to the given string.
    /// </summary>
    /// <param name="strArray">The source string array.</param>
    /// <param name="str">The string.</param>
    /// <param name="ignoreCase">Determines whether two strings are compared ignoring their case.</param>
    /// <returns>True if match found or the string is null or empty, false if not.</returns>
    public static bool ContainsValue(string[] strArray, string str, bool ignoreCase)
    {
        int i;

        if (IsNullOrEmpty(strArray))
        {
            return false;
        }

        if (string.IsNullOrEmpty(str))
        {
            return true;
        }

        i = 0;

        while (i < strArray.Length)
        {
            if (string.Compare(strArray[i], str, ignoreCase) == 0)
            {
                return true;
            }

            i++;
        }

        return false;
    }

    /// <summary>
    ///     Sorts the version strings and returns a new string array with the sorted strings.
    ///     Strings that are not versions are left out.
    /// </summary>
    /// <param name="strArray">The string array reference to operate on.</param>
    /// <returns>A new string array is returned.</returns>
    public static string[] SortByVersion(string[] strArray)
    {
        SortedList list = null;
        string[] newStrArray = new string[] { };
        string[] arrHolder = null;
        string strHolder = null;
        Version versionHolder = null;
        int i;

        if (IsNullOrEmpty(strArray))
        {
            return newStrArray;
        }

        list = new SortedList(strArray.Length);
        arrHolder = strArray;
        i = 0;

        while (i < arrHolder.Length)
        {
            strHolder = arrHolder[i];
            versionHolder = null;

            if (!Version.TryParse(strHolder, out versionHolder))
            {
                // not a version string...
                i++;
                continue;
            }

            if (!list.ContainsKey(versionHolder))
            {
                list.Add(versionHolder, strHolder);
            }

            i++;
        }

        if (list.Count <= 0)
        {
            return newStrArray;
        }

        newStrArray = new string[list.Count];

        for (i = 0; i < list.Count; i++)
        {
            newStrArray[i] = (string) list.GetByIndex(i);
        }

        return newStrArray;
    }
}
