/*
 * Holds a dialog form's layout settings and its ordered list of categories, and keeps them in step
 * with an XML form element and its category child elements. On construction the form element is
 * translated to the current layout, parsed into fields, and one category writer is built per
 * category element. Adding, removing and moving categories updates the list and, in most cases,
 * the XML, then re-runs the level check so each category sits at most one level deeper than the
 * one before it. Category and parameter events are forwarded to this object's subscribers unless
 * IsQuiet is set. CategoryEditor lets a property grid edit the list and copies accepted changes
 * back into the XML.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace XmlFormManager
{
    public class LimitReachedException : Exception
    {
        public LimitReachedException(string message) : base(message)
        {
        }
    }

    // Derived class for writing XML form tags.
    public class XmlFormWriter : XmlPeerWriter
    {
        /// <summary>
        /// Upper bound on the category count, checked by both AddCategory overloads before anything
        /// is created.
        /// </summary>
        public const int iMaxCategory = 1024;

        protected const int DefaultWidth = 320;
        protected const int DefaultHeight = 400;
        protected const int DefaultSplitter = 50;
        protected const int DefaultCommentLines = 4;
        protected const int DefaultCategoryWidth = 180;
        protected const int DefaultHelpWidth = 490;

        /// <summary>
        /// Backing store for Categories; the constructor subscribes to its add and remove events
        /// before any category exists.
        /// </summary>
        private CategoryCollection categoryCollection;

        protected string sName;
        protected int iWidth;
        protected int iHeight;
        protected int iSplitterPos;
        protected int iCommentLines;
        protected int iCategoryWidth;
        protected int iHelpWidth;

        public event EventHandler<CategoryEventArgs> OnCategoryAdded;
        public event EventHandler<CategoryEventArgs> OnCategoryRemoved;
        public event EventHandler<ParameterEventArgs> OnParameterAdded;
        public event EventHandler<ParameterEventArgs> OnParameterRemoved;

        //static methods
        public static XmlElement CreateXml(XmlDocument doc, string name, int w = DefaultWidth, int h = DefaultHeight, int splitter = DefaultSplitter, int commentlines = DefaultCommentLines, string default_category = "Configuration")
        {
            // Builds a detached form element with size, splitter and comment-line attributes, and
            // one visible category holding an empty cond element; the caller must append it to the
            // document.
            XmlElement form = doc.CreateElement("form");
            form.SetAttribute("name", name);
            form.SetAttribute("w", Convert.ToString(w));
            form.SetAttribute("h", Convert.ToString(h));
            form.SetAttribute("splitter", Convert.ToString(splitter));
            form.SetAttribute("commentlines", Convert.ToString(commentlines));

            XmlElement category = doc.CreateElement("category");
            category.SetAttribute("name", default_category);
            category.SetAttribute("visible", "true");
            category.AppendChild(doc.CreateElement("cond"));

            form.AppendChild(category);

            return form;
        }

        //constructor
        public XmlFormWriter(XmlElement xml_peer)
        {
            // The collection and its event handlers must be set up before Create, because Create
            // builds category writers from the XML.
            categoryCollection = new CategoryCollection(this);
            categoryCollection.OnCategoryAdded   += Categories_OnCategoryAdded;
            categoryCollection.OnCategoryRemoved += Categories_OnCategoryRemoved;

            AllCateogriesRemovable = true;
            Create(xml_peer);
        }

        /// <summary>
        /// Delegates to every parameter of every category, in category order, so each one writes
        /// its own default entry into the given paramlist.
        /// </summary>
        public virtual void FormatDefaultParamlist(XmlElement xml_paramlist)
        {
            ForEachParameter(param => param.FormatDefaultParamlist(xml_paramlist));
        }

        // protected methods
        protected void Create(XmlElement xml_peer)
        {
            // Everything runs inside a FormQuiet scope; any exception is only written to Trace and
            // swallowed, so the writer can be left with some categories built.
            try {
                using (new FormQuiet(this)) {
                    XmlPeer = xml_peer;
                    if (xml_peer != null) {
                        using (new XmlQuiet.Quiet(XmlPeer.OwnerDocument)) {
                            // TranslateXml runs before ParseXml so the fields are read from the
                            // already adjusted attributes, for example a widened w.
                            TranslateXml(XmlPeer);
                        }
                        ParseXml(XmlPeer);

                        // One writer is created per category element in document order; levels are
                        // checked only once all of them exist.
                        var category_nodes = xml_peer.SelectNodes(XmlCategoryWriter.TagName);
                        for (int i = 0, n = category_nodes.Count; i < n; ++i) {
                            new XmlCategoryWriter.Factory(this, category_nodes[i] as XmlElement).Execute();
                        }
                        validateLevels();
                    }
                }
            } catch (Exception e) {
                Trace.WriteLine(e.Message);
            }
        }

        /// <summary>Style and layout changes implemented here</summary>
        public override void TranslateXml(XmlElement xml)
        {

            // Adds room for the category tree when a form has more than one category but no
            // category-width yet: with w=320 and two categories, w becomes 500 and category-width
            // becomes 180; a form that already has a non-zero category-width is left as it is.
            int old_width          = GetAttributeInt(xml, "category-width", 0);
            bool had_width         = old_width != 0;
            bool many_categories = xml.SelectNodes(XmlCategoryWriter.TagName).Count > 1;
            bool add_width = many_categories && !had_width;
            if (add_width) {
                int width = GetAttributeInt(xml, "w", DefaultWidth) + DefaultCategoryWidth;
                xml.SetAttribute("w", Convert.ToString(width));
                xml.SetAttribute("category-width", Convert.ToString(DefaultCategoryWidth));
            }
        }
        public override void ParseXml(XmlElement xml)
        {
            if (xml != null) {

                // Missing or unparsable attributes fall back to the Default constants through
                // GetAttributeInt.
                sName = xml.GetAttribute("name");
                iWidth = GetAttributeInt(xml, "w", DefaultWidth);
                iHeight = GetAttributeInt(xml, "h", DefaultHeight);
                iSplitterPos = GetAttributeInt(xml, "splitter", DefaultSplitter);
                iCommentLines = GetAttributeInt(xml, "commentlines", DefaultCommentLines);
                iCategoryWidth = GetAttributeInt(xml, "category-width", DefaultCategoryWidth);
                iHelpWidth = GetAttributeInt(xml, "help-width", DefaultHelpWidth);

                // With no name attribute, the title is taken from the value of a param named
                // Description in a sibling paramlist element, if there is one.
                if (string.IsNullOrEmpty(sName) && xml.ParentNode != null) {
                    var parent = xml.ParentNode;
                    XmlNode param_list = parent.SelectSingleNode("paramlist");
                    if (param_list != null) {
                        var description_param = param_list.SelectSingleNode("param[@name='Description']") as XmlElement;
                        if (description_param != null) {
                            sName = description_param.GetAttribute("value");
                        }
                    }
                }

                // Only categories that already exist in the list are re-parsed here; during
                // construction this list is still empty, and the factories parse the new
                // categories afterwards.
                for (int i = 0, n = Categories.Count; i < n; ++i) {
                    XmlCategoryWriter category = Categories[i];
                    category.ParseXml(category.XmlPeer);
                }

                validateLevels();
                ResetDefaults();
            }
        }
        /// <summary>
        /// Writes the current property values back to the form element, then has each category
        /// format its own peer element.
        /// </summary>
        public override void FormatXml(XmlElement xml)
        {
            if (xml != null) {
                xml.SetAttribute("name", Name);
                xml.SetAttribute("w", Convert.ToString(Width));
                xml.SetAttribute("h", Convert.ToString(Height));
                xml.SetAttribute("splitter", Convert.ToString(SplitterPos));
                xml.SetAttribute("commentlines", Convert.ToString(CommentLines));
                xml.SetAttribute("help-width", Convert.ToString(HelpWidth));

                var attributes = xml.Attributes;
                // The category-width attribute is kept only while the category tree is shown,
                // which takes more than one category.
                if (Categories.Count > 1)
                {
                    xml.SetAttribute("category-width", Convert.ToString(CategoryWidth));
                }
                else
                {
                    XmlAttribute attribute = attributes["category-width"];
                    attributes.Remove(attribute);
                }

                for (int i = 0, n = Categories.Count; i < n; ++i) {
                    XmlCategoryWriter category = Categories[i];
                    category.FormatXml(category.XmlPeer);
                }
            }
        }

        public override void RemoveSelf() { } // can't remove Form objects because they are not located in a list

        public void ForEachCategory(Action<XmlCategoryWriter> action)
        {
            // Levels are checked before and after so that the action sees consistent levels and
            // any level changes it makes are capped again.
            validateLevels();
            for (int i = 0, n = Categories.Count; i < n; ++i) {
                action(Categories[i]);
            }
            validateLevels();
        }

        public void ForEachParameter(Action<XmlParameterWriter> action)
        {
            for (int i = 0, n = Categories.Count; i < n; ++i) {
                Categories[i].ForEachParameter(action);
            }
        }

        /// <summary>
        /// Creates a new empty category whose name is made unique from name_seed, appends its
        /// element as the last child of the form, and builds its writer.
        /// </summary>
        public XmlCategoryWriter AddCategory(string name_seed, XmlCategoryWriter after)
        {
            if (CategoryCount >= iMaxCategory) { throw new LimitReachedException(string.Format("The number of parameters in a single category cannot exceed {0}", iMaxCategory)); }

            using (new XmlQuiet.Quiet(XmlPeer.OwnerDocument)) {
                string name = GetUniqueName(name_seed, s => FindCategory(s) == null);
                XmlElement category = XmlCategoryWriter.CreateXml(XmlPeer.OwnerDocument, name);
                XmlPeer.AppendChild(category);
                XmlCategoryWriter output = new XmlCategoryWriter.Factory(this, category).Execute();
                validateLevels();
                return output;
            }
        }
        /// <summary>
        /// Copies a category element from any document into this one, renames the category and its
        /// params where their names clash, and places it right after the given category both in the
        /// XML and in the list; any element not tagged as a category is ignored and null is
        /// returned.
        /// </summary>
        public XmlCategoryWriter AddCategory(XmlElement xml, XmlCategoryWriter after)
        {
            if (CategoryCount >= iMaxCategory) { throw new LimitReachedException(string.Format("The number of parameters in a single category cannot exceed {0}", iMaxCategory)); }

            using (new XmlQuiet.Quiet(XmlPeer.OwnerDocument)) {
                XmlElement category = XmlPeer.OwnerDocument.ImportNode(xml, true) as XmlElement;
                if (xml.Name == XmlCategoryWriter.TagName) {

                    SetUniqueName(category, "name", s => FindCategory(s) == null);
                    foreach (var param in category.SelectNodes(XmlParameterWriter.TagName)) {
                        SetUniqueName(param as XmlElement, "name", s => FindParameter(s) == null);
                    }

                    // If after is null or not in this form, the element is appended at the end of
                    // the form element.
                    if (after != null && Contains(after)) {
                        XmlPeer.InsertAfter(category, after.XmlPeer);
                    } else {
                        XmlPeer.AppendChild(category);
                    }

                    var writer = new XmlCategoryWriter.Factory(this, category).Execute();

                    //move category into proper order
                    Categories.Remove(writer);
                    // The writer is taken out and put back so the list order matches the XML.
                    // Example: after at index 1 gives insert position 2; with after not found and
                    // 3 remaining categories, insert_index is 2 and the writer goes to position 3,
                    // the end.
                    int insert_index            = IndexOf(after) >= 0 ? IndexOf(after) : CategoryCount - 1;
                    Categories.Insert(insert_index + 1, writer);

                    validateLevels();
                    return writer;
                }
            }

            return null;
        }
        /// <summary>
        /// Linear search by exact, case-sensitive name; returns the first match, or null.
        /// </summary>
        public XmlCategoryWriter FindCategory(string name)
        {
            for (int i = 0, n = Categories.Count; i < n; ++i) {
                XmlCategoryWriter writer = Categories[i];
                if (writer.Name == name) {
                    return writer;
                }
            }
            return null;
        }

        public IEnumerable<string> getCategoryNames()
        {
            List<String> orderedList = new List<string>();
            for(int i = 0; i < Categories.Count; i++)
            {
                orderedList.Add(Categories[i].Name);
            }
            return orderedList;
        }

        /// <summary>
        /// Searches the categories in order and returns the first parameter with that name, so a
        /// name used in two categories resolves to the earlier category.
        /// </summary>
        public XmlParameterWriter FindParameter(string name)
        {
            for (int i = 0, n = Categories.Count; i < n; ++i) {
                XmlParameterWriter output = Categories[i].FindParameter(name);
                if (output != null) {
                    return output;
                }
            }
            return null;
        }

        /// <summary>
        /// Null and non-removable categories are ignored; the XML child is removed only if it
        /// really belongs to this form element, but the list entry is always removed.
        /// </summary>
        public void RemoveCategory(XmlCategoryWriter c)
        {
            if (null != c && c.Removable) {

                if (c.XmlPeer.ParentNode == XmlPeer) {
                    using (new XmlQuiet.Quiet(XmlPeer.OwnerDocument)) {
                        XmlPeer.RemoveChild(c.XmlPeer);
                    }
                }

                Categories.Remove(c);
                validateLevels();
            }
        }
        public bool Contains(XmlCategoryWriter category)
        {
            return Categories.Contains(category);
        }

        /// <summary>
        /// Appends _1, _2, and so on to the original seed until no category has that name: with Cat
        /// and Cat_1 taken, the result is Cat_2.
        /// </summary>
        public string createUniqueName(string seedname)
        {
            string resultString = seedname;
            int suffix          = 1;
            while (FindCategory(resultString) != null) {
                StringBuilder sb = new StringBuilder();
                sb.Append(seedname);
                sb.Append("_");
                sb.Append(suffix++);
                resultString = sb.ToString();
            }
            return resultString;
        }

        /// <summary>
        /// The target index starts from cat.Order plus amount and is clamped to the list bounds:
        /// with Order 1, amount -3 and 4 categories, it becomes 0. Only the list order and Order
        /// change here; the XML child order stays as it is.
        /// </summary>
        public void Move(XmlCategoryWriter cat, int amount)
        {
            if (IndexOf(cat) >= 0) {
                int proposedIndex = Math.Max(0, Math.Min(cat.Order + amount, CategoryCount - 1));
                Categories.Remove(cat);
                Categories.Insert(proposedIndex, cat);
                cat.Order = proposedIndex;
                validateLevels();
            }
        }

        /// <summary>
        /// The level may overshoot here; validateLevels then caps it at one more than the previous
        /// category's level.
        /// </summary>
        public void IndentCategory(XmlCategoryWriter cat)
        {
            cat.Level++;
            validateLevels();
        }
        public void OutdentCategory(XmlCategoryWriter cat)
        {
            cat.Level--;
            validateLevels();
        }

        /// <summary>
        /// Uses reference equality; returns -1 for null or a category not in this form.
        /// </summary>
        public int IndexOf(XmlCategoryWriter cat) {
            if (cat != null) {
                for (int i = 0, n = CategoryCount; i < n; ++i) {
                    if (Categories[i] == cat) {
                        return i;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Returns null for an out-of-range index instead of throwing.
        /// </summary>
        public XmlCategoryWriter getCategory(int index)
        {
            if (index > -1 && index < Categories.Count)
                return Categories[index];
            else
                return null;
        }

        /// <summary>
        /// Returns how deep the given category may be indented: for valid levels this is the
        /// previous category's level plus one, and 0 for the first category or one not in the list.
        /// Example with levels 0, 1 before the target: min goes 1, then 2, so 2 is returned.
        /// </summary>
        public int getMaxLevel(XmlCategoryWriter category)
        {
            int min = 0;
            for (int i = 0, n = CategoryCount; i < n; ++i) {
                XmlCategoryWriter c = Categories[i];
                if (c == category) {
                    return min; // ##### EARLY EXIT
                }
                min = Math.Min(min, c.Level) + 1;
            }
            return 0;
        }

        //private functions
        private void validateLevels()
        {
            // Caps each category at one level deeper than the one before it, with the first capped
            // at 0; levels below that limit are kept. Example: levels 2, 3, 1 become 0, 1, 1.
            var last_level = 0;
            for (int i = 0, n = CategoryCount; i < n; ++i) {
                var c = Categories[i];
                if (c.Level > last_level) {
                    // this category is out of line with it's previous.
                    c.Level = last_level;
                }
                else {
                    last_level = c.Level;
                }
                ++last_level;
            }
        }
        /// <summary>
        /// Each added category's parameter and change events are wired to this form so that
        /// subscribers only need to listen here.
        /// </summary>
        protected void Categories_OnCategoryAdded(object sender, CategoryEventArgs e)
        {
            e.Category.OnParameterAdded += Category_OnParameterAdded;
            e.Category.OnParameterRemoved += Category_OnParameterRemoved;
            e.Category.OnChanged += Child_OnChanged;
            if (!IsQuiet && null != OnCategoryAdded) {
                OnCategoryAdded(this, e);
            }
        }
        protected void Categories_OnCategoryRemoved(object sender, CategoryEventArgs e)
        {
            // Unsubscribing keeps a removed category from raising events through this form.
            e.Category.OnParameterAdded -= Category_OnParameterAdded;
            e.Category.OnParameterRemoved -= Category_OnParameterRemoved;
            e.Category.OnChanged -= Child_OnChanged;

            if (!IsQuiet && null != OnCategoryRemoved) {
                OnCategoryRemoved(this, e);
            }
        }
        protected void Category_OnParameterAdded(object sender, ParameterEventArgs e)
        {
            if (!IsQuiet && null != OnParameterAdded) {
                OnParameterAdded(this, e);
            }
        }
        protected void Category_OnParameterRemoved(object sender, ParameterEventArgs e)
        {
            if (!IsQuiet && null != OnParameterRemoved) {
                OnParameterRemoved(this, e);
            }
        }

        // public properties
        [DisplayName("Name")]
        [Category("Appearance")]
        [Browsable(true)]
        [ReadOnly(false)]
        [Description("This is the title that will be displayed at the top of the dialog window.")]
        public string Name {
            get { return sName; }
            set { this.SetProperty(ref sName, value); }
        }
        [DisplayName("Width")]
        [Category("Layout")]
        [Browsable(true)]
        [ReadOnly(false)]
        [Description("Width of the dialog form, in pixels.  Does not include any additional width added by the dynamic help.")]
        public int Width {
            get { return iWidth; }
            set { this.SetProperty(ref iWidth, value); }
        }
        [DisplayName("Height")]
        [Category("Layout")]
        [Browsable(true)]
        [ReadOnly(false)]
        [Description("Height of the dialog form, in pixels")]
        public int Height {
            get { return iHeight; }
            set { this.SetProperty(ref iHeight, value); }
        }
        [DisplayName("Default Splitter Position (%)")]
        [Category("Layout")]
        [Browsable(true)]
        [ReadOnly(false)]
        [Description("The percentage of the parameter grid's width used to display parameter names; parameter values get the remaining width.")]
        public int SplitterPos {
            get { return iSplitterPos; }
            set {
                // Values outside 0 to 100 are ignored silently, leaving the previous percentage.
                if ((value > -1) && (value <= 100)) {
                    this.SetProperty(ref iSplitterPos, value);
                }
            }
        }
        [DisplayName("Category Tree Width")]
        [Category("Layout")]
        [Browsable(true)]
        [ReadOnly(false)]
        [Description("The width, in pixels, of the category tree.  The category tree is only present when more than one category exists.  Must be between 100 and 250 pixels.")]
        public int CategoryWidth
        {
            get { return iCategoryWidth; }
            set
            {
                // Clamps to 100 to 250 pixels instead of rejecting: 300 is stored as 250, and 50
                // as 100.
                double fcwidth            = value;
                fcwidth = Math.Min(250, Math.Max(100, fcwidth));
                value = (int) fcwidth;
                this.SetProperty(ref iCategoryWidth, value);
            }
        }

        [DisplayName("Comment Lines")]
        [Category("Layout")]
        [Browsable(true)]
        [ReadOnly(false)]
        [Description("Use this property to change the number of text lines that are displayed in the comment area.")]
        public int CommentLines {
            get { return iCommentLines; }
            set { this.SetProperty(ref iCommentLines, value); }
        }

        [DisplayName("Dynamic Help Width")]
        [Category("Layout")]
        [Browsable(true)]
        [ReadOnly(false)]
        [Description("The width, in pixels, of the dynamic help area.  The form width is increased by this amount when the dynamic help is opened.")]
        public int HelpWidth
        {
            get { return iHelpWidth; }
            set
            {
                this.SetProperty(ref iHelpWidth, value);
            }
        }
        [Category("Data")]
        [Browsable(false)]
        [ReadOnly(false)]
        [Editor(typeof(CategoryEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [Description("Click the ellipse button to edit the list of categories.")]
        public CategoryCollection Categories {
            // The setter replaces the collection without moving the constructor's event
            // subscriptions to the new one.
            get {
                return categoryCollection;
            }
            set {
                categoryCollection = value;
            }
        }

        [Category("_Debug")]
        [Browsable(false)]
        [ReadOnly(true)]
        [Description("Formatted string that is displayed in the PropertyEditor combo box.")]
        public string ComboName {
            get { return Name + " Form"; }
        }
        [Category("_Debug")]
        [Browsable(false)]
        public bool AllCateogriesRemovable { get; internal set; }

        [Category("Data")]
        [Browsable(false)]
        public int CategoryCount
        {
            get {
                return Categories.Count;
            }
        }
        [Browsable(false)]
        public override string ObjectType
        {
            get {
                return "Form";
            }
        }
        //should serialize
        public bool ShouldSerializeName() { return HasPropertyChanged("Name"); }
        /// <summary>
        /// These follow the PropertyGrid ShouldSerialize naming convention, so a property counts as
        /// non-default only after HasPropertyChanged reports a change to it.
        /// </summary>
        public bool ShouldSerializeWidth() { return HasPropertyChanged("Width"); }
        public bool ShouldSerializeHeight() { return HasPropertyChanged("Height"); }
        public bool ShouldSerializeCategories() { return HasPropertyChanged("Categories"); }
        public bool ShouldSerializeSplitterPos() { return HasPropertyChanged("SplitterPos"); }
        public bool ShouldSerializeCategoryWidth() { return HasPropertyChanged("CategoryWidth"); }
        public bool ShouldSerializeHelpWidth() { return HasPropertyChanged("HelpWidth"); }
        public bool ShouldSerializeCommentLines() { return HasPropertyChanged("CommentLines"); }

        /// <summary>
        /// Together with backupCategoryNames, this lets CategoryEditor undo name edits when the
        /// dialog is cancelled.
        /// </summary>
        public void restoreCategoryNames()
        {
            foreach(XmlCategoryWriter c in Categories)
            {
                c.restoreName();
            }
        }

        public void backupCategoryNames()
        {
            foreach(XmlCategoryWriter c in Categories)
            {
                c.backupName();
            }
        }
    }

    // Collection Editor Implementation for editing the category collection
    public class CategoryEditor : CollectionEditor
    {
        /// <summary>
        /// State for one edit session, set in EditValue and used by the accept and cancel handlers.
        /// </summary>
        private CategoryCollection oCollection;
        private CollectionForm collection_form;
        private XmlFormWriter formWriter;

        public CategoryEditor(Type type) : base(type)
        {
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Names are backed up before the dialog opens so CancelChanges can restore them.
            oCollection = value as CategoryCollection;
            formWriter = oCollection?.formWriter;
            formWriter.backupCategoryNames();
            return base.EditValue(context, provider, value);
        }

        protected override void CancelChanges()
        {
            base.CancelChanges();
            formWriter.restoreCategoryNames();
        }

        protected override CollectionForm CreateCollectionForm()
        {
            // The accept button's click is hooked so that accepted changes are copied into the
            // XML.
            collection_form       = base.CreateCollectionForm();
            collection_form.Text  = "Category Editor";

            ((Button) collection_form.AcceptButton).Click += okClick;

            return collection_form;
        }

        protected override void DestroyInstance(object instance)
        {
            base.DestroyInstance(instance);
        }

        protected override object CreateInstance(Type ItemType)
        {
            // A newly created category gets a unique name derived from its default name before it
            // is shown in the list.
            object o                      = base.CreateInstance(ItemType);
            XmlCategoryWriter category = o as XmlCategoryWriter;
            if (category != null) {
                string unique_name        = oCollection.formWriter.createUniqueName(category.Name);
                category.Name                  = unique_name;
            }
            return o;
        }

        /// <summary>
        /// Copies the edited list back into the form's XML in three steps: format the existing
        /// elements, drop category elements whose name no longer matches any category, and create
        /// elements for categories added in the dialog.
        /// </summary>
        private void okClick(object sender, EventArgs e)
        {
            var form_xml = formWriter.XmlPeer;
            formWriter.FormatXml(form_xml);

            var category_nodes = form_xml.SelectNodes(XmlCategoryWriter.TagName);
            for (int i = 0, n = category_nodes.Count; i < n; ++i) {
                XmlElement category = category_nodes[i] as XmlElement;
                string name               = category.GetAttribute("name");
                if (null == formWriter.FindCategory(name)) {
                    form_xml.RemoveChild(category);
                }
            }
            // Categories created in the dialog have no XmlPeer yet; each gets the form assigned, a
            // fresh element appended at the end, and is formatted into it.
            for(int i = 0; i < formWriter.CategoryCount; i++) {
                XmlCategoryWriter c = formWriter.Categories[i];
                if (null == c.XmlPeer) {
                    c.Form = formWriter;
                    string name = c.Name;
                    c.XmlPeer = XmlCategoryWriter.CreateXml(form_xml.OwnerDocument, name);
                    form_xml.AppendChild(c.XmlPeer);
                    c.FormatXml(c.XmlPeer);
                }
            }
        }
    }
}
