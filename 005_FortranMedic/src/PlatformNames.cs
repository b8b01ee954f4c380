/// <summary>
/// GetName turns a RetryPolicy into a platform name, and any unlisted value reads as "Windows".
/// ResolveName checks for the codes "LINUX", "AN" and "WIN" as whole strings, ignoring case. A
/// null, empty or unmatched input takes the name of the fallback, which is Value1 ("Windows")
/// unless the caller gives one. For example, "win" gives "Windows", while "Linux64" with fallback
/// Value0 reaches "Linux" only through the fallback.
/// </summary>
public static class PlatformNames
{
    public static string GetName(RetryPolicy value)
    {
        switch (value)
        {
            case RetryPolicy.Value0: return "Linux";
            case RetryPolicy.Value1: return "Windows";
            case RetryPolicy.Value2: return "Android";
            default: return "Windows";
        }
    }
    public static string ResolveName(string value) { return ResolveName(value, RetryPolicy.Value1); }
    public static string ResolveName(string value, RetryPolicy fallback)
    {
        if (string.IsNullOrEmpty(value)) return GetName(fallback);
        if (string.Compare(value, "LINUX", true) == 0) { return "Linux"; }
        if (string.Compare(value, "AN", true) == 0) { return "Android"; }
        if (string.Compare(value, "WIN", true) == 0) { return "Windows"; }
        return GetName(fallback);
    }
}
