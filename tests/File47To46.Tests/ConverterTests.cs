using System;
using System.Drawing;
using System.Xml;
using File47To46;
using XmlProperty;
using Xunit;

namespace File47To46.Tests
{
    public class ConverterTests
    {
        const string Project = @"<project name='demo' version='{0}'>
  <Layers><Layer name='L1' state='Custom'><config /><ref id='9'><config /></ref></Layer><Layer name='L2' state='DISABLED' /></Layers>
  <GlobalSubstitutions>
    <List classid='Sub'>
      <Sub><paramlist><param name='name' value='Vbase' /><param name='value' value='230' /><param name='group' value='G' /><param name='cat' value='Ratings' /></paramlist></Sub>
      <Sub><paramlist><param name='name' value='Freq' /><param name='value' value='60' /></paramlist></Sub>
    </List>
    <List classid='ValueSet'><ValueSet name='Euro'><paramlist><param name='Freq' value='50' /></paramlist></ValueSet></List>
    <paramlist><param name='Current' value='Euro' /></paramlist>
  </GlobalSubstitutions>
  <definitions>
    <Definition classid='StationDefn' name='DS'><schematic>
      <Wire classid='Branch' id='1'><User classid='UserCmp' id='2' defn='demo:Main'><paramlist name='' /></User></Wire>
    </schematic></Definition>
    <Definition classid='UserCmpDefn' name='Main'><form /><schematic>
      <grouping />
      <FileCmp classid='FileCmp' id='7'><paramlist><param name='path' value='src/model.f' /></paramlist></FileCmp>
    </schematic></Definition>
    <Definition classid='UserCmpDefn' name='res'>
      <graphics>
        <Port id='11' x='-36' y='0'><paramlist><param name='name' value='N1' /><param name='mode' value='0' /><param name='electype' value='1' /></paramlist></Port>
        <Port id='12' x='36' y='0'><paramlist><param name='name' value='Ctl' /><param name='mode' value='2' /><param name='datatype' value='1' /></paramlist></Port>
        <Gfx classid='Graphics.Line' x='-36' y='0'><vertex x='0' y='0' /><vertex x='18' y='0' /><paramlist><param name='color' value='#FE2050' /><param name='dasharray' value='3' /><param name='thickness' value='7' /><param name='cond' value='true' /></paramlist></Gfx>
        <Gfx classid='Graphics.Rectangle' x='-18' y='-9' w='36' h='18'><paramlist><param name='color' value='Cyan' /><param name='fill_style' value='4' /><param name='fill_bg' value='White' /><param name='cond' value='true' /></paramlist></Gfx>
        <Gfx classid='Graphics.Text' x='0' y='-18'><paramlist><param name='text' value='R' /><param name='anchor' value='2' /><param name='full_font' value='Tahoma, 18world' /><param name='cond' value='Show == 1' /></paramlist></Gfx>
        <Gfx classid='Graphics.Path' x='-12' y='-7' w='25' h='15'><paramlist><param name='start' value='0' /><param name='sweep' value='90' /><param name='cond' value='Show == 1' /></paramlist></Gfx>
      </graphics>
      <script><segment name='Fortran' classid='CoreSegment'>X &lt; 1</segment></script>
    </Definition>
  </definitions>
  <List classid='Resource'><Resource id='21' path='lib/extra.obj' /></List>
</project>";

        static XmlDocument Load(string version)
        {
            var doc = new XmlDocument();
            doc.LoadXml(string.Format(Project, version));
            return doc;
        }

        static XmlElement Convert(GlobalSubsValuesStyle style = GlobalSubsValuesStyle.DefaultValues)
        {
            return Converter.Convert(Load("5.0.1"), new Settings { GlobalSubsValuesStyle = style }).DocumentElement;
        }

        static string At(XmlElement root, string xpath)
        {
            var n = root.SelectSingleNode(xpath);
            Assert.True(n != null, xpath);
            return n.Value ?? n.InnerText;
        }

        [Fact]
        public void ConvertsProjectTo46()
        {
            var root = Convert();
            Assert.Equal("4.6.0", root.GetAttribute("version"));
            Assert.NotNull(root.SelectSingleNode("definitions/Definition[@name='Station']/schematic/Wire[@classid='WireBranch']"));
            Assert.Null(root.SelectSingleNode("descendant::grouping"));
            Assert.Null(root.SelectSingleNode("GlobalSubstitutions"));
            Assert.Null(root.SelectSingleNode("List[@classid='Resource']"));
            var canvas = (XmlElement)root.SelectSingleNode("definitions/Definition[@name='Main']/schematic");
            Assert.Equal("src/model.f", At(canvas, "FileCmp[@id='7']/@name"));
            Assert.Equal("lib/extra.obj", At(canvas, "FileCmp[@id='21']/@name"));
            Assert.Null(canvas.SelectSingleNode("FileCmp/paramlist"));
            Assert.Null(root.SelectSingleNode("descendant::graphics"));
            Assert.NotNull(root.SelectSingleNode("definitions/Definition[@name='res']/svg[@viewBox='-200 -200 200 200']"));
        }

