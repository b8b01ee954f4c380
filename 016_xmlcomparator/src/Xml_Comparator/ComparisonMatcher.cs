/*
 * Pairs elements of two XML trees that represent the same item and computes which of their
 * attributes differ. performComparison matches the two roots, then recursively pairs children of
 * each matched pair. Each pair is recorded in a ComparisonMatch that is attached as an annotation
 * to both elements and kept in a list. Subclasses decide equivalence: the simple matcher compares
 * element IDs, while the complex one also checks id or x/y attributes and can strip a namespace
 * prefix. ComparisonMatch.getDifferences then yields AttributeMatch items for attributes whose
 * values differ or that exist on only one side.
 */
using System;
using System.Xml.Linq;
using System.Linq;
using System.Collections.Generic;

namespace Xml_Comparator
{

    /// <summary>
    /// Subclasses supply only areMatch; the traversal, annotation and match list are shared.
    /// </summary>
    abstract class ComparisonMatcher
    {
        /// <summary>
        /// Accumulates every pair found, in discovery order. A new matcher is created for each
        /// Execute call, so this list starts empty each time.
        /// </summary>
        protected List<ComparisonMatch> lMatches = new List<ComparisonMatch>();
        protected ComparatorHelper oHelper;

        public ComparisonMatcher( ComparatorHelper helper ) {
            oHelper = helper;
        }

        public void performComparison( XElement primary, XElement secondary )
        {
            // Children are only examined when the roots themselves match.
            if(areMatch( primary, secondary )) {
                ComparisonMatch match = new ComparisonMatch( primary, secondary );
                primary.AddAnnotation( match );
                secondary.AddAnnotation( match );
                
                lMatches.Add( match );

                // Pairing only happens between children of an already matched pair, so an element
                // that moves under a different parent cannot be matched.
                matchSubElements( primary, secondary );
            }
        }

        protected void matchSubElements( XElement primary, XElement secondary )
        {
            // Greedy pairing: each primary child takes the first secondary child, in document
            // order, that matches and has not yet been annotated. For example, if primary children
            // A1 and A2 both match secondary B1 and B2, A1 takes B1 and A2 takes B2.
            foreach ( XElement pElm in primary.Elements() )
            {
                foreach ( XElement sElm in secondary.Elements() )
                {
                    // Only the secondary side is checked for an existing annotation, because each
                    // primary child is visited once in the outer loop.
                    if ( areMatch( pElm, sElm ) && !sElm.Annotations<ComparisonMatch>().Any() )
                    {
                        ComparisonMatch match = new ComparisonMatch( pElm, sElm );
                        pElm.AddAnnotation( match );
                        sElm.AddAnnotation( match );
                        lMatches.Add( match );
                        matchSubElements( pElm, sElm );
                        
                        // Stops at the first partner so one primary element is paired at most
                        // once.
                        break;
                    }
                }
            }
        }

        protected abstract bool areMatch( XElement primary, XElement secondary );

        public static void Clean( XElement element )
        {
            // Removes ComparisonMatch annotations from the element and every descendant; other
            // annotation types are left in place.
            foreach ( XElement e in element.DescendantsAndSelf() )
                e.RemoveAnnotations<ComparisonMatch>();
        }

        public IEnumerable<ComparisonMatch> Matches {
            get { return lMatches;  }
        }
    }

    class SimpleComparisonMatcher : ComparisonMatcher
    {
        public SimpleComparisonMatcher( ComparatorHelper helper ) : base( helper ) { }

        /// <summary>
        /// Two elements match exactly when the helper gives both the same ID string.
        /// </summary>
        protected override bool areMatch( XElement primary, XElement secondary )
        {
            string primaryID = oHelper.getElementID( primary );
            string secondaryID = oHelper.getElementID( secondary );

            if ( primaryID == secondaryID )
                return true;
            else
                return false;
        }
    }

    class ComplexComparisonMatcher : ComparisonMatcher
    {
        public ComplexComparisonMatcher( ComparatorHelper helper ) : base( helper ) { }

