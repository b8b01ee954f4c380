/*
 * Gathers a snapshot of the local Windows machine into static lists and answers lookup queries
 * against them. The lists cover environment variables, PATH segments, uninstall registry entries
 * from the 32- and 64-bit registry views, Visual C++ redistributables picked from those entries,
 * KB update numbers, Program Files subfolder names, running processes and services. Detect is the
 * entry point: its flags enable the gatherers, each of which replaces its own list and reports
 * progress through MsgEvent. IsProgramRunning, IsServiceRunning and
 * IsApplicationInstalledOrRunning refill an empty list themselves, while IsInstalled, IsInPATH,
 * IsUpdateInstalled and IsInFolder read only what the last Detect stored. Most failures are caught
 * and ignored, so a failed step leaves an empty or partial list instead of throwing.
 */
#region Using Directives

using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Diagnostics;
using System.ServiceProcess;
using Microsoft.Win32;

#endregion


namespace UtilityCommon
	{
	public static class InstalledPrograms
		{
		#region Local Variables
		private const string RootRegUpdatesPath = @"SOFTWARE\Microsoft\Updates";
		private const string RootRegUninstallPath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
		private const string RootRegComponentPath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Component Based Servicing";
		/// <summary>
		/// Shared empty dictionary used as the starting value of every environment table and
		/// returned for unknown targets, so callers get the same instance rather than a fresh one.
		/// </summary>
		private static readonly IDictionary NullList = new SortedList();
		private static readonly char[] PathSeparators = new char[] {';'};
		public static bool bShowMessages = true;
		/// <summary>
		/// Each table keeps its previous value (at first NullList) if reading its target throws,
		/// because GetEnvironmentVariables catches each target separately.
		/// </summary>
		private static IDictionary EnvVariables = NullList;
		private static IDictionary EnvVariables_Process = NullList;
		private static IDictionary EnvVariables_User = NullList;
		private static IDictionary EnvVariables_Machine = NullList;
		private static string[] PathSegments_User = new string[0];
		private static string[] PathSegments_Process = new string[0];
		private static string[] PathSegments_Machine = new string[0];
		/// <summary>
		/// GetPrerequisiteOfficialName takes the first year in this order that appears in a display
		/// name, so order matters when a name holds more than one year.
		/// </summary>
		private static string[] VSReleaseYears = new string[] {"2008", "2010", "2012", "2013", "2015", "2017", "2018", "2019"};
		/// <summary>
		/// Three spaces, used both to indent progress messages and to separate the name from the
		/// version in the friendly redistributable name.
		/// </summary>
		private static string Tab1 = "   ";
		/// <summary>
		/// Set by every Detect call, whatever its flags, so AutoDetectAll does nothing after even a
		/// narrow call such as DetectVCRedistributables.
		/// </summary>
		public static bool bProcessed { get; private set; } = false;
		public static ArrayList ProgramsList { get; private set; } = new ArrayList();
		public static ArrayList UpdatesList { get; private set; } = new ArrayList();
		/// <summary>
		/// Stays null until GetFolders runs; IsInFolder checks for this.
		/// </summary>
		public static ArrayList FoldersList { get; private set; }
		public static ArrayList ProcessesList { get; private set; } = new ArrayList();
		public static ArrayList VCPrerequistesList { get; private set; } = new ArrayList();
		public static ArrayList ServicesList { get; private set; } = new ArrayList();
		#endregion
		#region Constructors
		#endregion
		#region Private methods
		/// <summary>
		/// Drops only the process and service snapshots, so the next IsProgramRunning or
		/// IsServiceRunning call finds them empty and enumerates again.
		/// </summary>
		private static void ClearLists()
			{
			ProcessesList = new ArrayList();
			ServicesList = new ArrayList();
			}


		/// <summary>
		/// Enables only the installed-programs flag, which runs GetPrograms followed by
		/// GetVCPrerequistes.
		/// </summary>
		public static void DetectVCRedistributables()
			{
			Detect(false, false, true, false, false, false, false);
			}
		public static void AutoDetectAll()
			{
			//Leave my current settings in place
			if (!bProcessed)
				DetectAll();
			}
		public static void DetectAll()
			{
			Detect(true, true, true, true, true, true, true);
			}
		public static void Detect(bool bGetEnvVars, bool bGetPathSegs, bool bGetInstalled, bool bGetUpdates, bool bGetProcesses, bool bGetServices)
			{
			// Forwards with the folders flag set to false, so this overload never scans Program
			// Files.
			Detect(bGetEnvVars, bGetPathSegs, bGetInstalled, bGetUpdates, false, bGetProcesses, bGetServices);
			}
		public static void Detect(bool bGetEnvVars, bool bGetPathSegs, bool bGetInstalled, bool bGetUpdates, bool bGetFolders, bool bGetProcesses, bool bGetServices)
			{
			// Marked before any work starts, so AutoDetectAll treats a partly failed run as done.
			bProcessed = true;
			ShowInfo("Detecting installed programs");
			if (bGetEnvVars)
				{
				ShowInfo(string.Concat(Tab1, "Processing environment variables"));
				GetEnvironmentVariables();
				}
			if (bGetPathSegs)
				{
				ShowInfo(string.Concat(Tab1, "Processing PATH segments"));
				GetPathSegments();
				}
			if (bGetInstalled)
				{
				ShowInfo(string.Concat(Tab1, "Processing uninstall info"));
				GetPrograms();
				}
			// Kept after the GetPrograms block because GetVCPrerequistes filters ProgramsList and
			// would see stale or empty data if run first.
			if (bGetInstalled)
				{
				ShowInfo(string.Concat(Tab1, "Processing Visual C++ prerequisites info"));
				GetVCPrerequistes();
				}
			if (bGetUpdates)
				{
				ShowInfo(string.Concat(Tab1, "Processing Windows updates"));
				GetUpdates();
				}
			if (bGetFolders)
				{
				ShowInfo(string.Concat(Tab1, "Processing folders"));
				GetFolders();
				}
			if (bGetProcesses)
				{
				ShowInfo(string.Concat(Tab1, "Processing running processes"));
				GetProcesses();
				}
			if (bGetServices)
				{
				ShowInfo(string.Concat(Tab1, "Processing running services"));
				GetServices();
				}
			}


		/// <summary>
		/// Copies the combined view and each of the three targets into sorted tables; each read has
		/// its own try so one failing target does not stop the others.
		/// </summary>
		private static void GetEnvironmentVariables()
			{
			try
				{
				IDictionary AllVariables = Environment.GetEnvironmentVariables();
				if (AllVariables != null)
					EnvVariables = new SortedList(AllVariables);
				}
			catch
				{
				}
			try
				{
				IDictionary ProcessVariables = Environment.GetEnvironmentVariables(EnvironmentVariableTarget.Process);
				if (ProcessVariables != null)
					EnvVariables_Process = new SortedList(ProcessVariables);
				}
			catch
				{
				}
			try
				{
				IDictionary UserVariables = Environment.GetEnvironmentVariables(EnvironmentVariableTarget.User);
				if (UserVariables != null)
					EnvVariables_User = new SortedList(UserVariables);
				}
			catch
				{
				}
			try
				{
				IDictionary MachineVariables = Environment.GetEnvironmentVariables(EnvironmentVariableTarget.Machine);
				if (MachineVariables != null)
					EnvVariables_Machine = new SortedList(MachineVariables);
				}
			catch
				{
				}
			}
		/// <summary>
		/// Lowercased segments are stored per target so IsInPATH can do case-insensitive substring
		/// checks against them later.
		/// </summary>
		private static void GetPathSegments()
			{
			PathSegments_Machine = GetEnvironmentVariableSegments("PATH", EnvironmentVariableTarget.Machine);
			PathSegments_User = GetEnvironmentVariableSegments("PATH", EnvironmentVariableTarget.User);
			PathSegments_Process = GetEnvironmentVariableSegments("PATH", EnvironmentVariableTarget.Process);
			}
		/// <summary>
		/// Concatenates the 32-bit view entries and then the 64-bit ones without removing
		/// duplicates; each entry carries "_32" or "_64" in ProgramSize to tell them apart. On a
		/// 32-bit OS the 64-bit list is empty.
		/// </summary>
		private static void GetPrograms()
			{
			//Note: Using this approach returns things that are hidden in Add/Remove Programs
			try
				{
				// Replaced before reading, so an exception midway leaves a partial list rather
				// than the previous one.
				ProgramsList = new ArrayList();
				ArrayList ProgramsList_32 = GetProductsList(RegistryView.Registry32);
				ArrayList ProgramsList_64 = GetProductsList(RegistryView.Registry64);
				for (int i = 0; i < ProgramsList_32.Count; i++)
					ProgramsList.Add(ProgramsList_32[i]);
				for (int i = 0; i < ProgramsList_64.Count; i++)
					ProgramsList.Add(ProgramsList_64[i]);
				}
			catch
				{
				}
			}


		/// <summary>
		/// Filters ProgramsList down to Visual C++ redistributable entries and stores one friendly
		/// name per distinct version and architecture, ordered by the sort key from
		/// GetPrerequisiteSortKey.
		/// </summary>
		private static void GetVCPrerequistes()
			{
			VCPrerequistesList = new ArrayList(100);
			SortedList SortedList = new SortedList(100);
			try
				{
				foreach (UninstallInfo ts in ProgramsList)
					{
					if (ts != null
					 && !string.IsNullOrEmpty(ts.DisplayName) && !string.IsNullOrEmpty(ts.DisplayVersion))
						{
						string DisplayName = ts.DisplayName.ToLowerInvariant();
						string DisplayVersion = ts.DisplayVersion.ToLowerInvariant();
						bool bProceed = false;
						// All tests below run on the lowercased name, so the fixed strings are
						// written in lowercase.
						if (DisplayName.Contains("c++"))
							{
							// An entry qualifies if its name contains one of these version numbers
							// anywhere, for example "microsoft visual c++ 2010 x64 redistributable
							// - 10.0.40219".
							if (DisplayName.Contains($"9.0") || DisplayName.Contains($"10.0") || DisplayName.Contains($"11.0") ||
								DisplayName.Contains($"12.0") || DisplayName.Contains($"14.0") || DisplayName.Contains($"14.10") ||
								DisplayName.Contains($"15.0"))
								bProceed = true;
							if (!string.IsNullOrEmpty(DisplayVersion))
								{
								DisplayVersion = DisplayVersion.TrimEnd();
								// Also qualifies entries whose version starts with "14.1", such as
								// "14.16.27012", unless the name contains "package".
								if (DisplayVersion.StartsWith("14.1") && !DisplayName.Contains("package"))
									bProceed = true;
								}
							if (bProceed)
								{
								if (DisplayName.Contains("x86") || DisplayName.Contains("x64"))
									{
									// Qualified entries still need an x86 or x64 marker and none
									// of these words; for example a name containing "minimum
									// runtime" is dropped by the "runtime" test.
									if (!DisplayName.Contains("minimal") && !DisplayName.Contains("additional") &&
										!DisplayName.Contains("runtime") &&
										!DisplayName.Contains("debug") && !DisplayName.Contains("design") && !DisplayName.Contains("package"))
										{
										string secondaryName = GetPrerequisiteOfficialName(ts.DisplayName, ts.DisplayVersion);
										string sortName = GetPrerequisiteSortKey(ts.DisplayName, ts.DisplayVersion);
										// Entries that produce the same sort key (same padded
										// version and architecture) collapse to the first one
										// seen.
										if (!SortedList.ContainsKey(sortName))
											SortedList.Add(sortName, secondaryName);
										}
									}
								}
							}
						}
					}
				}
			catch
				{
				}
			// SortedList enumerates in key order, so the output is ordered by zero-padded version
			// and then by the "_32"/"_64" suffix; equal friendly names are added once.
			foreach (DictionaryEntry de in SortedList)
				{
				string SecondaryName = (string)de.Value;
				if (!VCPrerequistesList.Contains(SecondaryName))
					VCPrerequistesList.Add(SecondaryName);
				}
			}


		/// <summary>
		/// Merges KB numbers from the Updates key and the Component Based Servicing key in both
		/// registry views, keeping the first copy of each, then sorts the combined list.
		/// </summary>
		private static void GetUpdates()
			{
			try
				{
				UpdatesList = new ArrayList();
				ArrayList UpdatesList_32 = GetUpdatesList(RegistryView.Registry32);
				ArrayList UpdatesList_64 = GetUpdatesList(RegistryView.Registry64);
				ArrayList ComponentsList_32 = GetComponentsList(RegistryView.Registry32);
				ArrayList ComponentsList_64 = GetComponentsList(RegistryView.Registry64);
				for (int i = 0; i < UpdatesList_32.Count; i++)
					{
					string UpdateName = (string)UpdatesList_32[i];
					if (!UpdatesList.Contains(UpdateName))
						UpdatesList.Add(UpdateName);
					}
				for (int i = 0; i < UpdatesList_64.Count; i++)
					{
					string UpdateName = (string)UpdatesList_64[i];
					if (!UpdatesList.Contains(UpdateName))
						UpdatesList.Add(UpdateName);
					}
				for (int i = 0; i < ComponentsList_32.Count; i++)
					{
					string UpdateName = (string)ComponentsList_32[i];
					if (!UpdatesList.Contains(UpdateName))
						UpdatesList.Add(UpdateName);
					}
				for (int i = 0; i < ComponentsList_64.Count; i++)
					{
					string UpdateName = (string)ComponentsList_64[i];
					if (!UpdatesList.Contains(UpdateName))
						UpdatesList.Add(UpdateName);
					}
				UpdatesList.Sort();
				}
			catch
				{
				}
			}


		/// <summary>
		/// Builds FoldersList from the immediate subfolder names of Program Files (x86) and, on a
		/// 64-bit OS, the 64-bit Program Files, lowercased and merged without duplicates.
		/// </summary>
		private static void GetFolders()
			{
			// Above the "Win32" level, only do "Program Files"
			string ProgramFilesPath_x86 = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);
			// Left null on a 32-bit OS; GetFolders(string) returns an empty list for null, so the
			// merge below adds nothing.
			string ProgramFilesPath_x64 = null;
			if (Environment.Is64BitOperatingSystem)
				ProgramFilesPath_x64 = SpecialFolders.ProgramFilesx64;
			ArrayList Folders_x86 = GetFolders(ProgramFilesPath_x86);
			ArrayList Folders_x64 = GetFolders(ProgramFilesPath_x64);
			foreach (string s in Folders_x64)
				{
				if (!Folders_x86.Contains(s))
					Folders_x86.Add(s);
				}
			FoldersList = Folders_x86;
			}


		/// <summary>
		/// Snapshots running processes into ProcessInfo items; each property is read in its own try
		/// so a process whose module cannot be read still contributes its name and title.
		/// </summary>
		private static void GetProcesses()
			{
			try
				{
				ProcessesList = new ArrayList();
				Process[] ProcessList = Process.GetProcesses();
				foreach (Process p in ProcessList)
					{
					try
						{
						ProcessInfo info = new ProcessInfo();
						try
							{
							info.ProcessName = p.ProcessName;
							}
						catch
							{
							}
						try
							{
							string TitleBarText = p.MainWindowTitle;
							if (string.IsNullOrEmpty(TitleBarText))
								TitleBarText = "";
							info.ProcessTitle = TitleBarText;
							}
						catch
							{
							}
						try
							{
							// Reading MainModule can throw for processes this one cannot inspect;
							// the outer catch then leaves HasMainModule and the module fields
							// unset.
							if (p.MainModule != null)
								{
								ProcessModule module = p.MainModule;
								info.HasMainModule = true;
								try
									{
									info.ModuleName = module.ModuleName; //Same as ProcessName
									}
								catch
									{
									}
								try
									{
									info.ModuleFileName = module.FileName;
									if (!string.IsNullOrEmpty(info.ModuleFileName))
										{
										if (File.Exists(info.ModuleFileName))
											{
											// A comma-separated version such as "10,0,1" becomes
											// "10.0.1"; a null version becomes an empty string.
											string MSVersion = module.FileVersionInfo.FileVersion;
											if (MSVersion == null)
												{
												MSVersion = "";
												}
											else
												{
												if (!string.IsNullOrEmpty(MSVersion))
													MSVersion = MSVersion.Replace(',', '.');
												}
											info.ModuleFileVersionInfo = MSVersion;
											}
										}
									}
								catch
									{
									}
								}
							}
						catch
							{
							}
						// Only items whose HasInfo property is true are kept.
						if (info.HasInfo)
							ProcessesList.Add(info);
						}
					catch
						{
						}
					}
				}
			catch
				{
				}
			}


		/// <summary>
		/// Snapshots every service with its names and whether its status was Running at the moment
		/// of the scan; a service that fails while being read is skipped.
		/// </summary>
		private static void GetServices()
			{
			try
				{
				ServicesList = new ArrayList();
				ServiceController[] ServiceList = ServiceController.GetServices();
				foreach (ServiceController sc in ServiceList)
					{
					try
						{
						if (sc != null)
							{
							ServiceInfo info = new ServiceInfo();
							info.scService = sc;
							info.DisplayName = sc.DisplayName;
							info.ServiceName = sc.ServiceName;
							if (sc.Status == ServiceControllerStatus.Running)
								info.IsRunning = true;
							else
								info.IsRunning = false;
							ServicesList.Add(info);
							}
						}
					catch
						{
						}
					}
				}
			catch
				{
				}
			}


		public static event MsgEventHandler MsgEvent;
		/// <summary>
		/// Copies the event delegate to a local before the null check so a handler removed
		/// concurrently cannot cause a null call; sender is null because the class is static, and
		/// handler exceptions are swallowed.
		/// </summary>
		private static void OnMsg(MsgEventArgs args)
			{
			try
				{
				MsgEventHandler MsgHandler = MsgEvent;
				if (!bShowMessages) return;
				if (MsgHandler != null)
					if (args != null)
						MsgHandler(null, args);
				}
			catch
				{
				}
			}
		private static void ShowMsg(MsgEventArgs args)
			{
			OnMsg(args);
			}
		private static void ShowLine()
			{
			ShowMsg(new MsgEventArgs(MsgCategory.Info, " "));
			}
		private static void ShowInfo(string msg)
			{
			ShowMsg(new MsgEventArgs(MsgCategory.Info, msg));
			}
		private static void ShowInfo(string msg, bool IsBold)
			{
			ShowMsg(new MsgEventArgs(MsgCategory.Info, msg, IsBold));
			}
		private static void ShowError(string msg)
			{
			ShowMsg(new MsgEventArgs(MsgCategory.Error, msg));
			}
		private static void ShowDebug(string msg)
			{
			}

		/// <summary>
		/// Returns the named variable for one target, lowercased and split on ';' with empty parts
		/// dropped, for example "C:\A;;C:\B" gives "c:\a" and "c:\b"; an empty array comes back for
		/// a missing variable or on any error.
		/// </summary>
		private static string[] GetEnvironmentVariableSegments(string Name, EnvironmentVariableTarget EnvironmentTarget)
			{
			string[] Output = new string[0];
			try
				{
				if (!string.IsNullOrEmpty(Name))
					{
					string StringPATH = Environment.GetEnvironmentVariable(Name, EnvironmentTarget);
					if (!string.IsNullOrEmpty(StringPATH))
						{
						StringPATH = StringPATH.ToLower();
						string[] Parts = StringPATH.Split(PathSeparators, StringSplitOptions.RemoveEmptyEntries);
						if (!Segments.IsNullOrEmpty(Parts))
							Output = Parts;
						}
					}
				}
			catch
				{
				}
			return Output;
			}
		/// <summary>
		/// Returns KB numbers found under the Updates key of one registry view; the 64-bit view is
		/// skipped on a 32-bit OS.
		/// </summary>
		private static ArrayList GetUpdatesList(RegistryView RegView)
			{
			ArrayList ProcessQueue = new ArrayList();
			if (!Environment.Is64BitOperatingSystem && (RegView == RegistryView.Registry64))
				return ProcessQueue; //No sense in continuing because it's just going to run the same stuff twice
			RegistryKey SomeKey = null;
			try
				{
				RegistryKey BaseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegView);
				if (BaseKey != null)
					{
					SomeKey = BaseKey.OpenSubKey(RootRegUpdatesPath, false);
					if (SomeKey != null)
						ProcessUpdatesKey("Updates", SomeKey, ProcessQueue);
					}
				}
			catch
				{
				}
			finally
				{
				if (SomeKey != null) SomeKey.Close();
				}
			return ProcessQueue;
			}
		/// <summary>
		/// Walks the key tree depth first and tests only leaf keys, those with no subkeys, as
		/// update entries; a subkey that fails to open is reported through ShowError and the walk
		/// continues.
		/// </summary>
		private static void ProcessUpdatesKey(string KeyName, RegistryKey StartingKey, ArrayList List)
			{
			if (StartingKey != null && List != null)
				{
				try
					{
					string[] SubKeyNamesList = StartingKey.GetSubKeyNames();
					if (Segments.IsNullOrEmpty(SubKeyNamesList))
						{
						ProcessUpdateKeyName(KeyName, StartingKey, List);
						}
					else
						{
						foreach (string s in SubKeyNamesList)
							{
							RegistryKey AnotherKey = null;
							try
								{
								AnotherKey = StartingKey.OpenSubKey(s, false);
								if (AnotherKey != null)
									{
									ProcessUpdatesKey(s, AnotherKey, List);//Recursion
									}
								}
							catch (Exception exc)
								{
								ShowError(s + ": " + exc.Message);
								}
							finally
								{
								if (AnotherKey != null)
									AnotherKey.Close();
								}
							}
						}
					}
				catch
					{
					}
				}
			}
		/// <summary>
		/// A leaf counts as an installed update only when its name starts with "KB" (any case) and
		/// its ThisVersionInstalled value equals "Y" ignoring case.
		/// </summary>
		private static void ProcessUpdateKeyName(string KeyName, RegistryKey SomeKey, ArrayList List)
			{
			try
				{
				if (!string.IsNullOrEmpty(KeyName) && SomeKey != null && List != null)
					{
					string InstalledItemID = KeyName;
					if (!string.IsNullOrEmpty(InstalledItemID))
						{
						if (InstalledItemID.StartsWith("KB", StringComparison.InvariantCultureIgnoreCase))
							{
							string s = (string)SomeKey.GetValue("ThisVersionInstalled");
							if (string.Compare(s, "Y", ignoreCase: true) == 0)
								ProcessItem(InstalledItemID, List);
							}
						}
					}
				}
			catch
				{
				}
			}
		/// <summary>
		/// Returns KB numbers found in the names of keys under Component Based Servicing in one
		/// registry view; the 64-bit view is skipped on a 32-bit OS.
		/// </summary>
		private static ArrayList GetComponentsList(RegistryView RegView)
			{
			ArrayList ProcessQueue = new ArrayList();
			if (!Environment.Is64BitOperatingSystem && (RegView == RegistryView.Registry64))
				return ProcessQueue; //No sense in continuing because it's just going to run the same stuff twice
			RegistryKey SomeKey = null;
			try
				{
				RegistryKey BaseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegView);
				if (BaseKey != null)
					{
					SomeKey = BaseKey.OpenSubKey(RootRegComponentPath, false);
					if (SomeKey != null)
						ProcessComponentsKey("Component Based Servicing", SomeKey, ProcessQueue);
					}
				}
			catch
				{
				}
			finally
				{
				if (SomeKey != null) SomeKey.Close();
				}
			return ProcessQueue;
			}
		/// <summary>
		/// Unlike ProcessUpdatesKey, every subkey name at every depth is passed to ProcessItem
		/// before recursing, so no value has to be read.
		/// </summary>
		private static void ProcessComponentsKey(string KeyName, RegistryKey StartingKey, ArrayList List)
			{
			try
				{
				if (StartingKey != null && List != null)
					{
					string[] SubKeyNamesList = StartingKey.GetSubKeyNames();
					if (!Segments.IsNullOrEmpty(SubKeyNamesList))
						{
						foreach (string s in SubKeyNamesList)
							{
							ProcessComponentItem(s, List);
							RegistryKey AnotherKey = null;
							try
								{
								AnotherKey = StartingKey.OpenSubKey(s, false);
								if (AnotherKey != null)
									{
									ProcessComponentsKey(s, AnotherKey, List);//Recursion
									}
								}
							catch (Exception exc)
								{
								ShowError(s + ": " + exc.Message);
								}
							finally
								{
								if (AnotherKey != null)
									AnotherKey.Close();
								}
							}
						}
					}
				}
			catch
				{
				}
			}
		private static void ProcessComponentItem(string ItemName, ArrayList List)
			{
			ProcessItem(ItemName, List);
			}

		/// <summary>
		/// Pulls the first "KB" token out of a name and adds it once, uppercased. Example:
		/// "Package_for_KB4012345~31bf" becomes "PACKAGE_FOR_KB4012345~31BF"; "KB" sits at 12, the
		/// digits run to 21, 21 - 12 = 9 is at least 5, so "KB4012345" is added.
		/// </summary>
		private static void ProcessItem(string ItemName, ArrayList List)
			{
			try
				{
				if (!string.IsNullOrEmpty(ItemName) && List != null)
					{
					string uc = ItemName.ToUpper();
					int index1 = uc.IndexOf("KB");
					if (index1 >= 0)
						{
						int index2 = index1 + 2;
						for (int i = index2; i < uc.Length; i++)
							{
							if (!Char.IsDigit(uc, i))
								break;
							else
								index2++;
							}
						int index3 = index2;
						// The token must be "KB" plus at least three digits; "KB12" gives a length
						// of 4 and is ignored. Only the first "KB" in the name is tried.
						if (index3 - index1 >= 5)
							{
							string s = uc.Substring(index1, index3 - index1);
							if (!List.Contains(s))
								List.Add(s);
							}
						}
					}
				}
			catch
				{
				}
			}


		/// <summary>
		/// Reads DisplayName, DisplayVersion and InstallLocation from each uninstall subkey; a
		/// value that is missing or not a string leaves its field null, and entries with no display
		/// name are dropped.
		/// </summary>
		private static ArrayList GetProductsList(RegistryView RegView)
			{
			ArrayList ProcessQueue = new ArrayList();
			if (!Environment.Is64BitOperatingSystem && (RegView == RegistryView.Registry64))
				return ProcessQueue; //No sense in continuing because it's just going to run the same stuff twice
			RegistryKey SomeKey = null;
			try
				{
				RegistryKey BaseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegView);
				if (BaseKey != null)
					{
					SomeKey = BaseKey.OpenSubKey(RootRegUninstallPath, false);
					if (SomeKey != null)
						{
						string[] SubKeys = SomeKey.GetSubKeyNames();
						if (SubKeys != null && SubKeys.Length > 0)
							{
							foreach (string s in SubKeys)
								{
								RegistryKey SubKey = SomeKey.OpenSubKey(s);
								if (SubKey != null)
									{
									UninstallInfo info = new UninstallInfo();
									try { info.DisplayName = (string)SubKey.GetValue("DisplayName"); }
									catch { }
									try { info.DisplayVersion = (string)SubKey.GetValue("DisplayVersion"); }
									catch { }
									try { info.InstallLocation = (string)SubKey.GetValue("InstallLocation"); }
									catch { }

									if (RegView == RegistryView.Registry64)
										info.ProgramSize = "_64";
									else
										info.ProgramSize = "_32";

									if (!string.IsNullOrEmpty(info.DisplayName))
										ProcessQueue.Add(info);
									}
								}
							}
						}
					}
				}
			catch
				{
				}
			finally
				{
				if (SomeKey != null) SomeKey.Close();
				}
			return ProcessQueue;
			}
		/// <summary>
		/// Lists only the immediate subfolders of Folder, by lowercased name without duplicates; a
		/// null, empty or unreadable folder gives an empty list.
		/// </summary>
		private static ArrayList GetFolders(string Folder)
			{
			ArrayList FolderList = new ArrayList();
			try
				{
				if (!string.IsNullOrEmpty(Folder))
					{
					string[] Folders = Directory.GetDirectories(Folder);
					if (Folders != null)
						{
						foreach (string SomeFolder in Folders)
							{
							DirectoryInfo dir = new DirectoryInfo(SomeFolder);
							if (dir != null)
								{
								try
									{
									string vs = dir.Name.ToLowerInvariant();
									if (!FolderList.Contains(vs))
										FolderList.Add(vs);
									}
								catch
									{
									}
								}
							}
						}
					}
				}
			catch
				{
				}
			return FolderList;
			}

		/// <summary>
		/// Gets a "nicer" display name of the program
		/// </summary>
		/// <param name="DisplayName">Actual display name of the program</param>
		/// <param name="DisplayVersion">Actual version of the program</param>
		/// <returns>"Nicer" display name of the program (includes more legible version too)</returns>
		private static string GetPrerequisiteOfficialName(string DisplayName, string DisplayVersion)
			{
			// Starts as the raw name, so an empty name or an exception returns the input
			// unchanged.
			string ClonedName = DisplayName;
			try
				{
				if (!string.IsNullOrEmpty(DisplayName))
					{
					string TODO = $"Visual C++ ";
					// Year and architecture tests are case-sensitive on the original name.
					// Example: "Microsoft Visual C++ 2015 Redistributable (x64) - 14.0.23026" with
					// version "14.0.23026" gives "Visual C++ 2015 Redistributable (x64)
					// 14.0.23026".
					foreach (string ReleaseYear in VSReleaseYears)
						{
						if (!string.IsNullOrEmpty(ReleaseYear))
							{
							if (DisplayName.Contains(ReleaseYear))
								{
								TODO += ReleaseYear;
								break;
								}
							}
						}
					TODO += " Redistributable ";
					if (DisplayName.Contains("x86"))
						TODO += $"(x86)";
					else if (DisplayName.Contains("x64"))
						TODO += $"(x64)";
					TODO += Tab1;
					if (!string.IsNullOrEmpty(DisplayVersion))
						TODO += DisplayVersion;
					ClonedName = TODO;
					}
				}
			catch
				{
				}
			return ClonedName;
			}
		/// <summary>
		/// Gets a way to sort the items by version number and
		/// install location (x86, x64)
		/// </summary>
		/// <param name="DisplayName">Actual display name of the program</param>
		/// <param name="DisplayVersion">Actual version of the program</param>
		/// <returns>Key which can be used to sort the list by version/install location (x86, x64)</returns>
		private static string GetPrerequisiteSortKey(string DisplayName, string DisplayVersion)
			{
			// Fallback used when DisplayVersion is empty; if parsing throws, the method returns
			// this value with "_32" appended.
			string Out = "99.99.99999.9999";
			string DefaultVersionFooter = "_32";
			string DefaultVersion = Out + DefaultVersionFooter;
			if (string.IsNullOrEmpty(DisplayVersion))
				DisplayVersion = Out;
			try
				{
				StringBuilder VersionSB = new StringBuilder();
				// Pads each part so keys sort as text in numeric order: "14.16.27012.6" gives
				// "14.16.27012.0006", and "12.0.30501" with no revision gives "12.00.30501.0000".
				System.Version ver = new Version(DisplayVersion);
				if (ver != null)
					{
					VersionSB.AppendFormat("{0:D2}.", ver.Major);
					VersionSB.AppendFormat("{0:D2}.", ver.Minor);
					VersionSB.AppendFormat("{0:D5}.", ver.Build);
					if (ver.Revision != -1)
						VersionSB.AppendFormat("{0:D4}", ver.Revision);
					else
						VersionSB.AppendFormat("{0:D4}", 0);
					}
				// The architecture test needs the marker after the first character (IndexOf > 0);
				// a name with neither marker gets no suffix at all.
				if (string.IsNullOrEmpty(DisplayName))
					VersionSB.Append(DefaultVersionFooter);
				else if (DisplayName.IndexOf("x86", StringComparison.InvariantCultureIgnoreCase) > 0)
					VersionSB.Append("_32");
				else if (DisplayName.IndexOf("x64", StringComparison.InvariantCultureIgnoreCase) > 0)
					VersionSB.Append("_64");

				DefaultVersion = VersionSB.ToString();
				}
			catch
				{
				}
			return DefaultVersion;
			}
		#endregion
		#region Public Methods

		/// <summary>
		/// Matches the lowercased DisplayName against each key in turn. A key matches when every
		/// include term is a substring and no exclude term is; the comparison is case-sensitive, so
		/// only lowercase terms can match. A match counts only if the entry has an install location
		/// or the key does not require one, otherwise the next key is tried.
		/// </summary>
		public static bool IsOneOfListedItems(UninstallInfo info, SearchKey[] List)
			{
			bool IsFound = false;
			if (info != null)
				{
				if (List != null && List.Length > 0)
					{
					string SearchTerm_Orig = info.DisplayName;
					if (!string.IsNullOrEmpty(SearchTerm_Orig))
						{
						string SearchTerm = SearchTerm_Orig.ToLowerInvariant();
						if (!string.IsNullOrEmpty(SearchTerm))
							{
							foreach (SearchKey key in List)
								{
								bool bTempMatch = true;
								foreach (string Include in key.includes)
									{
									if (!SearchTerm.Contains(Include))
										{
										bTempMatch = false;
										break;
										}
									}
								bool bTempNotExcluded = true;
								foreach (string Exclude in key.excludes)
									{
									if (SearchTerm.Contains(Exclude))
										{
										bTempNotExcluded = false;
										break;
										}
									}
								if (bTempMatch && bTempNotExcluded)
									{
									if (!string.IsNullOrEmpty(info.InstallLocation))
										return true;
									else if (!key.RequiresInstall)
										return true;
									}
								}
							}
						}
					}
				}
			return IsFound;
			}
		/// <summary>
		/// Tests only the lowercased process name, with the same include/exclude rule, and returns
		/// the first matching key or null.
		/// </summary>
		public static SearchKey IsOneOfListedItems(ProcessInfo info, SearchKey[] List)
			{
			if (info != null)
				{
				if (List != null && List.Length > 0)
					{
					string[] SearchTerms = new string[] { info.ProcessName };
					foreach (string SearchTerm_Orig in SearchTerms)
						{
						if (!string.IsNullOrEmpty(SearchTerm_Orig))
							{
							string SearchTerm = SearchTerm_Orig.ToLowerInvariant();
							if (!string.IsNullOrEmpty(SearchTerm))
								{
								foreach (SearchKey key in List)
									{
									bool bTempMatch = true;
									foreach (string Include in key.includes)
										{
										if (!SearchTerm.Contains(Include))
											{
											bTempMatch = false;
											break;
											}
										}
									bool bTempNotExcluded = true;
									foreach (string Exclude in key.excludes)
										{
										if (SearchTerm.Contains(Exclude))
											{
											bTempNotExcluded = false;
											break;
											}
										}
									if (bTempMatch && bTempNotExcluded)
										return key;
									}
								}
							}
						}
					}
				}
			return null;
			}
		/// <summary>
		/// Tries the display name first and then the service name, each against every key, and
		/// returns the first key that matches either one.
		/// </summary>
		public static SearchKey IsOneOfListedItems(ServiceInfo info, SearchKey[] List)
			{
			if (info != null)
				{
				if (List != null && List.Length > 0)
					{
					string[] SearchTerms = new string[] { info.DisplayName, info.ServiceName };
					foreach (string SearchTerm_Orig in SearchTerms)
						{
						if (!string.IsNullOrEmpty(SearchTerm_Orig))
							{
							string SearchTerm = SearchTerm_Orig.ToLowerInvariant();
							if (!string.IsNullOrEmpty(SearchTerm))
								{
								foreach (SearchKey key in List)
									{
									bool bTempMatch = true;
									foreach (string Include in key.includes)
										{
										if (!SearchTerm.Contains(Include))
											{
											bTempMatch = false;
											break;
											}
										}
									bool bTempNotExcluded = true;
									foreach (string Exclude in key.excludes)
										{
										if (SearchTerm.Contains(Exclude))
											{
											bTempNotExcluded = false;
											break;
											}
										}
									if (bTempMatch && bTempNotExcluded)
										return key;
									}
								}
							}
						}
					}
				}
			return null;
			}

		/// <summary>
		/// Returns the table stored by the last GetEnvironmentVariables run for that target, or the
		/// shared NullList for any other target.
		/// </summary>
		public static IDictionary GetEnvironmentVariables(EnvironmentVariableTarget target)
			{
			if (target == EnvironmentVariableTarget.Process)
				return EnvVariables_Process;
			else if (target == EnvironmentVariableTarget.User)
				return EnvVariables_User;
			else if (target == EnvironmentVariableTarget.Machine)
				return EnvVariables_Machine;
			else
				return NullList;
			}
		public static string[] GetPathSegments(EnvironmentVariableTarget target)
			{
			if (target == EnvironmentVariableTarget.Machine)
				return PathSegments_Machine;
			else if (target == EnvironmentVariableTarget.User)
				return PathSegments_User;
			else if (target == EnvironmentVariableTarget.Process)
				return PathSegments_Process;
			else
				return new string[0];
			}
		/// <summary>
		/// Substring match against the stored lowercased segments of the chosen targets; the
		/// process PATH is not checked, and the result is false until GetPathSegments has run.
		/// </summary>
		public static bool IsInPATH(string SearchTerm, bool CheckMachineSpace, bool CheckUserSpace)
			{
			bool bTermInPath = false;
			if (!string.IsNullOrEmpty(SearchTerm))
				{
				SearchTerm = SearchTerm.ToLower();
				if (CheckMachineSpace)
					{
					string[] NewSegments = PathSegments_Machine;
					foreach (string aPath in NewSegments)
						{
						if (aPath.Contains(SearchTerm))
							return true;
						}
					}
				if (CheckUserSpace)
					{
					string[] NewSegments = PathSegments_User;
					foreach (string aPath in NewSegments)
						{
						if (aPath.Contains(SearchTerm))
							return true;
						}
					}
				}
			return bTermInPath;
			}
		/// <summary>
		/// Case-insensitive substring match on display names in ProgramsList; this method does not
		/// refill the list, so it returns false until GetPrograms has run.
		/// </summary>
		public static bool IsInstalled(string SearchTerm)
			{
			bool IsFound = false;
			if (!string.IsNullOrEmpty(SearchTerm))
				{
				SearchTerm = SearchTerm.ToLower();
				foreach (UninstallInfo info in ProgramsList)
					{
					string DisplayName = info.DisplayName;
					if (DisplayName != null)
						{
						DisplayName = DisplayName.ToLower();
						if (DisplayName.Contains(SearchTerm))
							return true;
						}
					}
				}
			return IsFound;
			}
		/// <summary>
		/// Tries an exact, case-sensitive match first, then a case-insensitive scan, so "kb4012345"
		/// still finds the stored "KB4012345".
		/// </summary>
		public static bool IsUpdateInstalled(string UpdateToFindName)
			{
			try
				{
				if (UpdatesList != null)
					{
					if (UpdatesList.Count > 0)
						{
						if (!string.IsNullOrEmpty(UpdateToFindName))
							{
							if (!UpdatesList.Contains(UpdateToFindName))
								{
								for (int a = 0; a < UpdatesList.Count; a++)
									{
									string SearchTerm = (string)UpdatesList[a];
									if (string.Compare(SearchTerm, UpdateToFindName, /* ignoreCase = */ true) == 0)
										{
										return true;
										}
									}
								}
							else
								{
								return true;
								}
							}
						}
					}
				}
			catch
				{
				}
			return false;
			}
		/// <summary>
		/// Whole-name match ignoring case against the lowercased folder names, so a partial name
		/// such as "micro" does not match "microsoft".
		/// </summary>
		public static bool IsInFolder(string SearchTerm)
			{
			bool IsFound = false;
			if (!string.IsNullOrEmpty(SearchTerm) && FoldersList != null)
				{
				SearchTerm = SearchTerm.ToLower();
				foreach (string Folder in FoldersList)
					{
					if (string.Compare(SearchTerm, Folder, true) == 0)
						{
						IsFound = true;
						break;
						}
					}
				}
			return IsFound;
			}
		public static bool IsProgramRunning(string SearchTerm)
			{
			bool bFullWordMatch = false;
			return IsProgramRunning(SearchTerm, bFullWordMatch);
			}
		/// <summary>
		/// Rescans processes only when the list is empty, so a non-empty snapshot is reused until
		/// ClearLists or GetProcesses runs again.
		/// </summary>
		public static bool IsProgramRunning(string SearchTerm, bool bFullWordMatch)
			{
			bool IsFound = false;
			if (!string.IsNullOrEmpty(SearchTerm))
				{
				SearchTerm = SearchTerm.ToLower();
				if (ProcessesList == null || ProcessesList.Count == 0)
					GetProcesses();
				foreach (ProcessInfo info in ProcessesList)
					{
					string ProcessName = info.ProcessName;
					if (ProcessName != null)
						{
						ProcessName = ProcessName.ToLower();
						if (Compare(ProcessName, SearchTerm, bFullWordMatch))
							{
							return true;
							}
						}
					}
				}
			return IsFound;
			}

		private static bool IsServiceRunning(string SearchTerm)
			{
			bool bFullWordMatch = false;
			return IsServiceRunning(SearchTerm, bFullWordMatch);
			}
		/// <summary>
		/// The first service whose display name or service name matches decides the result: true if
		/// it was running, false otherwise, even if a later matching service was running.
		/// </summary>
		private static bool IsServiceRunning(string SearchTerm, bool bFullWordMatch)
			{
			bool IsFound = false;
			if (!string.IsNullOrEmpty(SearchTerm))
				{
				SearchTerm = SearchTerm.ToLower();
				if (ServicesList == null || ServicesList.Count == 0)
					GetServices();
				foreach (ServiceInfo info in ServicesList)
					{
					string SvcName = info.DisplayName;
					if (SvcName != null)
						{
						SvcName = SvcName.ToLower();
						if (Compare(SvcName, SearchTerm, bFullWordMatch))
							{
							if (info.IsRunning)
								return true;
							else
								return false;
							}
						}
					SvcName = info.ServiceName;
					if (SvcName != null)
						{
						SvcName = SvcName.ToLower();
						if (Compare(SvcName, SearchTerm, bFullWordMatch))
							{
							if (info.IsRunning)
								return true;
							else
								return false;
							}
						}
					}
				}
			return IsFound;
			}
		/// <summary>
		/// Returns 1 if a match is running, 0 if not, and -1 for an empty name, both check flags
		/// false, or an exception. Matching here is whole-name, ignoring case, and bMustRescan
		/// forces fresh process and service snapshots.
		/// </summary>
		public static int IsRunning(string TargetName, bool bCheckProcesses, bool bCheckServices, bool bMustRescan)
			{
			bool bFullWordMatch = true;
			try
				{
				if (!string.IsNullOrEmpty(TargetName) && (bCheckProcesses || bCheckServices))
					{
					if (bMustRescan) ClearLists();
					if (bCheckProcesses)
						{
						if (IsProgramRunning(TargetName, bFullWordMatch))
							return 1;
						}
					if (bCheckServices)
						{
						if (IsServiceRunning(TargetName, bFullWordMatch))
							return 1;
						}
					return 0;
					}
				}
			catch
				{
				}
			return -1;
			}
		/// <summary>
		/// Checks in order the uninstall entries, then processes, then services, returning a result
		/// for the first hit; each list is filled if empty, and an empty SearchResultInfo means
		/// nothing matched.
		/// </summary>
		public static SearchResultInfo IsApplicationInstalledOrRunning(string _InstallName, string[] _ProcessNames)
			{
			SearchResultInfo TempInfo = new SearchResultInfo();
			//Check Uninstall (permanently installed)
			if (!string.IsNullOrEmpty(_InstallName))
				{
				try
					{
					SearchKey[] PreInstallKeys = new SearchKey[] { new SearchKey(_InstallName) };
					if (ProgramsList == null || ProgramsList.Count == 0)
						GetPrograms();
					foreach (UninstallInfo info in ProgramsList)
						{
						if (info != null)
							{
							if (IsOneOfListedItems(info, PreInstallKeys))
								{
								return SearchResultInfo.CreateUninstall(info);
								}
							}
						}
					}
				catch
					{
					}
				}
			//Check Programs
			if (!Segments.IsNullOrEmpty(_ProcessNames))
				{
				// Each process name becomes its own key, so a process or service matching any one
				// of them is enough.
				int KeyCount = _ProcessNames.Length;
				SearchKey[] ProcessNames = new SearchKey[KeyCount];
				for (int i = 0; i < KeyCount; i++)
					{
					ProcessNames[i] = new SearchKey(_ProcessNames[i]);
					}
				try
					{
					if (ProcessesList == null || ProcessesList.Count == 0)
						GetProcesses();
					foreach (ProcessInfo info in ProcessesList)
						{
						if (info != null)
							{
							SearchKey key = IsOneOfListedItems(info, ProcessNames);
							if (key != null)
								return SearchResultInfo.CreateProcess(info);
							}
						}
					}
				catch
					{
					}
				try
					{
					if (ServicesList == null || ServicesList.Count == 0)
						GetServices();
					foreach (ServiceInfo info in ServicesList)
						{
						if (info != null)
							{
							SearchKey key = IsOneOfListedItems(info, ProcessNames);
							if (key != null)
								return SearchResultInfo.CreateService(info);
							}
						}
					}
				catch
					{
					}
				}
			return TempInfo;
			}


		#endregion
		#region Numed Enums and Lists, Structures, Classes
		#endregion
		#region Delegates and Events
		/// <summary>
		/// Whole-word mode compares ignoring case; substring mode is case-sensitive, which is why
		/// callers lowercase both strings first.
		/// </summary>
		private static bool Compare(string SomeWord, string SearchTerm, bool bFullWordMatch)
			{
			if (bFullWordMatch)
				{
				if (string.Compare(SomeWord, SearchTerm, true) == 0)
					{
					return true;
					}
				}
			else if (SomeWord != null && SomeWord.Contains(SearchTerm))
				return true;
			return false;
			}


		public delegate void MsgEventHandler(object sender, MsgEventArgs args);
		#endregion
		}
	}
