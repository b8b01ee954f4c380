/*
 * Rewrites a project XML document from the layout of versions 4.7.0 to 5.999.999 into the 4.6.0
 * layout. Convert copies the root into a fresh document and runs a fixed sequence of in-place
 * passes over it. Some passes are local renames and removals, and others are delegated to
 * converter classes. It then stamps the new version on the root.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml;

namespace File47To46 {
  public static class Converter {

    public static XmlDocument Convert(XmlDocument old_doc, Settings settings) {
      if (old_doc == null || old_doc.DocumentElement == null) { throw new Exception("Cannot convert NULL or Empty Document"); }
      // A missing or malformed version attribute makes the Version constructor throw here.
      Version version = new Version(old_doc.DocumentElement.GetAttribute("version"));
      if (version > Constants.Max) { throw new Exception(string.Format("The file version for this converter must be between {0} and {1}", Constants.Min, Constants.Max)); }
      // Older files are returned as the same instance, not as a copy.
      if (version < Constants.Min) { return old_doc; }
      XmlDocument new_doc = new XmlDocument();
      // Importing a deep copy keeps the passes below from changing the caller's document.
      new_doc.AppendChild(new_doc.ImportNode(old_doc.DocumentElement, true));

      ConvertWireBranchTypes(new_doc);
      ConvertStation(new_doc);
      ConvertGraphics(new_doc);
      ConvertResources(new_doc); // must be before layers and script
      ConvertGroups(new_doc);
      ConvertFileComponents(new_doc); // must be before layers
      ConvertLayers(new_doc); // must be second to last
      ConvertScripts(new_doc); // must be last
      ConvertGS(new_doc, settings); // do before saving XML

      new_doc.DocumentElement.SetAttribute("version", "4.6.0");
      return new_doc;
    }

    private static void ConvertWireBranchTypes(XmlDocument doc) {
      foreach (XmlElement e in doc.SelectNodes("descendant::Wire[@classid='Branch']")) {
        e.SetAttribute("classid", "WireBranch");
      }
    }
    private static void ConvertStation(XmlDocument doc) {
      foreach (XmlElement e in doc.SelectNodes("descendant::Definition[@name='DS']")) {
        e.SetAttribute("name", "Station");
      }
    }

    private static void ConvertGraphics(XmlDocument doc) {
      foreach (XmlElement e in doc.SelectNodes("descendant::Definition")) {
        // Only the first graphics child and the first svg child are examined. An existing svg is
        // dropped before the converted one is appended.
        XmlElement gx = e.SelectSingleNode("graphics") as XmlElement;
        if (gx != null) {
          XmlElement svg = e.SelectSingleNode("svg") as XmlElement;
          if (svg != null) { e.RemoveChild(svg); }
          svg = GraphicsConverter.Convert(doc, gx);
          e.AppendChild(svg);
          e.RemoveChild(gx);
        }
      }
    }

    private static void ConvertFileComponents(XmlDocument doc) {
      foreach (XmlElement e in doc.SelectNodes("descendant::FileCmp")) {
        XmlElement parameters = Tools.SelectParamlist(e);
        if (parameters != null) {
          XmlElement path = Tools.SelectParam(parameters, "path");
          if (path != null) {
            // The path parameter's value becomes the element's name. The parameter list is then
            // removed even when no path was found.
            e.SetAttribute("name", path.GetAttribute("value"));
          }
          e.RemoveChild(parameters);
        }
      }
    }
    private static void ConvertResources(XmlDocument doc) {
      ResouceConverter.Convert(doc);
    }

    private static void ConvertGroups(XmlDocument doc) {
      // Every grouping element is deleted outright, along with its children.
      foreach (XmlElement e in doc.SelectNodes("descendant::grouping")) {
        e.ParentNode.RemoveChild(e);
      }
    }

    private static void ConvertLayers(XmlDocument doc) {
      LayerConverter.Convert(doc);
    }

    private static void ConvertScripts(XmlDocument doc) {
      foreach (XmlElement e in doc.SelectNodes("descendant::Definition")) {
        // Only the first script child of each Definition is passed on.
        XmlElement ex = e.SelectSingleNode("script") as XmlElement;
        if (ex != null) {
          ScriptConverter.Convert(doc, ex);
        }
      }
    }

    private static void ConvertGS(XmlDocument doc, Settings settings) {
      GlobalSubstitutions.Convert(doc, settings);
    }
  }
}
