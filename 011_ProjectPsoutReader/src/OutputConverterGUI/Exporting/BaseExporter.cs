using System.Globalization;

namespace OutputConverterGUI.Exporting
{
	/// <summary>
	/// An abstract base class for use in exporting
	/// </summary>
	public abstract class BaseExporter
	{
		protected static int BUFFER_SIZE { get; } = 0x200000; // 2MB buffer size for file readers/writers

		internal protected int TotalTraces { get; }
		internal protected int ValuesRead { get; protected set; }
		internal protected int TotalValues { get; protected set; } = -1;

		public bool IsExporting { get; protected set; } = true;

		public BaseExporter( ) { }

		public BaseExporter(int total_traces)
		{
			TotalTraces = total_traces;
		}
		public static CultureInfo Culture { get; } = CultureInfo.InvariantCulture;
	}
}
