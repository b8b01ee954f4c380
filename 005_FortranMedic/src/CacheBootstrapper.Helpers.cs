using System.IO;

public partial class CacheBootstrapper : ReportBase
{
    private static string ResolveText(int code)
    {
      string text = "";
      int key = 3;
      switch (code)
      {
        case 0:
          text = TimestampForm.DecodeString("", key);
          break;
        case 10:
        case 11:
          text = TimestampForm.DecodeString("", key);
          break;
        case 12:
          text = TimestampForm.DecodeString("", key);
          break;
        case 15:
        case 16:
        case 20:
        case 21:
          text = TimestampForm.DecodeString("", key);
          break;
        case 22:
          text = TimestampForm.DecodeString("", key);
          break;
        case 23:
          text = TimestampForm.DecodeString("", key);
          break;
        case 30:
          text = TimestampForm.DecodeString("", key);
          break;
        case 31:
          text = TimestampForm.DecodeString("", key);
          break;
        case 33:
          text = TimestampForm.DecodeString("", key);
          break;
        case 40:
          text = TimestampForm.DecodeString("", key);
          break;
        case 41:
          text = TimestampForm.DecodeString("", key);
          break;
        case 42:
          text = TimestampForm.DecodeString("", key);
          break;
        case 50:
        case 51:
        case 52:
          text = TimestampForm.DecodeString("", key);
          break;
        case 60:
          text = TimestampForm.DecodeString("", key);
          break;
        case 61:
          text = TimestampForm.DecodeString("", key);
          break;
        case 62:
          text = TimestampForm.DecodeString("", key);
          break;
        case 63:
          text = TimestampForm.DecodeString("", key);
          break;
      }
      return text;
    }

    private static int EvaluateState(string firstPath, string secondPath, string thirdPath, bool useExpectedSizes, int expectedSize, int alternateSize)
    {
      bool firstExists = CacheBootstrapper.FileExists(firstPath);
      bool thirdExists = CacheBootstrapper.FileExists(thirdPath);
      bool secondExists = CacheBootstrapper.FileExists(secondPath);
      int firstLength = CacheBootstrapper.GetFileLength(firstPath, firstExists);
      int thirdLength = CacheBootstrapper.GetFileLength(thirdPath, thirdExists);
      int secondLength = CacheBootstrapper.GetFileLength(secondPath, secondExists);
      int state = 0;
      if (firstExists || secondExists)
      {
        if (firstExists)
        {
          if (secondExists)
          {
            if (firstLength == secondLength)
              state = 50;
            else if (!thirdExists)
              state = 60;
            else if (thirdLength == firstLength)
              state = 62;
            else if (thirdLength == secondLength)
              state = 63;
            else
              state = 61;
          }
          else if (!thirdExists)
            state = 40;
          else if (thirdLength == firstLength)
            state = 42;
          else
            state = 41;
        }
        else if (useExpectedSizes)
        {
          if (!thirdExists)
            state = 20;
          else if (thirdLength == expectedSize)
            state = 22;
          else if (thirdLength == alternateSize)
            state = 23;
          else
            state = 21;
        }
        else if (!thirdExists)
          state = 30;
        else if (thirdLength == secondLength)
          state = 33;
        else
          state = 31;
      }
      else if (useExpectedSizes)
      {
        if (!thirdExists)
          state = 10;
        else if (thirdLength != expectedSize)
          state = 11;
        else
          state = 12;
      }
      else if (thirdExists)
        state = 16;
      else
        state = 15;
      return state;
    }

    private static bool FileExists(string path)
    {
      bool flag = false;
      try
      {
        if (!string.IsNullOrEmpty(path))
          flag = File.Exists(path);
      }
      catch
      {
      }
      return flag;
    }

    private static int GetFileLength(string path, bool exists)
    {
      int length = 0;
      FileInfo fileInfo = null;
      try
      {
        if (!string.IsNullOrEmpty(path) && exists)
          fileInfo = new FileInfo(path);
        if (fileInfo != null)
          length = (int) fileInfo.Length;
      }
      catch
      {
        return 0;
      }
      return length;
    }

    protected static void Report(bool success, string message)
    {
      if (success)
        ReportBase.WriteLine(message);
      else
        ReportBase.WriteWarning(message);
    }

    protected static void Notify(bool success, string message)
    {
      if (success)
        ReportBase.WriteDetail(message);
      else
        ReportBase.WriteWarning(message);
    }
}
