using System;
using System.IO;

public partial class AppConfiguration : ReportBase
{
    /// <summary>
    /// Sets the alias, candidate and main file paths for the requested version and architecture.
    /// </summary>
    private void Initialize()
    {
        int key = 11;
        try
        {
            if (!HasSource())
            {
                Aliases = new string[0];
                CandidatePaths = new string[0];
                return;
            }

            Aliases = new string[1];
            CandidatePaths = new string[1];

            if (ArgumentText.StartsWith(TimestampForm.DecodeString("", key)) || ArgumentText.StartsWith(TimestampForm.DecodeString("", key)))
            {
                if (Is64Bit())
                {
                    Aliases[0] = Path.Combine(Author, TimestampForm.DecodeString("", key));
                    CandidatePaths[0] = Path.Combine(Author, TimestampForm.DecodeString("", key));
                    MainFilePath = Path.Combine(Author, TimestampForm.DecodeString("", key));
                }
            }
            else if (ArgumentText.StartsWith(TimestampForm.DecodeString("", key)) && Is64Bit())
            {
                Aliases[0] = Path.Combine(Author, TimestampForm.DecodeString("", key));
                CandidatePaths[0] = Path.Combine(Author, TimestampForm.DecodeString("", key));
                MainFilePath = Path.Combine(Author, TimestampForm.DecodeString("", key));
            }
            else if (ArgumentText.StartsWith(TimestampForm.DecodeString("", key)) && Is64Bit())
            {
                Aliases[0] = Path.Combine(Author, TimestampForm.DecodeString("", key));
                CandidatePaths[0] = Path.Combine(Author, TimestampForm.DecodeString("", key));
                MainFilePath = Path.Combine(Author, TimestampForm.DecodeString("", key));
            }
            else if (ArgumentText.StartsWith(TimestampForm.DecodeString("", key)) && Is64Bit())
            {
                Aliases[0] = Path.Combine(Author, TimestampForm.DecodeString("", key));
                CandidatePaths[0] = Path.Combine(Author, TimestampForm.DecodeString("", key));
                MainFilePath = Path.Combine(Author, TimestampForm.DecodeString("", key));
            }
            else if (ArgumentText.StartsWith(TimestampForm.DecodeString("", key)) && Is64Bit())
            {
                Aliases[0] = Path.Combine(Author, TimestampForm.DecodeString("", key));
                CandidatePaths[0] = Path.Combine(Author, TimestampForm.DecodeString("", key));
                MainFilePath = Path.Combine(Author, TimestampForm.DecodeString("", key));
            }
            else if (ArgumentText.StartsWith(TimestampForm.DecodeString("", key)) && Is64Bit())
            {
                Aliases[0] = Path.Combine(Author, TimestampForm.DecodeString("", key));
                CandidatePaths[0] = Path.Combine(Author, TimestampForm.DecodeString("", key));
                MainFilePath = Path.Combine(Author, TimestampForm.DecodeString("", key));
            }
            else if (ArgumentText.StartsWith(TimestampForm.DecodeString("", key)))
            {
                if (Is64Bit())
                {
                    Aliases[0] = Path.Combine(Author, TimestampForm.DecodeString("", key));
                    CandidatePaths[0] = Path.Combine(Author, TimestampForm.DecodeString("", key));
                    MainFilePath = Path.Combine(Author, TimestampForm.DecodeString("", key));
                }
                else
                {
                    Aliases[0] = Path.Combine(Author, TimestampForm.DecodeString("", key));
                    CandidatePaths[0] = Path.Combine(Author, TimestampForm.DecodeString("", key));
                    MainFilePath = Path.Combine(Author, TimestampForm.DecodeString("", key));
                }
            }
            else if (ArgumentText.StartsWith(TimestampForm.DecodeString("", key)))
            {
                if (Is64Bit())
                {
                    Aliases[0] = Path.Combine(Author, TimestampForm.DecodeString("", key));
                    CandidatePaths[0] = Path.Combine(Author, TimestampForm.DecodeString("", key));
                    MainFilePath = Path.Combine(Author, TimestampForm.DecodeString("", key));
                }
                else
                {
                    Aliases[0] = Path.Combine(Author, TimestampForm.DecodeString("", key));
                    CandidatePaths[0] = Path.Combine(Author, TimestampForm.DecodeString("", key));
                    MainFilePath = Path.Combine(Author, TimestampForm.DecodeString("", key));
                }
            }
            else if (ArgumentText.StartsWith(TimestampForm.DecodeString("", key)))
            {
                if (Is64Bit())
                {
                    Aliases[0] = Path.Combine(Author, TimestampForm.DecodeString("", key));
                    CandidatePaths[0] = Path.Combine(Author, TimestampForm.DecodeString("", key));
                    MainFilePath = Path.Combine(Author, TimestampForm.DecodeString("", key));
                }
                else
                {
                    Aliases[0] = Path.Combine(Author, TimestampForm.DecodeString("", key));
                    CandidatePaths[0] = Path.Combine(Author, TimestampForm.DecodeString("", key));
                    MainFilePath = Path.Combine(Author, TimestampForm.DecodeString("", key));
                }
            }
            else if (ArgumentText.StartsWith(TimestampForm.DecodeString("", key)))
            {
                if (Is64Bit())
                {
                    Aliases[0] = Path.Combine(Author, TimestampForm.DecodeString("", key));
                    CandidatePaths[0] = Path.Combine(Author, TimestampForm.DecodeString("", key));
                    MainFilePath = Path.Combine(Author, TimestampForm.DecodeString("", key));
                }
                else
                {
                    Aliases[0] = Path.Combine(Author, TimestampForm.DecodeString("", key));
                    CandidatePaths[0] = Path.Combine(Author, TimestampForm.DecodeString("", key));
                    MainFilePath = Path.Combine(Author, TimestampForm.DecodeString("", key));
                }
            }
            else if (ArgumentText.StartsWith(TimestampForm.DecodeString("", key)) || ArgumentText.StartsWith(TimestampForm.DecodeString("", key)))
            {
                if (Is64Bit())
                {
                    Aliases[0] = Path.Combine(Author, TimestampForm.DecodeString("", key));
                    CandidatePaths[0] = Path.Combine(Author, TimestampForm.DecodeString("", key));
                    MainFilePath = Path.Combine(Author, TimestampForm.DecodeString("", key));
                }
                else
                {
                    Aliases[0] = Path.Combine(Author, TimestampForm.DecodeString("", key));
                    CandidatePaths[0] = Path.Combine(Author, TimestampForm.DecodeString("", key));
                    MainFilePath = Path.Combine(Author, TimestampForm.DecodeString("", key));
                }
            }
            else if (ArgumentText.StartsWith(TimestampForm.DecodeString("", key)))
            {
                if (Is64Bit())
                {
                    Aliases[0] = Path.Combine(Author, TimestampForm.DecodeString("", key));
                    CandidatePaths[0] = Path.Combine(Author, TimestampForm.DecodeString("", key));
                    MainFilePath = Path.Combine(Author, TimestampForm.DecodeString("", key));
                }
                else
                {
                    Aliases[0] = Path.Combine(Author, TimestampForm.DecodeString("", key));
                    CandidatePaths[0] = Path.Combine(Author, TimestampForm.DecodeString("", key));
                    MainFilePath = Path.Combine(Author, TimestampForm.DecodeString("", key));
                }
            }
            else
            {
                if (Is64Bit())
                {
                    Aliases[0] = Path.Combine(Author, TimestampForm.DecodeString("", key));
                    CandidatePaths[0] = Path.Combine(Author, TimestampForm.DecodeString("", key));
                    MainFilePath = Path.Combine(Author, TimestampForm.DecodeString("", key));
                }
                else
                {
                    Aliases[0] = Path.Combine(Author, TimestampForm.DecodeString("", key));
                    CandidatePaths[0] = Path.Combine(Author, TimestampForm.DecodeString("", key));
                    MainFilePath = Path.Combine(Author, TimestampForm.DecodeString("", key));
                }
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Returns false if the value contains a katakana character.
    /// </summary>
    private bool IsValidIdentifier(string value)
    {
        if (string.IsNullOrEmpty(value))
            return true;

        char[] chars = value.ToCharArray();
        for (int i = 0; i < chars.Length; i++)
        {
            if (IsAllowedChar(chars[i]))
                return false;
        }

        return true;
    }

    /// <summary>
    /// Checks whether a character lies in the katakana block.
    /// </summary>
    private bool IsAllowedChar(char c)
    {
        if (c < 12448)
            return false;
        if (c > 12543)
            return false;
        return true;
    }

    /// <summary>
    /// Checks that the version is at least the format version and below the API version.
    /// </summary>
    private bool IsCompatible()
    {
        if (!(Version != null))
            return false;
        if (Version.CompareTo(FormatVersion) < 0)
            return false;
        if (Version.CompareTo(ApiVersion) >= 0)
            return false;
        return true;
    }

    private bool HasPendingLoad()
    {
        return !IsVersionValid();
    }

    /// <summary>
    /// Checks whether the separator occurs inside the value, neither first nor last.
    /// </summary>
    private static bool ContainsSeparator(string path)
    {
        int key = 8;
        bool result = false;

        if (string.IsNullOrEmpty(path))
            return result;

        int separatorIndex = path.IndexOf(TimestampForm.DecodeString("", key));

        if (separatorIndex <= 0)
            return result;

        if (path.Length - 1 <= separatorIndex)
            return result;

        return true;
    }
}
