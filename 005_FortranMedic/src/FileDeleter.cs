using System;
using System.Windows.Forms;

[Serializable]
public class FileDeleter : IMessage
{
    private string _text;
    private string _filename;
    [NonSerialized]
    internal string remark;

    public FileDeleter(string strText, string strFileName)
    {
        this._text = strText;
        this._filename = strFileName;
    }

    public FileDeleter(string strFileName)
    {
        this._text = null;
        this._filename = strFileName;
    }

    public override bool Execute()
    {
        bool bRgs = true;
        string s1 = null;
        try
        {
            if (string.IsNullOrEmpty(this._filename))
            {
                return bRgs;
            }
            if(string.IsNullOrEmpty(this._text))
            {
                s1 = string.Format("Open File: {0}", this._filename);
            }
            else
            {
                s1 = this._text;
            }
            if (MessageBox.Show(s1, "OpenFile", MessageBoxButtons.OKCancel) != DialogResult.OK)
            {
                return bRgs;
            }
            try
            {
                if (System.IO.File.Exists(this._filename))
                {
                    System.IO.File.Delete(this._filename);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("OpenFile Event error deleting file '" + this._filename + "': " + ex.Message, "OpenFile", MessageBoxButtons.OK);
                bRgs = false;
            }
            if (System.IO.File.Exists(this._filename))
            {
                bRgs = false;
            }

        }catch
        {
        }
        return bRgs;
    }
}
