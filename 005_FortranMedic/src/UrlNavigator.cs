using System;
using System.Windows.Forms;
using System.Drawing;

[Serializable]
public class UrlNavigator : IMessage
{
    private string _description;
    private string _url;
    [NonSerialized]
    internal string memo;

    public UrlNavigator(string strDesc, string strUrl)
    {
        this._description = strDesc;
        this._url = strUrl;
    }

    public override bool Execute()
    {
        bool bRgs = false;
        try
        {
            if (!string.IsNullOrEmpty(this._url))
            {
                if(MessageBox.Show(this._description + "\n-----------------\n" + this._url + "\n", "OpenUrl",  MessageBoxButtons.OKCancel) != DialogResult.OK)
                {
                    return false;
                }
                try
                {
                    WebBrowser MyWebBrowser = new WebBrowser();
                    MyWebBrowser.Visible = false;
                    MyWebBrowser.MinimumSize = new Size(150, 150);
                    MyWebBrowser.Navigate(this._url, true);
                    bRgs = true;
                }
                catch (Exception ex)
                {
                    MessageBox.Show("OpenUrl Event error opening URL '" + this._url + "': " + ex.Message, "OpenUrl", MessageBoxButtons.OK);
                }
            }
        }
        catch
        {
            return bRgs;
        }
        return bRgs;
    }
}
