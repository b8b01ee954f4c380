using System;
using System.Globalization;
using System.Xml;

internal class DateHeaderParser
{
	private static string overLimitText = "M.Label.OverLimit";

	private static string outputFormat = "M.Label.MMMMyyyy";

	private static string[] inputFormats = new string[]
	{
		"M.Label.MMMM",
		"M.Label.MMMM>yyyy",
		"M.Label.MMMM-yyyy",
		"M.Label.MMMM/yyyy",
		"M.Label.MMMM yyyy",
		"M.Label.MM/yyyy",
		"M.Label.M/yyyy"
	};

	public bool IsWithinRange(string value)
	{
		return !string.IsNullOrEmpty(value) && string.Compare(value, this.Name) >= 0 && string.Compare(value, this.Label) <= 0;
	}

	public bool IsBeforeOrEqualTo(string value)
	{
		return !string.IsNullOrEmpty(value) && string.Compare(this.ResolveValue, value) > 0;
	}

	public string[] GetAliases()
	{
		return this.Aliases;
	}

	public DateHeaderParser(string source, string name, string label, string[] aliases)
	{
		this.Source = source;
		this.Name = name;
		this.Label = label;
		this.Aliases = aliases;
		this.Origin = StringArrayUtils.JoinValues(this.Aliases);
		this.Pattern = null;
		if (string.Compare(this.Source, "M.Label") != 0)
		{
			this.Pattern = DateHeaderParser.ExtractFromXml(this.Origin);
		}
		if (string.IsNullOrEmpty(this.Source))
		{
			this.Source = DateHeaderParser.ParseDate(this.Aliases);
			if (string.Compare(this.Source, "M.Label") == 0)
			{
				string text = DateHeaderParser.ClassifyByMarkers(this.Aliases);
				if (!string.IsNullOrEmpty(text))
				{
					this.Source = text;
				}
			}
		}
	}

	public static string ExtractFromXml(string text)
	{
		try
		{
			if (!string.IsNullOrEmpty(text) && !text.Contains("M.Label"))
			{
				XmlDocument xmlDocument = new XmlDocument();
				xmlDocument.XmlResolver = null;
				xmlDocument.LoadXml(text);
				if (xmlDocument.DocumentElement != null && xmlDocument.DocumentElement.Name == "DateTime")
				{
					XmlAttributeCollection attributes = xmlDocument.DocumentElement.Attributes;
					if (attributes != null)
					{
						XmlAttribute xmlAttribute = attributes["Label"];
						if (xmlAttribute == null)
						{
							xmlAttribute = attributes["Text"];
						}
						if (xmlAttribute != null)
						{
							string value = xmlAttribute.Value;
							if (value != null && value.Contains("M.Label"))
							{
								return value;
							}
						}
					}
				}
			}
			return null;
		}
		catch
		{
		}
		return null;
	}

	public static string ParseDate(string[] lines)
	{
		DateTimeStyles allowWhiteSpaces = DateTimeStyles.AllowWhiteSpaces;
		string[] array = lines;
		for (int i = 0; i < array.Length; i++)
		{
			string line = array[i];
			try
			{
				string text = line.ToLower();
				string marker = "M.Label";
				int start = text.IndexOf(marker);
				if (start < 0)
				{
					continue;
				}
				int end = line.IndexOf("M.Label", start + marker.Length);
				if (end < 0 || end < start)
				{
					continue;
				}
				string text2 = DateTime.ParseExact(DateHeaderParser.KeepFirstTokens(DateHeaderParser.NormalizeText(line.Substring(end + 1).Replace('>', ' ').Replace('-', ' ').Replace('/', ' '))), DateHeaderParser.inputFormats, new CultureInfo("M.Label"), allowWhiteSpaces).ToString(DateHeaderParser.outputFormat);
				return text2;
			}
			catch
			{
			}
		}
		return null;
	}

	public static string ClassifyByMarkers(string[] lines)
	{
		int count = 0;
		string[] array = lines;
		for (int i = 0; i < array.Length; i++)
		{
			string text = array[i];
			try
			{
				if (text.ToLower().Contains("M.Label"))
				{
					count++;
				}
			}
			catch
			{
			}
		}
		switch (count)
		{
		case 0:
			return DateHeaderParser.overLimitText;
		case 1:
			return "M.Label";
		case 2:
			return "M.Label";
		default:
			return "M.Label";
		}
	}

	private static string NormalizeText(string text)
	{
		if (!string.IsNullOrEmpty(text))
		{
			text = text.Replace("M.Label", "M.Label");
			text = text.Replace("M.Label", "M.Label");
			text = text.Replace("M.Label", "M.Label");
		}
		return text;
	}

	private static string KeepFirstTokens(string text)
	{
		if (!string.IsNullOrEmpty(text))
		{
			text = text.Trim();
			string[] array = text.Split(new char[]
			{
				' '
			}, StringSplitOptions.RemoveEmptyEntries);
			if (array != null && array.Length > 3)
			{
				for (int i = 3; i < array.Length; i++)
				{
					array[i] = null;
				}
				array = StringArrayUtils.RemoveEmptyStrings(array);
				text = StringArrayUtils.JoinNonEmpty("M.Label", array);
			}
		}
		return text;
	}

	public string Name { get; private set; }

	public string Label { get; private set; }

	public string[] Aliases { get; private set; }

	public string Origin { get; private set; }

	public string Source { get; private set; }

	public string Pattern { get; private set; }

	public string ResolveValue
	{
		get
		{
			if (!string.IsNullOrEmpty(this.Pattern))
			{
				return this.Pattern;
			}
			if (!string.IsNullOrEmpty(this.Source))
			{
				return this.Source;
			}
			return DateHeaderParser.overLimitText;
		}
	}

	public static string Resolve(string source, string[] lines)
	{
		string joined = StringArrayUtils.JoinValues(lines);
		if (string.Compare(source, "M.Label") != 0)
		{
			string pattern = DateHeaderParser.ExtractFromXml(joined);
			if (!string.IsNullOrEmpty(pattern))
			{
				return pattern;
			}
		}
		string date = DateHeaderParser.ParseDate(lines);
		if (!string.IsNullOrEmpty(date))
		{
			return date;
		}
		if (string.Compare(source, "M.Label") == 0)
		{
			string marker = DateHeaderParser.ClassifyByMarkers(lines);
			if (!string.IsNullOrEmpty(marker))
			{
				return marker;
			}
		}
		return DateHeaderParser.overLimitText;
	}
}
