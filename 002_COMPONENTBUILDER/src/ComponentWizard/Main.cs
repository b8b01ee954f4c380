using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Xml;

[assembly: InternalsVisibleTo("ComponentBuilder.Tests")]

namespace ComponentWizard
{
  /// <summary>
  /// The wizard window: the designer canvas, the property grid and the toolstrip driving them.
  /// </summary>
  class Main : Form, IRefreshable
  {
    DesignerCtrl         oDesigner = new DesignerCtrl();
    PropertyGrid         oProperties = new PropertyGrid();
    ToolStrip            oToolStrip = new ToolStrip();
    ToolStripButton      oModule, oZoomIn, oZoomOut, oFinish;
    ToolStripLabel       oZoom = new ToolStripLabel();
    ToolStripStatusLabel oStatus = new ToolStripStatusLabel();

    /// <summary>Raised before the definition is written; a host may change the document or folder, or cancel.</summary>
    public event EventHandler<FinishingEventArgs> Finishing;
    /// <summary>Raised once the definition and its files are written.</summary>
    public event EventHandler<FinishedEventArgs> Finished;

    public Main()
    {
      Text = "Component Wizard";
      Size = new Size(1100, 750);

      oDesigner.Dock = DockStyle.Fill;
      oDesigner.Changed += (s, e) => DoRefresh();
      oDesigner.ZoomChanged += (s, e) => DoRefresh();
      oDesigner.SelectionChanged += (s, e) => { oProperties.SelectedObjects = e.Objects; DoRefresh(); };
      oDesigner.Error += (s, e) => oStatus.Text = e.ErrorMessage;
      oDesigner.UnhandledException += (s, e) => oStatus.Text = e.Exception.Message;
      oProperties.Dock = DockStyle.Right;
      oProperties.Width = 320;
      oProperties.PropertyValueChanged += (s, e) => oDesigner.Refresh();

      oToolStrip.Renderer = new WizardToolstripRenderer();
      foreach (Side side in Enum.GetValues(typeof(Side)))
      {
        Side s = side;
        Add("Port " + s, () => oDesigner.Prototype.AddPort(s, oDesigner.PortDefault));
      }
      Add("Text", () => oDesigner.Prototype.AddText());
      Add("Defaults", () => oProperties.SelectedObject = oDesigner.PortDefault);
      oToolStrip.Items.Add(new ToolStripSeparator());
      Add("Cut", oDesigner.Cut);
      Add("Copy", oDesigner.Copy);
      Add("Paste", oDesigner.Paste);
      Add("Delete", oDesigner.Delete);
      oToolStrip.Items.Add(new ToolStripSeparator());
      oZoomIn = Add("Zoom +", () => oDesigner.UpdateZoom(0.1F));
      oZoomOut = Add("Zoom -", () => oDesigner.UpdateZoom(-0.1F));
      oToolStrip.Items.Add(oZoom);
      oToolStrip.Items.Add(new ToolStripSeparator());
      oModule = Add("Module", () => oDesigner.IsModule = !oDesigner.IsModule);
      oFinish = Add("Finish...", Finish);

      StatusStrip status = new StatusStrip();
      status.Items.Add(oStatus);
      Controls.Add(oDesigner);
      Controls.Add(oProperties);
      Controls.Add(oToolStrip);
      Controls.Add(status);

      oDesigner.Prototype = new Prototype { Size = new Size(72, 72) };
    }

    ToolStripButton Add(string text, Action action)
    {
      ToolStripButton button = new ToolStripButton(text);
      button.Click += (s, e) =>
      {
        try
        {
          oStatus.Text = string.Empty;
          action();
        }
        catch (Exception except)
        {
          if (Tools.IsCritical(except))
            throw;
          oStatus.Text = except.Message;
        }
      };
      oToolStrip.Items.Add(button);
      return button;
    }

    internal DesignerCtrl Designer
    {
      get { return oDesigner; }
    }

    public bool DoRefresh()
    {
      oProperties.Refresh();
      oZoom.Text = string.Format("{0:0}%", oDesigner.Zoom * 100);
      oZoomIn.Enabled = oDesigner.Zoom < oDesigner.MaxZoom;
      oZoomOut.Enabled = oDesigner.Zoom > oDesigner.MinZoom;
      oModule.Checked = oDesigner.IsModule;
      oModule.Enabled = oDesigner.SupportNonModule && !oDesigner.IsSlidingPaneOpen;
      oFinish.Enabled = oDesigner.CanComplete;
      return true;
    }

    void Finish()
    {
      using (SaveFileDialog dialog = new SaveFileDialog())
      {
        dialog.Filter = "Definition (*.xml)|*.xml";
        dialog.FileName = (oProperties.SelectedObject is BranchPrototype ? ((BranchPrototype)oProperties.SelectedObject).Name : oDesigner.Prototype.Name) + ".xml";
        if (dialog.ShowDialog(this) == DialogResult.OK)
        {
          string[] files = Finish(dialog.FileName);
          if (files != null)
            oStatus.Text = string.Format("Wrote {0} and {1} file(s)", dialog.FileName, files.Length);
        }
      }
    }

    /// <summary>
    /// Writes the definition to the given file and the generated code files beside it.
    /// </summary>
    /// <returns>The code files written, or null when cancelled.</returns>
    internal string[] Finish(string path)
    {
      Dictionary<string, object> annotations = new Dictionary<string, object>();
      FinishingEventArgs finishing = new FinishingEventArgs(annotations);
      finishing.Doc = new XmlDocument();
      finishing.DocumentFolder = Path.GetDirectoryName(Path.GetFullPath(path));
      if (Finishing != null)
        Finishing(this, finishing);
      if (finishing.Cancel)
        return null;

      Documents documents = new Documents(finishing.DocumentFolder);
      XmlElement definition = oDesigner.GenerateXml(finishing.Doc, documents);
      finishing.Doc.AppendChild(definition);
      finishing.Doc.Save(path);
      string[] files = documents.Write();

      if (Finished != null)
        Finished(this, new FinishedEventArgs(definition, files, annotations));
      return files;
    }
  }
}
