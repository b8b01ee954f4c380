using System;
using System.Collections;

/// <summary>A registry value read by a check: the key (Header), the value name (Body) and the data as text (Footer).</summary>
public class ValueFlattener
{
	public string Header;
	public string Body;
	public string Footer;

	/// <summary>Registry data as text: arrays joined with ';', numbers and strings as they are.</summary>
	public static string Flatten(object value)
	{
		if (value == null)
		{
			return null;
		}
		if (value is byte[])
		{
			return BitConverter.ToString((byte[])value);
		}
		if (value is string)
		{
			return (string)value;
		}
		if (value is IEnumerable)
		{
			ArrayList parts = new ArrayList();
			foreach (object item in (IEnumerable)value)
			{
				parts.Add(Convert.ToString(item));
			}
			return string.Join(";", (string[])parts.ToArray(typeof(string)));
		}
		return Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
	}
}
