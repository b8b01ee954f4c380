using System;
using System.Text;
using System.IO;
using System.Collections;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using System.Threading;

public class ShellFolderLocator : ReportBase, IPipeline
{
	#region Native

	[DllImport("shell32.dll", SetLastError = true)]
	private static extern bool SHGetSpecialFolderPath(
		IntPtr hwndOwner,
		[Out] StringBuilder lpszPath,
		int nFolder,
		bool fCreate);

	[DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
	public static extern int GetShortPathName([MarshalAs(UnmanagedType.LPTStr)] string path, [MarshalAs(UnmanagedType.LPTStr)] StringBuilder pathBuf, int cchBuf);

	private const int CSIDL_COMMON_DOCUMENTS = 0x002e;

	#endregion

	#region Error codes

	private const uint ERROR_SUCCESS = 0u;
	private const uint ERROR_FILE_NOT_FOUND = 2u;
	private const uint ERROR_PATH_NOT_FOUND = 3u;
	private const uint ERROR_ACCESS_DENIED = 5u;
	private const uint STATUS_ACCESS_VIOLATION = 0xC0000005u;
	private const uint ERROR_INVALID_DATA = 13u;
	private const uint ERROR_DEV_NOT_EXIST = 55u;
	private const uint ERROR_INVALID_PARAMETER = 87u;
	private const uint ERROR_INVALID_NAME = 123u;
	private const uint ERROR_DIRECTORY = 267u;
	private const uint ERROR_ELEVATION_REQUIRED = 740u;

	#endregion

	#region Registry keys

	private const string SoftwareKeyShellFolders = @"SOFTWARE\Microsoft\Windows\CurrentVersion\explorer\Shell Folders";
	private const string SoftwareKeyUserShellFolders = @"SOFTWARE\Microsoft\Windows\CurrentVersion\explorer\User Shell Folders";

	#endregion

	#region Public_Members

	[NonSerialized]
	internal string cachedName;

	#endregion

	#region Static_Members

	private static readonly string msKnownVendorPathRoot;
	private static readonly string msKnownVendorDataPath;
	private static System.Version scVersion;
	private static ShellFolderLocator mcInstance;

	#endregion

	#region Accessors

	public static ShellFolderLocator GetInstance()
	{
		return mcInstance;
	}

	private static void SetInstance(ShellFolderLocator value)
	{
		mcInstance = value;
	}

	public int EmptyReportItem()
	{
		return this.mdShortPathError;
	}

	private void SetShortPathError(int value)
	{
		this.mdShortPathError = value;
	}

	#endregion

	#region Constructors

	static ShellFolderLocator()
	{
		msKnownVendorPathRoot = "Northwind Courseware";
		msKnownVendorDataPath = Path.Combine(msKnownVendorPathRoot, "Common Data");
		scVersion = new System.Version(1, 0, 0, 0);
		mcInstance = null;
	}

	public ShellFolderLocator()
	{
		mcInstance = this;

		this.msPersonalPath = "";
		this.msDocumentsPath = "";
		this.msProgramFilesRoot = "";
		this.msLocalRoot = "";
		this.msDriveFolders = new string[0];
		this.maRootFolders = new ArrayList();
		this.maNestedFolders = new ArrayList();
		this.msLongPath = "";
		this.msShortPath = "";
		this.SetShortPathError(-1);
		this.mblnShortPathResolved = false;
		this.mdRegistryStatus = -1;
		this.msRegistryStatusText = "";
		this.msShellCommonDocuments = "";
		this.msShellCommonDocumentsError = "";
		this.mdShellCommonDocumentsErrorCode = 0;
		this.mstrCommonDocuments = "";
		this.mstrCommonDocumentsError = "";
		this.msRegistry32FolderA = "";
		this.msRegistry32FolderB = "";
		this.msRegistry64FolderA = "";
		this.msRegistry64FolderB = "";
		this.msMachineVariable = "";
		this.msMachineVariableReport = "";
		this.msMachineVariable2 = "";
		this.msMachineVariable2Report = "";
		this.msUserVariable = "";
		this.msUserVariableReport = "";
		this.msUserVariable2 = "";
		this.msUserVariable2Report = "";
		this.msSystemX86Path = "";
		this.msSystemX86Report = "";
		this.msSystemPath = "";
		this.msSystemReport = "";
		this.msWindowsSubFolder = "";
		this.msWindowsSubFolderReport = "";
		this.msProgramFilesX86 = "";
		this.msProgramFilesX86Report = "";
		this.msCommonDocumentsPath = "";
		this.msCommonDocumentsReport = "";
		this.msTempPath = "";
		this.msTempReport = "";
		this.msVendorDataPath = "";
		this.msVendorDataReport = "";
		this.msWriteTestError = "";
		this.meWriteTestState = DirectoryState.a;
		this.msVendorSubFolder = "";
		this.msVendorSubFolderReport = "";
		this.msVendorNestedFolder = "";
		this.msVendorNestedFolderReport = "";
		this.maInstallEntries = new ArrayList(20);
		this.mcReportEntries = new EntryCache();
	}

	#endregion

	#region Public_Methods

	public LogOptions ResolveShortPath(string path)
	{
		string longPath;
		string shortPath;
		StringBuilder shortPathBuffer;
		LogOptions result = new LogOptions();
		try
		{
			if (string.IsNullOrEmpty(path))
			{
				return result;
			}
			if (!Directory.Exists(path) && !File.Exists(path))
			{
				return result;
			}
			if (path.EndsWith(TimestampForm.DecodeString("", 5)))
			{
				path = path.TrimEnd(new char[] { '\\' });
			}
			if (IMessage.HasNoBlank(path))
			{
				return result;
			}

			longPath = path;
			result.Name = longPath;
			shortPathBuffer = new StringBuilder("", 255);
			if (GetShortPathName(longPath, shortPathBuffer, shortPathBuffer.Capacity) != 0)
			{
				result.Level = 0;
				shortPath = shortPathBuffer.ToString();
				result.Path = shortPath;
				if (longPath.Contains(TimestampForm.DecodeString("", 5)))
				{
					// The short form is unusable when it still equals the long form or keeps the same characters
					if (string.Compare(longPath, shortPath, true) == 0 || shortPath.Contains(TimestampForm.DecodeString("", 5)))
					{
						result.Level = 1000;
					}
				}
			}
			else
			{
				result.Level = Marshal.GetLastWin32Error();
			}
			result.Enabled = true;
		}
		catch
		{
		}
		return result;
	}

	public override void RunFirst()
	{
		ReportBase.WriteLine(TimestampForm.DecodeString("", 17));
		try
		{
			try
			{
				this.msPersonalPath = FolderLocator.GetFolderPathByKind(FolderLocator.FolderKind.Personal);
			}
			catch
			{
				this.msPersonalPath = TimestampForm.DecodeString("", 17);
			}

			this.msDocumentsPath = FolderLocator.GetFolderPathByKind(FolderLocator.FolderKind.Documents);
			this.msProgramFilesRoot = FolderLocator.ProgramFilesRoot;
			this.msLocalRoot = FolderLocator.LocalRoot;
			this.msDriveFolders = this.FindDriveFolders();
			this.maRootFolders = this.FindTopFolders(this.msProgramFilesRoot, this.msLocalRoot);
			this.maNestedFolders = this.FindNestedFolders(this.msProgramFilesRoot, this.msLocalRoot);

			// Short path support of the vendor folder in the local application data
			try
			{
				if (!this.mblnShortPathResolved || this.EmptyReportItem() <= 0)
				{
					string vendorPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), msKnownVendorPathRoot);
					LogOptions vendorInfo = this.ResolveShortPath(vendorPath);
					if (vendorInfo != null && vendorInfo.Enabled)
					{
						this.mblnShortPathResolved = true;
						this.msLongPath = vendorInfo.Name;
						this.msShortPath = vendorInfo.Path;
						this.SetShortPathError(vendorInfo.Level);
					}
				}
			}
			catch
			{
			}

			// Short path support of the 32-bit program files folder
			try
			{
				if (!this.mblnShortPathResolved || this.EmptyReportItem() <= 0)
				{
					string programFilesPath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);
					LogOptions programFilesInfo = this.ResolveShortPath(programFilesPath);
					if (programFilesInfo != null && programFilesInfo.Enabled)
					{
						this.mblnShortPathResolved = true;
						this.msLongPath = programFilesInfo.Name;
						this.msShortPath = programFilesInfo.Path;
						this.SetShortPathError(programFilesInfo.Level);
					}
				}
			}
			catch
			{
			}

