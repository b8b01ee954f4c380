namespace CLS_Utility
{
    public class SystemSettings
    {
        public string psExec { get; set; } = string.Empty;
        public string netPath { get; set; } = string.Empty;
        public string driveMap { get; set; } = string.Empty;
    }
}
