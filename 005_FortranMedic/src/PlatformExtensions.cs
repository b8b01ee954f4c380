using System;
using System.Net.Sockets;

public static partial class PlatformExtensions
{
	private static readonly string DefaultLabel;

	private static readonly string ShortLabel;

	private static readonly string ExtensionSuffix;

	private static readonly string LegacyPrefix;

	private static readonly string ArchiveFolder;

	private static readonly string AltName;

	private static readonly string SharedFolder;

	private static readonly string ServiceFolder;

	private static readonly string ToolFolder;

	private static readonly string ReleaseTag;

	private static readonly string ModuleFolder;

	private static readonly string ClientFolder;

	private static readonly string PluginFolder;

	private static readonly string ExportSuffix;

	private static readonly string CacheFolder;

	private static readonly string DataFolder;

	private static readonly string TempSuffix;

	private static readonly Version VersionQ;

	private static readonly Version VersionR;

	private static readonly Version VersionS;

	private static readonly Version VersionT;

	private static readonly Version VersionU;

	private static readonly Version VersionV;

	private static readonly Version VersionW;

	[NonSerialized]
	internal static string cachedLabel;

	private const string vs2002Name = "Visual Studio 2002";

	private const string vs2003Name = "Visual Studio 2003";

	private const string vs2005Name = "Visual Studio 2005";

	private const string vs2005PpeName = "Visual Studio 2005 Premier Partner Edition";

	private const string vs2008Name = "Visual Studio 2008";

	private const string vs2008PpeName = "Visual Studio 2008 Premier Partner Edition";

	private const string vs2010Name = "Visual Studio 2010";

	private const string vs2010PpeName = "Visual Studio 2010 Premier Partner Edition";

	private const string vs2010ExpressName = "Visual Studio 2010 Express";

	private const string vs2012Name = "Visual Studio 2012";

	private const string vs2012ShellName = "Visual Studio 2012 Shell";

	private const string vs2012ExpressName = "Visual Studio 2012 Express";

	private const string vs2013Name = "Visual Studio 2013";

	private const string vs2013ShellName = "Visual Studio 2013 Shell";

	private const string vs2013ExpressName = "Visual Studio 2013 Express";

	private const string vs2015Name = "Visual Studio 2015";

	private const string vs2015ShellName = "Visual Studio 2015 Shell";

	private const string vs2015CommunityName = "Visual Studio 2015 Community";

	private const string vs2015ExpressName = "Visual Studio 2015 Express";

	private const string vs2017Name = "Visual Studio 2017";

	private const string vs2017ShellName = "Visual Studio 2017 Shell";

	private const string vs2017CommunityName = "Visual Studio 2017 Community";

	private const string vs2017DesktopExpressName = "Visual Studio 2017 Desktop Express";

	private const string vs2019Name = "Visual Studio 2019";

	private const string vs2019CommunityName = "Visual Studio 2019 Community";

	private const string vs2019ExpressName = "Visual Studio 2019 Express";

	private const string vs2022Name = "Visual Studio 2022";

	private const string vs2022CommunityName = "Visual Studio 2022 Community";

	private const string unknownName = "Unknown";

	private const string vs2002Code = "VS2002";

	private const string vs2003Code = "VS2003";

	private const string vs2005Code = "VS2005";

	private const string vs2005PpeCode = "VS2005PPE";

	private const string vs2008Code = "VS2008";

	private const string vs2008PpeCode = "VS2008PPE";

	private const string vs2010Code = "VS2010";

	private const string vs2010PpeCode = "VS2010PPE";

	private const string vs2010ExpressCode = "VS2010Exp";

	private const string vs2012Code = "VS2012";

	private const string vs2012ShellCode = "VS2012Shell";

	private const string vs2012ExpressCode = "VS2012Exp";

	private const string vs2013Code = "VS2013";

	private const string vs2013ShellCode = "VS2013Shell";

	private const string vs2013ExpressCode = "VS2013Exp";

	private const string vs2015Code = "VS2015";

	private const string vs2015ShellCode = "VS2015Shell";

	private const string vs2015ComCode = "VS2015Com";

	private const string vs2015ExpressCode = "VS2015Exp";

	private const string vs2017Code = "VS2017";

	private const string vs2017ShellCode = "VS2017Shell";

	private const string vs2017ComCode = "VS2017Com";

	private const string vs2017DeCode = "VS2017DE";

	private const string vs2019Code = "VS2019";

	private const string vs2019ComCode = "VS2019Com";

	private const string vs2019ExpressCode = "VS2019Exp";

	private const string vs2022Code = "VS2022";

	private const string vs2022ComCode = "VS2022Com";

	private const string unknownCode = "Unknown";

