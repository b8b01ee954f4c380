/*
 * Reads an environment variable at the given target, rewrites it as a whole string or as a list
 * handled by PathSplitter (split, edit, join), and writes it back at the same target. A failed
 * read is swallowed, so the value then counts as null. A failed write is rethrown as a new
 * Exception that carries only a decoded prefix and the original message, not the inner exception.
 * The list methods also adjust the trailing decoded suffix of the joined text before writing.
 */
using System;

public static class EnvVarEditor
{
  /// <summary>
  /// An empty or unreadable current value is replaced outright by value. Otherwise both strings
  /// first get the key-16 decoded suffix if they lack it, then are joined: any mode other than
  /// Value0 appends (old S, then new S), and Value0 prepends. For example, old "A" and new "B" give
  /// "A"+S+"B"+S. Returns true after a successful write and otherwise throws.
  /// </summary>
  public static bool UpdateVariable(EnvironmentVariableTarget target, string name, string value, DisplayMode mode)
  {
    bool result = false;
    string str1 = null;
    string str2 = null;
    try
    {
      str2 = Environment.GetEnvironmentVariable(name, target);
    }
    catch
    {
    }
    if (string.IsNullOrEmpty(str2))
    {
      str1 = value;
    }
    else
    {
      // value must be non-null on this branch, since EndsWith is called on it.
      if (!value.EndsWith(TimestampForm.DecodeString("", 16)))
        value = value + TimestampForm.DecodeString("", 16);
      if (!str2.EndsWith(TimestampForm.DecodeString("", 16)))
        str2 = str2 + TimestampForm.DecodeString("", 16);
      if (mode != DisplayMode.Value0)
        str1 = str2 + value;
      else
        str1 = value + str2;
    }
    try
    {
      Environment.SetEnvironmentVariable(name, str1, target);
      result = true;
    }
    catch (Exception ex)
    {
      throw new Exception(TimestampForm.DecodeString("", 16) + ex.Message);
    }
    return result;
  }

  /// <summary>
  /// Throws when the split list is empty, when Remove drops nothing, or when the result is empty
  /// and name matches the decoded name (case-insensitive). Otherwise it writes the joined
  /// remainder.
  /// </summary>
  public static bool RemovePathEntry(EnvironmentVariableTarget target, string name, string value)
  {
    string[] remaining;
    string str1 = null;
    string str2 = null;
    try
    {
      str1 = Environment.GetEnvironmentVariable(name, target);
    }
    catch
    {
    }
    string[] items = PathSplitter.Split(str1);
    if (PathSplitter.IsNullOrEmpty(items))
      throw new Exception(TimestampForm.DecodeString("", 9) + name + TimestampForm.DecodeString("", 9));
    remaining = PathSplitter.Remove(items, value);
    // Equal lengths mean no entry matched, so the variable is left untouched and the caller gets
    // an exception rather than a silent success.
    if (items.Length == remaining.Length)
      throw new Exception(TimestampForm.DecodeString("", 9) + name + TimestampForm.DecodeString("", 9));
    str2 = PathSplitter.Join(remaining);
    if (string.Compare(name, TimestampForm.DecodeString("", 9), true) == 0 && string.IsNullOrEmpty(str2))
      throw new Exception(TimestampForm.DecodeString("", 9) + name + TimestampForm.DecodeString("", 9));
    // With one item left, a matching trailing suffix is cut by exactly one character. With several
    // items, the suffix is appended if missing.
    if (remaining.Length == 1)
    {
      if (str2.EndsWith(TimestampForm.DecodeString("", 9)))
        str2 = str2.Substring(0, str2.Length - 1);
    }
    else if (remaining.Length > 1 && !str2.EndsWith(TimestampForm.DecodeString("", 9)))
    {
      str2 += TimestampForm.DecodeString("", 9);
    }
    try
    {
      Environment.SetEnvironmentVariable(name, str2, target);
      return true;
    }
    catch (Exception ex)
    {
      throw new Exception(TimestampForm.DecodeString("", 9) + ex.Message);
    }
  }

  /// <summary>
  /// Same flow as RemovePathEntry with key 15, except that entries are dropped through
  /// PathSplitter.RemoveLiteral instead of Remove.
  /// </summary>
  public static bool RemoveListItem(EnvironmentVariableTarget target, string name, string value)
  {
    string[] strArray1;
    string str1 = null;
    string str2 = null;
    try
    {
      str1 = Environment.GetEnvironmentVariable(name, target);
    }
    catch
    {
    }
    string[] items = PathSplitter.Split(str1);
    if (PathSplitter.IsNullOrEmpty(items))
      throw new Exception(TimestampForm.DecodeString("", 15) + name + TimestampForm.DecodeString("", 15));
    strArray1 = PathSplitter.RemoveLiteral(items, value);
    if (items.Length == strArray1.Length)
      throw new Exception(TimestampForm.DecodeString("", 15) + name + TimestampForm.DecodeString("", 15));
    str2 = PathSplitter.Join(strArray1);
    if (string.Compare(name, TimestampForm.DecodeString("", 15), true) == 0 && string.IsNullOrEmpty(str2))
      throw new Exception(TimestampForm.DecodeString("", 15) + name + TimestampForm.DecodeString("", 15));
    if (strArray1.Length == 1)
    {
      if (str2.EndsWith(TimestampForm.DecodeString("", 15)))
        str2 = str2.Substring(0, str2.Length - 1);
    }
    else if (strArray1.Length > 1 && !str2.EndsWith(TimestampForm.DecodeString("", 15)))
    {
      str2 += TimestampForm.DecodeString("", 15);
    }
    try
    {
      Environment.SetEnvironmentVariable(name, str2, target);
      return true;
    }
    catch (Exception ex)
    {
      throw new Exception(TimestampForm.DecodeString("", 15) + ex.Message);
    }
  }

