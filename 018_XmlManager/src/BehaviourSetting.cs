/*
 * Wraps one XML settings node and converts its attribute text to and from typed values. Instances
 * come only from Find, which looks up a child node under a parent by name, or from FromNode, which
 * wraps a given node; both return null instead of throwing. Each typed reader gets the raw text
 * with ReadString, checks the declared kind from ReadValueType, then parses the text. Writers turn
 * the value into text and set an attribute on the same node.
 */
using System;
using System.Globalization;
using System.Xml;

public sealed class BehaviourSetting
{
	/// <summary>
	/// Any failure of ReadBool becomes false, whether the value is missing, the kind is not Bool or
	/// the text will not parse. Callers therefore cannot tell a stored false from an error.
	/// </summary>
	public bool TryReadBool()
	{
		bool result;
		try
		{
			result = this.ReadBool();
		}
		catch
		{
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Never throws: an absent or empty attribute, or an exception while reading or parsing it,
	/// yields ValueKind.Unknown, which ParseValueKind also gets as its fallback.
	/// </summary>
	public ValueKind ReadValueType()
	{
		string text = null;
		ValueKind kind = ValueKind.Unknown;
		try
		{
			text = XmlHelper.GetAttributeValueOrNull(this.node, SettingsFile.ConvertChars("", 0), true);
			if (string.IsNullOrEmpty(text))
			{
				return kind;
			}
			kind = EnumExtensions.ParseValueKind(text, kind);
		}
		catch
		{
		}
		return kind;
	}

	public void WriteValueType(ValueKind kind)
	{
		string value = EnumExtensions.ToValueText(kind);
		XmlHelper.SetAttributeOrThrow(this.node, SettingsFile.ConvertChars("", 11), value, false);
	}

	/// <summary>
	/// Returns null both when the attribute is absent and when reading it throws; the typed readers
	/// below treat null as a missing value.
	/// </summary>
	public string ReadString()
	{
		string result;
		try
		{
			result = XmlHelper.GetAttributeValueOrNull(this.node, SettingsFile.ConvertChars("", 2), false);
		}
		catch
		{
			result = null;
		}
		return result;
	}

	public void WriteString(string value)
	{
		XmlHelper.SetAttributeOrThrow(this.node, SettingsFile.ConvertChars("", 11), value, false);
	}

	/// <summary>
	/// Throws ArgumentNullException when there is no value and FormatException when the declared
	/// kind is not String.
	/// </summary>
	public string ReadRequiredString()
	{
		string text = this.ReadString();
		if (this.ReadString() == null)
		{
			throw new ArgumentNullException(SettingsFile.ConvertChars("", 2));
		}
		if (this.ReadValueType() != ValueKind.String)
		{
			throw new FormatException(SettingsFile.ConvertChars("", 2));
		}
		return text;
	}

	public void WriteStringValue(string value)
	{
		XmlHelper.SetAttributeOrThrow(this.node, SettingsFile.ConvertChars("", 15), value, false);
	}

	public bool ReadBool()
	{
		string text = this.ReadString();
		if (this.ReadString() == null)
		{
			throw new ArgumentNullException(SettingsFile.ConvertChars("", 12));
		}
		if (this.ReadValueType() != ValueKind.Bool)
		{
			throw new FormatException(SettingsFile.ConvertChars("", 12));
		}
		bool result;
		try
		{
			result = bool.Parse(text);
		}
		catch (Exception ex)
		{
			throw new Exception(SettingsFile.ConvertChars("", 12) + ex.Message + SettingsFile.ConvertChars("", 12));
		}
		return result;
	}

	/// <summary>
	/// bool.ToString writes "True" or "False", and bool.Parse in ReadBool accepts either in any
	/// letter case.
	/// </summary>
	public void WriteBool(bool flag)
	{
		string value = flag.ToString();
		XmlHelper.SetAttributeOrThrow(this.node, SettingsFile.ConvertChars("", 3), value, false);
	}

	public long ReadLong()
	{
		string text = this.ReadString();
		if (this.ReadString() == null)
		{
			throw new ArgumentNullException(SettingsFile.ConvertChars("", 18));
		}
		ValueKind kind = this.ReadValueType();
		// Both DWord and Int kinds are read as 64-bit, so "4294967295" parses without overflow.
		if (kind != ValueKind.DWord && kind != ValueKind.Int)
		{
			throw new FormatException(SettingsFile.ConvertChars("", 18));
		}
		long result;
		try
		{
			result = long.Parse(text);
		}
		catch (Exception ex)
		{
			throw new Exception(SettingsFile.ConvertChars("", 18) + ex.Message + SettingsFile.ConvertChars("", 18));
		}
		return result;
	}

	public void WriteLongValue(long number)
	{
		string value = number.ToString();
		XmlHelper.SetAttributeOrThrow(this.node, SettingsFile.ConvertChars("", 7), value, false);
	}

	public long ReadInteger()
	{
		long num = 0L;
		string text = this.ReadString();
		if (this.ReadString() == null)
		{
			throw new ArgumentNullException(SettingsFile.ConvertChars("", 12));
		}
		if (this.ReadValueType() != ValueKind.Hex)
		{
			throw new FormatException(SettingsFile.ConvertChars("", 12));
		}
		try
		{
			// With the prefix, the first two characters are dropped and the rest is read as hex,
			// so a remainder of "1F" gives 31. Without it, the text is read as decimal.
			if (text.StartsWith(SettingsFile.ConvertChars("", 12)))
			{
				text = text.Substring(2);
				num = long.Parse(text, NumberStyles.HexNumber);
			}
			else
			{
				num = long.Parse(text);
			}
		}
		catch (Exception ex)
		{
			throw new Exception(SettingsFile.ConvertChars("", 12) + ex.Message + SettingsFile.ConvertChars("", 12));
		}
		return num;
	}

	public double ReadDouble()
	{
		string text = this.ReadString();
		if (this.ReadString() == null)
		{
			throw new ArgumentNullException(SettingsFile.ConvertChars("", 13));
		}
		if (this.ReadValueType() != ValueKind.Double)
		{
			throw new FormatException(SettingsFile.ConvertChars("", 13));
		}
		double result;
		try
		{
			// Without a culture argument, double.Parse uses the current culture, as does ToString
			// in WriteDouble.
			result = double.Parse(text);
		}
		catch (Exception ex)
		{
			throw new Exception(SettingsFile.ConvertChars("", 13) + ex.Message + SettingsFile.ConvertChars("", 13));
		}
		return result;
	}

	public void WriteDouble(double number)
	{
		string value = number.ToString();
		XmlHelper.SetAttributeOrThrow(this.node, SettingsFile.ConvertChars("", 0), value, false);
	}

	private BehaviourSetting(XmlNode node)
	{
		this.resolvedValues = new string[] { SettingsFile.ConvertChars("", 5) };
		this.resolvedText = SettingsFile.ConvertChars("", 5);
		this.node = node;
	}

	public static BehaviourSetting Find(XmlNode parent, string name)
	{
		XmlNode xmlNode = null;
		if (parent != null && !string.IsNullOrEmpty(name))
		{
			// SelectSingleNode returns only the first match, so later nodes with the same name are
			// ignored.
			xmlNode = parent.SelectSingleNode(SettingsFile.ConvertChars("", 0) + name + SettingsFile.ConvertChars("", 0));
			if (xmlNode != null)
			{
				return new BehaviourSetting(xmlNode);
			}
		}
		return null;
	}

	public static BehaviourSetting FromNode(XmlNode node)
	{
		if (node == null)
		{
			return null;
		}
		return new BehaviourSetting(node);
	}

	public const string BehaviourSetElement = "behaviourset";

	public const string BehaviourElement = "behaviour";

	private const string NameAttribute = "name";

	private const string ValueAttribute = "value";

	private const string KindAttribute = "kind";

	private const string ExpiryAttribute = "expiry";

	private string[] resolvedValues;

	private string resolvedText;

	/// <summary>
	/// The element whose attributes every reader and writer uses.
	/// </summary>
	private XmlNode node;

	[NonSerialized]
	internal string pendingText;
}