        [Fact]
        public void LayersLoseConfigurationsAndGetA46State()
        {
            var root = Convert();
            Assert.Null(root.SelectSingleNode("descendant::config"));
            Assert.Equal("enabled", At(root, "Layers/Layer[@name='L1']/@state"));
            Assert.Equal("disabled", At(root, "Layers/Layer[@name='L2']/@state"));
        }

        [Fact]
        public void ScriptSegmentsKeepNameAndCodeOnly()
        {
            var seg = (XmlElement)Convert().SelectSingleNode("descendant::script/segment");
            Assert.False(seg.HasAttribute("classid"));
            Assert.Equal("Fortran", seg.GetAttribute("name"));
            Assert.IsType<XmlCDataSection>(seg.FirstChild);
            Assert.Equal("X < 1", seg.InnerText);
        }

        [Theory]
        [InlineData(GlobalSubsValuesStyle.DefaultValues, "60")]
        [InlineData(GlobalSubsValuesStyle.CurrentValues, "50")]
        public void GlobalSubstitutionsBecomeMainParameters(GlobalSubsValuesStyle style, string freq)
        {
            var root = Convert(style);
            var user = (XmlElement)root.SelectSingleNode("descendant::User[@defn='demo:Main']");
            Assert.Equal("230", At(user, "paramlist/param[@name='Vbase']/@value"));
            Assert.Equal(freq, At(user, "paramlist/param[@name='Freq']/@value"));
            var form = (XmlElement)root.SelectSingleNode("definitions/Definition[@name='Main']/form");
            Assert.Equal("G", At(form, "category[@name='Ratings']/parameter[@name='Vbase']/@group"));
            Assert.Equal(freq, At(form, "category[@name='Global Substitutions']/parameter[@name='Freq']/value"));
        }

        [Fact]
        public void GraphicsBecomeSvgWithPaletteColoursAndConditions()
        {
            var svg = (XmlElement)Convert().SelectSingleNode("descendant::svg");
            Assert.Equal("Natural Electrical Removable", At(svg, "port[@name='N1']/@model") + " " + At(svg, "port[@name='N1']/@mode") + " " + At(svg, "port[@name='N1']/@type"));
            Assert.Equal("Transfer Output Logical", At(svg, "port[@name='Ctl']/@model") + " " + At(svg, "port[@name='Ctl']/@mode") + " " + At(svg, "port[@name='Ctl']/@type"));
            var line = (XmlElement)svg.SelectSingleNode("line");
            Assert.Equal("-36 0 -18 0", string.Join(" ", line.GetAttribute("x1"), line.GetAttribute("y1"), line.GetAttribute("x2"), line.GetAttribute("y2")));
            Assert.Equal("Red", line.GetAttribute("stroke"));
            Assert.Equal("2,1,5,1", line.GetAttribute("stroke-dasharray"));
            Assert.Equal("ByNode", line.GetAttribute("stroke-width"));
            var rect = (XmlElement)svg.SelectSingleNode("rect");
            Assert.Equal("Teal", rect.GetAttribute("stroke"));
            Assert.Equal("Cross", rect.GetAttribute("fill-style"));
            Assert.Equal("White", rect.GetAttribute("fill-bg"));
            var text = (XmlElement)svg.SelectSingleNode("text");
            Assert.Equal("Large", text.GetAttribute("font-size"));
            Assert.Equal("End", text.GetAttribute("text-anchor"));
            // a condition opens each run of graphics that share one
            var conds = svg.SelectNodes("cond");
            Assert.Equal(2, conds.Count);
            Assert.Equal("line", conds[0].NextSibling.Name);
            Assert.Equal("Show == 1", conds[1].InnerText);
            Assert.Equal("text", conds[1].NextSibling.Name);
        }

        [Fact]
        public void ArcsStayInsideTheirBoundsInAnyCulture()
        {
            var culture = System.Globalization.CultureInfo.CurrentCulture;
            System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                var path = (XmlElement)Convert().SelectSingleNode("descendant::svg/path");
                Assert.StartsWith("M12.5 0 A12.5 7.5 0 0 0 ", path.GetAttribute("d"));
            }
            finally { System.Globalization.CultureInfo.CurrentCulture = culture; }
        }

        [Fact]
        public void VersionGate()
        {
            var old = Load("4.6.0");
            Assert.Same(old, Converter.Convert(old, new Settings()));
            Assert.Throws<Exception>(() => Converter.Convert(Load("6.0.0"), new Settings()));
            Assert.Throws<Exception>(() => Converter.Convert(new XmlDocument(), new Settings()));
        }

        [Fact]
        public void FontConverterReadsAndWritesTheShortForms()
        {
            var cnv = new AdvFontConverter();
            var font = (Font)cnv.ConvertFromString("Tahoma 9pt");
            Assert.Equal(9f, font.Size);
            Assert.Equal(GraphicsUnit.Point, font.Unit);
            var bold = (Font)cnv.ConvertFromString("Tahoma, 13world Bold Italic");
            Assert.Equal(GraphicsUnit.World, bold.Unit);
            Assert.Equal(FontStyle.Bold | FontStyle.Italic, bold.Style);
            Assert.Equal("Tahoma 13world Bold Italic", cnv.ConvertToString(bold));
            Assert.Equal("Tahoma 9pt", cnv.ConvertToString(font));
        }
    }
}