        protected override bool areMatch( XElement primary, XElement secondary )
        {
            string primaryID = oHelper.getElementID( primary );
            string secondaryID = oHelper.getElementID( secondary );

            // When namespace filtering is on, everything up to and including the first colon is
            // dropped. For example, "lib:resistor" becomes "resistor". A colon at position 0 or no
            // colon leaves the ID unchanged.
            if ( oHelper.Options.FilterNamespace ) {
                int colonPos = primaryID.IndexOf( ":" );

                if ( !String.IsNullOrEmpty( primaryID ) && colonPos > 0 )
                    primaryID = primaryID.Substring( colonPos + 1 );

                colonPos = secondaryID.IndexOf( ":" );
                
                if ( !String.IsNullOrEmpty( secondaryID ) && colonPos > 0 )
                    secondaryID = secondaryID.Substring( colonPos + 1 );
            }

            // Each check requires the two names to be equal, and matchOnName needs nothing more.
            // So the result is true exactly when the names are equal, and the order of pairing
            // comes from matchSubElements' document order.
            if ( matchOnID( primary, secondary, primaryID, secondaryID ) ) return true;
            if ( matchOnPos( primary, secondary, primaryID, secondaryID ) ) return true;
            if ( matchOnName( primary, secondary, primaryID, secondaryID ) ) return true;

            return false;
        }

        /// <summary>
        /// With id attributes on both sides, names and ids must both agree. Otherwise it falls back
        /// to comparing x and y as strings, so "10" and "10.0" differ.
        /// </summary>
        protected bool matchOnID( XElement primary, XElement secondary, string primaryName, string secondaryName )
        {
            string primaryID = (string)primary.Attribute( ComparatorConstants.AT_ID );
            string secondaryID = (string)secondary.Attribute( ComparatorConstants.AT_ID );

            if ( primaryID != null && secondaryID != null )
                return primaryName.Equals( secondaryName ) && primaryID.Equals( secondaryID );

            string primaryX = (string)primary.Attribute( ComparatorConstants.AT_X );
            string primaryY = (string)primary.Attribute( ComparatorConstants.AT_Y );
            string secondaryX = (string)secondary.Attribute( ComparatorConstants.AT_X );
            string secondaryY = (string)secondary.Attribute( ComparatorConstants.AT_Y );

            // A missing coordinate on either side rules out a positional match.
            if ( primaryX == null || primaryY == null || secondaryX == null || secondaryY == null )
                return false;

            return primaryName.Equals( secondaryName ) && primaryX.Equals( secondaryX ) && primaryY.Equals( secondaryY );
        }
        
        protected bool matchOnPos( XElement primary, XElement secondary, string primaryName, string secondaryName )
        {
            string primaryX = (string)primary.Attribute( ComparatorConstants.AT_X );
            string primaryY = (string)primary.Attribute( ComparatorConstants.AT_Y );
            string secondaryX = (string)secondary.Attribute( ComparatorConstants.AT_X );
            string secondaryY = (string)secondary.Attribute( ComparatorConstants.AT_Y );

            if ( primaryX == null || primaryY == null || secondaryX == null || secondaryY == null )
                return false; 

            return primaryName.Equals( secondaryName ) && primaryX.Equals( secondaryX ) && primaryY.Equals( secondaryY );
        }

        /// <summary>
        /// Plain ordinal string equality of the possibly prefix-stripped IDs.
        /// </summary>
        protected bool matchOnName( XElement primary, XElement secondary, string primaryName, string secondaryName)
        {
            return primaryName.Equals( secondaryName );
        }
    }

    /// <summary>
    /// Links one primary element to its secondary counterpart and is attached as an annotation to
    /// both.
    /// </summary>
    class ComparisonMatch
    {
        public ComparisonMatch( XElement new_primary, XElement new_secondary )
        {
            Primary = new_primary;
            Secondary = new_secondary;
        }

        /// <summary>
        /// Given either side of the pair, returns the other; for an element that is in neither side
        /// it returns null.
        /// </summary>
        public XElement getMatch ( XElement element ) {
            if ( Primary == element )
                return Secondary;
            if ( Secondary == element )
                return Primary;
            return null;
        }

