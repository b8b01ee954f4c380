public partial class InstallChecker2 : IPipeline
{
	/// <summary>
	/// Static, so one list is shared by every instance; a SortedList keeps its entries ordered by
	/// key, so enumeration follows key order rather than insertion order.
	/// </summary>
	private static System.Collections.SortedList installedProducts;

	private RegistryPlan[] programEntries;

	/// <summary>
	/// Each of these constants names one product's subkey under the Windows Uninstall registry key;
	/// the "SOFTWARE" and "Software" prefixes open the same key, since registry key names are not
	/// case-sensitive.
	/// </summary>
	private const string UninstallKeyPath01 = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\{95716cce-fc71-413f-8ad5-56c2892d4b3a}";

	private const string UninstallKeyOne = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\{a1909659-0a08-4554-8af1-2175904903a1}";

	private const string UninstallKeyPath03 = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\{33d1fd90-4274-48a1-9bc1-97e33d9c2d6f}";

	private const string UninstallKeyPath04 = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\{ca67548a-5ebe-413a-b50c-4b9ceb6d66c6}";

	private const string UninstallKeyPath05 = "Software\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\{206898cc-4b41-4d98-ac28-9f9ae57f91fe}";

	private const string UninstallKeyFour = "Software\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\{2cbcedbb-f38c-48a3-a3e1-6c6fd821a7f4}";

	private const string UninstallKeyFive = "Software\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\{f144e08f-9cbe-4f09-9a8c-f2b858b7ee7f}";

	private const string UninstallKeyPath08 = "Software\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\{462f63a8-6347-4894-a1b3-dbfe3a4c981d}";

	private const string UninstallKeyPath09 = "Software\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\{323dad84-0974-4d90-a1c1-e006c7fdbb7d}";

	private const string UninstallKeyEight = "Software\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\{c239cea1-d49e-4e16-8e87-8c055765f7ec}";

	private const string UninstallKeyNine = "Software\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\{f1e7e313-06df-4c56-96a9-99fdfd149c51}";

	private const string UninstallKeyPath12 = "Software\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\{58b3beca-b999-4f6f-a48c-81681136a620}";

	private const string UninstallKeyEleven = "Software\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\{e9d78d68-c26c-4da7-9158-99355d8ef3ad}";

	/// <summary>
	/// The single shared instance, which stays null until SetInstance runs.
	/// </summary>
	private static InstallChecker2 instance;

	public static bool Enabled;

	private static int attemptCount;

	private const string Separator = "   ";

	private static InstallChecker2.ChangeHandler notified;

	/// <summary>
	/// Excluded from formatter-based serialization, so after deserialization Label is left at its
	/// default value.
	/// </summary>
	[System.NonSerialized]
	internal string Label;

	/// <summary>
	/// Returns null if SetInstance has not been called yet.
	/// </summary>
	public static InstallChecker2 GetInstance()
	{
		return instance;
	}

	/// <summary>
	/// Replaces any stored instance without checking it; passing null clears it.
	/// </summary>
	private static void SetInstance(InstallChecker2 A_0)
	{
		instance = A_0;
	}
}
