/// <summary>
/// String decoder of this tool family (the scheme 013's ScopeNames.DecodeText uses: each char's two bytes are
/// XORed with a running seed and swapped). This build's seed could not be recovered from its literals, so the
/// family seed is used; nearly all literals reach it as "" and stay empty, and a literal that does not decode
/// to readable text with it gives "" too.
/// </summary>
public static class TimestampForm
{
	public static string DecodeString(string text, int key)
	{
		char[] chars = (text ?? "").ToCharArray();
		int seed = 869701090 + key + 59 + 72;
		for (int i = 0; i < chars.Length; i++)
		{
			int current = chars[i];
			byte low = (byte)((current & 255) ^ seed++);
			byte high = (byte)((current >> 8) ^ seed++);
			chars[i] = (char)(low << 8 | high);
		}
		foreach (char c in chars)
		{
			if (c > '\u024F' || (c < ' ' && c != '\t' && c != '\r' && c != '\n'))
			{
				return "";
			}
		}
		return string.Intern(new string(chars));
	}
}
