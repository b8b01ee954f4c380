/*
 * Converts several enums to display or storage text and parses text back into them, and every
 * string involved comes from SettingsFile.Resolve. The To... methods test the value against known
 * members and return the text for the first match, falling back to a final text for anything else;
 * in some methods that final text has the value formatted into it. The Parse... methods take text
 * plus a caller-supplied default, compare the text case-insensitively against candidate texts in a
 * fixed order, and return the default when nothing matches. A group of ProductEdition predicates
 * sorts its members by plain equality tests. Every method is static and shares no state, so they
 * can be called in any order.
 */
using System;

public static class EnumExtensions
{
	public static string ToFormatText(this ActivationState value)
	{
		// Zero and Item1 each get their own text. Any other value, including a number with no
		// named member, is formatted into the last text. String.Format renders the enum through
		// ToString, so an undefined value cast from 7 appears as 7.
		if (value == 0)
			return SettingsFile.Resolve("", 5);
		if (value == ActivationState.Item1)
			return SettingsFile.Resolve("", 5);
		return string.Format(SettingsFile.Resolve("", 5), value);
	}

	public static ProductEdition ParseStorageKind(string text, ProductEdition defaultValue)
	{
		// Starting from the caller's default means null, empty or unmatched text all return
		// defaultValue unchanged.
		ProductEdition result = defaultValue;
		if (string.IsNullOrEmpty(text))
			return result;
		// string.Compare with ignoreCase true matches regardless of letter case under the current
		// culture. Branches run top to bottom and the first match wins. If two candidate texts
		// were equal, the later member could not be reached.
		if (string.Compare(text, SettingsFile.Resolve("", 6), true) == 0)
			result = ProductEdition.Item0;
		else if (string.Compare(text, SettingsFile.Resolve("", 6), true) == 0)
			result = ProductEdition.Item1;
		else if (string.Compare(text, SettingsFile.Resolve("", 6), true) == 0)
			result = ProductEdition.Item2;
		else if (string.Compare(text, SettingsFile.Resolve("", 6), true) == 0)
			result = ProductEdition.Item3;
		return result;
	}

	public static string ToStorageKindText(this ProductEdition value)
	{
		// Each of the four named members returns its own text. Anything else, such as an undefined
		// number, is formatted into the final text through string.Format.
		if (value == 0)
			return SettingsFile.Resolve("", 0);
		if (value == ProductEdition.Item1)
			return SettingsFile.Resolve("", 0);
		if (value == ProductEdition.Item2)
			return SettingsFile.Resolve("", 0);
		if (value == ProductEdition.Item3)
			return SettingsFile.Resolve("", 0);
		return string.Format(SettingsFile.Resolve("", 0), value);
	}

	/// <summary>
	/// True for any nonzero underlying value, so undefined numbers cast to ProductEdition also
	/// count.
	/// </summary>
	public static bool IsNonZeroKind(this ProductEdition value)
	{
		return value != 0;
	}

	/// <summary>
	/// True only for Item2 and Item3. Zero, Item1 and undefined numbers give false.
	/// </summary>
	public static bool IsDataKind(this ProductEdition value)
	{
		return value == ProductEdition.Item2 || value == ProductEdition.Item3;
	}

	/// <summary>
	/// True only for Item1 and Item3.
	/// </summary>
	public static bool IsSecondaryKind(this ProductEdition value)
	{
		return value == ProductEdition.Item1 || value == ProductEdition.Item3;
	}

	public static bool IsBKind(this ProductEdition value)
	{
		return value == ProductEdition.Item1;
	}

	/// <summary>
	/// Same zero test as IsNonZeroKind.
	/// </summary>
	public static bool HasFlagBits(this ProductEdition value)
	{
		return value != 0;
	}

	public static bool IsCOrD(this ProductEdition value)
	{
		// Same pair of members as IsDataKind.
		return value == ProductEdition.Item2 || value == ProductEdition.Item3;
	}

	public static bool IsDOrB(this ProductEdition value)
	{
		// Same pair of members as IsSecondaryKind.
		return value == ProductEdition.Item1 || value == ProductEdition.Item3;
	}

	public static bool IsDOrC(this ProductEdition value)
	{
		return value == ProductEdition.Item2 || value == ProductEdition.Item3;
	}

	public static bool IsBOrC(this ProductEdition value)
	{
		// Tests Item1 alone.
		return value == ProductEdition.Item1;
	}

	public static bool IsDOrA(this ProductEdition value)
	{
		// Tests Item3 alone.
		return value == ProductEdition.Item3;
	}

