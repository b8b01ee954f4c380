using System;
using System.IO;

public class LogWriter : XmlDocumentLoader {

    private static readonly String bits = "ft";
    private static readonly Version tolerant_ver = new Version(4, 4);
    [NonSerialized]
    internal String cachedContent;

    public LogWriter() : base() {
        this.Initialize();
        base.IsLoaded = false;
        base.Label = bits;
    }

    public LogWriter(ExportTarget target, String version, String installDir) : base () {
        this.Initialize();
        base.IsLoaded = false;
        if (PlatformExtensions.IsDomainRole(target)) {
            Version ve = null;
            if (System.Version.TryParse(version, out ve)) {
                if (ve.CompareTo(tolerant_ver) >= 0) {
                    base.IsLoaded = true;
                }
            }
        }
        base.SourcePath = installDir;
        base.Label = bits;
        if (String.IsNullOrEmpty(base.SourcePath)) {
            base.Description = "";
        } else {
            base.Description = System.IO.Path.Combine(installDir, base.Label);
        }
    }

    public override LoadState GetFailedState() {
        try {
            do {
                if (base.State != LoadState.Idle) { break; }
                if (base.IsLoaded) { } else { base.State = LoadState.Loaded; break; }
                base.State = LoadState.Failed;
                if (base.HasNonEmptyValue(base.Description)) { } else { base.State = LoadState.Parsed; break; }
                if (base.FileExists(base.Description)) { } else { base.State = LoadState.Validating; break; }
                base.State = LoadState.Reset;
                if (base.CanOpenFile(base.Description)) { base.State = LoadState.Validated; break; }
                base.LoadDocument(base.Description);
            } while (false);
        } catch (Exception) {
            base.State = LoadState.Failed;
        }
        return base.State;
    }
}
