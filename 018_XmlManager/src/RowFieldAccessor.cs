/*
 * Extension methods on DataRow that read a column by name into typed values and write values back.
 * Most readers follow one path: check the row and the name, fetch the value through the row's
 * string indexer, and rewrap the ArgumentException that a missing column raises. They then treat
 * null, DBNull or empty text as absent, and either return the caller's default or throw when no
 * default was given. The numeric, bool and version readers parse the value's ToString text rather
 * than its stored type, so text columns and typed columns read the same way. The bool and integer
 * writers store text through SetString, which those parsing readers can read back.
 */
using System;
using System.Linq;
using System.Data;

public static class RowFieldAccessor
{

    /// <summary>
    /// Returns false instead of throwing for a null row, a null column collection or an empty name,
    /// so it can be used as a check before the readers below, which throw in those cases.
    /// </summary>
    public static bool ColumnExists(this DataRow row, string columnName)
    {
        if((row == null) || (row.Table.Columns == null) || (string.IsNullOrEmpty(columnName)))
            return false;
        return row.Table.Columns.Contains(columnName);
    }

    // returns false if not contained or DBNull
    public static bool HasNonNullValue(this DataRow row, string columnName)
    {
        if(row == null) return false;
        if(string.IsNullOrEmpty(columnName)) return false;

        object o;
        // A missing column makes the indexer throw ArgumentException, and catching it turns the
        // lookup into a plain false, so callers need not call ColumnExists first.
        try
        {
            o = row[columnName];
        }
        catch (ArgumentException)
        {
            return false;
        }

        if(o == null) return false;
        // The exact-type comparison is enough because DBNull is sealed. A column holding an empty
        // string still counts as having a value here, unlike in the numeric readers, which treat
        // empty text as absent.
        return o.GetType() != dbNullType;
    }

    /// <summary>
    /// Cached Type of DBNull. The readers other than GetValue compare a fetched value's runtime
    /// type with it to detect a database null.
    /// </summary>
    private static Type dbNullType = typeof(DBNull);

    /// <summary>
    /// Gives the same results as HasNonNullValue, but tests the column collection first. Its string
    /// indexer returns null for an unknown name, so the usual missing-column case returns before
    /// the row indexer can throw.
    /// </summary>
    public static bool HasColumnValue(this DataRow row, string columnName)
    {
        if((row == null) || (string.IsNullOrEmpty(columnName)))
            return false;
        if(row.Table.Columns[columnName] == null)
            return false;

        object o;
        try
        {
            o = row[columnName];
        }
        catch (ArgumentException)
        {
            return false;
        }

        if(o == null) return false;
        return o.GetType() != dbNullType;
    }

    /// <summary>
    /// Returns the stored object unchanged, so a null field comes back as DBNull.Value rather than
    /// null; GetValueOr maps that to a default.
    /// </summary>
    public static object GetValue(this DataRow row, string columnName)
    {
        if((row == null) || (string.IsNullOrEmpty(columnName)))
            throw new ArgumentNullException("row or columnName");

        object retVal;

        try
        {
            retVal = row[columnName];
        }
        catch(ArgumentException x)
        {
            // Rewraps the error as a plain Exception naming the column and keeps the
            // ArgumentException as its inner exception; the readers below use the same message.
            throw new Exception("Failed to get value of column '" + columnName + "'", x);
        }

        return retVal;
    }

    /// <summary>
    /// Unlike the typed readers, this accepts a null defaultValue and simply returns it, so a
    /// DBNull field can be turned into a real null.
    /// </summary>
    public static object GetValueOr(this DataRow row, string columnName, object defaultValue)
    {
        if((row == null) || (string.IsNullOrEmpty(columnName)))
            throw new ArgumentNullException("row or columnName");

        object o;

        try
        {
            o = row[columnName];
        }
        catch(ArgumentException x)
        {
            throw new Exception("Failed to get value of column '" + columnName + "'", x);
        }

        if((o == null) || (o.GetType() == dbNullType))
            return defaultValue;

        return o;
    }

