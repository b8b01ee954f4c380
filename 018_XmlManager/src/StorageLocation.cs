/// <summary>
/// UserReg and PublicReg alias HKCU (1) and HKLM (2), and UserFile continues from PublicReg, so
/// UserFile is 3 and PublicFile is 4.
/// </summary>
public enum StorageLocation {Unknown=0, HKCU, HKLM, UserReg=HKCU, PublicReg=HKLM, UserFile, PublicFile}
