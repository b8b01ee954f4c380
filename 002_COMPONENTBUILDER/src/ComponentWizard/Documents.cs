using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml;

namespace ComponentWizard
{
    internal class Documents
    {
        private Dictionary<String, ScriptWriter> oDocuments = new Dictionary<string, ScriptWriter>();
        private String sFilePath;

        /// <summary>
        /// Helper method for grabbing just the path name of a full path and file name.
        /// </summary>
        /// <param name="full_path"></param>
        /// <returns></returns>
        protected static String GetPathPart(String full_path)
        {
            int i = full_path.LastIndexOf(Path.DirectorySeparatorChar);
            return (i != -1 ? full_path.Substring(0, i) : "");
        }

        /// <summary>
        /// Creates the Document List.
        /// </summary>
        /// <param name="file_path">Optional file path of the documentation files that will be generated.</param>
        public Documents(String file_path)
        {
            sFilePath = file_path;
        }

        /// <summary>
        /// Appends text to the provided name, and ensures Source blocks are stitched correctly.
        /// </summary>
        /// <param name="name">The filename to use</param>
        /// <param name="text">The text to append.</param>
        /// <param name="type">The type of ScriptWriter to use for the text.</param>
        public void Append(String name, String text, Type type)
        {
            if (oDocuments.ContainsKey(name) == false)
                oDocuments.Add(name, Activator.CreateInstance(type) as ScriptWriter);

            oDocuments[name].Append(text);
        }

        public ScriptWriter Get(String name, Type type)
        {
            if (oDocuments.ContainsKey(name) == false)
                oDocuments.Add(name, Activator.CreateInstance(type) as ScriptWriter);

            return oDocuments[name];
        }

        /// <summary>
        /// Writes the Array of Xml Text to the provided Xml Element.
        /// </summary>
        /// <param name="xml"></param>
        public void Write(XmlElement xml)
        {
            foreach (KeyValuePair<String, ScriptWriter> oKeyPair in oDocuments)
            {
                string sPath = GetPathPart(oKeyPair.Key);
                string sName = Path.GetFileNameWithoutExtension(oKeyPair.Key);
                string sExt = (Path.HasExtension(oKeyPair.Key) ? Path.GetExtension(oKeyPair.Key) : ".txt");
                string sSaveFile = Path.Combine(sPath, string.Format("{0}{1}", sName, sExt));

                XmlElement el = xml.OwnerDocument.CreateElement("file");
                Tools.SetAttribute(el, "path", sSaveFile);
                el.InnerText = oKeyPair.Value.ToString();
                xml.AppendChild(el);
            }
        }

        public string[] Write()
        {
            List<String> vFinishedFiles = new List<String>();

            if (string.IsNullOrWhiteSpace(sFilePath) == false)
            {
                foreach (KeyValuePair<String, ScriptWriter> oKeyPair in oDocuments)
                {
                    string sPath = GetPathPart(oKeyPair.Key);
                    string sName = Path.GetFileNameWithoutExtension(oKeyPair.Key);
                    string sExt = (Path.HasExtension(oKeyPair.Key) ? Path.GetExtension(oKeyPair.Key) : ".txt");
                    string sSaveFile = Path.Combine(sFilePath, sPath, string.Format("{0}{1}", sName, sExt));

                    int i = 0;
                    while (File.Exists(sSaveFile) == true)
                    {
                        sSaveFile = Path.Combine(sFilePath, sPath, string.Format("{0}_{2}{1}", sName, sExt, ++i));
                    }

                    // Write out the specified file.
                    Directory.CreateDirectory(Path.Combine(sFilePath, sPath));
                    File.WriteAllText(sSaveFile, oKeyPair.Value.ToString());
                    vFinishedFiles.Add(sSaveFile);
                }
            }

            return vFinishedFiles.ToArray();
        }
    }
}
