/*
 * Converts strings to enum values and enum values to text, falling back to a caller-supplied
 * default whenever the input is empty, unparseable or not a declared member.
 */
using System;

public static class SafeEnumParser
{
    public static object ParseEnumOrDefault(Type enumType, String value, object defaultValue, string description)
    {
        object result = defaultValue;
        try
        {
            if (!string.IsNullOrEmpty(value))
            {
                // Matching ignores case, and numeric text such as "5" also parses, so the
                // IsDefined check keeps only values equal to a declared member.
                object parsed = Enum.Parse(enumType, value, true);
                if (Enum.IsDefined(enumType, parsed))
                {
                    result = parsed;
                }
            }
        }
        catch {}
        return result;
    }

    public static object ParseEnumOrDefault(Type enumType, String value, object defaultValue)
    {
        object result = defaultValue;
        try
        {
            if (!string.IsNullOrEmpty(value))
            {
                object parsed = Enum.Parse(enumType, value, true);
                if (Enum.IsDefined(enumType, parsed))
                {
                    result = parsed;
                }
            }
        }
        catch {}
        return result;
    }

    public static string FormatEnumValue(Type enumType, object value, object defaultValue)
    {
        object result = defaultValue;
        try
        {
            // A value of the wrong type makes IsDefined throw, which the catch turns into the
            // default.
            if (Enum.IsDefined(enumType, value))
            {
                result = value;
            }
        }
        catch {}
        return result.ToString();
    }
}
