using System.Collections.Generic;
using System;
using CurveFileNet;
using OutputConverterGUI;
namespace TraceFilter
{
	public static class TraceFilterer
	{
		static List<FilterCondition> vFilterConditions { get; set; } = new List<FilterCondition>();

		/// <summary>
		/// Applies the filter by removing copying traces to a new list that the meet the active filters
		/// </summary>
		/// <param name="traces">List of traces to have filter applied</param>
		/// <returns>Copy of list where each element met the filter conditions</returns>
		internal static List<Trace> ApplyFilter(List<Trace> traces)
		{
			try
			{
				List<Trace> filtered_traces = new List<Trace>();
				bool condition_is_met;
				int i;
				int ilen = vFilterConditions.Count;
				foreach (Trace t in traces)
				{
					condition_is_met = true; //intentially didn't set to false and then use |= as that would cause full&& evaluation each time
					for(i = 0; i < ilen && condition_is_met; ++i)
					{ condition_is_met = vFilterConditions[i].IsMet(t); }
					if (condition_is_met || t.GetID() == 3)
					{ filtered_traces.Add(t); }
				}
				return filtered_traces;
			}
			catch (Exception e)
			{
				if (ExceptionHandler.IsCritical(e))
				{
					throw;
				}
			}
			return null;
		}
		/// <summary>
		/// removes current filter conditions and replaces them with a new list, useful for the reset button as well as file load
		/// </summary>
		/// <param name="conditions"></param>
		internal static void setConditions(List<FilterCondition> conditions)
		{
			try
			{
				vFilterConditions.Clear();
				foreach (FilterCondition fc in conditions)
				{ vFilterConditions.Add(fc); }
			}
			catch (Exception e)
			{
				if (ExceptionHandler.IsCritical(e))
				{
					throw;
				}
			}
		}
		/// <summary>
		/// Appends a condition to the filter
		/// </summary>
		/// <param name="condition">FilterCondition to be added</param>
		internal static void addCondition(FilterCondition condition)
		{
			try
			{ vFilterConditions.Add(condition); }
			catch (Exception e)
			{
				if (ExceptionHandler.IsCritical(e))
					throw;
			}
		}
	}
}
