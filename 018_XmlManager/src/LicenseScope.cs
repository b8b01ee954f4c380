/// <summary>
/// In both enums, the zero default means no choice: Unknown for LicenseScope and None for
/// ContentScope.
/// </summary>
public enum LicenseScope {Unknown, User, Machine, All}
public enum ContentScope {None, NodeOnly, Document}
