using System;
using System.Text;
using System.ServiceModel;
using System.Security.Cryptography;
public partial class PageLoader
{
private static void WriteSummaryLines(RecordBase record)
{
int count = 0;
if (record == null)
{
return;
}
LogInfoMessage(SettingsFile.Resolve(@"", 18));
if (!string.IsNullOrEmpty(record.Author))
{
LogInfoMessage(string.Format(SettingsFile.Resolve(@"", 18), (object)SettingsFile.Resolve(@"", 18), (object)record.Author));
count++;
}
if (!string.IsNullOrEmpty(record.Category))
{
LogInfoMessage(string.Format(SettingsFile.Resolve(@"", 18), (object)SettingsFile.Resolve(@"", 18), (object)record.Category));
count++;
}
if (!string.IsNullOrEmpty(record.Publisher))
{
LogInfoMessage(string.Format(SettingsFile.Resolve(@"", 18), (object)SettingsFile.Resolve(@"", 18), (object)record.Publisher));
count++;
}
if (!string.IsNullOrEmpty(record.Tags))
{
LogInfoMessage(string.Format(SettingsFile.Resolve(@"", 18), (object)SettingsFile.Resolve(@"", 18), (object)record.Tags));
count++;
}
if (count == 0)
{
LogInfoMessage(string.Format(SettingsFile.Resolve(@"", 18), (object)SettingsFile.Resolve(@"", 18)));
}
}
private static void WriteLabeledValues(string first, string second, string third, string fourth, string fifth, string sixth)
{
LogInfoMessage(SettingsFile.Resolve(@"", 2) + first);
LogInfoMessage(SettingsFile.Resolve(@"", 2) + second);
LogInfoMessage(SettingsFile.Resolve(@"", 2) + third);
LogInfoMessage(SettingsFile.Resolve(@"", 2) + fourth);
if (!string.IsNullOrEmpty(fifth))
{
LogInfoMessage(SettingsFile.Resolve(@"", 2) + fifth);
}
if (!string.IsNullOrEmpty(sixth))
{
LogInfoMessage(SettingsFile.Resolve(@"", 2) + sixth);
}
}
private static void WriteEnvironmentReport(RecordBase record)
{
PrivilegeChecker.Initialize();
string title = SettingsFile.Resolve(@"", 12);
if (record != null && !string.IsNullOrEmpty(record.Title))
{
title = record.Title;
}
LogDefaultMessage();
LogInfoMessage(SettingsFile.Resolve(@"", 12));
LogInfoMessage(SettingsFile.Resolve(@"", 12) + title);
LogDefaultMessage();
LogInfoMessage(SettingsFile.Resolve(@"", 12));
try
{
LogInfoMessage(string.Format(SettingsFile.Resolve(@"", 12), (object)SettingsFile.Resolve(@"", 12), (object)MachineInfo.GetMachineName()));
}
catch
{
LogInfoMessage(string.Format(SettingsFile.Resolve(@"", 12), (object)SettingsFile.Resolve(@"", 12)));
}
try
{
LogInfoMessage(SettingsFile.Resolve(@"", 12) + System.Environment.UserDomainName);
}
catch
{
LogInfoMessage(SettingsFile.Resolve(@"", 12));
}
LogInfoMessage(string.Format(SettingsFile.Resolve(@"", 12), (object)SettingsFile.Resolve(@"", 12), (object)OperatingSystemInfo.GetProductName()));
LogInfoMessage(string.Format(SettingsFile.Resolve(@"", 12), (object)SettingsFile.Resolve(@"", 12), (object)AssemblyInfoReader.GetFrameworkDisplayName()));
try
{
System.TimeSpan utcOffset = System.TimeZone.CurrentTimeZone.GetUtcOffset(System.DateTime.Now);
string offsetText = utcOffset.ToString();
if (!offsetText.StartsWith(SettingsFile.Resolve(@"", 12)) && !offsetText.StartsWith(SettingsFile.Resolve(@"", 12)))
{
offsetText = SettingsFile.Resolve(@"", 12) + offsetText;
}
LogInfoMessage(SettingsFile.Resolve(@"", 12) + offsetText);
}
catch
{
}
LogInfoMessage(SettingsFile.Resolve(@"", 12) + System.Environment.UserName);
if (FeatureSettings.IsEnabled())
{
LogInfoMessage(SettingsFile.Resolve(@"", 12) + FeatureSettings.UserId());
}
LogInfoMessage(SettingsFile.Resolve(@"", 12) + PrivilegeChecker.LevelText);
try
{
if (System.Environment.Is64BitProcess)
{
LogInfoMessage(SettingsFile.Resolve(@"", 12));
}
else
{
LogInfoMessage(SettingsFile.Resolve(@"", 12));
}
}
catch
{
LogInfoMessage(SettingsFile.Resolve(@"", 12));
}
try
{
LogInfoMessage(SettingsFile.Resolve(@"", 12) + EnumExtensions.ToSortOrderText(ErrorLog));
}
catch
{
}
}
private static void WriteRuntimeDetails(RecordBase record)
{
try
{
LogDefaultMessage();
LogInfoMessage(SettingsFile.Resolve(@"", 11));
if (record == null)
{
return;
}
LogInfoMessage(SettingsFile.Resolve(@"", 11) + record.Name);
if (string.IsNullOrEmpty(record.Url))
{
LogInfoMessage(SettingsFile.Resolve(@"", 11));
}
else
{
LogInfoMessage(SettingsFile.Resolve(@"", 11) + record.Url);
}
LogInfoMessage(SettingsFile.Resolve(@"", 11) + record.Identifier);
LogInfoMessage(SettingsFile.Resolve(@"", 11) + record.Owner);
LogDefaultMessage();
LogInfoMessage(SettingsFile.Resolve(@"", 11));
string label = SettingsFile.Resolve(@"", 11);
bool isPublished = record.IsPublished;
LogInfoMessage(label + isPublished.ToString());
}
catch
{
}
}
private static void ClearFlags(ConnectionSettings settings)
{
}
private static string BuildMessage(string text, int code, string source, string detail, string extra)
{
System.Text.StringBuilder builder = new System.Text.StringBuilder();
builder.AppendFormat(SettingsFile.Resolve(@"", 13), (object)text);
if (text != null && !text.Contains(SettingsFile.Resolve(@"", 13)))
{
builder.AppendFormat(SettingsFile.Resolve(@"", 13), System.Array.Empty<object>());
}
if (code > 0)
{
builder.AppendFormat(SettingsFile.Resolve(@"", 13), (object)code);
}
builder.AppendFormat(SettingsFile.Resolve(@"", 13), (object)source);
if (!string.IsNullOrEmpty(detail))
{
builder.AppendFormat(SettingsFile.Resolve(@"", 13), (object)detail);
}
if (!string.IsNullOrEmpty(extra) && string.Compare(extra, detail, true) != 0)
{
builder.AppendFormat(SettingsFile.Resolve(@"", 13), (object)extra);
}
return builder.ToString();
}
public static void WriteSection(ArchiveReader reader, string prefix)
{
if (prefix == null)
{
prefix = @"";
}
try
{
if (reader == null)
{
return;
}
LogInfoMessage(prefix + SettingsFile.Resolve(@"", 13));
LogInfoMessage(string.Format(SettingsFile.Resolve(@"", 13), (object)(prefix + SettingsFile.Resolve(@"", 13)), (object)reader.Name()));
LogInfoMessage(string.Format(SettingsFile.Resolve(@"", 13), (object)(prefix + SettingsFile.Resolve(@"", 13)), (object)reader.Version()));
LogInfoMessage(string.Format(SettingsFile.Resolve(@"", 13), (object)(prefix + SettingsFile.Resolve(@"", 13)), (object)reader.Created()));
string sourcePath = reader.SourcePath();
string targetPath = reader.TargetPath();
if (string.Compare(sourcePath, targetPath, true) != 0)
{
LogInfoMessage(string.Format(SettingsFile.Resolve(@"", 13), (object)(prefix + SettingsFile.Resolve(@"", 13)), (object)sourcePath, (object)targetPath));
}
else
{
LogInfoMessage(string.Format(SettingsFile.Resolve(@"", 13), (object)(prefix + SettingsFile.Resolve(@"", 13)), (object)sourcePath));
}
if (!reader.IsValid())
{
LogHandledError(string.Format(SettingsFile.Resolve(@"", 13), (object)(prefix + SettingsFile.Resolve(@"", 13))));
}
}
catch
{
return;
}
}
}
