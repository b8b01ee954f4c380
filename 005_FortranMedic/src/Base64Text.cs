/*
 * Converts between byte arrays and Base64 text, passing null through as null and mapping empty
 * input to empty output.
 */
using System;

public static class Base64Text
{
	public static string EncodeBase64(byte[] data)
	{
		if (data == null)
		{
			return null;
		}
		if (data.Length == 0)
		{
			return "";
		}
		return Convert.ToBase64String(data);
	}

	public static byte[] DecodeBase64(string text)
	{
		if (text == null)
		{
			return null;
		}
		if (text.Length == 0)
		{
			return new byte[0];
		}
		return Convert.FromBase64String(text);
	}
}
