using System;
using System.Collections;
using System.Management;

// Basic ManagementObjectSearcher wrapper
public class SimpleWmiQuery
{
  ObjectQuery            ObjQuery;
  ManagementObjectSearcher ObjSearcher;
  ManagementObjectCollection ObjCollection;
  ManagementObject          Obj;
  ArrayList ObjArray;
  int Status;
  string Error;
  public DateTime StartingTime;
  public DateTime st;

  // Constructor of this class.
  public SimpleWmiQuery()
  {
    // Setting all main objects of this class to NULL value.
    ObjQuery = null;
    ObjSearcher = null;
    ObjCollection = null;
    ObjArray = null;

    // Starting timestamp.
    StartingTime = DateTime.Now;

    // Few operating parameters.
    Status = 7;
    Error = ""; // Empty string.
  }

  // Method for query to the system (any query in form of "SELECT *" will be fine).
  public bool Query(string QueryString)
  {
    try
    {
      // Resetting all object pointers.
      ObjQuery = null;
      ObjSearcher = null;
      ObjCollection = null;
      ObjArray = null;
      Status = 6; /* Starting... */
      Error = ""; // Empty string.

      // No query - nothing to do. Sorry.
      if (string.IsNullOrEmpty(QueryString))
      {
        // Nothing to do. All objects must be equal to NULL.
        return false;
      }
      Status = 5; /* Setting the query string for ObjQuery object. */

      // Passing the string to WMI object query.
      ObjectQuery q = new ObjectQuery(QueryString);
      ObjQuery = q;
      if (q == null)
      {
        return false;
      }
      Status = 4; /* Initiating ObjSearcher object. */

      // Using WMI query object to create WMI object searcher.
      ManagementObjectSearcher s = new ManagementObjectSearcher(q);
      ObjSearcher = s;
      if (s == null)
      {
        // Bad. Now we are in big trouble.
        return false;
      }
      Status = 3; /* Initiating ObjCollection object. */

      // Is it what we need?
      ManagementObjectCollection c = s.Get();
      ObjCollection = c;
      if (c == null)
      {
        // I don't know what to do. Perhaps WMI is broken.
        return false;
      }
      Status = 2; /* Initiating ObjArray object. */

      // We should preserve the whole collection in an array.
      // Creating new ArrayList object.
      ArrayList a = new ArrayList();
      ObjArray = a;
      if (a == null)
      {
        // Out of memory for such an array.
        return false;
      }
      Status = 1; /* Checking the results. */

      // How many collective items we have in the array?
      if (ObjCollection.Count > 0)
      {
        // We have some items. If there are too many of items
        // we should thank GC for this. Also we should say goodbye to
        // system performance. Something will hang.

        Status = 0;

        // Copying `ObjCollection` to the local collection array.
        foreach (ManagementObject ob in ObjCollection)
        {
          ObjArray.Add(ob);
        }
      }
      return true;
    }
    catch (Exception e)
    {
      string msg = e.Message;
      Error = msg;
      if (msg != null)
      {
        Error = Error.Trim();
      }
    }
    return false;
  }

  // Getting operating status number.
  public Int32 QueryStatus()
  {
    return Status;
  }

  // Getting an error message (if any).
  public string QueryError()
  {
    return Error;
  }

  // How many elements (records) we have in the array.
  public Int32 Count()
  {
    try
    {
      ArrayList a = ObjArray;
      if (a != null)
      {
        return a.Count;
      }
    }
    catch (Exception)
    {
      // Exception occurred on null pointer reference (or something like this).
    }
    return 0;  // Nothing
  }

  // Selecting singular object from the object array by number.
  // Never use this function without preliminary check of
  // record size (using `Count()` function).
  public bool SelectItem(Int32 number)
  {
    try
    {
      if (ObjArray != null)
      {
        int max = Count();
        if (number >= 0 && number < max)
        {
          Obj = (ManagementObject)ObjArray[number];
          return true;
        }
      }
    }
    catch (Exception)
    {
      // Exception occurred on null pointer reference (or something like this).
    }
    return false;
  }

  // Getting object values by its name.
  public string Value(string Name)
  {
    try
    {
      if (ObjCollection != null && Obj != null && !string.IsNullOrEmpty(Name))
      {
        object ob = Obj[Name];
        if (ob != null)
        {
          string s = ob.ToString();

          // Cleanup.
          if (!string.IsNullOrEmpty(s))
          {
            s = s.Trim();
          }
          if (!string.IsNullOrEmpty(s))
          {
            // Got it.
            return s;
          }
        }
      }
    }
    catch (Exception) { }
    return null;
  }

  // Fixing current datetime for the beginning of script.
  public void Start()
  {
    StartingTime = DateTime.Now;
  }

  // Ending timestamp and getting milliseconds passed.
  public double End()
  {
    return DateTime.Now.Subtract(StartingTime).TotalMilliseconds;
  }
}
