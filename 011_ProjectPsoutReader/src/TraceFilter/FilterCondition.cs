using System.Collections.Generic;
using System;
using System.Linq;
using CurveFileNet;
using OutputConverterGUI;

namespace TraceFilter
{
	class FilterCondition
	{
		//Return values for the filter condition constructor
		public enum ReturnValue
		{ SUCCESS = 0, PROPERTY_INVALID = 1, PROCESS_INVALID = 2, OPERAND_INVALID = 3, UNSPECIFIED_ERROR = 99 };

		//trace function strings
		public const string S_TRACE_NAME = "Trace";
		public const string S_TRACE_GETMAX = "GetMax";
		public const string S_TRACE_GETMIN = "GetMin";
		public const string S_TRACE_GETCOMPONENT = "GetComponentName";
		public const string S_TRACE_GETDATA = "GetDataName";
		public const string S_TRACE_GETGROUP = "GetGroupName";
		public const string S_TRACE_GETDESCRIPTION = "GetDescription";
		public const string S_TRACE_GETUNIT = "GetUnit";
		public const string S_TRACE_GETCOUNT = "GetCount";
		public const string S_TRACE_GETID = "GetID";

		//valid properties the user can choose to filter by
		internal static readonly List<string> ValidProperties = new List<string>(){ S_PROPERTIES_COUNT, S_PROPERTIES_DESCRIPTION, S_PROPERTIES_DATA_NAME, S_PROPERTIES_ID, S_PROPERTIES_MAX, S_PROPERTIES_MIN, S_PROPERTIES_GROUP, S_PROPERTIES_UNIT, S_PROPERTIES_COMPONENT };
		public const string S_PROPERTIES_COUNT = "Count";
		public const string S_PROPERTIES_DESCRIPTION = "Description";
		public const string S_PROPERTIES_DATA_NAME = "Name";
		public const string S_PROPERTIES_ID = "Id";
		public const string S_PROPERTIES_GROUP = "Group";
		public const string S_PROPERTIES_UNIT = "Unit";
		public const string S_PROPERTIES_COMPONENT = "Component";
		public const string S_PROPERTIES_MAX = "Max";
		public const string S_PROPERTIES_MIN = "Min";

		//numeric properties the user can choose to filter by
		internal static readonly List<string> NumericProperties = new List<string>(){ S_PROPERTIES_COUNT,  S_PROPERTIES_MAX, S_PROPERTIES_MIN, S_PROPERTIES_ID};

		//valid processes used to filter by
		internal static readonly List<string> ValidProcesses = new List<string>() { S_PROCESSES_LESS_THAN, S_PROCESSES_LESS_THAN_EQUALS, S_PROCESSES_GREATER_THAN, S_PROCESSES_GREATER_THAN_EQUALS, S_PROCESSES_EQUAL, S_PROCESSES_NOT_EQUAL, S_PROCESSES_CONTAINS, S_PROCESSES_NOT_CONTAINS, S_PROCESSES_STARTSWITH, S_PROCESSES_NOT_STARTSWITH, S_PROCESSES_ENDSWITH, S_PROCESSES_NOT_ENDSWITH };
		public const string S_PROCESSES_LESS_THAN = "<";
		public const string S_PROCESSES_LESS_THAN_EQUALS = "<=";
		public const string S_PROCESSES_GREATER_THAN = ">";
		public const string S_PROCESSES_GREATER_THAN_EQUALS = ">=";
		public const string S_PROCESSES_EQUAL = "==";
		public const string S_PROCESSES_NOT_EQUAL = "!=";
		public const string S_PROCESSES_CONTAINS = "Contains";
		public const string S_PROCESSES_NOT_CONTAINS = "NotContains";
		public const string S_PROCESSES_STARTSWITH = "StartsWith";
		public const string S_PROCESSES_NOT_STARTSWITH = "NotStartsWith";
		public const string S_PROCESSES_ENDSWITH = "EndsWith";
		public const string S_PROCESSES_NOT_ENDSWITH = "NotEndsWith";
		/// <summary>
		/// Returns the return type of the given method under Trace class
		/// </summary>
		/// <param name="method_name">method name, no parentheses</param>
		/// <returns></returns>
		Type GetTraceReturnType(string method_name)
		{
			return Type.GetType(S_TRACE_NAME).GetMethod(method_name).ReturnType;
		}
		/// <summary>
		/// gets the return type of a given property
		/// </summary>
		/// <param name="property">string from ValidProperties</param>
		/// <returns></returns>
		Type GetPropertyType(string property)
		{
			try
			{
				switch (property)
				{
					case S_PROPERTIES_MIN:
						return GetTraceReturnType(S_TRACE_GETMIN);
					case S_PROPERTIES_MAX:
						return GetTraceReturnType(S_TRACE_GETMAX);
					case S_PROPERTIES_COUNT:
						return GetTraceReturnType(S_TRACE_GETCOUNT);
					case S_PROPERTIES_DESCRIPTION:
						return GetTraceReturnType(S_TRACE_GETDESCRIPTION);
				}
			}
			catch (Exception e) 
			{
				ExceptionHandler.IsCritical(e);
				throw;
			}
			return typeof(void);
		}

