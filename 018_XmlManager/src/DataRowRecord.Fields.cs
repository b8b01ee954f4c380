/*
 * Wraps a single DataRow and exposes typed readers for its columns, each passing the row, a column
 * name and fallback arguments to RowFieldAccessor. The constructor stores the row in CurrentRow,
 * and every reader then reads from that row. BuildReport strings most of these readers together
 * into a multi-line text dump. Apart from the row data, a static limit with an optional override
 * is shared by all instances.
 */
using System;
using System.Data;
using System.Text;

public partial class DataRowRecord : DataRowHolder
{
    /// <summary>
    /// This stays null until SetLimitOverride is called, and it is shared by all instances.
    /// </summary>
    private static int? _limitOverride;

    /// <summary>
    /// Serializers that honor NonSerializedAttribute skip this field.
    /// </summary>
    [NonSerialized]
    internal string DisplayName;

    /// <summary>
    /// Returns 28 while no override is set; otherwise it returns the override raised to at least 1,
    /// so an override of 0 or -5 yields 1 and 40 yields 40.
    /// </summary>
    public static int ResolveLimit()
    {
        if (!_limitOverride.HasValue)
        {
            return 28;
        }

        int limit = _limitOverride.Value;
        if (limit < 1)
        {
            limit = 1;
        }
        return limit;
    }

    /// <summary>
    /// The value is stored as given, and clamping happens only when ResolveLimit reads it. Nothing
    /// here resets the override back to null.
    /// </summary>
    public static void SetLimitOverride(int limit)
    {
        _limitOverride = new int?(limit);
    }

    #region Properties

    /// <summary>
    /// Every reader below reads from the row stored here.
    /// </summary>
    public DataRowRecord(DataRow dataRow)
    {
        CurrentRow = dataRow;
    }

    public virtual int ReadPriority()
    {
        // The integer readers pass null as the third argument; only ReadIntOrDefault passes a
        // value there.
        return RowFieldAccessor.GetIntOrDefault(CurrentRow, "TRANS_NUMBR", (int?)null, new int?(DefaultValues.k));
    }

    public virtual DateTime ReadCreatedDate()
    {
        return RowFieldAccessor.GetDateTime(CurrentRow, "CMNTD_DATE", new DateTime?(DefaultValues.d));
    }

    public virtual DateTime ReadUpdatedDate()
    {
        return RowFieldAccessor.GetDateTime(CurrentRow, "VALUE_DATE", new DateTime?(DefaultValues.d));
    }

    public virtual int ReadSortOrder()
    {
        return RowFieldAccessor.GetIntOrDefault(CurrentRow, "USER_TASK_ID", (int?)null, new int?(DefaultValues.k));
    }

    public virtual string ReadTitle()
    {
        return RowFieldAccessor.GetStringOr(CurrentRow, "TRANS_TYPE", "");
    }

    public bool HasItems()
    {
        return RowFieldAccessor.HasNonNullValue(CurrentRow, "IS_DUPLICATE");
    }

    /// <summary>
    /// Returns ReadName unless overridden. BuildReport prints this method under the ProdctName
    /// label, so an override also changes that report line.
    /// </summary>
    public virtual string GetDescription()
    {
        return ReadName();
    }

    public virtual string ReadName()
    {
        return RowFieldAccessor.GetStringOr(CurrentRow, "PRODCT_NAME", DefaultValues.a);
    }

    public virtual int ReadRevision()
    {
        return RowFieldAccessor.GetIntOrDefault(CurrentRow, "CURNCY_NUMBR", (int?)null, new int?(DefaultValues.k));
    }

    public virtual string ReadCode()
    {
        return RowFieldAccessor.GetStringOr(CurrentRow, "REPORT_PRICE", DefaultValues.a);
    }

    public virtual int ReadDepth()
    {
        return RowFieldAccessor.GetIntOrDefault(CurrentRow, "BUSUNIT_NUMBR", (int?)null, new int?(DefaultValues.k));
    }

    public virtual string ReadLabel()
    {
        return RowFieldAccessor.GetStringOr(CurrentRow, "BUSUNIT_NAME", DefaultValues.a);
    }

