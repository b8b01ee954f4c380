/*
 * Derives an identifier for an XML element and decides whether elements and attributes pass the
 * filters in the ComparatorOptions given to the constructor. getElementID tries the AT_NAME
 * attribute, then AT_DEFN, then the alias ComparatorConstants.getClassIDAlias gives for
 * AT_CLASSID, and finally the element name. The component overloads apply the same lookup to the
 * element ComparatorConstants.getComponent returns.
 */
using System;
using System.Xml.Linq;

namespace Xml_Comparator
{
    class ComparatorHelper
    {
        protected ComparatorOptions coOptions;

        public ComparatorHelper(ComparatorOptions options)
        {
            coOptions = options;
        }

        public string getElementID(XElement element)
        {
            string id = (string)element.Attribute(ComparatorConstants.AT_NAME);
            if (String.IsNullOrEmpty(id))
            {
                id = (string)element.Attribute(ComparatorConstants.AT_DEFN);
            }
            if (String.IsNullOrEmpty(id))
            {
                id = ComparatorConstants.getClassIDAlias((string)element.Attribute(ComparatorConstants.AT_CLASSID));
            }
            if (String.IsNullOrEmpty(id))
            {
                // As a last fallback, FilterNamespace gives the local name; otherwise the full
                // XName string is used, which for a namespaced element includes the namespace in
                // braces.
                id = coOptions.FilterNamespace ? element.Name.LocalName : element.Name.ToString();
            }
            // Drops everything up to the first colon, so "ns:Panel" becomes "Panel" and "a:b:c"
            // becomes "b:c". A colon at index 0 is left in place.
            if (coOptions.FilterNamespace && !String.IsNullOrEmpty(id))
            {
                int index = id.IndexOf(":");
                if (index > 0)
                {
                    id = id.Substring(index + 1);
                }
            }
            return id;
        }
        public string getComponentID(XElement element)
        {
            return getElementID(ComparatorConstants.getComponent(element));
        }
        public string getComponentID(XAttribute attr)
        {
            return getElementID(ComparatorConstants.getComponent(attr));
        }
        public ComparatorOptions Options { get { return coOptions; } }

        public bool isIncluded(XElement element)
        {
            // An element with AT_CLASSID is judged only by the classid filter. The element-name
            // filter applies only when that attribute is absent.
            if (element.Attribute(ComparatorConstants.AT_CLASSID) != null)
            {
                string classid = element.Attribute(ComparatorConstants.AT_CLASSID).Value;
                return !Options.getFilterClassid(classid);
            }
            else if (element.Name != null)
            {
                string name = element.Name.ToString();
                return !Options.getElementFilter(name);
            }
            return true;
        }
        public bool isIncluded(XAttribute attribute)
        {
            return !Options.getFilterAttribute(attribute.Name.ToString());
        }
    }
}
