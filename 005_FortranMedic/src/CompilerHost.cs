using System;
using System.IO;
using System.Xml;

public class CompilerHost : XmlDocumentLoader {

    private ExportTarget target;
    private String stateText;
    private String initializeText;
    [NonSerializedAttribute]
    internal String cachedText;

    public new String State {
        get {
            return this.stateText;
        }
        private set {
            this.stateText = value;
        }
    }

    public new Version GetStateMessage {
        get {
            Version res0 = null;
            try {
                String text = this.State;
                if (!String.IsNullOrEmpty(text)) {
                    text = text.Trim();
                }
                if (!String.IsNullOrEmpty(text)) {
                    res0 = new Version(text);
                }
            } catch (Exception) {
                res0 = null;
            }
            return res0;
        }
    }

    public new String Initialize {
        get {
            return this.initializeText;
        }
        private set {
            this.initializeText = value;
        }
    }

    public CompilerHost() {
        this.target = ExportTarget.Value0;
        this.Label = null;
        base.State = LoadState.Idle;
        this.State = "";
        this.Initialize = "";
    }

    public CompilerHost(ExportTarget target, String sourcePath) {
        int stringKey = 4;
        this.target = target;
        base.SourcePath = sourcePath;
        base.State = LoadState.Idle;
        this.State = "";
        if (PlatformExtensions.IsCoreRole(this.target)) {
            base.Label = TimestampForm.DecodeString("", stringKey);
        } else {
            base.Label = TimestampForm.DecodeString("", stringKey);
        }
    }

    public override LoadState GetFailedState() {
        XmlDocument document = null;
        StreamReader reader = null;
        int stringKey = 15;
        try {
            if (base.State != LoadState.Idle) {
                return base.State;
            }
            base.State = LoadState.Failed;
            if (!this.IsNonEmpty(this.SourcePath)) {
                base.State = LoadState.Parsed;
                return base.State;
            }
            this.Description = Path.Combine(this.SourcePath, this.Label);
            if (!this.FileExists(this.Description)) {
                base.State = LoadState.Validating;
                return base.State;
            }
            base.State = LoadState.Reset;
            if (this.CanOpenFile(this.Description)) {
                base.State = LoadState.Validated;
                return base.State;
            }
            if (PlatformExtensions.IsEssentialRole(this.target)) {
                try {
                    try {
                        FileInfo file = new FileInfo(this.Description);
                        reader = file.OpenText();
                        String line = reader.ReadLine();
                        if (!String.IsNullOrEmpty(line)) {
                            String marker = TimestampForm.DecodeString("", stringKey);
                            int index = line.IndexOf(marker, StringComparison.InvariantCultureIgnoreCase);
                            if (index >= 0) {
                                line = line.Substring(index + marker.Length);
                            }
                            if (!String.IsNullOrEmpty(line)) {
                                line = line.Trim();
                            }
                            if (!String.IsNullOrEmpty(line)) {
                                this.State = line;
                            }
                        }
                    } catch (Exception) {
                    }
                } finally {
                    if (reader != null) {
                        reader.Close();
                    }
                }
                return base.State;
            }
            document = new XmlDocument();
            try {
                document.Load(this.Description);
            } catch (XmlException) {
                base.State = LoadState.InvalidXml;
                return base.State;
            } catch (Exception) {
                base.State = LoadState.Failed;
                return base.State;
            }
            try {
                String path = document.DocumentElement.Attributes["Path"].Value;
                if (!String.IsNullOrEmpty(path)) {
                    path = path.Trim();
                }
                if (!String.IsNullOrEmpty(path)) {
                    this.State = path;
                }
            } catch (Exception) {
            }
            this.Initialize = TimestampForm.DecodeString("", stringKey);
            try {
                XmlNode node = document.DocumentElement.SelectSingleNode("settings");
                if (node != null) {
                    XmlAttributeCollection attributes = node.Attributes;
                    if (attributes != null) {
                        XmlAttribute attribute = attributes[TimestampForm.DecodeString("", stringKey)];
                        if (attribute != null) {
                            String value = attribute.Value;
                            if (!String.IsNullOrEmpty(value)) {
                                String[] parts = value.Split(new char[] { ',' });
                                if (!PathSplitter.IsNullOrEmpty(parts) && parts.Length >= 2 && parts[1] != null) {
                                    String stamp = parts[1].Trim();
                                    if (!String.IsNullOrEmpty(stamp)) {
                                        DateTime time = UnixTimeConverter.FromUnixTimeLocal(uint.Parse(stamp));
                                        this.Initialize = time.ToString(TimestampForm.DecodeString("", stringKey));
                                    }
                                }
                            }
                        }
                    }
                }
            } catch (Exception) {
            }
        } catch (Exception) {
            base.State = LoadState.Failed;
        }
        return base.State;
    }
}
