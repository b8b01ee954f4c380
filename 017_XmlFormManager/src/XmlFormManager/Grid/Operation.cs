/*
 * Runs a start action when constructed and an end action when disposed, so a using block brackets
 * its body with the paired calls. Either action may be null.
 */
using System;

namespace XmlFormManager.Grid
{
    class Operation : IDisposable
    {
        private Action oStart;
        private Action oEnd;

        public Operation(Action start, Action end)
        {
            this.oStart = start;
            this.oEnd = end;
            if (this.oStart != null)
            {
                // Start runs inside the constructor, so it has finished before the using body
                // begins.
                this.oStart();
            }
        }
        public void Dispose()
        {
            if (this.oEnd != null)
            {
                this.oEnd();
            }
        }
    }
}
