/*
 * Extends the WinForms PropertyGrid by reaching into its private internals through reflection,
 * trying the member names used by .NET first and the names used by Mono second. The constructor
 * locates the inner grid view and toolstrip, hooks their scroll, click and focus events, and
 * re-raises splitter clicks and grid focus as public events. Navigation helpers find grid items by
 * index, name or display name and move selection plus keyboard focus onto the inline editor.
 * Splitter helpers read and set the label column width in pixels or as a fraction of Width, and
 * OnResize reapplies it; comment helpers size the help area in text lines.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Drawing;

namespace XmlFormManager.Editor
{
    public class PropertyGridEx : PropertyGrid
    {
        /// <summary>
        /// Flag values combine bitwise in GetKeyState(Keys), so a key can be both Down and Toggled
        /// at once.
        /// </summary>
        enum KeyStates
        {
            None = 0,
            Down = 1,
            Toggled = 2
        }

        /// The toolstrip item

        protected ToolStrip oToolStrip;

        /// <summary>
        /// Win32 GetKeyState: the high bit of the result means the key is held, and the low bit
        /// means it is toggled (as with Caps Lock).
        /// </summary>
        [DllImport("user32.dll")]
        static extern short GetKeyState(int keyCode);

        /// <summary>
        /// Raised by gridViewMouseClick only when the grid view shows the vertical-split cursor at
        /// click time, that is when the click landed on the splitter; the sender is this grid.
        /// </summary>
        public event EventHandler<MouseEventArgs> SplitterPositionChanged;
        /// <summary>
        /// Forwarded from the inner grid view's GotFocus, so the sender is the grid view control,
        /// not this PropertyGridEx.
        /// </summary>
        public event EventHandler<EventArgs> GotGridFocus;

        /// <summary>
        /// Fraction of Width that OnResize keeps the splitter at; any value outside (0, 1),
        /// including this -1 default, means no fraction is stored and the previous pixel width is
        /// restored instead.
        /// </summary>
        double relativeSplitterPosition = -1.0;

        public PropertyGridEx()
        {
            // The auto-property defaults to false; turning it on makes propertyGrid_Enter jump to
            // the first sibling item whenever the grid is entered.
            AutoScrollOnFocus = true;
            Enter += new EventHandler(this.propertyGrid_Enter);

            // find Scrollbar
            Control pgvControl = PropertyGridEx.FindControl(this.Controls, "PropertyGridView") ?? getGridControl();
            if (pgvControl != null)
            {
                System.Reflection.FieldInfo sbInfo = pgvControl.GetType().GetField("scrollBar", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                if (sbInfo != null)
                {
                    ScrollBar sbVertical = (ScrollBar)sbInfo.GetValue(pgvControl);
                    // Scrolling moves focus back onto the grid view itself (see
                    // propertyGrid_Scroll).
                    sbVertical.Scroll += new ScrollEventHandler(propertyGrid_Scroll);
                }

                pgvControl.MouseClick += new MouseEventHandler(this.gridViewMouseClick);
                pgvControl.GotFocus += (s, e) => { GotGridFocus?.Invoke(s, e); };
            }

            // find Toolstrip
            oToolStrip = (ToolStrip)GridField(this, typeof(PropertyGrid), "toolStrip", "toolbar");
            if (oToolStrip != null)
                oToolStrip.Renderer = new ToolStripSystemRenderer();
        }

        void gridViewMouseClick(object sender, MouseEventArgs e)
        {
            Control gridControl = getGridControl();
            if (gridControl != null && SplitterPositionChanged != null)
            {
                if (gridControl.Cursor == Cursors.VSplit)
                    SplitterPositionChanged(this, e);
            }
        }

        /// <summary>
        /// Walks the flat entry list to the selected item. Because item is reassigned to the next
        /// entry, the following iteration matches again, so the loop skips forward over expandable
        /// rows and read-only rows until it reaches an editable leaf. For example, with [A
        /// selected, Category, B read-only, C] it lands on C. Returns false when nothing after the
        /// selection qualifies.
        /// </summary>
        public bool processTabKey()
        {
            GridItemCollection col = getGridItems();
            GridItem item = SelectedGridItem;

            for (int i = 0, num = col.Count; i < num; ++i)
            {
                if (item == col[i])
                {
                    if (i < num - 1)
                    {
                        item = col[i + 1];
                        if (!item.Expandable && !item.PropertyDescriptor.IsReadOnly)
                        {
                            tabtoGridItem(item);
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Selects index 0 among the current selection's siblings, for example the first property
        /// of the current category; with no selection nothing happens.
        /// </summary>
        void propertyGrid_Enter(object sender, EventArgs e)
        {
            if (AutoScrollOnFocus)
            {
                GridItem gi = findGridItem(0);
                tabtoGridItem(gi);
            }
           }

        /// <summary>
        /// Matches PropertyDescriptor.Name, the programmatic name, whereas findGridItem(string)
        /// matches DisplayName. Rows without a descriptor are skipped, and the first match wins.
        /// </summary>
        public void tabToProperty(string name)
        {
            foreach (GridItem gi in getGridItems())
            {
                PropertyDescriptor desc = gi.PropertyDescriptor;
                if (desc != null)
                {
                    if (desc.Name == name)
                    {
                        tabtoGridItem(gi);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing unless both the item and the GridViewEdit child exist. When the editor is a
        /// TextBox, its whole text is selected so that typing replaces the value.
        /// </summary>
        public void tabtoGridItem(GridItem item)
        {
            Control ctrlEdit = findGridViewEditControl();
            if (item != null && ctrlEdit != null)
            {
                ctrlEdit.Select();
                item.Select();

                if (ctrlEdit is TextBox)
                {
                    TextBox edit = ctrlEdit as TextBox;
                    edit.Focus();
                    edit.SelectAll();
                }
            }
        }

        void propertyGrid_Scroll(object sender, EventArgs e)
        {
            ((ScrollBar)sender).Parent.Select();
        }

        [Category("Appearance"),
         DisplayName("Toolstrip"),
         Description("Toolbar object"),
         Browsable(true),
         DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ToolStrip ToolStrip
        {
            get { return oToolStrip; }
        }

        /// <summary>
        /// Height of the sample text in the current Font plus 2 pixels; for example, a measured 13
        /// px gives 15.
        /// </summary>
        public int RowHeight
        {
            get { return (int) Graphics.FromHwnd(Handle).MeasureString("Test", Font).Height + 2; }
        }
        #region Access Grid Internals

        /// Return all grid entries of the internal PropertyGridView
        public GridItemCollection getGridItems()
        {
            // The .NET grid view keeps every visible entry in allGridEntries, which is looked up
            // on the view's own type only.
            Control pgControl = getGridControl();

            System.Reflection.FieldInfo fi = pgControl.GetType().GetField("allGridEntries", System.Reflection.BindingFlags.DeclaredOnly |
                        System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            if (fi != null)
                return (GridItemCollection)fi.GetValue(pgControl);
            // Mono's grid view keeps no flat list: collect the entries under the root
            GridItemCollection all = (GridItemCollection)Activator.CreateInstance(typeof(GridItemCollection), true);
            MethodInfo add = typeof(GridItemCollection).GetMethod("Add", BindingFlags.NonPublic | BindingFlags.Instance);
            Action<GridItem> collect = null;
            collect = item => { foreach (GridItem child in item.GridItems) { add.Invoke(all, new object[] { child }); collect(child); } };
            GridItem root = GridField(this, typeof(PropertyGrid), "root_grid_item") as GridItem;
            if (root != null)
                collect(root);
            return all;
        }

        /// <summary>
        /// The index is counted among the siblings of the current selection, not across the whole
        /// grid. Returns null when nothing is selected, the selection has no parent, or the index
        /// is out of range.
        /// </summary>
        public GridItem findGridItem(int index)
        {
            GridItem gi = SelectedGridItem;
            if (gi != null && gi.Parent != null)
            {
                GridItemCollection giChilds = gi.Parent.GridItems;
                if (index >= 0 && index < giChilds.Count)
                    return giChilds[index];
            }
            return null;
        }

        /// <summary>
        /// Sibling position found by reference comparison; -1 for null, parentless or unlisted
        /// items.
        /// </summary>
        public int indexOfGridItem(GridItem item)
        {
            if (item != null && item.Parent != null)
            {
                GridItemCollection col = item.Parent.GridItems;
                for (int i = 0, num = col.Count; i < num; ++i)
                {
                    if (col[i] == item)
                        return i;
                }
            }
            return -1;
        }

        /*
         * Find by property display name
         */
        public GridItem findGridItem(string name)
        {
            GridItem gi = SelectedGridItem;

            // Find root
            if (gi != null)
            {
                // Climbs to the top-most ancestor so the search covers the whole tree, not just
                // the current category.
                for (GridItem pgi = gi.Parent; pgi != null; pgi = pgi.Parent)
                    gi = pgi;
                return findGridItem(gi, name);
            }
 
            return null;
        }

        /// <summary>
        /// Items that have a PropertyDescriptor are treated as leaves, so their expanded
        /// sub-properties are never searched. Only descriptor-less items such as the root and
        /// categories recurse, and the first DisplayName match in depth-first order is returned.
        /// </summary>
        public GridItem findGridItem(GridItem parent, string name)
        {
            if (parent != null)
            {
                if (parent.PropertyDescriptor != null)
                {
                    PropertyDescriptor desc = parent.PropertyDescriptor;
                    if (desc != null && desc.DisplayName == name)
                        return parent;
                }
                else
                {
                    foreach(GridItem gi in parent.GridItems)
                    {
                        GridItem result = findGridItem(gi, name);
                        if (result != null)
                            return result;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Estimates the label cell by assuming equal rows stacked from the top of the sibling
        /// list, ignoring scrolling and rows of other groups. For example, a measured 13 px label
        /// gives rows of 16, so index 2 yields Y 32, Height 16 and Width LabelWidth. Returns an
        /// empty rectangle when the item is not found.
        /// </summary>
        Rectangle getGridItemBounds(GridItem item)
        {
            Rectangle rItem =new Rectangle(0, 0, 0, 0);

            if (item != null && item.Parent != null)
            {
                int itemHeight = (int)Graphics.FromHwnd(Handle).MeasureString(item.Label, Font).Height + 3;

                GridItemCollection col = item.Parent.GridItems;
                for (int i = 0, num = col.Count; i < num; ++i)
                {
                    if (col[i] == item)
                    {
                        rItem.X = 0;
                        rItem.Y = i * itemHeight;
                        rItem.Height = itemHeight;
                        rItem.Width = LabelWidth;
                        return rItem;
                    }
                }
            }
            return rItem;
        }

        Rectangle getGridItemBounds(int index)
        {
            return getGridItemBounds(findGridItem(index));
        }

        /// Return the internal PropertyGridView
        public Control getGridControl()
        {
            return (Control)GridField(this, typeof(PropertyGrid), "gridView", "property_grid_view");
        }

        /// Value of the first of the named private fields that the type has (names differ between .NET and Mono)
        static object GridField(object target, Type type, params string[] names)
        {
            foreach (string name in names)
            {
                FieldInfo fi = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);
                if (fi != null)
                    return fi.GetValue(target);
            }
            return null;
        }

        /// Width of the label column: .NET keeps it in labelWidth, Mono in SplitterLocation
        int getLabelWidth()
        {
            Control gridView = getGridControl();
            // Returns -1 when neither the field nor the property yields an int; OnResize relies on
            // that to skip restoring the splitter.
            object lw = GridField(gridView, gridView.GetType(), "labelWidth")
                ?? gridView.GetType().GetProperty("SplitterLocation", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public)?.GetValue(gridView, null);
            return lw is int ? (int)lw : -1;
        }

        // The special control which is used to edit in line styls
        // PropertyGridView.GridViewEdit
        public Control findGridViewEditControl()
        {
            Control ctrl = getGridControl();
            foreach (Control c in ctrl.Controls)
            {
                // Matched by exact runtime type name. When no child has that name, null is
                // returned and tabtoGridItem becomes a no-op.
                if (c.GetType().ToString() == "System.Windows.Forms.PropertyGridInternal.PropertyGridView+GridViewEdit")
                    return c;
            }
            return null;
        }

        /// <summary>
        /// Only direct children of the grid view are checked; FindFocused searches deeper.
        /// </summary>
        public Control focusedControl()
        {
            Control pgControl = getGridControl();
            foreach (Control ctrl in pgControl.Controls)
            {
                if (ctrl.Focused)
                    return ctrl;
            }
            return null;
        }
        #endregion
        #region Access Toolbar Internals
        /// <summary>
        /// Search the control-tree for a control of given name.
        /// </summary>
        private static Control FindControl(Control.ControlCollection controls, string name)
        {
            foreach (Control control in controls)
            {
                if (control.Text == name)
                {
                    return control;
                }
            }
            return null;
        }
        #endregion
        #region Access Width of Label in GridView
        /// <summary>
        /// Prefers the InternalLabelWidth property and falls back to getLabelWidth, which may
        /// return -1.
        /// </summary>
        public int LabelWidth
        {
            get
            {
                Control gridView = getGridControl();
                BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public;
                PropertyInfo pi = gridView.GetType().GetProperty("InternalLabelWidth", flags);
                return pi != null ? (int)pi.GetValue(gridView, BindingFlags.GetProperty, null, null, null) : getLabelWidth();
            }
        }
        #endregion

        #region Forward call
        /// <summary>
        /// Uses MoveSplitterTo when it exists. Otherwise it sets a clamped fraction: pos 300 with
        /// Width 400 gives 0.75, while pos 390 gives 0.975, clamped to 0.95. The fallback is
        /// skipped while Width is 0, which keeps the division valid.
        /// </summary>
        public void setSplitterPosition(int pos)
        {
            object temp = getGridControl();
            MethodInfo move = temp.GetType().GetMethod("MoveSplitterTo", BindingFlags.NonPublic | BindingFlags.Instance);
            if (move != null)
                move.Invoke(temp, new Object[] { pos });
            else if (Width > 0) // Mono: the splitter is set as a fraction of the width
                temp.GetType().GetProperty("SplitterPercent", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public)?.SetValue(temp, Math.Min(0.95, Math.Max(0.05, (double)pos / Width)), null);

            // set DrawFlatToolbar through reflection
            PropertyInfo pi = GetType().GetProperty("DrawFlatToolbar", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);
            // Looked up on the runtime type with non-public flags; when no such property is found
            // nothing is set.
            pi?.SetValue(this, true, null);
        }

        /// <summary>
        /// The label width is read before base.OnResize, so the pre-resize splitter is what gets
        /// restored. With a stored fraction of 0.4 and a new Width of 500, the splitter goes to
        /// 200; otherwise the old pixel width is reapplied.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            int pos = getLabelWidth();

            base.OnResize(e);

            if (pos > 0)
            {
                if (relativeSplitterPosition > 0.0 && relativeSplitterPosition < 1.0)
                    setSplitterPosition((int)(relativeSplitterPosition * Width + 0.5));
                else
                    setSplitterPosition(pos);
            }
        }

        /// <summary>
        /// Setting a pixel position clears the stored fraction, so later resizes keep the pixel
        /// width instead of scaling it.
        /// </summary>
        public int AbsoluteSplitterPosition
        {
            get 
            {
                return getLabelWidth();
            }
            set
            {
                setSplitterPosition(value);
                relativeSplitterPosition = -1.0;
            }
        }

        /// <summary>
        /// The getter divides the current label width by Width. The setter stores any value but
        /// only applies it within (0, 1), rounding to the nearest pixel.
        /// </summary>
        public double RelativeSplitterPosition
        {
            get
            {
                return (double)getLabelWidth() / Width;
            }
            set
            {
                relativeSplitterPosition = value;
                if (relativeSplitterPosition > 0.0 && relativeSplitterPosition < 1.0)
                    setSplitterPosition((int)(relativeSplitterPosition * Width + 0.5));
            }
        }

        /// <summary>
        /// Rounds to whole percent: a fraction of 0.333 gives 33.3 + 0.5, which truncates to 33.
        /// Setting 25 stores 0.25.
        /// </summary>
        public int PercentageSplitterPosition
        {
            get
            {
                return (int)(100 * RelativeSplitterPosition + 0.5);
            }
            set
            {
                RelativeSplitterPosition = value / 100.0;
            }
        }

        public int CommentLines
        {
            get
            {
                return getCommentLines();
            }
            set
            {
                setCommentLines(value);
            }
        }

        /// <summary>
        /// On .NET, finds the DocComment child, marks it userSized even though this is only a read,
        /// and returns its Lines. On Mono, derives lines from the help panel height, for example 60
        /// / 13 gives 4. Any exception is traced and 0 returned.
        /// </summary>
        int getCommentLines()
        {
            try
            {
                Control.ControlCollection controls = (System.Windows.Forms.Control.ControlCollection)this.GetType().GetProperty("Controls").GetValue(this, null);

                foreach (var ctrl in controls)
                {
                    Type t = ctrl.GetType();
                    if (t.Name == "DocComment")
                    {
                        FieldInfo fi = t.BaseType.GetField("userSized", BindingFlags.NonPublic | BindingFlags.Instance);
                        fi.SetValue(ctrl, true);

                        PropertyInfo pi = t.GetProperty("Lines");
                        return (int)pi.GetValue(ctrl, System.Reflection.BindingFlags.GetProperty, null,null,null);
 
                    }
                }
                Panel help = GridField(this, typeof(PropertyGrid), "help_panel") as Panel; // Mono
                if (help != null)
                    return help.Height / Font.Height;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.ToString());
            }

            return 0;
        }


        /// <summary>
        /// Mirrors getCommentLines: on .NET it sets Lines on DocComment, and on Mono it sizes the
        /// help panel to lines times the font height. Either way the help area is made visible, and
        /// exceptions are traced and swallowed.
        /// </summary>
        public void setCommentLines(int lines)
        {
            try
            {
                Control.ControlCollection controls = (System.Windows.Forms.Control.ControlCollection)this.GetType().GetProperty("Controls").GetValue(this, null);

                foreach (var ctrl in controls)
                {
                    Type t = ctrl.GetType();
                    if (t.Name == "DocComment")
                    {
                        FieldInfo fi = t.BaseType.GetField("userSized", BindingFlags.NonPublic | BindingFlags.Instance);
                        fi.SetValue(ctrl, true);

                        PropertyInfo pi = t.GetProperty("Lines");
                        pi.SetValue(ctrl, lines);
 
                        HelpVisible = true; // show it 
              
                        return;
                    }
                }
                Panel help = GridField(this, typeof(PropertyGrid), "help_panel") as Panel; // Mono
                if (help != null)
                {
                    help.Height = lines * Font.Height;
                    HelpVisible = true;
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.ToString());
            }
        }

        public bool AutoScrollOnFocus
        {
            get;
            set;
        }
        #endregion
        /// <summary>
        /// Reads the modifier state at call time from Control.ModifierKeys rather than from the
        /// Win32 call.
        /// </summary>
        public static bool IsCtrlKeyDown()
        {
            return (Control.ModifierKeys & Keys.Control) == Keys.Control;
        }
        /// <summary>
        /// The short is sign-extended, so a held key such as -32767 still passes the 0x8000 test. A
        /// result of 1 alone means the key is toggled but not held.
        /// </summary>
        private static KeyStates GetKeyState(Keys key)
        {
            KeyStates state = KeyStates.None;
            short retval = GetKeyState((int)key);
            if ((retval & 0x8000) == 0x8000)
                state |= KeyStates.Down;
            if ((retval & 1) == 1)
                state |= KeyStates.Toggled;
            return state;
        }

        /// <summary>
        /// When nothing inside is focused, or the focused descendant is a TextBox such as the
        /// inline editor, returning false leaves the key for normal dispatch instead of grid
        /// command handling.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            Control ctrlFocused = FindFocused(this);
            if (ctrlFocused == null || ctrlFocused is System.Windows.Forms.TextBox)
                return false;
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Follows the ContainsFocus chain downward and returns the deepest control that actually
        /// has focus.
        /// </summary>
        protected Control FindFocused(Control current_control)
        {
            // Will be null if no control is focused
            if (null == current_control || !current_control.ContainsFocus)
                return null;

            // Search through all controls in this control
            if (current_control.Focused)
                return current_control;

            foreach (Control control in current_control.Controls)
            {
                if(control.ContainsFocus)
                    return FindFocused(control);
            }
            return null;
        }

        /// <summary>
        /// Returns the parent row's label, which is the category name, only when the grid is sorted
        /// by category; otherwise it returns an empty string.
        /// </summary>
        public string getGroupName(GridItem item)
        {
            string name = string.Empty;

            if (PropertySort == PropertySort.Categorized)
            {
                GridItem parent = item != null ? item.Parent : null;
                name = parent != null ? parent.Label : string.Empty;
            }
            return name;
        }
    }
}
