using System.ServiceProcess;

namespace UtilityCommon
{
    // An installed program, from an uninstall key of the registry (ProgramSize holds "_32" or "_64": the view it came from).
    public class UninstallInfo
    {
        public string DisplayName { get; set; }
        public string DisplayVersion { get; set; }
        public string InstallLocation { get; set; }
        public string ProgramSize { get; set; }
    }

    // A running process.
    public class ProcessInfo
    {
        public string ProcessName { get; set; }
        public string ProcessTitle { get; set; }
        public string ModuleName { get; set; }
        public string ModuleFileName { get; set; }
        public string ModuleFileVersionInfo { get; set; }
        public bool HasMainModule { get; set; }
        public bool HasInfo { get { return !string.IsNullOrEmpty(ProcessName) || HasMainModule; } }
    }

    // A Windows service.
    public class ServiceInfo
    {
        public ServiceController scService { get; set; }
        public string DisplayName { get; set; }
        public string ServiceName { get; set; }
        public bool IsRunning { get; set; }
    }

    // What IsApplicationInstalledOrRunning found: the program, the process or the service; all null when nothing was found.
    public class SearchResultInfo
    {
        public UninstallInfo Uninstall { get; private set; }
        public ProcessInfo Process { get; private set; }
        public ServiceInfo Service { get; private set; }

        public static SearchResultInfo CreateUninstall(UninstallInfo info) { return new SearchResultInfo { Uninstall = info }; }
        public static SearchResultInfo CreateProcess(ProcessInfo info) { return new SearchResultInfo { Process = info }; }
        public static SearchResultInfo CreateService(ServiceInfo info) { return new SearchResultInfo { Service = info }; }
    }
}
