/*
 * Keeps configuration documents as protected files in two folders: one under the local application
 * data folder and one under the common documents folder. Every step is reported through the static
 * Logged event. TryInitialize must succeed first. It fills in both directory paths and sets the
 * initialized flag. Reading, writing, deleting, checking and listing go through VerifyDirectories,
 * which throws when either folder is unset or missing. A write serializes a copy of a CacheRecord,
 * may DPAPI-protect the header identity, passes the text through a protector chosen from the
 * SettingsStore scope, and then replaces the file. A read runs the matching steps in reverse
 * order.
 */
using System;
using System.Collections;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

public static class ProtectedStore
{
    /// <summary>
    /// Signature for Logged subscribers; sender is always null because RaiseLogged is the only
    /// raise point and passes null.
    /// </summary>
    public delegate void LogHandler(object sender, ExportItem item);

    private static readonly string UserFolderName;
    private static readonly string SharedFolderName;
    private static readonly string AppFolderName;
    /// <summary>
    /// Milliseconds to pause after File.Delete before checking whether the file is really gone; a
    /// file still present after this pause is treated as a failed delete by every caller.
    /// </summary>
    private const int DeleteDelay = 25;
    /// <summary>
    /// Both directory paths stay null until EnsureDirectories runs, and GetScopeRoot hands them out
    /// unchecked, so it yields null before initialization.
    /// </summary>
    private static string userDirectory;
    private static string sharedDirectory;
    /// <summary>
    /// Set only after both folders exist and the shared folder has been granted access; once true,
    /// later EnsureDirectories calls do nothing.
    /// </summary>
    private static bool initialized;
    /// <summary>
    /// Optional entropy passed to ProtectedData in both ProtectString and UnprotectString; data
    /// protected with one value can only be unprotected with the same bytes.
    /// </summary>
    private static readonly byte[] Entropy;
    private static readonly string DetailsHeader;
    /// <summary>
    /// Used to split stack-trace text into lines; CR and LF are both separators and empty entries
    /// are dropped, so CRLF endings give no blank lines.
    /// </summary>
    private static readonly char[] LineSeparators;
    /// <summary>
    /// Begin, End and Result suffixes are appended to the prefix or operation text in log messages
    /// to mark the stage of a step; CryptoSuffix is the starting indent for crypto details in
    /// ReadDocument.
    /// </summary>
    private static readonly string BeginSuffix;
    private static readonly string EndSuffix;
    private static readonly string ResultSuffix;
    private static readonly string CryptoSuffix;

    /// <summary>
    /// Receives every info and error message from this class; with no subscribers, messages are
    /// simply dropped.
    /// </summary>
    public static event LogHandler Logged;

    private static string UserDirectory
    {
        get { return userDirectory; }
        set { userDirectory = value; }
    }

    private static string SharedDirectory
    {
        get { return sharedDirectory; }
        set { sharedDirectory = value; }
    }

    /// <summary>
    /// Runs once before first use, setting folder names and text constants and leaving both paths
    /// unset and the flag false, so TryInitialize is still required before any file call.
    /// </summary>
    static ProtectedStore()
    {
        UserFolderName = SettingsFile.ConvertChars("", 19);
        SharedFolderName = SettingsFile.ConvertChars("", 19);
        AppFolderName = SettingsFile.ConvertChars("", 19);
        Entropy = Encoding.UTF8.GetBytes("ENTROPY-PLACEHOLDER");
        DetailsHeader = SettingsFile.ConvertChars("", 19);
        LineSeparators = new char[] { '\r', '\n' };
        BeginSuffix = SettingsFile.ConvertChars("", 19);
        EndSuffix = SettingsFile.ConvertChars("", 19);
        ResultSuffix = SettingsFile.ConvertChars("", 19);
        CryptoSuffix = SettingsFile.ConvertChars("", 19);
        UserDirectory = null;
        SharedDirectory = null;
        initialized = false;
    }

    /// <summary>
    /// The prefix only decorates log text and never enters a path; the result is whatever
    /// EnsureDirectories reports, with an extra error logged on false.
    /// </summary>
    public static bool TryInitialize(string prefix)
    {
        if (EnsureDirectories(prefix))
            return true;
        LogError(string.Format("Unable to create configuration directory: '{0}'.", (object)(prefix + BeginSuffix)));
        return false;
    }

