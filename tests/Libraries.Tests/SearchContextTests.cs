using System;
using System.Xml;
using SearchControlLib;
using Xunit;

namespace Libraries.Tests
{
    public class SearchContextTests
    {
        const string Project =
            "<project><schematic>" +
            "<comp id='R1' name='resistor'><param name='R' value='R1ohm'/></comp>" +
            "<comp id='7' name='R1_cap'><param name='C' value='1uF'/></comp>" +
            "<comp id='8' link='R1' name='ind'/>" +
            "</schematic></project>";

        static XmlNodeList Search(string xpath, Func<string, bool> match, Func<string, bool> textmatch, bool includeId)
        {
            var doc = new XmlDocument();
            doc.LoadXml(Project);
            var context = new SearchContext(match, textmatch, includeId);
            context.AddNamespace("search", "urn:pscad-search");
            return doc.SelectNodes(xpath, context);
        }

        [Fact]
        public void MatchSkipsIdAndLinkUnlessAskedFor()
        {
            Func<string, bool> hasR1 = s => s.Contains("R1");
            Func<string, bool> never = s => false;

            var withoutIds = Search("//comp[@*[search:match(.)]]", hasR1, never, false);
            Assert.Single(withoutIds);
            Assert.Equal("R1_cap", ((XmlElement)withoutIds[0]).GetAttribute("name"));

            var withIds = Search("//comp[@*[search:match(.)]]", hasR1, never, true);
            Assert.Equal(3, withIds.Count);
        }

        [Fact]
        public void TextMatchUsesItsOwnPredicate()
        {
            var hits = Search("//param[@*[search:textmatch(.)]]", s => true, s => s.EndsWith("uF"), false);
            Assert.Single(hits);
            Assert.Equal("C", ((XmlElement)hits[0]).GetAttribute("name"));
        }
    }
}
