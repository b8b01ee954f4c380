/*
 * Compares two XML trees and turns what differs into rows of the results table defined in
 * ComparatorConstants. Execute first has a matcher pair up equivalent elements, and that matcher
 * marks each pair with a ComparisonMatch annotation on both elements. It then emits one row per
 * differing attribute of each included match. Next it walks each tree for included elements that
 * carry no annotation, which marks them as present on one side only. The annotations are the state
 * shared between matching and reporting, so they are removed only after the singlet walk has read
 * them.
 */
using System;
using System.Xml.Linq;
using System.Linq;
using System.Data;

namespace Xml_Comparator
{
    class ComparatorEngine
    {
        /// <summary>
        /// Roots of the two trees being compared; the matcher annotates elements in these trees
        /// while Execute runs.
        /// </summary>
        protected XElement xPrimary;
        protected XElement xSeconary;
        /// <summary>
        /// Wraps the options and answers which elements and attributes are included and how element
        /// IDs are formed.
        /// </summary>
        protected ComparatorHelper oHelper;

        public ComparatorEngine( XElement primary, XElement secondary, ComparatorOptions options)
        {
            xPrimary = primary;
            xSeconary = secondary;
            oHelper = new ComparatorHelper( options );
            
            // When the roots are not both "schematic", x and y are passed to the options'
            // attribute filter. The call is made on the same options object the helper was just
            // built from.
            if ( !IsComparingSchematics) {
                options.setFilterAttribute( ComparatorConstants.AT_X, true );
                options.setFilterAttribute( ComparatorConstants.AT_Y, true );
            }
        }
        
        /*
        * Main method that compares two schematic
        * files in complex or regular mode
        */
        public DataTable Execute()
        {
            // Each Execute call starts from an empty table, so results never carry over between
            // runs.
            var results = ComparatorConstants.createResultsTable();
            ComparisonMatcher matcher;

            // Any comparison type other than Simple uses the complex matcher.
            if( Options.ComparisonType != ComparatorOptions.CompareType.Simple )
                matcher = new ComplexComparisonMatcher( oHelper );
            else
                matcher = new SimpleComparisonMatcher( oHelper );

            // Matching starts at the two roots. If the roots themselves do not match, no element
            // gets an annotation, and every included element is later reported as one-sided.
            matcher.performComparison( xPrimary, xSeconary );

            /*
            * Iterates through the matches and the
            * differences that have been returned 
            * and store them in a DataTable - returned
            * at the end of the loop
            */
            if (Options.IncludeModified)
            {
                foreach (ComparisonMatch match in matcher.Matches)
                {
                    // Inclusion is tested on the primary element of the pair only.
                    if (oHelper.isIncluded(match.Primary))
                        addDifferences( match, ref results);
                }
            }

            //Include primary component
            if (Options.IncludePrimaryOnly)
                addSinglets( xPrimary, true, ref results);

            //Include secondary component
            if (Options.IncludeSecondaryOnly)
                addSinglets( xSeconary, false, ref results);

            //clean up annotations
            ComparisonMatcher.Clean( xPrimary );
            // Both trees are cleaned only after addSinglets, because that walk relies on the
            // annotations to tell matched from unmatched elements. Cleaning also leaves the
            // caller's trees without leftover annotations.
            ComparisonMatcher.Clean( xSeconary );

            return results;
        }

        /// <summary>
        /// Depth-first walk that reports an included, unmatched element as one row and does not
        /// descend into it. Elements that are matched or excluded are descended into. For example,
        /// a component missing from the other tree yields a single row, not one row per param
        /// inside it.
        /// </summary>
        protected void addSinglets(XElement base_element, bool primary, ref DataTable results )
        {
            foreach (XElement element in base_element.Elements())
            {
                if (oHelper.isIncluded(element) &&
                    !element.Annotations<ComparisonMatch>().Any())
                {
                    if( primary )
                        addDifferencePrimaryOnly( element, ref results );
                    else
                        addDifferenceSecondaryOnly( element, ref results );
                }
                else
                {
                    addSinglets( element, primary, ref results );
                }
            }
        }

