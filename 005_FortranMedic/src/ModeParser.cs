/// <summary>
/// Turns a one-letter code into a NotificationType, ignoring case and using the current culture's
/// comparison. Null, empty, longer or unknown strings return the caller's default. For example, "D"
/// gives Value2, while "dc" and "x" both give defaultValue, because each check needs the whole
/// string to match one letter.
/// </summary>
public static class ModeParser
{
	public static NotificationType Parse(string value, NotificationType defaultValue)
	{
		if (string.IsNullOrEmpty(value))
		{
			return defaultValue;
		}
		if (string.Compare(value, "h", true) == 0)
		{
			return NotificationType.Value1;
		}
		if (string.Compare(value, "d", true) == 0)
		{
			return NotificationType.Value2;
		}
		if (string.Compare(value, "c", true) == 0)
		{
			return NotificationType.Value3;
		}
		if (string.Compare(value, "e", true) == 0)
		{
			return NotificationType.Value4;
		}
		if (string.Compare(value, "f", true) == 0)
		{
			return NotificationType.Value5;
		}
		if (string.Compare(value, "g", true) == 0)
		{
			return NotificationType.Value6;
		}
		if (string.Compare(value, "a", true) == 0)
		{
			return NotificationType.Value7;
		}
		if (string.Compare(value, "i", true) == 0)
		{
			return NotificationType.Value8;
		}
		return defaultValue;
	}
}
