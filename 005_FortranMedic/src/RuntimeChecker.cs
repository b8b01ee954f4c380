/*
 * Delegates refreshing the detected runtimes and checking for a minimum installed version to
 * RuntimeDetector.
 */
using System;

public class RuntimeChecker
{
	[NonSerialized]
	internal string cachedText;

	public RuntimeChecker()
	{
	}

	public void Refresh()
	{
		RuntimeDetector.Refresh(true);
	}

	public static bool IsVersionInstalled(Version version)
	{
		return RuntimeDetector.ContainsVersion(version);
	}
}
