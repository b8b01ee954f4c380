using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using PropertyDescriptors.XmlDialog;
using XmlFormDesigner;
using Xunit;

namespace XmlFormManager.Tests
{
    // The designer control's jobs, driven the way its host window and menus drive it.
    public class DesignerTests : IDisposable
    {
        readonly FormDesignerCtrl oCtrl = new FormDesignerCtrl();
        readonly XmlElement oForm = Sample.Load();

        public DesignerTests()
        {
            oCtrl.LoadForm(oForm);
        }

        public void Dispose()
        {
            oCtrl.Dispose();
        }

        XmlCategoryWriter Category(string name) { return oCtrl.XmlForm.FindCategory(name); }
        XmlParameterWriter Param(string name) { return oCtrl.XmlForm.FindParameter(name); }

        [Fact]
        public void OpenEditAndSaveBackToTheXml()
        {
            oCtrl.XmlForm.Name = "Renamed";
            Param("Nph").Name = "Phases";
            Assert.True(oCtrl.IsModified);
            oCtrl.SaveForm();
            Assert.False(oCtrl.IsModified);
            Assert.Equal("Renamed", oForm.GetAttribute("name"));
            Assert.NotNull(oForm.SelectSingleNode("category/parameter[@name='Phases']"));
            var reread = new XmlFormWriter(oForm);
            Assert.Equal(2, reread.CategoryCount);
            Assert.Equal("Real", reread.FindParameter("Tdel").ParameterType);
        }

        [Fact]
        public void AddsEveryKindWithAMenuEntryAndMovesIndentsDeletes()
        {
            oCtrl.oUserForm.Category = Category("Data");
            var kinds = typeof(XmlParameterWriter).Assembly.GetTypes().Where(t => Attribute.IsDefined(t, typeof(AddMenuItemAttribute))).ToList();
            Assert.True(kinds.Count >= 20);
            foreach (Type kind in kinds)
                oCtrl.AddParameter(kind);
            oCtrl.SaveForm();
            var types = oForm.SelectNodes("category[@name='Data']/parameter").Cast<XmlElement>().Select(p => p.GetAttribute("type")).ToList();
            foreach (string type in new[] { "Boolean", "Choice", "Complex", "Integer", "Logical", "Real", "Table", "Text", "Color", "Filename", "Foldername", "Font", "Password", "attrReal", "attrText", "attrChoiceString", "AttrDrawingPoint", "Conditional", "InnerText", "InnerMText" })
                Assert.Contains(type, types);

            oCtrl.AddCategory("Extra");
            Assert.Equal(new[] { "General", "Data", "Extra" }, oCtrl.XmlForm.getCategoryNames().ToArray());
            oCtrl.MoveObject(Category("Extra"), -2);
            Assert.Equal("Extra", oCtrl.XmlForm.getCategory(0).Name);
            oCtrl.MoveObject(Param("Nph"), -1);
            Assert.True(Param("Nph").Order < Param("Gnd").Order);

            oCtrl.Indent(Category("Data"));
            oCtrl.SaveForm();
            Assert.Equal("1", ((XmlElement)oForm.SelectSingleNode("category[@name='Data']")).GetAttribute("level"));
            oCtrl.Outdent(Category("Data"));
            oCtrl.SaveForm();
            Assert.Equal("", ((XmlElement)oForm.SelectSingleNode("category[@name='Data']")).GetAttribute("level"));

            oCtrl.Delete(Param("Label"), false);
            Assert.Null(Param("Label"));
            Assert.Null(oForm.SelectSingleNode("//parameter[@name='Label']"));
            oCtrl.Delete(Category("Extra"), false);
            Assert.Equal(2, oCtrl.XmlForm.CategoryCount);
        }

        [Fact]
        public void CopyCutAndPasteParametersAndCategories()
        {
            oCtrl.Copy(Param("Tdel"));
            Assert.True(oCtrl.CanPaste);
            oCtrl.Paste(Category("Data"));
            var data = oForm.SelectNodes("category[@name='Data']/parameter").Cast<XmlElement>().ToList();
            Assert.Contains(data, p => p.GetAttribute("type") == "Real" && p.GetAttribute("name") != "Tdel");
            Assert.NotNull(Param("Tdel"));

            oCtrl.Cut(Param("Label"));
            Assert.Null(Param("Label"));
            oCtrl.Paste(Category("General"));
            Assert.Equal("General", Param("Label").Category.Name);

            oCtrl.Copy(Category("Data"));
            oCtrl.Paste(oCtrl.XmlForm);
            Assert.Equal(3, oCtrl.XmlForm.CategoryCount);
            oCtrl.XmlForm.AddCategory((XmlElement)oForm.SelectSingleNode("category[@name='Data']"), null);
            Assert.Equal(oForm.SelectNodes("category").Cast<XmlElement>().Select(c => c.GetAttribute("name")), oCtrl.XmlForm.getCategoryNames());
        }

