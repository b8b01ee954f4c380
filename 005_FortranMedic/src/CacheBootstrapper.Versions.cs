using System;

public partial class CacheBootstrapper : ReportBase
{
	// Declarations
    public static string ToolName;
    public static Version MinimumVersion;
    public static Version MaximumVersion;
    public static Version ExpectedVersion;
    public static Version CurrentVersion;
    public static Version LatestVersion;
    public static string ArchiveFileName;
    public static Version InstallerVersion;
    public static Version GnuVersion;
    public static Version CompilerVersion;
    public static Version DebuggerVersion;
    public static Version LibraryVersion;
    public static Version MaximumVersion2;
    public static DateTime AnchorDateOne;
    public static DateTime AnchorDateTwo;
    public static DateTime AnchorDateThree;
    public static DateTime AnchorDateFour;
    public static DateTime AnchorDateFive;
    public static DateTime AnchorDateSix;
    public static DateTime AnchorDateSeven;
    public static DateTime AnchorDateEight;
    public static DateTime AnchorDateNine;
    public static DateTime AnchorDateTen;
    public static DateTime AnchorDateEleven;
    public static DateTime AnchorDateTwelve;
    public static DateTime AnchorDateThirteen;
    public static DateTime AccessedDate;
    public static DateTime AnchorDateFifteen;
    public static DateTime AnchorDateSixteen;
    public static DateTime AnchorDateSeventeen;
    public static DateTime AnchorDateEighteen;
    public static DateTime AnchorDateNineteen;
    public static DateTime AnchorDateTwenty;
    public static DateTime AnchorDateTwentyOne;
    public static DateTime AnchorDateTwentyTwo;
    public static DateTime DefaultDate;
    public static DateTime SentinelDate;
    public static Version RequiredVersion;
    public static string InstallRoot;
    public static string[] RequiredFiles;
    public static string[] OptionalFiles;
    public static string[] ExcludedFiles;
    public static string Locale;

	static CacheBootstrapper()
	{
		int key = 17;

		// Field Initialization
		ToolName = TimestampForm.DecodeString("", key);
		MinimumVersion = new Version(4, 2, 1, 8);
		MaximumVersion = new Version(4, 6, 3, 4);
		ExpectedVersion = new Version(5, 0, 0, 5);
		CurrentVersion = new Version(5, 0, 1, 3);
		LatestVersion = new Version(5, 1, 0);
		ArchiveFileName = TimestampForm.DecodeString("", key);
		InstallerVersion = new Version(4, 6, 1);
		GnuVersion = new Version(4, 6, 2);
		CompilerVersion = new Version(4, 7, 0);
		DebuggerVersion = new Version(5, 0, 0);
		LibraryVersion = new Version(5, 0, 1);
		MaximumVersion2 = new Version(5, 0, 2);
		AnchorDateOne = new DateTime(2017, 9, 12);
		AnchorDateTwo = new DateTime(2020, 5, 12);
		AnchorDateThree = new DateTime(2020, 5, 13);
		AnchorDateFour = new DateTime(2018, 7, 4);
		AnchorDateFive = new DateTime(2018, 8, 16);
		AnchorDateSix = new DateTime(2018, 10, 2);
		AnchorDateSeven = new DateTime(2019, 5, 9);
		AnchorDateEight = new DateTime(2020, 7, 17);
		AnchorDateNine = new DateTime(2020, 9, 20);
		AnchorDateTen = new DateTime(2021, 1, 1);
		AnchorDateEleven = new DateTime(2021, 2, 8);
		AnchorDateTwelve = new DateTime(2021, 2, 9);
		AnchorDateThirteen = new DateTime(2021, 2, 19);
		AccessedDate = new DateTime(2021, 3, 4);
		AnchorDateFifteen = new DateTime(2021, 6, 9);
		AnchorDateSixteen = new DateTime(2021, 10, 1);
		AnchorDateSeventeen = new DateTime(2022, 2, 27);
		AnchorDateEighteen = new DateTime(2022, 3, 1);
		AnchorDateNineteen = new DateTime(2022, 5, 4);
		AnchorDateTwenty = new DateTime(2022, 5, 10);
		AnchorDateTwentyOne = new DateTime(2022, 5, 20);
		AnchorDateTwentyTwo = new DateTime(2023, 4, 12);
		DefaultDate = new DateTime(2014, 4, 4);
		SentinelDate = new DateTime(2014, 4, 9);
		RequiredVersion = new Version(7, 1, 0, 14);
		InstallRoot = TimestampForm.DecodeString("", key);
		RequiredFiles = new string[] { TimestampForm.DecodeString("", key), TimestampForm.DecodeString("", key) };
		OptionalFiles = new string[] { TimestampForm.DecodeString("", key), TimestampForm.DecodeString("", key) };
		ExcludedFiles = new string[] { TimestampForm.DecodeString("", key), TimestampForm.DecodeString("", key), TimestampForm.DecodeString("", key) };
		Locale = TimestampForm.DecodeString("", key);
	}
}
