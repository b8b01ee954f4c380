/*
 * A Windows Forms control for designing an XML-backed form, where a form holds categories and each
 * category holds parameters. The left pane is a property grid showing whichever form, category or
 * parameter is selected. The right pane holds oUserForm, a live preview of the form inside a
 * scrollable edit panel. Edits go through an XmlFormWriter, and the control listens to that
 * writer's change events to refresh both panes. Two nesting counters coordinate updates: the quiet
 * counter makes preview event handlers ignore changes the code makes itself, and the modify
 * counter, kept by Modifier scopes, defers one RefreshAll and sets the dirty flag when the
 * outermost scope ends. Commands arrive from the context menus and from a host command source
 * registered in Initialize, and copy and paste move objects through an XML clipboard envelope
 * tagged with a classid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using ManagedTools.Clipboard;
using System.Xml;
using System.Windows.Forms;
using PropertyDescriptors.XmlDialog;
using System.ComponentModel.Design;
using System.Text.RegularExpressions;

using XmlFormDesigner;
using XmlProperty;
using System.Xml.Schema;
using System.Drawing;
using XmlFormManager.Properties;
using XmlFormManager.Editor;
using CLS_Utility;

namespace XmlFormManager
{
  /// <summary>
  /// Implements the host's command-target interface so that Initialize can bind the host's numeric
  /// command IDs to the Perform and Update methods at the end of this class.
  /// </summary>
  public class FormDesignerCtrl : UserControl, Microsoft.VisualC.MFC.ICommandTarget
  {
    /// <summary>
    /// Deep copy of the form element, taken on every LoadForm(XmlFormWriter). Reset writes it back
    /// into the live element, so Reset returns to the state of the most recent load, not
    /// necessarily the first one.
    /// </summary>
    private XmlElement        oClone;
    /// <summary>
    /// Backing field for XmlForm. Assign it only through the XmlForm setter, which moves the
    /// change-event subscriptions from the old writer to the new one.
    /// </summary>
    private XmlFormWriter     oXmlForm;
    /// <summary>
    /// Nesting depth of quiet scopes opened by BeginQuiet and EndQuiet through Operation. While it
    /// is nonzero, IsQuiet is true and the preview's size, location, selection and category
    /// handlers return early, so code that sets preview properties does not feed back into
    /// selection changes.
    /// </summary>
    private int               iQuietStack;
    /// <summary>
    /// Nesting depth of Modifier scopes. While it is nonzero, the category and parameter add/remove
    /// handlers skip their refresh. When the outermost Modifier ends it returns to zero, which
    /// triggers one RefreshAll and marks the form modified.
    /// </summary>
    private int               iModifiyStack;
    /// <summary>
    /// Dirty flag behind IsModified; FormModified is raised only when this goes from false to true.
    /// </summary>
    private bool              bIsModified;
    /// <summary>
    /// Command source passed to Initialize. The handlers registered on it keep this control
    /// reachable from the host.
    /// </summary>
    private Microsoft.VisualC.MFC.ICommandSource m_CmdSrc;

    /// <summary>
    /// InitializeComponent must run first because ViewSymbols and XmlDefaultParamlist forward to
    /// oUserForm, which it creates. Setting ViewSymbols to true here overrides the designer's
    /// false.
    /// </summary>
    public FormDesignerCtrl()
    {
      InitializeComponent();
      ViewSymbols = true;
      // The default parameter list starts as an empty detached element of its own document.
      // RefreshAll clears it and refills it from the loaded form.
      XmlDefaultParamlist = new XmlDocument().CreateElement("paramlist");
    }

    /// <summary>
    /// Besides the designer's component container, oUserForm is disposed explicitly when disposing
    /// is true, before the base class releases the control's handle.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }

      if (disposing)
      {
        if (oUserForm != null)
        {
          oUserForm.Dispose();
        }
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Wraps the raw element in a new writer and loads it. It then sets the left property grid's
    /// splitter to 40% of its width and shows six comment lines. Finally it invalidates the preview
    /// pane so its gridded background repaints around the newly sized form.
    /// </summary>
    public void LoadForm(XmlElement xml_form)
    {
      LoadForm(new XmlFormWriter(xml_form));

      if (oItemProperties != null)
      {
        oItemProperties.RelativeSplitterPosition = 0.4;
        oItemProperties.setCommentLines(6);
      }

      oSplitContainer.Panel2.Invalidate();
    }

    /// <summary>
    /// Two scopes wrap the load: this control's quiet counter, so the preview's size and selection
    /// events fired during loading are ignored, and an XmlQuiet.Quiet over the owner document, used
    /// around every bulk XML write in this class. The order matters. The clone is taken before
    /// anything else can alter the element, the XmlForm setter subscribes to change events before
    /// the preview loads, and RefreshAll runs last so the default paramlist and both grids match
    /// the new form.
    /// </summary>
    public void LoadForm(XmlFormWriter form)
    {
      using (new Operation(BeginQuiet, EndQuiet))
      using (new XmlQuiet.Quiet(form.XmlPeer.OwnerDocument))
      {
        // The baseline for Reset. Because it is retaken on each load, calling Reset, which
        // reloads, makes the restored state the new baseline.
        oClone = form.XmlPeer.Clone() as XmlElement;
        XmlForm = form;

        oUserForm.LoadForm(form);
        // The property grid starts with the form itself selected, so its form-level properties are
        // shown first.
        oItemProperties.SelectedObject = form;

        RefreshAll();
      }
    }

    /// <summary>
    /// FormatXml writes the writer's current state into its peer element, so the XML is up to date
    /// before the dirty flag is cleared. The flag is cleared even with no form loaded. Setting it
    /// to false never raises FormModified; it only re-arms the next false-to-true change.
    /// </summary>
    public void SaveForm()
    {
      if (XmlForm != null)
      {
        using (new XmlQuiet.Quiet(XmlForm.XmlPeer.OwnerDocument))
        {
          XmlForm.FormatXml(XmlForm.XmlPeer);
        }
      }

      IsModified = false;
    }

    /// <summary>
    /// A null object is ignored. A single object is sent as a one-item list, and its ObjectType
    /// becomes the classid suffix in the overload below.
    /// </summary>
    public void Copy(XmlPeerWriter obj)
    {
      if (obj != null)
      {
        Copy(new List<XmlPeerWriter> { obj }, obj.ObjectType);
      }
    }

    /// <summary>
    /// Copies the object to the clipboard, then deletes it without a confirmation prompt. Both
    /// steps share one Modifier, so the refresh runs once at the end. Delete handles only
    /// parameters and categories, so cutting the form just copies it.
    /// </summary>
    public void Cut(XmlPeerWriter obj)
    {
      using (new Modifier(this))
      {
        Copy(obj);
        Delete(obj, false);
      }
    }

    /// <summary>
    /// Dispatches on the runtime type and ignores any other object. The surrounding Modifier still
    /// refreshes and marks the form modified when it ends, even when nothing was deleted.
    /// </summary>
    public void Delete(XmlPeerWriter obj, bool prompt = true)
    {
      using (new Modifier(this))
      {
        if (obj is XmlParameterWriter)
        {
          DeleteParameter((XmlParameterWriter)obj, prompt);
        }
        else if (obj is XmlCategoryWriter)
        {
          DeleteCategory((XmlCategoryWriter)obj, prompt);
        }
      }
    }
    /// <summary>
    /// Builds a clipboard envelope with Clipboard as the root element, holding an id, a classid of
    /// "FormDesigner" plus the type, and an objects child with a deep copy of each object's XML.
    /// For example, a type of "Category" gives the classid "FormDesignerCategory", which equals
    /// CLIPBOARD_CATEGORY and so passes CanPaste and the PasteInto dispatch. An empty sequence
    /// still writes an envelope with an empty objects element.
    /// </summary>
    public void Copy(IEnumerable<XmlPeerWriter> objs, string type)
    {
      XmlDocument xdoc = new XmlDocument();
      XmlElement xclip = xdoc.CreateElement("Clipboard");

      // A random non-negative integer; nothing in this class reads the id back.
      xclip.SetAttribute("id", Convert.ToString(new Random().Next()));
      xclip.SetAttribute("classid", string.Format("FormDesigner{0}", type));

      xdoc.AppendChild(xclip);

      XmlElement xobjs = xdoc.CreateElement("objects");
      foreach (XmlPeerWriter obj in objs)
      {
        // ImportNode with deep set to true copies each peer into the clipboard document, leaving
        // the live form XML untouched.
        xobjs.AppendChild(xdoc.ImportNode(obj.XmlPeer, true));
      }

      xclip.AppendChild(xobjs);

      ClipboardV5.SetClipboardData(xclip);
    }

    /// <summary>
    /// Routes the paste by the type of the target object. Each PasteInto overload reads the
    /// clipboard itself, so this method does not check what the clipboard holds. A null target or
    /// any other type pastes nothing.
    /// </summary>
    public void Paste(XmlPeerWriter root)
    {
      using (new Modifier(this))
      {
        if (root is XmlFormWriter)
        {
          PasteInto((XmlFormWriter)root);
        }
        else if (root is XmlCategoryWriter)
        {
          PasteInto((XmlCategoryWriter)root);
        }
        else if (root is XmlParameterWriter)
        {
          PasteInto((XmlParameterWriter)root);
        }
      }
    }

    /// <summary>
    /// Null is ignored. If the object is already selected, the grid is refreshed to re-read its
    /// values rather than given the same object again. Both paths run quietly, so preview handlers
    /// triggered by the change return early; the grid's SelectedObjectsChanged handler does not
    /// check IsQuiet and still updates the caption.
    /// </summary>
    public void SelectObject(Object obj)
    {
      if (obj != null)
      {
        using (new Operation(BeginQuiet, EndQuiet))
        {
          if (oItemProperties.SelectedObject == obj)
          {
            oItemProperties.Refresh();
          }
          else
          {
            oItemProperties.SelectedObject = obj;
          }
        }
      }
    }

    /// <summary>
    /// Table parameters are refused outright when IsModule is set, matching the disabled Table menu
    /// items. The new parameter goes into the preview's current category, after its current
    /// parameter. With no current category the null-conditional call yields null and nothing is
    /// added or selected.
    /// </summary>
    public void AddParameter(Type type, string name = "untitled")
    {
      if ((type == typeof(XmlParamTable)) && IsModule)
      {
        return;
      }

      using (new Modifier(this))
      {
        XmlParameterWriter parameter = oUserForm.Category?.AddParameter(type, name, oUserForm.Parameter);
        if (parameter != null)
        {
          SelectObject(parameter);
        }
      }
    }

    /// <summary>
    /// The new category is inserted after the preview's current category, then becomes both the
    /// grid selection and the preview's current category. XmlForm must be loaded, because it is
    /// dereferenced without a check.
    /// </summary>
    public void AddCategory(string name = "Untitled")
    {
      using (new Modifier(this))
      {
        XmlCategoryWriter category = XmlForm.AddCategory(name, oUserForm.Category);
        if (category != null)
        {
          SelectObject(category);
          oUserForm.Category = category;
        }
      }
    }

    /// <summary>
    /// Writes the writer's state into its XML, then builds a fresh default parameter list in a new
    /// document rather than reusing XmlDefaultParamlist. It then opens the test editor modally,
    /// centred on its parent, and disposes it when closed. Nothing happens without a loaded form.
    /// </summary>
    public void LaunchTest()
    {
      if (XmlForm == null)
      {
        return;
      }

      using (new XmlQuiet.Quiet(XmlForm.XmlPeer.OwnerDocument))
      {
        XmlForm.FormatXml(XmlForm.XmlPeer);

        XmlElement xml_paramlist = new XmlDocument().CreateElement("paramlist");

        XmlForm.FormatDefaultParamlist(xml_paramlist);

        using (PropertyEditorForm peditor = new PropertyEditorForm(XmlForm.XmlPeer, xml_paramlist))
        {
          peditor.StartPosition = FormStartPosition.CenterParent;
          peditor.ShowDialog();
        }
      }
    }

    /// <summary>
    /// Dispatches a signed move to MoveParam or MoveCategory. Negative amounts move toward the
    /// start and positive amounts toward the end; other object types are ignored.
    /// </summary>
    public void MoveObject(XmlPeerWriter obj, int amount)
    {
      using (new Modifier(this))
      {
        if (obj is XmlParameterWriter)
        {
          MoveParam((XmlParameterWriter)obj, amount);
        }
        else if (obj is XmlCategoryWriter)
        {
          MoveCategory((XmlCategoryWriter)obj, amount);
        }
      }
    }

    /// <summary>
    /// The writer decides how the category's level changes. oTreeMenu_Opening shows the rule used
    /// to enable the matching menu item.
    /// </summary>
    public void Indent(XmlCategoryWriter cat)
    {
      using (new Modifier(this))
      {
        XmlForm.IndentCategory(cat);
      }
    }

    public void Outdent(XmlCategoryWriter cat)
    {
      using (new Modifier(this))
      {
        XmlForm.OutdentCategory(cat);
      }
    }

    /// <summary>
    /// Restores the live element in place, so any parent or document holding that XmlElement object
    /// sees the restored content. All current attributes are removed first, so attributes added
    /// since the load are dropped. The clone's inner XML and attributes are then copied back, and
    /// the form is reloaded. IsModified is left as it was. Without a form, a peer element or a
    /// clone, nothing happens.
    /// </summary>
    public void Reset()
    {
      if ((XmlForm == null) || (XmlForm.XmlPeer == null) || (oClone == null))
      {
        return;
      }

      XmlElement peer = XmlForm.XmlPeer;

      using (new XmlQuiet.Quiet(peer.OwnerDocument))
      {
        peer.RemoveAllAttributes();
        // Replacing InnerXml rebuilds every child node from the clone's markup, so the writer
        // objects made for the old children no longer match the XML. That is why LoadForm follows.
        peer.InnerXml = oClone.InnerXml;

        foreach (XmlAttribute attr in oClone.Attributes)
        {
          peer.SetAttribute(attr.Name, attr.Value);
        }
      }

      LoadForm(peer);
    }

    /// <summary>
    /// Raised by the handlers' catch blocks for exceptions that IsCritical does not flag. With no
    /// subscriber, such exceptions are dropped after being caught.
    /// </summary>
    public event EventHandler<ExceptionEventArgs> onError;

    /// <summary>
    /// Raised once each time IsModified changes from false to true.
    /// </summary>
    public event EventHandler<EventArgs>    FormModified;

    /// <summary>
    /// Carries a help topic key: "ParameterEditor", "CtlPanel" or a parameter's HelpIndex.
    /// </summary>
    public event EventHandler<HelpEventArgs> Help;

    /// <summary>
    /// Sizes the edit panel once the control is loaded and its child layout exists.
    /// </summary>
    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);
      InvalidEditPanelSize();
    }

    /// <summary>
    /// Walks the preview grid's items and selects the first one whose XmlBaseProperty descriptor
    /// belongs to the given parameter. Items with other descriptor types are skipped. A null item
    /// collection is treated as empty, so nothing is selected.
    /// </summary>
    protected void  SelectGridItem(XmlParameterWriter param)
    {
      if ((param != null) && (oUserForm.oProperties != null))
      {
        GridItemCollection items = oUserForm.oProperties.getGridItems();
        {
          int i,count;
          for(
            count = items != null ? items.Count : 0,
            i = 0;
            i < count;
            ++i)
          {
            // Grid rows backed by anything other than XmlBaseProperty, such as category headers,
            // give null here and are passed over.
            XmlBaseProperty prop = items[i]?.PropertyDescriptor as XmlBaseProperty;
            if (prop != null)
            {
              if (prop.oXmlParameterWiter == param)
              {
                items[i].Select();
                break;
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Copies form-level settings from the writer to the preview: title, scaled size, splitter
    /// position, category width and comment lines. Each is assigned only when it differs, so
    /// setters, and events such as ClientSizeChanged, do not fire for values that did not change.
    /// The quiet scope makes oUserForm_ClientSizeChanged ignore the resize this causes. It then
    /// recomputes the edit panel size for the new form size.
    /// </summary>
    protected void  ResetForm()
    {
      using (new Operation(BeginQuiet, EndQuiet))
      {
      	if (oUserForm.Text != XmlForm.Name)
      	{
      		oUserForm.Text = XmlForm.Name;
      	}

        if (oUserForm.ScaledWidth != XmlForm.Width)
        {
          oUserForm.ScaledWidth = XmlForm.Width;
        }

        if (oUserForm.ScaledHeight != XmlForm.Height)
        {
          oUserForm.ScaledHeight = XmlForm.Height;
        }

        if (oUserForm.FormSplitterPos != XmlForm.SplitterPos)
        {
          oUserForm.FormSplitterPos = XmlForm.SplitterPos;
        }

        if (oUserForm.CategoryWidth != XmlForm.CategoryWidth)
        {
          oUserForm.CategoryWidth = XmlForm.CategoryWidth;
        }

        if (oUserForm.CommentLines != XmlForm.CommentLines)
        {
          oUserForm.CommentLines = XmlForm.CommentLines;
        }

        InvalidEditPanelSize();
      }
    }

    /// <summary>
    /// Pastes only when the target is the loaded form. The clipboard classid chooses what is
    /// pasted. A form replaces the whole form. Categories are inserted one after another starting
    /// after the preview's current category; each pasted category becomes the anchor for the next,
    /// keeping clipboard order. For example, clipboard A, B pasted with current C gives C, A, B.
    /// Parameters go into the current category after its current parameter, and nothing is pasted
    /// when there is no current category.
    /// </summary>
    protected void  PasteInto(XmlFormWriter form)
    {
      if ((form != XmlForm) || (XmlForm == null))
      {
        return;
      }

      // An empty or foreign clipboard gives null and the paste ends here.
      XmlElement cliptemp = ClipboardV5.GetClipboardData();

      if (cliptemp == null)
      {
        return;
      }

      // The objects element built by Copy; its children are the copied XML elements.
      XmlElement xmlobjs = cliptemp.SelectSingleNode("objects") as XmlElement;
      if (xmlobjs == null)
      {
        return;
      }

      String type = cliptemp.GetAttribute("classid");
      if (type == CLIPBOARD_FORM)
      {
        // Uses the first Form element under objects. If there is none, PasteForm receives null and
        // does nothing.
        PasteForm(xmlobjs.SelectSingleNode("Form") as XmlElement);
      }
      else if (type == CLIPBOARD_CATEGORY)
      {
        XmlCategoryWriter pasted_category = oUserForm.Category;
        foreach (XmlNode node in xmlobjs.SelectNodes(XmlCategoryWriter.TagName))
        {
          pasted_category = PasteInto(XmlForm, node as XmlElement, pasted_category);
        }
      }
      else if (type == CLIPBOARD_PARAMETER)
      {
        XmlCategoryWriter active_category   = oUserForm.Category;
        XmlParameterWriter pasted_parameter = oUserForm.Parameter;

        if (active_category != null)
        {
          foreach (XmlNode node in xmlobjs.SelectNodes(XmlParameterWriter.TagName))
          {
            pasted_parameter = PasteInto(active_category, node as XmlElement, pasted_parameter);
          }
        }
      }
    }

    /// <summary>
    /// Uses the same classid dispatch as the form overload, but anchors on the given category.
    /// Categories are inserted after it in clipboard order. Parameters are placed after the
    /// preview's current parameter only when the target is the preview's current category;
    /// otherwise they go in without an anchor. A null target falls back to the preview's current
    /// category, but because the anchor test runs first, a null target pastes without an anchor
    /// parameter.
    /// </summary>
    protected void  PasteInto(XmlCategoryWriter category)
    {
      XmlElement cliptemp = ClipboardV5.GetClipboardData();

      if (cliptemp == null)
      {
        return;
      }

      XmlElement xmlobjs = cliptemp.SelectSingleNode("objects") as XmlElement;
      if (xmlobjs == null)
      {
        return;
      }

      String type = cliptemp.GetAttribute("classid");
      if (type == CLIPBOARD_FORM)
      {
        PasteForm(xmlobjs.SelectSingleNode("Form") as XmlElement);
      }
      else if (type == CLIPBOARD_CATEGORY)
      {
        XmlCategoryWriter pasted_category = category;
        foreach (XmlNode node in xmlobjs.SelectNodes(XmlCategoryWriter.TagName))
        {
          pasted_category = PasteInto(XmlForm, node as XmlElement, pasted_category);
        }
      }
      else if (type == CLIPBOARD_PARAMETER)
      {
        XmlParameterWriter pasted_parameter = null;
        if (category == oUserForm.Category)
        {
          pasted_parameter = oUserForm.Parameter;
        }

        if (category == null)
        {
          category = oUserForm.Category;
        }

        if (category != null)
        {
          foreach (XmlNode node in xmlobjs.SelectNodes(XmlParameterWriter.TagName))
          {
            pasted_parameter = PasteInto(category, node as XmlElement, pasted_parameter);
          }
        }
      }
    }

    /// <summary>
    /// Anchors on a parameter. Pasted categories go after that parameter's category, or after the
    /// preview's current category when the parameter or its category is null. Pasted parameters go
    /// into the parameter's own category, chained after it so they keep clipboard order. A null
    /// parameter falls back to the preview's current category with no anchor.
    /// </summary>
    protected void  PasteInto(XmlParameterWriter parameter)
    {
      XmlElement cliptemp = ClipboardV5.GetClipboardData();

      if (cliptemp == null)
      {
        return;
      }

      XmlElement xmlobjs = cliptemp.SelectSingleNode("objects") as XmlElement;
      if (xmlobjs == null)
      {
        return;
      }

      String type = cliptemp.GetAttribute("classid");
      if (type == CLIPBOARD_FORM)
      {
        PasteForm(xmlobjs.SelectSingleNode("Form") as XmlElement);
      }
      else if (type == CLIPBOARD_CATEGORY)
      {
        XmlCategoryWriter pasted_category = parameter?.Category;

        if (pasted_category == null)
        {
          pasted_category = oUserForm.Category;
        }

        foreach (XmlNode node in xmlobjs.SelectNodes(XmlCategoryWriter.TagName))
        {
          pasted_category = PasteInto(XmlForm, node as XmlElement, pasted_category);
        }
      }
      else if (type == CLIPBOARD_PARAMETER)
      {
        XmlParameterWriter pasted_parameter = parameter;
        XmlCategoryWriter  active_category  = parameter?.Category;

        if (active_category == null)
        {
          active_category = oUserForm.Category;
        }

        if (active_category != null)
        {
          foreach (XmlNode node in xmlobjs.SelectNodes(XmlParameterWriter.TagName))
          {
            pasted_parameter = PasteInto(active_category, node as XmlElement, pasted_parameter);
          }
        }
      }
    }

    /// <summary>
    /// Inserts one parameter from XML after the given one, or without an anchor when after is null.
    /// A non-blank Group on the anchor is copied to the new parameter, so pasting inside a group
    /// keeps it in that group. For example, an anchor whose Group is "Gains" gives the pasted
    /// parameter Group "Gains", while a blank anchor group leaves the imported value as it was. The
    /// returned parameter becomes the anchor for the next paste; null input returns null.
    /// </summary>
    protected XmlParameterWriter  PasteInto(XmlCategoryWriter category, XmlElement xml_parameter, XmlParameterWriter after)
    {
      if ((category == null) || (xml_parameter == null))
      {
        return null;
      }

      // Read before AddParameter, so the anchor's group is captured before the insertion can
      // renumber or change anything.
      string   format = (after != null) ? after.Group : String.Empty;

      XmlParameterWriter parameter = category.AddParameter(xml_parameter, after);

      if (String.IsNullOrWhiteSpace(format) == false)
      {
        parameter.Group = format;
      }

      SelectObject(parameter);

      return parameter;
    }

    /// <summary>
    /// Inserts one category from XML after the given one. The preview's category list is rebuilt
    /// before the new category is made current, so the new category exists in the list when it is
    /// selected. The returned category is the anchor for the next paste.
    /// </summary>
    protected XmlCategoryWriter PasteInto(XmlFormWriter form, XmlElement xml_category, XmlCategoryWriter after)
    {
      if ((form == null) || (xml_category == null))
      {
        return null;
      }

      XmlCategoryWriter category = form.AddCategory(xml_category, after);

      oUserForm.PopulateCategories();
      oUserForm.Category = category;

      SelectObject(category);

      return category;
    }
    /// <summary>
    /// Replaces the whole form with the clipboard copy. The imported element takes the old
    /// element's place under its parent; if the old element has no parent, the copy is not attached
    /// to the document but still becomes the edited form. The XmlForm setter moves event
    /// subscriptions to the new writer. oClone is not updated, so a later Reset writes the last
    /// loaded state into this pasted element.
    /// </summary>
    protected void PasteForm(XmlElement xml_form)
    {
      if ((xml_form == null) || (XmlForm == null) || (XmlForm.XmlPeer == null))
      {
        return;
      }

      using (new XmlQuiet.Quiet(XmlForm.XmlPeer.OwnerDocument))
      {
        XmlElement xml_peer = XmlForm.XmlPeer;

        // ImportNode makes a deep copy owned by the form's document; the clipboard document itself
        // cannot be inserted here.
        XmlElement new_form = xml_peer.OwnerDocument.ImportNode(xml_form, true) as XmlElement;
        XmlElement     paste_parent = xml_peer.ParentNode as XmlElement;

        if (paste_parent != null)
        {
          paste_parent.ReplaceChild(new_form, xml_peer);
        }

        XmlFormWriter pasted_form = new XmlFormWriter(new_form);
        pasted_form.XmlPeer = new_form;

        XmlForm = pasted_form;
      }
    }

    /// <summary>
    /// Finds the parameter that follows the doomed one while it is still present, then removes it,
    /// then offers to clear conditions that name it. Afterwards the grid and preview move to the
    /// following parameter, or to the category when none follows. A null parameter or one with no
    /// category is ignored.
    /// </summary>
    protected void DeleteParameter(XmlParameterWriter param, bool prompt = true)
    {
      if ((param == null) || (param.Category == null))
      {
        return;
      }

      XmlCategoryWriter cat = param.Category;
      XmlParameterWriter next = oUserForm.GetNextParameter(param);

      cat.RemoveParameter(param);

      // The name is read from the removed writer, which still holds it, and is matched as a whole
      // word against every remaining condition.
      RemoveDependantExpressions(param.Name);

      if (next != null)
      {
        oUserForm.Parameter = next;
        SelectObject(next);
      }
      else
      {
        SelectObject(cat);
      }
  }
    /// <summary>
    /// Refuses null or non-removable categories, and refuses to delete the last remaining category.
    /// A confirmation is shown only when the category has parameters and prompt is true. The clamp
    /// picks the category that takes the deleted one's place, using the count before removal: with
    /// 4 categories, deleting index 1 selects the new index 1, the old index 2; deleting index 3
    /// clamps to 2, the new last one; an index of -1 clamps to 0.
    /// </summary>
    protected void DeleteCategory(XmlCategoryWriter cat, bool prompt = true)
    {
      if ((cat == null) || (cat.Removable == false))
      {
        return;
      }
      else if (XmlForm.CategoryCount <= 1)
      {
        return;
      }
      else if (cat.ParameterCount > 0)
      {
        if (prompt)
        {
          if (MessageBox.Show(String.Format("Are you sure you want to delete the category {0}?", cat.Name), "Remove Category", MessageBoxButtons.YesNo) == DialogResult.No)
          {
            return;
          }
        }
      }

      int cat_index = Bound(0, XmlForm.IndexOf(cat), XmlForm.CategoryCount - 2);

      XmlForm.RemoveCategory(cat);

      // The preview grid is cleared before its categories are rebuilt, so it does not keep showing
      // the removed category's parameters.
      oUserForm.oProperties.SelectedObject = null;
      oUserForm.PopulateCategories();
      oUserForm.Category = XmlForm.Categories[cat_index];

      if (oUserForm.Category == null)
      {
        SelectObject(XmlForm);
      }
    }

    /// <summary>
    /// Rebuilds every view from the writer. The preview's current parameter and category are saved
    /// first, because repopulating the category list can change them, and restored afterwards with
    /// the category before the parameter. The shared default parameter list is emptied and
    /// refilled, then both grids re-read their objects. Layout is suspended and preview events are
    /// quiet throughout.
    /// </summary>
    protected void  RefreshAll()
    {
      using (new Operation(SuspendLayout, ResumeLayout))
      using (new Operation(BeginQuiet, EndQuiet))
      {
        XmlParameterWriter  param = oUserForm.Parameter;
        XmlCategoryWriter category = oUserForm.Category;

        XmlDefaultParamlist.RemoveAll();
        XmlForm.FormatDefaultParamlist(XmlDefaultParamlist);

        oUserForm.PopulateCategories();
        oUserForm.Category = category;
        oUserForm.RefreshPropertyGrid();
        oItemProperties.Refresh();
        oUserForm.Parameter = param;

        InvalidEditPanelSize();
      }
    }

    /// <summary>
    /// Shows the current category's own splitter position in the preview, quietly, so the resulting
    /// splitter change is not written back as a user edit.
    /// </summary>
    protected void UpdateSplitterPosition()
    {
      XmlCategoryWriter category = oUserForm.Category;
      if (category != null)
      {
        using (new Operation(BeginQuiet, EndQuiet))
        {
          oUserForm.FormSplitterPos = category.SplitterPos;
        }
      }
    }

    /// <summary>
    /// Moves a parameter within its category by clamping its new Order into 0 to count-1. For
    /// example, with 4 parameters Order 2 and amount -5 gives 0, and amount +10 gives 3. A null
    /// parameter, one without a category, or a zero amount does nothing. The preview's current
    /// parameter is saved and restored around the change.
    /// </summary>
    protected void  MoveParam(XmlParameterWriter obj, int amount)
    {
      if ((obj == null) || (obj.Category == null) || (amount == 0))
      {
        return;
      }

      XmlParameterWriter cur = oUserForm.Parameter;
      obj.Order = Bound(0, obj.Order + amount, obj.Category.ParameterCount - 1);
      oUserForm.Parameter = cur;

      SelectObject(obj);
    }

    /// <summary>
    /// Leaves the actual reordering to the writer and then selects the moved category. The Top and
    /// Bottom menu items pass plus or minus CategoryCount, which is at least enough to reach either
    /// end.
    /// </summary>
    protected void  MoveCategory(XmlCategoryWriter obj, int amount)
    {
      if ((obj == null) || (amount == 0))
      {
        return;
      }

      XmlForm.Move(obj, amount);

      SelectObject(obj);
    }

    /// <summary>
    /// Counts categories and parameters whose Condition contains the symbol as a whole word, using
    /// \b on both sides. For example, "gain" matches "gain &gt; 1" and "x &amp;&amp; gain" but not
    /// "gain2" or "again". The count is of objects, not matches, so one condition naming it twice
    /// counts once. If any match and the user answers Yes, those conditions are set to empty; the
    /// first pass only counts so the prompt can report the number.
    /// </summary>
    protected void RemoveDependantExpressions(string oldvalue)
    {
      int occurc = 0;
      Regex rgx = new Regex(String.Format(@"\b{0}\b", oldvalue));

      if (XmlForm != null)
      {
        XmlForm.ForEachCategory(c =>
          {
            if (rgx.Match(c.Condition).Success)
            {
              ++occurc;
            }
          });

        XmlForm.ForEachParameter(p =>
          {
            if (rgx.Match(p.Condition).Success)
            {
              ++occurc;
            }
          });
      }

      if (occurc > 0)
      {
        if (MessageBox.Show(string.Format("The symbol [{0}] is used in {1} expressions which are no longer valid.\nWould you like these layers removed?", oldvalue, occurc), "PSCAD", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
        {
          if (XmlForm != null)
          {
            XmlForm.ForEachCategory(c =>
              {
                if (rgx.Match(c.Condition).Success)
                {
                  c.Condition = string.Empty;
                }
              });

            XmlForm.ForEachParameter(p =>
              {
                if (rgx.Match(p.Condition).Success)
                {
                  p.Condition = string.Empty;
                }
              });
          }
        }
      }
    }

    /// <summary>
    /// Keeps the scroll area large enough to show the whole preview. The preview's location is
    /// clamped to be non-negative. The edit panel's minimum size is the preview's size plus its
    /// offset plus a 64-pixel margin: a 300x400 preview at (75,102) gives 439x566. The panel is
    /// sized to fill the right pane but cannot fall below that minimum, and the pane's
    /// AutoScrollMinSize makes it scroll whenever it is smaller.
    /// </summary>
    protected void InvalidEditPanelSize()
    {
      using (new Operation(SuspendLayout, ResumeLayout))
      using (new Operation(oUserForm.SuspendLayout, oUserForm.ResumeLayout))
      {
        Point  location = oUserForm.Location;
        location.X = Math.Max(0, location.X);
        location.Y = Math.Max(0, location.Y);

        if (oUserForm.Location != location)
        {
          oUserForm.Location = location;
        }

        Size size = oUserForm.Size;
        size.Width  += location.X;
        size.Height += location.Y;
        size.Width  += 64;
        size.Height += 64;

        pnlEditPanel.MinimumSize = size;
        pnlEditPanel.Size  = oSplitContainer.Panel2.Size;

        oSplitContainer.Panel2.AutoScrollMinSize = size;

        // while modifying the size of the dialog, if you change your mind and undo the size, the 
        // usercontrol shrinks below the size of the editing area which keeps the sizes hooked together
        // this is mainly done to force the size to update and hook back up on a modify topology change.
        oSplitContainer.PerformLayout();
      }
    }

    #region Events
    #region Form Menu
    /// <summary>
    /// Paste depends on what the clipboard holds. Cut and delete are always disabled for the form,
    /// since there is nothing to remove the form from.
    /// </summary>
    private void oFormMenu_Opening(object sender, CancelEventArgs e)
    {
      try {
      	
      	btnMenuFormPaste.Enabled = CanPaste;
          btnMenuFormCut.Enabled = false;
          btnMenuFormDelete.Enabled = false;
      } catch (Exception exp) {
        // Used in every handler in this class except the grid caption handler: exceptions that
        // IsCritical flags are rethrown, and all others go to onError so that one failed command
        // does not break the message loop.
        if (exp.IsCritical()) { throw; }
        if (onError != null) {
          onError(this, new ExceptionEventArgs(exp));
        }
      }
    }

    private void btnMenuFormCopy_Click(object sender, EventArgs e)
    {
      try {
        // Copies the whole form; its ObjectType supplies the classid suffix.
        Copy(XmlForm);
      } catch (Exception exp) {
        if (exp.IsCritical()) { throw; }
        if (onError != null) {
          onError(this, new ExceptionEventArgs(exp));
        }
      }
    }

    private void btnMenuFormPaste_Click(object sender, EventArgs e)
    {
      try {
        // Pastes whatever the clipboard holds into the loaded form, following the dispatch in
        // PasteInto(XmlFormWriter).
        PasteInto(XmlForm);
      } catch (Exception exp) {
        if (exp.IsCritical()) { throw; }
        if (onError != null) {
          onError(this, new ExceptionEventArgs(exp));
        }
      }
    }

    private void btnMenuFormSelect_Click(object sender, EventArgs e)
    {
      try {
        SelectObject(XmlForm);
      } catch (Exception exp) {
        if (exp.IsCritical()) { throw; }
        if (onError != null) {
          onError(this, new ExceptionEventArgs(exp));
        }
      }
    }

    private void btnMenuFormReset_Click(object sender, EventArgs e)
    {
      try {
        // Reset is irreversible, so it runs only after the user confirms.
        if(MessageBox.Show("This will undo all of your changes. Are you sure you want to reset the form?", "Reset Form", MessageBoxButtons.YesNo) == DialogResult.Yes) {
          Reset();
        }
      } catch (Exception exp) {
        if (exp.IsCritical()) { throw; }
        if (onError != null) {
          onError(this, new ExceptionEventArgs(exp));
        }
      }
    }

    private void btnMenuFormTest_Click(object sender, EventArgs e)
    {
      try {
        LaunchTest();
      } catch (Exception exp) {
        if (exp.IsCritical()) { throw; }
        if (onError != null) {
          onError(this, new ExceptionEventArgs(exp));
        }
      }
    }

    private void btnMenuFormSymbolView_Click(object sender, EventArgs e)
    {
      try {
        // The flag is stored on the preview and takes effect there.
        ViewSymbols = !ViewSymbols;
      } catch (Exception exp) {
        if (exp.IsCritical()) { throw; }
        if (onError != null) {
          onError(this, new ExceptionEventArgs(exp));
        }
      }
    }

    private void btnMenuFormHelp_Click(object sender, EventArgs e)
    {
      try {
        if (Help != null)
        {
          Help(this, new HelpEventArgs("ParameterEditor"));
        }
      } catch (Exception exp) {
        if (exp.IsCritical()) { throw; }
        if (onError != null) {
          onError(this, new ExceptionEventArgs(exp));
        }
      }
    }
    #endregion
    #region Category Menu
    /// <summary>
    /// The menu is cancelled when the preview has no current category. Cut and delete need more
    /// than one category, matching DeleteCategory's refusal to remove the last one. Add is allowed
    /// below the writer's category limit. Up and top need a category above, and down and bottom one
    /// below. Indent needs this category's level to be no deeper than the previous category's:
    /// previous level 1 and this level 1 allows indenting to 2, while this level 2 does not. The
    /// first category uses -1 as the previous level, so it can never be indented. Outdent needs a
    /// level above 0.
    /// </summary>
    private void oTreeMenu_Opening(object sender, CancelEventArgs e)
    {
      try {
        if(oUserForm.Category == null) {
          e.Cancel = true;
        } else {
          int idx    = oUserForm.Category.Index;
          int cnt    = XmlForm.CategoryCount;
          int maxCat = XmlFormWriter.iMaxCategory;
          int level  = oUserForm.Category.Level;
          int prlvl  = (idx == 0)  ? -1 : XmlForm.Categories[idx-1].Level;
        
          btnMenuCatCut.Enabled    = (cnt > (1));
          btnMenuCatDelete.Enabled = (cnt > (1));
          btnMenuCatPaste.Enabled  = CanPaste;
          btnMenuCatAddCat.Enabled = (cnt < maxCat);
          btnMenuCatUp.Enabled     = (idx > 0);
          btnMenuCatTop.Enabled    = (idx > 0);
          btnMenuCatDown.Enabled   = (idx < (cnt - 1));
          btnMenuCatBottom.Enabled = (idx < (cnt - 1));
          btnMenuCatIndent.Enabled = ((level < (prlvl + 1)));
          btnMenuCatOutdent.Enabled= ((level > 0));

          // Table parameters are unavailable when IsModule is set, matching AddParameter's
          // refusal.
          btnMenuCatAddPropTable.Enabled = !IsModule;
        }
      } catch (Exception exp) {
        if (exp.IsCritical()) { throw; }
        if (onError != null) {
          onError(this, new ExceptionEventArgs(exp));
        }
      }
    }

    private void btnMenuCatCopy_Click(object sender, EventArgs e)
    {
      try {
        Copy(oUserForm.Category);
      } catch (Exception exp) {
        if (exp.IsCritical()) { throw; }
        if (onError != null) {
          onError(this, new ExceptionEventArgs(exp));
        }
      }
    }

    private void btnMenuCatCut_Click(object sender, EventArgs e)
    {
      try {
        // This outer Modifier nests the one inside Cut, so the refresh and modified flag happen
        // once, after both the copy and the delete.
        using (new Modifier(this)) {
          Cut(oUserForm.Category);
        }
      } catch (Exception exp) {
        if (exp.IsCritical()) { throw; }
        if (onError != null) {
          onError(this, new ExceptionEventArgs(exp));
        }
      }
    }

    private void btnMenuCatPaste_Click(object sender, EventArgs e)
    {
      try {
        using (new Modifier(this)) {
          // Pastes relative to the preview's current category, using the rules in
          // PasteInto(XmlCategoryWriter).
          PasteInto(oUserForm.Category);
        }
      } catch (Exception exp) {
        if (exp.IsCritical()) { throw; }
        if (onError != null) {
          onError(this, new ExceptionEventArgs(exp));
        }
      }
    }

    private void btnMenuCatDelete_Click(object sender, EventArgs e)
    {
      try {
        using (new Modifier(this)) {
          // Called with prompt left true, so a category that still has parameters asks for
          // confirmation.
          DeleteCategory(oUserForm.Category);
        }
      } catch (Exception exp) {
        if (exp.IsCritical()) { throw; }
        if (onError != null) {
          onError(this, new ExceptionEventArgs(exp));
        }
      }
    }

    private void btnMenuCatAddCat_Click(object sender, EventArgs e)
    {
      try {
        using (new Modifier(this)) {
          AddCategory();
        }
      } catch (Exception exp) {
        if (exp.IsCritical()) { throw; }
        if (onError != null) {
          onError(this, new ExceptionEventArgs(exp));
        }
      }
    }

    private void btnMenuCatAddPropText_Click(object sender, EventArgs e)
    {
      try {
        using (new Modifier(this)) {
          AddParameter(typeof(XmlParamText));
        }
      } catch (Exception exp) {
        if (exp.IsCritical()) { throw; }
        if (onError != null) {
          onError(this, new ExceptionEventArgs(exp));
        }
      }
    }

    private void btnMenuCatAddPropLogical_Click(object sender, EventArgs e)
    {
      try {
        using (new Modifier(this)) {
          AddParameter(typeof(XmlParamLogical));
        }
      } catch (Exception exp) {
        if (exp.IsCritical()) { throw; }
        if (onError != null) {
          onError(this, new ExceptionEventArgs(exp));
        }
      }
    }

    private void btnMenuCatAddPropInteger_Click(object sender, EventArgs e)
    {
      try {
        using (new Modifier(this)) {
          AddParameter(typeof(XmlParamInteger));
        }
      } catch (Exception exp) {
        if (exp.IsCritical()) { throw; }
        if (onError != null) {
          onError(this, new ExceptionEventArgs(exp));
        }
      }
    }

    private void btnMenuCatAddPropReal_Click(object sender, EventArgs e)
    {
      try {
        using (new Modifier(this)) {
          AddParameter(typeof(XmlParamReal));
        }
      } catch (Exception exp) {
        if (exp.IsCritical()) { throw; }
        if (onError != null) {
          onError(this, new ExceptionEventArgs(exp));
        }
      }
    }

    private void btnMenuCatAddPropComplex_Click(object sender, EventArgs e)
    {
      try {
        using (new Modifier(this)) {
          AddParameter(typeof(XmlParamComplex));
        }
      } catch (Exception exp) {
        if (exp.IsCritical()) { throw; }
        if (onError != null) {
          onError(this, new ExceptionEventArgs(exp));
        }
      }
    }

    private void btnMenuCatAddPropChoice_Click(object sender, EventArgs e)
    {
      try {
        using (new Modifier(this)) {
          AddParameter(typeof(XmlParamChoice));
        }
      } catch (Exception exp) {
        if (exp.IsCritical()) { throw; }
        if (onError != null) {
          onError(this, new ExceptionEventArgs(exp));
        }
      }
    }

    private void btnMenuCatAddPropBool_Click(object sender, EventArgs e)
    {
      try {
        using (new Modifier(this)) {
          AddParameter(typeof(XmlParamBool));
        }
      } catch (Exception exp) {
        if (exp.IsCritical()) { throw; }
        if (onError != null) {
          onError(this, new ExceptionEventArgs(exp));
        }
      }
    }

    private void btnMenuCatAddPropTable_Click(object sender, EventArgs e)
    {
      try {
        using (new Modifier(this)) {
          AddParameter(typeof(XmlParamTable));
        }
      } catch (Exception exp) {
        if (exp.IsCritical()) { throw; }
        if (onError != null) {
          onError(this, new ExceptionEventArgs(exp));
        }
      }
    }

    private void btnMenuCatUp_Click(object sender, EventArgs e)
    {
      try {
        using (new Modifier(this)) {
          MoveCategory(oUserForm.Category, -1);
        }
      } catch (Exception exp) {
        if (exp.IsCritical()) { throw; }
        if (onError != null) {
          onError(this, new ExceptionEventArgs(exp));
        }
      }
    }

    private void btnMenuCatDown_Click(object sender, EventArgs e)
    {
      try {
        using (new Modifier(this)) {
          MoveCategory(oUserForm.Category, 1);
        }
      } catch (Exception exp) {
        if (exp.IsCritical()) { throw; }
        if (onError != null) {
          onError(this, new ExceptionEventArgs(exp));
        }
      }
    }

    private void btnMenuCatTop_Click(object sender, EventArgs e)
    {
      try {
        using (new Modifier(this)) {
          // Passing minus the category count is always enough to reach the first position.
          MoveCategory(oUserForm.Category, -XmlForm.CategoryCount);
        }
      } catch (Exception exp) {
        if (exp.IsCritical()) { throw; }
        if (onError != null) {
          onError(this, new ExceptionEventArgs(exp));
        }
      }
    }

    private void btnMenuCatBottom_Click(object sender, EventArgs e)
    {
      try {
        using (new Modifier(this)) {
          // Passing the category count is always enough to reach the last position.
          MoveCategory(oUserForm.Category, +XmlForm.CategoryCount);
        }
      } catch (Exception exp) {
        if (exp.IsCritical()) { throw; }
        if (onError != null) {
          onError(this, new ExceptionEventArgs(exp));
        }
      }
    }

    private void btnMenuCatIndent_Click(object sender, EventArgs e)
    {
      try {
        using (new Modifier(this)) {
          Indent(oUserForm.Category);
        }
      } catch (Exception exp) {
        if (exp.IsCritical()) { throw; }
        if (onError != null) {
          onError(this, new ExceptionEventArgs(exp));
        }
      }
    }

    private void btnMenuCatOutdent_Click(object sender, EventArgs e)
    {
      try {
        using (new Modifier(this)) {
          Outdent(oUserForm.Category);
        }
      } catch (Exception exp) {
        if (exp.IsCritical()) { throw; }
        if (onError != null) {
          onError(this, new ExceptionEventArgs(exp));
        }
      }
    }

    private void btnMenuCatSelectCat_Click(object sender, EventArgs e)
    {
      try {
        SelectObject(oUserForm.Category);
      } catch (Exception exp) {
        if (exp.IsCritical()) { throw; }
        if (onError != null) {
          onError(this, new ExceptionEventArgs(exp));
        }
      }
    }

    private void btnMenuCatSelectForm_Click(object sender, EventArgs e)
    {
      try {
        SelectObject(XmlForm);
      } catch (Exception exp) {
        if (exp.IsCritical()) { throw; }
        if (onError != null) {
          onError(this, new ExceptionEventArgs(exp));
        }
      }
    }

    private void btnMenuCatHelp_Click(object sender, EventArgs e)
    {
      try {
        if (Help != null)
        {
          Help(this, new HelpEventArgs("CtlPanel"));
        }
      } catch (Exception exp) {
        if (exp.IsCritical()) { throw; }
        if (onError != null) {
          onError(this, new ExceptionEventArgs(exp));
        }
      }
    }

    #endregion
    #region Property Menu
    /// <summary>
    /// Paste depends only on the clipboard. Without a current parameter, the copy, cut, delete,
    /// move and select items are all disabled. With one, up and down follow its Order within its
    /// category: with 5 parameters, Order 0 disables up and top, and Order 4 disables down and
    /// bottom.
    /// </summary>
    private void oPropertyMenu_Opening(object sender, CancelEventArgs e)
    {
      try {
      	btnMenuPropPaste.Enabled = CanPaste;
        if(oUserForm.Parameter == null) {
          btnMenuPropCopy.Enabled   = false;
          btnMenuPropCut.Enabled    = false;
          btnMenuPropDelete.Enabled = false;
          btnMenuPropUp.Enabled     = false;
          btnMenuPropDown.Enabled   = false;
          btnMenuPropTop.Enabled    = false;
          btMenuPropBottom.Enabled  = false;
          btnMenuPropSelectProp.Enabled = false;
        } else {
          btnMenuPropCopy.Enabled   = true;
          btnMenuPropCut.Enabled    = true;
          btnMenuPropDelete.Enabled = true;
  
          int idx = oUserForm.Parameter.Order;
          int cnt = oUserForm.Parameter.Category.ParameterCount;
          btnMenuPropUp.Enabled     = (idx > 0);
          btnMenuPropTop.Enabled    = (idx > 0);
          btnMenuPropDown.Enabled   = (idx < (cnt - 1));
          btMenuPropBottom.Enabled  = (idx < (cnt - 1));

          btnMenuPropTable.Enabled  = !IsModule;
        }
      } catch (Exception exp) {
        if (exp.IsCritical()) { throw; }
        if (onError != null) {
          onError(this, new ExceptionEventArgs(exp));
        }
      }
    }

    private void btnMenuPropCopy_Click(object sender, EventArgs e)
    {
      try {
        Copy(oUserForm.Parameter);
      } catch (Exception exp) {
        if (exp.IsCritical()) { throw; }
        if (onError != null) {
          onError(this, new ExceptionEventArgs(exp));
        }
      }
    }

    private void btnMenuPropCut_Click(object sender, EventArgs e)
    {
      try {
        using (new Modifier(this)) {
          Cut(oUserForm.Parameter);
        }
      } catch (Exception exp) {
        if (exp.IsCritical()) { throw; }
        if (onError != null) {
          onError(this, new ExceptionEventArgs(exp));
        }
      }
    }

    private void btnMenuPropPaste_Click(object sender, EventArgs e)
    {
      try {
        using (new Modifier(this)) {
          PasteInto(oUserForm.Parameter);
        }
      } catch (Exception exp) {
        if (exp.IsCritical()) { throw; }
        if (onError != null) {
          onError(this, new ExceptionEventArgs(exp));
        }
      }
    }

    private void btnMenuPropDelete_Click(object sender, EventArgs e)
    {
      try {
        using (new Modifier(this)) {
          DeleteParameter(oUserForm.Parameter);
        }
      } catch (Exception exp) {
        if (exp.IsCritical()) { throw; }
        if (onError != null) {
          onError(this, new ExceptionEventArgs(exp));
        }
      }
    }

    private void btnMenuPropText_Click(object sender, EventArgs e)
    {
      try {
        using (new Modifier(this)) {
          AddParameter(typeof(XmlParamText));
        }
      } catch (Exception exp) {
        if (exp.IsCritical()) { throw; }
        if (onError != null) {
          onError(this, new ExceptionEventArgs(exp));
        }
      }
    }

    private void btnMenuPropLogical_Click(object sender, EventArgs e)
    {
      try {
        using (new Modifier(this)) {
          AddParameter(typeof(XmlParamLogical));
        }
      } catch (Exception exp) {
        if (exp.IsCritical()) { throw; }
        if (onError != null) {
          onError(this, new ExceptionEventArgs(exp));
        }
      }
    }

    private void btnMenuPropInteger_Click(object sender, EventArgs e)
    {
      try {
        using (new Modifier(this)) {
          AddParameter(typeof(XmlParamInteger));
        }
      } catch (Exception exp) {
        if (exp.IsCritical()) { throw; }
        if (onError != null) {
          onError(this, new ExceptionEventArgs(exp));
        }
      }
    }

    private void btnMenuPropReal_Click(object sender, EventArgs e)
    {
      try {
        using (new Modifier(this)) {
          AddParameter(typeof(XmlParamReal));
        }
      } catch (Exception exp) {
        if (exp.IsCritical()) { throw; }
        if (onError != null) {
          onError(this, new ExceptionEventArgs(exp));
        }
      }
    }

    private void btnMenuPropComplex_Click(object sender, EventArgs e)
    {
      try {
        using (new Modifier(this)) {
          AddParameter(typeof(XmlParamComplex));
        }
      } catch (Exception exp) {
        if (exp.IsCritical()) { throw; }
        if (onError != null) {
          onError(this, new ExceptionEventArgs(exp));
        }
      }
    }

    private void btnMenuPropChoice_Click(object sender, EventArgs e)
    {
      try {
        using (new Modifier(this)) {
          AddParameter(typeof(XmlParamChoice));
        }
      } catch (Exception exp) {
        if (exp.IsCritical()) { throw; }
        if (onError != null) {
          onError(this, new ExceptionEventArgs(exp));
        }
      }
    }

    private void btnMenuPropBool_Click(object sender, EventArgs e)
    {
      try {
        using (new Modifier(this)) {
          AddParameter(typeof(XmlParamBool));
        }
      } catch (Exception exp) {
        if (exp.IsCritical()) { throw; }
        if (onError != null) {
          onError(this, new ExceptionEventArgs(exp));
        }
      }
    }

    private void btnMenuPropTable_Click(object sender, EventArgs e)
    {
      try {
        using (new Modifier(this)) {
          AddParameter(typeof(XmlParamTable));
        }
      } catch (Exception exp) {
        if (exp.IsCritical()) { throw; }
        if (onError != null) {
          onError(this, new ExceptionEventArgs(exp));
        }
      }
    }

    private void btnMenuPropUp_Click(object sender, EventArgs e)
    {
      try {
        using (new Modifier(this)) {
          MoveParam(oUserForm.Parameter, -1);
        }
      } catch (Exception exp) {
        if (exp.IsCritical()) { throw; }
        if (onError != null) {
          onError(this, new ExceptionEventArgs(exp));
        }
      }
    }

    private void btnMenuPropDown_Click(object sender, EventArgs e)
    {
      try {
        using (new Modifier(this)) {
          MoveParam(oUserForm.Parameter, 1);
        }
      } catch (Exception exp) {
        if (exp.IsCritical()) { throw; }
        if (onError != null) {
          onError(this, new ExceptionEventArgs(exp));
        }
      }
    }

    private void btnMenuPropTop_Click(object sender, EventArgs e)
    {
      try {
        using (new Modifier(this)) {
          // Using the category's parameter count guarantees the clamp in MoveParam reaches
          // position 0. For example, Order 3 of 5 minus 5 clamps to 0. The large fallback is used
          // only when there is no parameter or category, and MoveParam then returns without doing
          // anything.
          int cnt = oUserForm.Parameter?.Category?.ParameterCount ?? (+1000000);
          MoveParam(oUserForm.Parameter, -cnt);
        }
      } catch (Exception exp) {
        if (exp.IsCritical()) { throw; }
        if (onError != null) {
          onError(this, new ExceptionEventArgs(exp));
        }
      }
    }

    private void btMenuPropBottom_Click(object sender, EventArgs e)
    {
      try {
        using (new Modifier(this)) {
          // Plus the parameter count always clamps to the last index. For example, Order 1 of 5
          // plus 5 clamps to 4.
          int cnt = oUserForm.Parameter?.Category?.ParameterCount ?? (+1000000);
          MoveParam(oUserForm.Parameter, cnt);
        }
      } catch (Exception exp) {
        if (exp.IsCritical()) { throw; }
        if (onError != null) {
          onError(this, new ExceptionEventArgs(exp));
        }
      }
    }

    private void btnMenuPropSelectProp_Click(object sender, EventArgs e)
    {
      try {
        SelectObject(oUserForm.Parameter);
      } catch (Exception exp) {
        if (exp.IsCritical()) { throw; }
        if (onError != null) {
          onError(this, new ExceptionEventArgs(exp));
        }
      }
    }

    private void btnMenuPropSelectCat_Click(object sender, EventArgs e)
    {
      try {
        // Selects the parameter's own category, which may differ from the preview's current one. A
        // null parameter gives null, which SelectObject ignores.
        SelectObject(oUserForm.Parameter?.Category);
      } catch (Exception exp) {
        if (exp.IsCritical()) { throw; }
        if (onError != null) {
          onError(this, new ExceptionEventArgs(exp));
        }
      }
    }

    private void btnMenuPropSelectForm_Click(object sender, EventArgs e)
    {
      try {
        SelectObject(XmlForm);
      } catch (Exception exp) {
        if (exp.IsCritical()) { throw; }
        if (onError != null) {
          onError(this, new ExceptionEventArgs(exp));
        }
      }
    }

    private void btnMenuPropSymbolView_Click(object sender, EventArgs e)
    {
      try {
        ViewSymbols = !ViewSymbols;
      } catch (Exception exp) {
        if (exp.IsCritical()) { throw; }
        if (onError != null) {
          onError(this, new ExceptionEventArgs(exp));
        }
      }
    }

    /// <summary>
    /// Asks for the selected parameter's own help topic, or the general "ParameterEditor" topic
    /// when no parameter is current.
    /// </summary>
    private void btnMenuPropHelp_Click(object sender, EventArgs e)
    {
      try {
        XmlParameterWriter  param = oUserForm.Parameter;

        if (param != null)
        {
          if (Help != null)
          {
            Help(this, new HelpEventArgs(param.HelpIndex));
          }
        }
        else
        {
          if (Help != null)
          {
            Help(this, new HelpEventArgs("ParameterEditor"));
          }
        }
      } catch (Exception exp) {
        if (exp.IsCritical()) { throw; }
        if (onError != null) {
          onError(this, new ExceptionEventArgs(exp));
        }
      }
    }
    #endregion
    #region Event Handlers
    /// <summary>
    /// Routes the writer's change notices by sender. From the form, a "Modified" notice rebuilds
    /// everything and selects the form, while any other form property only copies form-level
    /// settings to the preview. From the preview's current category, a name change rebuilds the
    /// category list and a splitter change moves the preview splitter. From any parameter, the
    /// views are rebuilt and its grid row reselected. Each routed case marks the form modified;
    /// notices from categories that are not current are ignored.
    /// </summary>
    protected void XmlForm_OnChanged(object sender, PropertyEventArgs e)
    {
      try {
        if (sender == XmlForm)
        {
          if (e.Name == "Modified")
          {
              RefreshAll();
              SelectObject(XmlForm);
          }
          else
          {
            ResetForm();
          }

          IsModified = true;
        }
        else if (sender == oUserForm.Category)
        {
          if (e.Name == "Name")
          {
            RefreshAll();
          }
          else if (e.Name == "SplitterPos")
          {
            // Reached when oUserForm_SplitterPositionChanged stores the dragged position on the
            // category, so the preview shows the stored value.
            UpdateSplitterPosition();
          }

          IsModified = true;
        }
        else if (sender is XmlParameterWriter)
        {
          RefreshAll();
          SelectGridItem((XmlParameterWriter)sender);
          IsModified = true;
        }
      } catch (Exception exp) {
        if (exp.IsCritical()) { throw; }
        if (onError != null) {
          onError(this, new ExceptionEventArgs(exp));
        }
      }
    }

    /// <summary>
    /// Inside a Modifier the outermost scope refreshes once on exit, so refreshing here would
    /// repeat that work. Additions made outside any Modifier refresh immediately.
    /// </summary>
    protected void  XmlForm_OnCategoryAdded(object sender, CategoryEventArgs e)
    {
      try {
        if (IsModifying)
        {
          return;
        }

        RefreshAll();
        IsModified = true;
      } catch (Exception exp) {
        if (exp.IsCritical()) { throw; }
        if (onError != null) {
          onError(this, new ExceptionEventArgs(exp));
        }
      }
    }

    /// <summary>
    /// Removals made outside any Modifier refresh and mark the form modified immediately; inside
    /// one they wait for the outermost scope.
    /// </summary>
    protected void  XmlForm_OnCategoryRemoved(object sender, CategoryEventArgs e)
    {
      try {
        if (IsModifying)
        {
          return;
        }

        RefreshAll();
        IsModified = true;
      } catch (Exception exp) {
        if (exp.IsCritical()) { throw; }
        if (onError != null) {
          onError(this, new ExceptionEventArgs(exp));
        }
      }
    }

    /// <summary>
    /// Uses the same rule as category additions: inside a Modifier, wait for the single refresh on
    /// exit.
    /// </summary>
    protected void  XmlForm_OnParameterAdded(object sender, ParameterEventArgs e)
    {
      try {
        if (IsModifying)
        {
          return;
        }

        RefreshAll();
        IsModified = true;
      } catch (Exception exp) {
        if (exp.IsCritical()) { throw; }
        if (onError != null) {
          onError(this, new ExceptionEventArgs(exp));
        }
      }
    }

    /// <summary>
    /// Parameter removals outside a Modifier refresh immediately; inside one they wait for the
    /// outermost scope.
    /// </summary>
    protected void  XmlForm_OnParameterRemoved(object sender, ParameterEventArgs e)
    {
      try {
        if (IsModifying)
        {
          return;
        }

        RefreshAll();
        IsModified = true;
      } catch (Exception exp) {
        if (exp.IsCritical()) { throw; }
        if (onError != null) {
          onError(this, new ExceptionEventArgs(exp));
        }
      }
    }

    #endregion
    #region User Form Events
    /// <summary>
    /// Fired when a value is edited in the preview's own grid. The descriptor's property name
    /// identifies the parameter. Only that parameter's entries are rewritten into the shared
    /// default parameter list, then both grids re-read their values and the edited row is
    /// reselected. The form is not marked modified here.
    /// </summary>
    private void oUserForm_PropertyChanged(object sender, PropertyValueChangedEventArgs e)
    {
      try {
        using (new Operation(BeginQuiet, EndQuiet))
        {
          XmlBaseProperty prop = e.ChangedItem.PropertyDescriptor as XmlBaseProperty;

          if(prop != null) {
            XmlParameterWriter param = XmlForm.FindParameter(prop.PropertyName);

            if(param != null) {
              param.FormatDefaultParamlist(XmlDefaultParamlist);
              oUserForm.RefreshPropertyGrid();
              oItemProperties.Refresh();
              SelectGridItem(param);
            }
          }
        }
      } catch (Exception exp) {
        if (exp.IsCritical()) { throw; }
        if (onError != null) {
          onError(this, new ExceptionEventArgs(exp));
        }
      }
    }

    /// <summary>
    /// A resize by the user selects the form, so the left grid shows the changed size, and then
    /// recomputes the scroll area. Resizes made quietly, for example by ResetForm, are ignored.
    /// </summary>
    private void oUserForm_ClientSizeChanged(object sender, EventArgs e)
    {
      try {
        if (IsQuiet)
        {
          return;
        }

        SelectObject(XmlForm);
        InvalidEditPanelSize();
      } catch (Exception exp) {
        if (exp.IsCritical()) { throw; }
        if (onError != null) {
          onError(this, new ExceptionEventArgs(exp));
        }
      }
    }

    /// <summary>
    /// Moving the preview changes the offset used in the edit panel's minimum size, so the scroll
    /// area is recomputed.
    /// </summary>
    private void oUserForm_LocationChanged(object sender, EventArgs e)
    {
      try {
        if (IsQuiet)
        {
          return;
        }

        InvalidEditPanelSize();
      } catch (Exception exp) {
        if (exp.IsCritical()) { throw; }
        if (onError != null) {
          onError(this, new ExceptionEventArgs(exp));
        }
      }
    }

    /// <summary>
    /// Shows the parameter chosen in the preview in the left grid, unless the selection came from
    /// quiet code.
    /// </summary>
    private void oUserForm_ParameterSelected(object sender, EventArgs e)
    {
      try {
        if (IsQuiet)
        {
          return;
        }

        if (oUserForm.Parameter != null)
        {
          SelectObject(oUserForm.Parameter);
        }
      } catch (Exception exp) {
        if (exp.IsCritical()) { throw; }
        if (onError != null) {
          onError(this, new ExceptionEventArgs(exp));
        }
      }
    }

    /// <summary>
    /// A newly chosen category brings its own splitter position and becomes the grid selection.
    /// </summary>
    private void oUserForm_SelectedCategoryChanged(object sender, EventArgs e)
    {
      try {
        if (IsQuiet)
        {
          return;
        }

        UpdateSplitterPosition();
        SelectObject(oUserForm.Category);
      } catch (Exception exp) {
        if (exp.IsCritical()) { throw; }
        if (onError != null) {
          onError(this, new ExceptionEventArgs(exp));
        }
      }
    }

    /// <summary>
    /// Stores a dragged splitter position. A category with a positive SplitterPos keeps its own
    /// value; otherwise the form-wide value changes. The Modifier marks the form modified when it
    /// ends, and the quiet scope stops the preview's follow-up events from changing the selection.
    /// </summary>
    private void oUserForm_SplitterPositionChanged(object sender, MouseEventArgs e)
    {
      try {
        using (new Operation(BeginQuiet, EndQuiet))
        using (new Modifier(this))
        {
          XmlCategoryWriter cat = oUserForm.Category;
          int            splitter = oUserForm.oProperties.PercentageSplitterPosition;

          if (cat.SplitterPos > 0)
          {
            cat.SplitterPos = splitter;
          }
          else
          {
            XmlForm.SplitterPos = splitter;
          }
        }
      } catch (Exception exp) {
        if (exp.IsCritical()) { throw; }
        if (onError != null) {
          onError(this, new ExceptionEventArgs(exp));
        }
      }
    }

    private void oUserForm_TitleBarClick(object sender, EventArgs e)
    {
      try {
        SelectObject(XmlForm);
      } catch (Exception exp) {
        if (exp.IsCritical()) { throw; }
        if (onError != null) {
          onError(this, new ExceptionEventArgs(exp));
        }
      }
    }

    #endregion

    private void oSplitContainer_Panel2_SizeChanged(object sender, EventArgs e)
    {
      try {
        InvalidEditPanelSize();
      } catch (Exception exp) {
        if (exp.IsCritical()) { throw; }
        if (onError != null) {
          onError(this, new ExceptionEventArgs(exp));
        }
      }
    }

    /// <summary>
    /// Shows what the grid is editing in the caption box above it. Parameters appear as "(display
    /// value) Parameter - name", categories as "Category - name", and a form as "Form - name", or
    /// just "Form" when the name is blank. Anything else clears the caption.
    /// </summary>
    private void oItemProperties_SelectedObjectsChanged(object sender, EventArgs e)
    {
      Object item = oItemProperties.SelectedObject;

      if(item is XmlParameterWriter) {
        oDisplayLabel.Text = String.Format("({1}) Parameter - {0}", ((XmlParameterWriter)item).Name, SerializeParameterAttribute.getDisplayValue(item));
      } else if (item is XmlCategoryWriter) {
        oDisplayLabel.Text = String.Format("Category - {0}", ((XmlCategoryWriter)item).Name);
      } else if (item is XmlFormWriter) {
      	string name = ((XmlFormWriter)item).Name;
      	
      	if (String.IsNullOrWhiteSpace(name))
      	    oDisplayLabel.Text = "Form";
      	else
        	oDisplayLabel.Text = String.Format("Form - {0}", name);
      } else {
        oDisplayLabel.Text = String.Empty;
      }
    }
  	#endregion
    #region Properties
    /// <summary>
    /// True inside any quiet scope, however deeply nested.
    /// </summary>
    protected bool IsQuiet
    {
      get
      {
        return (iQuietStack != 0);
      }
    }

    /// <summary>
    /// True inside any Modifier scope, however deeply nested.
    /// </summary>
    protected bool IsModifying
    {
      get
      {
        return (iModifiyStack != 0);
      }
    }

    /// <summary>
    /// The setter unsubscribes the five change events from the previous writer before subscribing
    /// them on the new one. Only one writer notifies this control at a time, and assigning the same
    /// writer again does not double-subscribe. Assigning null leaves nothing subscribed.
    /// </summary>
    public XmlFormWriter     XmlForm
    { 
      get 
      { 
        return oXmlForm; 
      } 
      
      protected set 
      {
        if (oXmlForm != null)
        {
          oXmlForm.OnChanged         -= XmlForm_OnChanged;
          oXmlForm.OnCategoryAdded   -= XmlForm_OnCategoryAdded;
          oXmlForm.OnCategoryRemoved -= XmlForm_OnCategoryRemoved;
          oXmlForm.OnParameterAdded  -= XmlForm_OnParameterAdded;
          oXmlForm.OnParameterRemoved-= XmlForm_OnParameterRemoved;
        }

        oXmlForm = value;

        if (oXmlForm != null)
        {
          oXmlForm.OnChanged         += XmlForm_OnChanged;
          oXmlForm.OnCategoryAdded   += XmlForm_OnCategoryAdded;
          oXmlForm.OnCategoryRemoved += XmlForm_OnCategoryRemoved;
          oXmlForm.OnParameterAdded  += XmlForm_OnParameterAdded;
          oXmlForm.OnParameterRemoved+= XmlForm_OnParameterRemoved;
        }
      }
    }

    /// <summary>
    /// FormModified fires only on a false-to-true change. Further true assignments are silent until
    /// SaveForm sets it back to false.
    /// </summary>
    public bool IsModified
    {
      get
      {
        return bIsModified;
      }

      protected set
      {
        bool old = bIsModified;

        bIsModified = value;

        if (old == false)
        {
          if (value)
          {
            if (FormModified != null)
            {
              FormModified(this, new EventArgs());
            }
          }
        }
      }
    }

    /// <summary>
    /// When set, table parameters cannot be added, and the table menu items and command are
    /// disabled.
    /// </summary>
    public bool IsModule { get; set; }

    public XmlElement SVGElement { get; set; }

    /// <summary>
    /// Reports true when no form is loaded; setting it without a loaded form does nothing.
    /// </summary>
    public bool  AllCategoriesRemovable
    {
      get
      {
        return ((XmlForm == null) || XmlForm.AllCateogriesRemovable);
      }
      set
      {
        if (XmlForm != null)
        {
          XmlForm.AllCateogriesRemovable = value;
        }
      }
    }

    /// <summary>
    /// The list is stored on the preview and shared with it. This control clears and refills it in
    /// RefreshAll and updates single parameters in oUserForm_PropertyChanged.
    /// </summary>
    public XmlElement   XmlDefaultParamlist
    {
      get
      {
        return oUserForm.XmlDefaultParamlist;
      }
     protected set
      {
        oUserForm.XmlDefaultParamlist = value;
      }
    }

    /// <summary>
    /// The left grid's selection as a writer, or null when nothing is selected or the selection is
    /// not a writer.
    /// </summary>
    public XmlPeerWriter CurrrentObject
    {
      get
      {
        return (oItemProperties.SelectedObject as XmlPeerWriter);
      }
    }

    /// <summary>
    /// True only when the clipboard's data type is one of the three classids this control writes.
    /// </summary>
    public bool CanPaste
    {
      get
      {
        return VALID_CLIPBOARD.Contains(ClipboardV5.GetClipboardDataType());
      }
    }

    public bool ViewSymbols
    {
    	set
    	{
    		oUserForm.ViewSymbols = value;
    	}
    	get 
    	{
    		return oUserForm.ViewSymbols;
    	}
    }

    /// <summary>
    /// Clamps val into min..max by applying the lower bound first, so when min exceeds max the
    /// result is max. For example, Bound(0,-3,5) is 0, Bound(0,9,5) is 5 and Bound(0,4,-1) is -1.
    /// </summary>
    public static int Bound(int min, int val, int max)
    {
      return Math.Min(Math.Max(min, val), max);
    }
    #endregion
    #region ICommandTarget Members
    /// <summary>
    /// Classids written by Copy as "FormDesigner" plus the object type. These strings must stay in
    /// step with the writers' ObjectType values, or pasting and CanPaste will not recognise the
    /// clipboard.
    /// </summary>
    const string CLIPBOARD_FORM      = "FormDesignerForm";
    const string CLIPBOARD_CATEGORY  = "FormDesignerCategory";
    const string CLIPBOARD_PARAMETER = "FormDesignerParameter";
    /// <summary>
    /// Checked by CanPaste; UpdatePaste switches on the same three values.
    /// </summary>
    static readonly string[] VALID_CLIPBOARD = new string[] { CLIPBOARD_FORM, CLIPBOARD_CATEGORY, CLIPBOARD_PARAMETER };

    /// <summary>
    /// Command identifiers used by the host command source. Each must equal the ID the host sends,
    /// or the command will not reach its handler.
    /// </summary>
    const uint IDM_EDIT_CUT         = 33045;
    const uint IDM_EDIT_COPY        = 33046;
    const uint IDM_EDIT_PASTE       = 33047;
    const uint IDM_FD_CAT_ADD       = 6940;
    const uint IDM_FD_CAT_UP        = 6941;
    const uint IDM_FD_CAT_DOWN      = 6942;
    const uint IDM_FD_CAT_OUTDENT   = 6943;
    const uint IDM_FD_CAT_INDENT    = 6944;
    const uint IDM_FD_PROP_BOOL     = 6945;
    const uint IDM_FD_PROP_CHOICE   = 6946;
    const uint IDM_FD_PROP_COMPLEX  = 6947;
    const uint IDM_FD_PROP_INT      = 6948;
    const uint IDM_FD_PROP_INTEGER  = 6949;
    const uint IDM_FD_PROP_REAL     = 6950;
    const uint IDM_FD_PROP_TABLE    = 6951;
    const uint IDM_FD_PROP_TEXT     = 6952;
    const uint IDM_FD_TEST          = 6953;
    const uint IDM_FD_SELECT_FORM   = 6954;
    const uint IDM_FD_SELECT_CAT    = 6955;
    const uint IDM_FD_FORM_REVERT   = 6956;
    const uint IDM_FD_SYMBOLS       = 6992;

    /// <summary>
    /// Binds each host command to an action handler and to a UI-update handler, which enables or
    /// disables it. Cut, copy and paste check focus and selection. Form commands need a loaded
    /// form. Category and add-parameter commands also need a current category, and the table
    /// command also needs IsModule to be false. Call it once per command source.
    /// </summary>
    public void  Initialize(Microsoft.VisualC.MFC.ICommandSource cmdSrc)
    {
        m_CmdSrc = cmdSrc;

        m_CmdSrc.AddCommandHandler(IDM_EDIT_CUT         , new Microsoft.VisualC.MFC.CommandHandler(PerformCut));
        m_CmdSrc.AddCommandHandler(IDM_EDIT_COPY        , new Microsoft.VisualC.MFC.CommandHandler(PerformCopy));
        m_CmdSrc.AddCommandHandler(IDM_EDIT_PASTE       , new Microsoft.VisualC.MFC.CommandHandler(PerformPaste));

        m_CmdSrc.AddCommandHandler(IDM_FD_CAT_ADD       , new Microsoft.VisualC.MFC.CommandHandler(PerformCategoryAdd));
        m_CmdSrc.AddCommandHandler(IDM_FD_CAT_UP        , new Microsoft.VisualC.MFC.CommandHandler(PerformUp));
        m_CmdSrc.AddCommandHandler(IDM_FD_CAT_DOWN      , new Microsoft.VisualC.MFC.CommandHandler(PerformDown));
        m_CmdSrc.AddCommandHandler(IDM_FD_CAT_OUTDENT   , new Microsoft.VisualC.MFC.CommandHandler(PerformOutdent));
        m_CmdSrc.AddCommandHandler(IDM_FD_CAT_INDENT    , new Microsoft.VisualC.MFC.CommandHandler(PerformIndent));

        m_CmdSrc.AddCommandHandler(IDM_FD_PROP_BOOL     , new Microsoft.VisualC.MFC.CommandHandler(PerformBool));
        m_CmdSrc.AddCommandHandler(IDM_FD_PROP_CHOICE   , new Microsoft.VisualC.MFC.CommandHandler(PerformChoice));
        m_CmdSrc.AddCommandHandler(IDM_FD_PROP_COMPLEX  , new Microsoft.VisualC.MFC.CommandHandler(PerformComplex));
        m_CmdSrc.AddCommandHandler(IDM_FD_PROP_INT      , new Microsoft.VisualC.MFC.CommandHandler(PerformLogical));
        m_CmdSrc.AddCommandHandler(IDM_FD_PROP_INTEGER  , new Microsoft.VisualC.MFC.CommandHandler(PerformInt));
        m_CmdSrc.AddCommandHandler(IDM_FD_PROP_REAL     , new Microsoft.VisualC.MFC.CommandHandler(PerformReal));
        m_CmdSrc.AddCommandHandler(IDM_FD_PROP_TABLE    , new Microsoft.VisualC.MFC.CommandHandler(PerformTable));
        m_CmdSrc.AddCommandHandler(IDM_FD_PROP_TEXT     , new Microsoft.VisualC.MFC.CommandHandler(PerformText));

        m_CmdSrc.AddCommandHandler(IDM_FD_TEST          , new Microsoft.VisualC.MFC.CommandHandler(PerformTestDialog));

        m_CmdSrc.AddCommandHandler(IDM_FD_SELECT_FORM   , new Microsoft.VisualC.MFC.CommandHandler(PerformSelectForm));
        m_CmdSrc.AddCommandHandler(IDM_FD_SELECT_CAT    , new Microsoft.VisualC.MFC.CommandHandler(PerformSelectCategory));
        m_CmdSrc.AddCommandHandler(IDM_FD_FORM_REVERT   , new Microsoft.VisualC.MFC.CommandHandler(PerformRevert));
        m_CmdSrc.AddCommandHandler(IDM_FD_SYMBOLS       , new Microsoft.VisualC.MFC.CommandHandler(PerformToggleSymbols));

        m_CmdSrc.AddCommandUIHandler(IDM_EDIT_CUT       , new Microsoft.VisualC.MFC.CommandUIHandler(UpdateCut));
        m_CmdSrc.AddCommandUIHandler(IDM_EDIT_COPY      , new Microsoft.VisualC.MFC.CommandUIHandler(UpdateCopy));
        m_CmdSrc.AddCommandUIHandler(IDM_EDIT_PASTE     , new Microsoft.VisualC.MFC.CommandUIHandler(UpdatePaste));

        m_CmdSrc.AddCommandUIHandler(IDM_FD_CAT_ADD      , new Microsoft.VisualC.MFC.CommandUIHandler(UpdateForm));
        m_CmdSrc.AddCommandUIHandler(IDM_FD_CAT_UP       , new Microsoft.VisualC.MFC.CommandUIHandler(UpdateCat));
        m_CmdSrc.AddCommandUIHandler(IDM_FD_CAT_DOWN     , new Microsoft.VisualC.MFC.CommandUIHandler(UpdateCat));
        m_CmdSrc.AddCommandUIHandler(IDM_FD_CAT_OUTDENT  , new Microsoft.VisualC.MFC.CommandUIHandler(UpdateCat));
        m_CmdSrc.AddCommandUIHandler(IDM_FD_CAT_INDENT   , new Microsoft.VisualC.MFC.CommandUIHandler(UpdateCat));

        m_CmdSrc.AddCommandUIHandler(IDM_FD_PROP_BOOL    , new Microsoft.VisualC.MFC.CommandUIHandler(UpdateCat));
        m_CmdSrc.AddCommandUIHandler(IDM_FD_PROP_CHOICE  , new Microsoft.VisualC.MFC.CommandUIHandler(UpdateCat));
        m_CmdSrc.AddCommandUIHandler(IDM_FD_PROP_COMPLEX , new Microsoft.VisualC.MFC.CommandUIHandler(UpdateCat));
        m_CmdSrc.AddCommandUIHandler(IDM_FD_PROP_INT     , new Microsoft.VisualC.MFC.CommandUIHandler(UpdateCat));
        m_CmdSrc.AddCommandUIHandler(IDM_FD_PROP_INTEGER , new Microsoft.VisualC.MFC.CommandUIHandler(UpdateCat));
        m_CmdSrc.AddCommandUIHandler(IDM_FD_PROP_REAL    , new Microsoft.VisualC.MFC.CommandUIHandler(UpdateCat));
        m_CmdSrc.AddCommandUIHandler(IDM_FD_PROP_TABLE   , new Microsoft.VisualC.MFC.CommandUIHandler(UpdateModule));
        m_CmdSrc.AddCommandUIHandler(IDM_FD_PROP_TEXT    , new Microsoft.VisualC.MFC.CommandUIHandler(UpdateCat));

        m_CmdSrc.AddCommandUIHandler(IDM_FD_TEST         , new Microsoft.VisualC.MFC.CommandUIHandler(UpdateForm));

        m_CmdSrc.AddCommandUIHandler(IDM_FD_SELECT_FORM  , new Microsoft.VisualC.MFC.CommandUIHandler(UpdateForm));
        m_CmdSrc.AddCommandUIHandler(IDM_FD_SELECT_CAT   , new Microsoft.VisualC.MFC.CommandUIHandler(UpdateCat));
        m_CmdSrc.AddCommandUIHandler(IDM_FD_FORM_REVERT  , new Microsoft.VisualC.MFC.CommandUIHandler(UpdateForm));
        m_CmdSrc.AddCommandUIHandler(IDM_FD_SYMBOLS      , new Microsoft.VisualC.MFC.CommandUIHandler(UpdateForm));
    }

    /// <summary>
    /// When a text box inside this control has focus, the host's cut goes to that text box, so
    /// ordinary text editing keeps working. Otherwise the object selected in the left grid is cut;
    /// the form itself is only copied, because Delete ignores it.
    /// </summary>
    protected void PerformCut(uint cmdID)
    {
        try {
          TextBox focused = FindFocused(this) as TextBox;
          if (focused != null)
          {
            focused.Cut();
          }
          else
          {
            using (new Modifier(this)) {
              Cut(oItemProperties.SelectedObject as XmlPeerWriter);
            }
          }
        } catch (Exception exp) {
          if (exp.IsCritical()) { throw; }
          if (onError != null) {
            onError(this, new ExceptionEventArgs(exp));
          }
        }
    }

    /// <summary>
    /// Copies text from a focused text box; otherwise copies the object selected in the left grid,
    /// which may be the form.
    /// </summary>
    protected void PerformCopy(uint cmdID)
    {
        try {
          TextBox focused = FindFocused(this) as TextBox;
          if (focused != null)
          {
            focused.Copy();
          }
          else
          {
            Copy(oItemProperties.SelectedObject as XmlPeerWriter);
          }
        } catch (Exception exp) {
          if (exp.IsCritical()) { throw; }
          if (onError != null) {
            onError(this, new ExceptionEventArgs(exp));
          }
        }
    }

    /// <summary>
    /// Pastes text into a focused text box; otherwise pastes relative to the left grid's selection,
    /// using the type dispatch in Paste.
    /// </summary>
    protected void PerformPaste(uint cmdID)
    {
        try {
          TextBox focused = FindFocused(this) as TextBox;
          if (focused != null)
          {
            focused.Paste();
          }
          else
          {
            using (new Modifier(this)) {
              Paste(oItemProperties.SelectedObject as XmlPeerWriter);
            }
          }
        } catch (Exception exp) {
          if (exp.IsCritical()) { throw; }
          if (onError != null) {
            onError(this, new ExceptionEventArgs(exp));
          }
        }
    }

    /// <summary>
    /// Inserts an "Untitled" category after the preview's current category.
    /// </summary>
    protected void PerformCategoryAdd(uint cmdID)
    {
        try {
          using (new Modifier(this)) {
            AddCategory("Untitled");
          }
        } catch (Exception exp) {
          if (exp.IsCritical()) { throw; }
          if (onError != null) {
            onError(this, new ExceptionEventArgs(exp));
          }
        }
    }

    /// <summary>
    /// Moves whatever the left grid has selected, a parameter or a category. The indent commands
    /// instead act on the preview's current category.
    /// </summary>
    protected void PerformUp(uint cmdID)
    {
        try {
          using (new Modifier(this)) {
            MoveObject(oItemProperties.SelectedObject as XmlPeerWriter, -1);
          }
        } catch (Exception exp) {
          if (exp.IsCritical()) { throw; }
          if (onError != null) {
            onError(this, new ExceptionEventArgs(exp));
          }
        }
    }

    protected void PerformDown(uint cmdID)
    {
        try {
          using (new Modifier(this)) {
            MoveObject(oItemProperties.SelectedObject as XmlPeerWriter, +1);
          }
        } catch (Exception exp) {
          if (exp.IsCritical()) { throw; }
          if (onError != null) {
            onError(this, new ExceptionEventArgs(exp));
          }
        }
    }

    /// <summary>
    /// Acts on the preview's current category, not the grid selection.
    /// </summary>
    protected void PerformOutdent(uint cmdID)
    {
        try {
          using (new Modifier(this)) {
            Outdent(oUserForm.Category);
          }
        } catch (Exception exp) {
          if (exp.IsCritical()) { throw; }
          if (onError != null) {
            onError(this, new ExceptionEventArgs(exp));
          }
        }
    }

    protected void PerformIndent(uint cmdID)
    {
        try {
          using (new Modifier(this)) {
            Indent(oUserForm.Category);
          }
        } catch (Exception exp) {
          if (exp.IsCritical()) { throw; }
          if (onError != null) {
            onError(this, new ExceptionEventArgs(exp));
          }
        }
    }

    /// <summary>
    /// Adds a parameter of this type after the preview's current parameter, in its current
    /// category.
    /// </summary>
    protected void PerformBool(uint cmdID)
    {
        try {
          using (new Modifier(this)) {
            AddParameter(typeof(XmlParamBool));
          }
        } catch (Exception exp) {
          if (exp.IsCritical()) { throw; }
          if (onError != null) {
            onError(this, new ExceptionEventArgs(exp));
          }
        }
    }

    protected void PerformChoice(uint cmdID)
    {
        try {
          using (new Modifier(this)) {
            AddParameter(typeof(XmlParamChoice));
          }
        } catch (Exception exp) {
          if (exp.IsCritical()) { throw; }
          if (onError != null) {
            onError(this, new ExceptionEventArgs(exp));
          }
        }
    }

    protected void PerformComplex(uint cmdID)
    {
        try {
          AddParameter(typeof(XmlParamComplex));
        } catch (Exception exp) {
          if (exp.IsCritical()) { throw; }
          if (onError != null) {
            onError(this, new ExceptionEventArgs(exp));
          }
        }
    }

    protected void PerformLogical(uint cmdID)
    {
        try {
          using (new Modifier(this)) {
            AddParameter(typeof(XmlParamLogical));
          }
        } catch (Exception exp) {
          if (exp.IsCritical()) { throw; }
          if (onError != null) {
            onError(this, new ExceptionEventArgs(exp));
          }
        }
    }

    protected void PerformInt(uint cmdID)
    {
        try {
          using (new Modifier(this)) {
            AddParameter(typeof(XmlParamInteger));
          }
        } catch (Exception exp) {
          if (exp.IsCritical()) { throw; }
          if (onError != null) {
            onError(this, new ExceptionEventArgs(exp));
          }
        }
    }

    protected void PerformReal(uint cmdID)
    {
        try {
          using (new Modifier(this)) {
            AddParameter(typeof(XmlParamReal));
          }
        } catch (Exception exp) {
          if (exp.IsCritical()) { throw; }
          if (onError != null) {
            onError(this, new ExceptionEventArgs(exp));
          }
        }
    }

    protected void PerformTable(uint cmdID)
    {
        try {
          using (new Modifier(this)) {
            AddParameter(typeof(XmlParamTable));
          }
        } catch (Exception exp) {
          if (exp.IsCritical()) { throw; }
          if (onError != null) {
            onError(this, new ExceptionEventArgs(exp));
          }
        }
    }

    protected void PerformText(uint cmdID)
    {
        try {
          using (new Modifier(this)) {
            AddParameter(typeof(XmlParamText));
          }
        } catch (Exception exp) {
          if (exp.IsCritical()) { throw; }
          if (onError != null) {
            onError(this, new ExceptionEventArgs(exp));
          }
        }
    }

    /// <summary>
    /// Opens the same modal test editor as the form menu's Test item.
    /// </summary>
    protected void PerformTestDialog(uint cmdID)
    {
        try {
          LaunchTest();
        } catch (Exception exp) {
          if (exp.IsCritical()) { throw; }
          if (onError != null) {
            onError(this, new ExceptionEventArgs(exp));
          }
        }
    }

    protected void PerformSelectForm(uint cmdID)
    {
        try {
          using (new Modifier(this)) {
            SelectObject(XmlForm);
          }
        } catch (Exception exp) {
          if (exp.IsCritical()) { throw; }
          if (onError != null) {
            onError(this, new ExceptionEventArgs(exp));
          }
        }
    }

    protected void PerformSelectCategory(uint cmdID)
    {
        try {
          SelectObject(oUserForm.Category);
        } catch (Exception exp) {
          if (exp.IsCritical()) { throw; }
          if (onError != null) {
            onError(this, new ExceptionEventArgs(exp));
          }
        }
    }

    /// <summary>
    /// Asks for confirmation, as the form menu does, before restoring the last loaded state.
    /// </summary>
    protected void PerformRevert(uint cmdID)
    {
        try {
          if(MessageBox.Show("This will undo all of your changes. Are you sure you want to reset the form?", "Reset Form", MessageBoxButtons.YesNo) == DialogResult.Yes) {
            Reset();
          }
        } catch (Exception exp) {
          if (exp.IsCritical()) { throw; }
          if (onError != null) {
            onError(this, new ExceptionEventArgs(exp));
          }
        }
    }

    protected void PerformToggleSymbols(uint cmdID)
    {
        try {
          ViewSymbols = !ViewSymbols;
        } catch (Exception exp) {
          if (exp.IsCritical()) { throw; }
          if (onError != null) {
            onError(this, new ExceptionEventArgs(exp));
          }
        }
    }

    /// <summary>
    /// Enabled for a focused text box, or when the grid holds a category or parameter. A selected
    /// form keeps cut disabled because it cannot be removed.
    /// </summary>
    protected void  UpdateCut(uint cmdID, Microsoft.VisualC.MFC.ICommandUI ui)
    {
        try {
          if (FindFocused(this) is TextBox)
          {
            ui.Enabled = true;
            return;
          }
          else if (oItemProperties.SelectedObject is XmlPeerWriter)
          {
            if (oItemProperties.SelectedObject != XmlForm)
            {
              ui.Enabled = true;
              return;
            }
          }

          ui.Enabled = false;
        } catch (Exception exp) {
          if (exp.IsCritical()) { throw; }
          if (onError != null) {
            onError(this, new ExceptionEventArgs(exp));
          }
        }
    }

    /// <summary>
    /// Enabled for a focused text box or any selected writer, including the form.
    /// </summary>
    protected void  UpdateCopy(uint cmdID, Microsoft.VisualC.MFC.ICommandUI ui)
    {
        try {
          if (FindFocused(this) is TextBox)
          {
            ui.Enabled = true;
            return;
          }
          else if (oItemProperties.SelectedObject is XmlPeerWriter)
          {
            ui.Enabled = true;
            return;
          }

          ui.Enabled = false;
        } catch (Exception exp) {
          if (exp.IsCritical()) { throw; }
          if (onError != null) {
            onError(this, new ExceptionEventArgs(exp));
          }
        }
    }

    /// <summary>
    /// A focused text box always allows paste. Otherwise a form must be loaded and the clipboard's
    /// classid must suit the selection. Categories and parameters can be pasted with any writer
    /// selected, while a form can be pasted only with the form selected. For example, a category on
    /// the clipboard with a parameter selected is enabled and is inserted after that parameter's
    /// category.
    /// </summary>
    protected void  UpdatePaste(uint cmdID, Microsoft.VisualC.MFC.ICommandUI ui)
    {
        try {
          if (FindFocused(this) is TextBox)
          {
            ui.Enabled = true;
            return;
          }
          else if (XmlForm == null)
          {
            ui.Enabled = false;
            return;
          }

          switch (ClipboardV5.GetClipboardDataType())
          {
          case CLIPBOARD_PARAMETER:
            ui.Enabled = (oItemProperties.SelectedObject is XmlPeerWriter);
            break;

          case CLIPBOARD_CATEGORY:
            ui.Enabled = (oItemProperties.SelectedObject is XmlPeerWriter);
            break;

          case CLIPBOARD_FORM:
            ui.Enabled = (oItemProperties.SelectedObject is XmlFormWriter);
            break;

          default:
            ui.Enabled = false;
            break;
          }
        } catch (Exception exp) {
          if (exp.IsCritical()) { throw; }
          if (onError != null) {
            onError(this, new ExceptionEventArgs(exp));
          }
        }
    }

    /// <summary>
    /// Enabled whenever a form is loaded.
    /// </summary>
    protected void  UpdateForm(uint cmdID, Microsoft.VisualC.MFC.ICommandUI ui)
    {
        try {
          ui.Enabled = (XmlForm != null);
        } catch (Exception exp) {
          if (exp.IsCritical()) { throw; }
          if (onError != null) {
            onError(this, new ExceptionEventArgs(exp));
          }
        }
    }

    /// <summary>
    /// Enabled when a form is loaded and the preview has a current category.
    /// </summary>
    protected void  UpdateCat(uint cmdID, Microsoft.VisualC.MFC.ICommandUI ui)
    {
        try {
          ui.Enabled = ((XmlForm != null) && (oUserForm.Category != null));
        } catch (Exception exp) {
          if (exp.IsCritical()) { throw; }
          if (onError != null) {
            onError(this, new ExceptionEventArgs(exp));
          }
        }
    }

    /// <summary>
    /// Same as UpdateCat, but also disabled when IsModule is set.
    /// </summary>
    protected void  UpdateModule(uint cmdID, Microsoft.VisualC.MFC.ICommandUI ui)
    {
        try {
          ui.Enabled = ((XmlForm != null) && (oUserForm.Category != null) && !IsModule);
        } catch (Exception exp) {
          if (exp.IsCritical()) { throw; }
          if (onError != null) {
            onError(this, new ExceptionEventArgs(exp));
          }
        }
    }

    /// <summary>
    /// Follows the chain of children whose ContainsFocus is true down to the control that is itself
    /// Focused, for example this control, then the split container, then a panel, then a text box.
    /// It returns null when this control does not contain the focus, or when the chain ends without
    /// reaching a focused control.
    /// </summary>
    protected Control FindFocused(Control current_control)
    {
      if ((current_control == null) || (!current_control.ContainsFocus))
      {
        return null;
      }

      if (current_control.Focused)
      {
        return current_control;
      }

      foreach (Control subctrl in current_control.Controls)
      {
        if (subctrl.ContainsFocus)
        {
          return FindFocused(subctrl);
        }
      }

      return null;
    }

    #endregion

    #region Windows Forms Designer generated code

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.SplitContainer oSplitContainer;
    private XmlFormManager.Editor.PropertyGridEx oItemProperties;
    private System.Windows.Forms.ContextMenuStrip oTreeMenu;
    private System.Windows.Forms.ContextMenuStrip oPropertyMenu;
    private System.Windows.Forms.ContextMenuStrip oFormMenu;
    private System.Windows.Forms.ToolStripMenuItem btnMenuFormCopy;
    private System.Windows.Forms.ToolStripMenuItem btnMenuFormCut;
    private System.Windows.Forms.ToolStripMenuItem btnMenuFormPaste;
    private System.Windows.Forms.ToolStripMenuItem btnMenuFormDelete;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    private System.Windows.Forms.ToolStripMenuItem btnMenuFormSelect;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
    private System.Windows.Forms.ToolStripMenuItem btnMenuFormReset;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
    private System.Windows.Forms.ToolStripMenuItem btnMenuFormTest;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
    private System.Windows.Forms.ToolStripMenuItem btnMenuFormHelp;
    private System.Windows.Forms.ToolStripMenuItem btnMenuPropCopy;
    private System.Windows.Forms.ToolStripMenuItem btnMenuPropCut;
    private System.Windows.Forms.ToolStripMenuItem btnMenuPropPaste;
    private System.Windows.Forms.ToolStripMenuItem btnMenuPropDelete;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
    private System.Windows.Forms.ToolStripMenuItem btnMenuPropSelectProp;
    private System.Windows.Forms.ToolStripMenuItem btnMenuPropSelectCat;
    private System.Windows.Forms.ToolStripMenuItem btnMenuPropSelectForm;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
    private System.Windows.Forms.ToolStripMenuItem btnMenuPropAdd;
    private System.Windows.Forms.ToolStripMenuItem btnMenuPropText;
    private System.Windows.Forms.ToolStripMenuItem btnMenuPropLogical;
    private System.Windows.Forms.ToolStripMenuItem btnMenuPropInteger;
    private System.Windows.Forms.ToolStripMenuItem btnMenuPropReal;
    private System.Windows.Forms.ToolStripMenuItem btnMenuPropComplex;
    private System.Windows.Forms.ToolStripMenuItem btnMenuPropChoice;
    private System.Windows.Forms.ToolStripMenuItem btnMenuPropBool;
    private System.Windows.Forms.ToolStripMenuItem btnMenuPropTable;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
    private System.Windows.Forms.ToolStripMenuItem btnMenuPropHelp;
    private System.Windows.Forms.ToolStripMenuItem btnMenuPropUp;
    private System.Windows.Forms.ToolStripMenuItem btnMenuPropDown;
    private System.Windows.Forms.ToolStripMenuItem btnMenuPropTop;
    private System.Windows.Forms.ToolStripMenuItem btMenuPropBottom;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
    private System.Windows.Forms.ToolStripMenuItem btnMenuCatCopy;
    private System.Windows.Forms.ToolStripMenuItem btnMenuCatCut;
    private System.Windows.Forms.ToolStripMenuItem btnMenuCatPaste;
    private System.Windows.Forms.ToolStripMenuItem btnMenuCatDelete;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
    private System.Windows.Forms.ToolStripMenuItem btnMenuCatAddCat;
    private System.Windows.Forms.ToolStripMenuItem btnMenuCatAddProp;
    private System.Windows.Forms.ToolStripMenuItem btnMenuCatAddPropText;
    private System.Windows.Forms.ToolStripMenuItem btnMenuCatAddPropLogical;
    private System.Windows.Forms.ToolStripMenuItem btnMenuCatAddPropInteger;
    private System.Windows.Forms.ToolStripMenuItem btnMenuCatAddPropReal;
    private System.Windows.Forms.ToolStripMenuItem btnMenuCatAddPropComplex;
    private System.Windows.Forms.ToolStripMenuItem btnMenuCatAddPropChoice;
    private System.Windows.Forms.ToolStripMenuItem btnMenuCatAddPropBool;
    private System.Windows.Forms.ToolStripMenuItem btnMenuCatAddPropTable;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator10;
    private System.Windows.Forms.ToolStripMenuItem btnMenuCatUp;
    private System.Windows.Forms.ToolStripMenuItem btnMenuCatDown;
    private System.Windows.Forms.ToolStripMenuItem btnMenuCatTop;
    private System.Windows.Forms.ToolStripMenuItem btnMenuCatBottom;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator11;
    private System.Windows.Forms.ToolStripMenuItem btnMenuCatIndent;
    private System.Windows.Forms.ToolStripMenuItem btnMenuCatOutdent;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator12;
    private System.Windows.Forms.ToolStripMenuItem btnMenuCatSelectCat;
    private System.Windows.Forms.ToolStripMenuItem btnMenuCatSelectForm;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator13;
    private System.Windows.Forms.ToolStripMenuItem btnMenuCatHelp;
    private System.Windows.Forms.Panel pnlEditPanel;
    /// <summary>
    /// Public, unlike the other designer fields, so that code outside this class can reach the
    /// preview form.
    /// </summary>
    public XmlFormDesigner.UserForm oUserForm;
    /// <summary>
    /// A read-only text box used as the caption above the left grid;
    /// oItemProperties_SelectedObjectsChanged sets its text.
    /// </summary>
    private System.Windows.Forms.TextBox oDisplayLabel;
    private System.Windows.Forms.ToolStripMenuItem btnMenuPropSymbolView;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator14;
    private System.Windows.Forms.ToolStripMenuItem btnMenuFormSymbolView;

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components   = new System.ComponentModel.Container();
      this.oSplitContainer       = new System.Windows.Forms.SplitContainer();
      this.oItemProperties       = new XmlFormManager.Editor.PropertyGridEx();
      this.oDisplayLabel         = new System.Windows.Forms.TextBox();
      this.oFormMenu             = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.btnMenuFormCopy       = new System.Windows.Forms.ToolStripMenuItem();
      this.btnMenuFormCut        = new System.Windows.Forms.ToolStripMenuItem();
      this.btnMenuFormPaste      = new System.Windows.Forms.ToolStripMenuItem();
      this.btnMenuFormDelete     = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator1   = new System.Windows.Forms.ToolStripSeparator();
      this.btnMenuFormSelect     = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator2   = new System.Windows.Forms.ToolStripSeparator();
      this.btnMenuFormReset      = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator3   = new System.Windows.Forms.ToolStripSeparator();
      this.btnMenuFormTest       = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator4   = new System.Windows.Forms.ToolStripSeparator();
      this.btnMenuFormHelp       = new System.Windows.Forms.ToolStripMenuItem();
      this.pnlEditPanel          = new System.Windows.Forms.Panel();
      this.oUserForm             = new XmlFormDesigner.UserForm();
      this.oPropertyMenu         = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.btnMenuPropCopy       = new System.Windows.Forms.ToolStripMenuItem();
      this.btnMenuPropCut        = new System.Windows.Forms.ToolStripMenuItem();
      this.btnMenuPropPaste      = new System.Windows.Forms.ToolStripMenuItem();
      this.btnMenuPropDelete     = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator5   = new System.Windows.Forms.ToolStripSeparator();
      this.btnMenuPropAdd        = new System.Windows.Forms.ToolStripMenuItem();
      this.btnMenuPropText       = new System.Windows.Forms.ToolStripMenuItem();
      this.btnMenuPropLogical    = new System.Windows.Forms.ToolStripMenuItem();
      this.btnMenuPropInteger    = new System.Windows.Forms.ToolStripMenuItem();
      this.btnMenuPropReal       = new System.Windows.Forms.ToolStripMenuItem();
      this.btnMenuPropComplex    = new System.Windows.Forms.ToolStripMenuItem();
      this.btnMenuPropChoice     = new System.Windows.Forms.ToolStripMenuItem();
      this.btnMenuPropBool       = new System.Windows.Forms.ToolStripMenuItem();
      this.btnMenuPropTable      = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator7   = new System.Windows.Forms.ToolStripSeparator();
      this.btnMenuPropUp         = new System.Windows.Forms.ToolStripMenuItem();
      this.btnMenuPropDown       = new System.Windows.Forms.ToolStripMenuItem();
      this.btnMenuPropTop        = new System.Windows.Forms.ToolStripMenuItem();
      this.btMenuPropBottom      = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator9   = new System.Windows.Forms.ToolStripSeparator();
      this.btnMenuPropSelectProp = new System.Windows.Forms.ToolStripMenuItem();
      this.btnMenuPropSelectCat  = new System.Windows.Forms.ToolStripMenuItem();
      this.btnMenuPropSelectForm = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator6   = new System.Windows.Forms.ToolStripSeparator();
      this.btnMenuPropSymbolView = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator14  = new System.Windows.Forms.ToolStripSeparator();
      this.btnMenuPropHelp       = new System.Windows.Forms.ToolStripMenuItem();
      this.oTreeMenu             = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.btnMenuCatCopy        = new System.Windows.Forms.ToolStripMenuItem();
      this.btnMenuCatCut         = new System.Windows.Forms.ToolStripMenuItem();
      this.btnMenuCatPaste       = new System.Windows.Forms.ToolStripMenuItem();
      this.btnMenuCatDelete      = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator8   = new System.Windows.Forms.ToolStripSeparator();
      this.btnMenuCatAddCat      = new System.Windows.Forms.ToolStripMenuItem();
      this.btnMenuCatAddProp     = new System.Windows.Forms.ToolStripMenuItem();
      this.btnMenuCatAddPropText = new System.Windows.Forms.ToolStripMenuItem();
      this.btnMenuCatAddPropLogical = new System.Windows.Forms.ToolStripMenuItem();
      this.btnMenuCatAddPropInteger = new System.Windows.Forms.ToolStripMenuItem();
      this.btnMenuCatAddPropReal = new System.Windows.Forms.ToolStripMenuItem();
      this.btnMenuCatAddPropComplex = new System.Windows.Forms.ToolStripMenuItem();
      this.btnMenuCatAddPropChoice = new System.Windows.Forms.ToolStripMenuItem();
      this.btnMenuCatAddPropBool = new System.Windows.Forms.ToolStripMenuItem();
      this.btnMenuCatAddPropTable = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator10  = new System.Windows.Forms.ToolStripSeparator();
      this.btnMenuCatUp          = new System.Windows.Forms.ToolStripMenuItem();
      this.btnMenuCatDown        = new System.Windows.Forms.ToolStripMenuItem();
      this.btnMenuCatTop         = new System.Windows.Forms.ToolStripMenuItem();
      this.btnMenuCatBottom      = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator11  = new System.Windows.Forms.ToolStripSeparator();
      this.btnMenuCatIndent      = new System.Windows.Forms.ToolStripMenuItem();
      this.btnMenuCatOutdent     = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator12  = new System.Windows.Forms.ToolStripSeparator();
      this.btnMenuCatSelectCat   = new System.Windows.Forms.ToolStripMenuItem();
      this.btnMenuCatSelectForm  = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator13  = new System.Windows.Forms.ToolStripSeparator();
      this.btnMenuCatHelp        = new System.Windows.Forms.ToolStripMenuItem();
      this.btnMenuFormSymbolView = new System.Windows.Forms.ToolStripMenuItem();
      ((System.ComponentModel.ISupportInitialize)(this.oSplitContainer)).BeginInit();
      this.oSplitContainer.Panel1.SuspendLayout();
      this.oSplitContainer.Panel2.SuspendLayout();
      this.oSplitContainer.SuspendLayout();
      this.oFormMenu.SuspendLayout();
      this.pnlEditPanel.SuspendLayout();
      this.oPropertyMenu.SuspendLayout();
      this.oTreeMenu.SuspendLayout();
      this.SuspendLayout();
      // 
      // oSplitContainer
      // 
      this.oSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
      this.oSplitContainer.Location = new System.Drawing.Point(0, 0);
      this.oSplitContainer.Name = "oSplitContainer";
      // 
      // oSplitContainer.Panel1
      // 
      this.oSplitContainer.Panel1.Controls.Add(this.oItemProperties);
      this.oSplitContainer.Panel1.Controls.Add(this.oDisplayLabel);
      // 
      // oSplitContainer.Panel2
      // 
      this.oSplitContainer.Panel2.AutoScroll = true;
      this.oSplitContainer.Panel2.BackgroundImage = Resources.grid8x8;
      this.oSplitContainer.Panel2.ContextMenuStrip = this.oFormMenu;
      this.oSplitContainer.Panel2.Controls.Add(this.pnlEditPanel);
      this.oSplitContainer.Panel2.SizeChanged += new System.EventHandler(this.oSplitContainer_Panel2_SizeChanged);
      this.oSplitContainer.Size = new System.Drawing.Size(743, 611);
      this.oSplitContainer.SplitterDistance = 225;
      this.oSplitContainer.TabIndex = 1;
      // 
      // oItemProperties
      // 
      this.oItemProperties.AbsoluteSplitterPosition = 187;
      this.oItemProperties.AutoScrollOnFocus = true;
      this.oItemProperties.CommentLines = 0;
      this.oItemProperties.Dock = System.Windows.Forms.DockStyle.Fill;
      this.oItemProperties.Location = new System.Drawing.Point(0, 13);
      this.oItemProperties.Name = "oItemProperties";
      this.oItemProperties.PercentageSplitterPosition = 83;
      this.oItemProperties.RelativeSplitterPosition = 0.8311111111111111;
      this.oItemProperties.Size = new System.Drawing.Size(225, 598);
      this.oItemProperties.TabIndex = 0;
      this.oItemProperties.ToolStrip.AccessibleName = "ToolBar";
      this.oItemProperties.ToolStrip.AccessibleRole = System.Windows.Forms.AccessibleRole.ToolBar;
      this.oItemProperties.ToolStrip.AllowMerge = false;
      this.oItemProperties.ToolStrip.AutoSize = false;
      this.oItemProperties.ToolStrip.CanOverflow = false;
      this.oItemProperties.ToolStrip.Dock = System.Windows.Forms.DockStyle.None;
      this.oItemProperties.ToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.oItemProperties.ToolStrip.Location = new System.Drawing.Point(0, 1);
      this.oItemProperties.ToolStrip.Name = "";
      this.oItemProperties.ToolStrip.Padding = new System.Windows.Forms.Padding(2, 0, 1, 0);
      this.oItemProperties.ToolStrip.Size = new System.Drawing.Size(225, 25);
      this.oItemProperties.ToolStrip.TabIndex = 1;
      this.oItemProperties.ToolStrip.TabStop = true;
      this.oItemProperties.ToolStrip.Text = "PropertyGridToolBar";
      this.oItemProperties.SelectedObjectsChanged += new System.EventHandler(this.oItemProperties_SelectedObjectsChanged);
      // 
      // oDisplayLabel
      // 
      this.oDisplayLabel.BackColor = System.Drawing.SystemColors.ControlLightLight;
      this.oDisplayLabel.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.oDisplayLabel.Cursor = System.Windows.Forms.Cursors.Default;
      this.oDisplayLabel.Dock = System.Windows.Forms.DockStyle.Top;
      this.oDisplayLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.oDisplayLabel.Location = new System.Drawing.Point(0, 0);
      this.oDisplayLabel.Margin = new System.Windows.Forms.Padding(6);
      this.oDisplayLabel.Name = "oDisplayLabel";
      this.oDisplayLabel.ReadOnly = true;
      this.oDisplayLabel.Size = new System.Drawing.Size(225, 13);
      this.oDisplayLabel.TabIndex = 1;
      this.oDisplayLabel.TabStop = false;
      this.oDisplayLabel.WordWrap = false;
      // 
      // oFormMenu
      // 
      this.oFormMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnMenuFormCopy,
            this.btnMenuFormCut,
            this.btnMenuFormPaste,
            this.btnMenuFormDelete,
            this.toolStripSeparator1,
            this.btnMenuFormSelect,
            this.toolStripSeparator2,
            this.btnMenuFormSymbolView,
            this.btnMenuFormReset,
            this.toolStripSeparator3,
            this.btnMenuFormTest,
            this.toolStripSeparator4,
            this.btnMenuFormHelp});
      this.oFormMenu.Name = "oCategoryMenu";
      this.oFormMenu.Size = new System.Drawing.Size(182, 248);
      this.oFormMenu.Opening += new System.ComponentModel.CancelEventHandler(this.oFormMenu_Opening);
      // 
      // btnMenuFormCopy
      // 
      this.btnMenuFormCopy.Name = "btnMenuFormCopy";
      this.btnMenuFormCopy.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
      this.btnMenuFormCopy.Size = new System.Drawing.Size(181, 22);
      this.btnMenuFormCopy.Text = "Copy";
      this.btnMenuFormCopy.Click += new System.EventHandler(this.btnMenuFormCopy_Click);
      // 
      // btnMenuFormCut
      // 
      this.btnMenuFormCut.Enabled = false;
      this.btnMenuFormCut.Name = "btnMenuFormCut";
      this.btnMenuFormCut.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.X)));
      this.btnMenuFormCut.Size = new System.Drawing.Size(181, 22);
      this.btnMenuFormCut.Text = "Cut";
      // 
      // btnMenuFormPaste
      // 
      this.btnMenuFormPaste.Name = "btnMenuFormPaste";
      this.btnMenuFormPaste.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V)));
      this.btnMenuFormPaste.Size = new System.Drawing.Size(181, 22);
      this.btnMenuFormPaste.Text = "Paste";
      this.btnMenuFormPaste.Click += new System.EventHandler(this.btnMenuFormPaste_Click);
      // 
      // btnMenuFormDelete
      // 
      this.btnMenuFormDelete.Enabled = false;
      this.btnMenuFormDelete.Name = "btnMenuFormDelete";
      this.btnMenuFormDelete.ShortcutKeys = System.Windows.Forms.Keys.Delete;
      this.btnMenuFormDelete.Size = new System.Drawing.Size(181, 22);
      this.btnMenuFormDelete.Text = "Delete";
      // 
      // toolStripSeparator1
      // 
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      this.toolStripSeparator1.Size = new System.Drawing.Size(178, 6);
      // 
      // btnMenuFormSelect
      // 
      this.btnMenuFormSelect.Name = "btnMenuFormSelect";
      this.btnMenuFormSelect.Size = new System.Drawing.Size(181, 22);
      this.btnMenuFormSelect.Text = "Select Form";
      this.btnMenuFormSelect.Click += new System.EventHandler(this.btnMenuFormSelect_Click);
      // 
      // toolStripSeparator2
      // 
      this.toolStripSeparator2.Name = "toolStripSeparator2";
      this.toolStripSeparator2.Size = new System.Drawing.Size(178, 6);
      // 
      // btnMenuFormReset
      // 
      this.btnMenuFormReset.Name = "btnMenuFormReset";
      this.btnMenuFormReset.Size = new System.Drawing.Size(181, 22);
      this.btnMenuFormReset.Text = "Reset All";
      this.btnMenuFormReset.Click += new System.EventHandler(this.btnMenuFormReset_Click);
      // 
      // toolStripSeparator3
      // 
      this.toolStripSeparator3.Name = "toolStripSeparator3";
      this.toolStripSeparator3.Size = new System.Drawing.Size(178, 6);
      // 
      // btnMenuFormTest
      // 
      this.btnMenuFormTest.Name = "btnMenuFormTest";
      this.btnMenuFormTest.Size = new System.Drawing.Size(181, 22);
      this.btnMenuFormTest.Text = "Test";
      this.btnMenuFormTest.Click += new System.EventHandler(this.btnMenuFormTest_Click);
      // 
      // toolStripSeparator4
      // 
      this.toolStripSeparator4.Name = "toolStripSeparator4";
      this.toolStripSeparator4.Size = new System.Drawing.Size(178, 6);
      // 
      // btnMenuFormHelp
      // 
      this.btnMenuFormHelp.Name = "btnMenuFormHelp";
      this.btnMenuFormHelp.Size = new System.Drawing.Size(181, 22);
      this.btnMenuFormHelp.Text = "Help";
      this.btnMenuFormHelp.Click += new System.EventHandler(this.btnMenuFormHelp_Click);
      // 
      // pnlEditPanel
      // 
      this.pnlEditPanel.AutoScroll = true;
      this.pnlEditPanel.BackgroundImage = Resources.grid8x8;
      this.pnlEditPanel.ContextMenuStrip = this.oFormMenu;
      this.pnlEditPanel.Controls.Add(this.oUserForm);
      this.pnlEditPanel.Location = new System.Drawing.Point(0, 0);
      this.pnlEditPanel.Name = "pnlEditPanel";
      this.pnlEditPanel.Size = new System.Drawing.Size(438, 611);
      this.pnlEditPanel.TabIndex = 1;
      // 
      // oUserForm
      // 
      this.oUserForm.Category = null;
      this.oUserForm.ClientSize = new System.Drawing.Size(273, 367);
      this.oUserForm.CommentLines = 4;
      this.oUserForm.ContextMenuStrip = this.oFormMenu;
      this.oUserForm.FormSplitterPos = 50;
      this.oUserForm.Location = new System.Drawing.Point(75, 102);
      this.oUserForm.Margin = new System.Windows.Forms.Padding(4);
      this.oUserForm.MaximizeBox = false;
      this.oUserForm.MinimizeBox = false;
      this.oUserForm.Name = "oUserForm";
      this.oUserForm.Parameter = null;
      this.oUserForm.PropertyEditorContextMenuStrip = this.oPropertyMenu;
      this.oUserForm.ShowIcon = false;
      this.oUserForm.Text = "Untitled";
      this.oUserForm.TreeContextMenuStrip = this.oTreeMenu;
      this.oUserForm.ViewSymbols = false;
      this.oUserForm.XmlDefaultParamlist = null;
      this.oUserForm.XmlForm = null;
      this.oUserForm.TitleBarClick += new System.EventHandler<System.EventArgs>(this.oUserForm_TitleBarClick);
      this.oUserForm.SelectedCategoryChanged += new System.EventHandler<System.EventArgs>(this.oUserForm_SelectedCategoryChanged);
      this.oUserForm.ParameterSelected += new System.EventHandler<System.EventArgs>(this.oUserForm_ParameterSelected);
      this.oUserForm.SplitterPositionChanged += new System.EventHandler<System.Windows.Forms.MouseEventArgs>(this.oUserForm_SplitterPositionChanged);
      this.oUserForm.PropertyChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.oUserForm_PropertyChanged);
      this.oUserForm.ClientSizeChanged += new System.EventHandler(this.oUserForm_ClientSizeChanged);
      this.oUserForm.LocationChanged += new System.EventHandler(this.oUserForm_LocationChanged);
      // 
      // oPropertyMenu
      // 
      this.oPropertyMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnMenuPropCopy,
            this.btnMenuPropCut,
            this.btnMenuPropPaste,
            this.btnMenuPropDelete,
            this.toolStripSeparator5,
            this.btnMenuPropAdd,
            this.toolStripSeparator7,
            this.btnMenuPropUp,
            this.btnMenuPropDown,
            this.btnMenuPropTop,
            this.btMenuPropBottom,
            this.toolStripSeparator9,
            this.btnMenuPropSelectProp,
            this.btnMenuPropSelectCat,
            this.btnMenuPropSelectForm,
            this.toolStripSeparator6,
            this.btnMenuPropSymbolView,
            this.toolStripSeparator14,
            this.btnMenuPropHelp});
      this.oPropertyMenu.Name = "oPropertyMenu";
      this.oPropertyMenu.Size = new System.Drawing.Size(182, 342);
      this.oPropertyMenu.Opening += new System.ComponentModel.CancelEventHandler(this.oPropertyMenu_Opening);
      // 
      // btnMenuPropCopy
      // 
      this.btnMenuPropCopy.Name = "btnMenuPropCopy";
      this.btnMenuPropCopy.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
      this.btnMenuPropCopy.Size = new System.Drawing.Size(181, 22);
      this.btnMenuPropCopy.Text = "Copy";
      this.btnMenuPropCopy.Click += new System.EventHandler(this.btnMenuPropCopy_Click);
      // 
      // btnMenuPropCut
      // 
      this.btnMenuPropCut.Name = "btnMenuPropCut";
      this.btnMenuPropCut.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.X)));
      this.btnMenuPropCut.Size = new System.Drawing.Size(181, 22);
      this.btnMenuPropCut.Text = "Cut";
      this.btnMenuPropCut.Click += new System.EventHandler(this.btnMenuPropCut_Click);
      // 
      // btnMenuPropPaste
      // 
      this.btnMenuPropPaste.Name = "btnMenuPropPaste";
      this.btnMenuPropPaste.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V)));
      this.btnMenuPropPaste.Size = new System.Drawing.Size(181, 22);
      this.btnMenuPropPaste.Text = "Paste";
      this.btnMenuPropPaste.Click += new System.EventHandler(this.btnMenuPropPaste_Click);
      // 
      // btnMenuPropDelete
      // 
      this.btnMenuPropDelete.Name = "btnMenuPropDelete";
      this.btnMenuPropDelete.ShortcutKeys = System.Windows.Forms.Keys.Delete;
      this.btnMenuPropDelete.Size = new System.Drawing.Size(181, 22);
      this.btnMenuPropDelete.Text = "Delete";
      this.btnMenuPropDelete.Click += new System.EventHandler(this.btnMenuPropDelete_Click);
      // 
      // toolStripSeparator5
      // 
      this.toolStripSeparator5.Name = "toolStripSeparator5";
      this.toolStripSeparator5.Size = new System.Drawing.Size(178, 6);
      // 
      // btnMenuPropAdd
      // 
      this.btnMenuPropAdd.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnMenuPropText,
            this.btnMenuPropLogical,
            this.btnMenuPropInteger,
            this.btnMenuPropReal,
            this.btnMenuPropComplex,
            this.btnMenuPropChoice,
            this.btnMenuPropBool,
            this.btnMenuPropTable});
      this.btnMenuPropAdd.Name = "btnMenuPropAdd";
      this.btnMenuPropAdd.Size = new System.Drawing.Size(181, 22);
      this.btnMenuPropAdd.Text = "Add";
      // 
      // btnMenuPropText
      // 
      this.btnMenuPropText.Name = "btnMenuPropText";
      this.btnMenuPropText.Size = new System.Drawing.Size(121, 22);
      this.btnMenuPropText.Text = "Text";
      this.btnMenuPropText.Click += new System.EventHandler(this.btnMenuPropText_Click);
      // 
      // btnMenuPropLogical
      // 
      this.btnMenuPropLogical.Name = "btnMenuPropLogical";
      this.btnMenuPropLogical.Size = new System.Drawing.Size(121, 22);
      this.btnMenuPropLogical.Text = "Logical";
      this.btnMenuPropLogical.Click += new System.EventHandler(this.btnMenuPropLogical_Click);
      // 
      // btnMenuPropInteger
      // 
      this.btnMenuPropInteger.Name = "btnMenuPropInteger";
      this.btnMenuPropInteger.Size = new System.Drawing.Size(121, 22);
      this.btnMenuPropInteger.Text = "Integer";
      this.btnMenuPropInteger.Click += new System.EventHandler(this.btnMenuPropInteger_Click);
      // 
      // btnMenuPropReal
      // 
      this.btnMenuPropReal.Name = "btnMenuPropReal";
      this.btnMenuPropReal.Size = new System.Drawing.Size(121, 22);
      this.btnMenuPropReal.Text = "Real";
      this.btnMenuPropReal.Click += new System.EventHandler(this.btnMenuPropReal_Click);
      // 
      // btnMenuPropComplex
      // 
      this.btnMenuPropComplex.Name = "btnMenuPropComplex";
      this.btnMenuPropComplex.Size = new System.Drawing.Size(121, 22);
      this.btnMenuPropComplex.Text = "Complex";
      this.btnMenuPropComplex.Click += new System.EventHandler(this.btnMenuPropComplex_Click);
      // 
      // btnMenuPropChoice
      // 
      this.btnMenuPropChoice.Name = "btnMenuPropChoice";
      this.btnMenuPropChoice.Size = new System.Drawing.Size(121, 22);
      this.btnMenuPropChoice.Text = "Choice";
      this.btnMenuPropChoice.Click += new System.EventHandler(this.btnMenuPropChoice_Click);
      // 
      // btnMenuPropBool
      // 
      this.btnMenuPropBool.Name = "btnMenuPropBool";
      this.btnMenuPropBool.Size = new System.Drawing.Size(121, 22);
      this.btnMenuPropBool.Text = "Boolean";
      this.btnMenuPropBool.Click += new System.EventHandler(this.btnMenuPropBool_Click);
      // 
      // btnMenuPropTable
      // 
      this.btnMenuPropTable.Name = "btnMenuPropTable";
      this.btnMenuPropTable.Size = new System.Drawing.Size(121, 22);
      this.btnMenuPropTable.Text = "Table";
      this.btnMenuPropTable.Click += new System.EventHandler(this.btnMenuPropTable_Click);
      // 
      // toolStripSeparator7
      // 
      this.toolStripSeparator7.Name = "toolStripSeparator7";
      this.toolStripSeparator7.Size = new System.Drawing.Size(178, 6);
      // 
      // btnMenuPropUp
      // 
      this.btnMenuPropUp.Name = "btnMenuPropUp";
      this.btnMenuPropUp.Size = new System.Drawing.Size(181, 22);
      this.btnMenuPropUp.Text = "Move Up";
      this.btnMenuPropUp.Click += new System.EventHandler(this.btnMenuPropUp_Click);
      // 
      // btnMenuPropDown
      // 
      this.btnMenuPropDown.Name = "btnMenuPropDown";
      this.btnMenuPropDown.Size = new System.Drawing.Size(181, 22);
      this.btnMenuPropDown.Text = "Move Down";
      this.btnMenuPropDown.Click += new System.EventHandler(this.btnMenuPropDown_Click);
      // 
      // btnMenuPropTop
      // 
      this.btnMenuPropTop.Name = "btnMenuPropTop";
      this.btnMenuPropTop.Size = new System.Drawing.Size(181, 22);
      this.btnMenuPropTop.Text = "Move To Top";
      this.btnMenuPropTop.Click += new System.EventHandler(this.btnMenuPropTop_Click);
      // 
      // btMenuPropBottom
      // 
      this.btMenuPropBottom.Name = "btMenuPropBottom";
      this.btMenuPropBottom.Size = new System.Drawing.Size(181, 22);
      this.btMenuPropBottom.Text = "Move To Bottom";
      this.btMenuPropBottom.Click += new System.EventHandler(this.btMenuPropBottom_Click);
      // 
      // toolStripSeparator9
      // 
      this.toolStripSeparator9.Name = "toolStripSeparator9";
      this.toolStripSeparator9.Size = new System.Drawing.Size(178, 6);
      // 
      // btnMenuPropSelectProp
      // 
      this.btnMenuPropSelectProp.Name = "btnMenuPropSelectProp";
      this.btnMenuPropSelectProp.Size = new System.Drawing.Size(181, 22);
      this.btnMenuPropSelectProp.Text = "Select Property";
      this.btnMenuPropSelectProp.Click += new System.EventHandler(this.btnMenuPropSelectProp_Click);
      // 
      // btnMenuPropSelectCat
      // 
      this.btnMenuPropSelectCat.Name = "btnMenuPropSelectCat";
      this.btnMenuPropSelectCat.Size = new System.Drawing.Size(181, 22);
      this.btnMenuPropSelectCat.Text = "Select Category";
      this.btnMenuPropSelectCat.Click += new System.EventHandler(this.btnMenuPropSelectCat_Click);
      // 
      // btnMenuPropSelectForm
      // 
      this.btnMenuPropSelectForm.Name = "btnMenuPropSelectForm";
      this.btnMenuPropSelectForm.Size = new System.Drawing.Size(181, 22);
      this.btnMenuPropSelectForm.Text = "Select Form";
      this.btnMenuPropSelectForm.Click += new System.EventHandler(this.btnMenuPropSelectForm_Click);
      // 
      // toolStripSeparator6
      // 
      this.toolStripSeparator6.Name = "toolStripSeparator6";
      this.toolStripSeparator6.Size = new System.Drawing.Size(178, 6);
      // 
      // btnMenuPropSymbolView
      // 
      this.btnMenuPropSymbolView.Name = "btnMenuPropSymbolView";
      this.btnMenuPropSymbolView.Size = new System.Drawing.Size(181, 22);
      this.btnMenuPropSymbolView.Text = "Toggle Symbol View";
      this.btnMenuPropSymbolView.Click += new System.EventHandler(this.btnMenuPropSymbolView_Click);
      // 
      // toolStripSeparator14
      // 
      this.toolStripSeparator14.Name = "toolStripSeparator14";
      this.toolStripSeparator14.Size = new System.Drawing.Size(178, 6);
      // 
      // btnMenuPropHelp
      // 
      this.btnMenuPropHelp.Name = "btnMenuPropHelp";
      this.btnMenuPropHelp.Size = new System.Drawing.Size(181, 22);
      this.btnMenuPropHelp.Text = "Help";
      this.btnMenuPropHelp.Click += new System.EventHandler(this.btnMenuPropHelp_Click);
      // 
      // oTreeMenu
      // 
      this.oTreeMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnMenuCatCopy,
            this.btnMenuCatCut,
            this.btnMenuCatPaste,
            this.btnMenuCatDelete,
            this.toolStripSeparator8,
            this.btnMenuCatAddCat,
            this.btnMenuCatAddProp,
            this.toolStripSeparator10,
            this.btnMenuCatUp,
            this.btnMenuCatDown,
            this.btnMenuCatTop,
            this.btnMenuCatBottom,
            this.toolStripSeparator11,
            this.btnMenuCatIndent,
            this.btnMenuCatOutdent,
            this.toolStripSeparator12,
            this.btnMenuCatSelectCat,
            this.btnMenuCatSelectForm,
            this.toolStripSeparator13,
            this.btnMenuCatHelp});
      this.oTreeMenu.Name = "oTreeMenu";
      this.oTreeMenu.Size = new System.Drawing.Size(164, 364);
      this.oTreeMenu.Opening += new System.ComponentModel.CancelEventHandler(this.oTreeMenu_Opening);
      // 
      // btnMenuCatCopy
      // 
      this.btnMenuCatCopy.Name = "btnMenuCatCopy";
      this.btnMenuCatCopy.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
      this.btnMenuCatCopy.Size = new System.Drawing.Size(163, 22);
      this.btnMenuCatCopy.Text = "Copy";
      this.btnMenuCatCopy.Click += new System.EventHandler(this.btnMenuCatCopy_Click);
      // 
      // btnMenuCatCut
      // 
      this.btnMenuCatCut.Name = "btnMenuCatCut";
      this.btnMenuCatCut.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.X)));
      this.btnMenuCatCut.Size = new System.Drawing.Size(163, 22);
      this.btnMenuCatCut.Text = "Cut";
      this.btnMenuCatCut.Click += new System.EventHandler(this.btnMenuCatCut_Click);
      // 
      // btnMenuCatPaste
      // 
      this.btnMenuCatPaste.Name = "btnMenuCatPaste";
      this.btnMenuCatPaste.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V)));
      this.btnMenuCatPaste.Size = new System.Drawing.Size(163, 22);
      this.btnMenuCatPaste.Text = "Paste";
      this.btnMenuCatPaste.Click += new System.EventHandler(this.btnMenuCatPaste_Click);
      // 
      // btnMenuCatDelete
      // 
      this.btnMenuCatDelete.Name = "btnMenuCatDelete";
      this.btnMenuCatDelete.ShortcutKeys = System.Windows.Forms.Keys.Delete;
      this.btnMenuCatDelete.Size = new System.Drawing.Size(163, 22);
      this.btnMenuCatDelete.Text = "Delete";
      this.btnMenuCatDelete.Click += new System.EventHandler(this.btnMenuCatDelete_Click);
      // 
      // toolStripSeparator8
      // 
      this.toolStripSeparator8.Name = "toolStripSeparator8";
      this.toolStripSeparator8.Size = new System.Drawing.Size(160, 6);
      // 
      // btnMenuCatAddCat
      // 
      this.btnMenuCatAddCat.Name = "btnMenuCatAddCat";
      this.btnMenuCatAddCat.Size = new System.Drawing.Size(163, 22);
      this.btnMenuCatAddCat.Text = "Add Category";
      this.btnMenuCatAddCat.Click += new System.EventHandler(this.btnMenuCatAddCat_Click);
      // 
      // btnMenuCatAddProp
      // 
      this.btnMenuCatAddProp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnMenuCatAddPropText,
            this.btnMenuCatAddPropLogical,
            this.btnMenuCatAddPropInteger,
            this.btnMenuCatAddPropReal,
            this.btnMenuCatAddPropComplex,
            this.btnMenuCatAddPropChoice,
            this.btnMenuCatAddPropBool,
            this.btnMenuCatAddPropTable});
      this.btnMenuCatAddProp.Name = "btnMenuCatAddProp";
      this.btnMenuCatAddProp.Size = new System.Drawing.Size(163, 22);
      this.btnMenuCatAddProp.Text = "Add Property";
      // 
      // btnMenuCatAddPropText
      // 
      this.btnMenuCatAddPropText.Name = "btnMenuCatAddPropText";
      this.btnMenuCatAddPropText.Size = new System.Drawing.Size(121, 22);
      this.btnMenuCatAddPropText.Text = "Text";
      this.btnMenuCatAddPropText.Click += new System.EventHandler(this.btnMenuCatAddPropText_Click);
      // 
      // btnMenuCatAddPropLogical
      // 
      this.btnMenuCatAddPropLogical.Name = "btnMenuCatAddPropLogical";
      this.btnMenuCatAddPropLogical.Size = new System.Drawing.Size(121, 22);
      this.btnMenuCatAddPropLogical.Text = "Logical";
      this.btnMenuCatAddPropLogical.Click += new System.EventHandler(this.btnMenuCatAddPropLogical_Click);
      // 
      // btnMenuCatAddPropInteger
      // 
      this.btnMenuCatAddPropInteger.Name = "btnMenuCatAddPropInteger";
      this.btnMenuCatAddPropInteger.Size = new System.Drawing.Size(121, 22);
      this.btnMenuCatAddPropInteger.Text = "Integer";
      this.btnMenuCatAddPropInteger.Click += new System.EventHandler(this.btnMenuCatAddPropInteger_Click);
      // 
      // btnMenuCatAddPropReal
      // 
      this.btnMenuCatAddPropReal.Name = "btnMenuCatAddPropReal";
      this.btnMenuCatAddPropReal.Size = new System.Drawing.Size(121, 22);
      this.btnMenuCatAddPropReal.Text = "Real";
      this.btnMenuCatAddPropReal.Click += new System.EventHandler(this.btnMenuCatAddPropReal_Click);
      // 
      // btnMenuCatAddPropComplex
      // 
      this.btnMenuCatAddPropComplex.Name = "btnMenuCatAddPropComplex";
      this.btnMenuCatAddPropComplex.Size = new System.Drawing.Size(121, 22);
      this.btnMenuCatAddPropComplex.Text = "Complex";
      this.btnMenuCatAddPropComplex.Click += new System.EventHandler(this.btnMenuCatAddPropComplex_Click);
      // 
      // btnMenuCatAddPropChoice
      // 
      this.btnMenuCatAddPropChoice.Name = "btnMenuCatAddPropChoice";
      this.btnMenuCatAddPropChoice.Size = new System.Drawing.Size(121, 22);
      this.btnMenuCatAddPropChoice.Text = "Choice";
      this.btnMenuCatAddPropChoice.Click += new System.EventHandler(this.btnMenuCatAddPropChoice_Click);
      // 
      // btnMenuCatAddPropBool
      // 
      this.btnMenuCatAddPropBool.Name = "btnMenuCatAddPropBool";
      this.btnMenuCatAddPropBool.Size = new System.Drawing.Size(121, 22);
      this.btnMenuCatAddPropBool.Text = "Boolean";
      this.btnMenuCatAddPropBool.Click += new System.EventHandler(this.btnMenuCatAddPropBool_Click);
      // 
      // btnMenuCatAddPropTable
      // 
      this.btnMenuCatAddPropTable.Name = "btnMenuCatAddPropTable";
      this.btnMenuCatAddPropTable.Size = new System.Drawing.Size(121, 22);
      this.btnMenuCatAddPropTable.Text = "Table";
      this.btnMenuCatAddPropTable.Click += new System.EventHandler(this.btnMenuCatAddPropTable_Click);
      // 
      // toolStripSeparator10
      // 
      this.toolStripSeparator10.Name = "toolStripSeparator10";
      this.toolStripSeparator10.Size = new System.Drawing.Size(160, 6);
      // 
      // btnMenuCatUp
      // 
      this.btnMenuCatUp.Name = "btnMenuCatUp";
      this.btnMenuCatUp.Size = new System.Drawing.Size(163, 22);
      this.btnMenuCatUp.Text = "Move Up";
      this.btnMenuCatUp.Click += new System.EventHandler(this.btnMenuCatUp_Click);
      // 
      // btnMenuCatDown
      // 
      this.btnMenuCatDown.Name = "btnMenuCatDown";
      this.btnMenuCatDown.Size = new System.Drawing.Size(163, 22);
      this.btnMenuCatDown.Text = "Move Down";
      this.btnMenuCatDown.Click += new System.EventHandler(this.btnMenuCatDown_Click);
      // 
      // btnMenuCatTop
      // 
      this.btnMenuCatTop.Name = "btnMenuCatTop";
      this.btnMenuCatTop.Size = new System.Drawing.Size(163, 22);
      this.btnMenuCatTop.Text = "Move To Top";
      this.btnMenuCatTop.Click += new System.EventHandler(this.btnMenuCatTop_Click);
      // 
      // btnMenuCatBottom
      // 
      this.btnMenuCatBottom.Name = "btnMenuCatBottom";
      this.btnMenuCatBottom.Size = new System.Drawing.Size(163, 22);
      this.btnMenuCatBottom.Text = "Move To Bottom";
      this.btnMenuCatBottom.Click += new System.EventHandler(this.btnMenuCatBottom_Click);
      // 
      // toolStripSeparator11
      // 
      this.toolStripSeparator11.Name = "toolStripSeparator11";
      this.toolStripSeparator11.Size = new System.Drawing.Size(160, 6);
      // 
      // btnMenuCatIndent
      // 
      this.btnMenuCatIndent.Name = "btnMenuCatIndent";
      this.btnMenuCatIndent.Size = new System.Drawing.Size(163, 22);
      this.btnMenuCatIndent.Text = "Increase Indent";
      this.btnMenuCatIndent.Click += new System.EventHandler(this.btnMenuCatIndent_Click);
      // 
      // btnMenuCatOutdent
      // 
      this.btnMenuCatOutdent.Name = "btnMenuCatOutdent";
      this.btnMenuCatOutdent.Size = new System.Drawing.Size(163, 22);
      this.btnMenuCatOutdent.Text = "Decrease Indent";
      this.btnMenuCatOutdent.Click += new System.EventHandler(this.btnMenuCatOutdent_Click);
      // 
      // toolStripSeparator12
      // 
      this.toolStripSeparator12.Name = "toolStripSeparator12";
      this.toolStripSeparator12.Size = new System.Drawing.Size(160, 6);
      // 
      // btnMenuCatSelectCat
      // 
      this.btnMenuCatSelectCat.Name = "btnMenuCatSelectCat";
      this.btnMenuCatSelectCat.Size = new System.Drawing.Size(163, 22);
      this.btnMenuCatSelectCat.Text = "Select Category";
      this.btnMenuCatSelectCat.Click += new System.EventHandler(this.btnMenuCatSelectCat_Click);
      // 
      // btnMenuCatSelectForm
      // 
      this.btnMenuCatSelectForm.Name = "btnMenuCatSelectForm";
      this.btnMenuCatSelectForm.Size = new System.Drawing.Size(163, 22);
      this.btnMenuCatSelectForm.Text = "Select Form";
      this.btnMenuCatSelectForm.Click += new System.EventHandler(this.btnMenuCatSelectForm_Click);
      // 
      // toolStripSeparator13
      // 
      this.toolStripSeparator13.Name = "toolStripSeparator13";
      this.toolStripSeparator13.Size = new System.Drawing.Size(160, 6);
      // 
      // btnMenuCatHelp
      // 
      this.btnMenuCatHelp.Name = "btnMenuCatHelp";
      this.btnMenuCatHelp.Size = new System.Drawing.Size(163, 22);
      this.btnMenuCatHelp.Text = "Help";
      this.btnMenuCatHelp.Click += new System.EventHandler(this.btnMenuCatHelp_Click);
      // 
      // btnMenuFormSymbolView
      // 
      this.btnMenuFormSymbolView.Name = "btnMenuFormSymbolView";
      this.btnMenuFormSymbolView.Size = new System.Drawing.Size(181, 22);
      this.btnMenuFormSymbolView.Text = "Toggle Symbol View";
      this.btnMenuFormSymbolView.Click += new System.EventHandler(this.btnMenuFormSymbolView_Click);
      // 
      // FormDesignerCtrl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.oSplitContainer);
      this.Name = "FormDesignerCtrl";
      this.Size = new System.Drawing.Size(743, 611);
      this.oSplitContainer.Panel1.ResumeLayout(false);
      this.oSplitContainer.Panel1.PerformLayout();
      this.oSplitContainer.Panel2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.oSplitContainer)).EndInit();
      this.oSplitContainer.ResumeLayout(false);
      this.oFormMenu.ResumeLayout(false);
      this.pnlEditPanel.ResumeLayout(false);
      this.oPropertyMenu.ResumeLayout(false);
      this.oTreeMenu.ResumeLayout(false);
      this.ResumeLayout(false);

    }

    /// <summary>
    /// A counter rather than a flag, so nested quiet scopes stay quiet until the outermost one
    /// ends.
    /// </summary>
    private void  BeginQuiet()
    {
      iQuietStack++;
    }

    /// <summary>
    /// Each call must pair with an earlier BeginQuiet, which Operation guarantees when used in a
    /// using block.
    /// </summary>
    private void  EndQuiet()
    {
      iQuietStack--;
    }
    #endregion

    /// <summary>
    /// Runs a start action when created and an end action when disposed. Used in a using block, the
    /// end action runs even if the body throws, which keeps the quiet counter and the layout
    /// suspension balanced. Null actions are skipped.
    /// </summary>
    private class Operation : IDisposable
    {
      private Action  oStart;
      private Action  oEnd;

      public Operation(Action start, Action end)
      {
        oStart = start;
        oEnd   =  end;

        if (oStart != null)
        {
          oStart();
        }
      }

      public void Dispose()
      {
        if (oEnd != null)
        {
          oEnd();
        }
      }
    }

    /// <summary>
    /// Groups edits into a single refresh. Creating one suspends layout on this control and on the
    /// preview and increments the modify counter. Disposing decrements the counter, and only when
    /// it reaches zero, at the outermost scope, runs RefreshAll and marks the form modified. Layout
    /// then resumes in the reverse order of suspension. For example, the category Cut menu opens
    /// one scope, Cut opens a second and Delete a third, yet RefreshAll runs once, when the first
    /// closes.
    /// </summary>
    private class Modifier : IDisposable
    {
      private FormDesignerCtrl  oCtrl;

      public Modifier(FormDesignerCtrl ctrl)
      {
        oCtrl = ctrl;

        if (oCtrl != null)
        {
          oCtrl.SuspendLayout();
          oCtrl.oUserForm.SuspendLayout();
          oCtrl.iModifiyStack++;
        }
      }

      public void Dispose()
      {
        if (oCtrl != null)
        {
          // Pre-decrement, so the test sees the depth after this scope ends; zero means no
          // enclosing Modifier remains.
          if(--oCtrl.iModifiyStack == 0)
          {
            oCtrl.RefreshAll();
            oCtrl.IsModified = true;
          }

          oCtrl.oUserForm.ResumeLayout();
          oCtrl.ResumeLayout();
        }
      }
    }
	}
}
