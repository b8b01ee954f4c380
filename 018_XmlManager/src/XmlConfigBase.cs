using System;
using System.Xml;

public class PersistAttribute : Attribute
{
  public PersistAttribute ()
  {
  }
}

public abstract class XmlConfigBase
{
  protected const int UnsetIndex = -1;

  protected const uint MaxUnsigned = 4294967295U;

  protected const string UnknownValue = "Unknown";

  public const string DefaultVersionText = "0.0.0";

  protected const string DateTimeFormat = "yyyy/MM/dd HH:mm:ss";

  protected bool isLoaded;

  protected Version version = new Version (0, 0, 0, 0);

  protected XmlNode sectionNode;

  public abstract void EnsureLoaded ();

  public abstract void Save ();

  public abstract void Load ();

  public virtual void Prepare ()
  {
    this.EnsureLoaded ();
  }

  /// <summary>
  /// Binds sectionNode to the given node when its Name matches, otherwise to the first match of
  /// xpath beneath it, and throws when neither yields a node; every Save or Load in a subclass
  /// depends on this having succeeded.
  /// </summary>
  protected void
  FindNode (XmlNode node, string name, string xpath)
  {
    // Cleared first so a failed lookup leaves null instead of a node bound by an earlier call.
    this.sectionNode = null;
    // Any exception from the lookup, such as a malformed XPath, is swallowed and then reported by
    // the not-found exception below.
    try
    {
      if (node != null)
      {
        if (node.Name == name)
        {
          this.sectionNode = node;
        }
        else
        {
          XmlNode xmlNode = node.SelectSingleNode (xpath);
          if (xmlNode != null)
            this.sectionNode = xmlNode;
        }
      }
    }
    catch
    {
    }
    if (this.sectionNode == null)
      throw new Exception ("Required node \"" + name + "\" not found in XML.");
  }

  /// <summary>
  /// Null becomes an empty string, a DateTime uses the fixed year-first pattern, and any other
  /// value goes through Convert.ToString.
  /// </summary>
  protected static string
  FormatValue (object value)
  {
    if (value == null)
      return "";
    if (value.GetType () == typeof (DateTime))
    {
      DateTime dateTime = (DateTime) value;
      return dateTime.ToString ("yyyy/MM/dd HH:mm:ss");
    }
    return Convert.ToString (value);
  }

  public static string NormalizeText (string text)
  {
    return TagResolver.ParseVersionTag (text);
  }
}

public class AppSettings2 : XmlConfigBase
{
  private const long NoNumber = -1;

  private const long ReservedValue = 5;

  [Persist]
  public string PrimaryText;

  [Persist]
  public string SecondaryText;

  public static readonly string SectionName;

  public string Name { get; private set; }

  /// <summary>
  /// Stored in the Time child element; a missing node, missing element, blank text, unparsable
  /// text, zero or a negative number all read back as -1.
  /// </summary>
  public long Number
  {
    get
    {
      try
      {
        if (this.sectionNode == null)
          return -1L;
        XmlNode node = XmlHelper.FindChildNode (this.sectionNode, "Time");
        if (node == null)
          return -1L;
        string s = XmlHelper.GetNodeValue (node);
        if (string.IsNullOrEmpty (s))
          return -1L;
        s = s.Trim ();
        if (string.IsNullOrEmpty (s))
          return -1L;
        long num = -1L;
        if (!long.TryParse (s, out num))
          return -1L;
        if (num <= 0L)
          return -1L;
        return num;
      }
      catch
      {
        return -1L;
      }
    }
    set
    {
      // Non-positive values are stored as -1, matching what the getter returns for them; without a
      // bound node the assignment is silently dropped.
      if (value <= 0L)
        value = -1L;
      if (this.sectionNode != null)
        XmlHelper.AddElement (this.sectionNode, "Time", value.ToString (), true);
    }
  }

  public AppSettings2 ()
  {
    this.sectionNode = (XmlNode) null;
    this.Name = "";
    this.PrimaryText = "";
    this.SecondaryText = "";
    this.isLoaded = false;
  }

  /// <summary>
  /// Fills Name from the current OS user only once; because Load also sets isLoaded, a user name
  /// read from XML is not overwritten by a later call.
  /// </summary>
  public override void EnsureLoaded ()
  {
    if (this.isLoaded)
      return;
    this.Name = AppSettings2.GetUserName ();
    this.isLoaded = true;
  }

  /// <summary>
  /// Must run before Save or Load, which throw while no section node is bound.
  /// </summary>
  public void BindNode (XmlNode node)
  {
    this.FindNode (node, StringTable4.Value06, StringTable4.Value07);
  }

  /// <summary>
  /// Writes the same three elements that Load reads, into the bound section node.
  /// </summary>
  public override void Save ()
  {
    if (this.sectionNode == null)
      throw new Exception ("6\u000f");
    XmlHelper.AddElement (this.sectionNode, "User", this.Name, true);
    XmlHelper.AddElement (this.sectionNode, "PrimaryText", this.PrimaryText, true);
    XmlHelper.AddElement (this.sectionNode, "SecondaryText", this.SecondaryText, true);
  }

  /// <summary>
  /// Each value is replaced only when its element exists, so missing elements keep their current
  /// values, such as the empty strings set by the constructor.
  /// </summary>
  public override void Load ()
  {
    if (this.sectionNode == null)
      throw new Exception ();
    XmlNode node = XmlHelper.FindChildNode (this.sectionNode, "User");
    if (node != null)
      this.Name = XmlHelper.GetNodeValue (node);
    node = XmlHelper.FindChildNode (this.sectionNode, "PrimaryText");
    if (node != null)
      this.PrimaryText = XmlHelper.GetNodeValue (node);
    node = XmlHelper.FindChildNode (this.sectionNode, "SecondaryText");
    if (node != null)
      this.SecondaryText = XmlHelper.GetNodeValue (node);
    this.isLoaded = true;
  }

  public static string GetUserName ()
  {
    return Environment.UserName;
  }

  static AppSettings2 ()
  {
    AppSettings2.SectionName = StringTable4.Value06;
  }
}
