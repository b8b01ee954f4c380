/*
 * Reports the target framework display name and the full names of the executing, entry and calling
 * assemblies through reflection. Framework names come from each assembly's
 * TargetFrameworkAttribute and are cached in static fields once a non-empty value is found. When a
 * lookup fails, a value from SettingsFile.ConvertChars is used instead. Every exception is
 * swallowed, so each method returns a string instead of throwing.
 */
using System;
using System.Management;
using System.Reflection;
using System.Runtime.Versioning;

public static class AssemblyInfoReader
{
	static public string GetFrameworkName()
	{
		return AssemblyInfoReader.GetFrameworkDisplayName();
	}

	static public string GetFrameworkDisplayName()
	{
		// Only a call that finds the cache empty does the lookup; later calls return the stored
		// value.
		if (string.IsNullOrEmpty(AssemblyInfoReader.frameworkDisplayName))
		{
			try
			{
				// A missing attribute makes GetCustomAttribute return null, so reading
				// FrameworkDisplayName throws and the catch leaves the field empty for the
				// entry-assembly attempt.
				AssemblyInfoReader.frameworkDisplayName = Assembly.GetExecutingAssembly().GetCustomAttribute<TargetFrameworkAttribute>().FrameworkDisplayName;
			}
			catch
			{
			}
			try
			{
				if (string.IsNullOrEmpty(AssemblyInfoReader.frameworkDisplayName))
				{
					AssemblyInfoReader.frameworkDisplayName = Assembly.GetEntryAssembly().GetCustomAttribute<TargetFrameworkAttribute>().FrameworkDisplayName;
				}
			}
			catch
			{
			}
			if (string.IsNullOrEmpty(AssemblyInfoReader.frameworkDisplayName))
			{
				AssemblyInfoReader.frameworkDisplayName = SettingsFile.ConvertChars("", 16);
			}
		}
		return AssemblyInfoReader.frameworkDisplayName;
	}

	static public string GetFrameworkVersion()
	{
		string text = AssemblyInfoReader.GetFrameworkName();
		if (!string.IsNullOrEmpty(text))
		{
			try
			{
				// The search starts at index 1, so a separator at the very start is ignored.
				// LastIndexOf, searching backward from num, finds that same match. With a
				// separator at index 4 the result is the text from index 5 on, and with no
				// separator the whole name is returned.
				int num = text.IndexOf(SettingsFile.ConvertChars("", 18), 1);
				if (num > 0)
				{
					num = text.LastIndexOf(SettingsFile.ConvertChars("", 18), num);
					if (num > 0)
					{
						text = text.Substring(num + 1);
					}
				}
			}
			catch
			{
			}
		}
		return text;
	}

	static public string GetExecutingAssemblyName()
	{
		string text = SettingsFile.ConvertChars("", 0);
		try
		{
			text = Assembly.GetExecutingAssembly().FullName;
		}
		catch
		{
		}
		return text;
	}

	static public string GetEntryFrameworkName()
	{
		if (string.IsNullOrEmpty(AssemblyInfoReader.entryFrameworkName))
		{
			try
			{
				AssemblyInfoReader.entryFrameworkName = Assembly.GetEntryAssembly().GetCustomAttribute<TargetFrameworkAttribute>().FrameworkDisplayName;
			}
			catch
			{
			}
			if (string.IsNullOrEmpty(AssemblyInfoReader.entryFrameworkName))
			{
				AssemblyInfoReader.entryFrameworkName = SettingsFile.ConvertChars("", 19);
			}
		}
		return AssemblyInfoReader.entryFrameworkName;
	}

	static public string GetEntryAssemblyName()
	{
		string text = SettingsFile.ConvertChars("", 6);
		try
		{
			text = Assembly.GetEntryAssembly().FullName;
		}
		catch
		{
		}
		return text;
	}

	static public string GetCallingFrameworkName()
	{
		if (string.IsNullOrEmpty(AssemblyInfoReader.callingFrameworkName))
		{
			try
			{
				// GetCallingAssembly gives the assembly that called this method, and the first
				// caller's result is cached for all later callers.
				AssemblyInfoReader.callingFrameworkName = Assembly.GetCallingAssembly().GetCustomAttribute<TargetFrameworkAttribute>().FrameworkDisplayName;
			}
			catch
			{
			}
			if (string.IsNullOrEmpty(AssemblyInfoReader.callingFrameworkName))
			{
				AssemblyInfoReader.callingFrameworkName = SettingsFile.ConvertChars("", 9);
			}
		}
		return AssemblyInfoReader.callingFrameworkName;
	}

	static public string GetCallingAssemblyName()
	{
		// This value is returned unchanged if reading FullName throws.
		string text2 = SettingsFile.ConvertChars("", 9);
		try
		{
			text2 = Assembly.GetCallingAssembly().FullName;
		}
		catch
		{
		}
		return text2;
	}

	static private string frameworkDisplayName;

	static private string entryFrameworkName;

	static private string callingFrameworkName;
}
