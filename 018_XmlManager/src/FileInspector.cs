using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Security.AccessControl;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Text;

// ReSharper disable once CheckNamespace
public static class FileInspector
{
  private static readonly FileSystemRights ReadWriteRights = FileSystemRights.ReadData | FileSystemRights.WriteData | FileSystemRights.AppendData | FileSystemRights.ReadExtendedAttributes | FileSystemRights.WriteExtendedAttributes | FileSystemRights.ReadAttributes | FileSystemRights.WriteAttributes | FileSystemRights.ReadPermissions;
  
  private static readonly FileSystemRights FullControlRights = FileSystemRights.FullControl;
  
  /// <summary>
  /// Предоставить права на файл для всех пользователей.
  /// </summary>
  /// <param name="fileName">Путь к файлу.</param>
  /// <returns>True, если права успешно установлены. Иначе - False.</returns>
  public static bool GrantEveryoneAccess(string fileName)
  {
    string buffer = null;
    return TryGrantEveryoneAccess(fileName, out buffer);
  }
  
  /// <summary>
  /// Предоставить права на файл для всех пользователей.
  /// Если файла нет, он создаётся.
  /// </summary>
  /// <param name="fileName">Путь к файлу.</param>
  /// <param name="error">Ошибка прав на файл.</param>
  /// <returns>True, если права успешно установлены. Иначе - False.</returns>
  public static bool TryGrantEveryoneAccess(string fileName, out string error)
  {
    var result = false;
    error = null;
    try
    {
      if (!File.Exists(fileName))
        TouchFile(fileName);

      var rule = new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), FileSystemRights.FullControl, AccessControlType.Allow);
      
      var sections = AccessControlSections.Access;
      var fs_security = File.GetAccessControl(fileName, sections);
      var access_rules_begin_count = fs_security.GetAccessRules(true, true, typeof(NTAccount)).Count;
      
      fs_security.AddAccessRule(rule);
      File.SetAccessControl(fileName, fs_security);
      fs_security = null;
      
      fs_security = File.GetAccessControl(fileName, sections);
      var access_rules_end_count = fs_security.GetAccessRules(true, true, typeof(NTAccount)).Count;

