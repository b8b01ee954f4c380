using System;

public class VersionSpec {
	[NonSerialized]
	internal string Cache;

	/// <summary>
	/// The version number.
	/// </summary>
    public int Year { get; private set; }

	public BillingCycle Cycle { get; private set; }

	/// <summary>
	/// The version name or title.
	/// </summary>
    public string Label { get; private set; }

    public Version Release { get; private set; }

	/// <summary>
	/// Gets the version number as a string.
	/// </summary>
	/// <returns></returns>
    public string YearText()
    {
        return this.Year.ToString();
    }

	/// <summary>
	/// Initializes a new instance of the <see cref="VersionSpec"/> class.
	/// </summary>
	public VersionSpec()
    {
		this.Year = 0;
		this.Release = null;
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="VersionSpec"/> class.
	/// </summary>
	/// <param name="num"></param>
	/// <param name="title"></param>
	/// <param name="time"></param>
	public VersionSpec(int num,
        string title,
        Version time)
    {
        this.Year = num;
        this.Label = title;
		this.Cycle = EnumExtensions.ParseChannelMode(this.Label, BillingCycle.Item0);
        this.Release = time;
    }

	/// <summary>
	/// Extracts the version information from a title.
	/// </summary>
	/// <param name="title"></param>
	/// <returns></returns>
	public static VersionSpec Parse(string title)
    {
        if (string.IsNullOrEmpty(title))
        {
            return null;
        }
        title = title.TrimEnd();
        string[] words = title.Split(new[] { ' ' },
            StringSplitOptions.RemoveEmptyEntries);
        int count = StringArrays.CountItems(words);
        if (count < 2)
        {
            return null;
        }
        int value = 0;
        for (var i = 0; i < words.Length; i++)
        {
            string word = words[i];
            if (word == null || word.StartsWith("as"))
            {
                continue;
            }
            value = 0;
            if (!int.TryParse(word, out value))
            {
                continue;
            }
            if (value >= 2000)
            {
                break;
            }
        }
        if (value < 2000)
        {
            return null;
        }
        string possibleVersionName;
        if (StringListHelper.ContainsSubstring(words, SettingsFile.ConvertChars("", 5)))
        {
            possibleVersionName = SettingsFile.ConvertChars("", 5);
        }
        else
        {
            possibleVersionName = SettingsFile.ConvertChars("", 5);
        }
        Version possibleVersionNumber = null;
        if (!Version.TryParse(words[count - 1], out possibleVersionNumber))
        {
            return null;
        }
        return new VersionSpec(value, possibleVersionName, possibleVersionNumber);
    }

	/// <summary>
	/// Determines whether this version is the same as the specified string.
	/// </summary>
	/// <param name="other"></param>
	/// <returns></returns>
	public bool MatchesLabel(string other)
    {
        return string.Compare(this.Label,
            other, true) == 0;
    }

	/// <summary>
	/// Determines whether this version is the same as the specified number and data.
	/// </summary>
	/// <param name="year"></param>
	/// <param name="release"></param>
	/// <returns></returns>
    public bool AcceptsRelease(int year,
        Version release)
    {
        if (this.Year != year)
        {
            return false;
        }
        if (this.Release == null)
        {
            return false;
        }
        if (release == null)
        {
            return false;
        }
        return this.Release.CompareTo(release) >= 0;
    }

	/// <summary>
	/// Determines whether this version is greater than the specified number and data.
	/// </summary>
	/// <param name="year"></param>
	/// <param name="release"></param>
	/// <returns></returns>
    public bool AllowsRelease(int year,
        Version release)
    {
        if (this.Year < 2015)
        {
            return false;
        }
        if (this.Year > year)
        {
            return true;
        }
        if (this.Year != year)
        {
            return false;
        }
        if (this.Release == null)
        {
            return false;
        }
        if (release == null)
        {
            return false;
        }
        return this.Release.CompareTo(release) >= 0;
    }
}
