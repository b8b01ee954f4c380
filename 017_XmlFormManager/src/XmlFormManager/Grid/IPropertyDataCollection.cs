/*
 * Declares what a grid's property source must provide: property XML looked up by name, whether it
 * is enabled under given filters, change and navigation callbacks, drag-copy support, and answers
 * to string and dictionary requests passed in event arguments.
 */
using System.Collections.Generic;
using System.Xml;

namespace XmlFormManager.Grid
{
    public interface IPropertyDataCollection
    {
        XmlNode getPropertyXml(string name);
        bool isEnabled(IEnumerable<FilterType> filters);
        void onPropertyChanged(XmlNode xml);
        void doNavigation();
        bool Navigatable { get; }

        void beginDragCopy();
        int ID { get; }
        string Source { get; }
        IEnumerable<XmlNode> Properties { get; }
        Dictionary<string, IEnumerable<string>> Filters { get; }
        bool CanDragCopy { get; }
        void doStringNeeded(StringNeededEventArgs args);
        void doDictionaryNeed(DictionaryNeededEventArgs args);
    }
}
