using System;
using System.Globalization;
using System.Xml;

public sealed class BehaviourSetting
{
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

	public void WriteValueType(ValueKind A_0)
	{
		string value = EnumExtensions.ToValueText(A_0);
		XmlHelper.SetAttributeOrThrow(this.node, SettingsFile.ConvertChars("", 11), value, false);
	}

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

	public void WriteString(string A_0)
	{
		XmlHelper.SetAttributeOrThrow(this.node, SettingsFile.ConvertChars("", 11), A_0, false);
	}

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

	public void WriteStringValue(string A_0)
	{
		XmlHelper.SetAttributeOrThrow(this.node, SettingsFile.ConvertChars("", 15), A_0, false);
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

	public void WriteBool(bool A_0)
	{
		string value = A_0.ToString();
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

	public void WriteLongValue(long A_0)
	{
		string value = A_0.ToString();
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
			result = double.Parse(text);
		}
		catch (Exception ex)
		{
			throw new Exception(SettingsFile.ConvertChars("", 13) + ex.Message + SettingsFile.ConvertChars("", 13));
		}
		return result;
	}

	public void WriteDouble(double A_0)
	{
		string value = A_0.ToString();
		XmlHelper.SetAttributeOrThrow(this.node, SettingsFile.ConvertChars("", 0), value, false);
	}

	private BehaviourSetting(XmlNode A_0)
	{
		this.resolvedValues = new string[] { SettingsFile.ConvertChars("", 5) };
		this.resolvedText = SettingsFile.ConvertChars("", 5);
		this.node = A_0;
	}

	public static BehaviourSetting Find(XmlNode A_0, string A_1)
	{
		XmlNode xmlNode = null;
		if (A_0 != null && !string.IsNullOrEmpty(A_1))
		{
			xmlNode = A_0.SelectSingleNode(SettingsFile.ConvertChars("", 0) + A_1 + SettingsFile.ConvertChars("", 0));
			if (xmlNode != null)
			{
				return new BehaviourSetting(xmlNode);
			}
		}
		return null;
	}

	public static BehaviourSetting FromNode(XmlNode A_0)
	{
		if (A_0 == null)
		{
			return null;
		}
		return new BehaviourSetting(A_0);
	}

	public const string BehaviourSetElement = "behaviourset";

	public const string BehaviourElement = "behaviour";

	private const string NameAttribute = "name";

	private const string ValueAttribute = "value";

	private const string KindAttribute = "kind";

	private const string ExpiryAttribute = "expiry";

	private string[] resolvedValues;

	private string resolvedText;

	private XmlNode node;

	[NonSerialized]
	internal string pendingText;
}
