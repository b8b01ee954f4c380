// Stand-in for the parameter dialog of PSCAD's XML dialog library (not available): shows a component form
// (<form> of <category> of <parameter>) over a paramlist the way the end user edits it: the categories on
// the left, the parameters of the selected one in a property grid with the descriptor of their kind.
// Category and parameter <cond> (enabled) and <vis> (visible) expressions are evaluated against the
// paramlist after each change. OK keeps the edited paramlist; Cancel puts the values back.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using EvaluateLib;

namespace PropertyDescriptors.XmlDialog
{
  public class PropertyEditorForm : Form
  {
    private static readonly Dictionary<string, Type> oKinds = new Dictionary<string, Type>
    {
      { "Boolean", typeof(XmlBooleanProperty) }, { "Choice", typeof(XmlChoiceProperty) }, { "Color", typeof(XmlGdiColorProperty) },
      { "Filename", typeof(XmlFilenameProperty) }, { "Foldername", typeof(XmlFoldernameProperty) }, { "Integer", typeof(XmlIntegerProperty) },
      { "Logical", typeof(XmlLogicalProperty) }, { "Real", typeof(XmlRealProperty) }, { "Table", typeof(XmlTableProperty) },
      { "Text", typeof(XmlTextProperty) }, { "Complex", typeof(XmlComplexProperty) }, { "Bit", typeof(XmlBitProperty) },
      { "Font", typeof(XmlFontProperty) }, { "LargeText", typeof(XmlLargeTextProperty) }, { "MultiFile", typeof(XmlMultiFileProperty) },
      { "Password", typeof(XmlPasswordProperty) }, { "RelativePath", typeof(XmlRelativePathProperty) },
      { "TextComboEx", typeof(XmlTextComboExProperty) }, { "RealComboEx", typeof(XmlRealComboExProperty) },
      { "IntegerComboEx", typeof(XmlIntegerComboExProperty) }, { "LogicalComboEx", typeof(XmlLogicalComboExProperty) },
      { "InnerText", typeof(XmlInnerTextProperty) }, { "InnerMText", typeof(XmlInnerMTextProperty) },
      { "AttrDrawingPoint", typeof(XmlDrawingPointProperty) }, { "AttrDrawingSize", typeof(XmlDrawingSizeProperty) },
      { "attrBoolean", typeof(XmlAttrBooleanProperty) }, { "attrChoice", typeof(XmlAttrDroplistProperty) },
      { "attrChoiceString", typeof(XmlAttrDroplistProperty) }, { "attrFileName", typeof(XmlAttrFilenameProperty) },
      { "attrInteger", typeof(XmlAttrIntegerProperty) }, { "attrReal", typeof(XmlAttrRealProperty) }, { "attrText", typeof(XmlAttrTextProperty) },
    };

    private XmlElement oForm;
    private XmlElement oParamlist;
    private XmlElement oBackup;
    private TreeView oCategories = new TreeView { Dock = DockStyle.Fill, HideSelection = false, FullRowSelect = true };
    private PropertyGrid oGrid = new PropertyGrid { Dock = DockStyle.Fill, ToolbarVisible = false, PropertySort = PropertySort.Categorized };
    private List<XmlBaseProperty> lProperties = new List<XmlBaseProperty>();

    public PropertyEditorForm(XmlElement form, XmlElement paramlist)
    {
      oForm = form;
      oParamlist = paramlist;
      oBackup = (XmlElement)paramlist.CloneNode(true);

      Text = form.GetAttribute("name");
      ClientSize = new Size(Attr(form, "w", 320), Attr(form, "h", 400) + 34);
      SplitContainer split = new SplitContainer { Dock = DockStyle.Fill };
      split.Panel1.Controls.Add(oCategories);
      split.Panel2.Controls.Add(oGrid);
      FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
      Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
      Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
      buttons.Controls.AddRange(new Control[] { cancel, ok });
      Controls.Add(split);
      Controls.Add(buttons);
      AcceptButton = ok;
      CancelButton = cancel;

      XmlNodeList categories = form.SelectNodes("category");
      if (categories.Count <= 1)
        split.Panel1Collapsed = true;
      else
        split.SplitterDistance = Math.Max(40, Attr(form, "category-width", 180) - 4);
      Load += (s, e) => { if (Attr(form, "commentlines", 4) == 0) oGrid.HelpVisible = false; };

      // a category with level="n" is a child of the last category one level up
      var levels = new List<TreeNode>();
      foreach (XmlElement category in categories)
      {
        TreeNode node = new TreeNode(category.GetAttribute("name")) { Tag = category };
        int level = Math.Max(0, Math.Min(Attr(category, "level", 0), levels.Count));
        (level == 0 ? oCategories.Nodes : levels[level - 1].Nodes).Add(node);
        levels.RemoveRange(level, levels.Count - level);
        levels.Add(node);
      }
      oCategories.ExpandAll();
      oCategories.AfterSelect += (s, e) => ShowCategory(e.Node?.Tag as XmlElement);
      oGrid.PropertyValueChanged += (s, e) => { Evaluate(); oGrid.Refresh(); };
      FormClosed += (s, e) => { if (DialogResult != DialogResult.OK) Restore(); };

      Evaluate();
      ShowCategory(categories.Count > 0 ? (XmlElement)categories[0] : null);
    }

