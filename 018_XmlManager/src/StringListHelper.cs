/*
 * Static helpers that treat plain string arrays as semicolon-separated lists: splitting text into
 * tokens, joining, searching, filtering, concatenating and removing entries, all with
 * case-insensitive matching. Most removal methods follow one pattern: they first write null into
 * chosen slots of the array passed in, then call RemoveEmpty to build a compacted copy. Callers
 * should therefore expect their input array to be altered, and expect empty strings to be dropped
 * along with the removed entries. The separator set is filled in by the static constructor before
 * any method runs.
 */
using System;

public class StringListHelper
{
  /// <summary>
  /// Holds only ';' once the static constructor has run; splitting uses the whole set, while
  /// joining uses element 0.
  /// </summary>
  private static char[] separators;
  [NonSerialized]
  internal string CurrentText;

  public static bool IsEmpty(string[] values)
  {
    return values == null || values.Length == 0;
  }

  /// <summary>
  /// Empty strings and nulls are dropped before joining, so ["a", "", "b"] becomes "a;b"; a null or
  /// empty array gives "".
  /// </summary>
  public static string JoinNonEmpty(string[] values)
  {
    if (values == null || values.Length == 0)
      return "";
    values = StringListHelper.RemoveEmpty(values);
    return string.Join(StringListHelper.separators[0].ToString(), values);
  }

  /// <summary>
  /// Never returns null: "a;;b;" yields ["a", "b"], and null, empty or separator-only text yields
  /// an empty array.
  /// </summary>
  public static string[] SplitTokens(string text)
  {
    if (string.IsNullOrEmpty(text))
      return new string[0];
    string[] tokens = text.Split(StringListHelper.separators, StringSplitOptions.RemoveEmptyEntries);
    if (tokens == null || tokens.Length == 0)
      return new string[0];
    return tokens;
  }

  /// <summary>
  /// Shallow copy whose new array refers to the same strings; null stays null.
  /// </summary>
  public static string[] CloneArray(string[] values)
  {
    if (values == null)
      return values;
    if (values.Length == 0)
      return new string[0];
    int length = values.Length;
    string[] copy = new string[length];
    for (int i = 0; i < length; i++)
      copy[i] = values[i];
    return copy;
  }

  /// <summary>
  /// Splits exactly as SplitTokens does, then keeps the tokens that contain the given substrings.
  /// </summary>
  public static string[] SplitAndFilter(string text, string first, string second)
  {
    if (string.IsNullOrEmpty(text))
      return new string[0];
    string[] tokens = text.Split(StringListHelper.separators, StringSplitOptions.RemoveEmptyEntries);
    if (tokens == null || tokens.Length == 0)
      return new string[0];
    return StringListHelper.FilterMatching(tokens, first, second);
  }

  /// <summary>
  /// Keeps the entries that contain first and, when second is given, second as well, both compared
  /// in lowercase; for ["Alpha", "beta", "ALPS"] with "al" and "p" the result is ["Alpha", "ALPS"].
  /// Entries must be non-null, since each one is lowercased directly.
  /// </summary>
  public static string[] FilterMatching(string[] values, string first, string second)
  {
    if (values == null || values.Length == 0 || string.IsNullOrEmpty(first))
      return new string[0];
    first = first.ToLower();
    if (!string.IsNullOrEmpty(second))
      second = second.ToLower();
    int count = 0;
    // Non-matching slots are set to null in the caller's array, and the second pass copies the
    // surviving slots in their original order.
    for (int i = 0; i < values.Length; i++)
    {
      if (values[i].ToLower().Contains(first) && (string.IsNullOrEmpty(second) || values[i].ToLower().Contains(second)))
        count++;
      else
        values[i] = null;
    }
    if (count == 0)
      return new string[0];
    string[] result = new string[count];
    int position = 0;
    for (int i = 0; i < values.Length; i++)
    {
      if (values[i] != null)
        result[position++] = values[i];
    }
    return result;
  }

