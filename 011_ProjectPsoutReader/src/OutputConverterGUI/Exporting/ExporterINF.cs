/*
 * Writes an ASCII list of exported traces, one formatted line each, to a file in the destination
 * folder named by the naming scheme plus an extension resource, replacing any existing file.
 * Export opens that file through MakeInfStream, numbers the traces it keeps and adds a group
 * suffix where needed, and toINFFormat fills a resource format string with each line.
 */
using System;
using System.Linq;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using CurveFileNet;
using OutputConverterGUI.Properties;

namespace OutputConverterGUI.Exporting
{
	/// <summary>
	/// A class exporting out data to .inf files
	/// </summary>
	class ExporterINF : BaseExporter
	{
		/// <summary>
		/// Writes one .inf line for each exported trace
		/// </summary>
		internal static async Task Export(OUTExportData export)
		{
			using (var inf_stream = MakeInfStream(export))
			using (var inf_writer = new StreamWriter(inf_stream, Encoding.ASCII, BUFFER_SIZE))
			{
				int count = 1;
				// Traces with ID 3 are skipped, and count advances only for written lines, so the
				// numbers run 1, 2, 3 with no gaps.
				foreach (var tr in export.Traces.Where(tr=>tr.GetID() != 3)) // 3rd tag is currently an internal tag indicating which time is used
				{
					var parent_index_count = Trace.findTraceCall(export.PSOut.GetRoot(), export.Run, tr)?.GetParent()?.GetCount() ?? 0;
					var group_suffix = string.Empty;
					// When the parent of the trace's call has more than one entry, the description
					// from its last colon onward, colon included, is appended to the component
					// name, so "Flow:2" gives ":2".
					if (parent_index_count > 1)
					{
						var descrip = tr.GetDescription();
						var last_col = descrip.LastIndexOf(':');
						group_suffix = descrip.Substring(last_col);
					}

					inf_writer.WriteLine(toINFFormat(count, tr, group_suffix));
					count++;
				}
			}
		}

		private static string toINFFormat(int number, Trace t, string suffix)
		{
			// A max or min equal to the fail value is written as 0.
			var max = t.GetMax() == Trace.DoubleFailReturnValue ? 0 : t.GetMax();
			var min = t.GetMin() == Trace.DoubleFailReturnValue ? 0 : t.GetMin();

			var schema = Resources.sExportFormatInf;

			var component = t.GetComponentName();
			if (! string.IsNullOrEmpty(suffix)) component += suffix;

			var group = t.GetGroupName();
			var unit = t.GetUnit();

			return string.Format(schema, number, component, group, max, min, unit);
		}

		#region Static Helpers

		private static FileStream MakeInfStream(OUTExportData export)
		{
			return new FileStream(Path.Combine(export.Destination, export.NamingScheme + Resources.sExportInfExtension), FileMode.Create, FileAccess.Write, FileShare.None, BUFFER_SIZE);
		}
		#endregion Static Helpers
	}
}
