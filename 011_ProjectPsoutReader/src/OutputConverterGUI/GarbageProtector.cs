/*
 * Holds traces in a static list so they stay referenced until ClearGarbage swaps in an empty list.
 */
using System.Collections.Generic;
using CurveFileNet;

namespace OutputConverterGUI
{
    class GarbageProtector
    {
        internal static List<Trace> DomainTraceStore { get; set; } = new List<Trace>();

        internal static void ClearGarbage()
        {
            DomainTraceStore = new List<Trace>();
        }


    }
}