  /// <summary>
  /// Null or empty entries are skipped, and an empty search value always gives false.
  /// </summary>
  public static bool ContainsIgnoreCase(string[] values, string value)
  {
    if (values == null || values.Length == 0 || string.IsNullOrEmpty(value))
      return false;
    foreach (string item in values)
    {
      if (!string.IsNullOrEmpty(item) && string.Compare(value, item, true) == 0)
        return true;
    }
    return false;
  }

  /// <summary>
  /// Counts whole-string matches that ignore case, so ["a", "A", "b"] with "a" gives 2.
  /// </summary>
  public static int CountMatches(string[] values, string value)
  {
    if (values == null || values.Length == 0 || string.IsNullOrEmpty(value))
      return 0;
    int count = 0;
    foreach (string item in values)
    {
      if (!string.IsNullOrEmpty(item) && string.Compare(value, item, true) == 0)
        count++;
    }
    return count;
  }

  public static bool ContainsSubstring(string[] values, string value)
  {
    if (values == null || values.Length == 0 || string.IsNullOrEmpty(value))
      return false;
    value = value.ToLower();
    for (int i = 0; i < values.Length; i++)
    {
      string item = values[i];
      if (string.IsNullOrEmpty(item))
        continue;
      item = item.ToLower();
      if (item.Contains(value))
        return true;
    }
    return false;
  }

  /// <summary>
  /// Returns the original entry, with its case kept, not the lowercased copy used for the test.
  /// </summary>
  public static string FindFirstContaining(string[] values, string value)
  {
    if (values == null || values.Length == 0 || string.IsNullOrEmpty(value))
      return null;
    value = value.ToLower();
    for (int i = 0; i < values.Length; i++)
    {
      string item = values[i];
      if (string.IsNullOrEmpty(item))
        continue;
      item = item.ToLower();
      if (item.Contains(value))
        return values[i];
    }
    return null;
  }

  public static int IndexOfValue(string[] values, string value) => StringListHelper.IndexOfFrom(values, value, 0);

  /// <summary>
  /// A start outside the array is clamped to its ends: a start of 10 on a three-element array scans
  /// from index 2, and a negative start scans from 0.
  /// </summary>
  public static int IndexOfFrom(string[] values, string value, int start)
  {
    if (values == null || values.Length == 0 || string.IsNullOrEmpty(value))
      return -1;
    if (start < 0)
      start = 0;
    else if (start > values.Length - 1)
      start = values.Length - 1;
    for (int i = start; i < values.Length; i++)
    {
      if (!string.IsNullOrEmpty(values[i]) && string.Compare(values[i], value, true) == 0)
        return i;
    }
    return -1;
  }

  /// <summary>
  /// Tests prefixes case-insensitively by lowercasing both sides; returns -1 when nothing matches.
  /// </summary>
  public static int IndexOfPrefix(string[] values, string prefix)
  {
    if (values == null || values.Length == 0 || string.IsNullOrEmpty(prefix))
      return -1;
    prefix = prefix.ToLower();
    for (int i = 0; i < values.Length; i++)
    {
      if (!string.IsNullOrEmpty(values[i]) && values[i].ToLower().StartsWith(prefix))
        return i;
    }
    return -1;
  }

