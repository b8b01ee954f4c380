/*
 * Wraps an expression evaluator for a form: the constructor copies the property nodes into a new
 * paramlist element and gives it, with the form element, to UEvaluate. Evaluate answers blank and
 * literal true/false text itself and passes anything else to the evaluator.
 */
using EvaluateLib;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;

namespace XmlFormManager.Editor
{
    public class Evaluater : IDisposable
    {
        private UEvaluate oEval = null;
        private XmlElement oParamlist;

        // xml_form      : Form 要素
        // xml_properties: プロパティリスト要素のリストあるいは配列オブジェクト
        public Evaluater(XmlElement xml_form, IEnumerable<XmlNode> xml_properties)
        {
            var oDoc = new XmlDocument();
            oParamlist = oDoc.CreateElement("paramlist");
            foreach (var xml_property in xml_properties)
                oParamlist.AppendChild(oDoc.ImportNode(xml_property, true));
            oEval = new UEvaluate(xml_form, oParamlist);
        }

        public void Dispose()
        {
            if (oEval != null) oEval.Dispose();
            return;
        }

        public bool Evaluate(string exp)
        {
            // A blank or missing expression counts as true.
            if (string.IsNullOrWhiteSpace(exp)) return true;
            if (exp.Equals("true", StringComparison.OrdinalIgnoreCase) ||
                exp.Equals(".true.", StringComparison.OrdinalIgnoreCase))
                return true;
            if (exp.Equals("false", StringComparison.OrdinalIgnoreCase) ||
                exp.Equals(".false.", StringComparison.OrdinalIgnoreCase))
                return false;
            // Without an evaluator, any non-literal expression yields false.
            if (oEval == null) return false;
            return oEval.eval(exp);
        }
    }
}