			try
			{
				if (!this.mblnShortPathResolved || this.EmptyReportItem() <= 0)
				{
					string programFilesRetryPath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);
					LogOptions programFilesRetryInfo = this.ResolveShortPath(programFilesRetryPath);
					if (programFilesRetryInfo != null && programFilesRetryInfo.Enabled)
					{
						this.mblnShortPathResolved = true;
						this.msLongPath = programFilesRetryInfo.Name;
						this.msShortPath = programFilesRetryInfo.Path;
						this.SetShortPathError(programFilesRetryInfo.Level);
					}
				}
			}
			catch
			{
			}

			// Status value kept in the 64-bit registry
			RegistryKey baseKey = null;
			RegistryKey statusKey = null;
			this.mdRegistryStatus = -1;
			this.msRegistryStatusText = TimestampForm.DecodeString("", 17);
			try
			{
				try
				{
					baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
					if (baseKey != null)
					{
						statusKey = baseKey.OpenSubKey(TimestampForm.DecodeString("", 17));
						if (statusKey != null)
						{
							object value = statusKey.GetValue(TimestampForm.DecodeString("", 17));
							if (value != null)
							{
								int status = (int)value;
								string statusText = status.ToString();
								switch (status)
								{
									case 0:
										statusText += TimestampForm.DecodeString("", 17);
										break;
									case 1:
										statusText += TimestampForm.DecodeString("", 17);
										break;
									case 2:
										statusText += TimestampForm.DecodeString("", 17);
										break;
									case 3:
										statusText += TimestampForm.DecodeString("", 17);
										break;
								}
								this.mdRegistryStatus = status;
								this.msRegistryStatusText = statusText;
							}
							else
							{
								this.mdRegistryStatus = -1;
								this.msRegistryStatusText = TimestampForm.DecodeString("", 17);
							}
						}
					}
				}
				catch (Exception ex)
				{
					this.msRegistryStatusText = TimestampForm.DecodeString("", 17) + ex.Message + TimestampForm.DecodeString("", 17);
				}
			}
			finally
			{
				if (statusKey != null)
				{
					statusKey.Close();
				}
			}

			this.ReadShellCommonDocuments();
			this.ReadCommonDocuments();
			this.ReadRegistryFolders();

			try
			{
				this.msMachineVariable = Environment.GetEnvironmentVariable(TimestampForm.DecodeString("", 17), EnvironmentVariableTarget.Machine);
				if (!string.IsNullOrEmpty(this.msMachineVariable))
				{
					this.msMachineVariable = this.msMachineVariable.TrimEnd(new char[] { '\\' });
					this.msMachineVariableReport = FolderVisibility.DescribeAccess(ReportBase.MinusPrefix, this.msMachineVariable, true, true, true);
				}
			}
			catch
			{
			}

			try
			{
				this.msMachineVariable2 = Environment.GetEnvironmentVariable(TimestampForm.DecodeString("", 17), EnvironmentVariableTarget.Machine);
				if (!string.IsNullOrEmpty(this.msMachineVariable2))
				{
					this.msMachineVariable2 = this.msMachineVariable2.TrimEnd(new char[] { '\\' });
					this.msMachineVariable2Report = FolderVisibility.DescribeAccess(ReportBase.MinusPrefix, this.msMachineVariable2, true, true, true);
				}
			}
			catch
			{
			}

			try
			{
				this.msUserVariable = Environment.GetEnvironmentVariable(TimestampForm.DecodeString("", 17), EnvironmentVariableTarget.User);
				if (!string.IsNullOrEmpty(this.msUserVariable))
				{
					this.msUserVariable = this.msUserVariable.TrimEnd(new char[] { '\\' });
					this.msUserVariableReport = FolderVisibility.DescribeAccess(ReportBase.MinusPrefix, this.msUserVariable, true, true, true);
				}
			}
			catch
			{
			}

			try
			{
				this.msUserVariable2 = Environment.GetEnvironmentVariable(TimestampForm.DecodeString("", 17), EnvironmentVariableTarget.User);
				if (!string.IsNullOrEmpty(this.msUserVariable2))
				{
					this.msUserVariable2 = this.msUserVariable2.TrimEnd(new char[] { '\\' });
					this.msUserVariable2Report = FolderVisibility.DescribeAccess(ReportBase.MinusPrefix, this.msUserVariable2, true, true, true);
				}
			}
			catch
			{
			}

			this.msSystemX86Path = Environment.GetFolderPath(Environment.SpecialFolder.SystemX86);
			this.msSystemX86Report = FolderVisibility.DescribeAccess(ReportBase.MinusPrefix, this.msSystemX86Path, true, true, true);
			this.msSystemPath = Environment.GetFolderPath(Environment.SpecialFolder.System);
			if (string.Compare(this.msSystemX86Path, this.msSystemPath, true) != 0)
			{
				this.msSystemReport = FolderVisibility.DescribeAccess(ReportBase.MinusPrefix, this.msSystemPath, true, true, true);
			}
			else
			{
				this.msSystemPath = "";
			}

			this.msWindowsSubFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows), TimestampForm.DecodeString("", 17));
			this.msWindowsSubFolderReport = FolderVisibility.DescribeAccess(ReportBase.MinusPrefix, this.msWindowsSubFolder, true, true, true);
			this.msProgramFilesX86 = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);
			this.msProgramFilesX86Report = FolderVisibility.DescribeAccess(ReportBase.MinusPrefix, this.msProgramFilesX86, true, true, true);
			this.msTempPath = "";

			try
			{
				this.msTempPath = FolderLocator.GetFolderPathByKind(FolderLocator.FolderKind.Temp);
				if (!string.IsNullOrEmpty(this.msTempPath) && Directory.Exists(this.msTempPath))
				{
					this.msTempReport = FolderVisibility.DescribeAccess(ReportBase.MinusPrefix, this.msTempPath, true, true, true);
				}
			}
			catch
			{
			}

			this.msCommonDocumentsPath = "";
			try
			{
				this.msCommonDocumentsPath = FolderLocator.GetFolderPathByKind(FolderLocator.FolderKind.CommonDocuments);
				if (!string.IsNullOrEmpty(this.msCommonDocumentsPath) && Directory.Exists(this.msCommonDocumentsPath))
				{
					this.msCommonDocumentsReport = FolderVisibility.DescribeAccess(ReportBase.MinusPrefix, this.msCommonDocumentsPath, true, true, true);
				}
			}
			catch
			{
			}

			this.msVendorDataPath = "";
			try
			{
				this.msVendorDataPath = Path.Combine(FolderLocator.GetFolderPathByKind(FolderLocator.FolderKind.LocalAppData), msKnownVendorDataPath);
				if (!string.IsNullOrEmpty(this.msVendorDataPath))
				{
					if (Directory.Exists(this.msVendorDataPath))
					{
						this.msVendorDataReport = FolderVisibility.DescribeAccess(ReportBase.MinusPrefix, this.msVendorDataPath, true, true, true);
					}
					this.meWriteTestState = this.TestDirectoryAccess(this.msVendorDataPath);
				}
			}
			catch
			{
			}

			try
			{
				this.msVendorSubFolder = "";
				string vendorRoot = Path.Combine(FolderLocator.GetFolderPathByKind(FolderLocator.FolderKind.LocalAppData), TimestampForm.DecodeString("", 17), TimestampForm.DecodeString("", 17));
				if (!string.IsNullOrEmpty(vendorRoot) && Directory.Exists(vendorRoot))
				{
					string[] vendorFolders = Directory.GetDirectories(vendorRoot, TimestampForm.DecodeString("", 17), SearchOption.TopDirectoryOnly);
					for (int index = 0; index < vendorFolders.Length; index++)
					{
						string vendorFolder = vendorFolders[index];
						if (string.IsNullOrEmpty(vendorFolder))
						{
							continue;
						}
						DirectoryInfo vendorInfo = new DirectoryInfo(vendorFolder);
						if (!vendorInfo.Exists)
						{
							continue;
						}
						string vendorName = vendorInfo.Name;
						if (vendorName.Length <= 4 || !vendorName.Contains(TimestampForm.DecodeString("", 17)))
						{
							continue;
						}
						this.msVendorSubFolder = vendorFolder;
						this.msVendorSubFolderReport = FolderVisibility.DescribeAccess(ReportBase.MinusPrefix, this.msVendorSubFolder, true, true, true);
						break;
					}
				}
			}
			catch
			{
			}

			try
			{
				this.msVendorNestedFolder = "";
				if (!string.IsNullOrEmpty(this.msVendorSubFolder))
				{
					string[] nestedFolders = Directory.GetDirectories(this.msVendorSubFolder, TimestampForm.DecodeString("", 17), SearchOption.TopDirectoryOnly);
					for (int index = 0; index < nestedFolders.Length; index++)
					{
						string nestedFolder = nestedFolders[index];
						if (string.IsNullOrEmpty(nestedFolder))
						{
							continue;
						}
						DirectoryInfo nestedInfo = new DirectoryInfo(nestedFolder);
						if (!nestedInfo.Exists)
						{
							continue;
						}
						string nestedName = nestedInfo.Name;
						if (nestedName.Length <= 4 || !nestedName.Contains(TimestampForm.DecodeString("", 17)))
						{
							continue;
						}
						this.msVendorNestedFolder = nestedFolder;
						this.msVendorNestedFolderReport = FolderVisibility.DescribeAccess(ReportBase.MinusPrefix, this.msVendorNestedFolder, true, true, true);
						break;
					}
				}
			}
			catch
			{
			}

			this.maInstallEntries = FindInstallEntries();
		}
		catch
		{
		}
	}

	public override void RunSecond()
	{
		this.Analyse();
	}

	protected override void Analyse()
	{
		int messageId;
		bool handled;
		string detail;

		this.mcReportEntries = new EntryCache();
		detail = "";
		if (GnuFortranScanner.HasEntryAfter(TimestampForm.DecodeString("", 12)))
		{
			detail = TimestampForm.DecodeString("", 12);
		}

		if (this.EmptyReportItem() != 0)
		{
			messageId = Reporter.Register(new ErrorMessage(TimestampForm.DecodeString("", 12) + detail));
			this.mcReportEntries.AddWithKey(messageId, ReportBase.BasePrefix + TimestampForm.DecodeString("", 12));
		}

		if (this.mdRegistryStatus == 1)
		{
			messageId = Reporter.Register(new ErrorMessage(TimestampForm.DecodeString("", 12) + detail));
			this.mcReportEntries.AddWithKey(messageId, ReportBase.BasePrefix + TimestampForm.DecodeString("", 12));
		}

		handled = false;
		if (!string.IsNullOrEmpty(this.msShellCommonDocumentsError) || this.mdShellCommonDocumentsErrorCode != 0)
		{
			handled = true;
			messageId = Reporter.Register(new RegistryFolderSetup());
			this.mcReportEntries.AddWithKey(messageId, ReportBase.BasePrefix + TimestampForm.DecodeString("", 12));
		}

		if (!handled && !string.IsNullOrEmpty(this.msShellCommonDocuments) && !Directory.Exists(this.msShellCommonDocuments))
		{
			handled = true;
			messageId = Reporter.Register(new DirectoryCreationTask(this.msShellCommonDocuments));
			this.mcReportEntries.AddWithKey(messageId, ReportBase.BasePrefix + TimestampForm.DecodeString("", 12));
		}

		if (!handled && !string.IsNullOrEmpty(this.msRegistry32FolderA) && !Directory.Exists(this.msRegistry32FolderA))
		{
			handled = true;
			messageId = Reporter.Register(new DirectoryCreationTask(this.msRegistry32FolderA));
			this.mcReportEntries.AddWithKey(messageId, ReportBase.BasePrefix + TimestampForm.DecodeString("", 12));
		}

		if (ReportBase.Is64BitSystem() && !string.IsNullOrEmpty(this.msRegistry64FolderA) && !Directory.Exists(this.msRegistry64FolderA))
		{
			handled = true;
			messageId = Reporter.Register(new DirectoryCreationTask(this.msRegistry64FolderA));
			this.mcReportEntries.AddWithKey(messageId, ReportBase.BasePrefix + TimestampForm.DecodeString("", 12));
		}
	}

	public override void RunThird()
	{
		int messageId;
		ReportBase.WriteBlankLine();
		ReportBase.WriteHeading(TimestampForm.DecodeString("", 11), true);
		try
		{
			ReportBase.WriteBlankLine();
			ReportBase.WriteLine(ReportBase.BasePrefix + TimestampForm.DecodeString("", 11));
			ReportBase.WriteLine(ReportBase.PlusPrefix + TimestampForm.DecodeString("", 11) + this.msPersonalPath);
			if (ReportBase.Is64BitSystem())
			{
				ReportBase.WriteLine(ReportBase.PlusPrefix + TimestampForm.DecodeString("", 11) + this.msProgramFilesRoot);
				ReportBase.WriteLine(ReportBase.PlusPrefix + TimestampForm.DecodeString("", 11) + this.msLocalRoot);
			}
			else
			{
				ReportBase.WriteLine(ReportBase.PlusPrefix + TimestampForm.DecodeString("", 11) + this.msDocumentsPath);
			}

			if (this.msDriveFolders != null && this.msDriveFolders.Length != 0)
			{
				ReportBase.WriteLine(ReportBase.BasePrefix + TimestampForm.DecodeString("", 11));
				for (int index = 0; index < this.msDriveFolders.Length; index++)
				{
					ReportBase.WriteLine(ReportBase.PlusPrefix + this.msDriveFolders[index]);
				}
			}

			ReportBase.WriteBlankLine();
			ReportBase.WriteLine(ReportBase.BasePrefix + TimestampForm.DecodeString("", 11));
			if (this.maRootFolders != null && this.maRootFolders.Count != 0)
			{
				foreach (string rootFolder in this.maRootFolders)
				{
					ReportBase.WriteLine(ReportBase.PlusPrefix + rootFolder);
				}
			}
			else
			{
				ReportBase.WriteLine(ReportBase.PlusPrefix + TimestampForm.DecodeString("", 11));
			}

			ReportBase.WriteBlankLine();
			ReportBase.WriteLine(ReportBase.BasePrefix + TimestampForm.DecodeString("", 11));
			if (this.maNestedFolders != null && this.maNestedFolders.Count != 0)
			{
				foreach (string nestedFolder in this.maNestedFolders)
				{
					ReportBase.WriteLine(ReportBase.PlusPrefix + nestedFolder);
				}
			}
			else
			{
				ReportBase.WriteLine(ReportBase.PlusPrefix + TimestampForm.DecodeString("", 11));
			}

			ReportBase.WriteBlankLine();
			ReportBase.WriteLine(ReportBase.BasePrefix + TimestampForm.DecodeString("", 11) + DescribeErrorCode(this.EmptyReportItem()));
			if (this.EmptyReportItem() > -1)
			{
				ReportBase.WriteLine(ReportBase.PlusPrefix + TimestampForm.DecodeString("", 11) + this.msLongPath);
				ReportBase.WriteLine(ReportBase.PlusPrefix + TimestampForm.DecodeString("", 11) + this.msShortPath);
			}
			ReportBase.WriteLine(ReportBase.BasePrefix + TimestampForm.DecodeString("", 11) + this.msRegistryStatusText);

			ReportBase.WriteBlankLine();
			ReportBase.WriteLine(ReportBase.BasePrefix + TimestampForm.DecodeString("", 11));
			ReportBase.WriteLine(ReportBase.PlusPrefix + TimestampForm.DecodeString("", 11));
			if (!string.IsNullOrEmpty(this.mstrCommonDocuments))
			{
				ReportBase.WriteLine(ReportBase.MinusPrefix + this.mstrCommonDocuments);
			}
			else
			{
				ReportBase.WriteEntry(null, ReportBase.MinusPrefix + TimestampForm.DecodeString("", 11));
			}
			if (!string.IsNullOrEmpty(this.mstrCommonDocumentsError))
			{
				ReportBase.WriteEntry(null, ReportBase.MinusPrefix + TimestampForm.DecodeString("", 11) + this.mstrCommonDocumentsError);
			}

			ReportBase.WriteLine(ReportBase.PlusPrefix + TimestampForm.DecodeString("", 11));
			if (!string.IsNullOrEmpty(this.msShellCommonDocuments))
			{
				if (this.msShellCommonDocuments.Length > 5)
				{
					ReportBase.WriteLine(ReportBase.MinusPrefix + this.msShellCommonDocuments);
				}
				else
				{
					ReportBase.WriteLine(string.Format(ReportBase.MinusPrefix + TimestampForm.DecodeString("", 11), this.msShellCommonDocuments));
				}
			}
			else
			{
				ReportBase.WriteEntry(null, ReportBase.MinusPrefix + TimestampForm.DecodeString("", 11));
			}
			if (!string.IsNullOrEmpty(this.msShellCommonDocumentsError))
			{
				ReportBase.WriteEntry(null, ReportBase.MinusPrefix + TimestampForm.DecodeString("", 11) + this.msShellCommonDocumentsError);
			}
			if (this.mdShellCommonDocumentsErrorCode == 2)
			{
				ReportBase.WriteEntry(null, ReportBase.MinusPrefix + TimestampForm.DecodeString("", 11) + this.mdShellCommonDocumentsErrorCode.ToString() + TimestampForm.DecodeString("", 11));
			}
			else if (this.mdShellCommonDocumentsErrorCode != 0)
			{
				ReportBase.WriteEntry(null, ReportBase.MinusPrefix + TimestampForm.DecodeString("", 11) + this.mdShellCommonDocumentsErrorCode.ToString());
			}

			ReportBase.WriteLine(ReportBase.PlusPrefix + TimestampForm.DecodeString("", 11));
			if (!string.IsNullOrEmpty(this.msRegistry32FolderA))
			{
				ReportBase.WriteLine(ReportBase.MinusPrefix + this.msRegistry32FolderA);
				if (!Directory.Exists(this.msRegistry32FolderA))
				{
					ReportBase.WriteEntry(Reporter.Register(new DirectoryCreationTask(this.msRegistry32FolderA)), ReportBase.WideIndent + TimestampForm.DecodeString("", 11));
				}
				else
				{
					ReportBase.WriteLine(ReportBase.WideIndent + TimestampForm.DecodeString("", 11));
				}
			}
			else
			{
				ReportBase.WriteEntry(null, ReportBase.MinusPrefix + TimestampForm.DecodeString("", 11));
			}

			ReportBase.WriteLine(ReportBase.PlusPrefix + TimestampForm.DecodeString("", 11));
			if (!string.IsNullOrEmpty(this.msRegistry32FolderB))
			{
				ReportBase.WriteLine(ReportBase.MinusPrefix + this.msRegistry32FolderB);
				if (!this.msRegistry32FolderB.Contains(TimestampForm.DecodeString("", 11)))
				{
					if (!Directory.Exists(this.msRegistry32FolderB))
					{
						ReportBase.WriteEntry(Reporter.Register(new DirectoryCreationTask(this.msRegistry32FolderB)), ReportBase.WideIndent + TimestampForm.DecodeString("", 11));
					}
					else
					{
						ReportBase.WriteLine(ReportBase.WideIndent + TimestampForm.DecodeString("", 11));
					}
				}
			}
			else
			{
				ReportBase.WriteEntry(null, ReportBase.MinusPrefix + TimestampForm.DecodeString("", 11));
			}

			if (ReportBase.Is64BitSystem())
			{
				ReportBase.WriteLine(ReportBase.PlusPrefix + TimestampForm.DecodeString("", 11));
				if (!string.IsNullOrEmpty(this.msRegistry64FolderA))
				{
					ReportBase.WriteLine(ReportBase.MinusPrefix + this.msRegistry64FolderA);
					if (!Directory.Exists(this.msRegistry64FolderA))
					{
						ReportBase.WriteEntry(Reporter.Register(new DirectoryCreationTask(this.msRegistry64FolderA)), ReportBase.WideIndent + TimestampForm.DecodeString("", 11));
					}
					else
					{
						ReportBase.WriteLine(ReportBase.WideIndent + TimestampForm.DecodeString("", 11));
					}
				}
				else
				{
					ReportBase.WriteEntry(null, ReportBase.MinusPrefix + TimestampForm.DecodeString("", 11));
				}

				ReportBase.WriteLine(ReportBase.PlusPrefix + TimestampForm.DecodeString("", 11));
				if (!string.IsNullOrEmpty(this.msRegistry64FolderB))
				{
					ReportBase.WriteLine(ReportBase.MinusPrefix + this.msRegistry64FolderB);
					if (!this.msRegistry64FolderB.Contains(TimestampForm.DecodeString("", 11)))
					{
						if (!Directory.Exists(this.msRegistry64FolderB))
						{
							ReportBase.WriteEntry(Reporter.Register(new DirectoryCreationTask(this.msRegistry64FolderB)), ReportBase.WideIndent + TimestampForm.DecodeString("", 11));
						}
						else
						{
							ReportBase.WriteLine(ReportBase.WideIndent + TimestampForm.DecodeString("", 11));
						}
					}
				}
				else
				{
					ReportBase.WriteEntry(null, ReportBase.MinusPrefix + TimestampForm.DecodeString("", 11));
				}
			}

			if (!string.IsNullOrEmpty(this.msMachineVariable))
			{
				ReportBase.WriteBlankLine();
				if (string.Compare(this.msMachineVariable, this.msMachineVariable2, true) != 0)
				{
					ReportBase.WriteLine(ReportBase.BasePrefix + TimestampForm.DecodeString("", 11));
				}
				else
				{
					ReportBase.WriteLine(ReportBase.BasePrefix + TimestampForm.DecodeString("", 11));
				}
				ReportBase.WriteLine(ReportBase.PlusPrefix + this.msMachineVariable);
				ReportBase.WriteLine(this.msMachineVariableReport);
			}

			if (!string.IsNullOrEmpty(this.msMachineVariable2) && string.Compare(this.msMachineVariable, this.msMachineVariable2, true) != 0)
			{
				ReportBase.WriteBlankLine();
				ReportBase.WriteLine(ReportBase.BasePrefix + TimestampForm.DecodeString("", 11));
				ReportBase.WriteLine(ReportBase.PlusPrefix + this.msMachineVariable2);
				ReportBase.WriteLine(this.msMachineVariable2Report);
			}

			if (!string.IsNullOrEmpty(this.msUserVariable))
			{
				ReportBase.WriteBlankLine();
				if (string.Compare(this.msUserVariable, this.msUserVariable2, true) != 0)
				{
					ReportBase.WriteLine(ReportBase.BasePrefix + TimestampForm.DecodeString("", 11));
				}
				else
				{
					ReportBase.WriteLine(ReportBase.BasePrefix + TimestampForm.DecodeString("", 11));
				}
				ReportBase.WriteLine(ReportBase.PlusPrefix + this.msUserVariable);
				ReportBase.WriteLine(this.msUserVariableReport);
			}

			if (!string.IsNullOrEmpty(this.msUserVariable2) && string.Compare(this.msUserVariable, this.msUserVariable2, true) != 0)
			{
				ReportBase.WriteBlankLine();
				ReportBase.WriteLine(ReportBase.BasePrefix + TimestampForm.DecodeString("", 11));
				ReportBase.WriteLine(ReportBase.PlusPrefix + this.msUserVariable2);
				ReportBase.WriteLine(this.msUserVariable2Report);
			}

			ReportBase.WriteBlankLine();
			ReportBase.WriteLine(ReportBase.BasePrefix + TimestampForm.DecodeString("", 11));
			if (!string.IsNullOrEmpty(this.msSystemX86Path))
			{
				ReportBase.WriteBlankLine();
				ReportBase.WriteLine(ReportBase.PlusPrefix + this.msSystemX86Path);
				ReportBase.WriteLine(this.msSystemX86Report);
			}
			if (!string.IsNullOrEmpty(this.msSystemPath))
			{
				ReportBase.WriteBlankLine();
				ReportBase.WriteLine(ReportBase.PlusPrefix + this.msSystemPath);
				ReportBase.WriteLine(this.msSystemReport);
			}
			if (!string.IsNullOrEmpty(this.msWindowsSubFolder))
			{
				ReportBase.WriteBlankLine();
				ReportBase.WriteLine(ReportBase.PlusPrefix + this.msWindowsSubFolder);
				ReportBase.WriteLine(this.msWindowsSubFolderReport);
			}

			ReportBase.WriteBlankLine();
			ReportBase.WriteLine(ReportBase.BasePrefix + TimestampForm.DecodeString("", 11));
			if (!string.IsNullOrEmpty(this.msProgramFilesX86))
			{
				ReportBase.WriteBlankLine();
				ReportBase.WriteLine(ReportBase.PlusPrefix + this.msProgramFilesX86);
				ReportBase.WriteLine(this.msProgramFilesX86Report);
			}
			if (!string.IsNullOrEmpty(this.msTempPath))
			{
				ReportBase.WriteBlankLine();
				ReportBase.WriteLine(ReportBase.PlusPrefix + this.msTempPath);
				ReportBase.WriteLine(this.msTempReport);
			}
			if (!string.IsNullOrEmpty(this.msCommonDocumentsPath))
			{
				ReportBase.WriteBlankLine();
				ReportBase.WriteLine(ReportBase.PlusPrefix + this.msCommonDocumentsPath);
				ReportBase.WriteLine(this.msCommonDocumentsReport);
			}

			if (!string.IsNullOrEmpty(this.msVendorDataPath))
			{
				ReportBase.WriteBlankLine();
				ReportBase.WriteLine(ReportBase.PlusPrefix + this.msVendorDataPath);
				ReportBase.WriteLine(this.msVendorDataReport);
				ReportBase.WriteBlankLine();

				StringBuilder message = new StringBuilder();
				message.AppendLine(TimestampForm.DecodeString("", 11));
				message.AppendLine();
				message.AppendLine(ReportBase.BasePrefix + this.msVendorDataPath);
				message.AppendLine();
				message.AppendLine(TimestampForm.DecodeString("", 11));
				message.AppendLine(ReportBase.BasePrefix + TimestampForm.DecodeString("", 11));
				message.AppendLine(ReportBase.BasePrefix + TimestampForm.DecodeString("", 11));
				message.AppendLine(ReportBase.BasePrefix + TimestampForm.DecodeString("", 11));
				messageId = Reporter.Register(new TextMessage(message.ToString()));

				if (this.meWriteTestState != DirectoryState.a)
				{
					if (!string.IsNullOrEmpty(this.msWriteTestError))
					{
						ReportBase.WriteLine(ReportBase.MinusPrefix + TimestampForm.DecodeString("", 11));
						ReportBase.WriteEntry(messageId, ReportBase.WideIndent + this.msWriteTestError);
					}
					else
					{
						ReportBase.WriteLine(ReportBase.MinusPrefix + TimestampForm.DecodeString("", 11));
						ReportBase.WriteEntry(messageId, ReportBase.WideIndent + CodeResolver.BuildMessage(this.meWriteTestState));
					}
				}
				else
				{
					ReportBase.WriteLine(ReportBase.MinusPrefix + TimestampForm.DecodeString("", 11));
					ReportBase.WriteLine(ReportBase.WideIndent + TimestampForm.DecodeString("", 11));
				}
			}

			ReportBase.WriteBlankLine();
			ReportBase.WriteLine(ReportBase.BasePrefix + TimestampForm.DecodeString("", 11));
			if (!string.IsNullOrEmpty(this.msVendorSubFolder))
			{
				ReportBase.WriteBlankLine();
				ReportBase.WriteLine(ReportBase.PlusPrefix + this.msVendorSubFolder);
				ReportBase.WriteLine(this.msVendorSubFolderReport);
			}
			if (!string.IsNullOrEmpty(this.msVendorNestedFolder))
			{
				ReportBase.WriteBlankLine();
				ReportBase.WriteLine(ReportBase.PlusPrefix + this.msVendorNestedFolder);
				ReportBase.WriteLine(this.msVendorNestedFolderReport);
			}

			if (this.maInstallEntries != null && this.maInstallEntries.Count > 0)
			{
				ReportBase.WriteBlankLine();
				ReportBase.WriteLine(ReportBase.BasePrefix + TimestampForm.DecodeString("", 11));
				foreach (string installEntry in this.maInstallEntries)
				{
					ReportBase.WriteLine(ReportBase.PlusPrefix + installEntry);
				}
			}

			if (this.mcReportEntries != null && this.mcReportEntries.Count() > 0)
			{
				ReportBase.WriteBlankLine();
				ReportBase.WriteEntry(null, ReportBase.ShortIndent + TimestampForm.DecodeString("", 11));
				for (int index = 0; index < this.mcReportEntries.Count(); index++)
				{
					CacheEntry entry = (CacheEntry)this.mcReportEntries.Items()[index];
					ReportBase.WriteEntry(entry.Value(), entry.Key());
				}
			}
		}
		catch
		{
		}
	}

	#endregion

	#region Private_Methods

	private static ArrayList FindInstallEntries()
	{
		ArrayList entries = new ArrayList(20);

		try
		{
			string localRoot = FolderLocator.LocalRoot;
			if (Directory.Exists(localRoot))
			{
				string[] localEntries = Directory.GetFileSystemEntries(localRoot, TimestampForm.DecodeString("", 15), SearchOption.TopDirectoryOnly);
				entries = AddEntries(entries, localEntries);
			}
		}
		catch
		{
		}

		try
		{
			string programFilesX86 = FolderLocator.ResolveSpecialFolder(Environment.SpecialFolder.ProgramFilesX86);
			if (Directory.Exists(programFilesX86))
			{
				string[] programEntries = Directory.GetFileSystemEntries(programFilesX86, TimestampForm.DecodeString("", 15), SearchOption.TopDirectoryOnly);
				entries = AddEntries(entries, programEntries);
			}
		}
		catch
		{
		}

		try
		{
			string drive = TimestampForm.DecodeString("", 15);
			if (IsDriveReady(drive))
			{
				string[] firstEntries = Directory.GetFileSystemEntries(drive, TimestampForm.DecodeString("", 15), SearchOption.TopDirectoryOnly);
				entries = AddEntries(entries, firstEntries);
				string[] secondEntries = Directory.GetFileSystemEntries(drive, TimestampForm.DecodeString("", 15), SearchOption.TopDirectoryOnly);
				entries = AddEntries(entries, secondEntries);
			}
		}
		catch
		{
		}

		// The system roots themselves are not install entries
		try
		{
			string[] excluded = new string[]
			{
				Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFilesX86),
				Path.Combine(FolderLocator.LocalRoot, TimestampForm.DecodeString("", 15)),
				Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
				FolderLocator.ProgramFilesRoot,
				FolderLocator.LocalRoot
			};
			for (int index = 0; index < excluded.Length; index++)
			{
				string excludedPath = excluded[index];
				if (entries.Contains(excludedPath))
				{
					entries.Remove(excludedPath);
				}
			}
		}
		catch
		{
		}

		return entries;
	}

	private static bool IsDriveReady(string drive)
	{
		try
		{
			if (string.IsNullOrEmpty(drive))
			{
				return false;
			}
			drive = drive.Trim(new char[] { ':', '\\' });
			DriveInfo di = new DriveInfo(drive);
			if (di == null)
			{
				return false;
			}
			if (di.IsReady)
			{
				return true;
			}
		}
		catch
		{
		}
		return false;
	}

	private static ArrayList AddEntries(ArrayList list, string[] entries)
	{
		if (list == null)
		{
			return list;
		}
		if (StringArrayUtils.IsEmptyArray(entries))
		{
			return list;
		}
		for (int loop = 0; loop < entries.Length; loop++)
		{
			string filename = entries[loop];
			if (string.IsNullOrEmpty(filename))
			{
				continue;
			}
			string subPath = filename.TrimEnd(new char[] { '\\', '/' });
			if (!list.Contains(subPath))
			{
				list.Add(subPath);
			}
		}
		list.Sort();
		return list;
	}

	private string[] FindDriveFolders()
	{
		string[] folders = null;
		string[] drives = this.FindFixedDrives();
		for (int index = 0; index < drives.Length; index++)
		{
			string drive = drives[index];
			string[] driveFolders = null;
			try
			{
				driveFolders = Directory.GetDirectories(drive, TimestampForm.DecodeString("", 2));
			}
			catch
			{
			}
			folders = StringArrayUtils.ConcatArrays(folders, driveFolders);
		}
		folders = DelimitedText.FilterByText(folders, TimestampForm.DecodeString("", 2));
		folders = DelimitedText.FilterByText(folders, TimestampForm.DecodeString("", 2));
		return folders;
	}

	private ArrayList FindTopFolders(string programFilesRoot, string localRoot)
	{
		ArrayList folders = new ArrayList();
		try
		{
			string subFolder = TimestampForm.DecodeString("", 7);
			string pattern = TimestampForm.DecodeString("", 7);
			programFilesRoot = Path.Combine(programFilesRoot, subFolder);
			localRoot = Path.Combine(localRoot, subFolder);

			string[] primary = null;
			try
			{
				if (Directory.Exists(programFilesRoot))
				{
					primary = Directory.GetDirectories(programFilesRoot, pattern, SearchOption.TopDirectoryOnly);
				}
			}
			catch
			{
			}

			string[] secondary = null;
			try
			{
				if (string.Compare(programFilesRoot, localRoot, true) != 0 && Directory.Exists(localRoot))
				{
					secondary = Directory.GetDirectories(localRoot, pattern, SearchOption.TopDirectoryOnly);
				}
			}
			catch
			{
			}

			if (!StringArrayUtils.IsEmptyArray(primary))
			{
				for (int index = 0; index < primary.Length; index++)
				{
					string folder = primary[index];
					if (string.IsNullOrEmpty(folder))
					{
						continue;
					}
					string lowerFolder = folder.ToLower();
					if (!folders.Contains(lowerFolder))
					{
						folders.Add(lowerFolder);
					}
				}
			}

			if (!StringArrayUtils.IsEmptyArray(secondary))
			{
				for (int index = 0; index < secondary.Length; index++)
				{
					string folder = secondary[index];
					if (string.IsNullOrEmpty(folder))
					{
						continue;
					}
					string lowerFolder = folder.ToLower();
					if (!folders.Contains(lowerFolder))
					{
						folders.Add(lowerFolder);
					}
				}
			}

			folders.Sort();
		}
		catch
		{
		}
		return folders;
	}

	private ArrayList FindNestedFolders(string programFilesRoot, string localRoot)
	{
		ArrayList folders = new ArrayList();
		try
		{
			string firstPattern = TimestampForm.DecodeString("", 9);
			string secondPattern = TimestampForm.DecodeString("", 9);
			programFilesRoot = Path.Combine(programFilesRoot, TimestampForm.DecodeString("", 9));
			localRoot = Path.Combine(localRoot, TimestampForm.DecodeString("", 9));

			string[] firstFound = null;
			string[] secondFound = null;
			try
			{
				if (Directory.Exists(programFilesRoot))
				{
					try
					{
						firstFound = Directory.GetDirectories(programFilesRoot, firstPattern, SearchOption.AllDirectories);
					}
					catch
					{
					}
					try
					{
						secondFound = Directory.GetDirectories(programFilesRoot, secondPattern, SearchOption.AllDirectories);
					}
					catch
					{
					}
				}
			}
			catch
			{
			}

			string[] thirdFound = null;
			string[] fourthFound = null;
			try
			{
				if (string.Compare(programFilesRoot, localRoot, true) != 0 && Directory.Exists(localRoot))
				{
					try
					{
						thirdFound = Directory.GetDirectories(localRoot, firstPattern, SearchOption.AllDirectories);
					}
					catch
					{
					}
					try
					{
						fourthFound = Directory.GetDirectories(localRoot, secondPattern, SearchOption.AllDirectories);
					}
					catch
					{
					}
				}
			}
			catch
			{
			}

			string[] allFound = StringArrayUtils.ConcatArrays(firstFound, secondFound);
			allFound = StringArrayUtils.ConcatArrays(allFound, thirdFound);
			allFound = StringArrayUtils.ConcatArrays(allFound, fourthFound);
			string firstSuffix = TimestampForm.DecodeString("", 9);
			string secondSuffix = TimestampForm.DecodeString("", 9);

			if (!StringArrayUtils.IsEmptyArray(allFound))
			{
				for (int index = 0; index < allFound.Length; index++)
				{
					string folder = allFound[index];
					if (string.IsNullOrEmpty(folder))
					{
						continue;
					}
					string lowerFolder = folder.ToLower();
					if (!lowerFolder.EndsWith(firstSuffix) && !lowerFolder.EndsWith(secondSuffix))
					{
						continue;
					}
					if (!folders.Contains(lowerFolder))
					{
						folders.Add(lowerFolder);
					}
				}
			}

			folders.Sort();
		}
		catch
		{
		}
		return folders;
	}

	private string[] FindFixedDrives()
	{
		string[] list = null;
		try
		{
			DriveInfo[] dirs = DriveInfo.GetDrives();
			if (dirs != null && dirs.Length != 0)
			{
				list = new string[dirs.Length];
				for (int i = 0; i < dirs.Length; i++)
				{
					DriveInfo dir = dirs[i];
					list[i] = null;
					try
					{
						// only ready fixed drives
						if (dir.IsReady && dir.DriveType == DriveType.Fixed)
						{
							list[i] = dir.Name;
						}
					}
					catch
					{
					}
				}
			}
		}
		catch
		{
		}
		return StringArrayUtils.RemoveEmptyStrings(list);
	}

	private static string DescribeErrorCode(int errorCode)
	{
		if (errorCode == -1)
		{
			return TimestampForm.DecodeString("", 4);
		}

		string text = "SCErrorCode_" + errorCode.ToString() + TimestampForm.DecodeString("", 4);
		string detail = "";
		uint code = (uint)errorCode;
		switch (code)
		{
			case ERROR_SUCCESS:
				text = TimestampForm.DecodeString("", 4);
				detail = "";
				break;
			case ERROR_FILE_NOT_FOUND:
				detail = TimestampForm.DecodeString("", 4);
				break;
			case ERROR_PATH_NOT_FOUND:
				detail = TimestampForm.DecodeString("", 4);
				break;
			case ERROR_ACCESS_DENIED:
			case STATUS_ACCESS_VIOLATION:
				detail = TimestampForm.DecodeString("", 4);
				break;
			case ERROR_INVALID_DATA:
				detail = TimestampForm.DecodeString("", 4);
				break;
			case ERROR_DEV_NOT_EXIST:
				detail = TimestampForm.DecodeString("", 4);
				break;
			case ERROR_INVALID_PARAMETER:
				detail = TimestampForm.DecodeString("", 4);
				break;
			case ERROR_INVALID_NAME:
				detail = TimestampForm.DecodeString("", 4);
				break;
			case ERROR_DIRECTORY:
				detail = TimestampForm.DecodeString("", 4);
				break;
			case ERROR_ELEVATION_REQUIRED:
				detail = TimestampForm.DecodeString("", 4);
				break;
			case 1000u:
				detail = TimestampForm.DecodeString("", 4);
				break;
		}

		if (!string.IsNullOrEmpty(detail))
		{
			detail = TimestampForm.DecodeString("", 4) + detail + TimestampForm.DecodeString("", 4);
		}
		return text + detail;
	}

	private void ReadShellCommonDocuments()
	{
		try
		{
			this.msShellCommonDocuments = "";
			this.mdShellCommonDocumentsErrorCode = 0;
			this.msShellCommonDocumentsError = "";

			StringBuilder dirPath = new StringBuilder(260);
			bool fCreate = false;
			int folderId = CSIDL_COMMON_DOCUMENTS;

			if (SHGetSpecialFolderPath(IntPtr.Zero, dirPath, folderId, fCreate))
			{
				this.msShellCommonDocuments = dirPath.ToString();
			}
			else
			{
				this.mdShellCommonDocumentsErrorCode = Marshal.GetLastWin32Error();
			}
		}
		catch (Exception ex)
		{
			this.msShellCommonDocumentsError = ex.Message;
		}
	}

	private void ReadCommonDocuments()
	{
		string strResult;
		this.mstrCommonDocuments = "";
		this.mstrCommonDocumentsError = "";
		try
		{
			strResult = GetCommonDocumentsPath();
			this.mstrCommonDocuments = strResult;
		}
		catch (Exception ex)
		{
			this.mstrCommonDocumentsError = ex.Message;
		}
	}

	private static string GetCommonDocumentsPath()
	{
		string path;

		try
		{
			// Newer Windows systems (Vista+) have a common documents location (Public/Documents)
			path = Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments);
		}
		catch
		{
			throw;
		}
		return path;
	}

	private void ReadRegistryFolders()
	{
		RegistryKey lrkHklmR;
		RegistryKey lrkRkey = null;

		try
		{
			lrkHklmR = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
			if (lrkHklmR != null)
			{
				lrkRkey = lrkHklmR.OpenSubKey(TimestampForm.DecodeString("", 8));
				if (lrkRkey != null)
				{
					this.msRegistry32FolderA = (string)lrkRkey.GetValue(TimestampForm.DecodeString("", 8));
				}
			}
		}
		catch
		{
		}
		finally
		{
			if (lrkRkey != null)
			{
				lrkRkey.Close();
			}
		}

		lrkRkey = null;
		try
		{
			lrkHklmR = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
			if (lrkHklmR != null)
			{
				lrkRkey = lrkHklmR.OpenSubKey(TimestampForm.DecodeString("", 8));
				if (lrkRkey != null)
				{
					this.msRegistry32FolderB = (string)lrkRkey.GetValue(TimestampForm.DecodeString("", 8));
				}
			}
		}
		catch
		{
		}
		finally
		{
			if (lrkRkey != null)
			{
				lrkRkey.Close();
			}
		}

		// The 64-bit view only matters on 64-bit systems
		if (!ReportBase.Is64BitSystem())
		{
			return;
		}

		try
		{
			lrkHklmR = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
			if (lrkHklmR != null)
			{
				lrkRkey = lrkHklmR.OpenSubKey(TimestampForm.DecodeString("", 8));
				if (lrkRkey != null)
				{
					this.msRegistry64FolderA = (string)lrkRkey.GetValue(TimestampForm.DecodeString("", 8));
				}
			}
		}
		catch
		{
		}

		try
		{
			lrkHklmR = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
			if (lrkHklmR != null)
			{
				lrkRkey = lrkHklmR.OpenSubKey(TimestampForm.DecodeString("", 8));
				if (lrkRkey != null)
				{
					this.msRegistry64FolderB = (string)lrkRkey.GetValue(TimestampForm.DecodeString("", 8));
				}
			}
		}
		catch
		{
		}
	}

	private DirectoryState TestDirectoryAccess(string directory)
	{
		int steps;
		FileStream stream;
		this.msWriteTestError = null;
		DirectoryState result = DirectoryState.ds;
		string writeFile = null;
		try
		{
			if (string.IsNullOrEmpty(directory))
			{
				return result;
			}

			// Make sure we can make it, if it doesn't exist
			if (!Directory.Exists(directory))
			{
				result = DirectoryState.du;
				Directory.CreateDirectory(directory);
			}
			result = DirectoryState.ds;

			for (int attempt = 0; attempt < 10; attempt++)
			{
				writeFile = Path.Combine(directory, Path.GetRandomFileName());
				if (!writeFile.EndsWith(TimestampForm.DecodeString("", 12), StringComparison.InvariantCultureIgnoreCase) && !File.Exists(writeFile))
				{
					break;
				}
			}

			// Test if we can write to the folder and delete from it
			steps = 0;
			stream = File.Create(writeFile);
			if (stream != null)
			{
				stream.Close();
				Thread.Sleep(10);
				if (File.Exists(writeFile))
				{
					steps++;
				}
				result = DirectoryState.dt;
				File.Delete(writeFile);
				// Wait for the file system to stabilize
				Thread.Sleep(20);
				if (!File.Exists(writeFile))
				{
					steps++;
				}
			}
			if (steps == 2)
			{
				result = DirectoryState.a;
			}
		}
		catch (Exception ex)
		{
			this.msWriteTestError = ex.Message;
		}
		finally
		{
			try
			{
				// Cleanup test file
				if (!string.IsNullOrEmpty(writeFile) && File.Exists(writeFile))
				{
					File.Delete(writeFile);
				}
			}
			catch
			{
			}
		}
		return result;
	}

	#endregion

	#region Private_Members

	private string msPersonalPath;
	private string msDocumentsPath;
	private string msProgramFilesRoot;
	private string msLocalRoot;
	private string[] msDriveFolders;
	private ArrayList maRootFolders;
	private ArrayList maNestedFolders;
	private string msShortPath;
	private string msLongPath;
	private int mdShortPathError;
	private bool mblnShortPathResolved;
	private int mdRegistryStatus;
	private string msRegistryStatusText;
	private string msShellCommonDocuments;
	private string msShellCommonDocumentsError;
	private int mdShellCommonDocumentsErrorCode;
	private string mstrCommonDocuments;
	private string mstrCommonDocumentsError;
	private string msRegistry32FolderA;
	private string msRegistry32FolderB;
	private string msRegistry64FolderA;
	private string msRegistry64FolderB;
	private string msMachineVariable;
	private string msMachineVariableReport;
	private string msMachineVariable2;
	private string msMachineVariable2Report;
	private string msUserVariable;
	private string msUserVariableReport;
	private string msUserVariable2;
	private string msUserVariable2Report;
	private string msSystemX86Path;
	private string msSystemX86Report;
	private string msSystemPath;
	private string msSystemReport;
	private string msWindowsSubFolder;
	private string msWindowsSubFolderReport;
	private string msProgramFilesX86;
	private string msProgramFilesX86Report;
	private string msCommonDocumentsPath;
	private string msCommonDocumentsReport;
	private string msTempPath;
	private string msTempReport;
	private string msVendorDataPath;
	private string msVendorDataReport;
	private string msWriteTestError;
	private DirectoryState meWriteTestState;
	private string msVendorSubFolder;
	private string msVendorSubFolderReport;
	private string msVendorNestedFolder;
	private string msVendorNestedFolderReport;
	private ArrayList maInstallEntries;
	private EntryCache mcReportEntries;

	#endregion
}