        protected void addDifferences( ComparisonMatch match, ref DataTable results )
        {
            // getDifferences is a lazy query, evaluated here while the rows are built; each
            // AttributeMatch becomes one row.
            foreach (var attribute in match.getDifferences(oHelper))
            {
                var row = results.NewRow();
                // The description is chosen by which sides of the attribute exist, then filled
                // with the primary element's ID and the attribute's description.
                string diff_str = string.Format(attribute.getDescription(), oHelper.getComponentID(match.Primary), attribute.AttributeDescription);
                row.SetField(ComparatorConstants.COL_DIFFERENCE, diff_str);

                // Lifts each attribute to its owning component; a side whose attribute is missing
                // gives null.
                XElement primary = ComparatorConstants.getComponent(attribute.Primary);
                XElement secondary = ComparatorConstants.getComponent(attribute.Secondary);

                // The secondary position and size columns are only filled for non-schematic roots,
                // and only when both sides resolve to a component.
                if ( !IsComparingSchematics && ( primary != null && secondary != null)) 
                {
                    row.SetField(ComparatorConstants.COL_SECONDARY_XML, secondary);
                    row.SetField(ComparatorConstants.COL_SECONDARY_ID, (string)secondary.Attribute(ComparatorConstants.AT_ID));
                    row.SetField(ComparatorConstants.COL_SECONDARY_X, (string)secondary.Attribute(ComparatorConstants.AT_X));
                    row.SetField(ComparatorConstants.COL_SECONDARY_Y, (string)secondary.Attribute(ComparatorConstants.AT_Y));
                    row.SetField(ComparatorConstants.COL_SECONDARY_W, (string)secondary.Attribute(ComparatorConstants.AT_W));
                    row.SetField(ComparatorConstants.COL_SECONDARY_H, (string)secondary.Attribute(ComparatorConstants.AT_H));
                }

                row.SetField(ComparatorConstants.COL_ATTRIBUTE, attribute.AttributeDescription );

                // Location columns come from the primary component when it exists, otherwise from
                // the secondary one, so a secondary-only attribute still gets a location.
                var element = (primary != null) ? primary : secondary;
                if (element != null)
                {
                    row.SetField(ComparatorConstants.COL_PARENT_XML, element);
                    row.SetField(ComparatorConstants.COL_COMPONENT, oHelper.getElementID(element));
                    row.SetField(ComparatorConstants.COL_ID, (string)element.Attribute(ComparatorConstants.AT_ID));
                    row.SetField(ComparatorConstants.COL_X, (string)element.Attribute(ComparatorConstants.AT_X));
                    row.SetField(ComparatorConstants.COL_Y, (string)element.Attribute(ComparatorConstants.AT_Y));
                    row.SetField(ComparatorConstants.COL_WIDTH, (string)element.Attribute(ComparatorConstants.AT_W));
                    row.SetField(ComparatorConstants.COL_HEIGHT, (string)element.Attribute(ComparatorConstants.AT_H));
                }
                
                // The explicit string conversion of an XAttribute yields its value; the attribute
                // object itself is kept alongside it in the object column.
                if (attribute.Primary != null)
                {
                    row.SetField ( ComparatorConstants.COL_PRIMARY, (string)attribute.Primary );
                    row.SetField ( ComparatorConstants.COL_PRIMARY_OBJ, attribute.Primary );
                }
                
                if (attribute.Secondary != null)
                {
                    row.SetField ( ComparatorConstants.COL_SECONDARY, (string)attribute.Secondary );
                    row.SetField ( ComparatorConstants.COL_SECONDARY_OBJ, attribute.Secondary );
                }


                results.Rows.Add( row );
            }
        }

