/*
 * Indexes a run's relevant traces by position, by ID and by description, and keeps the list of
 * traces marked for export. The constructor removes repeated traces, keeps the first one as the
 * domain and builds an interleaver around it. FillLists then offers every trace to the interleaver
 * and builds both lookup tables, which map to positions in AllTraces. Marks are simply appended
 * and only collapsed to one entry per trace when they are read, or re-sorted by ID with
 * sortTraceList.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using CurveFileNet;

using OutputConverterGUI.Interleaving;

using FileNameFormatting = OutputConverterGUI.Properties.FileNameFormatting;
using ConsoleResources = OutputConverterGUI.Properties.ConsoleResources;

namespace OutputConverterGUI.Command_Line_Interface
{
    internal class TraceStorage
    {
        #region Fields & Properties
        public bool NothingToAdd => AllTraces.Count == 0;

        public bool NothingToExport => TracesForExport.Count == 0;

        /// <summary>
        /// The ID of the last trace in stored order; requires at least one trace.
        /// </summary>
        public int MaxID => AllTraces[AllTraces.Count - 1].GetID();

        /// <summary>
        /// The first stored trace; the same trace the interleaver is built around.
        /// </summary>
        public Trace Domain => AllTraces[0];

        public readonly int TraceCount;

        /// <summary>
        /// Upper limit for the suffix numbers tried when making repeated descriptions unique.
        /// </summary>
        private int MAX_RENAMES { get; } = 1_000_000;

        /// <summary>
        /// Null when the storage was built from an empty list.
        /// </summary>
        public InterleaverData InterleaverData => Interleaver;

        private TraceInterleaver Interleaver { get; set; }
        /// <summary>
        /// Both tables map a key to the trace's position in AllTraces.
        /// </summary>
        private ReadOnlyDictionary<int, int> TraceIDs { get; set; }
        private ReadOnlyDictionary<string, int> TraceDescriptions { get; set; }
        private ReadOnlyCollection<Trace> AllTraces { get; }
        /// <summary>
        /// May hold the same trace several times; readers go through GetMarkedTraces.
        /// </summary>
        private List<Trace> TracesForExport { get; set; } = new List<Trace>();

        #endregion Fields & Properties

        #region Constructors
        public TraceStorage(List<Trace> all_traces)
        {
            // Removes repeated entries by Trace equality before anything is indexed, so TraceCount
            // counts distinct traces.
            all_traces = all_traces.Distinct().ToList();

            Interleaver    = all_traces.Count > 0 ? new TraceInterleaver(all_traces[0]) : null;
            AllTraces      = new ReadOnlyCollection<Trace>(all_traces);
            TraceCount     = all_traces.Count;

            FillLists();
        }
        /// <summary>
        /// Earlier marks are kept, and the overlap collapses when the marks are read.
        /// </summary>
        public void MarkAll() => TracesForExport.AddRange(AllTraces);
        #endregion Constructors

        #region Public Methods
        /// <summary>
        /// An index outside the list returns false and marks nothing.
        /// </summary>
        public bool TryMarkForExportByIndex(int index)
        {
            if (index >= 0 && index < AllTraces.Count)
            {
                TracesForExport.Add(AllTraces[index]);
                return true;
            }
            return false;
        }

        public bool TryMarkForExportByID(int id)
        {
            if (TraceIDs.TryGetValue(id, out int index))
            {
                TracesForExport.Add(AllTraces[index]);
                return true;
            }
            return false;
        }

        public bool TryMarkForExportByDescription(string description)
        {
            if (TraceDescriptions.TryGetValue(description, out int index))
            {
                TracesForExport.Add(AllTraces[index]);
                return true;
            }
            return false;
        }

        public IEnumerable<Trace> GetMarkedTraces()
        {
            // Returns each marked trace once, however often it was marked.
            return TracesForExport.Distinct();
        }

        public IEnumerable<Trace> GetMarkedTracesSorted()
        {
            sortTraceList();
            return GetMarkedTraces();
        }
        #endregion Public Methods

        #region Private Helpers
        /// <summary>
        /// Rebuilds the marks in ascending ID order with each ID once; marks for IDs 7, 3, 7 become
        /// 3, 7. Re-marking goes through TraceIDs, so a mark always lands on the first stored trace
        /// carrying that ID.
        /// </summary>
        public void sortTraceList()
        {
            List<int> tempList = new List<int>();
            foreach (Trace trace in TracesForExport)
            {
                tempList.Add(trace.GetID());
            }
            tempList.Sort();
            tempList = tempList.Distinct().ToList();
            TracesForExport.Clear();
            foreach(int trace_id in tempList)
            {
                TryMarkForExportByID(trace_id);
            }
        }

        private void FillLists()
        {
            Dictionary<int, int> tid = new Dictionary<int, int>();
            Dictionary<string, int> tdesc = new Dictionary<string, int>();

            // The whole list is offered to the interleaver first, then each trace one by one. The
            // loop only runs when the list is non-empty, which is also when Interleaver exists.
            Interleaver?.TryInterleave(AllTraces.ToList());

            for (int i = 0, n = TraceCount; i < n; i++)
            {
                Trace trace = AllTraces[i];

                Interleaver.TryInterleave(trace);

                int id = trace.GetID();
                // A null description is stored under the empty string.
                string desc = trace.GetDescription() ?? string.Empty;

                // Only the first trace with a given ID gets lookup entries; later traces sharing
                // it stay reachable by index only.
                if (!tid.ContainsKey(id))
                {
                    string description = desc;

                    // Three traces described "A" are keyed as "A", then "A" plus the suffix
                    // formatted with 2, then with 3. If every suffix below MAX_RENAMES is taken,
                    // the Add below throws on the repeated key.
                    for (int k = 2; k < MAX_RENAMES && tdesc.ContainsKey(description); k++)
                        description = desc + string.Format(ConsoleResources.sDuplicateRenaming, k);

                    tdesc.Add(description, i);
                    tid.Add(id, i);
                }
            }

            TraceIDs          = new ReadOnlyDictionary<int, int>(tid);
            TraceDescriptions = new ReadOnlyDictionary<string, int>(tdesc);
        }
        #endregion Private Helpers
    }
}