        [Fact]
        public void DefaultParamlistHoldsEachParameterOnce()
        {
            XmlElement list = oCtrl.XmlDefaultParamlist;
            oCtrl.XmlForm.FormatDefaultParamlist(list);
            Assert.Single(list.SelectNodes("param[@name='Tdel']").Cast<XmlNode>());
            Assert.Equal("0.05 [s]", ((XmlElement)list.SelectSingleNode("param[@name='Tdel']")).GetAttribute("value"));
            Assert.Equal(2, list.SelectNodes("param[@name='Curve']/row").Count);
            Assert.Equal(8, list.SelectNodes("param").Count);
        }

        [Fact]
        public void NamesAndValuesAreValidated()
        {
            Assert.ThrowsAny<Exception>(() => Param("Nph").Name = "1bad");
            Assert.ThrowsAny<Exception>(() => Param("Nph").Name = "Tdel");
            var nph = (XmlParamInteger)Param("Nph");
            Assert.Throws<OverflowException>(() => nph.Value = 4);
            nph.Value = 2;
            Assert.Equal("2", nph.RawValue);
            var tdel = (XmlParamReal)Param("Tdel");
            Assert.ThrowsAny<Exception>(() => tdel.Value = "fast");
            Assert.Throws<OverflowException>(() => tdel.Value = "11");
            var text = (XmlParamText)Param("Label");
            Assert.False(text.ValidateRegex.IsMatch("brk"));
            Assert.ThrowsAny<Exception>(() => text.ValidateString = "([");
            Assert.True(text.ValidateRegex.IsMatch("BRK"));
            Assert.Throws<ArgumentException>(() => new IntChoice().Value = "one");
        }

        [Fact]
        public void ComplexDefaultIsCheckedAndTidied()
        {
            var zs = (XmlParamComplex)Param("Zs");
            zs.Value = "3,-4";
            Assert.Equal("(3, -4) [ohm]", zs.RawValue);
            zs.Value = "(1, 500)";
            Assert.Equal("(3, -4) [ohm]", zs.RawValue);
            zs.Value = "abc";
            Assert.Equal("(3, -4) [ohm]", zs.RawValue);
            Assert.ThrowsAny<Exception>(() => zs.Value = "");
        }

        [Fact]
        public void PreviewShowsTheSelectedCategoryAndFollowsSelection()
        {
            UserForm preview = oCtrl.oUserForm;
            Assert.Equal("Breaker", preview.Text);
            Assert.Equal(400, preview.ScaledWidth);
            preview.Category = Category("General");
            var props = ((XmlCategoryTypeDescriptor)preview.oProperties.SelectedObject).GetProperties().Cast<PropertyDescriptor>().ToList();
            Assert.Equal(new[] { "Enab", "Mode", "Tdel", "Gnd", "Nph" }, props.Select(p => p.Name).ToArray());
            Assert.True(props.Single(p => p.Name == "Gnd").IsReadOnly);
            Assert.False(props.Single(p => p.Name == "Tdel").IsReadOnly);

            preview.Parameter = Param("Zs");
            Assert.Equal(Category("Data"), preview.Category);
            GridItem item = preview.oProperties.getGridItems().Cast<GridItem>().First(g => g.PropertyDescriptor?.Name == "Label");
            item.Select();
            Assert.Equal(Param("Label"), oCtrl.CurrrentObject);
            Assert.Equal(Param("Label"), preview.Parameter);
        }

        [Fact]
        public void TableColumnsRowsAndTypeGoBackToTheXml()
        {
            var table = (XmlParamTable)Param("Curve");
            Assert.Equal(2, table.DataTable.Columns.Count);
            table.DataType = table.ValidTypes.Single(t => t.Description == "Integer");
            table.FormatXml(table.XmlPeer);
            XmlElement peer = table.XmlPeer;
            Assert.Equal("Integer", peer.GetAttribute("table_type"));
            Assert.Equal(new[] { "1,2", "3,4" }, peer.SelectNodes("row").Cast<XmlNode>().Select(r => r.InnerText).ToArray());
            Assert.Equal("60", ((XmlElement)peer.SelectNodes("column")[1]).GetAttribute("width"));
            Assert.Equal("Integer (2,2)", table.RawValue);
        }
    }
}
