/*
 * Runs a flag-selected sequence of environment-inspection steps in a fixed order and then writes a
 * report. Execute logs a separator-prefixed heading through Info before each enabled step. The
 * steps store what they gather in static fields of the partial class: variable snapshots, user and
 * machine path lists, and an installed-program list. The capture and registry steps swallow
 * exceptions, so a failing source leaves its field as it was.
 */
using System;
using System.Collections;
using Microsoft.Win32;

public static partial class EnvironmentLoader
{
    public static void Execute(bool captureVariables, bool loadPaths, bool collectRegistry, bool scanFrameworks, bool verifyVersion, bool ensureMonitor, bool collectRegistryPrograms, bool collectProgramFiles, bool collectProcesses, bool collectServices, bool runChecks)
    {
        // Registry collection runs before the framework scan, so forcing it on means every scan is
        // preceded by a fresh registry read.
        if (scanFrameworks)
        {
            collectRegistry = true;
        }

        // This heading is logged on every call, even when all flags are false.
        Info(SettingsFile.Resolve("", 18));

        if (captureVariables)
        {
            Info(Separator + SettingsFile.Resolve("", 18));
            CaptureEnvironmentVariables();
        }

        if (loadPaths)
        {
            Info(Separator + SettingsFile.Resolve("", 18));
            LoadPathVariables();
        }

        if (collectRegistry)
        {
            Info(Separator + SettingsFile.Resolve("", 18));
            CollectRegistryValues();
            // The flag is set even when CollectRegistryValues hid an exception in its catch block.
            registryLoaded = true;
        }

        if (scanFrameworks)
        {
            Info(Separator + SettingsFile.Resolve("", 18));
            ScanInstalledFrameworks();
        }

        if (verifyVersion)
        {
            Info(Separator + SettingsFile.Resolve("", 18));
            VerifyVersion();
        }

        if (ensureMonitor)
        {
            Info(Separator + SettingsFile.Resolve("", 18));
            EnsureMonitor();
        }

        if (collectRegistryPrograms)
        {
            Info(Separator + SettingsFile.Resolve("", 18));
            CollectRegistryPrograms();
        }

        if (collectProgramFiles)
        {
            Info(Separator + SettingsFile.Resolve("", 18));
            CollectProgramFiles();
        }

        if (collectProcesses)
        {
            Info(Separator + SettingsFile.Resolve("", 18));
            CollectProcesses();
        }

        if (collectServices)
        {
            Info(Separator + SettingsFile.Resolve("", 18));
            CollectServices();
        }

        // Two checks run here, each under its own heading, with CheckEnvironment before
        // CheckPaths.
        if (runChecks)
        {
            Info(Separator + SettingsFile.Resolve("", 18));
            CheckEnvironment();
            Info(Separator + SettingsFile.Resolve("", 18));
            CheckPaths();
        }

        // The report is written on every call, after all enabled steps have finished.
        WriteReport(true);
    }

    private static void CaptureEnvironmentVariables()
    {
        // Each scope is read in its own try block, so a failing scope does not block the others.
        // On an exception or a null result the field keeps its previous value. SortedList stores
        // the copy sorted by key.
        try
        {
            IDictionary variables = Environment.GetEnvironmentVariables();
            if (variables != null)
            {
                allVariables = new SortedList(variables);
            }
        }
        catch
        {
        }

        try
        {
            IDictionary variables = Environment.GetEnvironmentVariables(EnvironmentVariableTarget.Process);
            if (variables != null)
            {
                // The parameterless and Process-scope reads both take the current process
                // environment.
                MachineVariables = new SortedList(variables);
            }
        }
        catch
        {
        }

        try
        {
            IDictionary variables = Environment.GetEnvironmentVariables(EnvironmentVariableTarget.User);
            if (variables != null)
            {
                UserVariables = new SortedList(variables);
            }
        }
        catch
        {
        }

        try
        {
            IDictionary variables = Environment.GetEnvironmentVariables(EnvironmentVariableTarget.Machine);
            if (variables != null)
            {
                FallbackVariables = new SortedList(variables);
            }
        }
        catch
        {
        }
    }

    private static void LoadPathVariables()
    {
        // The same resolved variable name is read separately from the user and machine targets.
        UserPaths = GetPathsByTarget(SettingsFile.Resolve("", 7), EnvironmentVariableTarget.User);
        MachinePaths = GetPathsByTarget(SettingsFile.Resolve("", 7), EnvironmentVariableTarget.Machine);
    }

    private static void CollectRegistryValues()
    {
        try
        {
            // The list is reset first, so repeated calls do not pile up entries. Nothing is added
            // until both views have been read, so if either read throws the list stays empty.
            // 32-bit entries come before 64-bit ones, and entries found in both views appear
            // twice.
            SetInstalledPrograms(new ArrayList());
            ArrayList programs32 = ReadInstalledPrograms(RegistryView.Registry32);
            ArrayList programs64 = ReadInstalledPrograms(RegistryView.Registry64);

            for (int i = 0; i < programs32.Count; i++)
            {
                InstalledPrograms().Add(programs32[i]);
            }

            for (int i = 0; i < programs64.Count; i++)
            {
                InstalledPrograms().Add(programs64[i]);
            }
        }
        catch
        {
        }
    }
}
