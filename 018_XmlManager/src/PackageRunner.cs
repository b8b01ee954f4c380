using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Threading;

public class PackageRunner : ILicenseHandler
{
  public static bool IsActive = true;
  protected static string ToolName = SettingsFile.ConvertChars(string.Empty, 17);
  private static PackageRunner.ReportHandler reportHandlers;
  private StringBuilder output;
  private StringBuilder errors;
  private List<VersionInfo> versions = new List<VersionInfo>();

  public bool IsSupportedVersion(string versionText)
  {
    if (string.IsNullOrEmpty(versionText))
      return false;
    Version version = (Version) null;
    if (!Version.TryParse(versionText, out version))
      return false;
    return this.IsCompatible(version);
  }

  public bool IsCompatible(Version version)
  {
    if (this.versions == null || this.versions.Count <= 0 || version == (Version) null)
      return false;
    foreach (VersionInfo current in this.versions)
    {
      if (current == null || !current.IsValid())
        continue;
      if (current.Version.CompareTo(version) >= 0)
        return true;
    }
    return false;
  }

  private string[] RunProcess(string fileName, string arguments, string verb)
  {
    string[] lines = new string[0];
    try
    {
      try
      {
        if (PackageRunner.IsActive)
          this.ReportInfo(string.Format(SettingsFile.ConvertChars("pl{p2~6f,o7ei8te/Bqp{wu|>rw|DDe`d8|{d2*}s`E9cj854072299{:c0:{e=}37", 18), (object) PackageRunner.ToolName, (object) fileName, (object) arguments));
        this.output = new StringBuilder();
        this.errors = new StringBuilder();
        Process process = new Process();
        process.StartInfo.UseShellExecute = false;
        process.StartInfo.RedirectStandardError = true;
        process.StartInfo.RedirectStandardOutput = true;
        process.StartInfo.FileName = fileName;
        if (!string.IsNullOrEmpty(arguments))
          process.StartInfo.Arguments = arguments;
        if (!string.IsNullOrEmpty(verb))
          process.StartInfo.Verb = verb;
        process.StartInfo.WindowStyle = ProcessWindowStyle.Minimized;
        process.StartInfo.CreateNoWindow = true;
        process.OutputDataReceived += new DataReceivedEventHandler(this.OnOutputData);
        process.ErrorDataReceived += new DataReceivedEventHandler(this.OnErrorData);
        process.Start();
        process.BeginOutputReadLine();
        process.BeginErrorReadLine();
        Thread.Sleep(10);
        int attempts = 0;
        while (attempts < 10 && !process.HasExited)
        {
          Thread.Sleep(100);
          ++attempts;
        }
        process.CancelOutputRead();
        process.CancelErrorRead();
        if (!process.HasExited)
        {
          try
          {
            process.Kill();
          }
          catch
          {
          }
        }
      }
      catch (Exception)
      {
      }
      string text = this.output.ToString();
      lines = this.SplitOutput(text);
    }
    catch
    {
    }
    return lines;
  }

  private void OnOutputData(object sender, DataReceivedEventArgs e)
  {
    try
    {
      if (e == null || string.IsNullOrEmpty(e.Data))
        return;
      this.output.AppendLine(e.Data + SettingsFile.ConvertChars("", 4));
    }
    catch
    {
    }
  }

  private void OnErrorData(object sender, DataReceivedEventArgs e)
  {
    try
    {
      if (e == null || string.IsNullOrEmpty(e.Data))
        return;
      this.errors.AppendLine(e.Data + SettingsFile.ConvertChars("", 4));
    }
    catch
    {
    }
  }

  private string[] SplitOutput(string text)
  {
    string[] lines = StringArrays.SplitLines(text);
    if (StringArrays.IsNullOrEmpty(lines))
      return lines;
    for (int index = 0; index < lines.Length; ++index)
    {
      lines[index] = lines[index].Trim();
      lines[index] = lines[index].Replace(SettingsFile.ConvertChars("}-)D3 *>7j3", 11), SettingsFile.ConvertChars("}-)D3  7j3", 11));
    }
    lines = StringArrays.RemoveEmpty(lines);
    return lines;
  }

  public void Open()
  {
    if (PackageRunner.IsActive)
      this.ReportInfo(SettingsFile.ConvertChars("", 4));
    string[] lines = this.RunProcess(SettingsFile.ConvertChars("lm*{>cn:lb;{l*x{nwlfy{bjnlf=ji2t`7}jk0f~0noof2g5cd7", 4), SettingsFile.ConvertChars("lm*{>cn:lb;{l*x{nwlfy{bjnlf=ji2t`7}jk0f~0noof2g5cd7-", 4), "");
    if (StringArrays.IsNullOrEmpty(lines))
      return;
    for (int index = 0; index < lines.Length; ++index)
    {
      string line = lines[index];
      if (string.IsNullOrEmpty(line))
        continue;
      VersionInfo info = VersionInfo.Parse(line);
      if (info != null && info.IsValid())
        this.versions.Add(info);
    }
  }

  public void Close()
  {
  }

  public void Flush()
  {
  }

  public static void AddReportHandler(PackageRunner.ReportHandler handler)
  {
    PackageRunner.ReportHandler current = PackageRunner.reportHandlers;
    PackageRunner.ReportHandler previous;
    do
    {
      previous = current;
      PackageRunner.ReportHandler combined = (PackageRunner.ReportHandler) Delegate.Combine((Delegate) previous, (Delegate) handler);
      current = Interlocked.CompareExchange<PackageRunner.ReportHandler>(ref PackageRunner.reportHandlers, combined, previous);
    }
    while (current != previous);
  }

  public static void RemoveReportHandler(PackageRunner.ReportHandler handler)
  {
    PackageRunner.ReportHandler current = PackageRunner.reportHandlers;
    PackageRunner.ReportHandler previous;
    do
    {
      previous = current;
      PackageRunner.ReportHandler reduced = (PackageRunner.ReportHandler) Delegate.Remove((Delegate) previous, (Delegate) handler);
      current = Interlocked.CompareExchange<PackageRunner.ReportHandler>(ref PackageRunner.reportHandlers, reduced, previous);
    }
    while (current != previous);
  }

  protected void RaiseMessage(ExportItem item)
  {
    try
    {
      PackageRunner.ReportHandler handler = PackageRunner.reportHandlers;
      if (handler == null || item == null)
        return;
      handler(this, item);
    }
    catch
    {
    }
  }

  private void Send(ExportItem item) => this.RaiseMessage(item);

  private void ReportInfo(string text) => this.Send(new ExportItem(GroupKind.Item0, text));

  protected void ReportFrom(object source, string text) => this.Send(new ExportItem(source, GroupKind.Item7, text));

  public delegate void ReportHandler(object sender, ExportItem item);
}
