/*
 * Converts between BindMode values and text. Names are parsed case-insensitively into a mode,
 * falling back to None, and each mode maps to a string produced by DecodeText with key 18.
 */
using System;

public static class ScopeNames
{

    public static string GetScopeName(BindMode format)
    {
        switch (format)
        {
            case BindMode.Localhost:
                return DecodeText("", 18);
            case BindMode.Expanded:
                return DecodeText("", 18);
            case BindMode.All:
                return DecodeText("", 18);
            default:
                return DecodeText("", 18);
        }
    }

    public static BindMode ParseScope(string value)
    {
        var defaultValue = BindMode.None;

        try
        {
            // Null or empty input skips parsing and returns None. Unknown names throw and land in
            // the catch, and numeric text outside the defined values fails IsDefined; both end at
            // None.
            if (!string.IsNullOrEmpty(value))
            {
                // Parse the enum value
                defaultValue = (BindMode)Enum.Parse(typeof(BindMode), value, true);

                // The return value is only valid if the parsed value was defined
                if (Enum.IsDefined(typeof(BindMode), defaultValue))
                    return defaultValue;
            }
        }
        catch (Exception)
        {
            // If the string wasn't a valid value, just continue
        }

        return BindMode.None;
    }

    internal static string DecodeText(string text, int key)
    {
        char[] chars = text.ToCharArray();
        // For key 18 the seed starts at 869701239 and rises by two per char. Only its low byte
        // (119, then 120) masks each byte, and the two masked bytes swap places.
        int seed = 869701090 + key + 59 + 72;

        for (int i = 0; i < chars.Length; i++)
        {
            int current = chars[i];
            byte low = (byte)((current & 255) ^ seed++);
            byte high = (byte)((current >> 8) ^ seed++);
            chars[i] = (char)(low << 8 | high);
        }

        return string.Intern(new string(chars));
    }
}