    private static int Attr(XmlElement xml, string name, int fallback)
    {
      int value;
      return int.TryParse(xml.GetAttribute(name), out value) ? value : fallback;
    }

    private void ShowCategory(XmlElement category)
    {
      lProperties.Clear();
      if (category != null)
      {
        foreach (XmlElement peer in category.SelectNodes("parameter"))
        {
          XmlBaseProperty prop = Create(peer, oParamlist);
          if (prop != null)
          {
            prop.Order = lProperties.Count;
            lProperties.Add(prop);
          }
        }
      }
      Evaluate();
      oGrid.SelectedObject = new CategoryView(lProperties);
    }

    // The descriptor of a parameter's kind, on its <param> (made from the default when missing).
    public static XmlBaseProperty Create(XmlElement peer, XmlElement paramlist)
    {
      Type kind;
      string type = peer.GetAttribute("type"), name = peer.GetAttribute("name");
      if (!oKinds.TryGetValue(type, out kind)) kind = typeof(XmlTextProperty);
      XmlNode value = peer.SelectSingleNode("value");
      string default_value = value != null ? value.InnerText : string.Empty;
      if (type.StartsWith("attr"))
      {
        XmlAttribute attr = paramlist.GetAttributeNode(name);
        if (attr == null)
        {
          paramlist.SetAttribute(name, default_value);
          attr = paramlist.GetAttributeNode(name);
        }
        return (XmlBaseProperty)Activator.CreateInstance(kind, attr, peer);
      }
      XmlElement param = paramlist.SelectNodes("param").Cast<XmlElement>().FirstOrDefault(p => p.GetAttribute("name") == name);
      if (param == null)
      {
        param = paramlist.OwnerDocument.CreateElement("param");
        param.SetAttribute("name", name);
        param.SetAttribute("value", default_value);
        foreach (XmlNode row in peer.SelectNodes("row"))
          param.AppendChild(param.OwnerDocument.ImportNode(row, true));
        paramlist.AppendChild(param);
      }
      return (XmlBaseProperty)Activator.CreateInstance(kind, param, peer);
    }

    // Applies the <cond> and <vis> expressions of the categories and of the shown parameters.
    private void Evaluate()
    {
      using (UEvaluate eval = new UEvaluate(oForm, oParamlist))
      {
        var nodes = new Stack<TreeNode>(oCategories.Nodes.Cast<TreeNode>());
        while (nodes.Count > 0)
        {
          TreeNode node = nodes.Pop();
          node.ForeColor = Test(eval, (XmlElement)node.Tag, "cond") ? SystemColors.WindowText : SystemColors.GrayText;
          foreach (TreeNode child in node.Nodes) nodes.Push(child);
        }
        foreach (XmlBaseProperty prop in lProperties)
        {
          prop.Enabled = Test(eval, prop.XmlPeer, "cond");
          prop.Visible = Test(eval, prop.XmlPeer, "vis");
        }
      }
    }

    private static bool Test(UEvaluate eval, XmlElement xml, string name)
    {
      XmlNode expr = xml.SelectSingleNode(name);
      if (expr == null || string.IsNullOrWhiteSpace(expr.InnerText)) return true;
      try { return eval.eval(expr.InnerText); }
      catch (FormatException) { return true; }
    }

    private void Restore()
    {
      oParamlist.RemoveAll();
      foreach (XmlAttribute attr in oBackup.Attributes) oParamlist.SetAttribute(attr.Name, attr.Value);
      foreach (XmlNode node in oBackup.ChildNodes) oParamlist.AppendChild(node.CloneNode(true));
    }

    // The visible parameters of one category, as the property grid's object.
    private class CategoryView : ICustomTypeDescriptor
    {
      private List<XmlBaseProperty> lProps;
      public CategoryView(List<XmlBaseProperty> props) { lProps = props; }

      public PropertyDescriptorCollection GetProperties(Attribute[] attributes) { return GetProperties(); }
      public PropertyDescriptorCollection GetProperties()
      {
        return new PropertyDescriptorCollection(lProps.Where(p => p.Visible).ToArray<PropertyDescriptor>());
      }
      public object GetPropertyOwner(PropertyDescriptor pd) { return this; }
      public AttributeCollection GetAttributes() { return AttributeCollection.Empty; }
      public string GetClassName() { return null; }
      public string GetComponentName() { return null; }
      public TypeConverter GetConverter() { return new TypeConverter(); }
      public EventDescriptor GetDefaultEvent() { return null; }
      public PropertyDescriptor GetDefaultProperty() { return null; }
      public object GetEditor(Type editorBaseType) { return null; }
      public EventDescriptorCollection GetEvents(Attribute[] attributes) { return EventDescriptorCollection.Empty; }
      public EventDescriptorCollection GetEvents() { return EventDescriptorCollection.Empty; }
    }
  }
}
