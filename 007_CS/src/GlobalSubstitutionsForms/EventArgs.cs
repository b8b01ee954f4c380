/*
 * Payload classes that carry the item involved in each notification raised by the data classes and
 * forms. Each value is set once in the constructor, and the setters are protected, so only derived
 * classes can replace it.
 */
using System;

namespace GlobalSubstitutionsForms
{
    public class NameEventArgs : EventArgs
    {
        public NameEventArgs(IDataName name)
        {
            Name = name;
        }

        public IDataName Name { get; protected set; }
    }

    public class ValueChangedEventArgs : EventArgs
    {
        public ValueChangedEventArgs(string name)
        {
            Name = name;
        }

        /// <summary>
        /// A value edit carries only a string name, unlike NameEventArgs, which carries the
        /// IDataName itself.
        /// </summary>
        public string Name { get; protected set; }
    }

    public class ValuesEventArgs : EventArgs
    {
        public ValuesEventArgs(IDataValues values)
        {
            Values = values;
        }

        public IDataValues Values { get; protected set; }
    }

    public class ExceptionEventArgs : EventArgs
    {
        public ExceptionEventArgs(Exception ex)
        {
            Exception = ex;
        }

        public Exception Exception { get; protected set; }
    }

    public class FileEventArgs : EventArgs
    {
        public enum FileEventType
        {
            /// <summary>
            /// Active = single tab.
            /// </summary>
            SaveActive,
            SaveAll,
            LoadActive,
            LoadAll,
            AppendActive,
            AppendAll,
            /// <summary>
            /// These two members sit beside the save, load and append requests but describe
            /// recording rather than a file operation.
            /// </summary>
            SuspendRecording,
            ResumeRecording,
        }

        /// <summary>
        /// The file name is stored as given, with no checks, so it may be null.
        /// </summary>
        public FileEventArgs(FileEventType type, string fileName)
        {
            Type = type;
            Filename = fileName;
        }

        public FileEventType Type { get; protected set; }
        public string Filename { get; protected set; }
    }
}
