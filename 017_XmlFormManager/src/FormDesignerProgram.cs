using System;
using System.Windows.Forms;


using XmlFormDesigner;
using XmlFormManager;


internal class FormDesignerProgram
{
    /// <summary>
    /// The main entry point for the application.
    /// </summary>
    [STAThread]
    static void Main()
    {
        Application.EnableVisualStyles();
        Application.SetCompatibleTextRenderingDefault(false);

        Application.Run(new FormDesignerForm());
    }
}
