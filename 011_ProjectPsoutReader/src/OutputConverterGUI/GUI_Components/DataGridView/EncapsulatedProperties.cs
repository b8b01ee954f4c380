using System;
using System.Linq;
using OutputConverterGUI.Trace_Organization;

namespace OutputConverterGUI.GUI_Components.DataGridView
{
	/// <summary>
	/// An encapsulated grouping of properties used in FastDataGridView
	/// </summary>
	internal class EncapsulatedProperties
	{
		internal IIndexSelector selector;
		internal IIndexSelector Selector
		{
			get => selector;
			set => selector = selector ?? value;
		}

		internal int MaxRows { get; private set; }
		internal void TrySetNewMax(int? value) => MaxRows = Math.Max(value ?? 0, MaxRows);
	}
}
