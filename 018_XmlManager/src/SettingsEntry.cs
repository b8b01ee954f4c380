using System;
using System.Globalization;
using System.Xml;

public sealed class SettingsEntry
{
	public static readonly string PathPrefix = SettingsFile.Resolve("", 0);

	public static readonly string PathSuffix = SettingsFile.Resolve("", 0);

	public static readonly string XPathFormat = SettingsFile.Resolve("", 0);

	private static readonly string TitleKey = SettingsFile.Resolve("", 0);

	private static readonly string TimestampKey = SettingsFile.Resolve("", 0);

	private static readonly string SummaryKey = SettingsFile.Resolve("", 0);

	private static readonly string NameKey = SettingsFile.Resolve("", 0);

	private static readonly string RankKey = SettingsFile.Resolve("", 0);

	private static readonly string VersionKey = SettingsFile.Resolve("", 0);

	public static readonly string DateFormat = SettingsFile.Resolve("", 0);

	private XmlNode entryNode;

	[NonSerialized]
	internal string CachedText;

	public SettingsEntry(XmlNode node)
	{
		entryNode = node;
	}

	public static bool Exists(XmlNode parent, string name)
	{
		if (Find(parent, name) == null)
		{
			return false;
		}
		return true;
	}

	public bool HasDate
	{
		get
		{
			if (DateTimeFormatter.IsUnboundedDate(Timestamp))
			{
				return true;
			}
			return false;
		}
	}

	public bool IsExpired
	{
		get
		{
			if (DateTimeFormatter.CurrentTimestamp() >= Timestamp)
			{
				return true;
			}
			return false;
		}
	}

	public DateTime Timestamp
	{
		get
		{
			DateTime result = default(DateTime);
			try
			{
				string text = XmlHelper.GetAttributeValueOrNull(entryNode, TimestampKey, true);
				if (string.IsNullOrEmpty(text))
				{
					return DateTimeFormatter.MaxDate;
				}
				if (string.Compare(text, DateTimeFormatter.BlankText, true) != 0)
				{
					result = DateTime.ParseExact(text, DateFormat, DateTimeFormatInfo.InvariantInfo);
				}
				else
				{
					result = DateTimeFormatter.MaxDate;
				}
			}
			catch
			{
				return DateTimeFormatter.MaxDate;
			}
			return result;
		}
		set
		{
			string text = value.ToString(DateFormat);
			XmlHelper.SetAttributeOrThrow(entryNode, TimestampKey, text, false);
		}
	}

	public string Title
	{
		get
		{
			string result;
			try
			{
				result = XmlHelper.GetAttributeValueOrNull(entryNode, TitleKey, false);
			}
			catch
			{
				return "";
			}
			return result;
		}
		set
		{
			if (string.IsNullOrEmpty(value))
			{
				value = "";
			}
			XmlHelper.SetAttributeOrThrow(entryNode, TitleKey, value, false);
		}
	}

	public string Summary
	{
		get
		{
			string text = null;
			try
			{
				text = XmlHelper.GetAttributeValueOrNull(entryNode, SummaryKey, false);
			}
			catch
			{
			}
			if (string.IsNullOrEmpty(text))
			{
				text = "";
			}
			return text;
		}
		set
		{
			if (string.IsNullOrEmpty(value))
			{
				value = "";
			}
			XmlHelper.SetAttributeOrThrow(entryNode, SummaryKey, value, false);
		}
	}

	public string Name
	{
		get
		{
			string result;
			try
			{
				result = XmlHelper.GetAttributeValueOrNull(entryNode, NameKey, false);
			}
			catch
			{
				return "";
			}
			return result;
		}
		set
		{
			if (string.IsNullOrEmpty(value))
			{
				value = "";
			}
			XmlHelper.SetAttributeOrThrow(entryNode, NameKey, value, false);
		}
	}

	public int Version
	{
		get
		{
			int result = 0;
			try
			{
				string text = XmlHelper.GetAttributeValueOrNull(entryNode, VersionKey, true);
				int parsed;
				if (!string.IsNullOrEmpty(text) && int.TryParse(text, out parsed))
				{
					result = parsed;
				}
			}
			catch
			{
			}
			return result;
		}
		set
		{
			if (value < 0)
			{
				value = 0;
			}
			XmlHelper.SetAttributeOrThrow(entryNode, VersionKey, value.ToString(), false);
		}
	}

	public int Rank
	{
		get
		{
			int result = 0;
			try
			{
				string text = XmlHelper.GetAttributeValueOrNull(entryNode, RankKey, true);
				int parsed;
				if (!string.IsNullOrEmpty(text) && int.TryParse(text, out parsed))
				{
					result = parsed;
				}
			}
			catch
			{
			}
			return result;
		}
		set
		{
			if (value < 0)
			{
				value = 0;
			}
			XmlHelper.SetAttributeOrThrow(entryNode, RankKey, value.ToString(), false);
		}
	}

	public static SettingsEntry Find(XmlNode parent, string name)
	{
		if (parent == null)
		{
			return null;
		}
		if (string.IsNullOrEmpty(name))
		{
			return null;
		}
		string xpath = string.Format(SettingsFile.Resolve("", 19), XPathFormat, NameKey, name);
		XmlNode xmlNode = parent.SelectSingleNode(xpath);
		if (xmlNode == null)
		{
			return null;
		}
		return new SettingsEntry(xmlNode);
	}

	public static SettingsEntry Wrap(XmlNode node)
	{
		if (node == null)
		{
			return null;
		}
		return new SettingsEntry(node);
	}
}