        public IEnumerable<AttributeMatch> getDifferences ( ComparatorHelper helper )
        {
            // The first part takes included primary attributes whose secondary twin is missing or
            // holds a different value. The second part takes included secondary attributes with no
            // primary twin, paired with null. An attribute present on both sides with equal values
            // produces nothing.
            return ( from a in Primary.Attributes()
                   where helper.isIncluded( a ) && !compareAttributes( a, Secondary.Attribute( a.Name ), helper)
                   select new AttributeMatch( a, Secondary.Attribute( a.Name ) ) )
                   .Concat( from a in Secondary.Attributes()
                   where helper.isIncluded( a ) && Primary.Attribute( a.Name ) == null
                   select new AttributeMatch( null, a ) );
        }
        
        /*
        * This method compares the attribute information
        * but filters namespace in the beginning
        */
        protected bool compareAttributes( XAttribute primaryAttribute, XAttribute secondaryAttribute, ComparatorHelper helper )
        {
            // A missing attribute on either side counts as different, so one-sided attributes
            // reach the results.
            if ( primaryAttribute == null )
                return false;
            if ( secondaryAttribute == null )
                return false;

            string x = (string)primaryAttribute;
            string y = (string)secondaryAttribute;

            if( helper.Options.FilterNamespace )
            {
                string attributeName = primaryAttribute.Name.ToString();
                
                // Only defn and name values have their prefix stripped. IndexOf returns -1 when
                // there is no colon, so Substring(0) keeps the whole string. For example,
                // "std:res" and "res" compare equal.
                if ( attributeName == ComparatorConstants.AT_DEFN || attributeName == ComparatorConstants.AT_NAME) {
                    x = x.Substring(x.IndexOf(':') + 1);
                    y = y.Substring(y.IndexOf(':') + 1);
                }
            }

            // The string comparison is ordinal and case-sensitive.
            return x == y;
        }

        public XElement Primary { get; protected set; }
        public XElement Secondary { get; protected set; }
    }

    /// <summary>
    /// One differing attribute; either side is null when the attribute exists in only one tree.
    /// </summary>
    class AttributeMatch
    {
        public AttributeMatch ( XAttribute primary, XAttribute secondary )
        {
            Primary = primary;
            Secondary = secondary;
        }

        public String getDescription ()
        {
            if ( Primary != null && Secondary != null ) {
                // When both sides exist, position and size attributes get their own wording
                // through the table lookup, and all others get the generic value-changed text.
                string s = ComparatorConstants.COLUMN_DESCRIPTIONS_FORMAT[ Name ] as String;
                if ( !String.IsNullOrWhiteSpace( s ) ) return s;

                return ComparatorConstants.ATTRIBUTE_VALUES_CHANGED_FORMAT;
            }
            else if ( Primary == null )
                return ComparatorConstants.ATTRIBUTE_PRIMARY_MISSING_FORMAT;
            else if ( Secondary == null )
                return ComparatorConstants.ATTRIBUTE_SECONDARY_MISSING_FORMAT;

            return "";
        }

        public XAttribute Primary { get; protected set; }
        public XAttribute Secondary { get; protected set; }
        /*
        * only get is public
        */
        public string Name {
            // Reads the name from whichever side exists, preferring primary.
            get
            {
                if ( Primary != null )
                    return Primary.Name.ToString();
                if ( Secondary != null )
                    return Secondary.Name.ToString();
                return "";
            }
        }

        public string AttributeDescription {
            get {
                XAttribute attr = ( Primary != null ) ? Primary : Secondary;
                
                if ( attr != null ) {
                    // For an attribute named "value", the owning element's name attribute
                    // describes it instead. For example, <param name="R" value="10"/> gives "R".
                    if (attr.Name.ToString() == ComparatorConstants.AT_VALUE)
                        return attr.Parent.Attribute(ComparatorConstants.AT_NAME).Value;

                    return attr.Name.ToString();
                }
                return "";
            }
        }
    }
}
