/*
 * Event data that carries a single file string, set only by this class or its subclasses.
 */
using System;

namespace XmlFormManager.Grid
{
    public class FileEventArgs : EventArgs
    {
        public FileEventArgs(string file)
        {
            File = file;
        }

        public string File { get; protected set; }
    }
}
