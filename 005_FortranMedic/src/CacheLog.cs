using System;
using System.Collections;
using Microsoft.Win32;

public static partial class CacheLog
{
    private static void CollectInstalledVersions()
    {
        const int stringKey = 16;

        e(new ArrayList(100));
        d(new ArrayList(100));
        SortedList versions = new SortedList(100);

        try
        {
            LogIfEnabled(TimestampForm.DecodeString("", stringKey));
            foreach (ServiceEntry service in ae())
            {
                if (service == null || string.IsNullOrEmpty(service.ServiceName) || string.IsNullOrEmpty(service.ExecutablePath))
                {
                    continue;
                }

                LogIfEnabled(string.Format(ah + TimestampForm.DecodeString("", stringKey), service.ServiceName, service.ExecutablePath));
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
                    LogIfEnabled(ai + TimestampForm.DecodeString("", stringKey));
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
                            LogIfEnabled(ai + TimestampForm.DecodeString("", stringKey));
                            recognized = true;
                        }
                        else if (path.StartsWith(TimestampForm.DecodeString("", stringKey)))
                        {
                            LogIfEnabled(ai + TimestampForm.DecodeString("", stringKey));
                            recognized = true;
                        }
                        else if (path.StartsWith(TimestampForm.DecodeString("", stringKey)))
                        {
                            LogIfEnabled(ai + TimestampForm.DecodeString("", stringKey));
                            recognized = true;
                        }
                        else if (!string.IsNullOrEmpty(FindMatchingRoot(name)))
                        {
                            LogIfEnabled(ai + TimestampForm.DecodeString("", stringKey));
                            recognized = true;
                        }
                    }
                }

                if (!recognized)
                {
                    continue;
                }

                LogIfEnabled(ai + TimestampForm.DecodeString("", stringKey));
                if (!name.Contains(TimestampForm.DecodeString("", stringKey))
                    && !name.Contains(TimestampForm.DecodeString("", stringKey)))
                {
                    continue;
                }

                LogIfEnabled(ai + TimestampForm.DecodeString("", stringKey));
                if (name.Contains(TimestampForm.DecodeString("", stringKey))
                    || name.Contains(TimestampForm.DecodeString("", stringKey))
                    || name.Contains(TimestampForm.DecodeString("", stringKey))
                    || name.Contains(TimestampForm.DecodeString("", stringKey))
                    || name.Contains(TimestampForm.DecodeString("", stringKey))
                    || name.Contains(TimestampForm.DecodeString("", stringKey)))
                {
                    continue;
                }

                LogIfEnabled(ai + TimestampForm.DecodeString("", stringKey));
                string template = ExpandTemplate(name, path);
                string versionKey = FormatVersion(name, path);
                if (versions.ContainsKey(versionKey))
                {
                    continue;
                }

                LogIfEnabled(ai + TimestampForm.DecodeString("", stringKey));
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
                            string label = string.Format(TimestampForm.DecodeString("", stringKey), version.ToString(4));
                            if (!MatchesAnyEntry(versions, versionKey, label))
                            {
                                LogIfEnabled(ai + TimestampForm.DecodeString("", stringKey) + label);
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
                            string label = string.Format(TimestampForm.DecodeString("", stringKey), version.ToString(4));
                            if (!MatchesAnyEntry(versions, versionKey, label))
                            {
                                LogIfEnabled(ai + TimestampForm.DecodeString("", stringKey) + label);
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
                            string label = string.Format(TimestampForm.DecodeString("", stringKey), normalized, version.ToString(4));
                            if (!MatchesAnyEntry(versions, versionKey, label))
                            {
                                LogIfEnabled(ai + TimestampForm.DecodeString("", stringKey) + label);
                                if (vv)
                                {
                                    LogIfEnabled(ai + TimestampForm.DecodeString("", stringKey));
                                    versions.Add(versionKey, label);
                                }
                                else
                                {
                                    LogIfEnabled(ai + TimestampForm.DecodeString("", stringKey));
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
                            string label = string.Format(TimestampForm.DecodeString("", stringKey), normalized, version.ToString(4));
                            if (!MatchesAnyEntry(versions, versionKey, label))
                            {
                                LogIfEnabled(ai + TimestampForm.DecodeString("", stringKey) + label);
                                if (vv)
                                {
                                    LogIfEnabled(ai + TimestampForm.DecodeString("", stringKey));
                                    versions.Add(versionKey, label);
                                }
                                else
                                {
                                    LogIfEnabled(ai + TimestampForm.DecodeString("", stringKey));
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
            if (!aa().Contains(label))
            {
                aa().Add(label);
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
                z().Add(release);
            }
        }
    }
}
