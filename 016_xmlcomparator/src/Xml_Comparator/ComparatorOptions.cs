/*
 * Holds the settings for one comparison. Three Hashtables map attribute names, classid values and
 * element names to a bool filter flag, and properties set the comparison type, namespace filtering
 * and which kinds of difference to include. The get methods read a missing key as false, while the
 * has methods tell a missing key apart from one set to false.
 */
using System.Collections;

namespace Xml_Comparator
{
    public class ComparatorOptions
    {
        public enum CompareType
        {
            Simple = 0,
            Complex = 1
        }
        protected Hashtable attributeFilters = new Hashtable();
        protected Hashtable classidFilters = new Hashtable();
        protected Hashtable elementFilters = new Hashtable();

        public CompareType ComparisonType
        {
            get; set;
        }

        public bool FilterNamespace
        {
            get; set;
        }

        public bool IncludeModified
        {
            get; set;

        }

        public bool IncludePrimaryOnly
        {
            get; set;

        }
        public bool IncludeSecondaryOnly
        {
            get; set;


        }

        /// <summary>
        /// The defaults filter the id and z attributes, store the vertex element as not filtered,
        /// and turn on all three Include switches.
        /// </summary>
        public ComparatorOptions()
        {
            attributeFilters[ComparatorConstants.AT_ID] = true;
            elementFilters[ComparatorConstants.EL_VERTEX] = false;
            attributeFilters[ComparatorConstants.AT_Z] = true;
            ComparisonType = CompareType.Simple;
            FilterNamespace = true;
            IncludeModified = true;
            IncludePrimaryOnly = true;
            IncludeSecondaryOnly = true;
        }
        public void setFilterAttribute(string id, bool filter)
        {
            attributeFilters[id] = filter;
        }
        public bool getFilterAttribute(string id)
        {
            // Contains is checked before the cast because indexing a missing key yields null, and
            // unboxing null to bool would throw.
            return attributeFilters.Contains(id) && (bool)attributeFilters[id];
        }
        public bool hasFilterAttribute(string id)
        {
            return attributeFilters.Contains(id);
        }
        public void setFilterClassid(string id, bool filter)
        {
            classidFilters[id] = filter;
        }
        public bool getFilterClassid(string id)
        {
            return classidFilters.Contains(id) && (bool)classidFilters[id];
        }
        public bool hasFilterClassid(string id)
        {
            return classidFilters.Contains(id);
        }
        public bool getElementFilter(string id)
        {
            return elementFilters.Contains(id) && (bool)elementFilters[id];
        }
    }
}
