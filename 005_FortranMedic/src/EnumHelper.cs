/*
 * Converts strings or values to enum members, falling back to a supplied default when the input is
 * empty, unparsable or not a defined member, and swallowing any exception on the way.
 */
using System;
using System.Windows.Forms;
public static class EnumHelper
{
	public static object ParseEnumWithFallback(Type enumType, string value, object defaultValue, string description)
	{
		object result = defaultValue;
		try
		{
			if (!string.IsNullOrEmpty(value))
			{
				object parsed = Enum.Parse(enumType, value, true);
				// Enum.Parse accepts numeric text such as "42" even when no member has that value,
				// so this check sends undefined numbers to the default.
				if (Enum.IsDefined(enumType, parsed))
				{
					result = parsed;
				}
			}
		}
		catch
		{
		}
		return result;
	}

	public static object ParseEnumWithFallback(Type enumType, string value, object defaultValue)
	{
		return ParseEnumWithFallback(enumType, value, defaultValue, null);
	}

	public static string FormatEnumName(Type enumType, object value, object defaultValue)
	{
		object result = defaultValue;
		try
		{
			// IsDefined throws if value's type matches neither the enum nor its underlying type;
			// the catch then keeps the default.
			if (Enum.IsDefined(enumType, value))
			{
				result = value;
			}
		}
		catch
		{
		}
		return result.ToString();
	}
}
