/*
 * Holds one immutable name/value pair. The setters are private, so the constructor sets both
 * values and nothing outside the class can change them.
 */
using System;

public class StringPair
{
    private string nameText;
    private string valueText;

    public string Name
    {
        get => this.nameText;
        private set => this.nameText = value;
    }

    public string Value
    {
        get => this.valueText;
        private set => this.valueText = value;
    }

    [NonSerialized()]
    internal string tag;

    public StringPair(string name, string value)
    {
        this.Name = name;
        this.Value = value;
    }
}
