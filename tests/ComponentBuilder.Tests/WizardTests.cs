using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using ComponentWizard;
using Xunit;

namespace ComponentBuilder.Tests
{
  public class WizardTests : IDisposable
  {
    readonly Main oMain = new Main();
    readonly string sFolder = Path.Combine(Path.GetTempPath(), "cw_tests_" + Guid.NewGuid().ToString("N"));

    public void Dispose()
    {
      oMain.Dispose();
      if (Directory.Exists(sFolder))
        Directory.Delete(sFolder, true);
    }

    Prototype Proto { get { return oMain.Designer.Prototype; } }

    CodeScript Code(string name)
    {
      for (int i = 0; i < Proto.ScriptCount; i++)
        if (Proto.getScript(i).Name == name)
          return (CodeScript)Proto.getScript(i);
      throw new ArgumentException(name);
    }

    [Fact]
    public void StartShowsCanvasGridAndToolstripOnAnEmptyComponent()
    {
      Assert.Contains(oMain.Controls.OfType<PropertyGrid>(), g => g.SelectedObjects.Single() == Proto);
      Assert.IsType<WizardToolstripRenderer>(oMain.Controls.OfType<ToolStrip>().First(t => !(t is StatusStrip)).Renderer);
      Assert.Equal("Untitled", Proto.Name);
      Assert.Equal(0, Proto.GetPortCount());
    }

    [Fact]
    public void PortsAreAddedOneGridStepApartAndTheBoxGrows()
    {
      Port a = Proto.AddPort(Side.Left, oMain.Designer.PortDefault);
      Port b = Proto.AddPort(Side.Left, oMain.Designer.PortDefault);
      Port c = Proto.AddPort(Side.Left, oMain.Designer.PortDefault);
      Proto.AddPort(Side.Left, oMain.Designer.PortDefault);
      Proto.AddPort(Side.Left, oMain.Designer.PortDefault);

      Assert.Equal(new[] { "N", "N_2", "N_3" }, new[] { a.Name, b.Name, c.Name });
      Assert.Equal(18, b.Location - a.Location);
      Assert.Equal(18, c.Location - b.Location);
      Assert.True(Proto.Size.Height >= 4 * 18);
    }

    [Fact]
    public void DraggingAPortPastACornerMovesItToThatSide()
    {
      Port p = Proto.AddPort(Side.Left, oMain.Designer.PortDefault);
      Rectangle box = Proto.getRectangle(Point.Empty);

      p.Drag(Point.Empty, new Point(0, box.Bottom + 5));
      p.DragCompleted(Point.Empty, new Point(0, box.Bottom + 5));

      Assert.Equal(Side.Bottom, p.Side);
      Assert.Equal(Side.Bottom, p.NameSide);
    }

    [Fact]
    public void RubberBandPrefersPortsOverText()
    {
      Port p = Proto.AddPort(Side.Left, oMain.Designer.PortDefault);
      Proto.AddText();

      object[] picked = Proto.Select(Point.Empty, new Rectangle(-500, -500, 1000, 1000));

      Assert.Equal(new object[] { p }, picked);
    }

    [Fact]
    public void ZoomStaysWithinItsBounds()
    {
      oMain.Designer.UpdateZoom(100F);
      Assert.Equal(oMain.Designer.MaxZoom, oMain.Designer.Zoom);
      oMain.Designer.UpdateZoom(-100F);
      Assert.Equal(oMain.Designer.MinZoom, oMain.Designer.Zoom);
    }

    [Fact]
    public void EnumsShowTheirDisplayNamesBothWays()
    {
      TypeConverter conv = TypeDescriptor.GetConverter(typeof(AutoGenerateType));

      Assert.Equal("FORTRAN Interface", conv.ConvertToString(AutoGenerateType.AutoF));
      Assert.Equal(AutoGenerateType.AutoM, conv.ConvertFromString("MATLAB Interface"));
      Assert.Equal(AutoGenerateType.None, conv.ConvertFromString("Default"));
      Assert.Equal(4, conv.GetStandardValues().Count);
      Assert.True(conv.GetStandardValuesExclusive());
    }

    [Fact]
    public void PortGridHidesFieldsThatDoNotApplyToItsType()
    {
      Port p = Proto.AddPort(Side.Left, oMain.Designer.PortDefault);
      TypeConverter conv = TypeDescriptor.GetConverter(p);
      Assert.DoesNotContain("DataType", conv.GetProperties(p).Cast<PropertyDescriptor>().Select(d => d.Name));

      p.Type = PortType.Input;
      string[] names = conv.GetProperties(p).Cast<PropertyDescriptor>().Select(d => d.Name).ToArray();
      Assert.Contains("DataType", names);
      Assert.DoesNotContain("ElecticalType", names);
    }

    [Fact]
    public void ElectricalPortsArePassedAsReal()
    {
      Proto.Name = "Node";
      oMain.Designer.PortDefault.Type = PortType.Electrical;
      oMain.Designer.PortDefault.DataType = DataType.Integer;
      Proto.AddPort(Side.Left, oMain.Designer.PortDefault).Name = "N1";
      Code("Fortran").AutoGenerate = AutoGenerateType.AutoF;
      Directory.CreateDirectory(sFolder);
      oMain.Finish(Path.Combine(sFolder, "Node.xml"));
      string fortran = File.ReadAllText(Path.Combine(sFolder, "Resources", "FORTRAN", "Node.f"));
      Assert.Contains("REAL N1", fortran);
      Assert.DoesNotContain("INTEGER N1", fortran);
    }

