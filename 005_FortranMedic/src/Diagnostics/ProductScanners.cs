using System;
using System.Collections.Generic;
using Microsoft.Win32;

/// <summary>
/// Runs a check for each product registered as a subkey of one registry key, in the 32 and 64-bit views,
/// the way InstalledProgramList does for InstalledProgram.
/// </summary>
public abstract class ProductScanner : ReportBase, IPipeline
{
	private readonly List<ReportBase> products = new List<ReportBase>();

	/// <summary>The key (under HKLM) whose subkeys are the installs.</summary>
	protected abstract string KeyPath { get; }

	protected abstract string Title { get; }

	/// <summary>The check of one install.</summary>
	protected abstract ReportBase Create(string keyPath, string name, PlatformTarget platform, RegistryView view);

	public override void RunFirst()
	{
		products.Clear();
		foreach (PlatformTarget platform in ReportBase.Is64BitSystem() ? new[] { PlatformTarget.X86, PlatformTarget.Amd64 } : new[] { PlatformTarget.X86 })
		{
			RegistryView view = InstalledProgramList.GetRegistryView(platform);
			try
			{
				using (RegistryKey root = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, view))
				using (RegistryKey key = root.OpenSubKey(KeyPath))
				{
					if (key == null)
					{
						continue;
					}
					foreach (string name in key.GetSubKeyNames())
					{
						ReportBase product = Create(System.IO.Path.Combine(KeyPath, name), name, platform, view);
						product.RunFirst();
						products.Add(product);
					}
				}
			}
			catch (Exception ex)
			{
				ReportBase.WriteWarning(ReportBase.BasePrefix + KeyPath + ": " + ex.Message);
			}
		}
	}

	public override void RunSecond()
	{
		foreach (ReportBase product in products)
		{
			product.RunSecond();
		}
	}

	public override void RunThird()
	{
		ReportBase.WriteBlankLine();
		ReportBase.WriteHeading(Title, true);
		if (products.Count == 0)
		{
			ReportBase.WriteLine(ReportBase.BasePrefix + "none registered under HKLM\\" + KeyPath);
		}
		foreach (ReportBase product in products)
		{
			product.RunThird();
		}
	}
}

/// <summary>The PSCAD installs (InstallLocator each).</summary>
public class RegistryScanner : ProductScanner
{
	protected override string KeyPath { get { return @"SOFTWARE\Manitoba HVDC Research Centre\PSCAD"; } }

	protected override string Title { get { return "PSCAD installs"; } }

	protected override ReportBase Create(string keyPath, string name, PlatformTarget platform, RegistryView view)
	{
		InstallLocator locator = new InstallLocator();
		locator.Initialize(keyPath, name, platform, view);
		return locator;
	}
}

/// <summary>The PSCAD initializer installs (Installer each).</summary>
public class InitializerInstallScanner : ProductScanner
{
	protected override string KeyPath { get { return @"SOFTWARE\Manitoba HVDC Research Centre\Initializer"; } }

	protected override string Title { get { return "PSCAD initializer"; } }

	protected override ReportBase Create(string keyPath, string name, PlatformTarget platform, RegistryView view)
	{
		Installer installer = new Installer();
		installer.Configure(keyPath, name, platform, view);
		return installer;
	}
}

/// <summary>The PSCAD components (RegistryConfigLoader each).</summary>
public class ComponentInstallScanner : ProductScanner
{
	protected override string KeyPath { get { return @"SOFTWARE\Manitoba HVDC Research Centre\Components"; } }

	protected override string Title { get { return "PSCAD components"; } }

	protected override ReportBase Create(string keyPath, string name, PlatformTarget platform, RegistryView view)
	{
		RegistryConfigLoader loader = new RegistryConfigLoader();
		loader.Configure(keyPath, name, platform, view);
		return loader;
	}
}

/// <summary>The older PSCAD releases (DiagnosticReporter each).</summary>
public class RegistryCache : ProductScanner
{
	protected override string KeyPath { get { return @"SOFTWARE\Manitoba HVDC Research Centre\PSCAD-Etap"; } }

	protected override string Title { get { return "PSCAD releases"; } }

	protected override ReportBase Create(string keyPath, string name, PlatformTarget platform, RegistryView view)
	{
		DiagnosticReporter reporter = new DiagnosticReporter();
		reporter.Configure(keyPath, name, platform, view);
		return reporter;
	}
}
