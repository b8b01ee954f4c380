namespace EosMechanic.Properties
{
	/// <summary>Texts of the install-folder scan: the package file each version folder holds, and the version separators.</summary>
	public static class Resources
	{
		public static string PackageFileName = "package.xml";
		public static string VersionDash = "-";
		public static string ReleaseSeparator = ".";
	}
}