    /// <summary>
    /// Any exception is logged and swallowed, leaving initialized false so a later call starts over
    /// from the top; the directory properties may still hold paths assigned before the failure.
    /// </summary>
    private static bool EnsureDirectories(string prefix)
    {
        try
        {
            if (!initialized)
            {
                LogInfo(string.Format("Root configuration directory exists '{0}'.", (object)prefix));
                // User scope root is LocalApplicationData joined with both folder names;
                // Directory.CreateDirectory also creates any missing parent folders.
                UserDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), UserFolderName, AppFolderName);
                if (!Directory.Exists(UserDirectory))
                {
                    LogInfo(string.Format("Creating machine configuration directory '{0}'.", (object)(prefix + BeginSuffix), (object)UserDirectory));
                    Directory.CreateDirectory(UserDirectory);
                    LogInfo(string.Format("Created machine configuration directory", (object)(prefix + EndSuffix)));
                }
                // Shared scope root is the folder FolderLocator resolves for CommonDocuments, with
                // the same two subfolders appended.
                SharedDirectory = Path.Combine(FolderLocator.ResolveKind(FolderLocator.FolderKind.CommonDocuments), SharedFolderName, AppFolderName);
                if (!Directory.Exists(SharedDirectory))
                {
                    LogInfo(string.Format("Creating user configuration directory '{0}'.", (object)(prefix + BeginSuffix), (object)SharedDirectory));
                    Directory.CreateDirectory(SharedDirectory);
                    LogInfo(string.Format("Created user configuration directory '{0}'.", (object)(prefix + EndSuffix)));
                }
                LogInfo(string.Format(SettingsFile.ConvertChars("", 5), (object)(prefix + EndSuffix)));
                // Full control is granted on the shared folder with inheritance requested, and
                // this happens on every successful initialization, even when the folder already
                // existed.
                bool inherit = true;
                FileAccessGranter.GrantFullControl(SharedDirectory, inherit);
                LogInfo(string.Format(SettingsFile.ConvertChars("", 5), (object)(prefix + ResultSuffix)));
                // Set last, so a failure anywhere above, including the access grant, leaves the
                // store uninitialized.
                initialized = true;
            }
        }
        catch (Exception ex)
        {
            LogError(string.Format(SettingsFile.ConvertChars("", 5), (object)(prefix + ResultSuffix), (object)ex.Message));
        }
        return initialized;
    }

    /// <summary>
    /// The name is normalized through ResolveFilePath first, so a bare name and the same name with
    /// the suffix test the same file. Item0 checks the user folder and any other scope checks the
    /// shared folder.
    /// </summary>
    public static bool StoreFileExists(ActivationState scope, string fileName)
    {
        VerifyDirectories();
        if (string.IsNullOrEmpty(fileName))
            throw new Exception(SettingsFile.ConvertChars("", 17));
        fileName = ResolveFilePath(fileName);
        return File.Exists(Path.Combine(GetScopeRoot(scope), fileName));
    }

    /// <summary>
    /// Unlike the write and delete methods, this reports failure by throwing, never by returning
    /// null: every error is rewrapped with a readable message.
    /// </summary>
    public static CacheRecord ReadDocument(ActivationState scope, string fileName)
    {
        SettingsStore store = null;
        CacheRecord record = null;
        try
        {
            VerifyDirectories();
            if (string.IsNullOrEmpty(fileName))
                throw new Exception("Unable to read encrypted file, filename is empty.");
            fileName = ResolveFilePath(fileName);
            // The store kind must match what WriteDocument used for this scope: user-scoped for
            // Item0, default for the rest.
            if (scope == ActivationState.Item0)
                store = SettingsStore.CreateUserScoped();
            else
                store = SettingsStore.CreateDefault();
            string path = Path.Combine(GetScopeRoot(scope), fileName);
            if (!File.Exists(path))
                throw new Exception(SettingsFile.ConvertChars("", 18));
            // File text is read with the store's FallbackEncoding and passed through
            // ResolveScopedValue, which is the protector's Encrypt call. Only then is it parsed
            // into a CacheRecord.
            record = CacheRecord.Parse(ResolveScopedValue(File.ReadAllText(path, store.FallbackEncoding()), store));
            // When the store writes at User scope, the header identity was DPAPI-protected on
            // write, so it is unprotected here and committed back into the record's node before
            // Normalize.
            if (store.WriteScope() == LicenseScope.User)
            {
                LicenseRequest request = new LicenseRequest();
                request.LoadFromXml(record.GetNode());
                request.WriteSections();
                string identity = UnprotectString(SettingsFile.ConvertChars("", 18), request.Header().Identity);
                string secret = request.Header().Secret;
                request.SetIdentity(identity, secret);
                request.CommitSections();
            }
            record.Normalize();
        }
        catch (CryptographicException ex)
        {
            StringBuilder details = new StringBuilder();
            AppendCryptoDetails(details, CryptoSuffix, ex);
            if (details.Length > 0)
                LogInfo(details.ToString());
            // fileName holds the raw argument if the failure came before ResolveFilePath, and the
            // normalized name after it.
            if (string.IsNullOrEmpty(fileName))
                throw new Exception(string.Format("Failed to decrypt machine configuration file or security store: {0}", (object)ex.Message));
            throw new Exception(string.Format("Failed to decrypt configuration file '{0}'.{1}", (object)fileName, (object)ex.Message));
        }
        catch (Exception ex)
        {
            if (string.IsNullOrEmpty(fileName))
                throw new Exception(string.Format("Failed to read machine configuration file or security store: {0}", (object)ex.Message));
            throw new Exception(string.Format("Failed to read user configuration file: {0}", (object)fileName, (object)ex.Message));
        }
        return record;
    }

    /// <summary>
    /// Failures inside the try are logged and returned as ErrorCode2 values, never thrown. Code0
    /// means the file was written. A null operation is treated as empty text for the log lines.
    /// </summary>
    public static ErrorCode2 WriteDocument(ActivationState scope, string fileName, CacheRecord record, string operation)
    {
        string scopeText = null;
        CacheRecord copy = null;
        LicenseRequest request = null;
        string content = null;
        string path;
        string encrypted;
        ErrorCode2 result = ErrorCode2.Code0;
        if (operation == null)
            operation = "";
        // With an empty fileName and a non-null record, the name is derived from the record's
        // request name and version.
        fileName = BuildFilePath(fileName, record);
        scopeText = EnumExtensions.ToFormatText(scope);
        path = null;
        LogInfo(string.Format(SettingsFile.ConvertChars("", 17), (object)operation, (object)scopeText, (object)fileName));
        try
        {
            VerifyDirectories();
            if (string.IsNullOrEmpty(fileName))
                throw new Exception(SettingsFile.ConvertChars("", 17));
            if (record == null)
                throw new Exception(SettingsFile.ConvertChars("", 17));
            // The identity rewrite and serialization run on record.Copy(); content starts as the
            // copy's plain text and is only re-rendered if the identity is protected.
            copy = record.Copy();
            request = new LicenseRequest();
            request.LoadFromXml(copy.GetNode());
            // LoadFromXml followed by WriteSections is the sequence every method here uses before
            // reading Header() or Request().
            request.WriteSections();
            content = copy.ToText();

            // A scope other than Item0 or Item1 matches neither branch, so nothing is written and
            // Code0 is returned.
            if (scope == ActivationState.Item0)
            {
                try
                {
                    result = ErrorCode2.Code0;
                    path = Path.Combine(UserDirectory, fileName);
                    LogInfo(string.Format(SettingsFile.ConvertChars("", 17), (object)(operation + BeginSuffix), (object)scopeText, (object)path));
                    SettingsStore store = SettingsStore.CreateUserScoped();
                    // The identity is DPAPI-protected for the current Windows user. ReadDocument
                    // unprotects it under the same WriteScope test, so a file written by another
                    // account fails to read. content is re-rendered so the protected value lands
                    // in the text.
                    if (store.WriteScope() == LicenseScope.User)
                    {
                        string identity = ProtectString(SettingsFile.ConvertChars("", 17), request.Header().Identity);
                        string secret = request.Header().Secret;
                        request.SetIdentity(identity, secret);
                        request.CommitSections();
                        content = copy.ToText();
                    }
                    // The stored text is the output of the protector's Decrypt call; ReadDocument
                    // passes file text through the protector's Encrypt.
                    encrypted = ResolveScopedPath(content, store);
                    // An old file is removed first, and if it is still present after DeleteDelay
                    // the write is refused before any new content reaches disk.
                    if (File.Exists(path))
                    {
                        File.Delete(path);
                        Thread.Sleep(DeleteDelay);
                        if (File.Exists(path))
                            throw new Exception(SettingsFile.ConvertChars("", 17));
                    }
                    // The encoding comes from the store's TextEncoding.
                    File.WriteAllText(path, encrypted, store.TextEncoding());
                    // For user-scope stores the new file is opened to everyone. A failed grant
                    // returns Code24040, yet the file has already been written.
                    if (store.IsUserScope())
                    {
                        LogInfo(string.Format(SettingsFile.ConvertChars("", 17), (object)(operation + EndSuffix)));
                        string grantError = null;
                        if (!FileInspector.TryGrantEveryoneAccess(path, out grantError))
                        {
                            if (!string.IsNullOrEmpty(grantError))
                                LogError(string.Format(SettingsFile.ConvertChars("", 17), (object)(operation + ResultSuffix), (object)grantError));
                            result = ErrorCode2.Code24040;
                        }
                    }
                }
                catch (CryptographicException ex)
                {
                    LogError(string.Format(SettingsFile.ConvertChars("", 17), (object)(operation + ResultSuffix), (object)ex.Message));
                    StringBuilder details = new StringBuilder();
                    AppendCryptoDetails(details, operation + ResultSuffix, ex);
                    if (details.Length > 0)
                        LogInfo(details.ToString());
                    result = ErrorCode2.Code23011;
                    if (IsKnownKeyError(ex.Message))
                        result = ErrorCode2.Code23036;
                }
                catch (InvalidOperationException ex)
                {
                    LogError(string.Format(SettingsFile.ConvertChars("", 17), (object)(operation + ResultSuffix), (object)ex.Message));
                    result = ErrorCode2.Code23011;
                    if (IsKnownKeyError(ex.Message))
                        result = ErrorCode2.Code23036;
                }
                catch (Exception ex)
                {
                    LogError(string.Format(SettingsFile.ConvertChars("", 17), (object)(operation + ResultSuffix), (object)ex.Message));
                    result = ExceptionFormatter.ClassifyException(ex, ErrorCode2.Code23011);
                }
            }
            else if (scope == ActivationState.Item1)
            {
                try
                {
                    result = ErrorCode2.Code0;
                    path = Path.Combine(SharedDirectory, fileName);
                    LogInfo(string.Format(SettingsFile.ConvertChars("", 17), (object)(operation + BeginSuffix), (object)scopeText, (object)path));
                    SettingsStore store = SettingsStore.CreateDefault();
                    encrypted = ResolveScopedPath(content, store);
                    if (File.Exists(path))
                    {
                        File.Delete(path);
                        Thread.Sleep(DeleteDelay);
                        if (File.Exists(path))
                            throw new Exception(SettingsFile.ConvertChars("", 17));
                    }
                    File.WriteAllText(path, encrypted, store.TextEncoding());
                    if (store.IsUserScope())
                    {
                        LogInfo(string.Format(SettingsFile.ConvertChars("", 17), (object)(operation + EndSuffix)));
                        string grantError = null;
                        if (!FileInspector.TryGrantEveryoneAccess(path, out grantError))
                        {
                            if (!string.IsNullOrEmpty(grantError))
                                LogError(string.Format(SettingsFile.ConvertChars("", 17), (object)(operation + ResultSuffix), (object)grantError));
                            result = ErrorCode2.Code24040;
                        }
                    }
                }
                catch (CryptographicException ex)
                {
                    LogError(string.Format(SettingsFile.ConvertChars("", 17), (object)(operation + ResultSuffix), (object)ex.Message));
                    StringBuilder details = new StringBuilder();
                    AppendCryptoDetails(details, operation + ResultSuffix, ex);
                    if (details.Length > 0)
                        LogInfo(details.ToString());
                    result = ErrorCode2.Code23011;
                    if (IsKnownKeyError(ex.Message))
                        result = ErrorCode2.Code23036;
                }
                catch (InvalidOperationException ex)
                {
                    LogError(string.Format(SettingsFile.ConvertChars("", 17), (object)(operation + ResultSuffix), (object)ex.Message));
                    result = ErrorCode2.Code23011;
                    if (IsKnownKeyError(ex.Message))
                        result = ErrorCode2.Code23036;
                }
                catch (Exception ex)
                {
                    LogError(string.Format(SettingsFile.ConvertChars("", 17), (object)(operation + ResultSuffix), (object)ex.Message));
                    result = ExceptionFormatter.ClassifyException(ex, ErrorCode2.Code23011);
                }
            }
        }
        catch (Exception ex)
        {
            LogError(string.Format(SettingsFile.ConvertChars("", 17), (object)(operation + ResultSuffix), (object)scopeText, (object)ex.Message));
            result = ExceptionFormatter.ClassifyException(ex, ErrorCode2.Code23011);
        }
        return result;
    }

    /// <summary>
    /// A missing file counts as success (Code0). A file still present after DeleteDelay, or any
    /// other error, is logged and classified with Code24029 as the fallback.
    /// </summary>
    public static ErrorCode2 DeleteStoredFile(ActivationState scope, string fileName, string operation)
    {
        string scopeText = null;
        string path = null;
        ErrorCode2 result = ErrorCode2.Code0;
        if (operation == null)
            operation = "";
        fileName = ResolveFilePath(fileName);
        scopeText = EnumExtensions.ToFormatText(scope);
        LogInfo(string.Format(SettingsFile.ConvertChars("", 10), (object)operation, (object)scopeText, (object)fileName));
        try
        {
            VerifyDirectories();
            if (string.IsNullOrEmpty(fileName))
                throw new Exception(SettingsFile.ConvertChars("", 10));
            path = Path.Combine(GetScopeRoot(scope), ResolveFilePath(fileName));
            LogInfo(string.Format(SettingsFile.ConvertChars("", 10), (object)operation, (object)scopeText, (object)path));
            if (File.Exists(path))
            {
                File.Delete(path);
                Thread.Sleep(DeleteDelay);
                if (File.Exists(path))
                    throw new Exception(SettingsFile.ConvertChars("", 10));
            }
        }
        catch (Exception ex)
        {
            LogError(string.Format(SettingsFile.ConvertChars("", 10), (object)(operation + BeginSuffix), (object)scopeText, (object)ex.Message));
            result = ExceptionFormatter.ClassifyException(ex, ErrorCode2.Code24029);
        }
        return result;
    }

    /// <summary>
    /// Probes whether the scope folder is writable by creating and deleting a random file. result
    /// is set before each step so an exception leaves the code of the step that failed: File.Create
    /// failing gives Code24028, the final delete failing gives Code24029. A null root, as before
    /// initialization, gives Code24034. Exceptions are swallowed, and the folder is created here
    /// instead of relying on VerifyDirectories.
    /// </summary>
    public static ErrorCode2 CreateTempFile(ActivationState scope)
    {
        ErrorCode2 result = ErrorCode2.Code24028;
        try
        {
            result = ErrorCode2.Code24034;
            string directory = GetScopeRoot(scope);
            if (string.IsNullOrEmpty(directory))
                return ErrorCode2.Code24034;
            result = ErrorCode2.Code24034;
            if (!Directory.Exists(directory))
                Directory.CreateDirectory(directory);
            result = ErrorCode2.Code24028;
            // A random name keeps the probe away from stored files; in the unlikely case it
            // already exists, it is deleted first.
            string path = Path.Combine(directory, Path.GetRandomFileName());
            if (File.Exists(path))
            {
                result = ErrorCode2.Code24029;
                File.Delete(path);
            }
            result = ErrorCode2.Code24028;
            // The handle is closed before the pause and delete, since a file still open cannot be
            // deleted.
            FileStream stream = File.Create(path);
            if (stream != null)
                stream.Close();
            Thread.Sleep(10);
            result = ErrorCode2.Code24029;
            File.Delete(path);
            result = ErrorCode2.Code0;
        }
        catch
        {
        }
        return result;
    }

    /// <summary>
    /// Returns bare file names from the top level of the scope folder, skipping files of 100 bytes
    /// or fewer. The list is sorted with ArrayList's default comparer. Errors on one file skip that
    /// file, and an outer error returns whatever was collected, possibly an empty list.
    /// </summary>
    public static ArrayList ListFiles(ActivationState scope)
    {
        ArrayList files = new ArrayList(20);
        try
        {
            VerifyDirectories();
            string directory = GetScopeRoot(scope);
            if (Directory.Exists(directory))
            {
                string[] paths = Directory.GetFiles(directory, SettingsFile.ConvertChars("", 9), SearchOption.TopDirectoryOnly);
                for (int index = 0; index < paths.Length; index++)
                {
                    try
                    {
                        FileInfo info = new FileInfo(paths[index]);
                        if (info != null && info.Exists && info.Length > 100L)
                            files.Add(info.Name);
                    }
                    catch
                    {
                    }
                }
                files.Sort();
            }
        }
        catch
        {
        }
        return files;
    }

    /// <summary>
    /// Returns names with the extension removed. A name equal to excludedName, ignoring case, is
    /// dropped. The extension is removed only when it matches exactly, case included, so a file
    /// whose extension differs in case keeps it.
    /// </summary>
    public static string[] ListFileNames(ActivationState scope)
    {
        string extension = SettingsFile.ConvertChars("", 4);
        string pattern = SettingsFile.ConvertChars("", 4) + extension;
        string excludedName = SettingsFile.ConvertChars("", 4);
        string[] names = new string[0];
        try
        {
            VerifyDirectories();
            string directory = GetScopeRoot(scope);
            if (!string.IsNullOrEmpty(directory) && Directory.Exists(directory))
            {
                string[] files = Directory.GetFiles(directory, pattern, SearchOption.TopDirectoryOnly);
                if (files != null && files.Length != 0)
                {
                    // The array is sized for every match. Excluded names become null, and an
                    // exception mid-loop leaves trailing null slots; these slots are passed on to
                    // StringArrays.RemoveEmpty.
                    names = new string[files.Length];
                    int count = 0;
                    for (int index = 0; index < files.Length; index++)
                    {
                        string name = new FileInfo(files[index]).Name;
                        if (string.Compare(name, excludedName, true) == 0)
                            name = null;
                        else if (name.EndsWith(extension))
                            name = name.Remove(name.Length - extension.Length);
                        names[count] = name;
                        count++;
                    }
                }
            }
        }
        catch
        {
        }
        names = StringArrays.RemoveEmpty(names);
        return names;
    }

    /// <summary>
    /// Normalizes a name with no record to fall back on, so an empty or null name comes back
    /// unchanged.
    /// </summary>
    public static string ResolveFilePath(string fileName)
    {
        CacheRecord record = null;
        return BuildFilePath(fileName, record);
    }

    /// <summary>
    /// A record text that fails to parse is ignored, and the name is built as if no record were
    /// given.
    /// </summary>
    public static string ResolveEntry(string fileName, string recordText)
    {
        CacheRecord record = null;
        try
        {
            if (!string.IsNullOrEmpty(recordText))
                record = CacheRecord.Parse(recordText);
        }
        catch
        {
        }
        return BuildFilePath(fileName, record);
    }

    /// <summary>
    /// A non-empty name goes through NormalizeFrameworkName and gets the suffix appended unless it
    /// already ends with it, compared ignoring case. An empty name with a record becomes
    /// TagResolver's label from the request name and version, with no normalization or suffix. An
    /// empty name without a record is returned as is.
    /// </summary>
    public static string BuildFilePath(string fileName, CacheRecord record)
    {
        string path = fileName;
        if (string.IsNullOrEmpty(path))
        {
            if (record == null)
                return path;
            LicenseRequest request = new LicenseRequest();
            request.LoadFromXml(record.GetNode());
            request.WriteSections();
            string name = request.Request().Name;
            string version = request.Request().Version;
            return TagResolver.FormatLabel(name, version);
        }
        path = FrameworkDetector.NormalizeFrameworkName(path);
        if (!path.EndsWith(SettingsFile.ConvertChars("", 2), StringComparison.InvariantCultureIgnoreCase))
            path += SettingsFile.ConvertChars("", 2);
        return path;
    }

    /// <summary>
    /// Only Item0 selects the user folder; every other value selects the shared folder.
    /// </summary>
    public static string GetScopeRoot(ActivationState scope)
    {
        if (scope == ActivationState.Item0)
            return UserDirectory;
        return SharedDirectory;
    }

    /// <summary>
    /// Guard that most file operations call first. It checks that both paths are set and exist on
    /// disk, but does not look at the initialized flag.
    /// </summary>
    private static void VerifyDirectories()
    {
        if (string.IsNullOrEmpty(UserDirectory))
            throw new Exception(SettingsFile.ConvertChars("", 19));
        if (string.IsNullOrEmpty(SharedDirectory))
            throw new Exception(SettingsFile.ConvertChars("", 19));
        if (!Directory.Exists(UserDirectory))
            throw new Exception(SettingsFile.ConvertChars("", 19));
        if (!Directory.Exists(SharedDirectory))
            throw new Exception(SettingsFile.ConvertChars("", 19));
    }

    /// <summary>
    /// Rejects a null store, a zero ReadScope, or an empty Template. User and Machine scopes use
    /// XmlSectionProtector, All uses XmlEncryptionProvider, and Unknown or any other value throws.
    /// The value is returned through the protector's Decrypt, and unlike ResolveScopedValue an
    /// empty value is not rejected.
    /// </summary>
    public static string ResolveScopedPath(string value, SettingsStore store)
    {
        if (store == null)
            throw new Exception(SettingsFile.ConvertChars("", 17));
        if (store.ReadScope() == 0)
            throw new Exception(SettingsFile.ConvertChars("", 17));
        if (store.Template == "")
            throw new Exception(SettingsFile.ConvertChars("", 17));
        DataProtector2 protector = null;
        LicenseScope scope = store.ReadScope();
        switch (scope)
        {
            case LicenseScope.Unknown:
                throw new Exception(SettingsFile.ConvertChars("", 17));
            case LicenseScope.User:
                protector = new XmlSectionProtector(store);
                break;
            case LicenseScope.Machine:
                protector = new XmlSectionProtector(store);
                break;
            case LicenseScope.All:
                protector = new XmlEncryptionProvider(store);
                break;
            default:
                throw new Exception(string.Format("This method is does not support SecurityStoreType = {0}.", (object)store.ReadScope()));
        }
        return protector.Decrypt(value);
    }

    /// <summary>
    /// Same store checks and protector choice as ResolveScopedPath, plus an empty or null value is
    /// rejected; the result comes from the protector's Encrypt.
    /// </summary>
    public static string ResolveScopedValue(string value, SettingsStore store)
    {
        if (store == null)
            throw new Exception(SettingsFile.ConvertChars("", 14));
        if (store.ReadScope() == 0)
            throw new Exception(SettingsFile.ConvertChars("", 14));
        if (store.Template == "")
            throw new Exception(SettingsFile.ConvertChars("", 14));
        if (string.IsNullOrEmpty(value))
            throw new Exception(SettingsFile.ConvertChars("", 14));
        DataProtector2 protector = null;
        LicenseScope scope = store.ReadScope();
        switch (scope)
        {
            case LicenseScope.Unknown:
                throw new Exception(SettingsFile.ConvertChars("", 14));
            case LicenseScope.User:
                protector = new XmlSectionProtector(store);
                break;
            case LicenseScope.Machine:
                protector = new XmlSectionProtector(store);
                break;
            case LicenseScope.All:
                protector = new XmlEncryptionProvider(store);
                break;
            default:
                throw new Exception(string.Format("This method is not supported for {0}.", (object)store.ReadScope()));
        }
        return protector.Encrypt(value);
    }

    /// <summary>
    /// A null value gives an empty string. An empty value still goes through Protect as a
    /// zero-length array and so yields a Base64 blob. CurrentUser scope ties the blob to the
    /// Windows account that ran this. Errors are rethrown with the name and the original message
    /// only.
    /// </summary>
    private static string ProtectString(string name, string value)
    {
        string result = string.Empty;
        try
        {
            if (value != null)
            {
                byte[] data;
                if (value.Length == 0)
                    data = new byte[0];
                else
                    data = Encoding.UTF8.GetBytes(value);
                result = Base64Codec.EncodeBase64(ProtectedData.Protect(data, Entropy, DataProtectionScope.CurrentUser));
            }
        }
        catch (Exception ex)
        {
            throw new Exception(string.Format("Error encrypted string for '{0}'.{1}", (object)name, (object)ex.Message));
        }
        return result;
    }

    /// <summary>
    /// Expects Base64 text produced by ProtectString. Unprotecting needs the same Windows user and
    /// the same Entropy, or ProtectedData throws and the error is rewrapped with the name. A null
    /// value gives an empty string.
    /// </summary>
    private static string UnprotectString(string name, string value)
    {
        string result = string.Empty;
        try
        {
            if (value != null)
            {
                byte[] data = ProtectedData.Unprotect(Base64Codec.DecodeBase64(value), Entropy, DataProtectionScope.CurrentUser);
                result = Encoding.UTF8.GetString(data);
            }
        }
        catch (Exception ex)
        {
            throw new Exception(string.Format("Error decrypting string for '{0}'.{1}", (object)name, (object)ex.Message));
        }
        return result;
    }

    /// <summary>
    /// True only when the lowercased message contains the fixed marker text; a null message, or any
    /// error while checking, gives false.
    /// </summary>
    private static bool IsKnownKeyError(string message)
    {
        try
        {
            if (message != null && message.ToLower().Contains("65ae4470"))
                return true;
        }
        catch
        {
        }
        return false;
    }

    /// <summary>
    /// Writes the header line, then one labelled block for each exception in the InnerException
    /// chain, and the header again at the end. Indent grows four spaces before each block: with an
    /// empty indent, the outer exception's details start at four spaces and its inner one's at
    /// eight. Errors are swallowed so logging never replaces the crypto failure being reported.
    /// </summary>
    private static void AppendCryptoDetails(StringBuilder builder, string indent, CryptographicException exception)
    {
        Exception current = null;
        try
        {
            if (builder == null || exception == null)
                return;
            if (indent == null)
                indent = "";
            builder.AppendLine(DetailsHeader);
            builder.AppendLine();
            current = exception;
            while (current != null)
            {
                builder.AppendLine();
                builder.AppendFormat("{0} InnerException", (object)indent);
                builder.AppendLine();
                builder.AppendLine();
                indent = indent + "    ";
                AppendExceptionDetails(builder, indent, current);
                current = current.InnerException;
            }
            builder.AppendLine(DetailsHeader);
            builder.AppendLine();
        }
        catch
        {
        }
    }

    /// <summary>
    /// Appends message, type, declaring type, HResult, source and target site, then fields specific
    /// to type-load and file-load exceptions. Data entries follow at the deeper childIndent, and
    /// the stack trace comes last.
    /// </summary>
    private static void AppendExceptionDetails(StringBuilder builder, string indent, Exception exception)
    {
        if (builder == null || exception == null)
            return;
        if (indent == null)
            indent = "";
        string childIndent = indent + SettingsFile.ConvertChars("", 9);

        if (!string.IsNullOrEmpty(exception.Message))
            builder.AppendFormat(SettingsFile.ConvertChars("", 9), (object)indent, (object)exception.Message);
        else
            builder.AppendFormat(SettingsFile.ConvertChars("", 9), (object)indent);
        builder.AppendLine();
        builder.AppendFormat("{0} TypeName", (object)indent, (object)exception.GetType());
        builder.AppendLine();

        // TargetSite and its DeclaringType can be null, for example for an exception that was
        // created but never thrown, so each link is checked.
        if (exception.TargetSite != null && exception.TargetSite.DeclaringType != null && exception.TargetSite.DeclaringType.FullName != null)
        {
            builder.AppendFormat("{0} DeclaringType", (object)indent, (object)exception.TargetSite.DeclaringType.FullName);
            builder.AppendLine();
        }

        try
        {
            builder.AppendFormat("{0} HResult", (object)indent, (object)exception.HResult);
            builder.AppendLine();
        }
        catch
        {
        }
        builder.AppendLine();

        if (!string.IsNullOrEmpty(exception.Source))
        {
            builder.AppendFormat(SettingsFile.ConvertChars("", 9), (object)indent, (object)exception.Source);
            builder.AppendLine();
        }

        try
        {
            if (exception.TargetSite != null)
                builder.AppendFormat("{0} TargetSite", (object)indent, (object)exception.TargetSite);
            else
                builder.AppendFormat("{0} TargetSite", (object)indent);
            builder.AppendLine();
        }
        catch
        {
        }

        TypeLoadException typeLoad = exception as TypeLoadException;
        if (typeLoad != null && typeLoad.TypeName != null)
        {
            builder.AppendFormat("{0} TypeName", (object)indent, (object)typeLoad.TypeName);
            builder.AppendLine();
        }

        TypeInitializationException typeInit = exception as TypeInitializationException;
        if (typeInit != null && typeInit.TypeName != null)
        {
            builder.AppendFormat("{0} TypeName", (object)indent, (object)typeInit.TypeName);
            builder.AppendLine();
        }

        FileLoadException fileLoad = exception as FileLoadException;
        if (fileLoad != null)
        {
            if (fileLoad.FileName != null)
            {
                builder.AppendFormat("{0} FileName", (object)indent, (object)fileLoad.FileName);
                builder.AppendLine();
            }
            if (fileLoad.FusionLog != null)
            {
                builder.AppendFormat("{0} FusionLog", (object)indent, (object)fileLoad.FusionLog);
                builder.AppendLine();
            }
        }

        FileNotFoundException fileNotFound = exception as FileNotFoundException;
        if (fileNotFound != null)
        {
            if (fileNotFound.FileName != null)
            {
                builder.AppendFormat("{0} FileName", (object)indent, (object)fileNotFound.FileName);
                builder.AppendLine();
            }
            if (fileNotFound.FusionLog != null)
            {
                builder.AppendFormat("{0} FusionLog", (object)indent, (object)fileNotFound.FusionLog);
                builder.AppendLine();
            }
        }

        // Each Data entry is written on its own line as key = value under a single label line.
        if (exception.Data != null && exception.Data.Count > 0)
        {
            builder.AppendFormat(SettingsFile.ConvertChars("", 9), (object)indent);
            builder.AppendLine();
            foreach (DictionaryEntry entry in exception.Data)
            {
                builder.AppendFormat("{0} {1} = {2}", (object)childIndent, entry.Key, entry.Value);
                builder.AppendLine();
            }
        }

        AppendStackTrace(builder, indent, exception.StackTrace);
    }

    /// <summary>
    /// Splits the trace on CR/LF and writes each non-empty line at lineIndent. When the marker text
    /// is found after the first character, the part before it is cut off; at position 0 or not
    /// found, the line is kept whole.
    /// </summary>
    private static void AppendStackTrace(StringBuilder builder, string indent, string stackTrace)
    {
        try
        {
            if (indent == null)
                indent = "";
            if (builder == null || string.IsNullOrEmpty(stackTrace))
                return;
            string[] lines = stackTrace.Split(LineSeparators, StringSplitOptions.RemoveEmptyEntries);
            if (StringArrays.IsNullOrEmpty(lines))
                return;
            builder.AppendFormat("{0} StackTrace", (object)indent);
            builder.AppendLine();
            string lineIndent = indent + SettingsFile.ConvertChars("", 15);
            for (int index = 0; index < lines.Length; index++)
            {
                string line = lines[index];
                if (string.IsNullOrEmpty(line))
                    continue;
                string text = line;
                int position = text.IndexOf(SettingsFile.ConvertChars("", 15));
                if (position > 0)
                    text = line.Substring(position);
                builder.AppendFormat(SettingsFile.ConvertChars("", 15), (object)lineIndent, (object)text);
                builder.AppendLine();
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Number of handlers currently attached to Logged; 0 when there are none or the count cannot
    /// be read.
    /// </summary>
    public static int SubscriberCount
    {
        get
        {
            try
            {
                if (Logged != null)
                {
                    Delegate[] handlers = Logged.GetInvocationList();
                    if (handlers != null)
                        return handlers.Length;
                }
            }
            catch
            {
            }
            return 0;
        }
    }

    /// <summary>
    /// Removes handlers one by one from the array GetInvocationList returned, so changing Logged
    /// inside the loop does not disturb the iteration.
    /// </summary>
    public static void ClearHandlers()
    {
        try
        {
            if (Logged != null)
            {
                Delegate[] handlers = Logged.GetInvocationList();
                for (int index = 0; index < handlers.Length; index++)
                {
                    Delegate handler = handlers[index];
                    if (handler != null && handler is LogHandler)
                        Logged -= (LogHandler)handler;
                }
            }
        }
        catch
        {
        }
    }

    private static void RaiseLogged(ExportItem item)
    {
        try
        {
            // Copying to a local means an unsubscribe between the check and the call cannot leave
            // a null delegate. Handler exceptions are swallowed so a failing subscriber cannot
            // break a store operation. Null items are skipped.
            LogHandler handler = Logged;
            if (handler != null && item != null)
                handler(null, item);
        }
        catch
        {
        }
    }

    private static void OnLogged(ExportItem item)
    {
        RaiseLogged(item);
    }

    /// <summary>
    /// Info messages use GroupKind.Item0 and error messages use GroupKind.Item7; both go through
    /// the same raise path.
    /// </summary>
    private static void LogInfo(string message)
    {
        OnLogged(new ExportItem(GroupKind.Item0, message));
    }

    private static void LogError(string message)
    {
        OnLogged(new ExportItem(GroupKind.Item7, message));
    }
}