        /*
        * Adds to the results the difference between the primary, and (missing) secondary
        */
        protected void addDifferencePrimaryOnly ( XElement element, ref DataTable results )
        {
            // The primary column names the one-sided element itself, while the component column
            // names the component it resolves to.
            var row = results.NewRow();
            row.SetField( ComparatorConstants.COL_PRIMARY, oHelper.getElementID( element ) );
            string node_name = element.Name.ToString();
            // For a component element this returns the element itself. For a param or paramlist it
            // climbs to the component holding it.
            XElement parent_element = ComparatorConstants.getComponent(element);
            // When no component is found no row is added, even though the row was already created.
            if (parent_element != null)
            {
                string error = "";
                // The wording follows the element kind; for a param, the param's name attribute
                // fills {0} and the component ID fills {1}.
                if (node_name == ComparatorConstants.EL_PARAM)
                    error = string.Format(ComparatorConstants.PARAM_SECONDARY_MISSING_FORMAT, (string)element.Attribute("name"), oHelper.getElementID(parent_element));
                else if (node_name == ComparatorConstants.EL_PARAMLIST)
                    error = string.Format(ComparatorConstants.PARAMLIST_SECONDARY_MISSING_FORMAT, oHelper.getElementID(parent_element));
                else
                    error = string.Format(ComparatorConstants.COMPONENT_SECONDARY_MISSING_FORMAT, oHelper.getElementID(parent_element));
                row.SetField(ComparatorConstants.COL_DIFFERENCE, error);
                row.SetField(ComparatorConstants.COL_PARENT_XML, parent_element);
                row.SetField(ComparatorConstants.COL_COMPONENT, oHelper.getElementID(parent_element));
                row.SetField(ComparatorConstants.COL_ID, (string)parent_element.Attribute(ComparatorConstants.AT_ID));
                row.SetField(ComparatorConstants.COL_X, (string)parent_element.Attribute(ComparatorConstants.AT_X));
                row.SetField(ComparatorConstants.COL_Y, (string)parent_element.Attribute(ComparatorConstants.AT_Y));
                row.SetField(ComparatorConstants.COL_WIDTH, (string)parent_element.Attribute(ComparatorConstants.AT_W));
                row.SetField(ComparatorConstants.COL_HEIGHT, (string)parent_element.Attribute(ComparatorConstants.AT_H));
                row.SetField(ComparatorConstants.COL_PRIMARY_OBJ, element);
                // The missing side's object column is set to null explicitly, so a reader can tell
                // which tree the element came from.
                row.SetField<XElement>(ComparatorConstants.COL_SECONDARY_OBJ, null);
                results.Rows.Add(row);
            }
        }

        /*
        * Adds to the results the difference between the secondary, and (missing) primary
        */
        protected void addDifferenceSecondaryOnly(XElement element, ref DataTable results )
        {
            // Mirrors addDifferencePrimaryOnly with the sides swapped, using the "missing in
            // primary" wording.
            var row = results.NewRow();
            row.SetField( ComparatorConstants.COL_SECONDARY, oHelper.getElementID( element ));
            string node_name = element.Name.ToString();
            XElement parent_element = ComparatorConstants.getComponent (element);
            if (parent_element != null)
            {
                string error = "";
                if (node_name == ComparatorConstants.EL_PARAM)
                    error = string.Format(ComparatorConstants.PARAM_PRIMARY_MISSING_FORMAT, (string)element.Attribute("name"), oHelper.getElementID(parent_element));
                else if (node_name == ComparatorConstants.EL_PARAMLIST)
                    error = string.Format(ComparatorConstants.PARAMLIST_PRIMARY_MISSING_FORMAT, oHelper.getElementID(parent_element));
                else
                    error = string.Format(ComparatorConstants.COMPONENT_PRIMARY_MISSING_FORMAT, oHelper.getElementID(parent_element));
                row.SetField(ComparatorConstants.COL_DIFFERENCE, error);
                row.SetField(ComparatorConstants.COL_PARENT_XML, parent_element);
                row.SetField(ComparatorConstants.COL_COMPONENT, oHelper.getElementID(parent_element));
                row.SetField(ComparatorConstants.COL_ID, (string)parent_element.Attribute(ComparatorConstants.AT_ID));
                row.SetField(ComparatorConstants.COL_X, (string)parent_element.Attribute(ComparatorConstants.AT_X));
                row.SetField(ComparatorConstants.COL_Y, (string)parent_element.Attribute(ComparatorConstants.AT_Y));
                row.SetField(ComparatorConstants.COL_WIDTH, (string)parent_element.Attribute(ComparatorConstants.AT_W));
                row.SetField(ComparatorConstants.COL_HEIGHT, (string)parent_element.Attribute(ComparatorConstants.AT_H));
                // The primary object column is null here, the reverse of the primary-only case.
                row.SetField<XElement>(ComparatorConstants.COL_PRIMARY_OBJ, null);
                row.SetField(ComparatorConstants.COL_SECONDARY_OBJ, element);
                results.Rows.Add(row);
            }
        }

        /// <summary>
        /// Options are read through the helper rather than from a field held by the engine.
        /// </summary>
        protected ComparatorOptions Options
        {
            get { return oHelper.Options; }
        }

        /// <summary>
        /// True only when both root names equal "schematic"; the string is converted to an XName
        /// for the comparison.
        /// </summary>
        protected bool IsComparingSchematics
        {
            get { return xPrimary.Name == ComparatorConstants.EL_SCHEMATIC
                    && xSeconary.Name == ComparatorConstants.EL_SCHEMATIC; }
        }


    }
}
