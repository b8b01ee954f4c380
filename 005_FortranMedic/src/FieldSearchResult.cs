/*
 * Holds the outcome of one lookup: the text found, whether a file it names exists, and any error
 * text. It can also cut that text back to just past the first occurrence of a decoded marker.
 */
using System;

public class FieldSearchResult
{
    #region Member Variables

    public string Value;
    public bool Exists;
    public string ErrorMessage;

    #endregion

    public FieldSearchResult()
    {
        Value = null;
        Exists = false;
        ErrorMessage = null;
    }

    public string ExtractPrefix()
    {
        string marker = TimestampForm.DecodeString("", 1);
        string appPath = null;

        if (string.IsNullOrEmpty(Value))
        {
            return appPath;
        }
        int startLength = Value.IndexOf(marker, StringComparison.InvariantCulture);
        // A marker that is absent or sits at index 0 gives null, so a prefix comes back only when
        // some text precedes the marker.
        if (startLength > 0)
        {
            appPath = Value.Substring(0, startLength + marker.Length);
        }
        return appPath;
    }
}
