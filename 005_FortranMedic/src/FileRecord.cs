using System;
using System.IO;

public class FileRecord : XmlDocumentLoader
{
    private bool atLeastMinimum;

    private string filePath;

    private string lastWriteTime;

    private string sourcePath;

    private string label;

    private int matchCount;

    private long? fileLength;

    private bool hasMarker;

    [NonSerialized]
    internal string scratch;

    public string FilePath()
    {
        return this.filePath;
    }

    private void SetFilePath(string value)
    {
        this.filePath = value;
    }

    public string IsLoaded()
    {
        return this.lastWriteTime;
    }

    private void SetLastWriteTime(string value)
    {
        this.lastWriteTime = value;
    }

    public string SourcePath()
    {
        return this.sourcePath;
    }

    private void SetSourcePath(string value)
    {
        this.sourcePath = value;
    }

    public string Label()
    {
        return this.label;
    }

    private void SetLabel(string value)
    {
        this.label = value;
    }

    public int Description()
    {
        return this.matchCount;
    }

    private void SetMatchCount(int value)
    {
        this.matchCount = value;
    }

    public long? State()
    {
        return this.fileLength;
    }

    private void SetFileLength(long? value)
    {
        this.fileLength = value;
    }

    public bool GetStateMessage()
    {
        return this.hasMarker;
    }

    private void SetHasMarker(bool value)
    {
        this.hasMarker = value;
    }

    public FileRecord()
    {
        int key = 17;
        base.Initialize();
        this.SetFilePath(null);
        this.atLeastMinimum = false;
        this.SetLastWriteTime(TimestampForm.DecodeString("", key));
        this.SetSourcePath("");
        this.SetLabel("");
        this.SetMatchCount(0);
        this.SetHasMarker(false);
    }

    public FileRecord(string sourcePath, string filePath)
    {
        int key = 10;
        base.Initialize();
        base.SourcePath = sourcePath;
        this.SetFilePath(filePath);
        this.atLeastMinimum = (string.Compare(this.FilePath(), TimestampForm.DecodeString("", key)) >= 0);
        string text;
        if (this.atLeastMinimum)
        {
            text = TimestampForm.DecodeString("", key);
        }
        else
        {
            text = TimestampForm.DecodeString("", key);
        }
        base.Label = text;
        this.SetLastWriteTime(TimestampForm.DecodeString("", key));
        this.SetSourcePath("");
        this.SetLabel("");
        this.SetMatchCount(0);
        this.SetHasMarker(false);
        if (string.Compare(this.FilePath(), TimestampForm.DecodeString("", key)) == 0
            || string.Compare(this.FilePath(), TimestampForm.DecodeString("", key)) == 0
            || string.Compare(this.FilePath(), TimestampForm.DecodeString("", key)) == 0
            || string.Compare(this.FilePath(), TimestampForm.DecodeString("", key)) == 0
            || string.Compare(this.FilePath(), TimestampForm.DecodeString("", key)) == 0
            || (string.Compare(this.FilePath(), TimestampForm.DecodeString("", key)) >= 0
                && string.Compare(this.FilePath(), TimestampForm.DecodeString("", key)) <= 0))
        {
            base.IsLoaded = true;
            return;
        }
        base.IsLoaded = false;
    }

    public void Initialize()
    {
        base.State = LoadState.Idle;
    }

    public override LoadState GetFailedState()
    {
        int key = 1;
        try
        {
            if (base.State != LoadState.Idle)
            {
                return base.State;
            }
            if (!base.IsLoaded)
            {
                base.State = LoadState.Loaded;
                return base.State;
            }
            base.State = LoadState.Failed;
            if (string.IsNullOrEmpty(this.FilePath()))
            {
                base.State = LoadState.Loading;
                return base.State;
            }
            if (!base.IsNonEmpty(base.SourcePath))
            {
                base.State = LoadState.Parsed;
                return base.State;
            }
            base.Description = Path.Combine(base.SourcePath, base.Label);
            if (!base.FileExists(base.Description))
            {
                base.State = LoadState.Validating;
                return base.State;
            }
            FileInfo info = new FileInfo(base.Description);
            if (info != null)
            {
                this.SetFileLength(info.Length);
            }
            base.State = LoadState.Reset;
            if (base.CanOpenFile(base.Description))
            {
                base.State = LoadState.Validated;
                return base.State;
            }
            this.UpdateLastWriteTime(base.Description);
            base.State = LoadState.Saving;
            string[] lines = File.ReadAllLines(base.Description);
            this.SetMatchCount(0);
            if (lines != null)
            {
                for (int index = 0; index < lines.Length; index++)
                {
                    string line = lines[index].ToLower();
                    if (line.Contains(TimestampForm.DecodeString("", key)))
                    {
                        this.SetMatchCount(this.Description() + 1);
                    }
                    if (!this.atLeastMinimum
                        && (line.Contains(TimestampForm.DecodeString("", key))
                            || line.Contains(TimestampForm.DecodeString("", key))
                            || line.Contains(TimestampForm.DecodeString("", key))))
                    {
                        this.SetHasMarker(true);
                    }
                }
            }
            if (this.atLeastMinimum && base.LoadDocument(base.Description))
            {
                return base.State;
            }
            base.State = EntryLookup.HasValueIn(this.FilePath(), lines) ? LoadState.Saving : LoadState.Failed;
            string text = StringArrayUtils.JoinValues(lines);
            this.SetSourcePath(DateHeaderParser.ExtractFromXml(text));
            this.SetLabel(EntryLookup.GetName(this.FilePath()));
        }
        catch
        {
        }
        return base.State;
    }

    private void UpdateLastWriteTime(string path)
    {
        int key = 19;
        this.SetLastWriteTime("");
        try
        {
            DateTime lastWriteTime = new DateTime(0L);
            lastWriteTime = File.GetLastWriteTime(base.Description);
            this.SetLastWriteTime(lastWriteTime.ToString(TimestampForm.DecodeString("", key)));
        }
        catch
        {
        }
    }
}