    /// <summary>
    /// A null defaultValue marks the column as required. DBNull with default "n/a" returns "n/a",
    /// and DBNull with default null throws. An empty string with default "n/a" returns "n/a", while
    /// an empty string with default null returns the empty string rather than throwing.
    /// </summary>
    public static string GetStringOr(this DataRow row, string columnName, string defaultValue)
    {
        if((row == null) || (string.IsNullOrEmpty(columnName)))
            throw new ArgumentNullException("row or columnName");

        object o;

        try
        {
            o = row[columnName];
        }
        catch(ArgumentException x)
        {
            throw new Exception("Failed to get value of column '" + columnName + "'", x);
        }

        if((o == null) || (o.GetType() == dbNullType))
        {
            if(defaultValue == null)
                throw new Exception("Failed to get value of column '" + columnName + "'");
            return defaultValue;
        }

        string s = o.ToString();
        if(! string.IsNullOrEmpty(s))
            return s;
        if(defaultValue == null)
            return s;

        return defaultValue;
    }

    /// <summary>
    /// Accepts only a value whose runtime type is exactly DateTime and never parses text. A date
    /// held as a string therefore fails, with a message naming its type, System.String. Null and
    /// DBNull return defaultValue, or throw when it has no value.
    /// </summary>
    public static DateTime GetDateTime(this DataRow row, string columnName, DateTime? defaultValue)
    {
        if((row == null))
            throw new ArgumentNullException("row");
        if(string.IsNullOrEmpty(columnName))
            throw new ArgumentNullException("columnName");

        object o;
        Type type0;

        try
        {
            o = row[columnName];
        }
        catch(ArgumentException x)
        {
	       throw new Exception("Failed to get value of column '" + columnName +  "'", x);
        }

        if(o == null)
        {
            if(! defaultValue.HasValue)
                throw new Exception("Failed to get value of column '" + columnName +  "'");
            return defaultValue.Value;
        }

        type0 = o.GetType();

        if(type0 == dbNullType)
        {
            if(! defaultValue.HasValue)
                throw new Exception("Failed to get value of column '" + columnName +  "'");
            return defaultValue.Value;
        }

        if(type0 == dateTimeType)
        {
            try
            {
                return (DateTime) o;
            }
            catch(Exception x)
            {
                throw new Exception("Failed to get value of column '" + columnName +  "'", x);
            }
        }

        throw new Exception(   "Failed to get value (type0: "
	       + (type0 == null ? null : type0.ToString())
	       + ") of column '" + columnName + "'");
    }


    /// <summary>
    /// Cached Type compared against the stored value's runtime type in GetDateTime.
    /// </summary>
    private static Type dateTimeType = typeof(DateTime);

    /// <summary>
    /// Parses the text with bool.Parse, so only "True" or "False" in any letter case is accepted.
    /// "1", "yes" or any other text throws, with the parse error kept as the inner exception. Null,
    /// DBNull and empty text return defaultValue, or throw when it has no value.
    /// </summary>
    public static bool GetBoolOr(this DataRow row, string columnName, bool? defaultValue)
    {
        if((row == null))
            throw new ArgumentNullException("row");
        if(string.IsNullOrEmpty(columnName))
            throw new ArgumentNullException("columnName");

        string s;
        object o;

        try
        {
            o = row[columnName];
        }
        catch(ArgumentException x)
        {
	       throw new Exception("Failed to get value of column '" + columnName +  "'", x);
        }

        if((o == null) || (o.GetType() == dbNullType))
        {
            if(! defaultValue.HasValue) 
                throw new Exception("Failed to get value of column '" + columnName +  "'");
            return defaultValue.Value;
        }

        s = o.ToString();

        if(string.IsNullOrEmpty(s)) 
        {
            if(! defaultValue.HasValue) 
                throw new Exception("Failed to get value of column '" + columnName +  "'");
            return defaultValue.Value;
        }

        try
        {
            return bool.Parse(s);
        }
        catch(Exception x)
        {
	       throw new Exception("Failed to get value of column '" + columnName +  "'", x);
        }
    }

