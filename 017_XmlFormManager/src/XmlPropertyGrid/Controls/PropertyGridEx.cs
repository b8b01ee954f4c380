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
        enum KeyStates
        {
            None = 0,
            Down = 1,
            Toggled = 2
        }

        /// The toolstrip item

        protected ToolStrip oToolStrip;

        [DllImport("user32.dll")]
        static extern short GetKeyState(int keyCode);

        public event EventHandler<MouseEventArgs> SplitterPositionChanged;
        public event EventHandler<EventArgs> GotGridFocus;

        double relativeSplitterPosition = -1.0;

        public PropertyGridEx()
        {
            AutoScrollOnFocus = true;
            Enter += new EventHandler(this.propertyGrid_Enter);

            // find Scrollbar
            Control pgvControl = PropertyGridEx.FindControl(this.Controls, "PropertyGridView");
            if (pgvControl != null)
            {
                System.Reflection.FieldInfo sbInfo = pgvControl.GetType().GetField("scrollBar", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                if (sbInfo != null)
                {
                    ScrollBar sbVertical = (ScrollBar)sbInfo.GetValue(pgvControl);
                    sbVertical.Scroll += new ScrollEventHandler(propertyGrid_Scroll);
                }

                pgvControl.MouseClick += new MouseEventHandler(this.gridViewMouseClick);
                pgvControl.GotFocus += (s, e) => { GotGridFocus?.Invoke(s, e); };
            }

            // find Toolstrip
            oToolStrip = (ToolStrip)this.GetType().BaseType.InvokeMember
                ("toolStrip", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.GetField, null, this, null);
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

        void propertyGrid_Enter(object sender, EventArgs e)
        {
            if (AutoScrollOnFocus)
            {
                GridItem gi = findGridItem(0);
                tabtoGridItem(gi);
            }
           }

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

        public int RowHeight
        {
            get { return (int) Graphics.FromHwnd(Handle).MeasureString("Test", Font).Height + 2; }
        }
        #region Access Grid Internals

        /// Return all grid entries of the internal PropertyGridView
        public GridItemCollection getGridItems()
        {
            Control pgControl = getGridControl();

            System.Reflection.FieldInfo fi = pgControl.GetType().GetField("allGridEntries", System.Reflection.BindingFlags.DeclaredOnly |
                        System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            return (GridItemCollection)fi.GetValue(pgControl);
        }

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
                for (GridItem pgi = gi.Parent; pgi != null; pgi = pgi.Parent)
                    gi = pgi;
                return findGridItem(gi, name);
            }
 
            return null;
        }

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
            Control gridView = (Control)typeof(PropertyGrid).InvokeMember("gridView",
                           BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.GetField, null, this, null);
            return gridView;
        }

        // The special control which is used to edit in line styls
        // PropertyGridView.GridViewEdit
        public Control findGridViewEditControl()
        {
            Control ctrl = getGridControl();
            foreach (Control c in ctrl.Controls)
            {
                if (c.GetType().ToString() == "System.Windows.Forms.PropertyGridInternal.PropertyGridView+GridViewEdit")
                    return c;
            }
            return null;
        }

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
        public int LabelWidth
        {
            get
            {
                Control gridView = getGridControl();
                BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public;
                return (int)gridView.GetType().GetProperty("InternalLabelWidth", flags).GetValue(gridView, BindingFlags.GetProperty, null, null, null);
            }
        }
        #endregion

        #region Forward call
        public void setSplitterPosition(int pos)
        {
            object temp = typeof(PropertyGrid).InvokeMember("gridView",
                           BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.GetField, null, this, null);
            temp.GetType().InvokeMember("MoveSplitterTo", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.InvokeMethod, null, temp, new Object[] { pos });

            // set DrawFlatToolbar through reflection
            PropertyInfo pi = GetType().GetProperty("DrawFlatToolbar", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);
            pi.SetValue(this, true, null);
        }

        protected override void OnResize(EventArgs e)
        {
            object temp = typeof(PropertyGrid).InvokeMember("gridView",
                           BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.GetField, null, this, null);
            object lw = temp.GetType().InvokeMember("labelWidth", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.GetField, null, temp, null);
            int pos = -1;
            if (lw is int)
                pos = (int)lw;

            base.OnResize(e);

            if (pos > 0)
            {
                if (relativeSplitterPosition > 0.0 && relativeSplitterPosition < 1.0)
                    setSplitterPosition((int)(relativeSplitterPosition * Width + 0.5));
                else
                    setSplitterPosition(pos);
            }
        }

        public int AbsoluteSplitterPosition
        {
            get 
            {
                object temp = typeof(PropertyGrid).InvokeMember("gridView",
                               BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.GetField, null, this, null);
                object lw = temp.GetType().InvokeMember("labelWidth", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.GetField, null, temp, null);
                int pos = -1;
                if (lw is int)
                    pos = (int)lw;
                return pos;
            }
            set
            {
                setSplitterPosition(value);
                relativeSplitterPosition = -1.0;
            }
        }

        public double RelativeSplitterPosition
        {
            get
            {
                object temp = typeof(PropertyGrid).InvokeMember("gridView",
                               BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.GetField, null, this, null);

                return (double)((int)temp.GetType().InvokeMember("labelWidth", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.GetField, null, temp, null)) / Width;
            }
            set
            {
                relativeSplitterPosition = value;
                if (relativeSplitterPosition > 0.0 && relativeSplitterPosition < 1.0)
                    setSplitterPosition((int)(relativeSplitterPosition * Width + 0.5));
            }
        }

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
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.ToString());
            }

            return 0;
        }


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
              
                        break;
                    }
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
        public static bool IsCtrlKeyDown()
        {
            return (((int)GetKeyState(Keys.ControlKey) & 1) == 1);
        }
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

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            Control ctrlFocused = FindFocused(this);
            if (ctrlFocused == null || ctrlFocused is System.Windows.Forms.TextBox)
                return false;
            return base.ProcessCmdKey(ref msg, keyData);
        }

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