		/// <summary>
		/// determines whether propert name refers to a number or a string
		/// </summary>
		/// <param name="property"></param>
		/// <returns></returns>
		static bool IsPropertyNumeric(string property_name)
		{
			return (!string.IsNullOrEmpty(property_name) && 
				NumericProperties.Contains(property_name, StringComparer.OrdinalIgnoreCase)) 
				? true : false;
		}
		static bool IsProcessValid(string process)
		{
			return (!string.IsNullOrEmpty(process) && 
				ValidProcesses.Contains(process, StringComparer.OrdinalIgnoreCase)) 
				? true : false;
		}
		private static string toCanonical(List<string> names, string value)
		{
			return names.FirstOrDefault(n => string.Equals(n, value, StringComparison.OrdinalIgnoreCase)) ?? value;
		}
		static bool IsPropertyValid(string property)
		{
			return ValidProperties.Contains(property, StringComparer.OrdinalIgnoreCase) ? 
				true : false;
		}
		internal string Property { get; private set;}
		internal string Process { get; private set; }
		internal string Operand { get; private set; }
		internal FilterCondition(string property, string process, string operand)
		{
			this.Property = property.Trim();
			this.Process = process.Trim();
			this.Operand = operand.Trim();
			if (!IsValid())
			//check condition validity
			{
				throw new ArgumentException("Invalid arguments send to FilterCondition constructor");
			}
		}
		/// <summary>
		/// IsValid runs the standard validation of the filter using the public properties Property, Process, and Operand
		/// Use this method when public properties have not been explicitly set or users wants result to reflect current settings
		/// otherwise, the static version is more efficient 
		/// </summary>
		/// <returns></returns>
		internal static bool IsValid(string property, string process, string operand)
		{
			//just return false since there is no way that we can have some sort of numerical comparision without an operand
			if(string.IsNullOrEmpty(operand) || !IsPropertyValid(property) || !IsProcessValid(process))
			{ return false; }
			return true;
		}
		internal bool IsValid()
		{
			return IsValid(Property, Process, Operand);
		}
		/// <summary>
		/// Validate runs the standard validation of the filter using the public properties Property, Process, and Operand
		/// use this over IsValid when you want more specific information over why it is failing
		/// </summary>
		/// <returns></returns>
		internal ReturnValue Validate()
		{
			if (string.IsNullOrEmpty(Operand))
			{ 
				return ReturnValue.OPERAND_INVALID; 
			}
			if (!IsPropertyValid(Property))
			{
				return ReturnValue.PROPERTY_INVALID;
			}
			if (!IsProcessValid(Process))
			{
				return ReturnValue.PROCESS_INVALID;
			}
			return ReturnValue.SUCCESS;
		}
		/// <summary>
		/// Performes the comparision set out in the filter operation, returning true iff the condition is met
		/// Uses the public properties Property, Process, and Operand
		/// </summary>
		/// <param name="trace"></param>
		/// <returns></returns>
		internal bool IsMet(Trace trace)
		{
			if (IsValid())
			{
				string property = toCanonical(ValidProperties, Property);
				string process = toCanonical(ValidProcesses, Process);
				double numeric_operand;
				double numeric_property;
				if (IsPropertyNumeric(property) && double.TryParse(Operand, out numeric_operand))
				{
					getPropertyNumeric(property, out numeric_property, trace);
					return performNumericOperation(numeric_property, process, numeric_operand);
				}
				string string_property;
				getPropertyString(property, out string_property, trace);
				return performStringOperation(string_property, process, Operand);
			}
			throw new InvalidOperationException("CheckTrace failed - condition was invalid");
		}
		/// <summary>
		/// Gets the trace having the desired string property
		/// </summary>
		/// <param name="property_name"></param>
		/// <param name="property_value"></param>
		/// <param name="trace"></param>
		static void getPropertyString(string property_name, out string property_value, Trace trace)
		{
			if (property_name == S_PROPERTIES_COUNT)
			{
				int count = trace.GetCount();
				property_value = count.ToString();
			}
			else if (property_name == S_PROPERTIES_GROUP)
			{
				property_value = trace.GetGroupName().ToString();
			}
			else if (property_name == S_PROPERTIES_DATA_NAME)
			{
				property_value = trace.GetDataName().ToString();
			}
			else if (property_name == S_PROPERTIES_UNIT)
			{
				property_value = trace.GetUnit().ToString();
			}
			else if (property_name == S_PROPERTIES_MAX)
			{
				property_value = trace.GetMax().ToString();
			}
			else if (property_name == S_PROPERTIES_MIN)
			{
				property_value = trace.GetMin().ToString();
			}
			else if (property_name == S_PROPERTIES_DESCRIPTION)
			{
				property_value = trace.GetDescription().ToString();
			}
			else if (property_name == S_PROPERTIES_ID)
			{
				int id = trace.GetID();
				property_value = id.ToString();
			}
			else if (property_name == S_PROPERTIES_COMPONENT)
			{
				property_value = trace.GetComponentName().ToString();
			}
			else
			{ 
				throw new Exception(string.Format("trace filter string switch - {0} wasn't recognized ", property_name)); 
			}
		}
		/// <summary>
		/// Same as GetProperyString but returns a double (used when the trace property is a number, e.g. Count, instead of a string)
		/// </summary>
		/// <param name="property_name"></param>
		/// <param name="property_value"></param>
		/// <param name="trace"></param>
		static void getPropertyNumeric(string property_name, out double property_value, Trace trace)
		{
			switch (property_name)
			{
				case S_PROPERTIES_COUNT:
					property_value = trace.GetCount();
					break;
				case S_PROPERTIES_ID:
					property_value = trace.GetID();
					break;
				case S_PROPERTIES_MAX:
					property_value = trace.GetMax();
					break;
				case S_PROPERTIES_MIN:
					property_value = trace.GetMin();
					break;
				case S_PROPERTIES_DESCRIPTION:
					throw new Exception("trace filter switch - description falsely recognized as numeric");
				case S_PROPERTIES_DATA_NAME:
					throw new Exception("trace filter switch - description falsely recognized as numeric");
				case S_PROPERTIES_UNIT:
					throw new Exception("trace filter switch - description falsely recognized as numeric");
				case S_PROPERTIES_COMPONENT:
					throw new Exception("trace filter switch - description falsely recognized as numeric");
				default:
					throw new Exception(string.Format("trace filter numeric switch - {0} wasn't recognized ", property_name));
			}
		}
		/// <summary>
		/// Performs the comparison noted by the process of the operand to the property
		/// </summary>
		/// <param name="property"></param>
		/// <param name="process"></param>
		/// <param name="operand"></param>
		/// <returns></returns>
		static bool performNumericOperation(double property, string process, double operand)
		{
			switch (process)
			{
				case S_PROCESSES_EQUAL:
					return property == operand;
				case S_PROCESSES_NOT_EQUAL:
					return property != operand;
				case S_PROCESSES_GREATER_THAN:
					return property > operand;
				case S_PROCESSES_GREATER_THAN_EQUALS:
					return property >= operand;
				case S_PROCESSES_LESS_THAN:
					return property < operand;
				case S_PROCESSES_LESS_THAN_EQUALS:
					return property <= operand;
				case S_PROCESSES_CONTAINS:
					return property.ToString().Contains(operand.ToString());
				case S_PROCESSES_NOT_CONTAINS:
					return !property.ToString().Contains(operand.ToString());
				case S_PROCESSES_STARTSWITH:
					return property.ToString().StartsWith(operand.ToString());
				case S_PROCESSES_NOT_STARTSWITH:
					return !property.ToString().StartsWith(operand.ToString());
				case S_PROCESSES_ENDSWITH:
					return property.ToString().EndsWith(operand.ToString());
				case S_PROCESSES_NOT_ENDSWITH:
					return !property.ToString().EndsWith(operand.ToString());
			}
			throw new Exception("performNumericOps fall through");
		}
		/// <summary>
		/// Performs the comparison noted by the process of the operand to the property
		/// </summary>
		/// <param name="property"></param>
		/// <param name="process"></param>
		/// <param name="operand"></param>
		/// <returns></returns>
		static bool performStringOperation(string property, string process, string operand)
		{
			switch (process)
			{
				case S_PROCESSES_EQUAL:
					return String.Compare(property, operand, StringComparison.OrdinalIgnoreCase) == 0;
				case S_PROCESSES_NOT_EQUAL:
					return String.Compare(property, operand, StringComparison.OrdinalIgnoreCase) != 0;
				case S_PROCESSES_GREATER_THAN:
					return String.Compare(property, operand, StringComparison.OrdinalIgnoreCase) > 0;
				case S_PROCESSES_GREATER_THAN_EQUALS:
					return String.Compare(property, operand, StringComparison.OrdinalIgnoreCase) >= 0;
				case S_PROCESSES_LESS_THAN:
					return String.Compare(property, operand, StringComparison.OrdinalIgnoreCase) < 0;
				case S_PROCESSES_LESS_THAN_EQUALS:
					return String.Compare(property, operand, StringComparison.OrdinalIgnoreCase) <= 0;
				case S_PROCESSES_CONTAINS:
					return property.Contains(operand);
				case S_PROCESSES_NOT_CONTAINS:
					return !property.Contains(operand);
				case S_PROCESSES_STARTSWITH:
					return property.StartsWith(operand);
				case S_PROCESSES_NOT_STARTSWITH:
					return !property.StartsWith(operand);
				case S_PROCESSES_ENDSWITH:
					return property.EndsWith(operand);
				case S_PROCESSES_NOT_ENDSWITH:
					return !property.EndsWith(operand);
			}
			throw new Exception("performStringOps fall through");

		}

	}
}
