using System;
using System.Collections;
using Microsoft.Win32;

/// <summary>The collect and report steps of the uninstall-key check (the redistributables the compilers need).</summary>
public partial class InstallChecker2 : IPipeline
{
	public InstallChecker2()
	{
		SetInstance(this);
		string[] keys =
		{
			UninstallKeyPath01, UninstallKeyOne, UninstallKeyPath03, UninstallKeyPath04, UninstallKeyPath05, UninstallKeyFour,
			UninstallKeyFive, UninstallKeyPath08, UninstallKeyPath09, UninstallKeyEight, UninstallKeyNine, UninstallKeyPath12,
			UninstallKeyEleven
		};
		programEntries = new RegistryPlan[keys.Length * 2];
		for (int i = 0; i < keys.Length; i++)
		{
			programEntries[2 * i] = new RegistryPlan(keys[i], RegistryView.Registry32);
			programEntries[2 * i + 1] = new RegistryPlan(keys[i], RegistryView.Registry64);
		}
	}

	/// <summary>True when the product is installed, by its uninstall key or by the compiler products found.</summary>
	public static bool IsAllowed(TokenKind kind)
	{
		return HasProduct(kind);
	}

	/// <summary>Reads the uninstall keys.</summary>
	public void RunFirst()
	{
		SortedList found = new SortedList();
		foreach (RegistryPlan plan in programEntries)
		{
			SoftwareInventory item = plan.Read();
			if (item != null && !found.ContainsKey(plan.Key))
			{
				found.Add(plan.Key, item);
			}
		}
		installedProducts = found;
	}

	public void RunSecond()
	{
	}

	/// <summary>Reports the installed products found under the uninstall keys.</summary>
	public void RunThird()
	{
		ReportDefault();
		ReportWithFlag("Installed runtime packages (uninstall keys)", true);
		if (installedProducts == null || installedProducts.Count == 0)
		{
			ReportMessage(Separator + "none found");
			return;
		}
		foreach (DictionaryEntry entry in installedProducts)
		{
			SoftwareInventory item = (SoftwareInventory)entry.Value;
			ReportMessage(Separator + item.DisplayName + " " + item.DisplayVersion + (item.IsDeep() ? "" : " (incomplete)") + "  [" + entry.Key + "]");
		}
	}
}

/// <summary>An uninstall key to look at, in one registry view.</summary>
public class RegistryPlan
{
	public readonly string Key;
	public readonly RegistryView View;

	public RegistryPlan(string key, RegistryView view)
	{
		Key = key;
		View = view;
	}

	/// <summary>The product the key describes, or null when the key is missing.</summary>
	public SoftwareInventory Read()
	{
		try
		{
			using (RegistryKey root = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, View))
			using (RegistryKey key = root.OpenSubKey(Key))
			{
				if (key == null)
				{
					return null;
				}
				string name = Convert.ToString(key.GetValue("DisplayName"));
				string version = Convert.ToString(key.GetValue("DisplayVersion"));
				string location = Convert.ToString(key.GetValue("InstallLocation"));
				return new SoftwareInventory(PlatformExtensions.ParseKind(name, TokenKind.Value0), name, version, location);
			}
		}
		catch (Exception)
		{
			return null;
		}
	}
}

/// <summary>An installed product found under an uninstall key; and where each product is to be had.</summary>
public class SoftwareInventory
{
	/// <summary>When set, the product checks write what they find.</summary>
	public static bool Verbose;

	private readonly TokenKind product;
	public readonly string DisplayName;
	public readonly string DisplayVersion;
	public readonly string InstallLocation;

	public SoftwareInventory(TokenKind product, string displayName, string displayVersion, string installLocation)
	{
		this.product = product;
		DisplayName = displayName;
		DisplayVersion = displayVersion;
		InstallLocation = installLocation;
	}

	public TokenKind Product()
	{
		return product;
	}

	/// <summary>True for a complete install: it has a name and a version.</summary>
	public bool IsDeep()
	{
		return !string.IsNullOrEmpty(DisplayName) && !string.IsNullOrEmpty(DisplayVersion);
	}

	/// <summary>The product's name as the report shows it.</summary>
	public static string ProductName(TokenKind kind)
	{
		return "Microsoft Visual Studio " + kind + " (" + PlatformExtensions.PlatformLabel(PlatformExtensions.GetArchitecture(kind)) + ")";
	}

	/// <summary>Where the product is to be had.</summary>
	public static string ProductPath(TokenKind kind)
	{
		return "https://visualstudio.microsoft.com/downloads/";
	}
}

/// <summary>The registry keys of the Fortran runtime options, and the version chosen to be active.</summary>
public static class RuntimeOptions
{
	public static string PrimaryKey = @"SOFTWARE\Manitoba HVDC Research Centre\PSCAD";
	public static string SecondaryKey = @"SOFTWARE\Manitoba HVDC Research Centre\PSCAD\Fortran";
	public static string Override;

	public static void SetOverride(string version)
	{
		Override = version;
	}
}
