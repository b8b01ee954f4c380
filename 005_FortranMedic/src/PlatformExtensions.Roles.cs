/*
 * Converts between role, status, image-quality, platform and scope enums and text, and classifies
 * role values. Label methods turn a value into text by calling TimestampForm.DecodeString, with a
 * separate branch for each named value and a fallback branch for any other. Parse methods go the
 * other way: they compare the input against decoded texts without regard to case, and return the
 * caller's fallback when the input is null, empty or matches nothing. The class holds no fields,
 * so the methods can be called in any order.
 */
using System.Linq;
using System.Management;
using System.Runtime.CompilerServices;
using System.ServiceModel.Channels;
using System.ServiceModel.Security.Tokens;
using System.ServiceProcess;
using System.Xml.Serialization;

public static partial class PlatformExtensions
{
    /// <summary>
    /// Returns fallback for null or empty input without calling DecodeString; for example,
    /// ParseScope(null, RetryPolicy.Local2) returns Local2. Otherwise the checks run in order, the
    /// first match wins, and an input that matches nothing also returns fallback.
    /// </summary>
    public static RetryPolicy ParseScope(string value, RetryPolicy fallback)
    {
        bool flag = string.IsNullOrEmpty(value);
        if (flag)
        {
            return fallback;
        }
        // With ignoreCase set to true, string.Compare ignores case under the current culture, so a
        // match can depend on the thread's culture.
        bool flag2 = string.Compare(value, TimestampForm.DecodeString("", 13), true) == 0;
        if (flag2)
        {
            return RetryPolicy.Global;
        }
        bool flag3 = string.Compare(value, TimestampForm.DecodeString("", 13), true) == 0;
        if (flag3)
        {
            return RetryPolicy.Global;
        }
        bool flag4 = string.Compare(value, TimestampForm.DecodeString("", 13), true) == 0;
        if (flag4)
        {
            return RetryPolicy.Shared;
        }
        bool flag5 = string.Compare(value, TimestampForm.DecodeString("", 13), true) == 0;
        if (flag5)
        {
            return RetryPolicy.Shared;
        }
        bool flag6 = string.Compare(value, TimestampForm.DecodeString("", 13), true) == 0;
        if (flag6)
        {
            return RetryPolicy.Local2;
        }
        bool flag7 = string.Compare(value, TimestampForm.DecodeString("", 13), true) == 0;
        if (flag7)
        {
            return RetryPolicy.Local2;
        }
        return fallback;
    }

    /// <summary>
    /// True only for ExportTarget.Core; every other value, Essential included, gives false.
    /// </summary>
    public static bool IsEssentialRole(this ExportTarget value)
    {
        return value == ExportTarget.Core;
    }

    public static bool IsDomainRole(this ExportTarget value)
    {
        return value == ExportTarget.Domain;
    }

    /// <summary>
    /// True for the six listed members. Basic2, Core and any value cast from an integer outside the
    /// enum fall through to false.
    /// </summary>
    public static bool IsCoreRole(this ExportTarget value)
    {
        switch (value)
        {
            case ExportTarget.Domain:
            case ExportTarget.Essential:
            case ExportTarget.Full:
            case ExportTarget.General:
            case ExportTarget.Hosted:
            case ExportTarget.Isolated:
                return true;
        }
        return false;
    }

