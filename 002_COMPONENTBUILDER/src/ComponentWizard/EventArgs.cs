/*
 * Event argument types carry payloads for editor events: arbitrary objects, formatted error
 * messages, exceptions and selection rectangles. FinishingEventArgs and FinishedEventArgs both
 * wrap an annotations dictionary supplied by the caller, which lets handlers of the finishing
 * stage add entries that later readers of the finished stage can look up by key.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;

namespace ComponentWizard {
    public class ObjectEventArgs : EventArgs {
        public ObjectEventArgs(params object[] os) {
            this.Objects = os;
        }

        public object[] Objects { get; protected set; }
    }
    public class ErrorEventArgs : EventArgs {
        public ErrorEventArgs(string format, params object[] args) {
            // Formatting happens immediately, so a format string whose placeholders don't match
            // args throws here.
            this.ErrorMessage = string.Format(format, args);
        }

        public string ErrorMessage { get; protected set; }
    }
    public class ExceptionEventArgs : EventArgs {
        public ExceptionEventArgs(System.Exception ex) {
            this.Exception = ex;
        }

        public System.Exception Exception { get; protected set; }
    }

    public class PerformSelectionEventArgs : EventArgs {
        public PerformSelectionEventArgs(Rectangle r) { this.Bounds = r; }
        public Rectangle Bounds { get; protected set; }
    }

    public class FinishingEventArgs : EventArgs {
        /// <summary>
        /// This is the caller's own dictionary, so AddAnnotation writes straight into it and
        /// overwrites any existing key.
        /// </summary>
        Dictionary<string, object> oAnnotations;

        public FinishingEventArgs(Dictionary<string, object> annotations) {
            this.Doc = null;
            this.oAnnotations = annotations;
            // Doc starts null and Cancel false; handlers set them to supply a document or stop the
            // finish.
            this.Cancel = false;
        }

        public XmlDocument Doc { get; set; }

        public string DocumentFolder { get; set; }
        public bool Cancel { get; set; }
        public void AddAnnotation(string key, object o) {
            this.oAnnotations[key] = o;
        }
    }

    public class FinishedEventArgs : EventArgs {
        Dictionary<string, object> oAnnotations;
        string[] oFilePaths;

        public FinishedEventArgs(XmlElement xml, string[] filepaths, Dictionary<string, object> annotations) {
            this.XmlElement = xml;
            this.oAnnotations = annotations;
            this.oFilePaths = filepaths;
        }

        public XmlElement XmlElement { get; protected set; }

        public string[] FilePaths { get { return oFilePaths; } }

        /// <summary>
        /// Unknown keys yield null instead of throwing, so a missing key looks the same as a stored
        /// null.
        /// </summary>
        public object this[string key] {
            get {
                if (this.oAnnotations.ContainsKey(key)) {
                    return this.oAnnotations[key];
                }
                return null;
            }
        }
    }

}
