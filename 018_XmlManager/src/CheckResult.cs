/// <summary>
/// Three possible outcomes; the default value, 0, is Unknown rather than Passed or Failed.
/// </summary>
public enum CheckResult {Unknown, Passed, Failed}
