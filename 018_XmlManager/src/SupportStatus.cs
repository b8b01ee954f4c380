/// <summary>
/// Supported is 0, so an unset value reads as Supported.
/// </summary>
public enum SupportStatus {Supported=0, VersionNotSupported, FamilyNotSupported}
