using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing.Design;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;
using MDIDocument;

namespace XmlFormManager
{
    /// <summary>
    /// One column of a table parameter: &lt;column label="Col_1" width="50"/&gt;.
    /// The width travels with the DataColumn in its extended properties.
    /// </summary>
    public class Column
    {
        public const int DefaultWidth = 50;

        public Column()
        {
            Name = "Col_1";
            Width = DefaultWidth;
        }

        public Column(DataColumn column)
        {
            Name = column.ColumnName;
            object width = column.ExtendedProperties["width"];
            Width = width is int ? (int)width : DefaultWidth;
        }

        public string Name { get; set; }

        public int Width { get; set; }

        [Browsable(false)]
        public DataColumn DataColumn
        {
            get
            {
                DataColumn column = new DataColumn(Name);
                column.ExtendedProperties["width"] = Width;
                return column;
            }
        }

        public void ParseXml(XmlElement xml)
        {
            Name = xml.GetAttribute("label");
            int width;
            Width = int.TryParse(xml.GetAttribute("width"), NumberStyles.Integer, CultureInfo.InvariantCulture, out width) ? width : DefaultWidth;
        }

        public XmlNode ToXml(XmlDocument doc)
        {
            XmlElement xml = doc.CreateElement("column");
            xml.SetAttribute("label", Name);
            xml.SetAttribute("width", Convert.ToString(Width, CultureInfo.InvariantCulture));
            return xml;
        }

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// The columns of a table parameter, as edited by the ColumnListEditor.
    /// </summary>
    [Editor(typeof(Editor.ColumnListEditor), typeof(UITypeEditor))]
    public class ColumnList : List<Column>
    {
    }

    /// <summary>
    /// Shows a table value as its size, e.g. "Dim (2, 3)" for two columns and three rows.
    /// </summary>
    public class TableTypeConverter : TypeConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            DataTable table = value as DataTable;
            if (table != null && destinationType == typeof(string))
                return string.Format("Dim ({0}, {1})", table.Columns.Count, table.Rows.Count);
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    /// <summary>
    /// Property grid editor of a table parameter's DataTable: opens the TableEditorForm on the
    /// parameter's definition (columns, type, precision and its default rows).
    /// </summary>
    public class TableEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            XmlParamTable table = context?.Instance as XmlParamTable;
            if (table == null || table.XmlPeer == null)
                return value;
            table.FormatXml(table.XmlPeer);
            using (TableEditorForm form = new TableEditorForm(table.XmlPeer, table.XmlPeer))
            {
                if (form.ShowDialog() != DialogResult.OK)
                    return value;
            }
            DataTable result = new DataTable();
            table.parseColumns(table.XmlPeer, result);
            table.parseRows(table.XmlPeer, result);
            table.DataTableModified = true;
            return result;
        }
    }
}