    public virtual int? ReadOptionalValue()
    {
        string columnName = "SETTLMNT_CURNCY";
        // The column is checked first, so a row without SETTLMNT_CURNCY yields null without
        // reaching GetLong. When the column is present, 1 is passed as the fallback and the long
        // result is cast to int?.
        if (RowFieldAccessor.ColumnExists(CurrentRow, columnName))
        {
            return (int?)RowFieldAccessor.GetLong(CurrentRow, columnName, (int?)null, new int?(1));
        }
        return null;
    }

    public virtual bool ReadFlag()
    {
        return RowFieldAccessor.GetBool(CurrentRow, "SHFT_OVERRIDE", new bool?(false));
    }

    public virtual int ReadIntOrDefault()
    {
        int fallback = -1;
        // Any exception from the accessor is caught and turned into -1, the same value passed as
        // the accessor's fallback. Callers therefore cannot tell a fallback from a failure.
        try
        {
            return RowFieldAccessor.GetIntOrDefault(CurrentRow, "CLOSET_TO_CUT", new int?(fallback), new int?(DefaultValues.k));
        }
        catch
        {
            return fallback;
        }
    }

    public virtual string ReadDescription()
    {
        return RowFieldAccessor.GetStringOr(CurrentRow, "SHFT_TYPE", "");
    }

    public virtual string ReadNote()
    {
        return RowFieldAccessor.GetStringOr(CurrentRow, "SHFT_STATE", "");
    }

    public virtual DateTime ReadStartDate()
    {
        return RowFieldAccessor.GetDateTime(CurrentRow, "SHFT_DATE", new DateTime?(DefaultValues.e));
    }

    public virtual DateTime ReadEndDate()
    {
        return RowFieldAccessor.GetDateTime(CurrentRow, "SHFT_START_UB", new DateTime?(DefaultValues.e));
    }

    #endregion

    /// <summary>
    /// Writes one "Label = value" line per reader in a fixed order, each ended by AppendLine. The
    /// labels follow the column names rather than the method names. AppendFormat uses the current
    /// culture, which affects how the dates are shown.
    /// </summary>
    public virtual string BuildReport()
    {
        var stringBuilder = new StringBuilder();

        stringBuilder.AppendFormat("TransNumbr = {0}", ReadPriority());
        stringBuilder.AppendLine();

        stringBuilder.AppendFormat("CmntdDate = {0}", ReadCreatedDate());
        stringBuilder.AppendLine();

        stringBuilder.AppendFormat("ValueDate = {0}", ReadUpdatedDate());
        stringBuilder.AppendLine();

        stringBuilder.AppendFormat("BusunitNumbr = {0}", ReadDepth());
        stringBuilder.AppendLine();

        stringBuilder.AppendFormat("BusunitName = {0}", ReadLabel());
        stringBuilder.AppendLine();

        stringBuilder.AppendFormat("UserTaskID = {0}", ReadSortOrder());
        stringBuilder.AppendLine();

        stringBuilder.AppendFormat("TransType = {0}", ReadTitle());
        stringBuilder.AppendLine();

        stringBuilder.AppendFormat("ProdctName = {0}", GetDescription());
        stringBuilder.AppendLine();

        stringBuilder.AppendFormat("CurncyNumbr = {0}", ReadRevision());
        stringBuilder.AppendLine();

        stringBuilder.AppendFormat("ReportPrice = {0}", ReadCode());
        stringBuilder.AppendLine();

        stringBuilder.AppendFormat("ShftOverride = {0}", ReadFlag());
        stringBuilder.AppendLine();

        stringBuilder.AppendFormat("ClosetToCut = {0}", ReadIntOrDefault());
        stringBuilder.AppendLine();

        stringBuilder.AppendFormat("ShftType = {0}", ReadDescription());
        stringBuilder.AppendLine();

        stringBuilder.AppendFormat("ShftState = {0}", ReadNote());
        stringBuilder.AppendLine();

        stringBuilder.AppendFormat("ShftDate = {0}", ReadStartDate());
        stringBuilder.AppendLine();

        return stringBuilder.ToString();
    }
}
