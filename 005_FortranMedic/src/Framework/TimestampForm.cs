/// <summary>
/// String decoder of this tool family (the scheme 013's ScopeNames.DecodeText uses: each char's two bytes are
/// XORed with a running seed and swapped). This build's seed could not be recovered from its literals, so the
/// family seed is used; nearly all literals reach it as "" and stay empty.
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
		return string.Intern(new string(chars));
	}
}
