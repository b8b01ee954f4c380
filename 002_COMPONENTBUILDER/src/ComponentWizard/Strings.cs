/*
 * Four lookup classes each map the values of one enum to display text through IStrings. Each class
 * keeps one static dictionary shared by all its instances, and GetDictionary hands back that same
 * instance, so a caller that edits it changes the text for every user. The method is virtual, so a
 * subclass can return another table.
 */
using System.Collections.Generic;

namespace ComponentWizard
{
    internal class PortTypeStrings : IStrings<PortType>
    {
        public virtual Dictionary<PortType, string> GetDictionary() { return oDictionary; }
        /// <summary>
        /// Has entries only for the three listed values; looking up any other PortType value with
        /// the indexer throws KeyNotFoundException.
        /// </summary>
        static Dictionary<PortType, string> oDictionary = new Dictionary<PortType, string>()
        {
            {PortType.Electrical, "Electrical"},
            {PortType.Input, "Input"},
            {PortType.Output, "Output"},
        };
    }

    internal class ElecTypeStrings : IStrings<ElecType>
    {
        public virtual Dictionary<ElecType, string> GetDictionary() { return oDictionary; }
        static Dictionary<ElecType, string> oDictionary = new Dictionary<ElecType, string>()
        {
            {ElecType.Fixed, "Fixed"},
            {ElecType.Removable, "Removable"},
            {ElecType.Switched, "Switched"},
            {ElecType.Ground, "Ground"},
        };
    }

    internal class DataTypeStrings : IStrings<DataType>
    {
        public virtual Dictionary<DataType, string> GetDictionary() { return oDictionary; }
        static Dictionary<DataType, string> oDictionary = new Dictionary<DataType, string>()
        {
            {DataType.Integer, "Integer"},
            {DataType.Real, "Real"},
            {DataType.Logical, "Logical"},
            {DataType.Complex, "Complex"},
        };
    }
    internal class SideStrings : IStrings<Side>
    {
        public virtual Dictionary<Side, string> GetDictionary() { return oDictionary; }
        static Dictionary<Side, string> oDictionary = new Dictionary<Side, string>()
        {
            {Side.Left, "Left"},
            {Side.Top, "Top"},
            {Side.Right, "Right"},
            {Side.Bottom, "Bottom"},
        };
    }
}
