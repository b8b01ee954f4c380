/*
 * Converts between strings and UTF-16 little-endian bytes; null passes through as null and empty
 * input yields empty output.
 */
using System.Text;

public static class UnicodeText
{
	public static string DecodeUnicode(byte[] data)
	{
		if (data == null)
		{
			return null;
		}
		if (data.Length == 0)
		{
			return "";
		}
		return Encoding.Unicode.GetString(data);
	}

	public static byte[] EncodeUnicode(string text)
	{
		if (text == null)
		{
			return null;
		}
		if (text.Length == 0)
		{
			return new byte[0];
		}
		return Encoding.Unicode.GetBytes(text);
	}
}
