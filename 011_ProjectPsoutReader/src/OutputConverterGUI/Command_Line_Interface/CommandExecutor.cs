/*
 * Holds the state of one command-line session and runs its commands against it: the opened psout
 * file, the selected run, the TraceStorage of that run's relevant traces and which of them are
 * marked, the destination folder and the reporting options. Commands have to come in order.
 * openFile comes first, then addRunByIndex, then any of the addTrace methods, and startExport
 * comes last once Destination has been set. Opening a file discards the run and storage. Selecting
 * a run rebuilds the storage, so earlier marks are lost. Each step checks what it needs and throws
 * a specific command-line exception when that is missing or out of range.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using CurveFileNet;

using OutputConverterGUI.Interleaving;
using OutputConverterGUI.Properties;
using OutputConverterGUI.Command_Line_Interface.CLIExceptions;
using OutputConverterGUI.Command_Line_Interface.User_Interactions;
using OutputConverterGUI.Trace_Organization;

using PathTraverser = OutputConverterGUI.Command_Line_Interface.Path_Traversal.PathTraverser;

namespace OutputConverterGUI.Command_Line_Interface
{
    public class CommandExecutor
    {
        #region Fields & Properties
        /// <summary>
        /// Backing field for Destination; it only takes values that passed the setter's directory
        /// check.
        /// </summary>
        private string destination;

        public static readonly TimeSpan DEFAULT_INTERVAL = TimeSpan.FromSeconds(1);

        /// <summary>
        /// Counts marked traces after GetMarkedTraces has collapsed repeated marks, so marking the
        /// same trace twice counts once.
        /// </summary>
        public int MarkedCount => TraceStorage.GetMarkedTraces().Count();

        public bool ShowWindow { get; set; } = false;

        /// <summary>
        /// While reporting is off the getter hands out 1000 days instead of the stored interval.
        /// The setter ignores zero and negative spans and keeps the previous interval.
        /// </summary>
        internal TimeSpan ReportInterval
        { 
            get => ReportingEnabled ? oReportInterval : TimeSpan.FromDays(1000);
            set { if (value.TotalSeconds > 0) oReportInterval = value; } 
        }

        internal bool ReportingEnabled { get; set; } = false;

        private Run Run { get; set; } = null;

        /// <summary>
        /// -1 means no run is selected. addRunByIndex resets it before loading, so a failed load
        /// leaves it at -1.
        /// </summary>
        public int RunIndex { get; private set; } = -1;

        private PsoutFile PsoutFile { get; set; } = null;

        public string FilePath { get; private set; }

        #region selector, pather, black box, console, destination
        public string Destination
        {
            get => destination;
            internal set
            {
                // A missing folder raises CommandFailedException with the given path, and the
                // previous destination stays in place.
                if (!Directory.Exists(value))
                    throw new CommandFailedException(value);
                destination = value;
            }
        }

        private TraceStorage TraceStorage { get; set; } = null;

        /// <summary>
        /// Receives the ID of every relevant trace in InitializeNewRun and is cleared for each new
        /// run.
        /// </summary>
        private IIndexSelector oSelector = new IndexSelector();

        /// <summary>
        /// Set up with the path signal markers from Commands; addTraceByPath uses it to recognise
        /// IDs and to walk descriptive paths.
        /// </summary>
        private PathTraverser traverser = new PathTraverser(Commands.PATH_DESCRIPTION_SIGNAL, Commands.PATH_NAME_SIGNAL, Commands.PATH_INDEX_SIGNAL, Commands.PATH_ID_SIGNAL);

        private TimeSpan oReportInterval { get; set; } = DEFAULT_INTERVAL;
               #endregion misc
        #endregion Fields & Properties

        public CommandExecutor()
        {
        }

        #region Execution Methods
        #region File, Run, and Trace Opening/Adding Methods
        /// <summary>
        /// Checks run from cheapest to costliest: existence, then extension, then release of the
        /// old file, then the in-use test, then opening. Success records the path and drops the run
        /// and storage, so a run must be selected again before traces can be added.
        /// </summary>
        internal void openFile(string file_path)
        {
            if (!File.Exists(file_path))
                throw new FileDoesNotExistException(file_path);

            CheckBadPsoutExtension(file_path);

            // Disposes the previously opened file and clears the property before the new one is
            // tried; a using block on a null resource does nothing, so the first call is harmless.
            using (PsoutFile) PsoutFile = null;

            // Called through the type, not the instance just cleared, to test whether another
            // process holds the file.
            if (PsoutFile.IsFileInUse(file_path))
                throw new FileAccessDeniedException(file_path);

            PsoutFile = PsoutFile.Open(file_path);

            if (PsoutFile != null)
            {
                FilePath = file_path;

                Run?.Dispose();
                Run = null;
                TraceStorage = null;
            }
            else throw new CommandFailedException(file_path);
        }

        /// <summary>
        /// Valid indexes run from 0 to run count minus 1, so with 3 runs only 0, 1 and 2 pass. The
        /// old run is disposed first, and RunIndex is only set once the new run has loaded.
        /// </summary>
        internal void addRunByIndex(int index)
        {
            CheckFileLoaded();
            CheckBounds(index, 0, PsoutFile.GetRunCount() - 1);

            Run?.Dispose();
            Run = null;
            RunIndex = -1;

            Run = PsoutFile.GetRun(index);
            CheckRunLoaded();

            RunIndex = index;
            // Rebuilds TraceStorage from the new run, which discards every trace marked before.
            InitializeNewRun();
        }

        internal void addTraceByIndex(int index)
        {
            CheckRunLoaded();
            CheckBounds(index, 0, TraceStorage.TraceCount);

            TraceStorage.TryMarkForExportByIndex(index);
        }

        internal void addTraceByID(int id)
        {
            CheckRunLoaded();

            {
                // Checked before the bounds because MaxID reads the last stored trace and needs at
                // least one.
                if (TraceStorage == null || TraceStorage.NothingToAdd)
                    throw new EmptyRunException();
                // Accepts IDs from 3 up to the ID of the last stored trace. An ID inside that
                // range that no stored trace carries still fails below.
                CheckBounds(id, 3, TraceStorage.MaxID);
                if (!TraceStorage.TryMarkForExportByID(id))
                    throw new CommandFailedException(id.ToString());
            }
        }

        internal void addTraceByDescription(string description)
        {
            CheckRunLoaded();

            if (TraceStorage == null || TraceStorage.NothingToAdd)
                throw new EmptyRunException();
            // Matching is exact against the keys built in TraceStorage, where repeated
            // descriptions carry a numbered suffix.
            if (!TraceStorage.TryMarkForExportByDescription(description))
                throw new CommandFailedException(description);

        }

        internal void addTraceByPath(string[] id_path)
        {
            CheckRunLoaded();

            {
                // If the last path element is itself an ID (anything else yields -1), the trace is
                // added by that ID and no traversal takes place.
                int id = traverser.CheckIfID(id_path[id_path.Length - 1]);
                if (-1 != id)
                {
                    addTraceByID(id);
                    return;
                }
            }

            // Otherwise the whole path is walked through the open file and run. A found trace is
            // added through its ID, so the same bounds and lookup rules apply.
            Trace trace = traverser.TraversePath(id_path, PsoutFile, Run);

            if (trace != null)
                addTraceByID(trace.GetID());
            else throw new CommandFailedException();
        }

        internal void ExportAll()
        {
            CheckRunLoaded();

            // Adds every stored trace on top of any existing marks; repeated marks collapse when
            // they are read back.
            TraceStorage.MarkAll();
            startExport();
        }
        #endregion File and Run Opening/Looping Methods

        #region Export Methods
        /// <summary>
        /// Needs a loaded run and a destination. When nothing is marked it returns without
        /// exporting or reporting anything.
        /// </summary>
        internal void startExport()
        {
            CheckRunLoaded();

            if (Destination == null)
            {
                Program.AttachConsole(Program.ATTACH_PARENT_PROCESS); //Firing a destination exception after the export level has already been tripped requires we reattach the console to continue work.
                throw new DestinationNotSelectedException();
            }

            if (!TraceStorage.NothingToExport)
            {
                // Index 0 is the run's first relevant trace, so the domain always ends up in the
                // export and in the count passed to Courier.
                TraceStorage.TryMarkForExportByIndex(0); //add domain trace
                
                var export_these = TraceStorage.GetMarkedTraces();
                
                Courier.StatusExportStarting(FilePath, ReportingEnabled, ReportInterval, export_these.Count());

                // ReportInterval passed here is the 1000-day value when reporting is off.
                CLIExporter.PerformExport(
                    PsoutFile, 
                    TraceStorage.InterleaverData,
                    ShowWindow, 
                    Destination, 
                    FilePath, 
                    TraceStorage.Domain, 
                    export_these, 
                    Run, 
                    ReportInterval);
            }
        }
        #endregion Export Methods

        #region Output Methods
        internal void printTraceDetails() => Courier.PrintTraceDetails(TraceStorage.GetMarkedTraces());
        #endregion
        #endregion Execution Methods

        #region Private Helpers
        /// <summary>
        /// Scans every trace of the run in order, keeping only those that report IsRelevant and
        /// registering their IDs with the selector. The first relevant trace becomes
        /// TraceStorage.Domain.
        /// </summary>
        private void InitializeNewRun()
        {
            List<Trace> all_traces = new List<Trace>();

            CheckRunLoaded();

            oSelector.clear();
            for (int i = 0, n = Run.GetCount(); i < n; i++)
            {
                Trace trace = Run.GetTrace(i);
                if (trace.IsRelevant())
                {
                    all_traces.Add(trace);

                    oSelector.insert(trace.GetID());
                }
            }

            TraceStorage = new TraceStorage(all_traces);
        }

        #region Exception Handling
        private void CheckFileLoaded()
        {
            // A file counts as loaded only when both the file object and a non-empty path are
            // present.
            if (PsoutFile == null || string.IsNullOrEmpty(FilePath)) 
                throw new FileNotLoadedException();
        }

        private void CheckRunLoaded()
        {
            CheckFileLoaded();
            if (Run == null) throw new RunNotLoadedException();
        }

        /// <summary>
        /// Both bounds are inclusive: with 0 and 2, the value 2 passes and 3 throws.
        /// </summary>
        private static void CheckBounds(int value, int lower_bound, int upper_bound)
        {
            if (value < lower_bound || value > upper_bound)
                throw new ParameterOutOfRangeException(
                    value.ToString(),
                    lower_bound,
                    upper_bound);
        }

        private static void CheckBadPsoutExtension(string file_path)
        {
            // Only the extension part of the configured name is compared, ignoring case, so a path
            // in upper case still matches. A path without an extension gives an empty string and
            // is rejected.
            string psout_extension = Path.GetExtension(FileNameFormatting.PsoutExtension);
            string given_extension = Path.GetExtension(file_path);
            if (!given_extension.Equals(psout_extension, StringComparison.OrdinalIgnoreCase))
                throw new BadExtensionException(given_extension, psout_extension);
        }
        #endregion
        #endregion
    }
}
