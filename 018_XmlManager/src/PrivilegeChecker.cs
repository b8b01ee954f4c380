/*
 * Reads the current Windows user's built-in role memberships once into static flags and a
 * LicenseTier level, and answers whether a requested level is allowed. Until Initialize runs, the
 * static constructor's defaults hold: Level is Item4 and every flag is false. If the principal
 * lookup throws, Level becomes Item4, Restricted is set and the exception message is kept in
 * LastMessage.
 */
using System;
using System.Security.Principal;

public static class PrivilegeChecker
{
    private static bool legacyOs;

    private static bool initialized;

    public static LicenseTier Level { get; private set; }

    public static bool Elevated { get; private set; }

    public static bool Ready { get; private set; }

    public static bool Enabled { get; private set; }

    public static bool Logging { get; private set; }

    public static string LevelText
    {
        get { return KindNames.GetName(Level); }
    }

    public static bool Restricted { get; private set; }

    public static string LastMessage { get; private set; }

    public static bool Trace { get; private set; }

    public static string UserName { get; private set; }

    public static string Domain { get; private set; }

    public static string MachineName { get; private set; }

    static PrivilegeChecker()
    {
        LastMessage = "";
        Level = LicenseTier.Item4;
        Elevated = false;
        Ready = false;
        Enabled = false;
        Logging = false;
        Restricted = false;
        legacyOs = false;
        Trace = false;
        UserName = "";
        Domain = "";
        MachineName = "";
    }

    public static bool IsLevelAllowed(string level)
    {
        // Parses the text with KindNames.ParseKind, passing Item4 as its second argument, then
        // applies the enum overload.
        return IsLevelAllowed(KindNames.ParseKind(level, LicenseTier.Item4));
    }

    public static bool IsLevelAllowed(LicenseTier level)
    {
        // Item3 also grants Item4. Otherwise the comparison uses enum order: with Level Item2, a
        // request for Item1 returns true and a request for Item3 returns false.
        if (Level == LicenseTier.Item3 && level == LicenseTier.Item4)
        {
            return true;
        }
        return Level >= level;
    }

    public static void Initialize()
    {
        // initialized is set even after a failed lookup, so a later call never retries.
        if (initialized)
        {
            return;
        }

        try
        {
            WindowsPrincipal principal = new WindowsPrincipal(WindowsIdentity.GetCurrent());
            if (principal == null)
            {
                Restricted = true;
                Level = LicenseTier.Item4;
            }
            else
            {
                // Roles are checked in ascending order and each match overwrites Level, so the
                // last match wins: an administrator who is also in User ends at Item3.
                if (principal.IsInRole(WindowsBuiltInRole.Guest))
                {
                    Logging = true;
                    Level = LicenseTier.Item0;
                }
                if (principal.IsInRole(WindowsBuiltInRole.User))
                {
                    Enabled = true;
                    Level = LicenseTier.Item1;
                }
                if (principal.IsInRole(WindowsBuiltInRole.PowerUser))
                {
                    Ready = true;
                    Level = LicenseTier.Item2;
                }
                if (principal.IsInRole(WindowsBuiltInRole.Administrator))
                {
                    Elevated = true;
                    Level = LicenseTier.Item3;
                }
            }
        }
        catch (Exception ex)
        {
            LastMessage = ex.Message;
            Restricted = true;
            Level = LicenseTier.Item4;
        }

        OperatingSystem os = Environment.OSVersion;
        Version vista = new Version(6, 0, 0, 0);
        // A null version counts as not legacy.
        legacyOs = os.Version != null && os.Version.CompareTo(vista) < 0;

        // Trace is on for administrators, and for power users only on systems older than 6.0.
        if (Elevated)
        {
            Trace = true;
        }
        else if (legacyOs && Ready)
        {
            Trace = true;
        }
        else
        {
            Trace = false;
        }

        initialized = true;

        UserName = SettingsFile.Resolve("", 11);
        Domain = SettingsFile.Resolve("", 11);
        MachineName = SettingsFile.Resolve("", 11);
    }
}