    /// <summary>
    /// Returns false for every value except ExportTarget.Essential, so the result equals value ==
    /// ExportTarget.Essential.
    /// </summary>
    public static bool IsBasicRole(this ExportTarget value)
    {
        bool flag = value != ExportTarget.Essential;
        if (flag)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Each call decodes its text again and caches nothing. The default branch catches integer
    /// values cast to ExportTarget that match none of the eight cases, so the method never throws
    /// on them.
    /// </summary>
    public static string RoleLabel(this ExportTarget value)
    {
        switch (value)
        {
            case ExportTarget.Basic2:
                return TimestampForm.DecodeString("", 10);
            case ExportTarget.Core:
                return TimestampForm.DecodeString("", 10);
            case ExportTarget.Domain:
                return TimestampForm.DecodeString("", 10);
            case ExportTarget.Essential:
                return TimestampForm.DecodeString("", 10);
            case ExportTarget.Full:
                return TimestampForm.DecodeString("", 10);
            case ExportTarget.General:
                return TimestampForm.DecodeString("", 10);
            case ExportTarget.Hosted:
                return TimestampForm.DecodeString("", 10);
            case ExportTarget.Isolated:
                return TimestampForm.DecodeString("", 10);
            default:
                return TimestampForm.DecodeString("", 10);
        }
    }

    /// <summary>
    /// Covers the seven ServiceControllerStatus members; a numeric status outside them goes to the
    /// default branch and still gets a label.
    /// </summary>
    public static string StatusLabel(this ServiceControllerStatus value)
    {
        switch (value)
        {
            case ServiceControllerStatus.Stopped:
                return TimestampForm.DecodeString("", 4);
            case ServiceControllerStatus.StartPending:
                return TimestampForm.DecodeString("", 4);
            case ServiceControllerStatus.StopPending:
                return TimestampForm.DecodeString("", 4);
            case ServiceControllerStatus.Running:
                return TimestampForm.DecodeString("", 4);
            case ServiceControllerStatus.ContinuePending:
                return TimestampForm.DecodeString("", 4);
            case ServiceControllerStatus.PausePending:
                return TimestampForm.DecodeString("", 4);
            case ServiceControllerStatus.Paused:
                return TimestampForm.DecodeString("", 4);
            default:
                return TimestampForm.DecodeString("", 4);
        }
    }

    /// <summary>
    /// A two-way split: Secondary gets one text, and Primary or any other value gets the other.
    /// </summary>
    public static string ShortLabel2(this ImageQuality value)
    {
        if (value == ImageQuality.Secondary)
        {
            return TimestampForm.DecodeString("", 6);
        }
        return TimestampForm.DecodeString("", 6);
    }

    /// <summary>
    /// Splits values the same way as ShortLabel2, so a change to which values count as Secondary
    /// should be made in both.
    /// </summary>
    public static string LongLabel(this ImageQuality value)
    {
        if (value == ImageQuality.Secondary)
        {
            return TimestampForm.DecodeString("", 14);
        }
        return TimestampForm.DecodeString("", 14);
    }

    /// <summary>
    /// Null or empty input returns fallback at once; otherwise the first case-insensitive match
    /// picks Secondary or Primary, and no match returns fallback.
    /// </summary>
    public static ImageQuality ParseLabelKind(string value, ImageQuality fallback)
    {
        bool flag = string.IsNullOrEmpty(value);
        if (flag)
        {
            return fallback;
        }
        bool flag2 = string.Compare(value, TimestampForm.DecodeString("", 19), true) == 0;
        if (flag2)
        {
            return ImageQuality.Secondary;
        }
        bool flag3 = string.Compare(value, TimestampForm.DecodeString("", 19), true) == 0;
        if (flag3)
        {
            return ImageQuality.Secondary;
        }
        bool flag4 = string.Compare(value, TimestampForm.DecodeString("", 19), true) == 0;
        if (flag4)
        {
            return ImageQuality.Primary;
        }
        bool flag5 = string.Compare(value, TimestampForm.DecodeString("", 19), true) == 0;
        if (flag5)
        {
            return ImageQuality.Primary;
        }
        return fallback;
    }

    /// <summary>
    /// Checks Amd64, then X86, then Any; any other value, including an undefined cast, gets the
    /// final text.
    /// </summary>
    public static string PlatformLabel(this PlatformTarget value)
    {
        if (value == PlatformTarget.Amd64)
        {
            return TimestampForm.DecodeString("", 18);
        }
        if (value == PlatformTarget.X86)
        {
            return TimestampForm.DecodeString("", 18);
        }
        if (value == PlatformTarget.Any)
        {
            return TimestampForm.DecodeString("", 18);
        }
        return TimestampForm.DecodeString("", 18);
    }

    /// <summary>
    /// Follows the same steps as ParseScope: null or empty returns fallback, the first match in
    /// order decides Amd64, X86 or Any, and no match returns fallback.
    /// </summary>
    public static PlatformTarget ParsePlatform(string value, PlatformTarget fallback)
    {
        bool flag = string.IsNullOrEmpty(value);
        if (flag)
        {
            return fallback;
        }
        bool flag2 = string.Compare(value, TimestampForm.DecodeString("", 7), true) == 0;
        if (flag2)
        {
            return PlatformTarget.Amd64;
        }
        bool flag3 = string.Compare(value, TimestampForm.DecodeString("", 7), true) == 0;
        if (flag3)
        {
            return PlatformTarget.Amd64;
        }
        bool flag4 = string.Compare(value, TimestampForm.DecodeString("", 7), true) == 0;
        if (flag4)
        {
            return PlatformTarget.X86;
        }
        bool flag5 = string.Compare(value, TimestampForm.DecodeString("", 7), true) == 0;
        if (flag5)
        {
            return PlatformTarget.X86;
        }
        bool flag6 = string.Compare(value, TimestampForm.DecodeString("", 7), true) == 0;
        if (flag6)
        {
            return PlatformTarget.Any;
        }
        bool flag7 = string.Compare(value, TimestampForm.DecodeString("", 7), true) == 0;
        if (flag7)
        {
            return PlatformTarget.Any;
        }
        return fallback;
    }
}
