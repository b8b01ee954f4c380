// String decoders of the shipped sources. The literals they were given were lost when the sources were
// recovered (1419 of 1648 are empty) and the two schemes could not be recovered from the rest, so both
// return their text unchanged; the places a job needs a value name it in plain text beside the call.
public partial class SettingsFile
{
    public static string ConvertChars(string text, int key)
    {
        return text ?? string.Empty;
    }

    public static string Resolve(string text, int key)
    {
        return text ?? string.Empty;
    }
}