	public static string FamilyLabel(this AddressFamily family)
	{
		switch (family)
		{
		case AddressFamily.AppleTalk:
			return TimestampForm.DecodeString("", 1);
		case AddressFamily.Atm:
			return TimestampForm.DecodeString("", 1);
		case AddressFamily.Cluster:
			return TimestampForm.DecodeString("", 1);
		case AddressFamily.DataLink:
			return TimestampForm.DecodeString("", 1);
		case AddressFamily.DecNet:
			return TimestampForm.DecodeString("", 1);
		case AddressFamily.Ecma:
			return TimestampForm.DecodeString("", 1);
		case AddressFamily.FireFox:
			return TimestampForm.DecodeString("", 1);
		case AddressFamily.HyperChannel:
			return TimestampForm.DecodeString("", 1);
		case AddressFamily.Ieee12844:
			return TimestampForm.DecodeString("", 1);
		case AddressFamily.InterNetwork:
			return TimestampForm.DecodeString("", 1);
		case AddressFamily.InterNetworkV6:
			return TimestampForm.DecodeString("", 1);
		case AddressFamily.NS:
			return TimestampForm.DecodeString("", 1);
		case AddressFamily.Irda:
			return TimestampForm.DecodeString("", 1);
		case AddressFamily.Iso:
			return TimestampForm.DecodeString("", 1);
		case AddressFamily.Lat:
			return TimestampForm.DecodeString("", 1);
		case AddressFamily.NetBios:
			return TimestampForm.DecodeString("", 1);
		case AddressFamily.Sna:
			return TimestampForm.DecodeString("", 1);
		case AddressFamily.Unix:
			return TimestampForm.DecodeString("", 1);
		case AddressFamily.Unknown:
			return TimestampForm.DecodeString("", 1);
		case AddressFamily.Unspecified:
			return TimestampForm.DecodeString("", 1);
		default:
			{
				string format = TimestampForm.DecodeString("", 1);
				return string.Format(format, (int)family);
			}
		}
	}

	public static string EditionLabel(this ExecutionStage stage)
	{
		if (stage == ExecutionStage.Value1)
		{
			return TimestampForm.DecodeString("", 6);
		}
		if (stage == ExecutionStage.Value2)
		{
			return TimestampForm.DecodeString("", 6);
		}
		if (stage == ExecutionStage.Value3)
		{
			return TimestampForm.DecodeString("", 6);
		}
		return TimestampForm.DecodeString("", 6);
	}

	public static string ReleaseCode(this BuildPhase phase)
	{
		string result = TimestampForm.DecodeString("", 18);
		switch (phase)
		{
		case BuildPhase.Value1:
			result = TimestampForm.DecodeString("", 18);
			break;
		case BuildPhase.Value2:
			result = TimestampForm.DecodeString("", 18);
			break;
		case BuildPhase.Value3:
			result = TimestampForm.DecodeString("", 18);
			break;
		case BuildPhase.Value4:
			result = TimestampForm.DecodeString("", 18);
			break;
		}
		return result;
	}

	public static string ReleaseName(this BuildPhase phase)
	{
		string result = TimestampForm.DecodeString("", 10);
		switch (phase)
		{
		case BuildPhase.Value1:
			result = TimestampForm.DecodeString("", 10);
			break;
		case BuildPhase.Value2:
			result = TimestampForm.DecodeString("", 10);
			break;
		case BuildPhase.Value3:
			result = TimestampForm.DecodeString("", 10);
			break;
		case BuildPhase.Value4:
			result = TimestampForm.DecodeString("", 10);
			break;
		}
		return result;
	}

	public static string ToggleLabel(this ToggleState? state)
	{
		if (state.GetValueOrDefault() == ToggleState.Value0 & state.HasValue)
		{
			return TimestampForm.DecodeString("", 2);
		}
		if (state.GetValueOrDefault() == ToggleState.Value1 & state.HasValue)
		{
			return TimestampForm.DecodeString("", 2);
		}
		return TimestampForm.DecodeString("", 2);
	}

	public static string ProductVersionName(this NotificationType type)
	{
		string result = default(string);
		switch (type)
		{
		case NotificationType.Value5:
			result = TimestampForm.DecodeString("", 8);
			break;
		case NotificationType.Value0:
			result = TimestampForm.DecodeString("", 8);
			break;
		case NotificationType.Value1:
			result = TimestampForm.DecodeString("", 8);
			break;
		case NotificationType.Value3:
			result = TimestampForm.DecodeString("", 8);
			break;
		case NotificationType.Value6:
			result = TimestampForm.DecodeString("", 8);
			break;
		case NotificationType.Value8:
			result = TimestampForm.DecodeString("", 8);
			break;
		case NotificationType.Value4:
			result = TimestampForm.DecodeString("", 8);
			break;
		case NotificationType.Value7:
			result = TimestampForm.DecodeString("", 8);
			break;
		case NotificationType.Value2:
			result = TimestampForm.DecodeString("", 8);
			break;
		default:
			result = TimestampForm.DecodeString("", 8);
			break;
		}
		return result;
	}

	public static string ProductVersionCode(this NotificationType type)
	{
		string result = default(string);
		switch (type)
		{
		case NotificationType.Value5:
			result = TimestampForm.DecodeString("", 8);
			break;
		case NotificationType.Value0:
			result = TimestampForm.DecodeString("", 8);
			break;
		case NotificationType.Value1:
			result = TimestampForm.DecodeString("", 8);
			break;
		case NotificationType.Value3:
			result = TimestampForm.DecodeString("", 8);
			break;
		case NotificationType.Value4:
			result = TimestampForm.DecodeString("", 8);
			break;
		case NotificationType.Value2:
			result = TimestampForm.DecodeString("", 8);
			break;
		case NotificationType.Value6:
			result = TimestampForm.DecodeString("", 8);
			break;
		case NotificationType.Value7:
			result = TimestampForm.DecodeString("", 8);
			break;
		case NotificationType.Value8:
			result = TimestampForm.DecodeString("", 8);
			break;
		default:
			result = TimestampForm.DecodeString("", 8);
			break;
		}
		return result;
	}
}
