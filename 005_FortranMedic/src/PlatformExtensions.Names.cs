using System;
using System.IO;

public static partial class PlatformExtensions
{
    public static bool IsFlagged(this KeyBinding binding)
    {
        switch (binding)
        {
            case KeyBinding.Value6:
            case KeyBinding.Value9:
            case KeyBinding.Value11:
            case KeyBinding.Value12:
            case KeyBinding.Value14:
            case KeyBinding.Value15:
            case KeyBinding.Value16:
            case KeyBinding.Value17:
            case KeyBinding.Value18:
            case KeyBinding.Value19:
                return true;
            default:
                return false;
        }
    }

    public static string GetLocalizedName(this KeyBinding binding)
    {
        string result;
        int key = 6;
        switch (binding)
        {
            case KeyBinding.Value5:
            case KeyBinding.Value6:
                result = TimestampForm.DecodeString("", key);
                break;
            case KeyBinding.Value8:
            case KeyBinding.Value9:
                result = TimestampForm.DecodeString("", key);
                break;
            case KeyBinding.Value11:
            case KeyBinding.Value12:
                result = TimestampForm.DecodeString("", key);
                break;
            case KeyBinding.Value14:
            case KeyBinding.Value15:
                result = TimestampForm.DecodeString("", key);
                break;
            case KeyBinding.Value16:
            case KeyBinding.Value17:
            case KeyBinding.Value18:
            case KeyBinding.Value19:
                result = TimestampForm.DecodeString("", key);
                break;
            default:
                result = null;
                break;
        }
        return result;
    }

    public static string GetIconName(this KeyBinding binding)
    {
        string result;
        switch (binding)
        {
            case KeyBinding.Value3:
            case KeyBinding.Value4:
                result = DefaultLabel;
                break;
            case KeyBinding.Value5:
            case KeyBinding.Value6:
                result = LegacyPrefix;
                break;
            case KeyBinding.Value7:
            case KeyBinding.Value8:
            case KeyBinding.Value9:
                result = SharedFolder;
                break;
            case KeyBinding.Value10:
            case KeyBinding.Value11:
            case KeyBinding.Value12:
                result = ReleaseTag;
                break;
            case KeyBinding.Value13:
            case KeyBinding.Value14:
            case KeyBinding.Value15:
                result = ClientFolder;
                break;
            case KeyBinding.Value16:
            case KeyBinding.Value17:
            case KeyBinding.Value18:
            case KeyBinding.Value19:
                result = CacheFolder;
                break;
            default:
                result = null;
                break;
        }
        return result;
    }

    public static string GetCategory(this KeyBinding binding)
    {
        string result;
        switch (binding)
        {
            case KeyBinding.Value4:
                result = ShortLabel;
                break;
            case KeyBinding.Value6:
                result = ArchiveFolder;
                break;
            case KeyBinding.Value7:
            case KeyBinding.Value9:
                result = ServiceFolder;
                break;
            case KeyBinding.Value10:
            case KeyBinding.Value12:
                result = ModuleFolder;
                break;
            case KeyBinding.Value13:
            case KeyBinding.Value15:
                result = PluginFolder;
                break;
            case KeyBinding.Value17:
            case KeyBinding.Value18:
            case KeyBinding.Value19:
                result = DataFolder;
                break;
            default:
                result = null;
                break;
        }
        return result;
    }

    public static string GetAlias(this KeyBinding binding)
    {
        string result;
        switch (binding)
        {
            case KeyBinding.Value3:
                result = ExtensionSuffix;
                break;
            case KeyBinding.Value5:
                result = AltName;
                break;
            case KeyBinding.Value8:
                result = ToolFolder;
                break;
            case KeyBinding.Value14:
                result = ExportSuffix;
                break;
            case KeyBinding.Value16:
                result = TempSuffix;
                break;
            default:
                result = null;
                break;
        }
        return result;
    }

    public static bool IsLegacy2(this KeyBinding binding)
    {
        if (binding == KeyBinding.Value4)
            return true;
        return (uint)((int)binding - 6) <= 13u;
    }

    public static bool IsRestricted(this KeyBinding binding)
    {
        return binding != KeyBinding.Value18 && binding != KeyBinding.Value17;
    }

    public static bool IsEnabled(this KeyBinding binding)
    {
        switch (binding)
        {
            case KeyBinding.Value5:
            case KeyBinding.Value6:
            case KeyBinding.Value8:
            case KeyBinding.Value9:
            case KeyBinding.Value11:
            case KeyBinding.Value12:
            case KeyBinding.Value14:
            case KeyBinding.Value15:
            case KeyBinding.Value16:
            case KeyBinding.Value18:
            case KeyBinding.Value19:
                return true;
            default:
                return false;
        }
    }

    public static string GetDefaultTitle(this KeyBinding binding)
    {
        string result;
        int key = 9;
        switch (binding)
        {
            case KeyBinding.Value5:
            case KeyBinding.Value6:
                result = TimestampForm.DecodeString("", key);
                break;
            case KeyBinding.Value8:
            case KeyBinding.Value9:
                result = TimestampForm.DecodeString("", key);
                break;
            case KeyBinding.Value11:
            case KeyBinding.Value12:
                result = TimestampForm.DecodeString("", key);
                break;
            case KeyBinding.Value14:
            case KeyBinding.Value15:
                result = TimestampForm.DecodeString("", key);
                break;
            case KeyBinding.Value16:
            case KeyBinding.Value17:
            case KeyBinding.Value18:
            case KeyBinding.Value19:
                result = TimestampForm.DecodeString("", key);
                break;
            default:
                result = null;
                break;
        }
        return result;
    }

    public static string GetInstallPath(this KeyBinding binding)
    {
        string result;
        if (binding == KeyBinding.Value6
            || binding == KeyBinding.Value9
            || binding == KeyBinding.Value8
            || IsNetworkKind(binding)
            || IsSystemKind(binding)
            || IsUserKind(binding))
        {
            result = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), GetLocalizedName(binding));
        }
        else
        {
            result = null;
        }
        return result;
    }
}
