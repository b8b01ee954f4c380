using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;

[Serializable]
public class PathInspector : IMessage
{
    private string _fileName;
    [NonSerialized]
    internal string memo;

    public PathInspector(string strFileName)
    {
        this._fileName = strFileName;
    }

    public override bool Execute()
    {
        string sDirectory = null;
        bool bRgs = false;

        try
        {
            if (string.IsNullOrEmpty(this._fileName))
            {
                MessageBox.Show("Open file in directory event file is not set.");
                return false;
            }

            sDirectory = Path.GetDirectoryName(_fileName);

            if (!Directory.Exists(sDirectory))
            {
                MessageBox.Show(string.Format("Directory '{0}' does not exist", sDirectory));
                return false;
            }

            if(!File.Exists(this._fileName))
            {
                MessageBox.Show(string.Format("File '{0}' does not exist", this._fileName));
                return false;
            }

            System.Diagnostics.Process.Start("explorer.exe", this._fileName);
            bRgs = true;

        }
        catch (Exception ex)
        {
            MessageBox.Show("Open file in directory event error: " + ex.Message, "Open file in directory");
        }
        return bRgs;
    }
}
