/*
 * Compares path strings after lowercasing and stripping "0x", "\x" and trailing slashes, so an
 * argument can be checked against the entries before it.
 */
using System;
using System.Linq;

public partial class AppConfiguration : ReportBase
{

    #region Static Methods

    /// <summary>
    /// False for null, empty, or any text containing "{d}" in any letter case.
    /// </summary>
    static bool IsValidPath(string item)
    {
        return !string.IsNullOrEmpty(item) && !item.ToLower().Contains("{d}");
    }

    static bool ContainsPath(string item, int next, string[] args)
    {
        // Needs next from 1 to args.Length - 1; only args[0] to args[next-1] are compared.
        if (string.IsNullOrEmpty(item) || StringArrayUtils.IsEmptyArray(args) || (next <= 0) || (next >= args.Length))
        {
            return false;
        }

        item = NormalizePath(item);

        for (int index = 0; (index < next) && (index < args.Length); index++)
        {
            if (string.Compare(item, NormalizePath(args[index]), true) == 0)
            {
                return true;
            }
        }

        return false;
    }

    static string NormalizePath(string item)
    {
        if (string.IsNullOrEmpty(item))
        {
            return item;
        }

        item = item.ToLower();

        item = item.Replace("0x", "");
        item = item.Replace(@"\x", "");
        // Trailing slashes of either kind are removed, so "Out\" and "out" match.
        item = item.TrimEnd('/', '\\');

        return item;

    }

    #endregion
}
