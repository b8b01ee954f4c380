using System;
using System.Globalization;
using System.Xml;

public partial class ArticleRecord
{
	public DateTime GetStartTime()
	{
		try
		{
			XmlNode xmlNode = XmlHelper.FindChildNode(this.dateNode2, StringTable3.Fragment46);
			if (xmlNode == null)
			{
				return DateTimeFormatter.MaxDate;
			}
			string text = XmlHelper.GetNodeValue(xmlNode);
			if (string.IsNullOrEmpty(text))
			{
				return DateTimeFormatter.MaxDate;
			}
			if (string.Compare(text, DateTimeFormatter.BlankText, true) == 0)
			{
				return DateTimeFormatter.MaxDate;
			}
			return DateTime.ParseExact(text, this.DateFormat, CultureInfo.InvariantCulture.DateTimeFormat);
		}
		catch
		{
		}
		return DateTimeFormatter.MaxDate;
	}

	public void SetStartTime(DateTime value)
	{
		string text = value.ToString(this.DateFormat);
		XmlHelper.AddElement(this.dateNode2, StringTable3.Fragment46, text, true);
	}

	public DateTime GetEndTime()
	{
		try
		{
			XmlNode xmlNode = XmlHelper.FindChildNode(this.dateNode2, StringTable3.Fragment47);
			if (xmlNode == null)
			{
				return DateTimeFormatter.MaxDate;
			}
			string text = XmlHelper.GetNodeValue(xmlNode);
			if (string.IsNullOrEmpty(text))
			{
				return DateTimeFormatter.MaxDate;
			}
			if (string.Compare(text, DateTimeFormatter.BlankText, true) == 0)
			{
				return DateTimeFormatter.MaxDate;
			}
			return DateTime.ParseExact(text, this.DateFormat, CultureInfo.InvariantCulture.DateTimeFormat);
		}
		catch
		{
		}
		return DateTimeFormatter.MaxDate;
	}

	public void SetEndTime(DateTime value)
	{
		string text = value.ToString(this.DateFormat);
		XmlHelper.AddElement(this.dateNode2, StringTable3.Fragment47, text, true);
	}

	public TimeSpan GetElapsed()
	{
		TimeSpan timeSpan;
		try
		{
			DateTime dateTime = this.Created();
			timeSpan = dateTime.Subtract(this.Modified());
		}
		catch
		{
			timeSpan = new TimeSpan(0, 0, 0);
		}
		return timeSpan;
	}

	public string GetName()
	{
		return XmlHelper.GetValueOrDefault(this.valueNode, StringTable3.Fragment37, SettingsFile.ConvertChars("", 7));
	}

	private void SetName(string value)
	{
		XmlHelper.AddElement(this.valueNode, StringTable3.Fragment37, value, true);
	}

	public string GetAlias()
	{
		return XmlHelper.GetValueOrDefault(this.valueNode, StringTable3.Fragment38, SettingsFile.ConvertChars("", 7));
	}

	private void SetAlias(string value)
	{
		XmlHelper.AddElement(this.valueNode, StringTable3.Fragment38, value, true);
	}

	public string GetCategory()
	{
		return XmlHelper.GetValueOrDefault(this.valueNode, StringTable3.Fragment39, SettingsFile.ConvertChars("", 6));
	}

	private void SetCategory(string value)
	{
		XmlHelper.AddElement(this.valueNode, StringTable3.Fragment39, value, true);
	}

	public string GetOwner()
	{
		return XmlHelper.GetValueOrDefault(this.valueNode, StringTable3.Fragment40, SettingsFile.ConvertChars("", 6));
	}

	private void SetOwner(string value)
	{
		XmlHelper.AddElement(this.valueNode, StringTable3.Fragment40, value, true);
	}

	public int GetPriority()
	{
		int result = -1;
		try
		{
			string text = XmlHelper.GetValueOrDefault(this.valueNode, StringTable3.Fragment41, null);
			if (text != null)
			{
				return int.Parse(text, CultureInfo.InvariantCulture);
			}
		}
		catch
		{
		}
		return result;
	}

	private void SetPriority(int value)
	{
		XmlHelper.AddElement(this.valueNode, StringTable3.Fragment41, value.ToString(), true);
	}

	public string GetPriorityText()
	{
		string fallback = SettingsFile.ConvertChars("", 5);
		try
		{
			string text = XmlHelper.GetValueOrDefault(this.valueNode, StringTable3.Fragment41, null);
			if (text != null && int.Parse(text, CultureInfo.InvariantCulture) >= 0)
			{
				return text;
			}
		}
		catch
		{
		}
		return fallback;
	}

	private void SetPriorityText(string value)
	{
		XmlHelper.AddElement(this.valueNode, StringTable3.Fragment41, value, true);
	}

	public int GetRank()
	{
		int result = -1;
		try
		{
			string text = XmlHelper.GetValueOrDefault(this.valueNode, StringTable3.Fragment42, null);
			if (text != null)
			{
				return int.Parse(text, CultureInfo.InvariantCulture);
			}
		}
		catch
		{
		}
		return result;
	}

	private void SetRank(int value)
	{
		XmlHelper.AddElement(this.valueNode, StringTable3.Fragment42, value.ToString(), true);
	}

	public string GetRankText()
	{
		string fallback = SettingsFile.ConvertChars("", 10);
		try
		{
			string text = XmlHelper.GetValueOrDefault(this.valueNode, StringTable3.Fragment42, null);
			if (text != null && int.Parse(text, CultureInfo.InvariantCulture) >= 0)
			{
				return text;
			}
		}
		catch
		{
		}
		return fallback;
	}

	private void SetRankText(string value)
	{
		XmlHelper.AddElement(this.valueNode, StringTable3.Fragment42, value, true);
	}

	public string GetAttributeValue()
	{
		string text = SettingsFile.ConvertChars("", 2);
		try
		{
			text = this.attributeNode.Attributes[SettingsFile.ConvertChars("", 2)].Value.Trim();
		}
		catch
		{
		}
		return text;
	}

	public void SetAttributeValue(string value)
	{
		XmlHelper.SetAttributeOrThrow(this.attributeNode, SettingsFile.ConvertChars("", 2), value, false);
	}

	public void WriteFlag(string name, bool value)
	{
		this.WriteAttribute(name, value.ToString());
	}

	public void WriteAttribute(string name, string value)
	{
		if (this.attributeNode == null)
		{
			return;
		}
		if (value == null)
		{
			value = "";
		}
		XmlHelper.SetCDataValue(this.attributeNode, name, value, false);
	}

	public string ReadAttribute(string name, bool flag)
	{
		if (string.IsNullOrEmpty(name))
		{
			throw new Exception(SettingsFile.ConvertChars("", 18));
		}
		if (this.attributeNode == null)
		{
			throw new Exception(SettingsFile.ConvertChars("", 18) + name + SettingsFile.ConvertChars("", 18));
		}
		string result;
		try
		{
			string text = XmlHelper.ReadAttributeValue(this.attributeNode, name, flag, true);
			if (text != null)
			{
				text = text.Trim();
			}
			result = text;
		}
		catch
		{
			throw new Exception(SettingsFile.ConvertChars("", 18) + name + SettingsFile.ConvertChars("", 18));
		}
		return result;
	}

	public long GetSize()
	{
		return this.s();
	}
}
