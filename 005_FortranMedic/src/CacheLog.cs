using System;
using System.Collections;
using Microsoft.Win32;

public static partial class CacheLog
{
    private static void CollectInstalledVersions()
    {
        const int stringKey = 16;

        SetReleases(new ArrayList(100));
        SetProductNames(new ArrayList(100));
        SortedList versions = new SortedList(100);

        try
        {
            LogIfEnabled(TimestampForm.DecodeString("", stringKey));
            foreach (ServiceEntry service in GetServices())
            {
                if (service == null || string.IsNullOrEmpty(service.ServiceName) || string.IsNullOrEmpty(service.ExecutablePath))
                {
                    continue;
                }

                LogIfEnabled(string.Format(ServiceTraceFormat + TimestampForm.DecodeString("", stringKey), service.ServiceName, service.ExecutablePath));
                string name = service.ServiceName.ToLowerInvariant();
                string path = service.ExecutablePath.ToLowerInvariant();
                bool recognized = false;

                if (!name.Contains(TimestampForm.DecodeString("", stringKey)))
                {
                    continue;
                }

                if (name.Contains(TimestampForm.DecodeString("", stringKey))
                    || name.Contains(TimestampForm.DecodeString("", stringKey))
                    || name.Contains(TimestampForm.DecodeString("", stringKey))
                    || name.Contains(TimestampForm.DecodeString("", stringKey))
                    || name.Contains(TimestampForm.DecodeString("", stringKey))
                    || name.Contains(TimestampForm.DecodeString("", stringKey))
                    || name.Contains(TimestampForm.DecodeString("", stringKey))
                    || name.Contains(TimestampForm.DecodeString("", stringKey)))
                {
                    LogIfEnabled(TraceIndent + TimestampForm.DecodeString("", stringKey));
                    recognized = true;
                }

                if (!recognized && !string.IsNullOrEmpty(path))
                {
                    path = path.TrimEnd();
                    if ((name.Contains(TimestampForm.DecodeString("", stringKey))
                            || name.Contains(TimestampForm.DecodeString("", stringKey)))
                        && !name.Contains(TimestampForm.DecodeString("", stringKey))
                        && !name.Contains(TimestampForm.DecodeString("", stringKey))
                        && !name.Contains(TimestampForm.DecodeString("", stringKey))
                        && !name.Contains(TimestampForm.DecodeString("", stringKey))
                        && !name.Contains(TimestampForm.DecodeString("", stringKey))
                        && !name.Contains(TimestampForm.DecodeString("", stringKey)))
                    {
                        if (path.StartsWith(TimestampForm.DecodeString("", stringKey)))
                        {
                            LogIfEnabled(TraceIndent + TimestampForm.DecodeString("", stringKey));
                            recognized = true;
                        }
                        else if (path.StartsWith(TimestampForm.DecodeString("", stringKey)))
                        {
                            LogIfEnabled(TraceIndent + TimestampForm.DecodeString("", stringKey));
                            recognized = true;
                        }
                        else if (path.StartsWith(TimestampForm.DecodeString("", stringKey)))
                        {
                            LogIfEnabled(TraceIndent + TimestampForm.DecodeString("", stringKey));
                            recognized = true;
                        }
                        else if (!string.IsNullOrEmpty(FindMatchingRoot(name)))
                        {
                            LogIfEnabled(TraceIndent + TimestampForm.DecodeString("", stringKey));
                            recognized = true;
                        }
                    }
                }

                if (!recognized)
                {
                    continue;
                }

                LogIfEnabled(TraceIndent + TimestampForm.DecodeString("", stringKey));
                if (!name.Contains(TimestampForm.DecodeString("", stringKey))
                    && !name.Contains(TimestampForm.DecodeString("", stringKey)))
                {
                    continue;
                }

                LogIfEnabled(TraceIndent + TimestampForm.DecodeString("", stringKey));
                if (name.Contains(TimestampForm.DecodeString("", stringKey))
                    || name.Contains(TimestampForm.DecodeString("", stringKey))
                    || name.Contains(TimestampForm.DecodeString("", stringKey))
                    || name.Contains(TimestampForm.DecodeString("", stringKey))
                    || name.Contains(TimestampForm.DecodeString("", stringKey))
                    || name.Contains(TimestampForm.DecodeString("", stringKey)))
                {
                    continue;
                }

                LogIfEnabled(TraceIndent + TimestampForm.DecodeString("", stringKey));
                string template = ExpandTemplate(name, path);
                string versionKey = FormatVersion(name, path);
                if (versions.ContainsKey(versionKey))
                {
                    continue;
                }

                LogIfEnabled(TraceIndent + TimestampForm.DecodeString("", stringKey));
                versions.Add(versionKey, template);
            }

            LogIfEnabled(TimestampForm.DecodeString("", stringKey));
        }
        catch
        {
        }

        try
        {
            RegistryKey firstKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).OpenSubKey(TimestampForm.DecodeString("", stringKey));
            if (firstKey != null)
            {
                string text = (string)firstKey.GetValue(TimestampForm.DecodeString("", stringKey));
                if (!string.IsNullOrEmpty(text))
                {
                    text = text.TrimStart('v');
                    if (!string.IsNullOrEmpty(text))
                    {
                        Version version = Version.Parse(text);
                        if (version != null)
                        {
                            string versionKey = string.Format(TimestampForm.DecodeString("", stringKey), version.Major, version.Minor, version.Build, version.Revision);
                            string label = string.Format(TimestampForm.DecodeString("", stringKey), version.ToString());
                            if (!MatchesAnyEntry(versions, versionKey, label))
                            {
                                LogIfEnabled(TraceIndent + TimestampForm.DecodeString("", stringKey) + label);
                                versions.Add(versionKey, label);
                            }
                        }
                    }
                }
            }
        }
        catch
        {
        }

