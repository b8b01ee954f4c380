/*
 * Exposes the parameters of one category to a property grid as a custom type description. The
 * constructor stores the category writer, the parameter-list element and the symbol flag, then
 * calls RefreshData. RefreshData formats the category's XML peer and turns each parameter into a
 * typed descriptor through createParameterDescriptor. It then sorts those descriptors and caches
 * them, each wrapped in a DisplayOnlyPropertyWrapper. GetProperties returns that cached
 * collection, and the other ICustomTypeDescriptor members defer to TypeDescriptor. The collection
 * is rebuilt inside RefreshData, so call it again after the underlying XML changes.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Xml;
using XmlFormManager;

namespace XmlFormDesigner
{
    public class XmlCategoryTypeDescriptor : ICustomTypeDescriptor
    {
        #region Private Member Variables
        private XmlCategoryWriter xmlCategoryWriter;
        private XmlElement xmlParamlist;
        /// <summary>
        /// When false, each parameter peer is deep-cloned and its desc attribute is overwritten
        /// with its name before a descriptor is built. When true, the live peer element is used as
        /// it is.
        /// </summary>
        private bool bViewSymbols;
        #endregion
        public XmlCategoryTypeDescriptor(
            XmlCategoryWriter cat, XmlElement xml_paramlist, bool view_symbols=false)
        {
            xmlCategoryWriter = cat;
            xmlParamlist = xml_paramlist;
            bViewSymbols = view_symbols;
            // Field initializers run before this body, so propertyCollection already exists when
            // RefreshData clears it.
            RefreshData();
        }

        public XmlCategoryWriter Category
        {
            get { return xmlCategoryWriter; }
        }

       public void RefreshData()
        {
            // Clearing first means repeated refreshes replace the entries instead of appending to
            // them. If the writer or its peer is null, the descriptor exposes no properties at
            // all.
            propertyCollection.Clear();

            if (xmlCategoryWriter != null && xmlCategoryWriter.XmlPeer != null)
            {
                xmlCategoryWriter.FormatXml(xmlCategoryWriter.XmlPeer);

                ArrayList arr_peer_prop = new ArrayList();
                // Parameters whose type matches no case come back as null and are dropped here, so
                // they never reach the grid.
                xmlCategoryWriter.ForEachParameter((p) => {
                    var descriptor = createParameterDescriptor(p, xmlParamlist);
                    if (descriptor != null) arr_peer_prop.Add(descriptor);
                });

                // ArrayList.Sort uses the default comparer, so the final order comes from how
                // XmlBaseProperty compares itself. Each element's Order was copied from its
                // parameter writer in createParameterDescriptor.
                arr_peer_prop.Sort();
                // Only non-null XmlBaseProperty instances were added, so the typed foreach cast
                // holds for every element.
                foreach(PropertyDescriptors.XmlDialog.XmlBaseProperty peer in arr_peer_prop)
                {
                    // The grid sees the wrapper, not the typed descriptor, so GetProperties never
                    // hands out a raw XmlBaseProperty.
                    propertyCollection.Add(
                        new DisplayOnlyPropertyWrapper(peer));
                }
            }
        }
        #region Private Member Variables
         /// <summary>
         /// Although declared after the constructor, this initializer runs first. The collection
         /// starts empty, so GetDefaultProperty returns null until a refresh adds entries.
         /// </summary>
         private PropertyDescriptorCollection propertyCollection =
             new PropertyDescriptorCollection(new PropertyDescriptor[] { });
        #endregion

        #region Helper Methods
        // Helper method to create an appropriate PropertyDescriptor for
        // a given parameter.
        private PropertyDescriptors.XmlDialog.XmlBaseProperty createParameterDescriptor(
            XmlParameterWriter pw, XmlElement xml_paramlist)
        {
            PropertyDescriptors.XmlDialog.XmlBaseProperty oreturn = null;
            // A null writer or a writer without a peer yields null, which RefreshData skips.
            if (pw != null && pw.XmlPeer != null)
            {
                XmlElement xml_peer = pw.XmlPeer;
                if (!bViewSymbols)
                {
                    // Deep cloning keeps the desc overwrite out of the live document. For example,
                    // a peer with name="Width" and desc="Frame width" becomes desc="Width" in the
                    // copy only.
                    xml_peer = xml_peer.CloneNode(true) as XmlElement;
                    xml_peer.SetAttribute("desc", xml_peer.GetAttribute("name"));
                }
                // The presence of an "attribute" attribute on the peer chooses the storage model.
                // Element-backed parameters are looked up as param children of the list, and
                // attribute-backed ones as attributes on the list element itself.
                if(xml_peer.Attributes["attribute"] == null)
                {
                    // For pw.Name "Width" the query is param[@name='Width']. If no child matches,
                    // xml_param is null and is passed to the descriptor constructor unchanged.
                    XmlElement xml_param = xml_paramlist.SelectSingleNode(
                        string.Format("{0}[@{1}='{2}']", "param", "name", pw.Name)) as XmlElement;

                    // Matching is by exact, case-sensitive string. An unlisted type leaves oreturn
                    // null, so that parameter is omitted.
                    switch (pw.ParameterType)
                    {
                        case "Boolean":
                            oreturn = new PropertyDescriptors.XmlDialog.XmlBooleanProperty(xml_param, xml_peer);
                            break;
                        case "Choice":
                            oreturn = new PropertyDescriptors.XmlDialog.XmlChoiceProperty(xml_param, xml_peer);
                            break;
                        case "Color":
                            oreturn = new PropertyDescriptors.XmlDialog.XmlGdiColorProperty(xml_param, xml_peer);
                            break;
                        case "Filename":
                            oreturn = new PropertyDescriptors.XmlDialog.XmlFilenameProperty(xml_param, xml_peer);
                            break;
                        case "Foldername":
                            oreturn = new PropertyDescriptors.XmlDialog.XmlFoldernameProperty(xml_param, xml_peer);
                            break;
                        case "Integer":
                            oreturn = new PropertyDescriptors.XmlDialog.XmlIntegerProperty(xml_param, xml_peer);
                            break;
                        case "Logical":
                            oreturn = new PropertyDescriptors.XmlDialog.XmlLogicalProperty(xml_param, xml_peer);
                            break;
                        case "Real":
                            oreturn = new PropertyDescriptors.XmlDialog.XmlRealProperty(xml_param, xml_peer);
                            break;
                        case "Table":
                            oreturn = new PropertyDescriptors.XmlDialog.XmlTableProperty(xml_param, xml_peer);
                            break;
                        case "Text":
                            oreturn = new PropertyDescriptors.XmlDialog.XmlTextProperty(xml_param, xml_peer);
                            break;
                        case "Complex":
                            oreturn = new PropertyDescriptors.XmlDialog.XmlComplexProperty(xml_param, xml_peer);
                            break;
                        case "Bit":
                            oreturn = new PropertyDescriptors.XmlDialog.XmlBitProperty(xml_param, xml_peer);
                            break;
                        case "Font":
                            oreturn = new PropertyDescriptors.XmlDialog.XmlFontProperty(xml_param, xml_peer);
                            break;
                        case "LargeText":
                            oreturn = new PropertyDescriptors.XmlDialog.XmlLargeTextProperty(xml_param, xml_peer);
                            break;
                        case "MultiFile":
                            oreturn = new PropertyDescriptors.XmlDialog.XmlMultiFileProperty(xml_param, xml_peer);
                            break;
                        case "Password":
                            oreturn = new PropertyDescriptors.XmlDialog.XmlPasswordProperty(xml_param, xml_peer);
                            break;
                        case "RelativePath":
                            oreturn = new PropertyDescriptors.XmlDialog.XmlRelativePathProperty(xml_param, xml_peer);
                            break;
                        case "TextComboEx":
                            oreturn = new PropertyDescriptors.XmlDialog.XmlTextComboExProperty(xml_param, xml_peer);
                            break;
                        case "RealComboEx":
                            oreturn = new PropertyDescriptors.XmlDialog.XmlRealComboExProperty(xml_param, xml_peer);
                            break;
                        case "IntegerComboEx":
                            oreturn = new PropertyDescriptors.XmlDialog.XmlIntegerComboExProperty(xml_param, xml_peer);
                            break;
                        case "LogicalComboEx":
                            oreturn = new PropertyDescriptors.XmlDialog.XmlLogicalComboExProperty(xml_param, xml_peer);
                            break;
                        case "InnerText":
                            oreturn = new PropertyDescriptors.XmlDialog.XmlInnerTextProperty(xml_param, xml_peer);
                            break;
                        case "InnerMText":
                            oreturn = new PropertyDescriptors.XmlDialog.XmlInnerMTextProperty(xml_param, xml_peer);
                            break;
                        case "AttrDrawingPoint":
                            oreturn = new PropertyDescriptors.XmlDialog.XmlDrawingPointProperty(xml_param, xml_peer);
                            break;
                        case "AttrDrawingSize":
                            oreturn = new PropertyDescriptors.XmlDialog.XmlDrawingSizeProperty(xml_param, xml_peer);
                            break;
                    }
                }
                else
                {
                    // GetAttributeNode returns null when the list element has no attribute of that
                    // name, and that null goes straight to the descriptor.
                    XmlAttribute xml_param = xml_paramlist.GetAttributeNode(pw.Name);

                    // Attribute-backed types carry an "attr" prefix. An element-style name such as
                    // "Boolean" reaching this switch matches nothing and yields null.
                    switch (pw.ParameterType)
                    {
                        case "attrBoolean":
                            oreturn = new PropertyDescriptors.XmlDialog.XmlAttrBooleanProperty(xml_param, xml_peer);
                            break;
                        case "attrChoice":
                            oreturn = new PropertyDescriptors.XmlDialog.XmlAttrDroplistProperty(xml_param, xml_peer);
                            break;
                         // attrChoiceString is built with the same droplist descriptor as
                         // attrChoice.
                         case "attrChoiceString":
                             oreturn = new PropertyDescriptors.XmlDialog.XmlAttrDroplistProperty(xml_param, xml_peer);
                             break;
                        case "attrFileName":
                            oreturn = new PropertyDescriptors.XmlDialog.XmlAttrFilenameProperty(xml_param, xml_peer);
                            break;
                        case "attrInteger":
                            oreturn = new PropertyDescriptors.XmlDialog.XmlAttrIntegerProperty(xml_param, xml_peer);
                            break;
                        case "attrReal":
                            oreturn = new PropertyDescriptors.XmlDialog.XmlAttrRealProperty(xml_param, xml_peer);
                            break;
                        case "attrText":
                            oreturn = new PropertyDescriptors.XmlDialog.XmlAttrTextProperty(xml_param, xml_peer);
                            break;
                    }
                }
                // The writer back-reference and Order are set only on a descriptor that was
                // actually created. Order carries the parameter's position into the sorted list.
                if(oreturn != null)
                {
                    oreturn.oXmlParameterWiter = pw;
                    oreturn.Order = pw.Order;
                }
            }
            return oreturn;
        }

        /// <summary>
        /// Builds a detached param element owned by doc but not appended anywhere. Its name comes
        /// from the peer, and its value comes from the peer's value child, or is empty when that
        /// child is absent.
        /// </summary>
        private XmlElement createDefaultProperty(XmlDocument doc, XmlElement xml_peer)
        {
            XmlElement node = doc.CreateElement("param");
            string strtype = xml_peer.GetAttribute("type");
            XmlAttribute xmlunit = xml_peer.Attributes["unit"];
            string strunit = xmlunit != null ? xmlunit.InnerText : string.Empty;
            XmlNode xmlvalue = xml_peer.SelectSingleNode("value");
            string strvalue = xmlvalue != null ? xmlvalue.InnerText : string.Empty;
            // Table parameters copy each row's inner XML into new row children and always get
            // value "0", ignoring any unit.
            if (strtype == "Table")
            {
                foreach (XmlNode row in xml_peer.SelectNodes("row"))
                {
                    XmlNode xml = doc.CreateElement("row");
                    xml.InnerXml = row.InnerXml;
                    node.AppendChild(xml);
                }
                node.SetAttribute("name", xml_peer.GetAttribute("name"));
                node.SetAttribute("value", "0");
                return node;
            }
            // Real and Integer values get their unit appended in brackets, so value 12 with unit
            // mm becomes "12 [mm]". A value that already contains "[" is left alone, so the unit
            // is never added twice.
            if (strtype == "Real" || strtype == "Integer")
            {
                if (strunit != string.Empty && strvalue != string.Empty && !strvalue.Contains("["))
                {
                    strvalue = string.Format("{0} [{1}]", strvalue, strunit);
                }
            }
            node.SetAttribute("name", xml_peer.GetAttribute("name"));
            node.SetAttribute("value", strvalue);
            return node;
        }

        /// <summary>
        /// Creates a throwaway "graphic" element holding one attribute, named by the peer's
        /// "attribute" value. It returns that attribute node, which stays owned by the element.
        /// </summary>
        private XmlAttribute createDefaultAttributeProperty(XmlDocument doc, XmlElement xml_peer)
        {
            string strname = xml_peer.GetAttribute("attribute");
            XmlElement node = doc.CreateElement("graphic");
            XmlNode xmlvalue = xml_peer.SelectSingleNode("value");
            string strvalue = xmlvalue != null ? xmlvalue.InnerText : string.Empty;
            node.SetAttribute(strname, strvalue);
            return node.Attributes[strname];
        }

        /// <summary>
        /// "Conditional" maps to CDATA just like "CData". Any other string, including null, falls
        /// to Element.
        /// </summary>
        private XmlNodeType getNodeType(string xmlnodetype)
        {
            switch (xmlnodetype)
            {
                case "attr": return XmlNodeType.Attribute;
                case "CData": return XmlNodeType.CDATA;
                case "Conditional": return XmlNodeType.CDATA;
                default: return XmlNodeType.Element;
            }
        }
        #endregion
        #region ICustomTypeDescriptor Members

        /// <summary>
        /// Passing true for noCustomTypeDesc makes TypeDescriptor use reflection on this class.
        /// Otherwise it would call back into these ICustomTypeDescriptor methods and recurse.
        /// </summary>
        public string GetClassName()
        {
            return TypeDescriptor.GetClassName(this, true);
        }

        public AttributeCollection GetAttributes()
        {
            return TypeDescriptor.GetAttributes(this, true);
        }

        public string GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }

        public TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }

        public EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }

        /// <summary>
        /// Returns the first entry of the sorted collection, or null when no parameter produced a
        /// descriptor.
        /// </summary>
        public PropertyDescriptor GetDefaultProperty()
        {
            if (propertyCollection.Count > 0)
                return propertyCollection[0];

            return null;
        }

        public object GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }

        public EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }

        /// <summary>
        /// The attribute filter is ignored, so filtered and unfiltered requests return the same
        /// cached collection.
        /// </summary>
        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            return propertyCollection;
        }

        public PropertyDescriptorCollection GetProperties()
        {
            return propertyCollection;
        }

        /// <summary>
        /// Every descriptor in the collection is reported as owned by this instance, so the grid
        /// passes this object as the component when getting or setting values.
        /// </summary>
        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            return this;
        }

        #endregion
    }
}
