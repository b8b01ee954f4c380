/*
 * Routes log messages to one WinForms TreeView, adding each line of a message as a flat root node
 * colored by its category and optionally prefixed with a timestamp. Callers run Initialize
 * (ConnectTo also does it) and then ConnectTo; after that Add can be called from any thread,
 * because Add and the view commands re-post themselves to the UI thread through BeginInvoke. All
 * state is static and shared. A count shared by BeginUpdate and EndUpdate batches redraws. Bold
 * lines are registered with BookmarkMgr so F1 can jump to them, and right-clicking a linked line
 * hands its tag to ActionMgr.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;


namespace UtilityCommon
{
    /// <summary>
    /// Every member is static, so the state below belongs to the process rather than to an
    /// instance.
    /// </summary>
    public class MsgWdw
    {
        private static Exception SavedException = null;

		

		//------------------------------ implementation ------------------------

		public static bool AutoIndent = true;
		/// <summary>
		/// When true, Add prefixes every line of a message with the message's own time (o.time),
		/// not the time it is shown; ShowTimeStampMs picks the format with tenths of a second.
		/// </summary>
		public static bool AutoTimeStamp = false;
		public static bool ShowTimeStampMs = false;
		/// <summary>
		/// Governs both sides of bookmarks: bold lines are registered with BookmarkMgr only while
		/// it is true, and bookmark menu clicks are ignored while it is false.
		/// </summary>
		public static bool AutoBookmarks = true;
		/// <summary>
		/// Either newline character splits a message; with RemoveEmptyEntries a CRLF pair yields no
		/// empty line between the parts.
		/// </summary>
		private static char[] LineSeparators = new char[] { '\n', '\r' };

        private static TreeView Viewer = null;
        private static TreeNode MiscMsgs = null;
        private static Font HeaderFont = null;
        private static Font NormalFont = null;
        /// <summary>
        /// Replaced with the control's ForeColor in ConnectTo; the icon choice in Add compares node
        /// colors against it.
        /// </summary>
        private static Color NormalColor = Color.Black;
        private static readonly Color HintColor = Color.MediumBlue;
        private static readonly Color DebugColor = Color.Gray;
        private static readonly Color CautionColor = Color.Orange;
        private static readonly Color ErrorColor = Color.Red;
        private static readonly Color CategoryColor = Color.Magenta;

        /// <summary>
        /// IsInitialized guards work that needs the fonts and header node; IsConnected also gates
        /// batching and visibility commands; UpdateBlocked is true while a batch is open and stops
        /// Add from repainting after every message.
        /// </summary>
        private static bool IsInitialized = false;
        private static bool IsConnected = false;
		private static bool UpdateBlocked = false;

		/// <summary>
		/// Number of images in the list given to SetImages; Add picks icon index 1 to 3 only when
		/// the list holds enough entries.
		/// </summary>
		private static int nImages = 0;
		public static bool EnableImages = false;

		/// <summary>
		/// The two trailing spaces separate the stamp from the message text; the variant with 'f'
		/// adds tenths of a second.
		/// </summary>
		private static readonly string TimeStampFormat = "yyyy.MM.dd HH:mm:ss  ";
		private static readonly string TimeStampFormatMs = "yyyy.MM.dd HH:mm:ss.f  ";

		/// <summary>
		/// Used only to send the horizontal scroll message below, which returns the view to its
		/// left edge.
		/// </summary>
		[DllImport("user32.dll", EntryPoint = "SendMessage")]
		private static extern int SendMessage(IntPtr hWnd, int wMsg, int wParam, int lParam);
		private const int WM_HSCROLL = 276; // Horizontal scroll 
		private const int SB_LEFT = 6; // Scroll to far left. 


		private static void SaveException(System.Exception e)
        {
            if (SavedException != null) 
            {
                SavedException = e;
            }
        }


        /// <summary>
        /// Runs its setup once; later calls return at once. A failure is rethrown as a plain
        /// Exception whose text carries the inner message.
        /// </summary>
        public static void Initialize()
        {
            try 
            {
                if (IsInitialized) 
                {
                    return;
                }

                HeaderFont = new Font(Control.DefaultFont, FontStyle.Bold);
                NormalFont = new Font(Control.DefaultFont, FontStyle.Regular);

                MiscMsgs = new TreeNode("Miscellaneous Information");
                MiscMsgs.NodeFont = HeaderFont;

                IsInitialized = true;
            }
            catch (System.Exception e)
            {
                SaveException(e);
                throw new Exception("Unable to initialize the message window." + "\n\n" + e.Message);
            }
        }


        /// <summary>
        /// Only the first non-null control is taken; later calls return without changing anything.
        /// NormalColor is read from the control here, before any node is added. If configuring
        /// throws, the exception is swallowed and IsConnected stays false.
        /// </summary>
        public static void ConnectTo(TreeView TreeViewCtl)
        {
            Initialize();

            try
            {
                if (TreeViewCtl == null || IsConnected) 
                {
                    return;
                }

                Viewer = TreeViewCtl;

                TreeViewCtl.BeginUpdate();
                TreeViewCtl.Font = HeaderFont;
                NormalColor = TreeViewCtl.ForeColor;
                TreeViewCtl.CheckBoxes = false;
                TreeViewCtl.Scrollable = true;
                TreeViewCtl.Sorted = false;
                TreeViewCtl.LabelEdit = false;
                TreeViewCtl.Name = "Name";
                TreeViewCtl.Text = "Text";
                TreeViewCtl.ShowLines = false;
                TreeViewCtl.ExpandAll();
                TreeViewCtl.EndUpdate();

                // These handlers supply Ctrl+C copy, the F1 bookmark menu and right-click actions.
                TreeViewCtl.KeyUp += new KeyEventHandler(Viewer_KeyUp);
                TreeViewCtl.NodeMouseClick += new TreeNodeMouseClickEventHandler(TreeViewCtl_NodeMouseClick);

                IsConnected = true;
            }
            catch
            {
                
            }
        }


        /// <summary>
        /// Only the flag is cleared: Viewer and the event handlers stay in place, so Add still
        /// writes to the control while BeginUpdate, EndUpdate and Visible return early.
        /// </summary>
        public static void Disconnect()
        {
            IsConnected = false;
        }


        /// <summary>
        /// A null or empty list is ignored and leaves images disabled. The list is assigned to
        /// Viewer, so ConnectTo must come first; otherwise the access throws, the catch drops it
        /// and EnableImages stays false.
        /// </summary>
        public static void SetImages(ImageList list)
        {
            try 
            {
                if (list == null || list.Images == null || list.Images.Count <= 0) 
                {
                    return;
                }

                Viewer.ImageList = list;
                nImages = list.Images.Count;
                EnableImages = true;
            }
            catch
            {

            }
        }


		/// <summary>
		/// Right-click only: the node's Tag, the message link set in Add, is passed to
		/// ActionMgr.Execute, and when that returns true the tag is replaced by -1.
		/// </summary>
		internal static void TreeViewCtl_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
		{
			if (e.Button == MouseButtons.Right) 
			{
				TreeNode node = e.Node;

				if (node != null && node.Tag != null) 
				{
					if (ActionMgr.Execute(node.Tag)) 
					{
						node.Tag = -1;
					}
				}
			}
		}
        

        /// <summary>
        /// Ctrl+C copies the selected line's text after an OK/Cancel confirmation; any exception on
        /// the way is swallowed.
        /// </summary>
        private static void Viewer_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Control == true && e.KeyCode == Keys.C)
            {
                // copy selected node text to clipboard
                try
                {
                    TreeNode node = Viewer.SelectedNode;

                    if (node != null)
                    {
                        string s = node.Text;

                        if (!string.IsNullOrEmpty(s))
                        {
                            DialogResult result = MessageBox.Show("Copy text to clipboard?" + "\n\n" + "Text:" + "\n\n" + s, "Confirm Action", MessageBoxButtons.OKCancel);

                            if (result == DialogResult.OK)
                            {
                                Clipboard.SetText(s);
                            }
                        }
                    }
                }
                catch
                {
                }
                return;
            }
            // F1 lists the names from BookmarkMgr in a context menu near the control's top-left
            // corner, and choosing one runs Bookmark_Click; with no bookmarks nothing is shown.
            if (e.KeyCode == Keys.F1)
            {
                // Bring up a context menu choice to use for the rest of the session of available
                // bookmarks

                System.Collections.ArrayList names = BookmarkMgr.GetNames();

                if (names != null && names.Count > 0)
                {
                    ContextMenu menu = new ContextMenu();

                    foreach (object name in names)
                    {
                        MenuItem item = new MenuItem((string)name);

                        item.Click += new EventHandler(Bookmark_Click);
                        menu.MenuItems.Add(item);
                    }

                    menu.Show(Viewer, new Point(10, 10));

                    ToolStripDropDownMenu StripMenu = new ToolStripDropDownMenu();

                    StripMenu.AutoSize = true;
                    StripMenu.Enabled = true;
                }

                return;
            }

            return;
        }


        /// <summary>
        /// The bookmark is looked up by the menu item's text; a missing entry or a negative line
        /// does nothing. Viewer.Nodes is indexed directly, so a bookmark line past the end of the
        /// node list throws and the catch drops it.
        /// </summary>
        private static void Bookmark_Click(object sender, EventArgs e)
        {
            try 
            {
                if (sender == null || AutoBookmarks == false) 
                {
                    return;
                }

                MenuItem item = (MenuItem)sender;
                BookmarkInfo info = BookmarkMgr.Find(item.Text);

                if (info == null || info.Line < 0) 
                {
                    return;
                }

                // Set current item to be near the top of the visible nodes of the Viewer

                int EnsureVisibleIndex = info.Line + Viewer.VisibleCount - 1;

                if (EnsureVisibleIndex < info.Line) 
                {
                    EnsureVisibleIndex = info.Line;
                }
                else if (EnsureVisibleIndex >= nNodes)
                {
                    EnsureVisibleIndex = nNodes - 1;
                }

                if (EnsureVisibleIndex < 0) 
                {
                    EnsureVisibleIndex = 0;
                }

                // Showing the bookmark first and then the node a page below scrolls the tree down
                // until the bookmarked line sits near the top of the view.
                Viewer.Nodes[info.Line].EnsureVisible();
                Viewer.Nodes[EnsureVisibleIndex].EnsureVisible();
            }
            catch
            {
            }
        }

        // ------------------------ public methods ----------------------------


        private static int nNodes
        {
            // Root node count, or 0 before a control is attached.
            get
            {
                if (Viewer == null || Viewer.Nodes == null)
                    return 0;
                else
                    return Viewer.Nodes.Count;
            }
        }
        


        /// <summary>
        /// Shaped like an event handler for MsgEventArgs; unlike the other overload, an exception
        /// escaping it is shown to the user in a message box.
        /// </summary>
        public static void Add(object sender, MsgEventArgs args)
        {
            try
            {
                Add(args);
            }
            catch (System.Exception e)
            {
                SaveException(e);
                MessageBox.Show("Error adding message. " + e.Message);
            }
        }


        private static void UpdateHistory(MsgEventArgs args)
        {
            if (args == null)
            {
                return;
            }
        }


        private delegate void AddWorker_Delegate(MsgEventArgs o);


        /// <summary>
        /// Called off the UI thread, it queues itself with BeginInvoke and returns at once, so
        /// messages appear asynchronously in posting order. The commands ClearAll, BeginUpdate,
        /// EndUpdate, Update, NonVisible and Visible are handled before the text check, so a
        /// command message needs no text.
        /// </summary>
        public static void Add(MsgEventArgs o)
		{
			if (!IsInitialized || Viewer == null) 
			{
				return;
			}

			if (Viewer.InvokeRequired) 
			{
				Viewer.BeginInvoke(new AddWorker_Delegate(Add), new object[]{o});
				return;
			}

            if (o == null) 
            {
                return;
            }

            UpdateHistory(o);

            if (o.cmd == MsgCmd.ClearAll) 
            {
                ClearAll();
                return;
            }

            if (o.cmd == MsgCmd.BeginUpdate) 
            {
                BeginUpdate();
                return;
            }

            if (o.cmd == MsgCmd.EndUpdate) 
            {
                EndUpdate();
                return;
            }

            if (o.cmd == MsgCmd.Update) 
            {
                Update();
                return;
            }

            if (o.cmd == MsgCmd.NonVisible || o.cmd == MsgCmd.Visible) 
            {
                Visible(o.cmd);
                return;
            }

            if (string.IsNullOrEmpty(o.msg)) 
            {
                return;
            }

            try
            {
                TreeNode node = new TreeNode(o.msg);

				// The link travels in Tag to every line node, where it later drives the
				// right-click action and the icon choice.
				node.Tag = o.link;

                // A non-null NodeFont is the bold marker; the line-adding overload turns it into
                // HeaderFont on each line.
                if (o.bold) 
                {
                    node.NodeFont = HeaderFont;
                }

                switch (o.mct)
                {
                    case MsgCategory.Category:
                        node.ForeColor = CategoryColor;
                        break;

                    case MsgCategory.Error:
                        node.ForeColor = ErrorColor;
                        break;

                    case MsgCategory.Caution:
                        node.ForeColor = CautionColor;
                        break;

                    case MsgCategory.Gray:
                        node.ForeColor = DebugColor;
                        break;

                    // Debug messages return here before being added, so they never reach the view.
                    case MsgCategory.Debug:
                        node.ForeColor = DebugColor;
                        return; // hide these messages

                    case MsgCategory.Hint:
                        node.ForeColor = HintColor;
                        break;

                    // Info, Status and User keep the node's default color.
                    case MsgCategory.Info:
                        break;

                    case MsgCategory.Status:
                        break;

                    case MsgCategory.User:
                        break;
                }

				string TimeStamp = "";

				// The stamp uses the time carried by the message, so a queued message keeps its
				// original time.
				if (AutoTimeStamp) 
				{
					if (ShowTimeStampMs)
					{
						TimeStamp = o.time.ToString(TimeStampFormatMs);
					}
					else
					{
						TimeStamp = o.time.ToString(TimeStampFormat);
					}
				}

                Add(node, TimeStamp);

                // Inside a BeginUpdate batch the repaint is skipped; the final EndUpdate lets the
                // control redraw.
                if (!UpdateBlocked)
                {
                    Update();
                }
            }
            catch (Exception e)
            {
                SaveException(e);
            }
        }


        private delegate void Add_Delegate(TreeNode Msg, string TimeStamp);


        /// <summary>
        /// Splits the message into lines and adds each as its own root node, copying color and tag,
        /// setting the font and prefixing the same timestamp. Called off the UI thread, it re-posts
        /// itself.
        /// </summary>
        private static void Add(TreeNode Msg, string TimeStamp)
        {
            if (Msg == null)
            {
                return;
            }

            if (string.IsNullOrEmpty(Msg.Text))
            {
                return;
            }

            if (Viewer.InvokeRequired)
            {
                Viewer.BeginInvoke(new Add_Delegate(Add), new object[] { Msg, TimeStamp });
                return;
            }

            try
            {
                Color SavedColor = Msg.ForeColor;
                string[] Lines = Msg.Text.Split(LineSeparators, StringSplitOptions.RemoveEmptyEntries);

                if (Lines.Length == 0)
                {
                    return;
                }

                // With AutoIndent, later lines are padded to the first line's indentation, capped
                // at the length of the spaces constant. Example: first line '  Totals:' has 2
                // leading blanks, so a later 'sum 5' becomes '  sum 5', while '    sum 5' already
                // has 4 and stays. The first line is never changed.
                string BestLeadingWhitespace = "";

                if (Lines.Length > 1)
                {
                    string AllWhitespace = "                  ";
                    int nLW = NumLeadingWhitespace(Lines[0]);

                    if (nLW > 0)
                    {
                        if (nLW < AllWhitespace.Length)
                        {
                            BestLeadingWhitespace = AllWhitespace.Substring(0, nLW);
                        }
                        else
                        {
                            BestLeadingWhitespace = AllWhitespace;
                        }
                    }
                }

				int nBestLeadingWhitespace = BestLeadingWhitespace.Length;
                TreeNode LastNode = null;
				int i;

				for (i = 0; Lines != null && i < Lines.Length; ++i)
				{
					string Line = Lines[i];

                    if (AutoIndent && i > 0)
                    {
                        // not a top-level message
                        if (NumLeadingWhitespace(Line) < nBestLeadingWhitespace)
                        {
                            // but does not explicity specify leading indentation characters
                            Line = BestLeadingWhitespace + Line;
                        }
                    }

                    TreeNode node = new TreeNode();

					node.Tag = Msg.Tag;
                    node.ForeColor = SavedColor;

                    if (Msg.NodeFont != null)
                    {
                        node.NodeFont = HeaderFont;
                    }
                    else
                    {
                        node.NodeFont = NormalFont;
                    }

                    // The timestamp goes before any padding, so every line of a message shows the
                    // same stamp.
                    node.Text = TimeStamp + Line;

                    // Icons are set only for linked messages with enough images: errors get index
                    // 3 when at least 4 images exist, cautions index 2 when at least 3 exist, and
                    // any other case, including an error with too few images, index 1 when at
                    // least 2 exist.
                    if (Msg.Tag != null && EnableImages && nImages > 0)
                    {
                        if (node.ForeColor == ErrorColor && nImages >= 4)
                        {
							node.SelectedImageIndex = node.ImageIndex = 3;
						}
						else if (node.ForeColor == CautionColor && nImages >= 3)
						{
							node.SelectedImageIndex = node.ImageIndex = 2;
						}
						else if (node.ForeColor == NormalColor && nImages >= 2)
						{
							node.SelectedImageIndex = node.ImageIndex = 1;
						}
						else if (nImages >= 2)
						{
							node.SelectedImageIndex = node.ImageIndex = 1;
						}
					}

					int AddedIndex = Viewer.Nodes.Add(node);

                    // Each bold line becomes a bookmark named by the whole message text at its
                    // node index, so a bold multi-line message registers one bookmark per line
                    // under the same name.
                    if (node.NodeFont == HeaderFont && AddedIndex >= 0 && AutoBookmarks) 
                    {
                        BookmarkMgr.Add(new BookmarkInfo(Msg.Text, AddedIndex));
                    }

                    LastNode = node;
				}

                // i counts the lines added; the last of them is scrolled into view.
                if (i > 0) 
                {
                    EnsureVisibleWithoutScrolling(LastNode);
                }
            }
            catch (System.Exception e)
            {
                SaveException(e);
            }
        }
        

		/// <summary>
		/// EnsureVisible can scroll the tree sideways to reach a long line; when icons are on,
		/// WM_HSCROLL with SB_LEFT scrolls the view back to its left edge.
		/// </summary>
		private static void EnsureVisibleWithoutScrolling(TreeNode node)
		{
			try 
			{
				node.EnsureVisible();

				if (EnableImages && nImages > 0) 
				{
					SendMessage(Viewer.Handle, WM_HSCROLL, SB_LEFT, 0);
				}
			}
			catch (System.Exception e)
			{
				SaveException(e);
			}
		}


		/// <summary>
		/// TrimStart(null) strips all leading white-space characters, each counting as one: "\t  x"
		/// gives 3. A null string throws inside and yields 0.
		/// </summary>
		private static int NumLeadingWhitespace(string s)
		{
			try 
			{
				string trimmed = s.TrimStart(null);
				return s.Length - trimmed.Length;
			}
			catch
			{

			}

			return 0;
		}


        /// <summary>
        /// Wraps Clear in a batch so the control redraws once.
        /// </summary>
        public static void ClearAll()
        {
            BeginUpdate();
            Clear();
            EndUpdate();
        }


        /// <summary>
        /// Bookmarks are cleared first, even before the initialization check, because they hold
        /// indices of nodes about to be removed.
        /// </summary>
        public static void Clear()
        {
            BookmarkMgr.Clear();

            if (!IsInitialized)
            {
                return;
            }

            if (Viewer.InvokeRequired)
            {
                Viewer.BeginInvoke(new Clear_Delegate(Clear));
                return;
            }

            Viewer.Nodes.Clear();
        }


        private delegate void Clear_Delegate();


        private delegate void Collapse_Delegate();


        /// <summary>
        /// Errors from Collapse are swallowed so that EndUpdate still runs and the batch count
        /// stays balanced; Update then forces the repaint.
        /// </summary>
        public static void CollapseAll()
        {
            BeginUpdate();

            try 
            {
                Collapse();
            }
            catch
            {
            }

            EndUpdate();
            Update();
        }


        private static void Collapse()
        {
            if (!IsInitialized)
            {
                return;
            }

            if (Viewer.InvokeRequired)
            {
                Viewer.BeginInvoke(new Collapse_Delegate(Collapse));
                return;
            }

            Viewer.CollapseAll();
        }


        private delegate void ScrollToLast_Delegate();


        /// <summary>
        /// Makes the newest line visible; an empty view does nothing.
        /// </summary>
        public static void ScrollToLast()
        {
            try 
            {
                if (!IsInitialized) 
                {
                    return;
                }

                if (Viewer.InvokeRequired)
                {
                    Viewer.BeginInvoke(new ScrollToLast_Delegate(ScrollToLast));
                    return;
                }

                int last = Viewer.Nodes.Count;

                if (last > 0) 
                {
                    Viewer.Nodes[last - 1].EnsureVisible();
                }
            }
            catch (System.Exception e)
            {
                SaveException(e);
            }
        }


        private delegate void Expand_Delegate(MsgClass mClass);


        /// <summary>
        /// Expands the header node for the class inside a batch, in the same pattern as
        /// CollapseAll.
        /// </summary>
        public static void Expand(MsgClass mClass)
        {
            BeginUpdate();

            try 
            {
                _ExpandMsgs(mClass);
            }
            catch
            {
            }

            EndUpdate();
            Update();
        }


        private static void _ExpandMsgs(MsgClass mClass)
        {
            if (!IsInitialized)
            {
                return;
            }

            if (Viewer.InvokeRequired)
            {
                Viewer.BeginInvoke(new Expand_Delegate(_ExpandMsgs), new object[] { mClass });
                return;
            }

            // GetHeader maps every class to the same node.
            TreeNode header = GetHeader(mClass);

            if (header != null)
            {
                header.Expand();
            }
        }


        private delegate void Update_Delegate();


        /// <summary>
        /// Unlike the other view commands, the cross-thread path waits with EndInvoke, so the
        /// caller blocks until the UI thread has run the repaint.
        /// </summary>
        public static void Update()
        {
            try
            {
                if (!IsInitialized)
                {
                    return;
                }

                if (Viewer.InvokeRequired)
                {
                    try
                    {
                        IAsyncResult Result = Viewer.BeginInvoke(new Update_Delegate(Update));
                        Viewer.EndInvoke(Result);
                    }
                    catch (System.Exception e)
                    {
                        SaveException(e);
                    }

                    return;
                }

                // Control.Update paints invalidated areas now instead of waiting for the message
                // loop.
                Viewer.Update();
            }
            catch (System.Exception e)
            {
                SaveException(e);
            }
        }


        /// <summary>
        /// Nesting depth of BeginUpdate calls; only the outermost pair reaches the control.
        /// </summary>
        public static int nBeginUpdatesCount = 0;


        private delegate void BeginUpdate_Delegate();


        /// <summary>
        /// The first call suspends drawing and sets UpdateBlocked, later calls only increment the
        /// count; a negative count is reset to 0 first. Ignored unless connected.
        /// </summary>
        public static void BeginUpdate()
        {
            try 
            {
                if (!IsInitialized || !IsConnected) 
                {
                    return;
                }

                if (Viewer.InvokeRequired)
                {
                    Viewer.BeginInvoke(new BeginUpdate_Delegate(BeginUpdate));
                    return;
                }

                if (nBeginUpdatesCount < 0)
                {
                    nBeginUpdatesCount = 0;
                }

                if (nBeginUpdatesCount == 0)
                {
                    Viewer.BeginUpdate();
                    UpdateBlocked = true;
                }

                ++nBeginUpdatesCount;
            }
            catch (System.Exception e)
            {
                SaveException(e);
            }
        }


        private delegate void EndUpdate_Delegate();


        /// <summary>
        /// Decrements the count and resumes drawing only when it reaches 0; an unmatched call at 0
        /// does nothing. Example: Begin, Begin, End leaves the count at 1 and drawing still
        /// suspended.
        /// </summary>
        public static void EndUpdate()
        {
            try
            {
                if (!IsInitialized || !IsConnected) 
                {
                    return;
                }

                if (Viewer.InvokeRequired)
                {
                    Viewer.BeginInvoke(new EndUpdate_Delegate(EndUpdate));
                    return;
                }

                if (nBeginUpdatesCount > 0)
                {
                    --nBeginUpdatesCount;

                    if (nBeginUpdatesCount == 0)
                    {
                        Viewer.EndUpdate();
                        UpdateBlocked = false;
                    }
                }
            }
            catch (System.Exception e)
            {
                SaveException(e);
            }
        }


        private delegate void Visible_Delegate(MsgCmd mCmd);


        /// <summary>
        /// Shows or hides the whole control; any other command is ignored.
        /// </summary>
        private static void Visible(MsgCmd mCmd)
        {
            if (!IsInitialized || !IsConnected) 
            {
                return;
            }

            if (Viewer.InvokeRequired)
            {
                Viewer.BeginInvoke(new Visible_Delegate(Visible), new object[] { mCmd });
                return;
            }

            if (mCmd == MsgCmd.NonVisible)
            {
                Viewer.Visible = false;
                return;
            }

            if (mCmd == MsgCmd.Visible)
            {
                Viewer.Visible = true;
                return;
            }

            // else do nothing
        }
        

		/// <summary>
		/// Every MsgClass value, listed or not, falls to the same case and returns MiscMsgs, which
		/// is null before Initialize.
		/// </summary>
		public static TreeNode GetHeader(MsgClass mClass)
        {
            TreeNode node = null;

            try 
            {
                switch (mClass)
                {
                    default:
                    case MsgClass.Generic:
                        node = MiscMsgs;
                        break;
                }
            }
            catch (System.Exception e)
            {
                SaveException(e);
            }

            return node;
        }


        // save the activity window to a file
        public static void Save(string FileName)
        {
            // Appends by default, keeping earlier saves in the file.
            Save(FileName, true);
        }


        // save the activity window to a file
        public static void Save(string FileName, bool bAppend)
        {
            // Writes each root node's text on its own line, then a line holding one space that
            // separates successive saves in append mode. FileShare.ReadWrite lets other processes
            // keep the file open. Errors opening or writing reach the caller; only errors while
            // closing are swallowed.
            FileStream fs = null;
            StreamWriter sw = null;

            try
            {
                FileMode Mode = bAppend ? FileMode.Append : FileMode.Create;

                fs = new FileStream(FileName, Mode, FileAccess.Write, FileShare.ReadWrite);
                sw = new StreamWriter(fs);

                foreach (TreeNode node in Viewer.Nodes)
                {
                    sw.WriteLine(node.Text);
                }

                sw.WriteLine(" ");
            }
            finally
            {
                try
                {
                    if (sw != null)
                    {
                        sw.Flush();
                        sw.Close();
                    }
                }
                catch
                {
                }

                try
                {
                    if (fs != null)
                    {
                        fs.Close();
                    }
                }
                catch
                {
                }
            }
        }        
    }
}
