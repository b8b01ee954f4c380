/*
 * Turns a version string into a major number, a minor number and a suffix, and formats them back
 * as text or as System.Version. FromString sorts the input by marker characters and hands a
 * rewritten string to the private constructor, which does the numeric split and sets the validity
 * flag. The constructor is the only place that writes the parsed fields, so every getter and
 * formatter reads a state that is fixed once construction ends. Formatters take major 9 as a case
 * that leaves out the suffix.
 */
using System;
using System.Text;

public class VersionInfo
{
    [NonSerialized]
    internal string rawText;
    private string majorText;
    private string minorText;
    private string suffix;
    private bool isComplete;
    private int major;
    private int minor;
    private bool isValid;

    public bool GetIsComplete()
    {
        return this.isComplete;
    }

    private void SetIsComplete(bool value)
    {
        this.isComplete = value;
    }

    private void SetMajor(int value)
    {
        this.major = value;
    }

    public int GetMajor()
    {
        return this.major;
    }

    private void SetMinor(int value)
    {
        this.minor = value;
    }

    public int GetMinor()
    {
        return this.minor;
    }

    /// <summary>
    /// Returns 0 for a null, empty, non-numeric or negative suffix, so callers cannot tell "no
    /// suffix" apart from a suffix of "0".
    /// </summary>
    public int GetSuffixNumber()
    {
        try
        {
            int num;
            if ((this.suffix == null) || (this.suffix.Length <= 0))
            {
                return 0;
            }
            if (!int.TryParse(this.suffix, out num))
            {
                return 0;
            }
            if (num < 0)
            {
                return 0;
            }
            return num;
        }
        catch
        {
            return 0;
        }
    }

    private void SetIsValid(bool value)
    {
        this.isValid = value;
    }

    public bool GetIsValid()
    {
        return this.isValid;
    }

    public string GetMajorText()
    {
        return this.majorText;
    }

    public string GetMinorText()
    {
        return this.minorText;
    }

    public string GetSuffix()
    {
        return this.suffix;
    }

    public static VersionInfo Create(string text, bool complete)
    {
        return new VersionInfo(text, complete);
    }

    public static VersionInfo Parse(string text)
    {
        return FromString(text);
    }