	public static string ToRequestText(this OperationType value)
	{
		// The result is primed with a fallback so that values with no case below still return
		// text. These include Unknown and undefined numbers.
		string result = SettingsFile.Resolve("", 5);
		switch (value)
		{
			case OperationType.Ping:
				result = SettingsFile.Resolve("", 5);
				break;
			case OperationType.Query:
				result = SettingsFile.Resolve("", 5);
				break;
			case OperationType.Request:
				result = SettingsFile.Resolve("", 5);
				break;
			case OperationType.Renew:
				result = SettingsFile.Resolve("", 5);
				break;
			case OperationType.Release:
				result = SettingsFile.Resolve("", 5);
				break;
		}
		return result;
	}

	public static OperationType ParseRequestKind(string text, OperationType defaultValue)
	{
		OperationType result = defaultValue;
		if (string.IsNullOrEmpty(text))
			return result;
		// Unknown can be chosen by matching its own candidate text. That differs from falling back
		// to defaultValue when nothing matches, so a caller passing a default other than Unknown
		// can tell the two outcomes apart.
		if (string.Compare(text, SettingsFile.Resolve("", 19), true) == 0)
			result = OperationType.Ping;
		else if (string.Compare(text, SettingsFile.Resolve("", 19), true) == 0)
			result = OperationType.Query;
		else if (string.Compare(text, SettingsFile.Resolve("", 19), true) == 0)
			result = OperationType.Request;
		else if (string.Compare(text, SettingsFile.Resolve("", 19), true) == 0)
			result = OperationType.Renew;
		else if (string.Compare(text, SettingsFile.Resolve("", 19), true) == 0)
			result = OperationType.Release;
		else if (string.Compare(text, SettingsFile.Resolve("", 19), true) == 0)
			result = OperationType.Unknown;
		return result;
	}

	public static string ToValueText(this ValueKind value)
	{
		// Each listed kind returns directly. The default branch covers Unknown and any undefined
		// number.
		switch (value)
		{
			case ValueKind.Bool:
				return SettingsFile.Resolve("", 6);
			case ValueKind.Double:
				return SettingsFile.Resolve("", 6);
			case ValueKind.DWord:
				return SettingsFile.Resolve("", 6);
			case ValueKind.Hex:
				return SettingsFile.Resolve("", 6);
			case ValueKind.Int:
				return SettingsFile.Resolve("", 6);
			case ValueKind.String:
				return SettingsFile.Resolve("", 6);
			default:
				return SettingsFile.Resolve("", 6);
		}
	}

	public static ValueKind ParseValueKind(string text, ValueKind defaultValue)
	{
		ValueKind result = defaultValue;
		if (string.IsNullOrEmpty(text))
			return result;
		// Seven candidates are tried in order, and the first case-insensitive match decides the
		// kind.
		if (string.Compare(text, SettingsFile.Resolve("", 10), true) == 0)
			result = ValueKind.Bool;
		else if (string.Compare(text, SettingsFile.Resolve("", 10), true) == 0)
			result = ValueKind.Double;
		else if (string.Compare(text, SettingsFile.Resolve("", 10), true) == 0)
			result = ValueKind.DWord;
		else if (string.Compare(text, SettingsFile.Resolve("", 10), true) == 0)
			result = ValueKind.Hex;
		else if (string.Compare(text, SettingsFile.Resolve("", 10), true) == 0)
			result = ValueKind.Int;
		else if (string.Compare(text, SettingsFile.Resolve("", 10), true) == 0)
			result = ValueKind.String;
		else if (string.Compare(text, SettingsFile.Resolve("", 10), true) == 0)
			result = ValueKind.Unknown;
		return result;
	}

	public static string ToLogLevelText(this DeviceClass value)
	{
		// Only Item2, Item1 and Item3 override this initial text. Every other value returns it as
		// is.
		string result = SettingsFile.Resolve("", 16);
		switch (value)
		{
			case DeviceClass.Item2:
				result = SettingsFile.Resolve("", 16);
				break;
			case DeviceClass.Item1:
				result = SettingsFile.Resolve("", 16);
				break;
			case DeviceClass.Item3:
				result = SettingsFile.Resolve("", 16);
				break;
		}
		return result;
	}

	public static string ToStatusText(this ClientRole value)
	{
		// Members not listed in the switch keep this initial text.
		string result = SettingsFile.Resolve("", 8);
		switch (value)
		{
			case ClientRole.Item0:
				result = SettingsFile.Resolve("", 8);
				break;
			case ClientRole.Item1:
				result = SettingsFile.Resolve("", 8);
				break;
			case ClientRole.Item2:
				result = SettingsFile.Resolve("", 8);
				break;
			case ClientRole.Item3:
				result = SettingsFile.Resolve("", 8);
				break;
			case ClientRole.Item4:
				result = SettingsFile.Resolve("", 8);
				break;
			case ClientRole.Item5:
				result = SettingsFile.Resolve("", 8);
				break;
			case ClientRole.Item8:
				result = SettingsFile.Resolve("", 8);
				break;
			case ClientRole.Item9:
				result = SettingsFile.Resolve("", 8);
				break;
			case ClientRole.Item10:
				result = SettingsFile.Resolve("", 8);
				break;
			case ClientRole.Item11:
				result = SettingsFile.Resolve("", 8);
				break;
			case ClientRole.Item12:
				result = SettingsFile.Resolve("", 8);
				break;
		}
		return result;
	}

