using System;
using System.Collections;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;

[Serializable]
public class ItemCycler : IMessage
{
    private ArrayList _fileNames;
    private int _iCurrentIndex;
    private int _iFileCounts;
    [NonSerialized]
    internal string memo;

    public ItemCycler(ArrayList _FileNames)
    {
        if (_FileNames == null)
        {
            _FileNames = new ArrayList();
        }
        this._fileNames = _FileNames;
        this._iFileCounts = this._fileNames.Count;
        this._iCurrentIndex = 0;
    }

    public override bool Execute()
    {
        string sMyFileName = null;
        string sDirectory = null;
        bool bRgs = false;

        try
        {
            if (this._fileNames == null)
            {
                MessageBox.Show("_FileNames is empty");
                return false;
            }

            if (this._fileNames.Count == 0)
            {
                MessageBox.Show("_FileNames is empty");
                return false;
            }

            sMyFileName = (string)this._fileNames[this._iCurrentIndex];

            if (this._iFileCounts > 1)
            {
                this._iCurrentIndex = (this._iCurrentIndex + 1) % this._iFileCounts;
            }

            if (string.IsNullOrEmpty(sMyFileName))
            {
                MessageBox.Show(string.Format("Open file in directory array event file is not set. {0}", this._iCurrentIndex));
                return false;
            }

            sDirectory = Path.GetDirectoryName(sMyFileName);

            if (!Directory.Exists(sDirectory))
            {
                MessageBox.Show(string.Format("Directory '{0}' does not exist", sDirectory));
                return false;
            }

            if (!File.Exists(sMyFileName))
            {
                MessageBox.Show(string.Format("File '{0}' does not exist", sMyFileName));
                return false;
            }

            System.Diagnostics.Process.Start("explorer.exe", sMyFileName);
            bRgs = true;

        }
        catch (Exception ex)
        {
            MessageBox.Show("Open file in directory array event error: " + ex.Message, "Open file in directory array");
        }
        return bRgs;
    }
}
