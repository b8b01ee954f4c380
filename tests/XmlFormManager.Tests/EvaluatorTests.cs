using System;
using EvaluateLib;
using Xunit;

namespace XmlFormManager.Tests
{
    // The condition evaluator (003) through the designer's Evaluater, as form conditions use it.
    public class EvaluatorTests
    {
        static bool Eval(string exp, params string[] name_values)
        {
            using (var eval = new Editor.Evaluater(Sample.Load(), Sample.Paramlist(name_values).ChildNodes.Cast()))
                return eval.Evaluate(exp);
        }

        [Fact]
        public void ConditionIsEvaluatedAgainstTheParamlist()
        {
            Assert.True(Eval("Mode == 1 && Enab", "Mode", "1", "Enab", "true"));
            Assert.False(Eval("Mode == 1 && Enab", "Mode", "0", "Enab", "true"));
        }

        [Theory]
        [InlineData("1 + 2 * 3 == 7", true)]
        [InlineData("(1 + 2) * 3 == 7", false)]
        [InlineData("true || false && false", true)]
        [InlineData("!(2 > 1)", false)]
        [InlineData("2 .GT. 1 .AND. .NOT. .FALSE.", true)]
        [InlineData("3 .EQ. 3.0 .OR. 1 .EQ. 2", true)]
        [InlineData("5 % 3 != 2", false)]
        [InlineData("1 <> 1", false)]
        [InlineData("-2 < -1", true)]
        [InlineData("1.5e1 >= 15", true)]
        public void OperatorsFollowPrecedence(string exp, bool expected)
        {
            Assert.Equal(expected, Eval(exp));
        }

        [Fact]
        public void ValuesWithUnitsCompareAsNumbersAndTextCaseInsensitive()
        {
            Assert.True(Eval("V > 100", "V", "230.0 [kV]"));
            Assert.True(Eval("Name = 'brk'", "Name", "BRK"));
            Assert.True(Eval("Flag", "Flag", ".TRUE."));
        }

        [Fact]
        public void NameMissingFromParamlistFallsBackToTheFormDefault()
        {
            Assert.True(Eval("Nph == 3 && Tdel < 1"));
        }

        [Theory]
        [InlineData("Unknown == 1")]
        [InlineData("(1 == 1")]
        [InlineData("1 == 1 )")]
        [InlineData("Name", "Name", "abc")]
        [InlineData("'abc")]
        public void MalformedOrUnknownIsAnError(string exp, params string[] name_values)
        {
            Assert.Throws<FormatException>(() => Eval(exp, name_values));
        }

        [Fact]
        public void LiteralsNeedNoEvaluator()
        {
            using (var eval = new UEvaluate(null, null))
            {
                Assert.True(eval.eval(".true."));
                Assert.False(eval.eval("FALSE"));
            }
        }
    }

    static class NodeListExtensions
    {
        public static System.Collections.Generic.IEnumerable<System.Xml.XmlNode> Cast(this System.Xml.XmlNodeList list)
        {
            foreach (System.Xml.XmlNode node in list) yield return node;
        }
    }
}
