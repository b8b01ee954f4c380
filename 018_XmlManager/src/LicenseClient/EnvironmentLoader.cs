using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.ServiceProcess;
using Microsoft.Win32;

// The environment report's collectors: variables, paths, installed programs, frameworks, processes and services.
// Each collector adds lines to the report; WriteReport hands them to the Logged handlers.
public static partial class EnvironmentLoader
{
    private const string Separator = "--- ";
    private const string UninstallKey = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall";
    private const string FrameworkKey = "SOFTWARE\\Microsoft\\NET Framework Setup\\NDP";

    private static readonly ArrayList report = new ArrayList();
    private static bool registryLoaded;
    private static SortedList allVariables;
    public static SortedList MachineVariables;
    public static SortedList UserVariables;
    public static SortedList FallbackVariables;
    public static string[] UserPaths;
    public static string[] MachinePaths;
    private static ArrayList installedPrograms;
    public static ArrayList Frameworks = new ArrayList();
    public static ArrayList Problems = new ArrayList();

    public static event Action<string> Logged;

    private static void Info(string text)
    {
        report.Add(text);
    }

    public static ArrayList InstalledPrograms()
    {
        return installedPrograms;
    }

    private static void SetInstalledPrograms(ArrayList programs)
    {
        installedPrograms = programs;
    }

    private static string[] GetPathsByTarget(string name, EnvironmentVariableTarget target)
    {
        string value = Environment.GetEnvironmentVariable(string.IsNullOrEmpty(name) ? "PATH" : name, target);
        if (string.IsNullOrEmpty(value))
            return new string[0];
        return value.Split(new[] { Path.PathSeparator }, StringSplitOptions.RemoveEmptyEntries);
    }

    // Display names of the programs registered for uninstall in one registry view.
    private static ArrayList ReadInstalledPrograms(RegistryView view)
    {
        ArrayList programs = new ArrayList();
        using (RegistryKey root = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, view))
        using (RegistryKey key = root.OpenSubKey(UninstallKey))
        {
            if (key == null)
                return programs;
            foreach (string name in key.GetSubKeyNames())
            {
                using (RegistryKey entry = key.OpenSubKey(name))
                {
                    object display = entry == null ? null : entry.GetValue("DisplayName");
                    if (display != null && !programs.Contains(display))
                        programs.Add(display);
                }
            }
        }
        return programs;
    }

    private static void CollectRegistryPrograms()
    {
        if (!registryLoaded)
            CollectRegistryValues();
        foreach (object program in installedPrograms ?? new ArrayList())
            Info("Program: " + program);
    }

    private static void ScanInstalledFrameworks()
    {
        Frameworks.Clear();
        try
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(FrameworkKey))
            {
                if (key != null)
                {
                    foreach (string name in key.GetSubKeyNames())
                        Frameworks.Add(name);
                }
            }
        }
        catch (Exception ex)
        {
            Info("Framework scan failed: " + ex.Message);
        }
        Frameworks.Add("CLR " + Environment.Version);
        foreach (object framework in Frameworks)
            Info("Framework: " + framework);
    }

    private static void VerifyVersion()
    {
        Info("OS: " + Environment.OSVersion + (Environment.Is64BitOperatingSystem ? " (64-bit)" : " (32-bit)"));
        Info("Process: " + (Environment.Is64BitProcess ? "64-bit" : "32-bit") + ", CLR " + Environment.Version);
    }

    private static void EnsureMonitor()
    {
        Info("Machine: " + Environment.MachineName + ", user: " + Environment.UserDomainName + "\\" + Environment.UserName);
    }

    private static void CollectProgramFiles()
    {
        foreach (Environment.SpecialFolder folder in new[] { Environment.SpecialFolder.ProgramFiles, Environment.SpecialFolder.ProgramFilesX86 })
        {
            string path = Environment.GetFolderPath(folder);
            if (string.IsNullOrEmpty(path) || !Directory.Exists(path))
                continue;
            foreach (string directory in Directory.GetDirectories(path))
                Info("Folder: " + directory);
        }
    }

    private static void CollectProcesses()
    {
        foreach (Process process in Process.GetProcesses())
        {
            try { Info("Process: " + process.ProcessName + " (" + process.Id + ")"); }
            catch (InvalidOperationException) { }
        }
    }

    private static void CollectServices()
    {
        try
        {
            foreach (ServiceController service in ServiceController.GetServices())
                Info("Service: " + service.ServiceName + " " + service.Status);
        }
        catch (Exception ex)
        {
            Info("Services are not available: " + ex.Message);
        }
    }

    // Variables that point at folders that do not exist.
    private static void CheckEnvironment()
    {
        if (allVariables == null)
            return;
        foreach (DictionaryEntry entry in allVariables)
        {
            string value = entry.Value as string;
            if (!string.IsNullOrEmpty(value) && Path.IsPathRooted(value) && value.IndexOf(Path.PathSeparator) < 0
                && !Directory.Exists(value) && !File.Exists(value))
            {
                Problems.Add(entry.Key);
                Info("Missing: " + entry.Key + "=" + value);
            }
        }
    }

    // Path entries that do not exist.
    private static void CheckPaths()
    {
        foreach (string[] paths in new[] { UserPaths, MachinePaths })
        {
            if (paths == null)
                continue;
            foreach (string path in paths)
            {
                if (!Directory.Exists(path))
                {
                    Problems.Add(path);
                    Info("Missing path: " + path);
                }
            }
        }
    }

    private static void WriteReport(bool clear)
    {
        Action<string> handler = Logged;
        foreach (string line in report)
        {
            if (handler != null)
                handler(line);
        }
        if (clear)
            report.Clear();
    }
}
