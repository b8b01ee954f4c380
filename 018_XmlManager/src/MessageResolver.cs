public partial class MessageResolver
{
    /// <summary>
    /// Returns the stored base path with a trailing separator, or an empty string when no base path
    /// is set. Reading it clears the base path, so a second call returns an empty string until the
    /// path is set again.
    /// </summary>
    private static string BuildPath()
    {
        string path = "";
        if (string.IsNullOrEmpty(MessageResolver.BasePath))
        {
            return path;
        }
        path += MessageResolver.BasePath;
        // The separator is appended only when it is missing, so a path that already ends with it
        // is not doubled.
        if (!path.EndsWith(SettingsFile.ConvertChars("", 14)))
        {
            path += SettingsFile.ConvertChars("", 14);
        }
        // Clears the path after use, which makes each stored base path apply to one build.
        MessageResolver.BasePath = "";
        return path;
    }

    /// <summary>
    /// Negative inputs are checked as the code that ToCode substitutes for them, not as their own
    /// value.
    /// </summary>
    public static bool IsSupportedCode(int value)
    {
        return MessageResolver.IsSupported(MessageResolver.ToCode(value));
    }

    /// <summary>
    /// Returns false for the listed codes and for the ranges below, and true for everything else.
    /// That includes numbers with no named member.
    /// </summary>
    public static bool IsSupported(ErrorCode2 code)
    {
        switch (code)
        {
            case ErrorCode2.Code20006:
            case ErrorCode2.Code23015:
            case ErrorCode2.Code23016:
            case ErrorCode2.Code23017:
            case ErrorCode2.Code23018:
            case ErrorCode2.Code23019:
            case ErrorCode2.Code23021:
            case ErrorCode2.Code23022:
            case ErrorCode2.Code23023:
            case ErrorCode2.Code23024:
            case ErrorCode2.Code23026:
            case ErrorCode2.Code23500:
            case ErrorCode2.Code23501:
            case ErrorCode2.Code23502:
            case ErrorCode2.Code23503:
            case ErrorCode2.Code23504:
            case ErrorCode2.Code23505:
            case ErrorCode2.Code23506:
            case ErrorCode2.Code23513:
            case ErrorCode2.Code23514:
            case ErrorCode2.Code23515:
            case ErrorCode2.Code23516:
            case ErrorCode2.Code24006:
            case ErrorCode2.Code24007:
            case ErrorCode2.Code24008:
            case ErrorCode2.Code24009:
            case ErrorCode2.Code24012:
            case ErrorCode2.Code24016:
            case ErrorCode2.Code24017:
            case ErrorCode2.Code24019:
            case ErrorCode2.Code24020:
            case ErrorCode2.Code24021:
            case ErrorCode2.Code24022:
            case ErrorCode2.Code24023:
            case ErrorCode2.Code24024:
            case ErrorCode2.Code24025:
            case ErrorCode2.Code24026:
            case ErrorCode2.Code24027:
            case ErrorCode2.Code24028:
            case ErrorCode2.Code24029:
            case ErrorCode2.Code24030:
            case ErrorCode2.Code24031:
            case ErrorCode2.Code24032:
            case ErrorCode2.Code24039:
            case ErrorCode2.Code24041:
            case ErrorCode2.Code25504:
            case ErrorCode2.Code26407:
            case ErrorCode2.Code26502:
            case ErrorCode2.Code26511:
            case ErrorCode2.Code26550:
                return false;
        }
        int value = (int)code;
        // The unsigned cast turns each range check into one comparison. Here only 21017 to 21019
        // pass. For example, 21016 gives -1, which wraps to 4294967295 and fails the test.
        if ((uint)(value - 21017) <= 2u)
        {
            return false;
        }
        // Same check, covering 25000 to 25003.
        if ((uint)(value - 25000) <= 3u)
        {
            return false;
        }
        // Covers 25005 to 25016. 25004 is not in this range.
        if ((uint)(value - 25005) <= 11u)
        {
            return false;
        }
        // Covers 26504 and 26505.
        if ((uint)(value - 26504) <= 1u)
        {
            return false;
        }
        if ((uint)(value - 30010) <= 1u)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Returns true only for these nine codes. Some of them, such as 23505 and 26504, also make
    /// IsSupported return false.
    /// </summary>
    public static bool IsAllowedKind(ErrorCode2 code)
    {
        switch (code)
        {
            case ErrorCode2.Code10060:
            case ErrorCode2.Code12001:
            case ErrorCode2.Code12002:
            case ErrorCode2.Code21005:
            case ErrorCode2.Code23505:
            case ErrorCode2.Code23506:
            case ErrorCode2.Code26407:
            case ErrorCode2.Code26502:
            case ErrorCode2.Code26504:
                return true;
        }
        return false;
    }

    /// <summary>
    /// Maps every negative value to Code23000. Other values are cast unchecked, so a number with no
    /// named member still comes back as a numeric enum value.
    /// </summary>
    public static ErrorCode2 ToCode(int value)
    {
        ErrorCode2 result;
        if (value < 0)
        {
            result = ErrorCode2.Code23000;
        }
        else
        {
            result = (ErrorCode2)value;
        }
        return result;
    }
}
