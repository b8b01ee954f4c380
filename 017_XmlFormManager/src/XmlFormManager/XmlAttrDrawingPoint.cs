/*
 * Describes a drawing-point parameter whose x and y values live in two named XML attributes rather
 * than in the parameter's own value. It is registered for lookup under the serial name
 * "AttrDrawingPoint". CreateXml builds a new node with default targets "x,y", limits of ±1000 and
 * a snap of 1. ParseXml reads these settings back, splitting the "attributes" list into AttributeX
 * and AttributeY, and FormatXml writes them out again. The ShouldSerialize methods report changes
 * to the property grid through HasPropertyChanged.
 */
using System;
using System.Xml;
using System.ComponentModel;

namespace XmlFormManager
{
    /// <summary>
    /// The descriptor class for a drawing point whose x and y values are stored
    /// in attributes instead of a parameter.
    /// </summary>
    [SerializeParameter("AttrDrawingPoint")]
    [AddMenuItem("(Experimental) Drawing Point", 40, AccessLevel.Experimental, "New Point property that targets an attribute instead of a parameter")]
    public class XmlAttrDrawingPoint : XmlParameterWriter
    {
        // Pre-Defined Attribute Targets.
        protected const Int32 DefaultMin = Int32.MinValue;
        protected const Int32 DefaultMax = Int32.MaxValue;

        #region DefaultMember
        /// <summary>
        /// Backing store for Attributes, which holds the raw comma-separated target list as read
        /// from XML.
        /// </summary>
        protected string sAttributes;
        #endregion

        /// <summary>
        /// Writes the same RawValue into both target attributes of the paramlist element. A target
        /// with a null or empty name is skipped rather than creating an unnamed attribute.
        /// </summary>
        public override XmlNode FormatDefaultParamlist(XmlElement xml_paramlist)
        {
            // Only set an attribute if it is actually named.
            if (!String.IsNullOrEmpty(AttributeX))
                xml_paramlist.SetAttribute(AttributeX, this.RawValue);
            if (!String.IsNullOrEmpty(AttributeY))
                xml_paramlist.SetAttribute(AttributeY, this.RawValue);

            return xml_paramlist;
        }

        /// <summary>
        /// Create an XmlElement representing a valid xml Node for this class.
        /// </summary>
        public static XmlElement CreateXml(XmlDocument doc, String name, Type type)
        {
            // Create the default node
            XmlElement xmlNode = XmlParameterWriter.CreateXml(doc, name, type, "0");

            // Defaults chosen so that ParseXml finds every attribute it parses and can split "x,y"
            // into AttributeX = "x" and AttributeY = "y".
            xmlNode.SetAttribute("attributes", "x,y");
            xmlNode.SetAttribute("minx", "-1000");
            xmlNode.SetAttribute("maxx", "1000");
            xmlNode.SetAttribute("miny", "-1000");
            xmlNode.SetAttribute("maxy", "1000");
            xmlNode.SetAttribute("snap", "1");

            // Return the complete node.
            return xmlNode;
        }

        /// <summary>
        /// Adds nothing of its own. All translation is done by the base class.
        /// </summary>
        public override void TranslateXml(XmlElement xml)
        {
            // Base handles hidden properties.
            base.TranslateXml(xml);
        }

        public override void ParseXml(XmlElement xml)
        {
            if (xml != null)
            {
                Attributes = xml.GetAttribute("attributes");
                // GetAttribute returns an empty string for a missing attribute, and Int32.Parse
                // rejects that with a FormatException. A node therefore needs all five numeric
                // attributes, as CreateXml writes them.
                MinX = Int32.Parse(xml.GetAttribute("minx"));
                MinY = Int32.Parse(xml.GetAttribute("miny"));
                MaxX = Int32.Parse(xml.GetAttribute("maxx"));
                MaxY = Int32.Parse(xml.GetAttribute("maxy"));
                Snap = Int32.Parse(xml.GetAttribute("snap"));

                // Parse the x and y attributes.
                if (Attributes != String.Empty && Attributes.Contains(","))
                {
                    String[] targets = Attributes.Split(new char[] { ',' });
                    AttributeX = targets[0];
                    AttributeY = targets[1];
                }
            }

            // Runs after this class's own fields are read, even when xml is null, so the base
            // class sees the node last.
            base.ParseXml(xml);
        }