        try
        {
            RegistryKey secondKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).OpenSubKey(TimestampForm.DecodeString("", stringKey));
            if (secondKey != null)
            {
                string text = (string)secondKey.GetValue(TimestampForm.DecodeString("", stringKey));
                if (!string.IsNullOrEmpty(text))
                {
                    text = text.TrimStart('v');
                    if (!string.IsNullOrEmpty(text))
                    {
                        Version version = Version.Parse(text);
                        if (version != null)
                        {
                            string versionKey = string.Format(TimestampForm.DecodeString("", stringKey), version.Major, version.Minor, version.Build, version.Revision);
                            string label = string.Format(TimestampForm.DecodeString("", stringKey), version.ToString());
                            if (!MatchesAnyEntry(versions, versionKey, label))
                            {
                                LogIfEnabled(TraceIndent + TimestampForm.DecodeString("", stringKey) + label);
                                versions.Add(versionKey, label);
                            }
                        }
                    }
                }
            }
        }
        catch
        {
        }

        try
        {
            RegistryKey thirdKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).OpenSubKey(TimestampForm.DecodeString("", stringKey));
            if (thirdKey != null)
            {
                string text = (string)thirdKey.GetValue(TimestampForm.DecodeString("", stringKey));
                if (!string.IsNullOrEmpty(text))
                {
                    text = text.TrimStart('v');
                    if (!string.IsNullOrEmpty(text))
                    {
                        Version version = Version.Parse(text);
                        if (version != null)
                        {
                            string versionKey = string.Format(TimestampForm.DecodeString("", stringKey), version.Major, version.Minor, version.Build, version.Revision);
                            string normalized = NormalizeEntry(text);
                            string label = string.Format(TimestampForm.DecodeString("", stringKey), normalized, version.ToString());
                            if (!MatchesAnyEntry(versions, versionKey, label))
                            {
                                LogIfEnabled(TraceIndent + TimestampForm.DecodeString("", stringKey) + label);
                                if (keepRegistryOnlyVersions)
                                {
                                    LogIfEnabled(TraceIndent + TimestampForm.DecodeString("", stringKey));
                                    versions.Add(versionKey, label);
                                }
                                else
                                {
                                    LogIfEnabled(TraceIndent + TimestampForm.DecodeString("", stringKey));
                                }
                            }
                        }
                    }
                }
            }
        }
        catch
        {
        }

        try
        {
            RegistryKey fourthKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).OpenSubKey(TimestampForm.DecodeString("", stringKey));
            if (fourthKey != null)
            {
                string text = (string)fourthKey.GetValue(TimestampForm.DecodeString("", stringKey));
                if (!string.IsNullOrEmpty(text))
                {
                    text = text.TrimStart('v');
                    if (!string.IsNullOrEmpty(text))
                    {
                        Version version = Version.Parse(text);
                        if (version != null)
                        {
                            string versionKey = string.Format(TimestampForm.DecodeString("", stringKey), version.Major, version.Minor, version.Build, version.Revision);
                            string normalized = NormalizeEntry(text);
                            string label = string.Format(TimestampForm.DecodeString("", stringKey), normalized, version.ToString());
                            if (!MatchesAnyEntry(versions, versionKey, label))
                            {
                                LogIfEnabled(TraceIndent + TimestampForm.DecodeString("", stringKey) + label);
                                if (keepRegistryOnlyVersions)
                                {
                                    LogIfEnabled(TraceIndent + TimestampForm.DecodeString("", stringKey));
                                    versions.Add(versionKey, label);
                                }
                                else
                                {
                                    LogIfEnabled(TraceIndent + TimestampForm.DecodeString("", stringKey));
                                }
                            }
                        }
                    }
                }
            }
        }
        catch
        {
        }

        foreach (DictionaryEntry entry in versions)
        {
            string label = (string)entry.Value;
            if (!GetProductNames().Contains(label))
            {
                GetProductNames().Add(label);
            }
        }

        foreach (DictionaryEntry entry in versions)
        {
            string label = (string)entry.Value;
            if (string.IsNullOrEmpty(label))
            {
                continue;
            }

            ReleaseInfo release = ReleaseInfo.Parse(label);
            if (release != null)
            {
                GetReleases().Add(release);
            }
        }
    }
}
