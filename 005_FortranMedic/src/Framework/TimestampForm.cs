/// <summary>
/// Stand-in for the string decoder of the shipped build. The strings the code passes to it stay hidden:
/// nothing is decoded, and every call gives the same fixed placeholder, the empty string.
/// </summary>
public static class TimestampForm
{
	public static string DecodeString(string text, int key)
	{
		return "";
	}
}
