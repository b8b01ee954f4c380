using System;

public class CacheEntry
{
    private object _value;
    private string _key;
    [NonSerialized]
    internal string label;

    public object Value() => _value;
    public string Key() => _key;

    /// <summary>
    /// Initialises a new instance of <see cref="CacheEntry"/> class by setting the entry value and its key.
    /// </summary>
    /// <param name="Value">Object containing the entry value</param>
    /// <param name="Key">Entry key</param>
    public CacheEntry(object Value, string Key)
    {
        _value = Value;
        _key = Key;
    }
}
