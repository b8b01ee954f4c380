/*
 * Reports the target framework display names and full assembly names of the executing, entry and
 * calling assemblies, for diagnostic text. Each framework lookup reads the
 * TargetFrameworkAttribute, caches a non-empty result in a static field and falls back to a
 * TimestampForm.DecodeString value when the attribute can't be read. Every failure inside a lookup
 * is swallowed, so these methods return a string instead of throwing.
 */
using System;
using System.Reflection;
using System.Runtime.Versioning;

public static class FrameworkInfo
{
    /// <summary>
    /// Cached result of ResolveFrameworkName; an empty value makes the next call look it up again.
    /// </summary>
    static string _frameworkName;

    static string _entryFrameworkName;

    static string _callerFrameworkName;

    public static string FrameworkName()
    {
        return ResolveFrameworkName();
    }

    public static string ResolveFrameworkName()
    {
        if (!string.IsNullOrEmpty(_frameworkName))
        {
            return _frameworkName;
        }

        try
        {
            // Throws when the attribute is absent; the catch leaves the field empty so the entry
            // assembly is tried next.
            _frameworkName = Assembly.GetExecutingAssembly().GetCustomAttribute<TargetFrameworkAttribute>().FrameworkDisplayName;
        }
        catch
        {
        }

        try
        {
            if (string.IsNullOrEmpty(_frameworkName))
            {
                // GetEntryAssembly can return null, for example under some hosts, which also lands
                // in the catch.
                _frameworkName = Assembly.GetEntryAssembly().GetCustomAttribute<TargetFrameworkAttribute>().FrameworkDisplayName;
            }
        }
        catch
        {
        }

        if (string.IsNullOrEmpty(_frameworkName))
        {
            _frameworkName = TimestampForm.DecodeString("", 1);
        }

        return _frameworkName;
    }

    /// <summary>
    /// Reduces a display name to the version token that holds the first dot found after position 0.
    /// </summary>
    public static string ParseFrameworkVersion()
    {
        var version = FrameworkName();

        if (string.IsNullOrEmpty(version))
        {
            return version;
        }

        try
        {
            // Starting at 1 skips a leading dot, so for ".NET Framework 4.7.2" this finds the dot
            // at 16, the space before it is at 14, and "4.7.2" is returned.
            var index = version.IndexOf(".", 1);
            if (index > 0)
            {
                index = version.LastIndexOf(" ", index);
                if (index > 0)
                {
                    version = version.Substring(index + 1);
                }
            }
        }
        catch
        {
        }

        return version;
    }

    public static string GetExecutingAssemblyName()
    {
        var name = "";

        try
        {
            name = Assembly.GetExecutingAssembly().FullName;
        }
        catch
        {
        }

        return name;
    }

    /// <summary>
    /// Same lookup as ResolveFrameworkName, but reads only the entry assembly and has its own cache
    /// and fallback.
    /// </summary>
    public static string GetEntryFrameworkName()
    {
        if (!string.IsNullOrEmpty(_entryFrameworkName))
        {
            return _entryFrameworkName;
        }

        try
        {
            _entryFrameworkName = Assembly.GetEntryAssembly().GetCustomAttribute<TargetFrameworkAttribute>().FrameworkDisplayName;
        }
        catch
        {
        }

        if (string.IsNullOrEmpty(_entryFrameworkName))
        {
            _entryFrameworkName = TimestampForm.DecodeString("", 18);
        }

        return _entryFrameworkName;
    }

    public static string GetEntryAssemblyName()
    {
        var name = "";

        try
        {
            name = Assembly.GetEntryAssembly().FullName;
        }
        catch
        {
        }

        return name;
    }

    public static string GetCallerFrameworkName()
    {
        if (!string.IsNullOrEmpty(_callerFrameworkName))
        {
            return _callerFrameworkName;
        }

        try
        {
            _callerFrameworkName = Assembly.GetCallingAssembly().GetCustomAttribute<TargetFrameworkAttribute>().FrameworkDisplayName;
        }
        catch
        {
        }

        if (string.IsNullOrEmpty(_callerFrameworkName))
        {
            _callerFrameworkName = TimestampForm.DecodeString("", 5);
        }

        return _callerFrameworkName;
    }

    public static string GetCallerAssemblyName()
    {
        var name = "";
        try
        {
            // GetCallingAssembly gives the assembly of the method that called this one.
            name = Assembly.GetCallingAssembly().FullName;
        }
        catch
        {
        }

        return name;
    }
}