    /// <summary>
    /// Differs from GetBoolOr in two steps. The text is trimmed first, so whitespace-only text
    /// counts as empty and uses the default. "1" and "0" are mapped before bool.Parse runs. Traced:
    /// " 1 " gives true, "false" gives false and "2" throws.
    /// </summary>
    public static bool GetBool(this DataRow row, string columnName, bool? defaultValue)
    {
        if((row == null))
            throw new ArgumentNullException("row");
        if(string.IsNullOrEmpty(columnName))
            throw new ArgumentNullException("columnName");

        object o;
        string s = default(string);

        try
        {
            o = row[columnName];
        }
        catch(ArgumentException x)
        {
	       throw new Exception("Failed to get value of column '" + columnName +  "'", x);
        }

        if((o == null) || (o.GetType() == dbNullType))
        {
            if(! defaultValue.HasValue) 
                throw new Exception("Failed to get value of column '" + columnName +  "'");
            return defaultValue.Value;
        }

        s = o.ToString();

        if(s != null) 
            s = s.Trim();

        if(string.IsNullOrEmpty(s)) 
        {
            if(! defaultValue.HasValue) 
                throw new Exception("Failed to get value of column '" + columnName +  "'");
            return defaultValue.Value;
        }

        try
        {
            switch(s)
            {
                    case "1":
                        return true;
                    case "0":
                        return false;
            }
            return bool.Parse(s);
        }
        catch(Exception x)
        {
	       throw new Exception("Failed to get value of column '" + columnName +  "'", x);
        }
    }


    /// <summary>
    /// Widens to long and delegates to GetLong, so the minValue check runs on the long value. The
    /// final narrowing cast is not range-checked in an unchecked context, where 3000000000 would
    /// come back as -1294967296.
    /// </summary>
    public static int GetInt(this DataRow row, string columnName, int? defaultValue, int? minValue)
    {
        return (int)GetLong(row, columnName, (long?)defaultValue, (long?)minValue);
    }

    /// <summary>
    /// Same body as GetInt, so the name changes nothing: with a null defaultValue an absent value
    /// still throws.
    /// </summary>
    public static int GetIntOrDefault(this DataRow row, string columnName, int? defaultValue, int? minValue)
    {
        return (int)GetLong(row, columnName, (long?)defaultValue, (long?)minValue);
    }

    /// <summary>
    /// Unlike GetLong, DBNull returns null instead of defaultValue; only a null object or empty
    /// text falls back to the default or throws. Parsing uses int.Parse, so text outside the int
    /// range throws rather than wrapping.
    /// </summary>
    public static int? GetNullableInt(this DataRow row, string columnName, int? defaultValue, int? minValue)
    {
        if((row == null) || (string.IsNullOrEmpty(columnName)))
            throw new ArgumentNullException("row or columnName");

        object o;
        int retVal;

        try
        {
            o = row[columnName];
        }
        catch(ArgumentException x)
        {
            throw new Exception("Failed to get value of column '" + columnName + "'", x);
        }

        if(o == null)
        {
            if(! defaultValue.HasValue)
                throw new Exception("Failed to get value of column '" + columnName +  "'");
            return defaultValue.Value;
        }

        if(o.GetType() == dbNullType)
            return null;

        string s = o.ToString();
        if(string.IsNullOrEmpty(s))
        {
            if(! defaultValue.HasValue)
                throw new Exception("Failed to get value of column '" + columnName +  "'");
            return defaultValue.Value;
        }

        try
        {
            retVal = int.Parse(s);
        }
        catch(Exception x)
        {
            throw new Exception("Failed to get value of column '" + columnName +  "'", x);
        }

        // The bound is inclusive. With minValue 10 the value 10 passes, while 9 throws with "value
        // is lower than 10.".
        if(minValue.HasValue && (retVal < minValue.Value))
            throw new Exception("Failed to get value of column '" + columnName + "': value is lower than " + minValue.Value + ".");
        return retVal;
    }


    /// <summary>
    /// Identical to GetLong, and a null defaultValue still makes an absent value throw.
    /// </summary>
    public static long GetLongOrDefault(this DataRow row, string columnName, long? defaultValue, long? minValue)
    {
        return GetLong(row, columnName, defaultValue, minValue);
    }

