using System;
using System.Globalization;
using System.Xml;

namespace EvaluateLib
{
	// Managed half of the condition evaluator (the native WEvaluate it wrapped is gone): evaluates the
	// enable/visibility expressions of a form against a paramlist.
	//   literals   : numbers, 'text' or "text", true/.true./false/.false.
	//   names      : a <param name= value=> of the paramlist, else the <value> of the form's <parameter name=>
	//   operators  : ! - + .NOT.   * / %   + -   < <= > >= .LT. .LE. .GT. .GE.   == = != <> .EQ. .NE.
	//                && .AND.   || .OR.   and parentheses
	public partial class UEvaluate
	{
		private XmlElement oForm;
		private XmlElement oParamlist;
		private string sText;
		private int iPos;

		public UEvaluate(XmlElement form, XmlElement paramlist)
		{
			oForm = form;
			oParamlist = paramlist;
		}

		public bool eval(string expression)
		{
			sText = expression ?? string.Empty;
			iPos = 0;
			object result = ParseOr();
			SkipSpace();
			if (iPos < sText.Length)
				throw new FormatException(string.Format("Unexpected '{0}' at {1} in '{2}'", sText[iPos], iPos + 1, sText));
			return ToBool(result);
		}

		private object ParseOr()
		{
			object left = ParseAnd();
			while (Accept("||") || Accept(".OR."))
			{
				object right = ParseAnd();
				left = ToBool(left) | ToBool(right);
			}
			return left;
		}

		private object ParseAnd()
		{
			object left = ParseCompare();
			while (Accept("&&") || Accept(".AND."))
			{
				object right = ParseCompare();
				left = ToBool(left) & ToBool(right);
			}
			return left;
		}

		private object ParseCompare()
		{
			object left = ParseAdd();
			string[][] ops = {
				new[] { "==", ".EQ." }, new[] { "!=", "<>", ".NE." }, new[] { "<=", ".LE." }, new[] { ">=", ".GE." },
				new[] { "<", ".LT." }, new[] { ">", ".GT." }, new[] { "=" } };
			for (int i = 0; i < ops.Length; i++)
			{
				foreach (string op in ops[i])
				{
					if (!Accept(op)) continue;
					int c = Compare(left, ParseAdd());
					switch (i)
					{
						case 1: return c != 0;
						case 2: return c <= 0;
						case 3: return c >= 0;
						case 4: return c < 0;
						case 5: return c > 0;
						default: return c == 0;
					}
				}
			}
			return left;
		}

		private object ParseAdd()
		{
			object left = ParseMul();
			while (true)
			{
				if (Accept("+")) left = ToNumber(left) + ToNumber(ParseMul());
				else if (Accept("-")) left = ToNumber(left) - ToNumber(ParseMul());
				else return left;
			}
		}

		private object ParseMul()
		{
			object left = ParseUnary();
			while (true)
			{
				if (Accept("*")) left = ToNumber(left) * ToNumber(ParseUnary());
				else if (Accept("/")) left = ToNumber(left) / ToNumber(ParseUnary());
				else if (Accept("%")) left = ToNumber(left) % ToNumber(ParseUnary());
				else return left;
			}
		}

		private object ParseUnary()
		{
			if (Accept(".NOT.") || (Peek("!") && !Peek("!=") && Accept("!"))) return !ToBool(ParseUnary());
			if (Accept("-")) return -ToNumber(ParseUnary());
			if (Accept("+")) return ToNumber(ParseUnary());
			return ParsePrimary();
		}

