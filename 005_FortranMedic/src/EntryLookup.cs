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

    static DateHeaderParser[] entries;



    public static bool HasValue(string word1, string word2)
    {

        if (String.IsNullOrEmpty(word1) == true || String.IsNullOrEmpty(word2) == true)
        {
            return false;
        }
        else
        {
            string[] ws = StringArrayUtils.SplitLines(word2);
            return HasValueIn(word1, ws);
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
            DateHeaderParser di = FindEntry(text);
            if (di == null)
            {
                return false;
            }
            else
            {
                string aa = DateHeaderParser.Resolve(text, fewwords);
                return di.IsBeforeOrEqualTo(aa);
            }
        }
    }

    static DateHeaderParser FindEntry(string ag)
    {
        for (int ap = 0; ap < entries.Length; ap++)
        {
            DateHeaderParser cz = entries[ap];
            if (cz.IsWithinRange(ag))
            {
                return cz;
            }
        }

        return null;

    }



    public static string GetName(string ag)
    {
        if (String.IsNullOrEmpty(ag))
        {
            return "";
        }
        DateHeaderParser di = FindEntry(ag);
        if (di == null)
        {
            return "";
        }
        else
        {
            return di.Pattern;
        }

    }

    public static bool HasItems(string word)
    {

        DateHeaderParser di = FindEntry(word);
        if (di == null)
        {
            return false;
        }

        string[] aa = di.GetAliases();
        if (aa == null || aa.Length == 0)
        {
            return false;
        }

        return true;


    }


    public static string[] GetItems(string word)
    {
        DateHeaderParser di = FindEntry(word);
        if (di != null)
        {
            return di.GetAliases();
        }
        return null;
    }
}
