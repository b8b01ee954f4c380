using System;
using System.IO;
using Microsoft.Win32;

/// <summary>A registry of its own (Mono keeps it in MONO_REGISTRY_PATH) and a fake GNU Fortran install.</summary>
internal static class Seeded
{
	public static readonly string Root = Path.Combine(Path.GetTempPath(), "fm-tests-" + Guid.NewGuid().ToString("N"));

	static Seeded()
	{
		Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Root, "registry"));
	}

	/// <summary>Registers GNU Fortran of the version in a new folder with bin\gfortran.exe and, when asked, bin\PscadGnu.bat.</summary>
	public static string Compiler(string version, bool withScript)
	{
		string folder = Path.Combine(Root, "gnu" + version);
		Directory.CreateDirectory(Path.Combine(folder, "bin"));
		File.WriteAllText(Path.Combine(folder, "bin", "gfortran.exe"), "#!/bin/sh\necho GNU Fortran " + version + "\n");
		if (withScript)
		{
			File.WriteAllText(Path.Combine(folder, "bin", "PscadGnu.bat"), "@echo off\r\n");
		}
		using (RegistryKey root = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
		using (RegistryKey key = root.CreateSubKey(RegistryScanner6.CompilersKey + "\\" + version))
		{
			key.SetValue("InstallDir", folder);
		}
		return folder;
	}
}