	public static string ToArchitectureText(this TargetPlatform value)
	{
		// Checks run x64, then x86, then zero. A value matching none of the three, including an
		// undefined number, gets the final text.
		if (value == TargetPlatform.x64)
			return SettingsFile.Resolve("", 4);
		if (value == TargetPlatform.x86)
			return SettingsFile.Resolve("", 4);
		if (value == 0)
			return SettingsFile.Resolve("", 4);
		return SettingsFile.Resolve("", 4);
	}

	public static TargetPlatform ParseArchitecture(string text, TargetPlatform defaultValue)
	{
		TargetPlatform result = defaultValue;
		if (string.IsNullOrEmpty(text))
			return result;
		// Each target member accepts either of two candidate texts joined by ||. The pairs are
		// tried in the order x64, x86, Any, and text matching none of them leaves defaultValue.
		if (string.Compare(text, SettingsFile.Resolve("", 8), true) == 0
			|| string.Compare(text, SettingsFile.Resolve("", 8), true) == 0)
			result = TargetPlatform.x64;
		else if (string.Compare(text, SettingsFile.Resolve("", 8), true) == 0
			|| string.Compare(text, SettingsFile.Resolve("", 8), true) == 0)
			result = TargetPlatform.x86;
		else if (string.Compare(text, SettingsFile.Resolve("", 8), true) == 0
			|| string.Compare(text, SettingsFile.Resolve("", 8), true) == 0)
			result = TargetPlatform.Any;
		return result;
	}

	public static string ToSortOrderText(this DeliveryMode value)
	{
		// Only Item1 is told apart; every other value shares the second text.
		if (value == DeliveryMode.Item1)
			return SettingsFile.Resolve("", 8);
		return SettingsFile.Resolve("", 8);
	}

	public static string ToSortOrderLabel(this DeliveryMode value)
	{
		// Same split as ToSortOrderText, but resolved with a different second argument. The two
		// methods can therefore give different strings for the same value.
		if (value == DeliveryMode.Item1)
			return SettingsFile.Resolve("", 7);
		return SettingsFile.Resolve("", 7);
	}

	public static DeliveryMode ParseSortOrder(string text, DeliveryMode defaultValue)
	{
		DeliveryMode result = defaultValue;
		if (string.IsNullOrEmpty(text))
			return result;
		// Item1 is tried first, then Item0, and each accepts two candidate texts.
		if (string.Compare(text, SettingsFile.Resolve("", 13), true) == 0
			|| string.Compare(text, SettingsFile.Resolve("", 13), true) == 0)
			result = DeliveryMode.Item1;
		else if (string.Compare(text, SettingsFile.Resolve("", 13), true) == 0
			|| string.Compare(text, SettingsFile.Resolve("", 13), true) == 0)
			result = DeliveryMode.Item0;
		return result;
	}

	public static string ToChannelModeText(this BillingCycle value)
	{
		// Item1, zero and Item2 each have a text. Anything else, such as an undefined number, gets
		// the final one.
		if (value == BillingCycle.Item1)
			return SettingsFile.Resolve("", 8);
		if (value == 0)
			return SettingsFile.Resolve("", 8);
		if (value == BillingCycle.Item2)
			return SettingsFile.Resolve("", 8);
		return SettingsFile.Resolve("", 8);
	}

	public static BillingCycle ParseChannelMode(string text, BillingCycle defaultValue)
	{
		BillingCycle result = defaultValue;
		if (string.IsNullOrEmpty(text))
			return result;
		// Three pairs of candidate texts map to Item1, Item0 and Item2 in that order. Unmatched
		// text keeps defaultValue.
		if (string.Compare(text, SettingsFile.Resolve("", 10), true) == 0
			|| string.Compare(text, SettingsFile.Resolve("", 10), true) == 0)
			result = BillingCycle.Item1;
		else if (string.Compare(text, SettingsFile.Resolve("", 10), true) == 0
			|| string.Compare(text, SettingsFile.Resolve("", 10), true) == 0)
			result = BillingCycle.Item0;
		else if (string.Compare(text, SettingsFile.Resolve("", 10), true) == 0
			|| string.Compare(text, SettingsFile.Resolve("", 10), true) == 0)
			result = BillingCycle.Item2;
		return result;
	}