  /// <summary>
  /// An empty or unreadable variable throws instead of starting a new list, so this can only extend
  /// an existing one.
  /// </summary>
  public static bool AddListItem(EnvironmentVariableTarget target, string name, string value, PathSplitter.ListPosition position)
  {
    string[] strArray1;
    string str1 = null;
    string str2 = null;
    try
    {
      str2 = Environment.GetEnvironmentVariable(name, target);
    }
    catch
    {
    }
    string[] strArray2 = PathSplitter.Split(str2);
    if (PathSplitter.IsNullOrEmpty(strArray2))
      throw new Exception(TimestampForm.DecodeString("", 0) + name + TimestampForm.DecodeString("", 0));
    strArray1 = PathSplitter.Add(strArray2, value, position);
    // An unchanged length returns true without writing, so the variable keeps its exact current
    // text.
    if (strArray2.Length == strArray1.Length)
      return true;
    str1 = PathSplitter.Join(strArray1);
    if (string.Compare(name, TimestampForm.DecodeString("", 0), true) == 0 && string.IsNullOrEmpty(str1))
      throw new Exception(TimestampForm.DecodeString("", 0) + name + TimestampForm.DecodeString("", 0));
    if (strArray1.Length == 1)
    {
      if (str1.EndsWith(TimestampForm.DecodeString("", 0)))
        str1 = str1.Substring(0, str1.Length - 1);
    }
    else if (strArray1.Length > 1 && !str1.EndsWith(TimestampForm.DecodeString("", 0)))
    {
      str1 += TimestampForm.DecodeString("", 0);
    }
    try
    {
      Environment.SetEnvironmentVariable(name, str1, target);
      return true;
    }
    catch (Exception ex)
    {
      throw new Exception(TimestampForm.DecodeString("", 0) + ex.Message);
    }
  }

  /// <summary>
  /// A null read (absent or unreadable) counts as success with no write. Otherwise the variable is
  /// set to the empty string, which SetEnvironmentVariable treats as deleting it.
  /// </summary>
  public static bool TryClearVariable(EnvironmentVariableTarget target, string name)
  {
    string str1 = null;
    try
    {
      str1 = Environment.GetEnvironmentVariable(name, target);
    }
    catch
    {
    }
    if (str1 == null)
      return true;
    try
    {
      Environment.SetEnvironmentVariable(name, "", target);
      return true;
    }
    catch (Exception ex)
    {
      throw new Exception(TimestampForm.DecodeString("", 4) + ex.Message);
    }
  }

  /// <summary>
  /// An empty current value is simply replaced by newValue. Otherwise only the first index that
  /// IndexOf reports for oldValue is overwritten, and a missing oldValue throws.
  /// </summary>
  public static bool ReplaceListItem(
    EnvironmentVariableTarget target,
    string name,
    string oldValue,
    string newValue)
  {
    string[] strArray1;
    string str1 = null;
    string str2 = null;
    int index;
    try
    {
      str1 = Environment.GetEnvironmentVariable(name, target);
    }
    catch
    {
    }
    if (string.IsNullOrEmpty(str1))
    {
      str2 = newValue;
    }
    else
    {
      strArray1 = PathSplitter.Split(str1);
      index = PathSplitter.IndexOf(strArray1, oldValue);
      if (index < 0)
        throw new Exception(TimestampForm.DecodeString("", 15) + name + TimestampForm.DecodeString("", 15));
      // The replacement is made in place in the split array, so order and the other entries are
      // kept.
      strArray1[index] = newValue;
      str2 = PathSplitter.Join(strArray1);
      if (string.IsNullOrEmpty(str2))
        throw new Exception(TimestampForm.DecodeString("", 15) + name + TimestampForm.DecodeString("", 15));
      // Unlike the remove and add methods, a single-item result is not trimmed. Only multi-item
      // results get the suffix.
      if (strArray1.Length > 1 && !str2.EndsWith(TimestampForm.DecodeString("", 15)))
        str2 = str2 + TimestampForm.DecodeString("", 15);
    }
    try
    {
      Environment.SetEnvironmentVariable(name, str2, target);
    }
    catch (Exception ex)
    {
      throw new Exception(TimestampForm.DecodeString("", 15) + ex.Message);
    }
    return true;
  }

  /// <summary>
  /// Writes value unchanged, with no reading or list handling. Failures are wrapped with the key-2
  /// decoded prefix.
  /// </summary>
  public static bool SetVariable(EnvironmentVariableTarget target, string name, string value)
  {
    try
    {
      Environment.SetEnvironmentVariable(name, value, target);
    }
    catch (Exception ex)
    {
      throw new Exception(TimestampForm.DecodeString("", 2) + ex.Message);
    }
    return true;
  }
}
