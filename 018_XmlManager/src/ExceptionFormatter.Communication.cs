/*
 * Turns file-load, invalid-data, communication, HTTP listener and address-in-use exceptions into
 * indented, labelled text blocks for a report. Each public entry point that takes no level passes
 * DetailLevel.Full on to a detailed formatter. The formatters start with a blank line and write
 * the message and fields specific to the exception type. They may add a stack trace, and they end
 * with FormatInnerException's text for the inner exception. A null exception yields just two line
 * breaks, and errors raised while formatting are caught, so callers always get a string back.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Security;
using System.ServiceModel;
using System.Text;
using System.Net;
using System.Windows.Forms;
using System.Net.Sockets;
using System.Xml.Schema;
using System.Xml.XPath;

public static partial class ExceptionFormatter
{

    /// <summary>
    /// Fields are written only when Message is non-null. FileName, FusionLog and TargetSite each
    /// appear only if present, and the stack trace appears only at DetailLevel.Full. AppPath is not
    /// read here.
    /// </summary>
    public static string FormatFileLoadException(FileLoadException oE, string AppPath, DetailLevel level)
    {
        // Declared outside the try so the return after the catch can still read it.
        StringBuilder oSb = null;
        try
        {
            oSb = new StringBuilder();
            oSb.AppendLine();
            if (oE != null)
            {
                if (oE.Message != null)
                {
                    oSb.AppendLine("   Message:     " + oE.Message);
                    if (oE.FileName != null)
                        oSb.AppendLine("   FileName:    " + oE.FileName);
                    if (oE.FusionLog != null)
                    {
                        oSb.AppendFormat("   FusionLog:   " + oE.FusionLog,    new object[0]);
                        // AppendFormat adds no line break of its own, so this call ends the fusion
                        // log line.
                        oSb.AppendLine();
                    }
                    if (oE.TargetSite != null)
                        oSb.AppendLine("   TargetSite:  " + (oE.TargetSite == null ? null : oE.TargetSite.ToString()));
                    // For example, with DetailLevel.Brief the block goes straight from TargetSite
                    // to the inner exception text.
                    if (level == DetailLevel.Full)
                        AppendStackTrace(ref oSb, oE.StackTrace, level);
                    oSb.Append(FormatInnerException(oE.InnerException));
                }
                else
                    oSb.AppendLine("");
            }
            else
                oSb.AppendLine("");
        }
        catch
        {}
        // If anything above throws, the empty catch discards the error and the text built so far
        // is returned.
        return oSb.ToString();
    }

    public static string FormatInvalidData(InvalidDataException oE, string AppPath)
    {
        // Always asks for DetailLevel.Full, so the stack trace is included.
        return FormatInvalidDataDetailed(oE, AppPath, DetailLevel.Full);
    }

    /// <summary>
    /// Same layout as the file-load formatter, without the FileName and FusionLog lines.
    /// </summary>
    public static string FormatInvalidDataDetailed(InvalidDataException oE, string AppPath, DetailLevel level)
    {
        StringBuilder oSb = null;
        try
        {
            oSb = new StringBuilder();
            oSb.AppendLine();
            if (oE != null)
            {
                if (oE.Message != null)
                {
                    oSb.AppendLine("   Message:     " + oE.Message);
                    if (oE.TargetSite != null)
                        oSb.AppendLine("   TargetSite:  " + (oE.TargetSite == null ? null : oE.TargetSite.ToString()));
                    if (level == DetailLevel.Full)
                        AppendStackTrace(ref oSb, oE.StackTrace, level);
                    oSb.Append(FormatInnerException(oE.InnerException));
                }
                else
                    oSb.AppendLine("");
            }
            else
                oSb.AppendLine("");
        }
        catch
        {}
        return oSb.ToString();
    }

    public static string FormatCommunication(CommunicationException oE, string AppPath)
    {
        return FormatCommunicationDetailed(oE, AppPath, DetailLevel.Full);
    }

    /// <summary>
    /// After the message, lists every entry of the exception's Data dictionary, then appends the
    /// inner exception text.
    /// </summary>
    private static string FormatCommunicationDetailed(CommunicationException oE, string AppPath, DetailLevel level)
    {
        StringBuilder oSb = new StringBuilder();
        oSb.AppendLine();
        try
        {
            if (oE != null)
            {
                if (oE.Message != null)
                {
                    oSb.AppendLine("   Message:     " + oE.Message);
                    // Writes the exception's runtime type name under the TargetSite label.
                    oSb.AppendLine("   TargetSite:  " + (oE.GetType() == null ? null : oE.GetType().ToString()));
                    if ((oE.Data != null) && (oE.Data.Count > 0))
                    {
                        oSb.AppendLine();
                        // Enumerates by hand and, in the finally block, disposes the enumerator if
                        // it implements IDisposable, even when formatting an entry throws.
                        var enum_loc_0 = oE.Data.GetEnumerator();
                        try
                        {
                            while (enum_loc_0.MoveNext())
                            {
                                var oC = (DictionaryEntry)enum_loc_0.Current;
                                // A Data entry with key "Id" and value 7 prints as "   KeyId:
                                // 7".
                                oSb.AppendFormat("   Key{0}:       {1}", oC.Key, oC.Value);
                                oSb.AppendLine();
                            }
                        }
                        finally
                        {
                            var enum_loc_0_2 = enum_loc_0 as IDisposable;
                            if (enum_loc_0_2 != null)
                                enum_loc_0_2.Dispose();
                        }
                    }

                    // The stack trace goes through AppendMessage only at DetailLevel.Brief.
                    // Because FormatCommunication passes Full, that call path never adds it.
                    if (level == DetailLevel.Brief)
                        AppendMessage(ref oSb, oE.StackTrace);
                    oSb.Append(FormatInnerException(oE.InnerException));
                }
                else
                    oSb.AppendLine("");
            }
            else
                oSb.AppendLine("");

        }
        catch
        {}
        return oSb.ToString();
    }

    public static string FormatHttpListener(HttpListenerException oE, string AppPath)
    {
        return FormatHttpListenerDetailed(oE, AppPath, DetailLevel.Full);
    }
    /// <summary>
    /// Unlike the other formatters, a null or empty message only writes a blank line, and the
    /// codes, target site, data entries and stack trace still follow.
    /// </summary>
    public static string FormatHttpListenerDetailed(HttpListenerException oE, string AppPath, DetailLevel level)
    {
        StringBuilder oSb = new StringBuilder();
        oSb.AppendLine();
        try
        {
            if (oE != null)
            {
                var sTmp = oE.Message;

                if (!String.IsNullOrEmpty(sTmp))
                    oSb.AppendLine("   Message:     " + sTmp);
                else
                    oSb.AppendLine("");
                // Both error codes are written whatever the message holds.
                oSb.AppendLine("   ErrorCode:       " + oE.ErrorCode);
                oSb.AppendLine("   NativeErrorCode: " + oE.NativeErrorCode);
                oSb.AppendLine("   TargetSite:  " + (oE.TargetSite == null ? null : oE.TargetSite.ToString()));

                // Each Data entry uses the same Key-prefixed line format as the communication
                // formatter.
                if ((oE.Data != null) && (oE.Data.Count > 0))
                {
                    oSb.AppendLine();
                    var enum_loc_0 = oE.Data.GetEnumerator();
                    try
                    {
                        while (enum_loc_0.MoveNext())
                        {
                            var oC = (DictionaryEntry)enum_loc_0.Current;
                            oSb.AppendFormat("   Key{0}:       {1}", oC.Key, oC.Value);
                            oSb.AppendLine();
                        }
                    }
                    finally
                    {
                        var enum_loc_0_2 = enum_loc_0 as IDisposable;
                        if (enum_loc_0_2 != null)
                            enum_loc_0_2.Dispose();
                    }
                }
                if (level == DetailLevel.Full)
                    AppendStackTrace(ref oSb, oE.StackTrace, level);
                oSb.Append(FormatInnerException(oE.InnerException));
            }
            else
                oSb.AppendLine("");
        }
        catch(Exception ie)
        {
            // Records the formatter's own failure in the output instead of discarding it, so the
            // partial report shows where it stopped.
            oSb.AppendLine("   Error while getting exception information: " + ie.Message);
        }
        return oSb.ToString();
    }

    public static string FormatAddressInUse(AddressAlreadyInUseException oE, string AppPath)
    {
        // Passes DetailLevel.Full and returns the report text unchanged.
        return BuildAddressInUseReport(oE, AppPath, DetailLevel.Full);
    }
}
