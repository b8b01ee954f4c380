namespace SetupTool
{
    /// <summary>IPv4 address classes (Z is the printed form of "not set").</summary>
    public enum eNetworkClass { None = 0, A = 1, B = 2, C = 3, D = 4, Z = 5 }

    /// <summary>License Manager versions the wizard installs.</summary>
    public enum eLMVersion { None = 0, LM125, LM127, LM128, LM130, LM142 }

    /// <summary>How the address to bind to is chosen.</summary>
    public enum eSpecifiedType { None = 0, Default, SpecifiedIP, Wired, Wireless, VPN }

    /// <summary>Texts of the start-up error boxes.</summary>
    public static class Constants
    {
        public static readonly string RuntimeErrorMessageCaption = "Setup Tool - Runtime Error";
        public static readonly string FileAccessErrorMessage = "Setup Tool {0} cannot access one of its files. Please check the installation.";
        public static readonly string FileAccessErrorMessageCaption = "Setup Tool - File Access Error";
        public static readonly string ManagedProgramErrorMessage = " Setup Tool stopped because of an error. ";
        public static readonly string ManagedProgramErrorMessageCaption = "Setup Tool - Program Error";
        public static readonly string ParchmentFileErrorMessage = " Please check the setup files and try again.";
        public static readonly string TerminateMessage = "Abort closes Setup Tool.";
        public static readonly string AskActionMessage = "Retry or Ignore carries on.";
        public static readonly string FatalManagedProgramErrorMessageCaption = "Setup Tool - Fatal Error";
    }
}

/// <summary>Kind of a status message: information, warning or error.</summary>
public enum MessageKind { Information = 0, Warning = 6, Error = 7 }

/// <summary>Listen scope of the License Manager.</summary>
public enum BindMode { None = 0, Localhost, Expanded, All }

public enum Toggle { Off }

public enum OrdinalStage { First }
