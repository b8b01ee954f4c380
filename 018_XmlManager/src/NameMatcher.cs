using System;

public class NameMatcher
{
    public string Prefix;
    public string Suffix;
    public string Alias;
    public string Fallback;
    public string Infix;
    [NonSerialized]
    internal string Cache;
    public string Compose()
    {
        string value = this.Prefix;
        if (string.IsNullOrEmpty(this.Suffix) || value.Contains(this.Suffix))
        {
            return value;
        }
        value = value + SettingsFile.ConvertChars(@"", 6) + this.Suffix;
        return value;
    }
    public NameMatcher()
    {
        this.Prefix = @"";
        this.Suffix = @"";
        this.Alias = @"";
        this.Fallback = SettingsFile.ConvertChars(@"", 15);
        this.Infix = @"";
    }
}