    /// <summary>
    /// Core integer reader behind GetInt, GetIntOrDefault and GetLongOrDefault. It reads the value
    /// as text and parses it with long.Parse, so a stored 42 or "42" both give 42. A fractional
    /// value such as 1.5 fails parsing and throws, with the parse error as the inner exception.
    /// </summary>
    public static long GetLong(this DataRow row, string columnName, long? defaultValue, long? minValue)
    {
        if((row == null) || (string.IsNullOrEmpty(columnName)))
            throw new ArgumentNullException("row or columnName");

        object o;
        string s;
        long retVal;

        try
        {
            o = row[columnName];
        }
        catch(ArgumentException x)
        {
            throw new Exception("Failed to get value of column '" + columnName + "'", x);
        }

        // Null and DBNull are handled before parsing, so minValue is never applied to a defaulted
        // result: a default of 0 with minValue 5 comes back as 0.
        if((o == null) || (o.GetType() == dbNullType))
        {
            if(! defaultValue.HasValue)
                throw new Exception("Failed to get value of column '" + columnName +  "'");
            return defaultValue.Value;
        }

        s = o.ToString();
        if(string.IsNullOrEmpty(s))
        {
            if(! defaultValue.HasValue)
                throw new Exception("Failed to get value of column '" + columnName +  "'");
            return defaultValue.Value;
        }

        try
        {
            retVal = long.Parse(s);
        }
        catch(Exception x)
        {
            throw new Exception("Failed to get value of column '" + columnName + "'", x);
        }

        // Same inclusive bound as GetNullableInt, checked on the full long before any narrowing by
        // the int wrappers.
        if(minValue.HasValue && (retVal < minValue.Value))
            throw new Exception("Failed to get value of column '" + columnName + "': value is lower than " + minValue.Value + ".");
        return retVal;
    }


    /// <summary>
    /// Widens to ulong and delegates to GetULong. The cast back to uint drops the high bits in an
    /// unchecked context, so 4294967296 would become 0.
    /// </summary>
    public static uint GetUIntOrDefault(this DataRow row, string columnName, uint? defaultValue)
    {
        return (uint)GetULong(row, columnName, (ulong?)defaultValue);
    }

    /// <summary>
    /// Same body as GetUIntOrDefault.
    /// </summary>
    public static uint GetUInt(this DataRow row, string columnName, uint? defaultValue)
    {
        return (uint)GetULong(row, columnName, (ulong?)defaultValue);
    }

    /// <summary>
    /// Same behaviour as GetULong, including throwing on an absent value when defaultValue is null.
    /// </summary>
    public static ulong GetULongOrDefault(this DataRow row, string columnName, ulong? defaultValue)
    {
        return GetULong(row, columnName, defaultValue);
    }

    /// <summary>
    /// Takes no minimum. ulong.Parse rejects negative text such as "-1", and that surfaces as the
    /// wrapped parse error.
    /// </summary>
    public static ulong GetULong(this DataRow row, string columnName, ulong? defaultValue)
    {
        if((row == null) || (string.IsNullOrEmpty(columnName)))
            throw new ArgumentNullException("row or columnName");

        object o;
        string s;

        try
        {
            o = row[columnName];
        }
        catch(ArgumentException x)
        {
            throw new Exception("Failed to get value of column '" + columnName + "'", x);
        }

        if((o == null) || (o.GetType() == dbNullType))
        {
            if(! defaultValue.HasValue)
                throw new Exception("Failed to get value of column '" + columnName +  "'");
            return defaultValue.Value;
        }

        s = o.ToString();
        if(string.IsNullOrEmpty(s))
        {
            if(! defaultValue.HasValue)
                throw new Exception("Failed to get value of column '" + columnName +  "'");
            return defaultValue.Value;
        }

        try
        {
            return ulong.Parse(s);
        }
        catch(Exception x)
        {
            throw new Exception("Failed to get value of column '" + columnName + "'", x);
        }
    }


    /// <summary>
    /// A null defaultValue marks the column as required. Version.Parse needs two to four
    /// dot-separated numeric parts, so "1.2" parses while "1" throws.
    /// </summary>
    public static System.Version GetVersion(this DataRow row, string columnName, System.Version defaultValue)
    {
        if((row == null) || (string.IsNullOrEmpty(columnName)))
            throw new ArgumentNullException("row or columnName");

        string s;
        object o;
        System.Version retVal;

        try
        {
            o = row[columnName];
        }
        catch(ArgumentException x)
        {
            throw new Exception("Failed to get value of column '" + columnName + "'", x);
        }

        if((o == null) || (o.GetType() == dbNullType))
        {
            if(defaultValue == null)
	            throw new Exception("Failed to get value of column '" + columnName + "'");
            return defaultValue;
        }

        s = o.ToString();
        if(string.IsNullOrEmpty(s))
        {
            if(defaultValue == null)
	            throw new Exception("Failed to get value of column '" + columnName + "'");
            return defaultValue;
        }

        try
        {
            retVal = System.Version.Parse(s);
        }
        catch(Exception x)
        {
                // The parse failure is folded into the message together with the raw text and the
                // full exception text, rather than attached as an inner exception.
                throw new Exception(string.Format("Failed to get value of column '{0}': {1}: {2}", columnName, s, x));
        }
        return retVal;
    }