        public override void FormatXml(XmlElement xml)
        {
            // The base attributes are written first, then this class's attributes on the same
            // element.
            base.FormatXml(xml);
            if (xml != null)
            {
                // Rebuilds the list from the two names. For example, AttributeX "px" and
                // AttributeY "py" give "px,py", which ParseXml splits back the same way. Null
                // names give ",", which splits into two empty targets.
                xml.SetAttribute("attributes", string.Format("{0},{1}", AttributeX, AttributeY));
                xml.SetAttribute("minx", MinX.ToString());
                xml.SetAttribute("miny", MinY.ToString());
                xml.SetAttribute("maxx", MaxX.ToString());
                xml.SetAttribute("maxy", MaxY.ToString());
                xml.SetAttribute("snap", Snap.ToString());
            }
        }

        #region Serialized Properties

        /// <summary>
        /// Hidden from the grid, because the targets are edited through AttributeX and AttributeY
        /// instead.
        /// </summary>
        [DisplayName("Attribute Name")]
        [Category("Data")]
        [Browsable(false)]
        [ReadOnly(false)]
        [Description("This property is the attribute which is edited by this parameter")]
        public override string AttributeName { get; set; }

        /// <summary>
        /// Hidden from the grid and kept separate from AttributeX and AttributeY. Only ParseXml
        /// splits it; setting it does not update the two names.
        /// </summary>
        [DisplayName("Attributes")]
        [Category("Data")]
        [Browsable(false)]
        [ReadOnly(false)]
        [Description("This property is the attribute which is edited by this parameter")]
        public string Attributes { get { return sAttributes; } set { sAttributes = value; } }

        [DisplayName("AttributeX")]
        [Category("Data")]
        [Browsable(true)]
        [ReadOnly(false)]
        [Description("X-value of the drawing point")]
        public string AttributeX { get; set; }

        [DisplayName("AttributeY")]
        [Category("Data")]
        [Browsable(true)]
        [ReadOnly(false)]
        [Description("Y-value of the drawing point")]
        public string AttributeY { get; set; }

        [DisplayName("Minimum X Value")]
        [Category("Data")]
        [Browsable(true)]
        [ReadOnly(false)]
        [Description("Lower limit for x values")]
        public Int32 MinX { get; set; }

        [DisplayName("Minimum Y Value")]
        [Category("Data")]
        [Browsable(true)]
        [ReadOnly(false)]
        [Description("Lower limit for y values")]
        public Int32 MinY { get; set; }

        [DisplayName("Maximum X Value")]
        [Category("Data")]
        [Browsable(true)]
        [ReadOnly(false)]
        [Description("Upper limit for x values")]
        public Int32 MaxX { get; set; }

        [DisplayName("Maximum Y Value")]
        [Category("Data")]
        [Browsable(true)]
        [ReadOnly(false)]
        [Description("Upper limit for y values")]
        public Int32 MaxY { get; set; }  

        [DisplayName("Snap Grid")]
        [Category("Data")]
        [Browsable(true)]
        [ReadOnly(false)]
        [Description("Snap coordinates to grid")]
        public Int32 Snap { get; set; }  

        /// <summary>
        /// By the property-grid naming convention, each ShouldSerialize method decides whether its
        /// property shows as changed and can be reset. Here each one asks HasPropertyChanged about
        /// the property with that exact name.
        /// </summary>
        public bool ShouldSerializeAttributeX() { return HasPropertyChanged("AttributeX"); }
        public bool ShouldSerializeAttributeY() { return HasPropertyChanged("AttributeY"); }
        public bool ShouldSerializeAttributes() { return HasPropertyChanged("Attributes"); }
        public bool ShouldSerializeMinX() { return HasPropertyChanged("MinX"); }
        public bool ShouldSerializeMinY() { return HasPropertyChanged("MinY"); }
        public bool ShouldSerializeMaxX() { return HasPropertyChanged("MaxX"); }
        public bool ShouldSerializeMaxY() { return HasPropertyChanged("MaxY"); }
        public bool ShouldSerializeSnap() { return HasPropertyChanged("Snap"); }
        /// <summary>
        /// Covers the inherited Value property, which has no declaration in this class.
        /// </summary>
        public bool ShouldSerializeValue() { return HasPropertyChanged("Value"); }

        #endregion

        #region Internal Helper Methods

        /// <summary>
        /// Hidden from the grid. It returns a fixed help key for this parameter type.
        /// </summary>
        [Browsable(false)]
        public override string HelpIndex
        {
            get { return "ParameterEditorAttPoint"; }
        }
        #endregion
    }
}
