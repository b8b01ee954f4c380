using System.IO;
using System.Text;

namespace OutputConverterGUI.Exporting
{
	/// <summary>
	/// A stream writer that defaults to invariant culture
	/// </summary>
	internal class ExportStream : StreamWriter
	{
		public ExportStream(Stream stream, Encoding encoding, int size) : base(stream, encoding, size) { }

		public override System.IFormatProvider FormatProvider => BaseExporter.Culture;
	}
}
