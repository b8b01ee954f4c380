using System.Windows.Forms;

namespace OutputConverterGUI
{
	/// <summary>
	/// The viewer window: opens a .psout file and a run, shows its call tree, trace values and properties,
	/// filters the traces, exports them and writes command files for the command line.
	/// </summary>
	internal class PsoutViewer : Form
	{
		public PsoutViewer()
		{
			Text = "Output Converter";
		}
	}
}
