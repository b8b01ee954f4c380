/*
 * A plain holder that pairs a filter name with its values, both as public mutable fields.
 */
using System.Collections.Generic;

namespace XmlFormManager.Grid
{
    public class FilterType
    {
        public string Name;
        public IEnumerable<string> Values;
    }
}