	public static string ToTokenKindText(this FeatureFlag value)
	{
		// Zero is tested before the switch, so a member whose underlying value is zero never
		// reaches it. Values with no case, Item15 among them, fall through to the final text.
		if (value == 0)
			return SettingsFile.Resolve("", 9);
		switch (value)
		{
			case FeatureFlag.Item1:
				return SettingsFile.Resolve("", 9);
			case FeatureFlag.Item2:
				return SettingsFile.Resolve("", 9);
			case FeatureFlag.Item3:
				return SettingsFile.Resolve("", 9);
			case FeatureFlag.Item4:
				return SettingsFile.Resolve("", 9);
			case FeatureFlag.Item5:
				return SettingsFile.Resolve("", 9);
			case FeatureFlag.Item6:
				return SettingsFile.Resolve("", 9);
			case FeatureFlag.Item7:
				return SettingsFile.Resolve("", 9);
			case FeatureFlag.Item8:
				return SettingsFile.Resolve("", 9);
			case FeatureFlag.Item9:
				return SettingsFile.Resolve("", 9);
			case FeatureFlag.Item10:
				return SettingsFile.Resolve("", 9);
			case FeatureFlag.Item11:
				return SettingsFile.Resolve("", 9);
			case FeatureFlag.Item12:
				return SettingsFile.Resolve("", 9);
			case FeatureFlag.Item13:
				return SettingsFile.Resolve("", 9);
			case FeatureFlag.Item14:
				return SettingsFile.Resolve("", 9);
		}
		return SettingsFile.Resolve("", 9);
	}

	public static FeatureFlag ParseTokenKind(string text, FeatureFlag defaultValue)
	{
		// This parser has no IsNullOrEmpty check. A null text goes straight to string.Compare,
		// which orders null before any non-null string, so null text falls through to defaultValue
		// unless a candidate is itself null. The first match among Item0 to Item15 returns at
		// once.
		if (string.Compare(text, SettingsFile.Resolve("", 14), true) == 0)
			return FeatureFlag.Item0;
		if (string.Compare(text, SettingsFile.Resolve("", 14), true) == 0)
			return FeatureFlag.Item1;
		if (string.Compare(text, SettingsFile.Resolve("", 14), true) == 0)
			return FeatureFlag.Item2;
		if (string.Compare(text, SettingsFile.Resolve("", 14), true) == 0)
			return FeatureFlag.Item3;
		if (string.Compare(text, SettingsFile.Resolve("", 14), true) == 0)
			return FeatureFlag.Item4;
		if (string.Compare(text, SettingsFile.Resolve("", 14), true) == 0)
			return FeatureFlag.Item5;
		if (string.Compare(text, SettingsFile.Resolve("", 14), true) == 0)
			return FeatureFlag.Item6;
		if (string.Compare(text, SettingsFile.Resolve("", 14), true) == 0)
			return FeatureFlag.Item7;
		if (string.Compare(text, SettingsFile.Resolve("", 14), true) == 0)
			return FeatureFlag.Item8;
		if (string.Compare(text, SettingsFile.Resolve("", 14), true) == 0)
			return FeatureFlag.Item9;
		if (string.Compare(text, SettingsFile.Resolve("", 14), true) == 0)
			return FeatureFlag.Item10;
		if (string.Compare(text, SettingsFile.Resolve("", 14), true) == 0)
			return FeatureFlag.Item11;
		if (string.Compare(text, SettingsFile.Resolve("", 14), true) == 0)
			return FeatureFlag.Item12;
		if (string.Compare(text, SettingsFile.Resolve("", 14), true) == 0)
			return FeatureFlag.Item13;
		if (string.Compare(text, SettingsFile.Resolve("", 14), true) == 0)
			return FeatureFlag.Item14;
		if (string.Compare(text, SettingsFile.Resolve("", 14), true) == 0)
			return FeatureFlag.Item15;
		return defaultValue;
	}

	public static string ToLocaleText(this XmlSettingReader.Placement2 value)
	{
		// Placement2 is nested in XmlSettingReader. Justify, Right, Center and Left are checked in
		// turn.
		if (value == XmlSettingReader.Placement2.Justify)
			return SettingsFile.Resolve("", 7);
		if (value == XmlSettingReader.Placement2.Right)
			return SettingsFile.Resolve("", 7);
		if (value == XmlSettingReader.Placement2.Center)
			return SettingsFile.Resolve("", 7);
		if (value == XmlSettingReader.Placement2.Left)
			return SettingsFile.Resolve("", 7);
		// Reached only by a value that is none of the four, such as an undefined number.
		return SettingsFile.Resolve("", 7);
	}
}
