// Stand-in for PSCAD's ManagedTools.Clipboard.ClipboardV5 (outside library, not available).
// Puts an XML element on the system clipboard (through Windows Forms) as text and reads it back.
using System;
using System.Windows.Forms;
using System.Xml;

namespace ManagedTools.Clipboard
{
  public static class ClipboardV5
  {
    /// <summary>Places the element's XML on the clipboard.</summary>
    public static void SetClipboardData(XmlElement data)
    {
      System.Windows.Forms.Clipboard.SetText(data.OuterXml);
    }

    /// <summary>Returns the XML element on the clipboard, or null if the clipboard holds no XML.</summary>
    public static XmlElement GetClipboardData()
    {
      if (!System.Windows.Forms.Clipboard.ContainsText()) return null;
      XmlDocument doc = new XmlDocument();
      try
      {
        doc.LoadXml(System.Windows.Forms.Clipboard.GetText());
      }
      catch (XmlException)
      {
        return null;
      }
      return doc.DocumentElement;
    }

    /// <summary>Returns the classid of the XML element on the clipboard, or an empty string.</summary>
    public static string GetClipboardDataType()
    {
      XmlElement data = GetClipboardData();
      return data == null ? string.Empty : data.GetAttribute("classid");
    }
  }
}
