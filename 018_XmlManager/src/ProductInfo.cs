/// <summary>
/// Holds fixed product constants plus two tokens that the static constructor fills once via
/// SettingsFile.Resolve, before any non-constant static member is first used.
/// </summary>
public static class ProductInfo
{
    public const string ProductTitle = "PSCAD-ETAP";
    public const string ShortName = "Etap";
    public const int BuildNumber = 79;
    public static readonly string PrimaryToken;
    public static readonly string SecondaryToken;

    static ProductInfo()
    {
        PrimaryToken = SettingsFile.Resolve("", 16);
        SecondaryToken = SettingsFile.Resolve("", 16);
    }

    /// <summary>
    /// Returns the build number as text.
    /// </summary>
    public static string FormatBuildNumber()
    {
        return BuildNumber.ToString();
    }
}
