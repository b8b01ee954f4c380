// Stand-ins for the string decoders of the shipped sources. The strings the code passes to them stay hidden:
// nothing is decoded, and every call gives the same fixed placeholder, the empty string.
public partial class SettingsFile
{
    public static string ConvertChars(string text, int key)
    {
        return "";
    }

    public static string Resolve(string text, int key)
    {
        return "";
    }
}
