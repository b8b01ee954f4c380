using System.Collections.Generic;
using System.IO;

/// <summary>Writes "key=value" entries into the sections of an INI file.</summary>
public class IniFile
{
    private readonly string path;

    public IniFile(string path)
    {
        this.path = path;
    }

    public void WriteEntry(string section, string key, string value)
    {
        var lines = new List<string>(File.Exists(path) ? File.ReadAllLines(path) : new string[0]);
        string header = "[" + section + "]";
        int start = lines.FindIndex(l => string.Compare(l.Trim(), header, true) == 0);
        if (start < 0)
        {
            lines.Add(header);
            start = lines.Count - 1;
        }
        int end = start + 1;
        while (end < lines.Count && !lines[end].TrimStart().StartsWith("["))
        {
            string[] pair = lines[end].Split(new[] { '=' }, 2);
            if (pair.Length == 2 && string.Compare(pair[0].Trim(), key, true) == 0)
            {
                lines[end] = key + "=" + value;
                File.WriteAllLines(path, lines.ToArray());
                return;
            }
            end++;
        }
        lines.Insert(end, key + "=" + value);
        File.WriteAllLines(path, lines.ToArray());
    }
}
