/*
 * Describes a typed, named topology element with four bus names and an ordered list of component
 * references, added through AddRef and read back by position via Count and the indexer.
 */
using System;
using System.Collections.Generic;

namespace TopologyView
{
    public class TopologyObject
    {
        /// <summary>
        /// Kept in insertion order with no duplicate check, so index 0 is the first AddRef call.
        /// </summary>
        List<ComponentRef> oComponents = new List<ComponentRef>();

        public TopologyObject(string type, string name, string bus_i, string bus_j, string bus_k, string bus_l)
        {
            Type = type;
            Name = name;
            BusI = bus_i;
            BusJ = bus_j;
            BusK = bus_k;
            BusL = bus_l;
        }

        public string Type { get; protected set; }
        public string Name { get; protected set; }
        public string BusI { get; protected set; }
        public string BusJ { get; protected set; }
        public string BusK { get; protected set; }
        public string BusL { get; protected set; }

        public void AddRef(int id, string defn, string name)
        {
            oComponents.Add(new ComponentRef(id, defn, name));
        }

        public int Count { get { return oComponents.Count; } }

        public ComponentRef this[int index]
        {
            get
            {
                // Indexes outside 0 to Count-1 throw ArgumentOutOfRangeException from the list.
                return oComponents[index];
            }
        }

    }
}
