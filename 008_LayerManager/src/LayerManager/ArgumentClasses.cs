/*
 * Event-argument types that carry a layer, a component, an exception, a proposed rename or a title
 * to handlers. Each payload is set once in the constructor; only VerifyNameEventArgs has publicly
 * settable members, so a handler can write an answer back into it.
 */
using System;

namespace LayerManager
{
    public class LayerEventArgs :
        EventArgs
    {
        public LayerEventArgs(ILayer layer)
        {
            Layer = layer;
        }

        public ILayer Layer { get; protected set; }
    }

    public class ComponentEventArgs :
        EventArgs
    {
        public ComponentEventArgs(ILayerComponent c)
        {
            Component = c;
        }

        public ILayerComponent Component { get; protected set; }
    }

    public class ExceptionEventArgs :
        EventArgs
    {
        public ExceptionEventArgs(Exception ex)
        {
            Exception = ex;
        }

        public Exception Exception { get; protected set; }
    }

    public class VerifyNameEventArgs :
        EventArgs
    {
        public VerifyNameEventArgs(string name, string old_name)
        {
            Name = name;
            OldName = old_name;
            // The name starts out accepted with an empty message. A handler must set Verified to
            // false, and usually ErrorMessage, to refuse the name.
            Verified = true;
            ErrorMessage = String.Empty;
        }

        public string Name { get; protected set; }

        public string OldName { get; protected set; }

        public bool Verified { get; set; }

        public string ErrorMessage { get; set; }
    }

    public class TitleEventArgs :
        EventArgs
    {
        public TitleEventArgs(string name)
        {
            Title = name;
        }

        public string Title { get; protected set; }
    }
}
