using System;

public class Criteria
{
    public string Name;
    public string Title;
    public bool IsRequired;
    public string Path;
    public string Owner;
    public string Group;
    [NonSerialized]
    internal string Cache;
    public Criteria()
    {
        this.Name = @"";
        this.Title = @"";
        this.IsRequired = false;
        this.Path = @"";
        this.Owner = @"";
        this.Group = @"";
    }
    public bool Matches()
    {
        if (!string.IsNullOrEmpty(this.Path))
        {
            return true;
        }
        if (!string.IsNullOrEmpty(this.Owner))
        {
            return true;
        }
        if (string.IsNullOrEmpty(this.Name))
        {
            return false;
        }
        return string.Compare(this.Name, SettingsFile.ConvertChars(@"", 14), true) != 0;
    }
}
