/*
 * Bundles the inputs for an .out export. The constructor creates a fresh output directory for the
 * naming scheme and copies the traces into a list. It also keeps the largest trace domain, or null
 * if no trace has one.
 */
using System.Collections.Generic;
using System.Linq;
using CurveFileNet;
using OutputConverterGUI.Interleaving;

namespace OutputConverterGUI.Exporting
{
	/// <summary>
	/// A package of all necessary data to export to .out files
	/// </summary>
	public class OUTExportData
	{
		public string Destination{ get; }
		public InterleaverData Interleaver{ get; }
		public string NamingScheme{ get; }
		public Trace Domain{ get; }
		public List<Trace> Traces{ get; }
		public Run Run{ get; }
		public PsoutFile PSOut{ get; }
		public int BatchSize{ get; }
		public bool Failed{ get; set; }

		public OUTExportData(InterleaverData interleaver, string destination, string naming_scheme, IEnumerable<Trace> traces, Run run, PsoutFile psout, int batch_size)
		{
			BatchSize = batch_size;
			// The directory is created here, so constructing this object already writes to disk.
			Destination = createPathAvoidCollision(System.IO.Path.Combine(destination, naming_scheme));
			Interleaver = interleaver;
			NamingScheme = naming_scheme;
			Traces = traces.ToList();
			Run = run;
			PSOut = psout;

			Domain = null;

			foreach (var tr in traces)
			{
				var dom = tr.GetDomain();
				// The strict comparison keeps the first of several equally sized domains.
				if (dom != null && (Domain == null || Domain.GetCount() < dom.GetCount()))
					Domain = dom;
			}
		}

		private string createPathAvoidCollision( string original_path )
		{
			var new_path = original_path;
			var count = 2;
			// If "dest/name" exists, this tries "dest/name_2", then "dest/name_3", until a free
			// path is found.
			while ( System.IO.Directory.Exists( new_path ) )
				new_path = $"{original_path}_{count++}";
			System.IO.Directory.CreateDirectory( new_path );
			return new_path;
		}
	}
}