		private object ParsePrimary()
		{
			SkipSpace();
			if (iPos >= sText.Length) throw new FormatException("Unexpected end of expression '" + sText + "'");
			char ch = sText[iPos];
			if (Accept("("))
			{
				object inner = ParseOr();
				if (!Accept(")")) throw new FormatException("Missing ')' in '" + sText + "'");
				return inner;
			}
			if (ch == '\'' || ch == '"')
			{
				int end = sText.IndexOf(ch, iPos + 1);
				if (end < 0) throw new FormatException("Unterminated string in '" + sText + "'");
				string text = sText.Substring(iPos + 1, end - iPos - 1);
				iPos = end + 1;
				return text;
			}
			if (char.IsDigit(ch) || ch == '.' && iPos + 1 < sText.Length && char.IsDigit(sText[iPos + 1]))
			{
				int start = iPos;
				while (iPos < sText.Length && (char.IsDigit(sText[iPos]) || sText[iPos] == '.' && !(iPos + 1 < sText.Length && char.IsLetter(sText[iPos + 1])))) iPos++;
				if (iPos < sText.Length && char.ToUpperInvariant(sText[iPos]) == 'E')
				{
					int save = iPos++;
					if (iPos < sText.Length && (sText[iPos] == '+' || sText[iPos] == '-')) iPos++;
					if (iPos < sText.Length && char.IsDigit(sText[iPos]))
						while (iPos < sText.Length && char.IsDigit(sText[iPos])) iPos++;
					else
						iPos = save;
				}
				return double.Parse(sText.Substring(start, iPos - start), CultureInfo.InvariantCulture);
			}
			if (Accept(".TRUE.")) return true;
			if (Accept(".FALSE.")) return false;
			if (char.IsLetter(ch) || ch == '_')
			{
				int start = iPos;
				while (iPos < sText.Length && (char.IsLetterOrDigit(sText[iPos]) || sText[iPos] == '_')) iPos++;
				string name = sText.Substring(start, iPos - start);
				if (name.Equals("true", StringComparison.OrdinalIgnoreCase)) return true;
				if (name.Equals("false", StringComparison.OrdinalIgnoreCase)) return false;
				return Lookup(name);
			}
			throw new FormatException(string.Format("Unexpected '{0}' at {1} in '{2}'", ch, iPos + 1, sText));
		}

		// The value of a parameter: the paramlist first, then the default in the form.
		private object Lookup(string name)
		{
			string value = null;
			XmlElement param = Find(oParamlist, "param", name);
			if (param != null)
				value = param.GetAttribute("value");
			else
			{
				XmlElement definition = Find(oForm, ".//parameter", name);
				if (definition != null)
					value = definition["value"] != null ? definition["value"].InnerText : definition.GetAttribute("value");
			}
			if (value == null) throw new FormatException("Unknown parameter '" + name + "' in '" + sText + "'");
			return Literal(value);
		}

		private static XmlElement Find(XmlElement root, string path, string name)
		{
			if (root == null) return null;
			foreach (XmlNode node in root.SelectNodes(path))
				if (node is XmlElement && ((XmlElement)node).GetAttribute("name").Equals(name, StringComparison.OrdinalIgnoreCase))
					return (XmlElement)node;
			return null;
		}

		// A stored value: logical, number (a unit such as "10 [kV]" is dropped) or text.
		private static object Literal(string value)
		{
			string text = value.Trim();
			if (text.Equals("true", StringComparison.OrdinalIgnoreCase) || text.Equals(".true.", StringComparison.OrdinalIgnoreCase)) return true;
			if (text.Equals("false", StringComparison.OrdinalIgnoreCase) || text.Equals(".false.", StringComparison.OrdinalIgnoreCase)) return false;
			int unit = text.IndexOf('[');
			double number;
			if (double.TryParse(unit > 0 ? text.Substring(0, unit) : text, NumberStyles.Float, CultureInfo.InvariantCulture, out number)) return number;
			return text;
		}

		private static int Compare(object left, object right)
		{
			if (left is string || right is string)
			{
				if (!(left is string) || !(right is string))
				{
					double a, b;
					if (TryNumber(left, out a) && TryNumber(right, out b)) return a.CompareTo(b);
				}
				return string.Compare(Convert.ToString(left, CultureInfo.InvariantCulture), Convert.ToString(right, CultureInfo.InvariantCulture), StringComparison.OrdinalIgnoreCase);
			}
			return ToNumber(left).CompareTo(ToNumber(right));
		}

		private static bool TryNumber(object value, out double number)
		{
			if (value is double) { number = (double)value; return true; }
			if (value is bool) { number = (bool)value ? 1 : 0; return true; }
			return double.TryParse((string)value, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
		}

		private static double ToNumber(object value)
		{
			double number;
			if (TryNumber(value, out number)) return number;
			throw new FormatException("'" + value + "' is not a number");
		}

		private static bool ToBool(object value)
		{
			if (value is bool) return (bool)value;
			if (value is double) return (double)value != 0;
			object literal = Literal((string)value);
			if (literal is string) throw new FormatException("'" + value + "' is not a logical value");
			return ToBool(literal);
		}

		private void SkipSpace()
		{
			while (iPos < sText.Length && char.IsWhiteSpace(sText[iPos])) iPos++;
		}

		private bool Peek(string token)
		{
			SkipSpace();
			return string.Compare(sText, iPos, token, 0, token.Length, StringComparison.OrdinalIgnoreCase) == 0;
		}

		private bool Accept(string token)
		{
			if (!Peek(token)) return false;
			iPos += token.Length;
			return true;
		}
	}
}
