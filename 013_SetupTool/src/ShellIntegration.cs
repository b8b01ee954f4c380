using System.Diagnostics;
using System.Windows.Forms;

/// <summary>Command-line option that is accepted and needs no value.</summary>
public static class PlatformChecks
{
    public static readonly string NoPlatformCheckSwitch = "/noplatformcheck";
}

/// <summary>Opens the program folder in the desktop's file browser.</summary>
public static class ShellIntegration
{
    public static void OpenProgramFolder()
    {
        Process.Start(new ProcessStartInfo(Application.StartupPath) { UseShellExecute = true });
    }
}
