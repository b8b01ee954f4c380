using System;

namespace CLS_Utility
{
    public class StatusException : Exception
    {
        public StatusType Type { get; private set; }

        public StatusException(StatusType type, string format, params object[] args)
            : base(args == null || args.Length == 0 ? format : string.Format(format, args))
        {
            Type = type;
        }
    }
}
