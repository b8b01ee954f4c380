// Stand-in for the maker's CurveFileNet library, which reads PSCAD's binary .psout files and can't be had here.
// It holds only the members the Output Converter calls, and reads a plain-text .psout format of its own
// (the real binary format is not available). One record a line, fields split by '|', '#' starts a comment line:
//
//   PSOUT|1                                                  first line
//   CALL|id|parent id|name|description                       a call of the call tree; parent 0 is the root (ID 0)
//   TRACE|id|call id|domain id|component|data name|group|unit|description
//                                                            a trace of every run; call 0 = no call, domain 0 = none
//   RUN                                                      starts the next run
//   VALUES|trace id|v1 v2 v3 ...                             the trace's values in that run (invariant culture)
//
// The time trace is its own domain (ID 3 in PSCAD files). A trace that is the domain of other traces and has
// another trace as its domain is an alternate domain: its values are times, and the traces on it get interleaved.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace CurveFileNet
{
    public class PsoutFile : IDisposable
    {
        private readonly CallNode root;
        private readonly List<string[]> traceRecords = new List<string[]>(); // fields of the TRACE records, IDs checked
        private readonly List<Dictionary<int, double[]>> runs = new List<Dictionary<int, double[]>>();

        private PsoutFile(string path)
        {
            string[] lines = File.ReadAllLines(path);
            if (lines.Length == 0 || !lines[0].StartsWith("PSOUT|"))
                throw new InvalidDataException("not a .psout file");
            root = new CallNode(0, null, Path.GetFileNameWithoutExtension(path), string.Empty);
            var calls = new Dictionary<int, CallNode> { { 0, root } };
            foreach (string line in lines.Skip(1).Where(l => l.Trim().Length > 0 && !l.StartsWith("#")))
            {
                string[] f = line.Split('|');
                switch (f[0].Trim())
                {
                    case "CALL":
                        Need(f, 5);
                        int id = int.Parse(f[1], CultureInfo.InvariantCulture);
                        if (!calls.TryGetValue(int.Parse(f[2], CultureInfo.InvariantCulture), out CallNode parent))
                            throw new InvalidDataException("unknown parent call: " + line);
                        calls[id] = parent.Add(new CallNode(id, parent, f[3].Trim(), f[4].Trim()));
                        break;
                    case "TRACE":
                        Need(f, 9);
                        for (int k = 1; k <= 3; k++) int.Parse(f[k], CultureInfo.InvariantCulture);
                        traceRecords.Add(f);
                        break;
                    case "RUN":
                        runs.Add(new Dictionary<int, double[]>());
                        break;
                    case "VALUES":
                        Need(f, 3);
                        if (runs.Count == 0) throw new InvalidDataException("values before the first run: " + line);
                        runs[runs.Count - 1][int.Parse(f[1], CultureInfo.InvariantCulture)] = f[2]
                            .Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries)
                            .Select(v => double.Parse(v, CultureInfo.InvariantCulture)).ToArray();
                        break;
                    default:
                        throw new InvalidDataException("unknown record: " + line);
                }
            }
        }

        private static void Need(string[] fields, int count)
        {
            if (fields.Length < count) throw new InvalidDataException("too few fields: " + string.Join("|", fields));
        }

        /// <summary>Opens and reads a .psout file; null when it can't be read.</summary>
        public static PsoutFile Open(string path)
        {
            try { return new PsoutFile(path); }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is FormatException || e is OverflowException || e is InvalidDataException)
            { return null; }
        }

        /// <summary>True when the file can't be opened for reading on its own (another program holds it, or no access).</summary>
        public static bool IsFileInUse(string path)
        {
            try
            {
                using (new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.None)) return false;
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException) { return true; }
        }

        public int GetRunCount() => runs.Count;

        public Run GetRun(int index) => new Run(traceRecords, runs[index]);

        public CallNode GetRoot() => root;

        public void Dispose() { } // everything is read in Open; nothing stays open
    }

    public class Run : IDisposable
    {
        private readonly List<Trace> traces;

        internal Run(IEnumerable<string[]> records, Dictionary<int, double[]> values)
        {
            traces = records.Select(f =>
            {
                int id = int.Parse(f[1], CultureInfo.InvariantCulture);
                values.TryGetValue(id, out double[] v);
                return new Trace(this, id, int.Parse(f[2], CultureInfo.InvariantCulture), int.Parse(f[3], CultureInfo.InvariantCulture),
                    f.Skip(4).Take(4).Select(s => s.Trim()).ToArray(), string.Join("|", f.Skip(8)).Trim(), v ?? new double[0]);
            }).ToList();
        }

        public int GetCount() => traces.Count;

        public Trace GetTrace(int index) => traces[index];

        /// <summary>The trace recorded by the given call, null when it records none.</summary>
        public Trace FetchTrace(CallNode call) => call == null || call.GetID() == 0 ? null : traces.FirstOrDefault(t => t.CallID == call.GetID());

        internal Trace FindByID(int id) => traces.FirstOrDefault(t => t.GetID() == id);

        internal bool IsDomainOfAny(Trace trace) => traces.Any(t => t.DomainID == trace.GetID());

        public void Dispose() { }
    }

    public class CallNode
    {
        private readonly int id;
        private readonly string name, description;
        private readonly CallNode parent;
        private readonly List<CallNode> calls = new List<CallNode>();

        internal CallNode(int id, CallNode parent, string name, string description)
        {
            this.id = id;
            this.parent = parent;
            this.name = name;
            this.description = description;
        }

        internal CallNode Add(CallNode call)
        {
            calls.Add(call);
            return call;
        }

        public int GetID() => id;
        public string GetName() => name;
        public string GetDescription() => description;
        public CallNode GetParent() => parent;
        public int GetCount() => calls.Count;

        /// <summary>The child call at an index.</summary>
        public CallNode GetCall(int index) => calls[index];

        /// <summary>The child call with an ID, null when there is none.</summary>
        public CallNode FetchCall(int call_id) => calls.FirstOrDefault(c => c.id == call_id);
    }

    public class Trace
    {
        public const double DoubleFailReturnValue = double.MinValue;

        private readonly Run run;
        private readonly int id;
        private readonly string[] names; // component, data name, group, unit
        private readonly string description;
        private readonly double[] values;
        private int position;

        internal int CallID { get; }
        internal int DomainID { get; }

        internal Trace(Run run, int id, int call_id, int domain_id, string[] names, string description, double[] values)
        {
            this.run = run;
            this.id = id;
            CallID = call_id;
            DomainID = domain_id;
            this.names = names;
            this.description = description;
            this.values = values;
        }

        public int GetID() => id;
        public string GetComponentName() => names[0];
        public string GetDataName() => names[1];
        public string GetGroupName() => names[2];
        public string GetUnit() => names[3];
        public string GetDescription() => description;
        public int GetCount() => values.Length;
        public double GetMax() => values.Length == 0 ? DoubleFailReturnValue : values.Max();
        public double GetMin() => values.Length == 0 ? DoubleFailReturnValue : values.Min();

        public Trace GetDomain() => DomainID == 0 ? null : run.FindByID(DomainID);

        public bool IsAlternateDomain() => DomainID != id && GetDomain() != null && run.IsDomainOfAny(this);

        public bool ShouldBeInterleaved() => GetDomain()?.IsAlternateDomain() == true;

        /// <summary>A trace worth showing and exporting: it has values and is not an alternate domain.</summary>
        public bool IsRelevant() => values.Length > 0 && !IsAlternateDomain();

        /// <summary>Reads the next value.</summary>
        public double ReadValue()
        {
            if (position >= values.Length) throw new EndOfStreamException();
            return values[position++];
        }

        public void ResetRead() => position = 0;

        /// <summary>Fills the buffer with the values from an index on, as many as the buffer holds or the trace has.</summary>
        public void ReadAtIndex(double[] buffer, int start)
        {
            if (start < 0 || start >= values.Length) throw new ArgumentOutOfRangeException(nameof(start));
            Array.Copy(values, start, buffer, 0, Math.Min(buffer.Length, values.Length - start));
        }

        /// <summary>Fills the buffer with the values from the first on.</summary>
        public void Read(double[] buffer) => Array.Copy(values, buffer, Math.Min(buffer.Length, values.Length));

        /// <summary>The call under root that records the trace in the run, null when none does.</summary>
        public static CallNode findTraceCall(CallNode root, Run run, Trace trace)
        {
            if (root == null || trace == null) return null;
            if (run.FetchTrace(root)?.GetID() == trace.GetID()) return root;
            for (int i = 0; i < root.GetCount(); i++)
            {
                CallNode found = findTraceCall(root.GetCall(i), run, trace);
                if (found != null) return found;
            }
            return null;
        }
    }
}