    [Fact]
    public void FinishWritesDefinitionAndFortranCAndMatlabFiles()
    {
      Proto.Name = "Meter";
      oMain.Designer.PortDefault.Type = PortType.Input;
      Proto.AddPort(Side.Left, oMain.Designer.PortDefault).Name = "Vin";
      oMain.Designer.PortDefault.Type = PortType.Output;
      Proto.AddPort(Side.Right, oMain.Designer.PortDefault).Name = "Vout";
      Code("Fortran").AutoGenerate = AutoGenerateType.AutoF;
      Code("Dsdyn").Include = true;
      Code("Dsdyn").AutoGenerate = AutoGenerateType.AutoC;
      Code("Dsout").Include = true;
      Code("Dsout").AutoGenerate = AutoGenerateType.AutoM;
      Directory.CreateDirectory(sFolder);
      string path = Path.Combine(sFolder, "Meter.xml");

      string[] files = oMain.Finish(path);

      XmlDocument doc = new XmlDocument();
      doc.Load(path);
      Assert.Equal("UserCmpDefn", doc.DocumentElement.GetAttribute("classid"));
      Assert.Equal(2, doc.SelectNodes("/Definition/graphics/Port").Count);
      Assert.Contains("CALL Meter_Fortran($Vin, $Vout)", doc.SelectSingleNode("//segment[@name='Fortran']").InnerText);
      Assert.Contains("CALL MLAB_INT", doc.SelectSingleNode("//segment[@name='Dsout']").InnerText);
      Assert.Equal(3, files.Length);
      Assert.Contains("SUBROUTINE Meter_Fortran(Vin, Vout)", File.ReadAllText(Path.Combine(sFolder, "Resources", "FORTRAN", "Meter.f")));
      Assert.Contains("void FUNCTION(meter_dsdyn)(", File.ReadAllText(Path.Combine(sFolder, "Resources", "C", "Meter_C.c")));
      Assert.Contains("function [OUT_Vout] = Meter_Dsout(IN_Vin)", File.ReadAllText(Path.Combine(sFolder, "Resources", "MatLab", "Meter_Dsout.m")));
    }

    [Fact]
    public void FinishAgainKeepsTheFilesAlreadyWritten()
    {
      Code("Fortran").AutoGenerate = AutoGenerateType.AutoF;
      Directory.CreateDirectory(sFolder);
      string path = Path.Combine(sFolder, "Untitled.xml");

      string first = oMain.Finish(path).Single();
      string second = oMain.Finish(path).Single();

      Assert.Equal(Path.Combine(sFolder, "Resources", "FORTRAN", "Untitled_1.f"), second);
      Assert.True(File.Exists(first));
    }

    [Fact]
    public void ModuleGetsASchematicInsteadOfScripts()
    {
      Proto.AddPort(Side.Top, oMain.Designer.PortDefault);
      oMain.Designer.IsModule = true;

      XmlElement defn = oMain.Designer.GenerateXml(new XmlDocument(), new Documents(string.Empty));

      Assert.Null(defn.SelectSingleNode("script"));
      Assert.Single(defn.SelectNodes("schematic/User").Cast<XmlNode>());
    }

    [Fact]
    public void TlineAndCableAreRowDefinitions()
    {
      XmlElement tline = new TlinePrototype().GenerateXml(new XmlDocument(), new Documents(string.Empty));
      XmlElement cable = new CablePrototype().GenerateXml(new XmlDocument(), new Documents(string.Empty));

      Assert.Equal("RowDefn", tline.GetAttribute("classid"));
      Assert.Equal("TLine", ((XmlElement)tline.SelectSingleNode("paramlist/param[@name='type']")).GetAttribute("value"));
      Assert.Equal("Cable", ((XmlElement)cable.SelectSingleNode("paramlist/param[@name='type']")).GetAttribute("value"));
      Assert.NotNull(tline.SelectSingleNode("schematic[@classid='RowCanvas']/User[@defn='master:Line_FrePhase_Options']"));
    }

    [Fact]
    public void CopiedDesignPastesIntoAnotherWindow()
    {
      Proto.Name = "Source";
      Proto.AddPort(Side.Right, oMain.Designer.PortDefault).Name = "Out1";
      Proto.AddText().Text = "Label";
      oMain.Designer.Copy();

      using (Main other = new Main())
      {
        other.Designer.Paste();

        Assert.Equal("Source", other.Designer.Prototype.Name);
        Assert.Equal("Out1", other.Designer.Prototype.GetPort(0).Name);
        Assert.Equal(Side.Right, other.Designer.Prototype.GetPort(0).Side);
      }
    }

    [Fact]
    public void PortPastedIntoItsOwnDesignKeepsAUniqueName()
    {
      Port copied = Proto.AddPort(Side.Left, oMain.Designer.PortDefault);
      XmlDocument doc = new XmlDocument();
      XmlElement clipboard = doc.CreateElement("Clipboard");
      clipboard.SetAttribute("classid", "CompDesignerCopy");
      clipboard.AppendChild(doc.CreateElement("designer")).AppendChild(copied.Write(doc));
      ManagedTools.Clipboard.ClipboardV5.SetClipboardData(clipboard);

      oMain.Designer.Paste();

      Assert.Equal(new[] { "N", "N_2" }, new[] { Proto.GetPort(0).Name, Proto.GetPort(1).Name });
    }

    [Fact]
    public void PasteIgnoresOtherClipboardContent()
    {
      Clipboard.SetText("<Clipboard classid=\"FormDesignerParameter\"><objects/></Clipboard>");
      Proto.AddPort(Side.Left, oMain.Designer.PortDefault);

      oMain.Designer.Paste();

      Assert.Equal(1, Proto.GetPortCount());
    }
  }
}