      result = true;
    }
    catch (System.Security.Principal.IdentityNotMappedException exception)
    {
      if (exception != null)
        error = exception.Message;
    }
    catch (Exception exception)
    {
      if (exception != null)
        error = exception.Message;
    }
    
    return result;
  }
  
  private static void TouchFile(string file)
  {
    FileStream fileStream = null;
    StreamWriter writer = null;
    try
    {
      fileStream = new FileStream(file, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
      writer = new StreamWriter(fileStream);
      writer.WriteLine("1");
    }
    finally
    {
      try
      {
        if (writer != null)
        {
          writer.Flush();
          writer.Close();
        }
      }
      catch
      {
      }
      
      try
      {
        while (fileStream != null)
        {
          fileStream.Close();
          break;
        }
      }
      catch
      {
      }
    }
  }
  
  /// <summary>
  /// Проверить, что у файла есть полный доступ для всех пользователей.
  /// </summary>
  /// <param name="fileName">Путь к файлу.</param>
  /// <returns>True - если доступ есть, False - если доступа нет. Null - если была ошибка.</returns>
  public static bool? CheckFullControlAccess(string fileName)
  {
    return CheckAccessToFile(fileName, FullControlRights);
  }
  
  /// <summary>
  /// Проверить, что у файла есть доступ на чтение и запись для всех пользователей.
  /// </summary>
  /// <param name="fileName">Путь к файлу.</param>
  /// <returns>True - если доступ есть, False - если доступа нет. Null - если была ошибка.</returns>
  public static bool? CheckReadWriteAccess(string fileName)
  {
    return CheckAccessToFile(fileName, ReadWriteRights);
  }
  
  /// <summary>
  /// Проверить, что у файла есть определенный доступ для всех пользователей.
  /// </summary>
  /// <param name="fileName">Путь к файлу.</param>
  /// <param name="accessRight">Проверяемый доступ к файлу.</param>
  /// <returns>True - если доступ есть, False - если доступа нет. Null - если была ошибка.</returns>
  private static bool? CheckAccessToFile(string fileName, FileSystemRights accessRight)
  {
    AuthorizationRuleCollection aceRulesBefore = null;
    var begCountBefore = 0;
    AuthorizationRuleCollection aceRules = null;
    var begCount = 0;
    
    bool? result = null;
    try
    {
      if (string.IsNullOrEmpty(fileName))
        return result;
      
      if (!File.Exists(fileName))
        return result;
      
      var aclses = File.GetAccessControl(fileName, AccessControlSections.Access);
      aceRulesBefore = aclses.GetAccessRules(true, true, typeof(NTAccount));
      begCountBefore = aceRulesBefore.Count;
      
      var rule = new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), accessRight, AccessControlType.Allow);
      aclses.AddAccessRule(rule);
      
      aceRules = aclses.GetAccessRules(true, true, typeof(NTAccount));
      begCount = aceRules.Count;

      //Правило добавилось отдельной записью - такого доступа не было.
      if (begCount > begCountBefore)
        result = false;
      else if (begCount == begCountBefore)
      {
        var countBefore = GetCountAccessRuleCollection(aceRulesBefore, accessRight);
        var countAfter = GetCountAccessRuleCollection(aceRules, accessRight);
        
        result = countBefore == countAfter;
      }
    }
    catch {}
    
    return result;
  }
  
  private static int GetCountAccessRuleCollection(System.Security.AccessControl.AuthorizationRuleCollection collection, System.Security.AccessControl.FileSystemRights accessRight)
  {
    var result = 0;
    
    FileSystemAccessRule ace = null;
    try
    {
      if (collection != null)
        foreach (var item in collection)
        {
          ace = item as FileSystemAccessRule;
          if (ace != null && ace.AccessControlType == AccessControlType.Allow && ace.FileSystemRights == accessRight)
            result++;
        }
    }
    catch
    {
    }
    
    return result;
  }
  
  /// <summary>
  /// Получить мажорную и минорную версии файла.
  /// </summary>
  /// <param name="fileName">Путь к файлу.</param>
  /// <returns>Мажорная и минорная версия файла. Если файла не существует, то 0.0.</returns>
  public static System.Version GetFileMajorMinorVersion(string fileName)
  {
    var result = new System.Version(0, 0);
    try
    {
      if (!System.IO.File.Exists(fileName))
        return new System.Version(0, 0);
      
      var obj = System.Diagnostics.FileVersionInfo.GetVersionInfo(fileName);
      if (obj != null)
        result = new System.Version(obj.FileMajorPart, obj.FileMinorPart);
    }
    catch
    {
      result = new System.Version(0, 0);
    }
    
    return result;
  }
  
  /// <summary>
  /// Получить мажорную, минорную и сборку версии файла.
  /// </summary>
  /// <param name="fileName">Путь к файлу.</param>
  /// <returns>Мажорная, минорная и сборку версию файла. Если файла не существует, то 0.0.0.</returns>
  public static System.Version GetFileBuildVersion(string fileName)
  {
    return GetFileVersionWithBuild(fileName);
  }
  
  /// <summary>
  /// Получить мажорную, минорную и сборку версии файла.
  /// </summary>
  /// <param name="fileName">Путь к файлу.</param>
  /// <returns>Мажорная, минорная и сборку версию файла. Если файла не существует, то 0.0.0.</returns>
  public static System.Version GetFileVersionWithBuild(string fileName)
  {
    var result = new System.Version(0, 0, 0);
    try
    {
      if (!System.IO.File.Exists(fileName))
        return new System.Version(0, 0, 0);
      
      var obj = System.Diagnostics.FileVersionInfo.GetVersionInfo(fileName);
      if (obj != null)
        result = new System.Version(obj.FileMajorPart, obj.FileMinorPart, obj.FileBuildPart);
    }
    catch
    {
      result = new System.Version(0, 0, 0);
    }
    
    return result;
  }
  
  /// <summary>
  /// Получить мажорную, минорную, сборку и ревизию версии файла.
  /// </summary>
  /// <param name="fileName">Путь к файлу.</param>
  /// <returns>Мажорная, минорная, сборку и ревизию версию файла. Если файла не существует, то 0.0.0.</returns>
  public static System.Version GetFileVersionWithPrivate(string fileName)
  {
    var result = new System.Version(0, 0, 0);
    try
    {
      if (!System.IO.File.Exists(fileName))
        return new System.Version(0, 0, 0);
      
      var obj = System.Diagnostics.FileVersionInfo.GetVersionInfo(fileName);
      if (obj != null)
        result = new System.Version(obj.FileMajorPart, obj.FileMinorPart, obj.FileBuildPart, obj.FilePrivatePart);
    }
    catch
    {
      result = new System.Version(0, 0, 0);
    }
    
    return result;
  }
  
  public static int CompareFileVersions(string fileName, string toFileName)
  {
    var actual = GetFileVersionWithPrivate(fileName);
    var compare = GetFileVersionWithPrivate(toFileName);
    
    return actual.CompareTo(compare);
  }

  /// <summary>
  /// Получить версию продукта файла.
  /// </summary>
  /// <param name="fileName">Путь к файлу.</param>
  /// <returns>Версию продукта. Пустую строку, если не удаётся получить версию</returns>
  public static string GetProductVersion(string fileName)
  {
    var result = string.Empty;
    try
    {
      if (!System.IO.File.Exists(fileName))
        return "";
      
      var obj = FileVersionInfo.GetVersionInfo(fileName);
      if (obj != null)
        result = obj.ProductVersion;
    }
    catch
    {
      result = "";
    }
    
    return result;
  }

  public static string GetFileVersionString(string fileName)
  {
    var result = string.Empty;
    try
    {
      if (!System.IO.File.Exists(fileName))
        return "";
      
      var obj = FileVersionInfo.GetVersionInfo(fileName);
      if (obj != null)
        result = obj.FileVersion;
    }
    catch
    {
      result = "";
    }
    
    return result;
  }
  
  public static string GetFormattedFileVersion(string fileName)
  {
    var result = string.Empty;
    var version = string.Empty;
    try
    {
      if (!System.IO.File.Exists(fileName))
        return "";
      
      var obj = FileVersionInfo.GetVersionInfo(fileName);
      if (obj != null)
      {
        var major = obj.FileMajorPart;
        var minor = obj.FileMinorPart;
        var build = obj.FileBuildPart;
        var priv = obj.FilePrivatePart;
        
        version = string.Format(@"{0}.{1}.{2}.{3}", major, minor, build, priv);
        if (string.Compare(version, @"0.0.0.0", true) != 0)
          result = version;
        else
          result = "";
      }
    }
    catch
    {
      result = "";
    }
    
    return result;
  }
  
  public static string GetFileDescription(string fileName)
  {
    if (string.IsNullOrEmpty(fileName) || !System.IO.File.Exists(fileName))
      return "";
    
    try
    {
      //Проверка, что файл имеет информацию и свойство.
      if (new System.IO.FileInfo(fileName) != null)
      {
        var obj = FileVersionInfo.GetVersionInfo(fileName);
        
        //Проветка информации о файле.
        if (obj != null)
          return obj.FileDescription;
      }
    }
    catch
    {
      return "";
    }
    
    return "";
  }
  
  public static bool HasSpecialBuildFlag(string fileName)
  {
    if (string.IsNullOrEmpty(fileName) || !System.IO.File.Exists(fileName))
      return false;
    
    try
    {
      //Проверка, что файл имеет информацию и свойство.
      if (new System.IO.FileInfo(fileName) != null)
      {
        var obj = FileVersionInfo.GetVersionInfo(fileName);
        
        //Проветка информации о файле.
        if (obj != null)
          return obj.IsSpecialBuild;
      }
    }
    catch
    {
      return false;
    }
    
    return false;
  }
  
  public static string GetSpecialBuild(string fileName)
  {
    if (string.IsNullOrEmpty(fileName) || !System.IO.File.Exists(fileName))
      return "";
    
    try
    {
      //Проверка, что файл имеет информацию и свойство.
      if (new System.IO.FileInfo(fileName) != null)
      {
        var obj = FileVersionInfo.GetVersionInfo(fileName);
        
        //Проветка информации о файле.
        if (obj != null)
          return obj.SpecialBuild;
      }
    }
    catch
    {
    }
    
    return "";
  }
  
  public static DateTime GetLastWriteTime(string fileName)
  {
    var result = DateTime.MinValue;
    
    System.IO.FileInfo obj = null;
    
    if (!string.IsNullOrEmpty(fileName) && System.IO.File.Exists(fileName))
      obj = new System.IO.FileInfo(fileName);
    
    try
    {
      if (obj != null)
        result = obj.LastWriteTime;
    }
    catch
    {
      //Ошибка
    }
    
    return result;
  }
  
  public static long GetFileSize(string fileName)
  {
    var result = 0L;
    
    System.IO.FileInfo obj = null;
    
    if (!string.IsNullOrEmpty(fileName) && System.IO.File.Exists(fileName))
      obj = new System.IO.FileInfo(fileName);
    
    try
    {
      if (obj != null)
        result = obj.Length;
    }
    catch
    {
      return 0;
    }
    
    return result;
  }
  
  public static string ComputeFileHash(string fileName)
  {
    var sHash = string.Empty;

    using (var sr = System.IO.File.OpenRead(fileName))
    {
      SHA256Managed checksum = new SHA256Managed();
      sHash = BitConverter.ToString(checksum.ComputeHash(sr)).Replace("-", string.Empty);
    }

    return sHash;
  }
  
  /// <summary>
  /// Отражает перечень общих прав доступа к файлу.
  /// </summary>
  [Flags]
  private enum SecurityFlags : uint
  {
    Primary = 2147483648u,
    
    Secondary = 1073741824u,
    
    Tertiary = 536870912u,
    
    Quaternary = 268435456u
  }
  
  /// <summary>
  /// Получить сектор прав доступа к файлу.
  /// </summary>
  /// <param name="fileMode">Перечень прав доступа.</param>
  /// <returns>Сектор прав доступа к файлу.</returns>
  private static string GetFileRights(SecurityFlags fileMode)
  {
    string result = null;
    var buffer = new System.Text.StringBuilder();
    
    if ((fileMode & SecurityFlags.Quaternary) == SecurityFlags.Quaternary)
      buffer.Append(" FullAccessWrite,");
    
    if ((fileMode & SecurityFlags.Tertiary) == SecurityFlags.Tertiary)
      buffer.Append(" FullAccessRead,");
    
    if ((fileMode & SecurityFlags.Secondary) == SecurityFlags.Secondary)
      buffer.Append(" ReadAccess,");
    
    if ((fileMode & SecurityFlags.Primary) == SecurityFlags.Primary)
      buffer.Append(" FullControl,");
    
    result = buffer.ToString();
    
    //Если есть строковое значение, обрезаем окончание.
    if (buffer.Length > 0)
      result = result.Substring(0, result.Length - 2);
    
    return result;
  }
  
  /// <summary>
  /// Получить сектор прав доступа к файлу.
  /// </summary>
  /// <param name="fileMode">Перечень прав доступа.</param>
  /// <returns>Сектор прав доступа к файлу.</returns>
  private static string GetFileRights(FileSystemRights fileMode)
  {
    string result = null;
    var buffer = new StringBuilder();
    
    if (fileMode.HasFlag(FileSystemRights.FullControl))
    {
      //Все права.
      buffer.Append(" FullControl,");
    }
    else if (fileMode.HasFlag(FileSystemRights.Modify))
    {
      //Полный доступ на чтение и запись.
      buffer.Append(" FullAccessWrite,");
    }
    else
    {
      var hasRights = false;
      
      //Доступ на чтение и выполнение.
      if (fileMode.HasFlag(FileSystemRights.ReadAndExecute))
      {
        buffer.Append(" FullAccessRead,");
        hasRights = true;
      }
      else if (fileMode.HasFlag(FileSystemRights.Read))
      {
        //Доступ только на чтение.
        buffer.Append(" ReadAccess,");
        hasRights = true;
      }
      
      //Право на запись.
      if (fileMode.HasFlag(FileSystemRights.Write))
      {
        buffer.Append(" Write,");
        hasRights = true;
      }
      
      //Право на удаление файла.
      if (fileMode.HasFlag(FileSystemRights.Delete))
      {
        buffer.Append(" Delete,");
        hasRights = true;
      }
      
      //Прочие флаги.
      if (!hasRights)
        buffer.AppendLine(fileMode.ToString("AppendData"));
    }
    
    result = buffer.ToString();
    
    //Если есть строковое значение, обрезаем окончание.
    if (buffer.Length > 0 && result.EndsWith(","))
      result = result.Substring(0, result.Length - 2);
    
    return result;
  }
  
  /// <summary>
  /// Получить информацию о правах на каталог или файл.
  /// </summary>
  /// <param name="prefix">Префикс каждой строки отчёта.</param>
  /// <param name="path">Путь к файлу.</param>
  /// <param name="showAll">Показать все учётные записи, кроме служебных.</param>
  /// <param name="showCurrentUser">Показать текущую учётную запись.</param>
  /// <param name="showGroups">Показать встроенные группы.</param>
  /// <returns>Информация о правах, собранная в строку.</returns>
  public static string BuildAccessReport(string prefix, string path, bool showAll, bool showCurrentUser, bool showGroups)
  {
    if (prefix == null)
      prefix = "";
    
    var result = new System.Text.StringBuilder();
    
    //Проверка существования файла.
    if (string.IsNullOrEmpty(path))
    {
      result.AppendLine(prefix + " - файл не указан");
      return result.ToString();
    }
    
    try
    {
      if (!System.IO.File.Exists(path))
      {
        result.AppendLine(prefix + " - файл не найден");
        return result.ToString();
      }
    }
    catch (Exception e)
    {
      result.AppendFormat(prefix + " - ошибка: {0}", e.Message);
      result.AppendLine();
      return result.ToString();
    }
    
    //Текущая учетная запись.
    string currentUser = null;
    try
    {
      if (showCurrentUser)
      {
        currentUser = string.Format(@"{0}\{1}", System.Environment.UserDomainName, System.Environment.UserName);
        currentUser = currentUser.ToLower();
      }
    }
    catch
    {
      // ignored
    }
    
    try
    {
      var file = new System.IO.FileInfo(path);
      
      //Получить информацию о файле или каталоге.
      var security = file.GetAccessControl(AccessControlSections.Access);
      if (security == null)
        return result.ToString();
      
      IEnumerator parents = security.GetAccessRules(true, true, typeof(System.Security.Principal.NTAccount)).GetEnumerator();
      try
      {
        while (parents.MoveNext())
        {
          var parent = (FileSystemAccessRule)parents.Current;
          
          try
          {
            var identity = parent.IdentityReference.Value;
            if (identity == null)
              continue;
            
            //Только общие права.
            var rights = (int)parent.FileSystemRights;
            if ((rights & 0xF0000000L) != 0L && (rights & 0x00FFFFFF) == 0)
            {
              result.AppendLine(prefix + identity + " " + GetFileRights((SecurityFlags)(uint)rights));
              continue;
            }
            
            var name = identity.ToLower();
            var show = false;
            
            if (showAll)
            {
              //Показать всех, кроме служебных учетных записей.
              show = true;
              
              if (name.Contains("nt authority"))
              {
                if (name.Contains("system") || name.Contains("service"))
                  show = false;
                
                if (name.Contains("network") || name.Contains("local"))
                  show = false;
              }
              
              if (name.Contains("nt service") && name.Contains("trustedinstaller"))
                show = false;
            }
            else
            {
              //Показать только общие учетные записи.
              if (name.Contains("everyone") || name.Contains("все") || name.Contains("users") || name.Contains("авто") || name.Contains("панели управления Веб-клиента"))
                show = true;
              
              //Показать свою учетку.
              if (showCurrentUser && !string.IsNullOrEmpty(currentUser) && name.Contains(currentUser))
                show = true;
              
              //Показать встроенные группы.
              if (showGroups && name.Contains("builtin") && (name.Contains("администраторы") || name.Contains("administrators")))
                show = true;
            }
            
            if (show)
              result.AppendLine(prefix + identity + " " + GetFileRights(parent.FileSystemRights));
          }
          catch
          {
            // ignored
          }
        }
      }
      finally
      {
        System.IDisposable disposable = parents as System.IDisposable;
        disposable?.Dispose();
      }
    }
    catch (Exception e)
    {
      result.AppendLine(prefix + e.Message);
    }
    
    return result.ToString();
  }
}
