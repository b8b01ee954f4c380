using System;
using System.Collections.Generic;
using System.IO;

/// <summary>Splits, joins and edits ';'-separated path lists such as PATH.</summary>
public static class PathSplitter
{
	public enum ListPosition
	{
		Start,
		End
	}

	private static readonly StringComparer Same = StringComparer.OrdinalIgnoreCase;

	/// <summary>The entries of a list value (empty entries dropped).</summary>
	public static string[] Split(string value)
	{
		if (string.IsNullOrEmpty(value))
		{
			return new string[0];
		}
		return value.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
	}

	/// <summary>The entries that are not empty.</summary>
	public static string[] WithoutEmpty(string[] items)
	{
		List<string> result = new List<string>();
		if (items != null)
		{
			foreach (string item in items)
			{
				if (!string.IsNullOrEmpty(item))
				{
					result.Add(item);
				}
			}
		}
		return result.ToArray();
	}

	/// <summary>True for no entries.</summary>
	public static bool IsNullOrEmpty(string[] items)
	{
		return items == null || items.Length == 0;
	}

	/// <summary>The entry that is the value (in normal form), or null.</summary>
	public static string FindEntry(string[] items, string value)
	{
		int index = IndexOf(items, value);
		return index < 0 ? null : items[index];
	}

	/// <summary>The list value of the entries.</summary>
	public static string Join(string[] items)
	{
		return items == null ? "" : string.Join(";", items);
	}

	/// <summary>One entry in the form used to compare: expanded, unquoted, without a trailing separator.</summary>
	private static string Normal(string entry)
	{
		if (entry == null)
		{
			return "";
		}
		string text = Environment.ExpandEnvironmentVariables(entry.Trim().Trim('"')).Trim();
		return text.Length > 3 ? text.TrimEnd('\\', '/') : text;
	}

	/// <summary>The entries expanded (environment references resolved, quotes removed).</summary>
	public static string[] Expand(string[] items)
	{
		if (items == null)
		{
			return new string[0];
		}
		string[] result = new string[items.Length];
		for (int i = 0; i < items.Length; i++)
		{
			result[i] = items[i] == null ? "" : Environment.ExpandEnvironmentVariables(items[i].Trim().Trim('"'));
		}
		return result;
	}

	/// <summary>The entries in compare form.</summary>
	public static string[] Normalize(string[] items)
	{
		if (items == null)
		{
			return new string[0];
		}
		string[] result = new string[items.Length];
		for (int i = 0; i < items.Length; i++)
		{
			result[i] = Normal(items[i]);
		}
		return result;
	}

	/// <summary>Index of the entry that is the value (compared in normal form), or -1.</summary>
	public static int IndexOf(string[] items, string value)
	{
		if (items == null)
		{
			return -1;
		}
		string wanted = Normal(value);
		for (int i = 0; i < items.Length; i++)
		{
			if (Same.Equals(Normal(items[i]), wanted))
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>True when the value is one of the entries.</summary>
	public static bool Contains(string[] items, string value) { return IndexOf(items, value) >= 0; }

	/// <summary>The entries without those equal (ignoring case) to the value.</summary>
	public static string[] RemoveLiteral(string[] items, string value)
	{
		List<string> result = new List<string>();
		if (items != null)
		{
			foreach (string item in items)
			{
				if (!Same.Equals(item == null ? null : item.Trim(), value == null ? null : value.Trim()))
				{
					result.Add(item);
				}
			}
		}
		return result.ToArray();
	}

	/// <summary>The entries without those that are the value in normal form.</summary>
	public static string[] Remove(string[] items, string value)
	{
		List<string> result = new List<string>();
		if (items != null)
		{
			string wanted = Normal(value);
			foreach (string item in items)
			{
				if (!Same.Equals(Normal(item), wanted))
				{
					result.Add(item);
				}
			}
		}
		return result.ToArray();
	}

	public static string[] Apply(string[] items, string value) { return Remove(items, value); }

	/// <summary>The entries without repeats (first one kept).</summary>
	public static string[] WithoutRepeats(string[] items)
	{
		List<string> result = new List<string>();
		if (items != null)
		{
			foreach (string item in items)
			{
				if (!string.IsNullOrEmpty(item) && IndexOf(result.ToArray(), item) < 0)
				{
					result.Add(item);
				}
			}
		}
		return result.ToArray();
	}

	/// <summary>Both lists, one after the other.</summary>
	public static string[] Concat(string[] first, string[] second)
	{
		List<string> result = new List<string>();
		if (first != null)
		{
			result.AddRange(first);
		}
		if (second != null)
		{
			result.AddRange(second);
		}
		return result.ToArray();
	}

	/// <summary>The value added at the start or the end, unless it is there already.</summary>
	public static string[] Add(string[] items, string value, ListPosition position)
	{
		if (items == null)
		{
			items = new string[0];
		}
		if (string.IsNullOrEmpty(value) || Contains(items, value))
		{
			return items;
		}
		List<string> result = new List<string>(items);
		if (position == ListPosition.Start)
		{
			result.Insert(0, value);
		}
		else
		{
			result.Add(value);
		}
		return result.ToArray();
	}

	public static string[] Add(string[] items, string value) { return Add(items, value, ListPosition.End); }

	/// <summary>The entries of a list value that contain the text (and, when given, also the second text).</summary>
	public static string[] EntriesContaining(string value, string text, string also)
	{
		List<string> result = new List<string>();
		foreach (string item in Split(value))
		{
			if ((string.IsNullOrEmpty(text) || item.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0)
				&& (string.IsNullOrEmpty(also) || item.IndexOf(also, StringComparison.OrdinalIgnoreCase) >= 0))
			{
				result.Add(item);
			}
		}
		return result.ToArray();
	}
}
