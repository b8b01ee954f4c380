using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class EntryCache
{
    public static bool Initialized = true;
    private ArrayList _scanSize;
    [NonSerialized]
    internal string title;

    public ArrayList Items()
    {
        return _scanSize;
    }

    public int Count()
    {
        if (Items() == null)
            return 0;
        return Items().Count;
    }

    /// <summary>
    /// Initialises the empty list of entries
    /// </summary>
    public EntryCache()
    {
        _scanSize = new ArrayList();
    }

    /// <summary>
    /// Adds every entry of the given list
    /// </summary>
    /// <param name="settings">List of <see cref="CacheEntry"/> objects</param>
    public void AddRange(ArrayList settings)
    {
        try
        {
            if (settings != null && settings.Count != 0)
            {
                for (int i = 0; i < settings.Count; i++)
                {
                    Add((CacheEntry)settings[i]);
                }
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Adds an entry when it has a key
    /// </summary>
    /// <param name="option">Entry to add</param>
    public void Add(CacheEntry option)
    {
        try
        {
            if (!Initialized)
                return;

            if (option != null)
            {
                if (!string.IsNullOrEmpty(option.Key()))
                {
                    this.Items().Add(option);
                }
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Adds an entry whose value is taken from the given source
    /// </summary>
    /// <param name="option">Source of the entry value, may be null</param>
    /// <param name="Key">Entry key</param>
    public void AddFromSource(IMessage option, string Key)
    {
        try
        {
            if (!Initialized)
                return;

            if (!string.IsNullOrEmpty(Key))
            {
                if (option != null)
                {
                    var userSetting = new CacheEntry(Reporter.Register(option), Key);
                    this.Items().Add(userSetting);
                }
                else
                {
                    var userSetting = new CacheEntry(null, Key);
                    this.Items().Add(userSetting);
                }
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Adds an entry holding a numeric value
    /// </summary>
    /// <param name="option">Entry value</param>
    /// <param name="Key">Entry key</param>
    public void AddWithKey(int option, string Key)
    {
        try
        {
            if (!Initialized)
                return;

            if (!string.IsNullOrEmpty(Key))
            {
                var userSetting = new CacheEntry(option, Key);
                this.Items().Add(userSetting);
            }
        }
        catch
        {
        }
    }
}