  /// <summary>
  /// A null or empty array adds nothing, so two nulls give an empty array; null entries inside the
  /// arrays are copied as they are. Any exception here yields an empty array rather than
  /// propagating.
  /// </summary>
  public static string[] ConcatArrays(string[] first, string[] second)
  {
    string[] result;
    try
    {
      int length = 0;
      if (first != null && first.Length != 0)
        length += first.Length;
      if (second != null && second.Length != 0)
        length += second.Length;
      string[] combined = new string[length];
      int position = 0;
      if (first != null && first.Length != 0)
      {
        for (int i = 0; i < first.Length; i++)
          combined[position++] = first[i];
      }
      if (second != null && second.Length != 0)
      {
        for (int i = 0; i < second.Length; i++)
          combined[position++] = second[i];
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
  /// Puts the single value ahead of all the elements of values.
  /// </summary>
  public static string[] ConcatWithValue(string value, string[] values) => StringListHelper.ConcatArrays(new string[1]
  {
    value
  }, values);

  /// <summary>
  /// Adds the value after the last element; a null values array gives a one-element result.
  /// </summary>
  public static string[] AppendValue(string[] values, string value)
  {
    string[] extra = new string[1]{ value };
    return StringListHelper.ConcatArrays(values, extra);
  }

  /// <summary>
  /// Returns the final element produced by PathUtils.SplitPath, or null when the text is null or
  /// splitting yields nothing.
  /// </summary>
  public static string LastToken(string text)
  {
    if (text == null)
      return null;
    string[] tokens = PathUtils.SplitPath(text);
    if (StringListHelper.IsEmpty(tokens))
      return null;
    int last = tokens.Length - 1;
    return tokens[last];
  }

  /// <summary>
  /// Clears the last slot of the caller's array and then compacts it, so other empty entries vanish
  /// as well: ["a", "", "b"] becomes ["a"].
  /// </summary>
  public static string[] RemoveLast(string[] values)
  {
    if (values == null)
      return new string[0];
    if (values.Length == 0)
      return values;
    values[values.Length - 1] = null;
    return StringListHelper.RemoveEmpty(values);
  }

  /// <summary>
  /// Shifts the elements after index one place left and clears the tail before compacting: ["a",
  /// "b", "c"] at index 1 becomes ["a", "c"].
  /// </summary>
  public static string[] RemoveAt(string[] values, int index)
  {
    if (values == null)
      return new string[0];
    if (values.Length == 0)
      return values;
    string[] items = values;
    for (int i = index; i < items.Length - 1; i++)
      items[i] = items[i + 1];
    items[items.Length - 1] = null;
    return StringListHelper.RemoveEmpty(items);
  }

  /// <summary>
  /// When nothing matches, the same array comes back uncompacted, so any empty entries it holds are
  /// kept.
  /// </summary>
  public static string[] RemoveContaining(string[] values, string value)
  {
    if (values == null || values.Length == 0 || string.IsNullOrEmpty(value))
      return values;
    value = value.ToLower();
    bool removed = false;
    for (int i = 0; i < values.Length; i++)
    {
      string item = values[i];
      if (string.IsNullOrEmpty(item))
        continue;
      item = item.ToLower();
      if (item.Contains(value))
      {
        values[i] = null;
        removed = true;
      }
    }
    if (removed)
      values = StringListHelper.RemoveEmpty(values);
    return values;
  }

  /// <summary>
  /// Removes every entry equal to value once both are lowercased, and compacts only if something
  /// was removed.
  /// </summary>
  public static string[] RemoveExact(string[] values, string value)
  {
    if (values == null || values.Length == 0 || string.IsNullOrEmpty(value))
      return values;
    value = value.ToLower();
    bool removed = false;
    for (int i = 0; i < values.Length; i++)
    {
      string item = values[i];
      if (string.IsNullOrEmpty(item))
        continue;
      item = item.ToLower();
      if (string.Compare(item, value) == 0)
      {
        values[i] = null;
        removed = true;
      }
    }
    if (removed)
      values = StringListHelper.RemoveEmpty(values);
    return values;
  }

  /// <summary>
  /// Scans from the end and stops at the first hit, so only the last matching entry goes: ["x",
  /// "X", "y"] with "x" becomes ["x", "y"].
  /// </summary>
  public static string[] RemoveIfEqual(string[] values, string value)
  {
    if (values == null || values.Length == 0 || string.IsNullOrEmpty(value))
      return values;
    value = value.ToLower();
    bool removed = false;
    for (int i = values.Length - 1; i >= 0; i--)
    {
      string item = values[i];
      if (string.IsNullOrEmpty(item))
        continue;
      item = item.ToLower();
      if (string.Compare(item, value) == 0)
      {
        values[i] = null;
        removed = true;
        break;
      }
    }
    if (removed)
      values = StringListHelper.RemoveEmpty(values);
    return values;
  }

  /// <summary>
  /// Two passes: the first counts the non-empty entries to size the result, and the second copies
  /// them in order. Any non-empty input gives a new array.
  /// </summary>
  public static string[] RemoveEmpty(string[] values)
  {
    if (values == null || values.Length == 0)
      return values;
    int count = 0;
    for (int i = 0; i < values.Length; i++)
    {
      if (!string.IsNullOrEmpty(values[i]))
        count++;
    }
    string[] result = new string[count];
    int position = 0;
    for (int i = 0; i < values.Length; i++)
    {
      if (!string.IsNullOrEmpty(values[i]))
        result[position++] = values[i];
    }
    return result;
  }

  /// <summary>
  /// Exact mode keeps the first case-insensitive occurrence and clears the later ones: ["a", "b",
  /// "A", "a"] with "a" finds index 0, then clears 2 and 3, which leaves ["a", "b"]. Arrays of zero
  /// or one element are returned untouched.
  /// </summary>
  public static string[] FilterByMode(string[] values, string value, StringListHelper.MatchMode mode)
  {
    if (values == null || values.Length <= 1 || string.IsNullOrEmpty(value))
      return values;
    bool removed = false;
    if (mode == StringListHelper.MatchMode.Exact)
    {
      int first = StringListHelper.IndexOfFrom(values, value, 0);
      if (first != -1)
      {
        int index = first + 1;
        while (index < values.Length)
        {
          index = StringListHelper.IndexOfFrom(values, value, index);
          if (index == -1)
            break;
          values[index] = null;
          removed = true;
          // Moving past the slot just cleared keeps the next search from finding the same position
          // again.
          index++;
        }
      }
    }
    if (removed)
      values = StringListHelper.RemoveEmpty(values);
    return values;
  }

  /// <summary>
  /// Keeps the first of each group of entries that are equal ignoring case, so ["A", "b", "a"]
  /// gives ["A", "b"]; the final compaction also drops empty strings. A null input gives an empty
  /// array.
  /// </summary>
  public static string[] RemoveDuplicates(string[] values)
  {
    if (values == null)
      return new string[0];
    if (values.Length <= 1)
      return values;
    for (int i = 0; i < values.Length - 1; i++)
    {
      if (values[i] == null)
        continue;
      for (int j = i + 1; j < values.Length; j++)
      {
        if (values[j] == null)
          continue;
        if (string.Compare(values[i], values[j], true) == 0)
          values[j] = null;
      }
    }
    values = StringListHelper.RemoveEmpty(values);
    return values;
  }

  /// <summary>
  /// Builds a new array and leaves the input as it was; null entries stay null.
  /// </summary>
  public static string[] TrimAll(string[] values)
  {
    if (values == null || values.Length == 0)
      return values;
    string[] result = new string[values.Length];
    for (int i = 0; i < values.Length; i++)
      result[i] = StringListHelper.TrimValue(values[i]);
    return result;
  }

  /// <summary>
  /// Trims whitespace, then removes at most one leading and one trailing occurrence of the string
  /// returned by SettingsFile.ConvertChars. Exceptions from that call are swallowed, and the text
  /// is returned as far as it got.
  /// </summary>
  private static string TrimValue(string text)
  {
    int key = 6;
    if (string.IsNullOrEmpty(text))
      return text;
    text = text.Trim();
    if (string.IsNullOrEmpty(text))
      return text;
    try
    {
      if (text.StartsWith(SettingsFile.ConvertChars("\x05", key)))
        text = text.Remove(0, 1);
      if (text.EndsWith(SettingsFile.ConvertChars("\x05", key)))
        text = text.Substring(0, text.Length - 1);
    }
    catch
    {
    }
    return text;
  }

  static StringListHelper()
  {
    StringListHelper.separators = new char[1]
    {
      ';'
    };
  }

  /// <summary>
  /// Selects how FilterByMode compares entries against the given value.
  /// </summary>
  public enum MatchMode
  {
    Exact = 0,
    Partial = 1,
  }
}
