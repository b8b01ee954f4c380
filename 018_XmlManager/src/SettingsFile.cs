/*
 * Parses a text block into a sorted key-to-value table. Load takes the part of the text between an
 * opening marker and a closing marker, splits it into records on brace characters, and pulls a key
 * field and a value field out of each record through GetField, MapKey and Unquote. The table is a
 * SortedList, so Keys and Values come back in key order and at matching positions. Each call to
 * Load replaces the previous table.
 */
using System;
using System.Collections;

public partial class SettingsFile
{
    /// <summary>
    /// Holds keys in sorted order, and only the first record with a given key is kept.
    /// </summary>
    private SortedList _values;
    private string _text;

    public SettingsFile()
    {
        _text = null;
        _values = new SortedList();
    }

    public int Count
    {
        get
        {
            if (_values == null)
                return 0;
            return _values.Count;
        }
    }

    /// <summary>
    /// Returns an empty array rather than null when there is no table, when there are no entries,
    /// or when copying fails.
    /// </summary>
    public string[] Keys
    {
        get
        {
            try
            {
                if (_values == null)
                    return new string[0];

                int count = _values.Count;
                if (count == 0)
                    return new string[0];

                return CopyToArray(_values.GetKeyList(), count);
            }
            catch
            {
                return new string[0];
            }
        }
    }

    /// <summary>
    /// Element i belongs to element i of Keys, because both lists come from the same SortedList.
    /// </summary>
    public string[] Values
    {
        get
        {
            try
            {
                if (_values == null)
                    return new string[0];

                int count = _values.Count;
                if (count == 0)
                    return new string[0];

                return CopyToArray(_values.GetValueList(), count);
            }
            catch
            {
                return new string[0];
            }
        }
    }

    /// <summary>
    ///  Parses the text and collects the key and value fields of each record.
    /// </summary>
    public void Load(string text, string keyName, string valueName)
    {
        // The old table is dropped before the input is checked, so a null or empty text leaves an
        // empty table, and a missing field name throws only after that reset.
        _text = text;
        _values = new SortedList(10);

        if (string.IsNullOrEmpty(_text))
            return;
        if (string.IsNullOrEmpty(keyName))
            throw new Exception("");
        if (string.IsNullOrEmpty(valueName))
            throw new Exception("");

        string body = ExtractBody(_text);
        if (string.IsNullOrEmpty(body))
            return;

        body = body.Replace("", "");
        // For example, a body of {a}{b} gives the two records a and b, and the empty pieces
        // between adjacent braces are dropped.
        string[] records = body.Split(new char[] { '{', '}' }, StringSplitOptions.RemoveEmptyEntries);

        for (int index = 0; index < records.Length; index++)
        {
            string record = records[index];
            string key = GetField(record, keyName);
            key = MapKey(key);
            string value = GetField(record, valueName);

            // Records with no key field, or whose key maps to null or empty, are skipped, and a
            // repeated key keeps its first value.
            if (string.IsNullOrEmpty(key))
                continue;
            if (_values.ContainsKey(key))
                continue;

            _values.Add(key, value);
        }
    }

    /// <summary>
    /// Each element is cast to string, so a non-string element throws, which the Keys and Values
    /// getters turn into an empty array.
    /// </summary>
    private static string[] CopyToArray(IList list, int count)
    {
        string[] result = new string[count];
        for (int index = 0; index < count; index++)
            result[index] = (string)list[index];
        return result;
    }

    private static string MapKey(string key)
    {
        if (string.IsNullOrEmpty(key))
            return key;
        if (string.Compare(key, "") == 0)
            return "";
        if (string.Compare(key, "") == 0)
            return "";
        if (string.Compare(key, "") == 0)
            return "";
        return key;
    }

    private static string GetField(string record, string name)
    {
        if (string.IsNullOrEmpty(record))
            return null;
        if (string.IsNullOrEmpty(name))
            throw new Exception("");

        string marker = name + "";
        int position = record.IndexOf(marker);
        if (position < 0)
            return null;

        // The value runs from just after the marker up to the next terminator, or to the end of
        // the record if no terminator follows.
        int start = position + marker.Length;
        int end = record.IndexOf("", start);
        string value;
        if (end >= 0)
            value = record.Substring(start, end - start);
        else
            value = record.Substring(start);

        if (value != null)
            value = value.Trim();

        value = Unquote(value);
        return value;
    }

    private static string Unquote(string value)
    {
        if (string.IsNullOrEmpty(value))
            return value;
        if (!value.StartsWith(""))
            return value;
        if (!value.EndsWith(""))
            return value;

        // A two-character value becomes empty, and a longer one loses its first and last
        // character.
        if (value.Length == 2)
            value = "";
        else
            value = value.Substring(1, value.Length - 2);
        return value;
    }

    private static string ExtractBody(string text)
    {
        string open = "";
        string close = "";

        if (string.IsNullOrEmpty(text))
            return text;

        int first = text.IndexOf(open);
        // Text with no opening marker, or with no closing marker after it, throws instead of
        // giving an empty body.
        if (first < 0)
            throw new Exception("");

        int last = text.IndexOf(close, first + 1);
        if (last < 0)
            throw new Exception("");

        return text.Substring(first + 1, last - first - 1);
    }
}
