/*
 * Extends the string dialog so that each evaluated value is turned into an absolute path. Relative
 * values are resolved against ReferencePath.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;
using System.Design;

namespace XmlFormManager.Editor
{
    public class XmlRelativePathDialog : XmlRelativeStringDialog
    {
        public XmlRelativePathDialog()
            : base()
        { }

        public string ReferencePath { get; set; }

        protected override string evaluate(string path)
        {
            try
            {
                path = base.evaluate(path);

                // Path.Combine keeps a rooted path as it is. Otherwise the path is joined to
                // ReferencePath, converted through a Uri to a local path, and then normalised. Any
                // failure in these steps shows (invalid) instead.
                path = System.IO.Path.GetFullPath(new Uri(System.IO.Path.Combine(ReferencePath, path)).LocalPath);
            }
            catch (Exception)
            {
                path = "(invalid)";
            }

            return path;
        }
    }
}
