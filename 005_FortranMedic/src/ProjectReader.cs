/*
 * Checks a project file on disk in steps and records the outcome as a LoadState on the
 * XmlDocumentLoader base. The two-argument constructor takes a version text and a directory, and
 * only versions above 5.3 enable the check. GetFailedState builds the path from that directory and
 * the fixed name in appname, returning early with a distinct state at several checks. It then
 * reads a version marker from the file's first three lines into Label, and after the loader's
 * LoadDocument call it matches the root element's matlab attribute against the requested version
 * through VersionLookup. The shadowing properties hold these results beside the base members of
 * the same names.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;

public class ProjectReader : XmlDocumentLoader
{
    private const string appname = "matlab";

    /// <summary>
    /// Holds the version text given to the two-argument constructor, while base.IsLoaded holds the
    /// bool derived from it.
    /// </summary>
    private string _IsLoaded;
    private string _SourcePath;
    private string _Label;
    /// <summary>
    /// Byte length of the project file, set only once the file is known to exist.
    /// </summary>
    private long? _Description;
    private string _State;
    private string _GetStateMessage;

    public new string IsLoaded { get { return _IsLoaded; } private set { _IsLoaded = value; } }
    public new string SourcePath { get { return _SourcePath; } private set { _SourcePath = value; } }
    public new string Label { get { return _Label; } private set { _Label = value; } }
    public new long? Description { get { return _Description; } private set { _Description = value; } }
    public new string State { get { return _State; } private set { _State = value; } }
    public new string GetStateMessage { get { return _GetStateMessage; } private set { _GetStateMessage = value; } }

    [NonSerialized]
    internal string cachedText;

    // Constructors.
    public ProjectReader()
    {
        base.Initialize();
        base.IsLoaded = false;

        IsLoaded = null;
        SourcePath = "";
        Label = "";
        State = "";
        GetStateMessage = "";
        base.Label = appname;
    }
    public ProjectReader(string fdir, string fname)
    {
        base.Initialize();
        // The second argument becomes base.SourcePath, which GetFailedState uses as the directory
        // combined with base.Label.
        base.SourcePath = fname;
        IsLoaded = fdir;

        // Loading is enabled only for text that Version.TryParse accepts and that compares above
        // 5.3: "5.4" or "5.3.1" gives true, while "5.3", "5" (one component fails to parse) or
        // empty gives false.
        if (String.IsNullOrEmpty(IsLoaded))
        {
            base.IsLoaded = false;
        }
        else if (String.Compare(IsLoaded, "5.3", true) == 0)
        {
            base.IsLoaded = false;
        }
        else if (Version.TryParse(IsLoaded, out Version version) && version > new Version(5, 3))
        {
            base.IsLoaded = true;
        }
        else
        {
            base.IsLoaded = false;
        }

        SourcePath = "";
        Label = "";
        State = "";
        GetStateMessage = "";
        base.Label = appname;
    }


    // Methods.
    public new void Initialize()
    {
        base.State = LoadState.Idle;
    }
    public override LoadState GetFailedState()
    {
        FileInfo ProjectFileInfo;
        bool flag;

        try
        {
            // Work is done only while base.State is Idle, and any other state is returned as is.
            // Repeated calls therefore give the first result until the state is set back to Idle,
            // as Initialize here does.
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
            if (!IsNonEmpty(base.SourcePath))
            {
                base.State = LoadState.Parsed;
                return base.State;
            }

            // Combines base.SourcePath with base.Label, which the constructors set to appname. For
            // example, "proj" gives "proj" plus the separator plus "matlab".
            base.Description = Path.Combine(base.SourcePath, base.Label);
            if (!FileExists(base.Description))
            {
                base.State = LoadState.Validating;
                return base.State;
            }

            base.State = LoadState.Reset;
            ProjectFileInfo = new FileInfo(base.Description);
            if (ProjectFileInfo != null)
            {
                Description = ProjectFileInfo.Length;
            }

            if (CanOpenFile(base.Description))
            {
                base.State = LoadState.Validated;
                return base.State;
            }

            // This call only sets Label; the Saving or Failed choice below depends on the XML
            // attribute and IsLoaded.
            SetMatlabProject(base.Description);
            if (LoadDocument(base.Description))
            {
                return base.State;
            }

            // The attribute value, or null when it is absent, is kept in SourcePath and State and
            // compared with the version text held in IsLoaded.
            SourcePath = SetMatlabProject(document);
            flag = VersionLookup.IsMatch(IsLoaded, SourcePath);
            if (flag)
            {
                base.State = LoadState.Saving;
            }
            else
            {
                base.State = LoadState.Failed;
            }
            State = SourcePath;
            GetStateMessage = VersionLookup.ReadText(IsLoaded);
        }
        catch
        {
            // Any exception in these steps ends in Failed, replacing whatever intermediate state
            // was set.
            base.State = LoadState.Failed;
        }

        return base.State;
    }
    private void SetMatlabProject(string filename)
    {
        string[] matlabs;
        int i;
        string p;
        string marker;
        int pos;
        string v;

        // Read errors are swallowed, leaving Label unchanged.
        try
        {
            if (!String.IsNullOrEmpty(filename) && System.IO.File.Exists(filename))
            {
                matlabs = System.IO.File.ReadAllLines(filename);
                if (matlabs != null)
                {
                    // Only the first match within the first three lines is used. For example, "**
                    // MATLAB Version 7-1 ***" lowercases, matches at position 1, and leaves " 7-1
                    // ***". Removing "***" and replacing dashes with spaces gives " 7 1 ", which
                    // trims to "7 1".
                    for (i = 0; i < 3 && i < matlabs.Length; i++)
                    {
                        p = matlabs[i].ToLower();
                        marker = "* matlab version";
                        pos = p.IndexOf(marker);
                        if (pos >= 0)
                        {
                            v = p.Substring(pos + marker.Length);
                            v = v.Replace("***", "");
                            v = v.Replace('-', ' ');
                            v = v.Trim();
                            Label = v;
                            break;
                        }
                    }
                }
            }
        }
        catch
        {

        }

        return;
    }

    private string SetMatlabProject(XmlDocument projectdoc)
    {
        XmlAttributeCollection atts;
        XmlAttribute att;
        string v;

        try
        {
            if (projectdoc != null)
            {
                if (projectdoc.DocumentElement != null)
                {
                    // Only a root element named VisualStudioProject is examined. The matlab
                    // attribute value is returned only when it contains the lowercase text
                    // "matlab", since Contains is case-sensitive; every other case returns null.
                    if (projectdoc.DocumentElement.Name == "VisualStudioProject")
                    {
                        if ((atts = projectdoc.DocumentElement.Attributes) != null)
                        {
                            if ((att = atts["matlab"]) != null)
                            {
                                v = att.Value;
                                if (v != null && v.Contains("matlab"))
                                {
                                    return v;
                                }
                            }
                            else if ((att = atts["matlab"]) != null)
                            {
                                v = att.Value;
                                if (v != null && v.Contains("matlab"))
                                {
                                    return v;
                                }
                            }
                        }
                    }
                }
            }
        }
        catch
        {

        }

        return null;
    }
}