    /// <summary>
    /// The argument checks sit inside the try, so a null row or an empty name also ends up as a
    /// plain Exception. Its message is "Failed to set", the column and value, then the original
    /// message; the original exception object is not kept.
    /// </summary>
    public static void SetValue(this DataRow row, string columnName, object value)
    {
        try
        {
            if((row == null))
                throw new ArgumentNullException("row");
            if(string.IsNullOrEmpty(columnName))
                throw new ArgumentNullException("columnName");

            row[columnName] = value;
        }
        catch(Exception x)
        {
            string v = null;
            // A null value leaves v null, which string concatenation renders as empty text in the
            // message.
            if(value != null)
                v = value.ToString();
            throw new Exception("Failed to set " + columnName 
                + " to " + v + ": " +  x.Message);
        }
    }

    /// <summary>
    /// Writes the string through the row indexer, so the column's own type decides whether the text
    /// is accepted. The wrapped error names the column and the text.
    /// </summary>
    public static void SetString(this DataRow row, string columnName, string value)
    {
        try
        {
            if((row == null))
                throw new ArgumentNullException("row");
            if(string.IsNullOrEmpty(columnName))
                throw new ArgumentNullException("columnName");

            row[columnName] = (object) value;
        }
        catch(Exception x)
        {
            throw new Exception("Failed to set " + columnName 
                + " to " + value + ": " +  x.Message);
        }
    }

    /// <summary>
    /// Stores the DateTime boxed as it is, which is the only form GetDateTime reads back.
    /// </summary>
    public static void SetDateTime(this DataRow row, string columnName, DateTime value)
    {
        try
        {
            if((row == null))
                throw new ArgumentNullException("row");
            if(string.IsNullOrEmpty(columnName))
                throw new ArgumentNullException("columnName");

            row[columnName] = (object) value;
        }
        catch(Exception x)
        {
            throw new Exception("Failed to set " + columnName 
                + " to " + value.ToString() + ": " +  x.Message);
        }
    }




    /// <summary>
    /// Both bool writers store bool.ToString, which is "True" or "False", and GetBool and GetBoolOr
    /// parse that back.
    /// </summary>
    public static void SetBoolAsText(this DataRow row, string columnName, bool value)
    {
        row.SetString(columnName, value.ToString());
    }

    public static void SetBool(this DataRow row, string columnName, bool value)
    {
        row.SetString(columnName, value.ToString());
    }


    /// <summary>
    /// The int, long, uint and ulong writers, with or without the AsText suffix, all store the
    /// decimal text from ToString via SetString. GetInt, GetLong and GetULong parse it back, since
    /// they also read through ToString.
    /// </summary>
    public static void SetIntAsText(this DataRow row, string columnName, int value)
    {
        row.SetString(columnName, value.ToString());
    }

    public static void SetInt(this DataRow row, string columnName, int value)
    {
        row.SetString(columnName, value.ToString());
    }


    public static void SetLongAsText(this DataRow row, string columnName, long value)
    {
        row.SetString(columnName, value.ToString());
    }

    public static void SetLong(this DataRow row, string columnName, long value)
    {
        row.SetString(columnName, value.ToString());
    }

    public static void SetUIntAsText(this DataRow row, string columnName, uint value)
    {
        row.SetString(columnName, value.ToString());
    }

    public static void SetUInt(this DataRow row, string columnName, uint value)
    {
        row.SetString(columnName, value.ToString());
    }


    public static void SetULongAsText(this DataRow row, string columnName, ulong value)
    {
        row.SetString(columnName, value.ToString());
    }

    public static void SetULong(this DataRow row, string columnName, ulong value)
    {
        row.SetString(columnName, value.ToString());
    }
}
