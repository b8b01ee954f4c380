/// <summary>
/// Any is 0 and is the default; x86 is 1 and x64 is 2.
/// </summary>
public enum TargetPlatform {Any, x86, x64}
