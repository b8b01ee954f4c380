using System;
using System.Collections.Generic;
using System.Linq;
using CurveFileNet;

namespace OutputConverterGUI.Interleaving
{
    /// <summary>
    /// hold data needed for interleaving
    /// </summary>
    public class InterleaverData
    {
        /// <summary>
        /// the number of alternate domain traces this handles at one time
        /// </summary>
        public int AlternateDomainCount
        {
            get
            {
                return DomainMaps.Count;
            }
        }

        protected Dictionary<int, Trace> InterleavedTraces { get; set; } =
            new Dictionary<int, Trace>();
        protected Dictionary<int, List<int>> DomainMaps { get; set; } =
            new Dictionary<int, List<int>>();

        internal InterleaverData(Trace domain_trace)
        {
            if (domain_trace.GetCount() >= 2)
            {
                this.TimeStep = (-1 * domain_trace.ReadValue()) + 
                    domain_trace.ReadValue();
                domain_trace.ResetRead();
            }
        }
        /// <summary>
        /// return the timestep that the interleaver is basing it's calculations off of
        /// </summary>
        public double TimeStep { get; }
        /// <summary>
        /// read an interleaved value through an index, no out of bound exceptions will
        /// be thrown. returns zero if the index is less than zero or the value cannot
        /// be read
        /// </summary>
        /// <param name="trace">the trace to use for reading</param>
        /// <param name="value_index">the interleaved value index to read from</param>
        /// <returns>the interleaved value, zero otherwise</returns>
        internal static double readInterleavedValue(Trace trace, int value_index)
        {
            try
            {
                if (value_index > -1)
                {
                    double[] check = new double[1];
                    trace.ReadAtIndex(check, value_index);
                    return check[0];
                }
                return 0; //return 0 if not found
            }
            catch (Exception x)
            {
                if (ExceptionHandler.IsCritical(x))
                {
                    throw;
                }
                return 0;
            }
        }
        /// <summary>
        /// return true if this trace is set to be interleaved
        /// </summary>
        /// <param name="trace">the trace to check</param>
        public bool IsInterleaved(Trace trace)
        {
            return (this.InterleavedTraces.ContainsKey(trace.GetID()));
        }
        /// <summary>
        /// returns the index of a given value as provided in it's domain. for 
        /// interleaving purposes, this index may not be the same
        /// </summary>
        /// <param name="trace_to_map">the trace of the value</param>
        /// <param name="trace_value_index">the value's index</param>
        /// <returns>the interleaved domain index</returns>
        public int GetInterleavedMapping(Trace trace_to_map,
            int trace_value_index)
        {
            int domain_id = trace_to_map.GetDomain().GetID();
            if (IsInterleaved(trace_to_map) && trace_value_index >= 0 && 
                DomainMaps.ContainsKey(domain_id))
            {
                List<int> trace_domain_times = DomainMaps[domain_id];
                int i;
                int count = trace_domain_times.Count;
                for (i = 0; i < count && trace_value_index >
                    trace_domain_times[i]; i++);
                return i - 1;
            }
            return trace_value_index;
        }
    }
}
