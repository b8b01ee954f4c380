using System;
using System.IO;
using Microsoft.Win32;

/// <summary>A registry of its own (Mono keeps it in MONO_REGISTRY_PATH) and registered GNU Fortran versions.</summary>
internal static class Seeded
{
	public static readonly string Root = Path.Combine(Path.GetTempPath(), "fm-tests-" + Guid.NewGuid().ToString("N"));

	static Seeded()
	{
		Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Root, "registry"));
	}

	/// <summary>Registers a GNU Fortran version: its key only, as the values of an install are read under hidden names.</summary>
	public static void Compiler(string version)
	{
		using (RegistryKey root = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
		{
			root.CreateSubKey(GnuFortranScanner.CompilersKey + "\\" + version).Close();
		}
	}
}
