/*
 * Maps a text to the first DateHeaderParser in entries whose range contains it, and answers
 * through that match: its pattern, its aliases, or whether a value resolved from a word list is at
 * or after it. Every public method goes through FindEntry, so the order of entries decides which
 * parser wins when ranges overlap. When nothing matches, the result is false, an empty string or
 * null, depending on the method.
 */
using System;
using System.Collections.Concurrent;

using System.Windows.Forms;

using Microsoft.Win32;


public static partial class EntryLookup
{

    static string[] numberWords;
    static string[] unitWords;
    static string[] unitGenitiveWords;
    static string[] unitPluralWords;
    static string[] ordinalWords;
    static string[] monthWords;
    static string[] extraMonthWords;
    static string[] monthLocativeWords;
    static string[] weekdayWords;
    static string[] ordinalDateWords;
    static string[] auxiliaryWords;
    static string[] supplementaryWords;

    /// <summary>
    /// FindEntry scans this from front to back, so earlier entries take precedence.
    /// </summary>
    static DateHeaderParser[] entries;



    public static bool HasValue(string word1, string word2)
    {

        if (String.IsNullOrEmpty(word1) == true || String.IsNullOrEmpty(word2) == true)
        {
            return false;
        }
        else
        {
            // Each line of word2 becomes one candidate word, so a multi-line string acts as a word
            // list.
            string[] lines = StringArrayUtils.SplitLines(word2);
            return HasValueIn(word1, lines);
        }
    }

    public static bool HasValueIn(string text, string[] fewwords)
    {

        if (String.IsNullOrEmpty(text) == true || fewwords == null)
        {
            return false;
        }
        else
        {
            DateHeaderParser entry = FindEntry(text);
            if (entry == null)
            {
                return false;
            }
            else
            {
                // The result is true when the found entry is before or equal to the string that
                // Resolve builds from the text and the words.
                string resolved = DateHeaderParser.Resolve(text, fewwords);
                return entry.IsBeforeOrEqualTo(resolved);
            }
        }
    }

    static DateHeaderParser FindEntry(string text)
    {
        // The scan is linear and stops at the first match.
        for (int index = 0; index < entries.Length; index++)
        {
            DateHeaderParser entry = entries[index];
            if (entry.IsWithinRange(text))
            {
                return entry;
            }
        }

        return null;

    }



    public static string GetName(string text)
    {
        if (String.IsNullOrEmpty(text))
        {
            return "";
        }
        DateHeaderParser entry = FindEntry(text);
        if (entry == null)
        {
            return "";
        }
        else
        {
            return entry.Pattern;
        }

    }

    public static bool HasItems(string word)
    {

        DateHeaderParser entry = FindEntry(word);
        if (entry == null)
        {
            return false;
        }

        string[] aliases = entry.GetAliases();
        // A null alias array and an empty one both count as no items.
        if (aliases == null || aliases.Length == 0)
        {
            return false;
        }

        return true;


    }


    public static string[] GetItems(string word)
    {
        DateHeaderParser entry = FindEntry(word);
        if (entry != null)
        {
            return entry.GetAliases();
        }
        // Callers must handle null here, unlike GetName, which returns an empty string.
        return null;
    }
}
