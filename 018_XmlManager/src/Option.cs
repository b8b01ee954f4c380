using System;

public class Option
{
    public string Name;
    public bool IsEnabled;
    [NonSerialized]
    internal string Comment;
    public Option()
    {
        this.Name = @"";
        this.IsEnabled = false;
    }
}
