/*
 * Compares two XML elements and returns the result as a DataTable. The public overload reparses
 * each element's outer XML into an XDocument and passes the roots to the internal overload, which
 * fills in default options and runs ComparatorEngine.
 */
using System;
using System.Xml;
using System.Xml.Linq;
using System.Data;

namespace Xml_Comparator
{
    public class ComparatorEx
    {
        public static DataTable compareXML(XmlElement primarySchematic, XmlElement secondarySchematic, ComparatorOptions options = null)
        {
            // Any exception from parsing or from the engine is caught here, so callers get null
            // instead of an exception.
            try
            {
                XDocument primary_xdoc = XDocument.Parse(primarySchematic.OuterXml);
                XDocument secondary_xdoc = XDocument.Parse(secondarySchematic.OuterXml);

                return compareXML(primary_xdoc.Root, secondary_xdoc.Root, options);
            }
            catch (Exception)
            {
            }
            return null;
        }
        internal static DataTable compareXML(XElement primarySchematic, XElement secondarySchematic, ComparatorOptions options = null)
        {
            // A null options argument falls back to the constructor defaults.
            if (options == null)
            {
                options = new ComparatorOptions();
            }

            ComparatorEngine engine = new ComparatorEngine(primarySchematic, secondarySchematic, options);
            return engine.Execute();
        }
    }
}
