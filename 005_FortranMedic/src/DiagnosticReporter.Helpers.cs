using System.IO;

public partial class DiagnosticReporter : ReportBase, IPipeline
{
    static DiagnosticReporter()
    {
        PrimaryLabel = TimestampForm.DecodeString("", 2);
        FallbackLabel = TimestampForm.DecodeString("", 2);
    }

    protected static void LogSummary(bool condition, string message)
    {
        if (condition)
        {
            ReportBase.WriteLine(message);
            return;
        }
        ReportBase.WriteWarning(message);
    }

    protected static void LogDetail(bool condition, string message)
    {
        if (condition)
        {
            ReportBase.WriteDetail(message);
            return;
        }
        ReportBase.WriteWarning(message);
    }

    private static string LookupToken(int code)
    {
        string result = "";
        switch (code)
        {
            case 0:
                return TimestampForm.DecodeString("", 12);
            case 10:
            case 11:
                return TimestampForm.DecodeString("", 12);
            case 12:
                return TimestampForm.DecodeString("", 12);
            case 13:
            case 14:
                return "";
            case 15:
            case 16:
                return TimestampForm.DecodeString("", 12);
            case 17:
            case 18:
            case 19:
                return "";
            case 20:
            case 21:
                return TimestampForm.DecodeString("", 12);
            case 22:
                return TimestampForm.DecodeString("", 12);
            case 23:
                return TimestampForm.DecodeString("", 12);
            case 30:
                return TimestampForm.DecodeString("", 12);
            case 31:
                return TimestampForm.DecodeString("", 12);
            case 32:
                return "";
            case 33:
                return TimestampForm.DecodeString("", 12);
            case 40:
                return TimestampForm.DecodeString("", 12);
            case 41:
                return TimestampForm.DecodeString("", 12);
            case 42:
                return TimestampForm.DecodeString("", 12);
            case 50:
            case 51:
            case 52:
                return TimestampForm.DecodeString("", 12);
            case 60:
                return TimestampForm.DecodeString("", 12);
            case 61:
                return TimestampForm.DecodeString("", 12);
            case 62:
                return TimestampForm.DecodeString("", 12);
            case 63:
                return TimestampForm.DecodeString("", 12);
            default:
                return result;
        }
    }

    private static bool IsExistingFile(string path)
    {
        bool result = default(bool);
        try
        {
            if (string.IsNullOrEmpty(path))
            {
                return false;
            }
            result = File.Exists(path);
        }
        catch
        {
            return false;
        }
        return result;
    }

    private static int GetFileLength(string path, bool exists)
    {
        try
        {
            if (string.IsNullOrEmpty(path) || !exists)
            {
                return 0;
            }
            FileInfo fileInfo = new FileInfo(path);
            if (fileInfo != null)
            {
                return (int)fileInfo.Length;
            }
        }
        catch
        {
        }
        return 0;
    }

    private static int ComputeMatchScore(string sourcePath, string referencePath, string targetPath, bool flag, int value1, int value2)
    {
        bool sourceExists = DiagnosticReporter.IsExistingFile(sourcePath);
        bool targetExists = DiagnosticReporter.IsExistingFile(targetPath);
        bool referenceExists = DiagnosticReporter.IsExistingFile(referencePath);
        int sourceLength = DiagnosticReporter.GetFileLength(sourcePath, sourceExists);
        int targetLength = DiagnosticReporter.GetFileLength(targetPath, targetExists);
        int referenceLength = DiagnosticReporter.GetFileLength(referencePath, referenceExists);
        if (!sourceExists && !referenceExists)
        {
            if (targetExists)
            {
                return 16;
            }
            return 15;
        }
        if (!sourceExists)
        {
            if (!targetExists)
            {
                return 30;
            }
            if (targetLength != referenceLength)
            {
                return 31;
            }
            return 33;
        }
        if (!referenceExists)
        {
            if (!targetExists)
            {
                return 40;
            }
            if (targetLength != sourceLength)
            {
                return 41;
            }
            return 42;
        }
        if (sourceLength == referenceLength)
        {
            return 50;
        }
        if (!targetExists)
        {
            return 60;
        }
        if (targetLength == sourceLength)
        {
            return 62;
        }
        if (targetLength != referenceLength)
        {
            return 61;
        }
        return 63;
    }
}
