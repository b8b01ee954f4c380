using System;
using System.IO;
using System.Windows.Forms;

#region FileCopier
[Serializable]
public class FileCopier : IMessage
{
    private string _oldfile;
    private string _newfile;
    [NonSerialized]
    internal string note;

    public FileCopier(string strOldFile, string strNewFile)
    {
        this._oldfile = strOldFile;
        this._newfile = strNewFile;
    }

    public override bool Execute()
    {
        string sDirectory = null;
        bool bRgs = false;
        try
        {
            if(string.IsNullOrEmpty(this._oldfile))
            {
                return false;
            }
            if(!File.Exists(this._oldfile))
            {
                return false;
            }
            if(string.IsNullOrEmpty(this._newfile))
            {
                return false;
            }

            if (System.Windows.Forms.MessageBox.Show(
                "Do you want to copy file '" + this._oldfile + "' to file " + this._newfile,
                "CopyFile",
                System.Windows.Forms.MessageBoxButtons.OKCancel) == DialogResult.OK)
            {

                sDirectory = new System.IO.DirectoryInfo(this._newfile).Parent.FullName;

                // Create directory if does not exist
                try
                {
                    if (!(System.IO.Directory.Exists(sDirectory)))
                    {
                        System.IO.Directory.CreateDirectory(sDirectory);
                    }
                }
                catch (Exception ex)
                {
                    throw new Exception("CopyFile Event error creating directory '" + sDirectory + "': " + ex.Message);
                }

                File.Copy(this._oldfile, this._newfile, true);
                bRgs = true;
            }
        }
        catch (Exception ex)
        {
            System.Windows.Forms.MessageBox.Show("CopyFile Event error: " + ex.Message, "CopyFile");
        }
        return bRgs;
    }
}

#endregion FileCopier
