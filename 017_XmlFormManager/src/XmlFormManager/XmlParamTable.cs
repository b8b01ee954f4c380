namespace XmlFormManager
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml;
    using System.Globalization;
    using System.Data;
    using System.ComponentModel;
    using System.Drawing.Design;
    using System.Windows.Forms;
    using XmlFormManager.Editor;
    using XmlFormManager;
    using MDIDocument;

    [SerializeParameter("Table")]
    [Editor( typeof(ParameterTableEditor), typeof(UITypeEditor))]
    [AddMenuItem("Table", 7, AccessLevel.Public, "Table")]
    public class XmlParamTable : XmlParameterWriter
    {
        
        /// <summary>
        /// Default data type for a table class instance.
        /// </summary>
        private static readonly TypeChoice DefaultTableType;

        /// <summary>
        /// Default data precision for a table class instance.
        /// </summary>
        private const int DefaultPrecision = -1;

        /// <summary>
        /// Default AutoSize mode for a table class instance.
        /// </summary>
        private const AutoSizeMode DefaultAutoSizeMode = AutoSizeMode.None;

        /// <summary>
        /// List of valid table types. Implemented as a static to be accessible through the table editor.
        /// </summary>
        private static List<TypeChoice> lValidTypes = new List<TypeChoice>();

        /// <summary>
        /// Private backing member of the underlying DataTable used to show the information using a GridView editor.
        /// </summary>
        DataTable oDataTable = null;

        /// <summary>
        /// Current type definition. Used to define how integers or real values should be displayed.
        /// </summary>
        TypeChoice oCurrentType = DefaultTableType;

        /// <summary>
        /// Current precision value.
        /// </summary>
        int iPrecision = DefaultPrecision;

        /// <summary>
        /// Current auto sizing mode.
        /// </summary>
        public enum AutoSizeMode { None, Content };
        AutoSizeMode oAutoSizeMode = DefaultAutoSizeMode;

        static XmlParamTable()
        {
            lValidTypes.Add(new TypeChoice("Integer", typeof(int), o => Convert.ToInt32(Convert.ToDouble(o, CultureInfo.InvariantCulture))));
            lValidTypes.Add(new TypeChoice("Real", typeof(double), o => Convert.ToDouble(o, CultureInfo.InvariantCulture)));
            DefaultTableType = lValidTypes.Find(c => c.Value == typeof(double));
        }

        public XmlParamTable()
        {
            oCurrentType = DefaultTableType;
            oDataTable = new DataTable();
        }

        /// <summary>
        /// Owner document of the xml peer, or null if there is no peer.
        /// </summary>
        [Browsable(false)]
        public XmlDocument Doc
        {
            get
            {
                if (XmlPeer == null)
                    return null;
                return XmlPeer.OwnerDocument;
            }
        }

        /// <summary>
        /// Columns of the underlying DataTable.
        /// </summary>
        [Browsable(false)]
        private DataColumnCollection Columns
        {
            get
            {
                return oDataTable.Columns;
            }
        }

        /// <summary>
        /// Xml pattern associated with the class.
        /// </summary>
        public static XmlElement CreateXml(XmlDocument doc, string name, Type type)
        {
            XmlElement result = XmlParamNumber.CreateXml(doc, name, type, "Real");
            result.SetAttribute("table_type", DefaultTableType.ToString());
            result.SetAttribute("autosizemode", AutoSizeMode.None.ToString());
            result.SetAttribute("precision", Convert.ToString(DefaultPrecision));
            XmlElement column = null;
            column = doc.CreateElement("column");
            column.SetAttribute("label", "Col_1");
            column.SetAttribute("width", "50");
            result.AppendChild(column);
            column = doc.CreateElement("column");
            column.SetAttribute("label", "Col_2");
            column.SetAttribute("width", "50");
            result.AppendChild(column);
            XmlElement xml = doc.CreateElement("row");
            xml.AppendChild(doc.CreateCDataSection("0"));
            result.AppendChild(xml);
            xml = doc.CreateElement("row");
            xml.AppendChild(doc.CreateCDataSection("0"));
            result.AppendChild(xml);
            return result;
        }

        /// <summary>
        /// Parses the auto sizing mode from a string, ignoring case. Falls back to None.
        /// </summary>
        public static AutoSizeMode ParseAutoSizeMode(string s)
        {
            AutoSizeMode mode;
            if (!Enum.TryParse<AutoSizeMode>(s, true, out mode))
                mode = AutoSizeMode.None;
            return mode;
        }

        /// <summary>
        /// Format the default paramlist (from the Component list) to include row data in addition to the column information.
        /// </summary>
        /// <param name="xml_paramlist"></param>
        /// <returns></returns>
        public override XmlNode FormatDefaultParamlist(XmlElement xml_paramlist)
        {
            XmlElement result = base.FormatDefaultParamlist(xml_paramlist) as XmlElement;
            if ( result != null )
            {
                // Remove existing rows.
                XmlNodeList lXml = result.SelectNodes("row");
                for ( int i=0; i<lXml.Count; i++ )
                {
                    result.RemoveChild(lXml[i]);
                }

                // Add actual rows.
                lXml = XmlPeer.SelectNodes("row");
                foreach( XmlNode node in lXml )
                {
                    XmlNode new_node = xml_paramlist.OwnerDocument.CreateElement("row");
                    new_node.InnerXml = node.InnerXml;
                    result.AppendChild(new_node);
                }
            }
            return result;
        }

        /// <summary>
        /// Overloaded member: Don't overwrite full pattern.
        /// Please refer to the documentation on the base class.
        /// </summary>
        public override void TranslateXml(XmlElement xml)
        {
            base.TranslateXml(xml);
        }

        /// <summary>
        /// Overloaded member: Should initialize the DataTable class member with row and column data.
        /// Please refer to the documentation on the base class.
        /// </summary>
        public override void ParseXml(XmlElement xml)
        {
            if (xml == null)
                return;
            oDataTable.Rows.Clear();
            oDataTable.Columns.Clear();
            string str_type = xml.GetAttribute("table_type");
            oCurrentType = lValidTypes.Find(c => c.Description == str_type);
            if (oCurrentType == null)
                oCurrentType = DefaultTableType;
            oAutoSizeMode = ParseAutoSizeMode(xml.GetAttribute("autosizemode"));
            iPrecision = GetAttributeInt(xml, "precision", DefaultPrecision);
            parseColumns(xml, oDataTable);
            parseRows(xml, oDataTable);
            formatRawValue();    
            base.ParseXml(xml);
            // Save a backup in case we decide to make changes.
            xmlDefaultCols = xml.OwnerDocument.CreateElement("Backup");
            formatColumns(xmlDefaultCols);
            xmlDefaultRows = xml.OwnerDocument.CreateElement("Backup");
            formatRows(xmlDefaultRows, oDataTable);
        }

        /// <summary>
        /// Overloaded member: Will write the column and row information to the xml output.
        /// Please refer to the documentation on the base class.
        /// </summary>
        public override void FormatXml(XmlElement xml)
        {
            base.FormatXml(xml);
            if (xml == null)
                return;
            xml.SetAttribute("table_type", oCurrentType.ToString());
            xml.SetAttribute("autosizemode", oAutoSizeMode.ToString());
            xml.SetAttribute("precision", Convert.ToString(iPrecision));
            formatColumns(xml);
            formatRows(xml, oDataTable);
            formatRawValue();
        }

        public void parseColumns(XmlElement xml, DataTable table)
        {
            if (xml != null)
            {
                table.Columns.Clear();
                XmlNodeList xmlNodes = xml.SelectNodes("column");
                for (int i = 0; i < xmlNodes.Count; i++)
                {
                    XmlElement new_col = xmlNodes[i] as XmlElement;
                    Column col = new Column();
                    col.ParseXml(new_col);
                    table.Columns.Add(col.DataColumn);
                }
            }
        }

        public void parseRows(XmlElement xml, DataTable table)
        {
            if (xml != null && oDataTable != null)
            {
                table.Rows.Clear();
                foreach (XmlElement child in xml.SelectNodes("row"))
                {
                    try
                    {
                        string s_value = child.InnerText;
                        table.Rows.Add(
                            (from s in s_value.Split(',')
                             select oCurrentType.convert(s)).ToArray());
                    }
                    catch (Exception ex)
                    {
                        // The parsing failed. Write a default row as placeholder.
                        table.Rows.Add(table.NewRow());
                    }
                }
            }
        }

        public void formatColumns(XmlElement xml)
        {
            if (xml != null)
            {
                XmlDocument doc = xml.OwnerDocument;
                foreach (XmlNode child in xml.SelectNodes("column"))
                    xml.RemoveChild(child);
                foreach (DataColumn col in Columns)
                {
                    Column c = new Column(col);
                    xml.AppendChild(c.ToXml(Doc));
                }
            }
        }

        public void formatRows(XmlElement xml, DataTable table)
        {
            if (xml != null && table != null)
            {
                foreach (XmlNode child in xml.SelectNodes("row"))
                    xml.RemoveChild(child);
                foreach(DataRow row in table.Rows)
                {
                        var table_text = row.ItemArray.Aggregate((i1, i2) => string.Format(CultureInfo.InvariantCulture, "{0},{1}", i1, i2));
                        CreateCDataElement(xml, "row", Convert.ToString(table_text, CultureInfo.InvariantCulture));
                }
            }
        }

        #region Wrapper Members
        /// <summary>
        /// This is used to format the raw value when row or column information is modified (added or deleted).
        /// The raw value is presented as a string.
        /// </summary>
        public void formatRawValue()
        {
            if (Columns.Count == 1)
                sRawValue = string.Format("{0} ({1})", oCurrentType.ToString(), DataTable.Rows.Count);
            else sRawValue = string.Format("{0} ({1},{2})", oCurrentType.ToString(), DataTable.Rows.Count, Columns.Count);
        }

        /// <summary>
        /// Valid types are defined as static, because they should be accessible through other editors, e.g.
        /// TableEditor.
        /// </summary>
        [Browsable(false)]
        public List<TypeChoice> ValidTypes
        {
            get 
            { 
                return lValidTypes; 
            }
        }

        [Category("Data")]
        [DisplayName("Auto-Size Mode")]
        [Browsable(true), ReadOnly(false)]
        [Description("Select if all column contents will be size automatically or by the defined width.")]
        public AutoSizeMode AutoSize
        {
            get 
            { 
                return oAutoSizeMode; 
            }
            set 
            { 
                SetProperty<AutoSizeMode>(ref oAutoSizeMode, value, "Auto-Size Mode");
            }
        }

        /// <summary>
        /// The table type editor is supposed to be a wrapper to show the TableEditor form from XmlFormManager.
        /// </summary>
        [Category("Data")]
        [DisplayName("Edit Table")]
        [Browsable(true), ReadOnly(false)]
        [Description("Click the ellipse button to launch a table editor. Columns can be dragged to another location using the mouse. They can also be renamed using a double mouse click.")]
        [TypeConverter(typeof(TableTypeConverter))]
        [Editor(typeof(TableEditor), typeof(UITypeEditor))]
        public DataTable DataTable
        {
            get
            {
                return oDataTable; 
            }
            set 
            { 
                SetProperty<DataTable>(ref oDataTable, value, "Edit Table");
                formatRawValue();
            }
        }

        /// <summary>
        /// The data type of the cell values. This is either integer or double.
        /// </summary>
        [Category("Data")]
        [DisplayName("Data Type")]
        [Browsable(true), ReadOnly(false)]
        [Description("Select if all cell values are defined to Integer or Real values.")]
        [Editor(typeof(ChoiceEditor), typeof(UITypeEditor))]
        [StandardValuesProperty("ValidTypes", "Description", "Value")]
        public TypeChoice DataType
        {
            get { return oCurrentType; }
            set 
            {
                if (oCurrentType != value && oCurrentType != null)
                {
                    SetProperty<TypeChoice>(ref oCurrentType, value, "Data Type");
                    DataTable table = oDataTable.Clone();
                    foreach (DataRow row in oDataTable.Rows)
                    {
                        List<object> newvals = new List<object>();
                        foreach (object oi in row.ItemArray)
                            newvals.Add(value.convert(oi));
                        table.Rows.Add(newvals.ToArray());
                    }
                    DataTable = table;
                }
            }
        }

        /// <summary>
        /// The precision is defining how many decimal places a cell value of type real should have.
        /// </summary>
        [Category("Data")]
        [DisplayName("Precision")]
        [Browsable(true), ReadOnly(false)]
        [Description("Specify precision for Real cell values. A precision value of -1 allows users to enter arbitrary number of decimal places.")]
        public int Precision
        {
            get { return iPrecision; }
            set 
            {
                SetProperty<int>(ref iPrecision, value, "Precision"); 
            }
        }

        /// <summary>
        /// Backup elements holding the default rows and columns.
        /// </summary>
        XmlElement xmlDefaultRows, xmlDefaultCols;
        /// <summary>
        /// Restores the table rows and columns from the backup taken when the xml was parsed.
        /// </summary>
        public override void RestoreAllPropertiesDefault()
        {
            base.RestoreAllPropertiesDefault();
            parseColumns(xmlDefaultCols, oDataTable);
            parseRows(xmlDefaultRows, oDataTable);
            formatRawValue();
            DataTableModified = false;
        }

        /// <summary>
        /// Wrapper to determine if the DataType property has been modified since the original instance was created.
        /// </summary>
        public bool ShouldSerializeDataType()
        {
            return HasPropertyChanged("DataType");
        }

        /// <summary>
        /// Wrapper to determine if the Precision property has been modified since the original instance was created.
        /// </summary>
        public bool ShouldSerializePrecision()
        {
            return HasPropertyChanged("Precision");
        }

        /// <summary>
        /// Wrapper to determine if the AutoSize property has been modified since the original instance was created.
        /// </summary>
        public bool ShouldSerializeAutoSize()
        {
            return HasPropertyChanged("AutoSize");
        }

        /// <summary>
        /// Table data is synchronized for all document types when it is updated. This boolean will determine
        /// if we should save the data or not.
        /// </summary>
        [Browsable(false)]
        public bool DataTableModified
        { get; set; }
        public bool ShouldSerializeDataTable()
        {
            return DataTableModified;
        }

        /// <summary>
        /// Data table editors are accessed using this help index.
        /// </summary>
        [Browsable(false)]
        public override string HelpIndex
        {
            get
            {
                return string.Format(@"ParameterEditorTable");
            }
        }


        #endregion Wrapper Members

        /// <summary>
        ///Xml Format Wrapper member:  This is used to create the grid controls of the ParameterPanel class.
        ///</summary>
        ///<return>
        ///Returns a Gridview control corresponding to this type.
        ///</return>
        internal override DataGridViewColumn createGridColumnType()
        {
            DataGridViewLinkColumn col = new DataGridViewLinkColumn()
            {
                Name = Name,
                HeaderText = string.Format("{0} ({1})", DisplayName, Name),
                ToolTipText = Help,
                ValueType = typeof(string),
                LinkBehavior = LinkBehavior.HoverUnderline,
            };
            col.VisitedLinkColor = col.LinkColor;
            col.ValueType = typeof(DataTable);
            return col;
        }

        /// <summary>
        ///Xml Format Wrapper member:  This is used to retrieve the value from the corresponding
        ///grid cell. 
        ///</summary>
        ///<node type="XmlNode">
        ///Xml node that is the referenced by this panel. For 'Text' fields the xml node corresponds to a 'param'
        ///element in the relative parameter list.
        ///</node>
        ///<return type="object">
        ///Returns the column value as an object that can be cast to the IParameter.SystemType property.
        ///</return>
        internal override object getValue(XmlNode node)
        {
            DataTable table = oDataTable.Clone();
            table.Rows.Clear();
            parseRows(node as XmlElement, table);
            return table;
        }

        /// <summary>
        ///Xml Format Wrapper member:  This is used to set the value in grid cell. 
        ///</summary>
        ///<node type="XmlNode">
        ///Xml node that is the referenced by this panel. For 'Text' fields the xml node corresponds to a 'param'
        ///element in the relative parameter list.
        ///</node>
        ///<value>
        ///Value assigned to the Xml node within the xml value of the relative format type.
        ///</value>
        internal override void setValue(XmlNode node, object value)
        {
            formatRows(node as XmlElement, value as DataTable);
        }

        /// <summary>
        ///Xml Format Wrapper member:  This is used to reset the value in a grid cell. 
        ///</summary>
        ///<node type="XmlNode">
        ///Xml node that is the referenced by this panel. For 'Text' fields the xml node corresponds to a 'param'
        ///element in the relative parameter list.
        ///</node>
        internal override void resetValue(XmlNode node)
        {
            setValue(node, DataTable);
        }

        /// <summary>
        ///Xml Format Wrapper member: Will create the table editor form when a grid cell is clicked. The
        ///table editor DialogForm is exactly the same as the table editor form showing up when the Edit Table
        ///property is selected.
        ///</summary>
        ///<node type="XmlNode">
        ///Xml node that is the referenced by this panel. For 'Text' fields the xml node corresponds to a 'param'
        ///element in the relative parameter list.
        ///</node>
        ///<value>
        ///Value assigned to the Xml node within the xml value of the relative format type.
        ///</value>
        internal override bool onClicked(XmlNode node, object value)
        {
            using ( TableEditorForm form = new TableEditorForm(XmlPeer, node as XmlElement) )
            {
                if ( form.ShowDialog() == System.Windows.Forms.DialogResult.OK )
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        ///Xml Format Wrapper member: If this method returns true, the format function is used below
        ///when updating the grid cell.
        ///</summary>
        internal override bool canFormatValue(object value)
        {
            return true;
        }

        /// <summary>
        ///Xml Format Wrapper member: Provide a customized format that aligns with the display format
        ///provided by the parameter. 
        ///</summary>
        internal override object formatValue(object value, bool is_readonly)
        {
            return string.Format("Dim ({0}, {1})", 
                DataTable.Columns.Count, DataTable.Rows.Count);
        }

        /// <summary>
        ///Xml Format Wrapper member: Provide a customized parse that translates the formatted
        ///string above into a format compatible with the parameter.
        ///</summary>
        internal override object parseValue(object value)
        {
            return null;
        }

        /// <summary>
        /// Custom Export format is writing the table data into a custom format.
        /// The format differs from the one produced by the ToString member of the base class.
        /// </summary>
        internal override bool hasCustomExportFormat(XmlNode node)
        {
            return true;
        }

        /// <summary>
        /// Custom Export format includes row and column information.
        /// Colons will separate individual cells, while semicolons are separating rows. This 
        /// format must be reversible: The second method parses the string and updates the
        /// XML element of the parameter.
        /// </summary>
        internal override string formatCustomExport(XmlNode node, object o)
        {
            if (node == null)
                return string.Empty;
            List<string> row_texts = new List<string>();
            foreach (var row_node in node.SelectNodes("row"))
            {
                XmlElement row_elem = row_node as XmlElement;
                if (row_elem != null)
                    row_texts.Add(row_elem.InnerText.Split(',').Aggregate((s1, s2) => s1 + ":" + s2));
            }
            if (row_texts.Count == 0)
                return string.Empty;
            return row_texts.Aggregate((s1, s2) => s1 + ";" + s2);
        }

        /// <summary>
        /// Custom Export format is writing the table data into a custom format.
        /// The format differs from the one produced by the ToString member of the base class.
        /// </summary>
        internal override object parseCustomExport(XmlNode node, string str)
        {
            if (node == null)
                return getValue(node);
            if (str.StartsWith("Dim", StringComparison.OrdinalIgnoreCase))
                return getValue(node);
            XmlNodeList rows = node.SelectNodes("row");
            string[] s_nodes = str.Split(';');
            for (int i = 0; i < Math.Min(rows.Count, s_nodes.Count()); i++)
            {
                string modified_content = s_nodes[i].Split(':').Select(s =>
                {
                    double d = 0.0;
                    if (!double.TryParse(s.Trim(), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out d))
                        d = 0.0;
                    return Convert.ToString(d, CultureInfo.InvariantCulture);
                }).Aggregate((s1,s2) => s1+","+s2);
                
                // Update entry in XML element.
                XmlElement rowElem = rows[i] as XmlElement;
                rowElem.RemoveAll();
                rowElem.AppendChild(rowElem.OwnerDocument.CreateCDataSection(modified_content));
            }
            return getValue(node);
        }
    }
}