    /// <summary>
    /// Checks the markers in a fixed order: "*" and "-a" win over "." and "-p", so "12.5-a" goes
    /// down the "-a" branch. Input that matches no branch gets the parameterless constructor and is
    /// invalid.
    /// </summary>
    public static VersionInfo FromString(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return new VersionInfo();
        }
        if (text.Contains("*"))
        {
            return new VersionInfo("0000");
        }
        if (text.Contains("-a"))
        {
            return new VersionInfo("-a");
        }
        // Splitting happens before the "." and "-p" branches, which both look up their marker's
        // index in this array; -1 means no match.
        string[] parts = DelimitedText.SplitValues(text);
        if (text.Contains("."))
        {
            int index = DelimitedText.IndexOfPrefix(parts, ".");
            if (index > -1)
            {
                string part = parts[index];
                int startIndex = part.IndexOf('.');
                // Only the first '.' of the matching part is removed. For a part "12.5.3" this
                // gives "125.3", which the constructor reads as major 12, minor 5, suffix "3".
                return new VersionInfo(part.Remove(startIndex, 1));
            }
        }
        if (text.Contains("-p"))
        {
            int patchIndex = DelimitedText.IndexOfPrefix(parts, "-p");
            if (patchIndex > -1)
            {
                // Builds the part with "-p" removed, then "-p", then the next part if one exists.
                // For parts "12-p" and "4" the result is "12-p4".
                return new VersionInfo(parts[patchIndex].Replace("-p", "") + "-p" + (patchIndex + 1 < parts.Length ? parts[patchIndex + 1] : ""));
            }
        }
        return new VersionInfo();
    }

    /// <summary>
    /// Leaves every field at its default: major 0, texts null, not valid.
    /// </summary>
    public VersionInfo()
    {
        this.SetIsValid(false);
    }

    private VersionInfo(string text) : this(text, true)
    {
    }

    /// <summary>
    /// The complete flag is stored first because the final check reads it back through
    /// GetIsComplete.
    /// </summary>
    private VersionInfo(string text, bool complete)
    {
        this.SetIsComplete(complete);
        if (string.IsNullOrEmpty(text))
        {
            this.SetIsValid(false);
        }
        else if (text.StartsWith("-a"))
        {
            this.SetIsValid(false);
        }
        else if (text == "0000")
        {
            int num2 = int.Parse(text);
            if ((num2 >= 90) && (num2 < 93))
            {
                this.SetMajor(num2 / 10);
                this.SetMinor(num2 % 10);
                this.majorText = this.GetMajor().ToString();
                this.minorText = this.GetMinor().ToString();
                this.suffix = null;
                this.SetIsValid(true);
            }
        }
        else if (text.StartsWith("1") && text.Contains("."))
        {
            // Only text of exactly two non-empty dot-separated segments is used. int.Parse throws
            // FormatException if the first segment is not an integer.
            string[] strArray1 = text.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
            if (strArray1.Length == 2)
            {
                int num = int.Parse(strArray1[0]);
                // The last digit of the first segment becomes the minor and the rest becomes the
                // major: 125 gives 12 and 5.
                this.SetMajor(num / 10);
                this.SetMinor(num % 10);
                this.majorText = this.GetMajor().ToString();
                this.minorText = this.GetMinor().ToString();
                this.suffix = strArray1[1];
                this.SetIsValid(true);
            }
        }
        else
        {
            this.SetIsValid(false);
        }
        // Runs after every branch. An incomplete version with a major below 15 is marked invalid
        // even if parsing succeeded, and this includes the default major of 0.
        if (!this.GetIsComplete() && (this.GetMajor() < 15))
        {
            this.SetIsValid(false);
        }
    }

    public string ShortText()
    {
        string text1;
        // Majors 9 and 10 give a trailing dot with no minor, e.g. "9.".
        switch (this.GetMajor())
        {
            case 9:
            case 10:
                text1 = this.GetMajorText() + ".";
                break;
            default:
                text1 = this.GetMajorText() + "." + this.GetMinorText();
                break;
        }
        return text1;
    }

    /// <summary>
    /// When major and minor texts and suffix are all null, concatenation gives "..".
    /// </summary>
    public string FullText()
    {
        string text1;
        if (this.GetMajor() == 9)
        {
            text1 = this.GetMajorText() + "." + this.GetMinorText();
        }
        else
        {
            text1 = this.GetMajorText() + "." + this.GetMinorText() + "." + this.GetSuffix();
        }
        return text1;
    }

    public string DisplayText()
    {
        return this.FullText();
    }

    /// <summary>
    /// A text that Version.TryParse rejects, such as "..", falls back to 0.0.0.
    /// </summary>
    public Version AsVersion()
    {
        Version version1;
        if (Version.TryParse(this.DisplayText(), out version1))
        {
            return version1;
        }
        return new Version(0, 0, 0);
    }

    public string GetTag()
    {
        return this.GetSuffix();
    }

    /// <summary>
    /// Produces the same text as FullText; AppendFormat writes null arguments as empty strings.
    /// </summary>
    public string FormatDetailed()
    {
        StringBuilder builder1 = new StringBuilder();
        if (this.GetMajor() == 9)
        {
            builder1.AppendFormat("{0}.{1}", this.GetMajorText(), this.GetMinorText());
        }
        else
        {
            builder1.AppendFormat("{0}.{1}.{2}", new object[] { this.GetMajorText(), this.GetMinorText(), this.GetSuffix() });
        }
        return builder1.ToString();
    }

    public string FormatCompact()
    {
        StringBuilder builder1 = new StringBuilder();
        if (this.GetMajor() == 9)
        {
            builder1.AppendFormat("{0}.{1}", this.GetMajorText(), this.GetMinorText());
        }
        else
        {
            builder1.AppendFormat("{0}.{1}.{2}", new object[] { this.GetMajorText(), this.GetMinorText(), this.GetSuffix() });
        }
        return builder1.ToString();
    }

    public string FormatWithSuffix()
    {
        StringBuilder builder1 = new StringBuilder();
        if (this.GetMajor() == 9)
        {
            builder1.AppendFormat("{0}.{1}", this.GetMajorText(), this.GetMinorText());
        }
        else
        {
            builder1.AppendFormat("{0}.{1}.{2}", new object[] { this.GetMajorText(), this.GetMinorText(), this.GetSuffix() });
        }
        if (this.GetIsComplete())
        {
            builder1.Append("0000");
        }
        else
        {
            builder1.Append("0000");
        }
        return builder1.ToString();
    }

    /// <summary>
    /// AsVersion is parsed again for each component. A two-part text such as "9.1" parses with
    /// Build -1, which Math.Max raises to 0 because the four-argument Version constructor rejects
    /// negatives. The revision is 0x20 for complete versions and 0x40 otherwise.
    /// </summary>
    public Version ToVersion()
    {
        int num;
        if (this.GetIsComplete())
        {
            num = 0x20;
        }
        else
        {
            num = 0x40;
        }
        return new Version(this.AsVersion().Major, this.AsVersion().Minor, Math.Max(this.AsVersion().Build, 0), num);
    }
}
