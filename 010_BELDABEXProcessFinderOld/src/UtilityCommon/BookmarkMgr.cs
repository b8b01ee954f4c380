using System.Collections;


namespace UtilityCommon
{
	public class BookmarkInfo
	{
		public string Name {get; private set;}  // this bookmark's name
		public int Line {get; private set;}     // the line this bookmark is at (-1 is undefined)


		public BookmarkInfo()
		{
			Name = null;
			Line = -1;
		}


		public BookmarkInfo(string _Name, int _Line)
		{
			Name = _Name;
			Line = _Line;
		}
	}


	/// <summary>
	/// Used only for message type bookmark windows.
	/// These bookmarks are created automatically when something is written using the MsgWdw.
	/// Only messages with larger type bold fonts are added, and they tend to be messages
	/// with some sort of a title structure in their formatting.
	/// </summary>
	public static class BookmarkMgr
	{
		private static ArrayList Bookmarks;

        static BookmarkMgr()
        {
            Bookmarks = new ArrayList(50);
        }


        /// <summary>
        /// Resets the list of bookmarks to be empty.  Does not verify that reseting bookmarks is safe.
        /// These bookmarks due not exist outside the memory of the application during runtime.
        /// </summary>
        public static void Clear()
        {
            if (Bookmarks != null)
            {
                Bookmarks.Clear();
            }
        }


        /// <summary>
        /// Finds the provided bookmark name in the list of bookmarks.  Search key is done in case
        /// insensitive fashion. 
        /// </summary>
        /// <param name="SearchKey">Provides bookmark name to look for.</param>
        /// <returns></returns>
        public static BookmarkInfo Find(string SearchKey)
        {
            if (!string.IsNullOrEmpty(SearchKey))
            {
                int i = 0;

                foreach (BookmarkInfo b in Bookmarks)
                {
                    if (string.Compare(SearchKey, b.Name, true) == 0)
                    {
                        return b;
                    }

                    ++i;
                }
            }

            return null;
        }


        /// <summary>
        /// Add a bookmark to the list of bookmarks.
        /// </summary>
        /// <param name="bm">The provide bookmark.</param>
        /// <returns>True if successful, false if duplicate name.</returns>
        public static bool Add(BookmarkInfo bm)
        {
            try
            {
                if (Bookmarks == null)
                {
                    Bookmarks = new ArrayList();
                }

                if (Find(bm.Name) == null)
                {
                    if (Bookmarks.Add(bm) >= 0)
                    {
                        return true;
                    }
                }
            }
            catch
            {
            }

            return false;
        }


        public static ArrayList GetNames()
        {
            ArrayList names = new ArrayList();

            if (Bookmarks != null)
            {
                foreach (BookmarkInfo info in Bookmarks)
                {
                    names.Add(info.Name);
                }
            }

            return names;
        }
	}
}
