using System;
using System.Linq;
using System.Xml;

namespace File47To46
{
    /// <summary>
    /// 4.6 projects have no resource list: each resource of the project's List[@classid='Resource'] becomes a file
    /// component (FileCmp) on the Main canvas, in the 4.7 form that the file component conversion then finishes.
    /// </summary>
    static class ResouceConverter
    {
        public static void Convert(XmlDocument doc)
        {
            var root = doc?.DocumentElement;
            var xml_list = root?.SelectSingleNode("List[@classid='Resource']") as XmlElement;
            if (xml_list == null) return;
            var xml_canvas = root.SelectSingleNode("definitions/Definition[@name='Main']/schematic") as XmlElement;
            if (xml_canvas != null)
            {
                int y = 18;
                foreach (var xml_res in xml_list.SelectNodes("Resource").OfType<XmlElement>())
                {
                    var path = xml_res.GetAttribute("path");
                    if (string.IsNullOrEmpty(path)) continue;
                    var xml_file = doc.CreateElement("FileCmp");
                    xml_file.SetAttribute("classid", "FileCmp");
                    xml_file.SetAttribute("id", xml_res.GetAttribute("id"));
                    xml_file.SetAttribute("x", "18");
                    xml_file.SetAttribute("y", y.ToString());
                    xml_file.SetAttribute("w", "0");
                    xml_file.SetAttribute("h", "0");
                    var xml_params = doc.CreateElement("paramlist");
                    xml_params.AppendChild(Tools.CreateParam(doc, "path", path));
                    xml_file.AppendChild(xml_params);
                    xml_canvas.AppendChild(xml_file);
                    y += 36;
                }
            }
            root.RemoveChild(xml_list);
        }
    }
}
