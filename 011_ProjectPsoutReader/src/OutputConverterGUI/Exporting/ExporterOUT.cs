/*
 * Writes the export's traces to one or more OUT text files. Traces are split into batches, each
 * led by the domain trace, and each batch goes to its own numbered file. Rows are read 512 at a
 * time into a reused cache and formatted by OUTWriter. TotalValues and ValuesRead are updated as
 * reading proceeds so reporters can poll them. An optional mutex serialises reads from the traces,
 * and cancellation is checked between files and between chunks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using OutputConverterGUI.Interleaving;

using CurveFileNet;

using FileNameFormatting = OutputConverterGUI.Properties.FileNameFormatting;
using Resources = OutputConverterGUI.Properties.Resources;

namespace OutputConverterGUI.Exporting
{
    internal class ExporterOUT : BaseExporter
    {
        /// <summary>
        /// Rows per read-and-write chunk, and the length of every cache array.
        /// </summary>
        private const int VALUE_BATCH_SIZE = 512;
        private const int MAX_TRACE_BATCH = 999999;
        private const int MAX_FILE_COUNT = 1000;

        internal ExporterOUT(int trace_count) : base(trace_count) { }

        #region Threaded Methods
        internal async Task Export(OUTExportData export, Mutex mutex, CancellationToken token)
        {
            List<Trace> trace_batch = new List<Trace>();
            int traces_exported = 0, batch_number = 0;

            // Each pass writes one file. Cancellation only takes effect between files and between
            // 512-row chunks.
            while (traces_exported < export.Traces.Count && !token.IsCancellationRequested)
            {
                // The file is created before its batch is built.
                using (Stream stream = OutStream(export, batch_number))
                using (StreamWriter sw = new ExportStream(stream, Encoding.ASCII, BUFFER_SIZE))
                {
                    // Advances traces_exported past every trace taken into this batch.
                    trace_batch = MakeTraceBatch(export, ref traces_exported);
                    await Task.Run(() => ExportHelper(export.Interleaver, trace_batch, sw, mutex, token));

                    batch_number = batch_number + 1;
                }
            }

            // Cleared after the last file so that polling reporters stop.
            IsExporting = false;
        }

        private static List<Trace> MakeTraceBatch(OUTExportData export, ref int n)
        {
            // With BatchSize 50 the limit is 51, the domain plus 50 traces, for as long as fewer
            // than 49,999 traces have been taken. After that, everything left goes into one file
            // of up to 999,999 traces.
            int batch_limit = n < (export.BatchSize * MAX_FILE_COUNT) - 1 ? export.BatchSize + 1 : MAX_TRACE_BATCH;

            List<Trace> traces = new List<Trace>();
            if (export.Domain != null) traces.Add(export.Domain);

            int total_traces = export.Traces.Count();
            while (n < total_traces && traces.Count < batch_limit)
            {
                Trace trace = export.Traces[n];
                // The domain already leads the batch, so its entry in the list is skipped, though
                // n still moves past it.
                if (export.Domain == null || trace.GetID() != export.Domain.GetID()) traces.Add(trace);
                n = n + 1;
            }

            return traces;
        }

        private async Task ExportHelper(InterleaverData interleaver, List<Trace> traces, StreamWriter sw, Mutex mutex, CancellationToken token)
        {
            try
            {
                if (traces.Count > 0)
                {
                    bool[] is_interleaved = createInterleavedStatus(traces.ToArray(), interleaver);
                    // The longest trace in the batch sets how many rows the file gets.
                    int value_count = getTraceCounts(traces.ToArray()).Max();

                    double[][] value_cache = createValueCache(traces);
                    // An estimate: a longest trace of 2,000 values with 120 traces in total gives
                    // 240,000. It only ever grows across batches.
                    TotalValues = Math.Max(value_count * TotalTraces, TotalValues);

                    // 1,300 rows are processed as chunks of 512, 512 and 276.
                    for (int i = 0; i < value_count && !token.IsCancellationRequested; i += VALUE_BATCH_SIZE)
                    {
                        int batch_size = Math.Min(VALUE_BATCH_SIZE, value_count - i);

                        readValueBatch(mutex, interleaver, traces, is_interleaved, value_cache, i, batch_size);
                        // Counts every cell read, including the domain column.
                        ValuesRead += batch_size * traces.Count;

                        OUTWriter.WriteValuesAlt(sw, batch_size, value_cache);
                    }
                }
            }
            catch (Exception e)
            {
                // The result of IsCritical is ignored; the exception is rethrown with its stack
                // intact.
                ExceptionHandler.IsCritical(e);
                throw;
            }
        }

        private int[] getTraceCounts(Trace[] traces)
        {
            int[] trace_lengths = new int[traces.Length];
            // A null trace counts as having 0 values.
            for (int i = 0; i < traces.Length; i++) trace_lengths[i] = traces[i]?.GetCount() ?? 0;
            return trace_lengths;
        }

        private bool[] createInterleavedStatus(Trace[] traces, InterleaverData interleaver)
        {
            bool[] is_interleaved = new bool[traces.Length];
            for (int i = 0; i < traces.Length; i++) is_interleaved[i] = interleaver.IsInterleaved(traces[i]);
            return is_interleaved;
        }

        private double[][] createValueCache(List<Trace> traces)
        {
            double[][] values = new double[traces.Count][];
            for (int i = 0; i < values.Length; i++) values[i] = new double[VALUE_BATCH_SIZE];
            return values;
        }

        private void readValueBatch(Mutex mutex, InterleaverData interleaver, List<Trace> traces, bool[] is_interleaved, double[][] values, int read_index, int batch_size)
        {
            // Without a mutex the traces are read without locking.
            if (mutex == null)
                for (int i = 0; i < traces.Count; i++)
                    ReadSingleBatch(traces[i], interleaver, is_interleaved[i], values[i], read_index, batch_size);
            else
                for (int i = 0; i < traces.Count; i++)
                    ReadSingleBatch(mutex, traces[i], interleaver, is_interleaved[i], values[i], read_index, batch_size);
        }

        private void ReadSingleBatch(Mutex mutex, Trace trace, InterleaverData interleaver, bool is_interleaved, double[] values, int read_index, int batch_size)
        {
            // The lock is taken per trace per chunk and released in finally, even if the read
            // throws.
            mutex.WaitOne();
            try
            { ReadSingleBatch(trace, interleaver, is_interleaved, values, read_index, batch_size); }
            finally { mutex.ReleaseMutex(); }
        }

        private void ReadSingleBatch(Trace trace, InterleaverData interleaver, bool is_interleaved, double[] values, int read_index, int batch_size)
        {
            if (is_interleaved)
                readFromInterleavedTrace(interleaver, trace, values, read_index, batch_size);
            else trace.ReadAtIndex(values, read_index);
        }

        private void readFromInterleavedTrace(InterleaverData interleaver, Trace trace, double[] values, int index, int count)
        {
            // If any check fails nothing is written, and the cache keeps its previous contents.
            if (trace != null && values != null && index >= 0 && interleaver.IsInterleaved(trace))
                for (int i = 0; i < count; i++)
                    values[i] = InterleaverData.readInterleavedValue(trace, interleaver.GetInterleavedMapping(trace, index + i));
        }
        #endregion Threaded Methods

        #region File Stream Helpers
        private static Stream OutStream(OUTExportData export, int number)
        {
            // The batch number is shown from 1 and padded to two digits: batch 0 gives 01, batch
            // 11 gives 12, and batch 100 gives 101.
            string file_name = string.Format(FileNameFormatting.Out, export.NamingScheme, Convert.ToString(number + 1).PadLeft(2, '0'));
            // FileMode.Create replaces an existing file of the same name; FileShare.None blocks
            // other access while it is written.
            return new FileStream(Path.Combine(export.Destination, file_name), FileMode.Create, FileAccess.Write, FileShare.None, BUFFER_SIZE);
        }
        #endregion
    }
}
