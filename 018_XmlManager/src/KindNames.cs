/// <summary>
/// 提供 <see cref="LicenseTier" /> 值与其字符串表示形式之间的转换。
/// </summary>
public static class KindNames
{
	private static readonly string Item3Name;
	private static readonly string Item2Name;
	private static readonly string Item1Name;
	private static readonly string Item0Name;
	private static readonly string Item4Name;

	static KindNames()
	{
		Item3Name = SettingsFile.ConvertChars("", 1);
		Item2Name = SettingsFile.ConvertChars("", 1);
		Item1Name = SettingsFile.ConvertChars("", 1);
		Item0Name = SettingsFile.ConvertChars("", 1);
		Item4Name = SettingsFile.ConvertChars("", 1);
	}

	/// <summary>
	/// 获取指定种类的字符串表示形式。
	/// </summary>
	/// <param name="kind">要获取的种类。</param>
	/// <returns>字符串表示形式。</returns>
	public static string GetName(LicenseTier kind)
	{
		switch (kind)
		{
		case LicenseTier.Item0:
			return Item0Name;
		case LicenseTier.Item1:
			return Item1Name;
		case LicenseTier.Item2:
			return Item2Name;
		case LicenseTier.Item3:
			return Item3Name;
		default:
			return Item4Name;
		}
	}

	/// <summary>
	/// 将指定的 <see cref="string" /> 值转换成 <see cref="LicenseTier" />。
	/// </summary>
	/// <param name="value">表示要转换的值的 <see cref="string" />。</param>
	/// <param name="defaultValue">如果没有转换成功，则返回的默认值。</param>
	/// <returns>如果未成功，则为指定的 <paramref name="defaultValue">默认</paramref> 值；否则为指定
	/// <see cref="string" /> 的 <see cref="LicenseTier" /> 值。</returns>
	public static LicenseTier ParseKind(string value, LicenseTier defaultValue)
	{
		if (string.IsNullOrEmpty(value))
		{
			return defaultValue;
		}
		if (string.Compare(value, Item3Name, ignoreCase: true) == 0)
		{
			return LicenseTier.Item3;
		}
		if (string.Compare(value, Item2Name, ignoreCase: true) == 0)
		{
			return LicenseTier.Item2;
		}
		if (string.Compare(value, Item1Name, ignoreCase: true) == 0)
		{
			return LicenseTier.Item1;
		}
		if (string.Compare(value, Item0Name, ignoreCase: true) == 0)
		{
			return LicenseTier.Item0;
		}
		return defaultValue;
	}
}
