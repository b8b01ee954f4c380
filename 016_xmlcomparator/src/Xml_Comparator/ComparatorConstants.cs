/*
 * Holds the shared vocabulary of the comparator: element and attribute names read from the
 * compared XML, column names and action strings for the results table, and the format strings used
 * to describe each kind of difference. The engine builds its results with createResultsTable and
 * fills each row's column names from here. It uses getComponent to climb from a changed attribute
 * or child element up to the owning component, and uses the format strings to word each row.
 * AttributeMatch uses COLUMN_DESCRIPTIONS_FORMAT to give position and size changes their own
 * wording. SerializeDataTable_Diagnostics dumps a finished results table to an XML file for
 * inspection.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Xml.Linq;


namespace Xml_Comparator
{
    public class ComparatorConstants
    {
        /// <summary>
        /// Element names that getComponent treats as sub-parts of a component, plus the root name
        /// that marks a schematic comparison.
        /// </summary>
        public static String EL_VERTEX = "vertex";
        public static String EL_ROW = "row";
        public static String EL_PARAM = "param";
        public static String EL_PARAMLIST = "paramlist";
        public static String EL_SCHEMATIC = "schematic";
        /// <summary>
        /// Attribute names read from the compared XML; x and y also drive position matching in
        /// ComplexComparisonMatcher.
        /// </summary>
        public static String AT_NAME = "name";
        public static String AT_ID = "id";
        public static String AT_CLASSID = "classid";
        public static String AT_DEFN = "defn";
        public static String AT_VALUE = "value";
        public static String AT_X = "x";
        public static String AT_Y = "y";
        public static String AT_W = "w";
        public static String AT_H = "h";
        public static String AT_Z = "z";
        /// <summary>
        /// Column names of the results table. COL_X, COL_Y, COL_WIDTH and COL_HEIGHT share their
        /// text with AT_X, AT_Y, AT_W and AT_H, so they also work as attribute-name keys in
        /// COLUMN_DESCRIPTIONS_FORMAT.
        /// </summary>
        public static String COL_DIFFERENCE = "difference";
        public static String COL_PRIMARY = "primary";
        public static String COL_SECONDARY = "secondary";
        public static String COL_ID = "id";
        public static String COL_X = "x";
        public static String COL_Y = "y";
        public static String COL_WIDTH = "w";
        public static String COL_HEIGHT = "h";
        public static String COL_PRIMARY_OBJ = "primaryObject";
        public static String COL_SECONDARY_OBJ = "secondaryObject";
        public static String COL_ACTION = "action";
        public static String COL_OBJECT = "object";
        public static String COL_COMPONENT = "component";
        public static String COL_ATTRIBUTE = "attribute";
        public static String COL_PARENT_XML = "parentXml";
        public static String COL_FILTER = "filter";
        public static String COL_SECONDARY_XML = "secondaryXml";
        public static String COL_SECONDARY_ID = "secondaryId";
        public static String COL_SECONDARY_X = "secondaryX";
        public static String COL_SECONDARY_Y = "secondaryY";
        public static String COL_SECONDARY_W = "secondaryW";
        public static String COL_SECONDARY_H = "secondaryH";
        public static String ACTION_FOCUS = "focus";
        public static String ACTION_FILTER = "filter";
        public static String ACTION_PRIMARY_VALUE_CHANGED = "primaryValueChanged";
        public static String ACTION_SECONDARY_VALUE_CHANGED = "secondaryValueChanged";
        /// <summary>
        /// Difference formats take {0} as the component ID and {1} as the attribute description,
        /// the order addDifferences passes them in.
        /// </summary>
        public static String ATTRIBUTE_VALUES_CHANGED_FORMAT = "Value Changed (Component: \"{0}\", Attribute: \"{1}\")";
        public static String ATTRIBUTE_PRIMARY_MISSING_FORMAT = "Missing Attribute (Component: \"{0}\", Attribute: \"{1}\")";
        public static String ATTRIBUTE_SECONDARY_MISSING_FORMAT = "Missing Attribute (Component: \"{0}\", Attribute: \"{1}\")";
        /// <summary>
        /// Formats for elements found on only one side. The "PRIMARY" variants are used when the
        /// element exists only in the secondary tree, and the reverse.
        /// </summary>
        public static String PARAM_PRIMARY_MISSING_FORMAT = "Parameter {0} of {1} is missing in primary schematic";
        public static String PARAM_SECONDARY_MISSING_FORMAT = "Parameter {0} of {1} is missing in secondary schematic";
        public static String PARAMLIST_PRIMARY_MISSING_FORMAT = "Parameters for {0} are missing in primary schematic";
        public static String PARAMLIST_SECONDARY_MISSING_FORMAT = "Parameters for {0} are missing in secondary schematic";
        public static String COMPONENT_PRIMARY_MISSING_FORMAT = "Component {0} is missing from primary schematic";
        public static String COMPONENT_SECONDARY_MISSING_FORMAT = "Component {0} is missing from secondary schematic";


        /// <summary>
        /// Keyed by attribute name, as AttributeMatch.getDescription looks it up. A changed "x"
        /// yields "Component position changed..." and a changed "w" yields "Component dimensions
        /// changed...". Any name without a key gets null from the Hashtable indexer, which falls
        /// back to the generic value-changed text.
        /// </summary>
        public static Hashtable COLUMN_DESCRIPTIONS_FORMAT = new Hashtable()
        {
            {   COL_X, "Component position changed (Component: \"{0}\", Attribute: \"{1}\")"},
            {   COL_Y, "Component position changed (Component: \"{0}\", Attribute: \"{1}\")"},
            {   COL_WIDTH, "Component dimensions changed (Component: \"{0}\", Attribute: \"{1}\")"},
            {   COL_HEIGHT, "Component dimensions changed (Component: \"{0}\", Attribute: \"{1}\")"},
        };

        //Classes that are to receive class Aliases, add here
        public static String getClassIDAlias( String name )
        {
            // Unlisted names are returned unchanged; for example "TLine" becomes "Transmission
            // Line" while "Resistor" stays "Resistor".
            if (name == "UserCanvas")
                return "Canvas";
            else if (name == "UserCmp")
                return "User Component";
            else if (name == "ControlFrame")
                return "Control Frame";
            else if (name == "GraphFrame")
                return "Graph Frame";
            else if (name == "PlotFrame")
                return "Plot Frame";
            else if (name == "OverlayGraph")
                return "Overlay Graph";
            else if (name == "PolyGraph")
                return "Poly Graph";
            else if (name == "TLine")
                return "Transmission Line";
            else
                return name;
        }

        public static System.Data.DataTable createResultsTable()
        {
            // Columns added by name alone get the DataTable default type of string. Only the two
            // XObject columns and COL_OBJECT are given an explicit type.
            var result_table = new System.Data.DataTable("ComparatorResults") {
                Columns = {
                    COL_DIFFERENCE,
                    COL_PRIMARY,
                    COL_SECONDARY,
                    COL_ID,
                    COL_X,
                    COL_Y,
                    COL_WIDTH,
                    COL_HEIGHT,
                    { COL_PRIMARY_OBJ, typeof(XObject) },
                    { COL_SECONDARY_OBJ, typeof(XObject) },
                    COL_ACTION,
                    { COL_OBJECT, typeof(object) },
                    COL_COMPONENT,
                    COL_ATTRIBUTE,
                    COL_PARENT_XML,
                    COL_SECONDARY_XML,
                    COL_SECONDARY_ID,
                    COL_SECONDARY_X,
                    COL_SECONDARY_Y,
                    COL_SECONDARY_W,
                    COL_SECONDARY_H,
                    COL_FILTER
                }
            };

            result_table.Clear();
            return result_table;
        }

        /*
        * This gets the parent component
        * ie: if is an attribute, this method 
        * returns the xml element that contains
        * the attribute
        *
        * Walks up through the parents and 
        * returns the first one that qualifies
        * to be a component
        */
        public static XElement getComponent( XAttribute x )
        {
            // A null attribute yields null, which lets callers pass the missing side of an
            // AttributeMatch straight in.
            if (x != null)
                return getComponent(x.Parent);
            else return null;
        }

        public static XElement getComponent(XElement x)
        {
            // Climbs recursively while the node is a row, param, paramlist or vertex. For example,
            // an attribute on a param inside a paramlist resolves to the element holding the
            // paramlist. If such a node has no parent, the result is null.
            if (x != null)
            {
                string node_name = x.Name.ToString();
                if (node_name == EL_ROW ||
                    node_name == EL_PARAM ||
                    node_name == EL_PARAMLIST ||
                    node_name == EL_VERTEX)
                    return getComponent(x.Parent);
            }
            // Any other element name counts as a component and is returned as is, including the
            // element passed in.
            return x;
        }

        /*
        * This method helps debug the differences 
        * between comparing schematic file results
        *
        * The difference is written to xml file
        */
        public static void SerializeDataTable_Diagnostics(string file_path, System.Data.DataTable results)
        {
            XElement root = new XElement("root");
            // Sorts rows by ID and component text so that two dumps of similar comparisons line
            // up. Unset fields are DBNull, whose ToString gives an empty string.
            var ordered = results.AsEnumerable().OrderBy(a => a[COL_ID].ToString() + "--" + a[COL_COMPONENT].ToString() + "--" + a[COL_COMPONENT].ToString());

            // Each result becomes one <row> with a child per column holding the text in a Value
            // attribute. The object, action and XML columns are not written.
            foreach (var it in ordered)
            {
                root.Add(
                    new XElement("row",
                        new XElement(COL_DIFFERENCE, new XAttribute("Value", it[COL_DIFFERENCE].ToString())),
                        new XElement(COL_PRIMARY, new XAttribute("Value", it[COL_PRIMARY].ToString())),
                        new XElement(COL_SECONDARY, new XAttribute("Value", it[COL_SECONDARY].ToString())),
                        new XElement(COL_ID, new XAttribute("Value", it[COL_ID].ToString())),
                        new XElement(COL_X, new XAttribute("Value", it[COL_X].ToString())),
                        new XElement(COL_Y, new XAttribute("Value", it[COL_Y].ToString())),
                        new XElement(COL_WIDTH, new XAttribute("Value", it[COL_WIDTH].ToString())),
                        new XElement(COL_HEIGHT, new XAttribute("Value", it[COL_HEIGHT].ToString())),
                        new XElement(COL_COMPONENT, new XAttribute("Value", it[COL_COMPONENT].ToString())),
                        new XElement(COL_ATTRIBUTE, new XAttribute("Value", it[COL_ATTRIBUTE].ToString())),
                        new XElement(COL_SECONDARY_ID, new XAttribute("Value", it[COL_SECONDARY_ID].ToString())),
                        new XElement(COL_SECONDARY_X, new XAttribute("Value", it[COL_SECONDARY_X].ToString())),
                        new XElement(COL_SECONDARY_Y, new XAttribute("Value", it[COL_SECONDARY_Y].ToString())),
                        new XElement(COL_SECONDARY_W, new XAttribute("Value", it[COL_SECONDARY_W].ToString())),
                        new XElement(COL_SECONDARY_H, new XAttribute("Value", it[COL_SECONDARY_H].ToString())),
                        new XElement(COL_FILTER, new XAttribute("Value", it[COL_FILTER].ToString()))
                    )
                );
            }

            // XElement.Save writes the whole document to the path given.
            root.Save(file_path);
        }
    }
}
