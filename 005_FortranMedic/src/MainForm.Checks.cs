/*
 * Runs the form's diagnostic checks and writes their findings to the log through LogSession,
 * Reporter and the Log helpers. RunOperations builds a set of checker objects and drives them
 * through three phases (RunFirst, RunSecond, RunThird). ArgumentsValid picks between a short path,
 * which touches five or six scanners, and a full path, which runs every pipeline. Between phases
 * it logs headers, the elapsed time and the build-age check, which sets the shared isOutdated flag
 * that the later warning reads. RunQuickCheck repeats only the short first phase, and the
 * permission and build-date helpers log problems without throwing.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Security;
using System.Windows.Forms;

public partial class MainForm : Form
{
    /// <summary>
    /// Each phase finishes for every checker before the next phase starts, so a checker's RunSecond
    /// or RunThird can rely on all RunFirst calls having completed. An exception anywhere in the
    /// try block skips the remaining phases and ends up in the single catch below.
    /// </summary>
    private void RunOperations(bool includeEventLog)
    {
        ApplyWindowSize();
        try
        {
            Cursor.Current = Cursors.WaitCursor;
            // Marks a new, unsaved report so the form treats the log that follows as fresh output.
            hasReport = true;
            reportSaved = false;
            CacheLog.VerboseLogging = false;
            LogSession.Repaint();
            LogSession.StartSession();
            Reporter.Clear();
            // The stopwatch is stopped after the second phase, so the reported duration covers
            // only the first two phases and excludes RunThird.
            Stopwatch stopwatch = Stopwatch.StartNew();
            CacheLog.Refresh();
            ExpiryCheck expiryCheck = new ExpiryCheck();
            EnvironmentProbe environmentProbe = new EnvironmentProbe();
            NetworkCheck networkCheck = new NetworkCheck();
            ShellFolderLocator shellFolderLocator = new ShellFolderLocator();
            UserInfoCollector userInfoCollector = new UserInfoCollector();
            CompilerVersionRunner processRunner = new CompilerVersionRunner();
            ObjectCache.FlushEntries();
            EnvironmentPathEditor pathEditor = new EnvironmentPathEditor();
            // Four scanners are built from decoded text paired with Machine or User targets, so
            // the machine-level and user-level environment values are examined separately.
            PathScanner machinePathScanner = new PathScanner(TimestampForm.DecodeString("", 4), EnvironmentVariableTarget.Machine);
            PathScanner userPathScanner = new PathScanner(TimestampForm.DecodeString("", 4), EnvironmentVariableTarget.User);
            PathScanner machinePathScanner2 = new PathScanner(TimestampForm.DecodeString("", 4), EnvironmentVariableTarget.Machine);
            PathScanner userPathScanner2 = new PathScanner(TimestampForm.DecodeString("", 4), EnvironmentVariableTarget.User);
            Logger logger = new Logger();
            RuntimeDetector runtimeDetector = new RuntimeDetector();
            VersionQuery versionQuery = new VersionQuery();
            InstallChecker2 installChecker = new InstallChecker2();
            LibraryPathResolver libraryPathResolver = new LibraryPathResolver();
            EntryStore entryStore = new EntryStore();
            GnuFortranScanner gnuFortranScanner = new GnuFortranScanner();
            RegistryEntryReport registryEntryReport = new RegistryEntryReport();
            RegistryScanner registryScanner = new RegistryScanner();
            InitializerInstallScanner initializerInstallScanner = new InitializerInstallScanner();
            RegistryCache registryCache = new RegistryCache();
            ComponentInstallScanner componentInstallScanner = new ComponentInstallScanner();
            InstalledProgramList installedProgramList = new InstalledProgramList();
            ObjectCache.ResetEntries();
            EnvironmentScanner environmentScanner = new EnvironmentScanner();
            RegistryKeyScanner registryKeyScanner = new RegistryKeyScanner();
            InstalledSoftwareScanner installedSoftwareScanner = new InstalledSoftwareScanner();
            LoggerHub loggerHub = new LoggerHub();
            EnvironmentConfig environmentConfig = new EnvironmentConfig();
            RegistryCatalog registryCatalog = new RegistryCatalog();
            CompilerRegistrationCheck compilerRegistrationCheck = new CompilerRegistrationCheck();
            RuntimeRegistryCache runtimeRegistryCache = new RuntimeRegistryCache();
            RegistrationRecord registrationRecord = new RegistrationRecord();
            HostEnvironment hostEnvironment = new HostEnvironment();
            ServiceStatusReporter serviceStatusReporter = new ServiceStatusReporter();
            ConstantFlagBlock constantFlagBlock = new ConstantFlagBlock();
            RegistryReport registryReport = new RegistryReport();
            BuildToolRunner buildToolRunner = new BuildToolRunner();
            AutomationSettings automationSettings = new AutomationSettings();
            EnvironmentReport environmentReport = new EnvironmentReport();
            ComponentScanner componentScanner = new ComponentScanner();
            SystemInfoCollector systemInfoCollector = new SystemInfoCollector();
            // The event log collector is not in the pipelines array. It gets its first phase only
            // when includeEventLog is set, a third phase only on the full path, and no
            // second-phase call here.
            EventLogCollector eventLogCollector = new EventLogCollector();

            // Runs before any other checker's first phase, so its output comes first in the log.
            if (includeEventLog)
            {
                eventLogCollector.RunFirst();
            }

            IPipeline[] pipelines = new IPipeline[]
            {
                logger, runtimeDetector, versionQuery, installChecker, gnuFortranScanner, entryStore, libraryPathResolver,
                installedSoftwareScanner, loggerHub, registryCatalog, runtimeRegistryCache, expiryCheck, environmentProbe,
                networkCheck, shellFolderLocator, userInfoCollector, pathEditor, machinePathScanner, userPathScanner,
                machinePathScanner2, userPathScanner2, processRunner, registryEntryReport, registryScanner, initializerInstallScanner,
                installedProgramList, registryCache, componentInstallScanner, environmentScanner, registryKeyScanner, environmentConfig,
                compilerRegistrationCheck, buildToolRunner, automationSettings, registrationRecord, hostEnvironment, constantFlagBlock,
                registryReport, environmentReport, componentScanner, serviceStatusReporter, systemInfoCollector
            };

            // Short path: only these five scanners run their first phase. The rest of the
            // constructed checkers stay idle on this branch.
            if (ArgumentsValid)
            {
                gnuFortranScanner.RunFirst();
                entryStore.RunFirst();
                libraryPathResolver.RunFirst();
                // Repaints the form partway through, because the UI thread is busy with the checks
                // and would otherwise show nothing until the end.
                this.Update();
                installedSoftwareScanner.RunFirst();
                runtimeRegistryCache.RunFirst();
            }
            else
            {
                // Full path: first phase in array order, one checker at a time.
                for (int index = 0; index < pipelines.Length; index++)
                {
                    pipelines[index].RunFirst();
                }
            }

            this.Update();
            LogHeader();
            LogInfo(TimestampForm.DecodeString("", 4));
            LogHeader();

            if (ArgumentsValid)
            {
                gnuFortranScanner.RunSecond();
                installedSoftwareScanner.RunSecond();
                runtimeRegistryCache.RunSecond();
            }
            else
            {
                for (int index = 0; index < pipelines.Length; index++)
                {
                    pipelines[index].RunSecond();
                }
            }

            stopwatch.Stop();
            LogSession.Repaint();
            LogSession.EndAnalysis();
            // Must run before the warning block below, since it is what sets isOutdated.
            CheckLicenseExpiry();

            // Only the full path reports here. A completed scan from InstalledSoftwareScanner
            // takes precedence, and the outdated-build warning is shown only when that flag is not
            // set.
            if (!ArgumentsValid)
            {
                if (InstalledSoftwareScanner.ScanCompleted)
                {
                    LogHeader();
                    LogErrorFrom(null, TimestampForm.DecodeString("", 4));
                    // Register returns an id that ties the following log line to the registered
                    // message.
                    int messageId = Reporter.Register(new TextMessage(TimestampForm.DecodeString("", 4)));
                    LogErrorFrom(messageId, logPrefix + TimestampForm.DecodeString("", 4));
                }
                else if (isOutdated)
                {
                    LogHeader();
                    LogErrorFrom(null, TimestampForm.DecodeString("", 4));
                    int messageId = Reporter.Register(new TextMessage(TimestampForm.DecodeString("", 4)));
                    LogErrorFrom(messageId, logPrefix + TimestampForm.DecodeString("", 4));
                }
            }

            // The third phase lists its calls explicitly instead of looping, so its order differs
            // from the array order. For example, versionQuery, logger and runtimeDetector run
            // after processRunner here.
            if (ArgumentsValid)
            {
                gnuFortranScanner.RunThird();
                libraryPathResolver.RunThird();
                entryStore.RunThird();
                environmentScanner.RunThird();
                installedSoftwareScanner.RunThird();
                runtimeRegistryCache.RunThird();
            }
            else
            {
                expiryCheck.RunThird();
                environmentProbe.RunThird();
                networkCheck.RunThird();
                shellFolderLocator.RunThird();
                userInfoCollector.RunThird();
                pathEditor.RunThird();
                machinePathScanner.RunThird();
                userPathScanner.RunThird();
                machinePathScanner2.RunThird();
                userPathScanner2.RunThird();
                processRunner.RunThird();
                versionQuery.RunThird();
                logger.RunThird();
                runtimeDetector.RunThird();
                installChecker.RunThird();
                registryEntryReport.RunThird();
                gnuFortranScanner.RunThird();
                registryScanner.RunThird();
                initializerInstallScanner.RunThird();
                registryCache.RunThird();
                componentInstallScanner.RunThird();
                installedProgramList.RunThird();
                libraryPathResolver.RunThird();
                entryStore.RunThird();
                environmentScanner.RunThird();
                registryKeyScanner.RunThird();
                installedSoftwareScanner.RunThird();
                loggerHub.RunThird();
                environmentConfig.RunThird();
                registryCatalog.RunThird();
                compilerRegistrationCheck.RunThird();
                runtimeRegistryCache.RunThird();
                buildToolRunner.RunThird();
                automationSettings.RunThird();
                registrationRecord.RunThird();
                hostEnvironment.RunThird();
                constantFlagBlock.RunThird();
                registryReport.RunThird();
                environmentReport.RunThird();
                componentScanner.RunThird();
                serviceStatusReporter.RunThird();
                systemInfoCollector.RunThird();

                if (includeEventLog)
                {
                    eventLogCollector.RunThird();
                }
            }

            LogHeader();
            LogInfo(TimestampForm.DecodeString("", 4));
            // The invariant culture keeps the number format of the elapsed seconds independent of
            // the user's regional settings.
            LogInfo(logPrefix + TimestampForm.DecodeString("", 4) + stopwatch.Elapsed.TotalSeconds.ToString(TimestampForm.DecodeString("", 4), CultureInfo.InvariantCulture));
            LogHeader();
        }
        catch (Exception ex)
        {
            // Any failure is reported as a DefaultReport plus the exception message. The checks
            // that had not yet run are simply skipped.
            int messageId = Reporter.Register(new DefaultReport());
            LogErrorFrom(messageId, TimestampForm.DecodeString("", 4));
            LogErrorFrom(messageId, TimestampForm.DecodeString("", 4) + ex.Message);
        }

        // Placed after the try/catch, so the session is closed and the cursor restored whether the
        // checks finished or an exception was caught.
        LogSession.EndRun();
        Cursor.Current = Cursors.Default;
    }

    /// <summary>
    /// Same setup as RunOperations, but it runs only the first phase of the five short-path
    /// scanners. It has no timing and no build-age check.
    /// </summary>
    private void RunQuickCheck()
    {
        ApplyWindowSize();
        try
        {
            Cursor.Current = Cursors.WaitCursor;
            hasReport = true;
            reportSaved = false;
            LogSession.Repaint();
            LogSession.StartSession();
            Reporter.Clear();
            // Unlike the full run, which only turns verbose logging off, this sets a fixed
            // combination of cache-log flags before scanning.
            CacheLog.ProcessFlags(true, true, true, false, false, false, false, false, false, false, false);
            GnuFortranScanner gnuFortranScanner = new GnuFortranScanner();
            EntryStore entryStore = new EntryStore();
            LibraryPathResolver libraryPathResolver = new LibraryPathResolver();
            InstalledSoftwareScanner installedSoftwareScanner = new InstalledSoftwareScanner();
            RuntimeRegistryCache runtimeRegistryCache = new RuntimeRegistryCache();
            gnuFortranScanner.RunFirst();
            entryStore.RunFirst();
            libraryPathResolver.RunFirst();
            this.Update();
            installedSoftwareScanner.RunFirst();
            runtimeRegistryCache.RunFirst();
            this.Update();
            LogHeader();
        }
        catch (Exception ex)
        {
            int messageId = Reporter.Register(new DefaultReport());
            LogErrorFrom(messageId, TimestampForm.DecodeString("", 18));
            LogErrorFrom(messageId, TimestampForm.DecodeString("", 18) + ex.Message);
        }

        LogSession.EndRun();
        Cursor.Current = Cursors.Default;
    }

    /// <summary>
    /// Collects one failure reason per probe, so the domain-name and process-handle problems are
    /// both reported when both occur. Nothing is logged when both probes succeed.
    /// </summary>
    private void CheckPermissions()
    {
        bool permissionsOk = true;
        string domainReason = "";
        string processReason = "";

        try
        {
            // The value is discarded; the read is done only to see whether it raises a
            // SecurityException.
            _ = Environment.UserDomainName;
        }
        catch (SecurityException ex)
        {
            permissionsOk = false;
            domainReason = logPrefix + TimestampForm.DecodeString("", 7) + ex.PermissionType.Name;
        }

        try
        {
            // CheckProcessAccess catches SecurityException from the handle read and logs it
            // itself, so that failure is reported inside CheckProcessAccess rather than through
            // processReason.
            CheckProcessAccess();
        }
        catch (SecurityException ex)
        {
            permissionsOk = false;
            processReason = logPrefix + TimestampForm.DecodeString("", 7) + ex.PermissionType.Name;
        }

        if (!permissionsOk)
        {
            LogErrorFrom(null, TimestampForm.DecodeString("", 7));
            if (!string.IsNullOrEmpty(domainReason))
            {
                LogErrorFrom(null, domainReason);
            }
            if (!string.IsNullOrEmpty(processReason))
            {
                LogErrorFrom(null, processReason);
            }
            LogDebug(TimestampForm.DecodeString("", 7));
            LogHeader();
        }
    }

    /// <summary>
    /// Reading the handle is only an access probe. The handle is not used afterwards.
    /// </summary>
    private void CheckProcessAccess()
    {
        IntPtr processHandle = IntPtr.Zero;
        try
        {
            processHandle = Process.GetCurrentProcess().Handle;
        }
        catch (SecurityException ex)
        {
            LogErrorFrom(null, TimestampForm.DecodeString("", 6));
            LogErrorFrom(null, logPrefix + TimestampForm.DecodeString("", 6) + ex.PermissionType.Name);
            LogErrorFrom(null, logPrefix + TimestampForm.DecodeString("", 6) + ex.Message);
            LogHeader();
        }
    }

    /// <summary>
    /// Logs the title, build-age result, process bitness and executable path. isOutdated is only
    /// ever set to true here, never reset, so a previous true value persists.
    /// </summary>
    private void CheckLicenseExpiry()
    {
        LogWithFlag(TimestampForm.DecodeString("", 11), true);
        LogInfo(logPrefix + TimestampForm.DecodeString("", 11) + BuildTitle());

        try
        {
            LogInfo(logPrefix + TimestampForm.DecodeString("", 11));
            try
            {
                // Uses the first ten characters of the build stamp in yyyy.MM.dd form. A shorter
                // or malformed stamp throws in Substring or ParseExact, and the inner empty catch
                // swallows it, leaving isOutdated unchanged.
                DateTime buildDate = DateTime.ParseExact(BuildInfo.Stamp.Substring(0, 10), "yyyy.MM.dd", CultureInfo.InvariantCulture);
                // A build is outdated twelve months after its stamp date. AddMonths clamps the
                // day, so a build on the 29th of February expires on the 28th of February of the
                // next year.
                DateTime expiryDate = buildDate.AddMonths(12);
                DateTime today = DateTime.Now;
                // CompareTo returning zero or more means today is on or after the expiry moment,
                // so the expiry day itself already counts as outdated.
                if (today.CompareTo(expiryDate) >= 0)
                {
                    isOutdated = true;
                }
            }
            catch
            {
            }
        }
        catch
        {
            // This fallback runs only when an exception leaves the outer try block. Parse failures
            // are absorbed by the inner catch and never reach it.
            try
            {
                CheckBuildDate();
            }
            catch
            {
            }
        }

        if (Environment.Is64BitProcess)
        {
            // string.Format inserts logPrefix into the first placeholder of the decoded text. Each
            // branch decodes its own text for 64-bit or 32-bit processes.
            LogInfo(string.Format(TimestampForm.DecodeString("", 11), logPrefix));
        }
        else
        {
            LogInfo(string.Format(TimestampForm.DecodeString("", 11), logPrefix));
        }

        try
        {
            // If the executable path cannot be read, the line is simply omitted.
            LogInfo(logPrefix + TimestampForm.DecodeString("", 11) + Application.ExecutablePath);
        }
        catch
        {
        }
    }

    /// <summary>
    /// Derives build age from the last-write time of the running module's file instead of the build
    /// stamp. It starts by clearing isOutdated, so a failure leaves the flag false.
    /// </summary>
    private void CheckBuildDate()
    {
        isOutdated = false;
        string dateFormat = TimestampForm.DecodeString("", 6);
        string buildDateText = TimestampForm.DecodeString("", 6);
        // The initial value is never logged. It is overwritten in the try block before use.
        DateTime fileDate = DateTime.Now;

        try
        {
            // MainModule or GetLastWriteTime can throw. In that case the catch substitutes fixed
            // decoded text, and the comparison below is skipped.
            fileDate = File.GetLastWriteTime(Process.GetCurrentProcess().MainModule.FileName);
            buildDateText = fileDate.ToString(dateFormat, DateTimeFormatInfo.InvariantInfo);
            DateTime expiryDate = fileDate.AddMonths(12);
            DateTime today = DateTime.Now;
            if (today.CompareTo(expiryDate) >= 0)
            {
                isOutdated = true;
            }
        }
        catch
        {
            buildDateText = TimestampForm.DecodeString("", 6);
        }

        // Logged in both the success and failure cases, with either the formatted file date or the
        // substitute text.
        LogInfo(logPrefix + TimestampForm.DecodeString("", 6) + buildDateText);
    }
}
