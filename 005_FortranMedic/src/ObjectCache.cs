/*
 * Keeps FileRecord objects in one static, key-sorted list shared by all callers; Find never
 * returns null, and two sweeps call a method on every stored record.
 */
using System;
using System.Collections;

public class ObjectCache
{
	private static SortedList entries = new SortedList();

	[NonSerialized]
	internal string tag;

	public static FileRecord Find(string key)
	{
		if (string.IsNullOrEmpty(key))
		{
			// A null or empty key gets a fresh record.
			return new FileRecord();
		}
		int index = entries.IndexOfKey(key);
		if (index >= 0)
		{
			return (FileRecord)entries.GetByIndex(index);
		}
		return new FileRecord();
	}

	public static void Store(string key, FileRecord record)
	{
		if (record == null)
		{
			return;
		}
		if (string.IsNullOrEmpty(key))
		{
			return;
		}
		// SortedList.Add throws on an existing key, so the old entry is removed first.
		if (entries.ContainsKey(key))
		{
			entries.Remove(key);
		}
		entries.Add(key, record);
	}

	public static void ResetEntries()
	{
		foreach (DictionaryEntry dictionaryEntry in entries)
		{
			// Swallowing each record's exception lets the sweep reach the rest.
			try
			{
				((FileRecord)dictionaryEntry.Value).GetFailedState();
			}
			catch
			{
			}
		}
	}

	public static void FlushEntries()
	{
		foreach (DictionaryEntry dictionaryEntry in entries)
		{
			try
			{
				((FileRecord)dictionaryEntry.Value).Initialize();
			}
			catch
			{
			}
		}
	}
}
