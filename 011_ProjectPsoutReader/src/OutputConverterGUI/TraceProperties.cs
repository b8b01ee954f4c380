using System.ComponentModel;
using CurveFileNet;

namespace OutputConverterGUI
{
	/// <summary>
	/// The properties of a trace, as the property grid shows them.
	/// </summary>
	internal class TraceProperties
	{
		private readonly Trace trace;

		internal TraceProperties(Trace trace)
		{
			this.trace = trace;
		}

		[ReadOnly(true)] public int ID => trace.GetID();
		[ReadOnly(true)] public string Description => trace.GetDescription();
		[ReadOnly(true)] public string Component => trace.GetComponentName();
		[ReadOnly(true)] public string Name => trace.GetDataName();
		[ReadOnly(true)] public string Group => trace.GetGroupName();
		[ReadOnly(true)] public string Unit => trace.GetUnit();
		[ReadOnly(true)] public int Count => trace.GetCount();
		[ReadOnly(true)] public double Max => trace.GetMax();
		[ReadOnly(true)] public double Min => trace.GetMin();
		[ReadOnly(true)] public string Domain => trace.GetDomain()?.GetDescription();
	}
}
