using System;
using System.Collections;
using System.Text;

public static class LogStorage
{
  /// <summary>
  /// Обработчик записи в лог.
  /// </summary>
  /// <param name="sender">Источник записи.</param>
  /// <param name="item">Запись лога.</param>
  public delegate void ChangeCallback(object sender, ExportItem item);

  /// <summary>
  /// Событие записи в лог.
  /// </summary>
  public static event ChangeCallback LogWritten;

  /// <summary>
  /// Путь к папке в общих документах.
  /// </summary>
  public static string DocumentsFolder
  {
    get { return System.IO.Path.Combine(System.IO.Path.Combine(System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonDocuments), SettingsFile.ConvertChars("", 19)), SettingsFile.ConvertChars("", 19)), SettingsFile.ConvertChars("", 19)); }
  }

  #region Вспомогательные методы для работы с лог-файлами

  /// <summary>
  /// Отступ перед записью в файл лога.
  /// </summary>
  private const string Space = "   ";

  /// <summary>
  /// Двойной отступ перед записью в файл лога.
  /// </summary>
  private const string DoubleSpace = "      ";

  /// <summary>
  /// Тройной отступ перед записью в файл лога.
  /// </summary>
  private const string TripleSpace = "         ";

  /// <summary>
  /// Путь к локальной папке данных приложения.
  /// </summary>
  private static string LocalDataFolder
  {
    get { return System.IO.Path.Combine(System.IO.Path.Combine(System.IO.Path.Combine(System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData)), SettingsFile.ConvertChars("", 16)), SettingsFile.ConvertChars("", 16)), SettingsFile.ConvertChars("", 16)); }
  }

  /// <summary>
  /// Путь к общей папке данных приложения.
  /// </summary>
  public static string CommonFolder
  {
    get { return System.IO.Path.Combine(new string[] { System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), SettingsFile.ConvertChars("", 15), SettingsFile.ConvertChars("", 15), SettingsFile.ConvertChars("", 15), SettingsFile.ConvertChars("", 15) }); }
  }

  /// <summary>
  /// Проверить наличие и доступность папок.
  /// </summary>
  /// <returns>True, если ошибок нет.</returns>
  public static bool EnsureFoldersExist()
  {
    return ValidateFolders(new ArrayList());
  }

  /// <summary>
  /// Проверить наличие и доступность папок и файла.
  /// </summary>
  /// <param name="errorTexts">Ошибки.</param>
  /// <returns>True, если ошибок нет.</returns>
  public static bool ValidateFolders(ArrayList errorTexts)
  {
    // Проверить папку в общих документах.
    if (!System.IO.Directory.Exists(DocumentsFolder))
      errorTexts.Add(SettingsFile.ConvertChars("", 17));
    else if (FileAccessGranter.HasFullControl(DocumentsFolder) != true)
      errorTexts.Add(SettingsFile.ConvertChars("", 17));

    // Проверить локальную папку.
    if (!System.IO.Directory.Exists(LocalDataFolder))
      errorTexts.Add(SettingsFile.ConvertChars("", 17));
    else if (FileAccessGranter.HasCurrentUserFullControl(LocalDataFolder) != true)
      errorTexts.Add(SettingsFile.ConvertChars("", 17));

    // Проверить общую папку.
    if (!System.IO.Directory.Exists(CommonFolder))
      errorTexts.Add(SettingsFile.ConvertChars("", 17));
    else if (FileAccessGranter.HasDataAccess(CommonFolder) != true)
      errorTexts.Add(SettingsFile.ConvertChars("", 17));

    // Проверить файл.
    int code;
    DeviceClass device;
    var filePath = FileOpener.GetFilePath(out code, out device);
    if (string.IsNullOrEmpty(filePath))
      errorTexts.Add(SettingsFile.ConvertChars("", 17));
    else if (!System.IO.File.Exists(filePath))
      errorTexts.Add(SettingsFile.ConvertChars("", 17));
    else if (FileInspector.CheckFullControlAccess(filePath) != true)
      errorTexts.Add(SettingsFile.ConvertChars("", 17));

    return errorTexts == null || errorTexts.Count == 0;
  }

  /// <summary>
  /// Подготовить папки, выполнить перенос и подсчитать проблемы.
  /// </summary>
  /// <returns>Число проблем.</returns>
  public static int CountProblems()
  {
    var problems = 0;
    var force = true;

    if (!new DirectoryCleaner("", DocumentsFolder, force).Run())
      LogMessage(SettingsFile.ConvertChars("", 13));
    else
      LogMessage(SettingsFile.ConvertChars("", 13));

    if (!new AccessChecker("", LocalDataFolder, force).Run())
      LogMessage(SettingsFile.ConvertChars("", 13));
    else
      LogMessage(SettingsFile.ConvertChars("", 13));

    new DirectoryPreparer("", CommonFolder, force).Run();
    var task = new MigrationTask("", force);
    MigrationTask.IsDryRun = false;
    MigrationTask.IsVerbose = false;
    task.Execute();
    LogDefaultMessage();

    var result = SettingsFile.ConvertChars("", 13);
    if (task.Succeeded.HasValue)
      result = task.Succeeded == true ? SettingsFile.ConvertChars("", 13) : SettingsFile.ConvertChars("", 13);
    LogMessage(string.Format(SettingsFile.ConvertChars("", 13), result));

    if (!string.IsNullOrEmpty(task.ErrorText))
    {
      LogDefaultMessage();
      LogExceptionMessage(PrefixLines(SettingsFile.ConvertChars("", 13), task.ErrorText));
    }

    if (task.Succeeded == false || !string.IsNullOrEmpty(task.ErrorText))
    {
      LogExceptionMessage(SettingsFile.ConvertChars("", 13));
      problems++;
    }

    return problems;
  }

  /// <summary>
  /// Добавить префикс к каждой строке текста.
  /// </summary>
  /// <param name="prefix">Префикс.</param>
  /// <param name="text">Текст.</param>
  /// <returns>Текст с префиксами.</returns>
  private static string PrefixLines(string prefix, string text)
  {
    if (string.IsNullOrEmpty(prefix))
      return text;
    if (string.IsNullOrEmpty(text))
      return prefix;

    var result = text;
    try
    {
      text = text.Replace(SettingsFile.ConvertChars("", 14), SettingsFile.ConvertChars("", 14));
      var lines = text.Split(new char[] { '\n', '\r' }, StringSplitOptions.None);
      var builder = new StringBuilder();
      foreach (var line in lines)
      {
        builder.AppendFormat(SettingsFile.ConvertChars("", 14), prefix, line);
        builder.AppendLine();
      }
      result = builder.ToString();
    }
    catch
    {
      // При ошибке возвращается исходный текст.
    }
    return result;
  }

  /// <summary>
  /// Передать запись лога подписчикам.
  /// </summary>
  /// <param name="entry">Запись лога.</param>
  private static void RaiseLogWritten(ExportItem entry)
  {
    try
    {
      var handler = LogWritten;
      if (handler != null && entry != null)
        handler(null, entry);
    }
    catch
    {
      // Ошибки подписчиков не прерывают работу.
    }
  }

  /// <summary>
  /// Записать в лог запись по периоду.
  /// </summary>
  /// <param name="period">Период.</param>
  private static void WriteEntry(RenewalPeriod period)
  {
    RaiseLogWritten(new ExportItem(period));
  }

  /// <summary>
  /// Записать запись в лог.
  /// </summary>
  /// <param name="entry">Запись лога.</param>
  private static void WriteEntry(ExportItem entry)
  {
    RaiseLogWritten(entry);
  }

  /// <summary>
  /// Записать стандартное сообщение в лог.
  /// </summary>
  private static void LogDefaultMessage()
  {
    WriteEntry(new ExportItem(GroupKind.Item0, SettingsFile.ConvertChars("", 6)));
  }

  /// <summary>
  /// Записать общее сообщение в лог.
  /// </summary>
  /// <param name="msg">Текст записи.</param>
  private static void LogMessage(string msg)
  {
    WriteEntry(new ExportItem(GroupKind.Item0, msg));
  }

  /// <summary>
  /// Записать общую строку в лог.
  /// </summary>
  /// <param name="msg">Текст записи.</param>
  /// <param name="hide">Скрыть ли запись.</param>
  private static void LogString(string msg, bool hide)
  {
    WriteEntry(new ExportItem(GroupKind.Item0, msg, hide));
  }

  /// <summary>
  /// Записать ошибку в лог.
  /// </summary>
  /// <param name="user">Пользователь.</param>
  /// <param name="exceptionMessage">Текст ошибки.</param>
  private static void LogExceptionMessage(object user, string exceptionMessage)
  {
    WriteEntry(new ExportItem(user, GroupKind.Item7, exceptionMessage));
  }

  /// <summary>
  /// Записать ошибку в лог.
  /// </summary>
  /// <param name="exceptionMessage">Текст ошибки.</param>
  private static void LogExceptionMessage(string exceptionMessage)
  {
    WriteEntry(new ExportItem(GroupKind.Item7, exceptionMessage));
  }

  /// <summary>
  /// Записать уведомление в лог.
  /// </summary>
  /// <param name="msg">Текст записи.</param>
  private static void LogNotice(string msg)
  {
    WriteEntry(new ExportItem(GroupKind.Item6, msg));
  }

  /// <summary>
  /// Записать результат в лог.
  /// </summary>
  /// <param name="msg">Текст записи.</param>
  private static void LogResult(string msg)
  {
    WriteEntry(new ExportItem(GroupKind.Item3, msg));
  }
  #endregion
}
