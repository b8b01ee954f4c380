/*
 * Finds an install folder and a setup timestamp for the library, then reports them, across three
 * pipeline steps. RunFirst reads a folder path from the 32-bit HKLM registry view and, if that
 * folder holds DistribuicaoWindows/AutomationLibrary/AppConfig/setup.properties, reads the file as
 * a timestamp. RunSecond replaces the entry cache, and RunThird logs ResolvedPath and Source.
 * RunThird relies on RunFirst having filled those two properties first.
 */
using System;
using Microsoft.Win32;
using static AutomationLibrary.VersionControl;

public class AutomationSettings : ReportBase, IPipeline
{
    /// <summary>
    /// Holds the most recently constructed instance, which the constructor sets.
    /// </summary>
    private static AutomationSettings _instancia;
    private const string NameOfFilenameWithRegisterOfUpdate = "BuildTime.txt";
    private const string DateTimeFormat = "yyyy.MM.dd HH.mm.ss";
    private const string DisplayName = "Automation Library";
    private const string LibraryName = "AutomationLibrary";

    private EntryCache _entries;
#pragma warning disable 649
    [NonSerialized]
    internal string cacheKey;

    public static AutomationSettings Instance
    {
        get { return _instancia; }
        private set { _instancia = value; }
    }

    public string ResolvedPath { get; private set; }
    public string Source { get; private set; }

    public AutomationSettings()
    {
        Instance = this;
        ResolvedPath = null;
        Source = null;
        _entries = new EntryCache();
    }

    /// <summary>
    /// Clears both results first, so a failed lookup never leaves values from an earlier run.
    /// </summary>
    public override void RunFirst()
    {
        ResolvedPath = null;
        Source = null;
        try
        {
            RegistryKey key2Tcar = null;
            try
            {
                try
                {
                    ResolvedPath = null;
                    // Registry32 makes a 64-bit process read the same HKLM view as a 32-bit one.
                    // The same name serves as both the subkey and the value name.
                    key2Tcar =
                        RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32)
                            .OpenSubKey(Ap32DeLearning);

                    if (key2Tcar != null)
                    {
                        // A non-string value makes this cast throw, which is handled by the catch
                        // below.
                        ResolvedPath = (string) key2Tcar.GetValue(Ap32DeLearning);

                        if (ResolvedPath != null)
                        {
                            ResolvedPath = ResolvedPath.Trim();
                            if (!string.IsNullOrEmpty(ResolvedPath) && System.IO.Directory.Exists(ResolvedPath))
                            {
                                var virtualPropath = System.IO.Path.Combine(ResolvedPath, "DistribuicaoWindows",
                                    "AutomationLibrary", "AppConfig", "setup.properties");
                                if (System.IO.File.Exists(virtualPropath))
                                {
                                    Source = LoadMetadata(virtualPropath);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // On any failure ResolvedPath holds the exception message rather than a path,
                    // so RunThird still logs it as BasePath.
                    ResolvedPath = ex.Message;
                }
            }
            finally
            {
                // Closes the key whether the lookup succeeded or threw.
                if (key2Tcar != null)
                {
                    key2Tcar.Close();
                }
            }
        }
        catch
        {
        }
    }

    public override void RunSecond()
    {
        ResetState();
    }

    protected void ResetState()
    {
        _entries = new EntryCache();
    }

    public override void RunThird()
    {
        try
        {
            // Nothing is reported when RunFirst found no path and raised no error.
            if (string.IsNullOrEmpty(ResolvedPath))
            {
                return;
            }

            Clear();
            Open("Automation Library: begin LoadVersionConfiguration function", true);

            if (!string.IsNullOrEmpty(ResolvedPath))
            {
                Info(BasePrefix + " BasePath: " + ResolvedPath);
            }

            if (!string.IsNullOrEmpty(Source))
            {
                Info(BasePrefix + " setup: " + Source);
            }
            else
            {
                Info(BasePrefix + " setup: not found");
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Returns the file's trimmed text only when it parses as a past timestamp. An empty file, a
    /// missing file, text in another format (ParseExact throws), or a future time all give an empty
    /// string.
    /// </summary>
    private static string LoadMetadata(string virtBuildPath)
    {
        var result = "";
        try
        {
            if (string.IsNullOrEmpty(virtBuildPath) || !System.IO.File.Exists(virtBuildPath))
                return result;

            var versionTag = System.IO.File.ReadAllText(virtBuildPath);
            if (string.IsNullOrEmpty(versionTag))
                return result;

            versionTag = versionTag.Trim();
            if (string.IsNullOrEmpty(versionTag))
                return result;

            // A null provider means the current culture is used to parse the format.
            if (DateTime.ParseExact(versionTag, DateTimeFormat, null) < DateTime.Now)
            {
                result = versionTag;
            }
        }
        catch
        {
        }

        return result;
    }
}
