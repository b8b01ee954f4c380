/*
 * Holds static software information: debug and trace flags, both set false in the static
 * constructor, plus version, revision and branch strings obtained from ScopeNames.DecodeText and
 * copied into the public Version and Revision fields.
 */
using System.Management;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Security.Cryptography;

#region Informations

/// <summary>
/// Informations sur le logiciel
/// </summary>
public static class SoftwareInfo
{
    public static bool DebugEnabled;

    public static bool TraceEnabled;

    private static readonly string version;

    private static readonly string revision;

    private static readonly string branche;

    public static readonly string Version;

    public static readonly string Revision;

    static SoftwareInfo()
    {
        DebugEnabled = false;
        TraceEnabled = false;
        version = ScopeNames.DecodeText("", 2);
        revision = ScopeNames.DecodeText("", 2);
        branche = ScopeNames.DecodeText("", 2);
        // These copies come after the private assignments, so they take the values just obtained.
        Version = version;
        Revision = revision;
    }
}

#endregion
