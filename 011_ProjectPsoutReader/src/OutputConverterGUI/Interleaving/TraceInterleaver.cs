using System;
using System.Collections.Generic;
using System.Linq;
using CurveFileNet;

namespace OutputConverterGUI.Interleaving
{
    /// <summary>
    /// an interleaver that focuses on traces, deriving from the general interleaver data
    /// </summary>
    public class TraceInterleaver : InterleaverData
    {
        private const int TIME_ID = 3;

        /// <summary>
        /// construct new trace interleaver
        /// </summary>
        /// <param name="domain_trace">the trace that is to be used for interleaving</param>
        internal TraceInterleaver(Trace domain_trace) : base(domain_trace)
        {
            if (domain_trace.GetID() != TIME_ID)
            {
                throw new ArgumentException("invalid trace given to interleaver");
            }
        }
        /// <summary>
        /// adds the trace to the list of interleaved traces if it should be, such that future
        /// calls to TryGetInterleavedIndex will use the map. this also adds the trace to the
        /// map if needed to do so
        /// </summary>
        /// <param name="trace_to_map">the alternate domain trace to map</param>
        private void AddMapIfAlternateDomain(Trace trace_to_map)
        {
            if (!DomainMaps.ContainsKey(trace_to_map.GetID()) &&
                trace_to_map.IsAlternateDomain())
            {
                if (TimeStep <= 0)
                {
                    throw new Exception("TimeStep is zero!");
                }

                List<int> map_value = new List<int>();
                #region create new list from alternate domain trace
                double[] alt_domain_values = new double[trace_to_map.GetCount()];
                trace_to_map.Read(alt_domain_values);
                for (int i = 0; i < alt_domain_values.Length; i++)
                {
                    map_value.Add(Convert.ToInt32(alt_domain_values[i] / TimeStep));
                }
                #endregion
                DomainMaps.Add(trace_to_map.GetID(), map_value);
            }
        }
        /// <summary>
        /// try to process and map several traces at a time
        /// </summary>
        /// <param name="traces">the traces to try to map</param>
        public void TryInterleave(List<Trace> traces)
        {
            for (int i = 0, count = traces.Count; i < count; i++)
            {
                TryInterleave(traces[i]);
            }
        }
        /// <summary>
        /// try to process and map several traces at a time
        /// </summary>
        /// <param name="traces">the traces to try to map</param>
        public void TryInterleave(Trace[] traces)
        {
            for (int i = 0, count = traces.Length; i < count; i++)
            {
                TryInterleave(traces[i]);
            }
        }
        /// <summary>
        /// make necessary checks to ensure that a given trace is haveing its
        /// values interleaved and that its alternate domain has its map added to
        /// the list to be used for processing
        /// </summary>
        /// <param name="trace">trace to add to the list of interleaved traces</param>
        internal void TryInterleave(Trace trace)
        {
            if (trace != null && trace.ShouldBeInterleaved() && !IsInterleaved(trace))
            {
                if (!DomainMaps.ContainsKey(trace.GetDomain().GetID()))
                {
                    this.AddMapIfAlternateDomain(trace.GetDomain());
                }
                InterleavedTraces.Add(trace.GetID(), trace);
            }
            else if (TimeStep == 0)
            {
                trace.GetID();
            }
        }
    }
}
