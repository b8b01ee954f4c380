/*
 * Builds a multi-line text report of one exception in a StringBuilder, with every line prefixed by
 * a caller-given node label. It first writes the message, runtime type, declaring type, source and
 * target site. It then adds fields for a set of specific exception types: type load and
 * initialization, COM, file load and not found, HTTP listener, WCF fault, socket and web. Each
 * type test is a separate "as" cast, so an exception gets every block whose type it matches. Any
 * Data entries follow, and the stack trace is written last through AppendWrapped.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.ServiceModel;
using System.Text;

public static partial class ExceptionFormatter
{
    /// <summary>
    /// Writes nothing if the builder or the exception is null, and treats a null node as empty. For
    /// example, with aNode "Inner" and an IOException, the first lines are "Inner: &lt;message&gt;"
    /// and "Inner.Exception: System.IO.IOException".
    /// </summary>
    private static void AppendExceptionDetails(StringBuilder aSB, string aNode, Exception aEx)
    {
        if (aSB == null || aEx == null)
        {
            return;
        }
        if (aNode == null)
        {
            aNode = "";
        }
        // Child lines under the ".Code" and ".Data" headers use indent, which is the node plus two
        // spaces. SubCode children go one level deeper with subIndent, which adds four spaces. For
        // aNode "Ex", indent is "Ex  ".
        string indent = aNode + "  ";
        string subIndent = aNode + "    ";
        // An empty or null message still produces a header line of just the node and a colon, so
        // every report opens with the label.
        if (!string.IsNullOrEmpty(aEx.Message))
        {
            aSB.AppendFormat("{0}: {1}", aNode, aEx.Message);
        }
        else
        {
            aSB.AppendFormat("{0}:", aNode);
        }
        aSB.AppendLine();
        aSB.AppendFormat("{0}.Exception: {1}", aNode, aEx.GetType());
        aSB.AppendLine();
        // Each link in the chain is checked, so the line is skipped when the method, its declaring
        // type or that type's full name is null.
        if (aEx.TargetSite != null && aEx.TargetSite.DeclaringType != null && aEx.TargetSite.DeclaringType.FullName != null)
        {
            aSB.AppendFormat("{0}.DeclaringType: {1}", aNode, aEx.TargetSite.DeclaringType.FullName);
            aSB.AppendLine();
        }
        if (!string.IsNullOrEmpty(aEx.Source))
        {
            aSB.AppendFormat("{0}.Source: {1}", aNode, aEx.Source);
            aSB.AppendLine();
        }
        // Reading and formatting TargetSite happens inside a catch-all, so a failure here drops
        // only this line and the rest of the report is still written. When TargetSite is null, the
        // label is written alone with no value.
        try
        {
            if (aEx.TargetSite != null)
            {
                aSB.AppendFormat("{0}.TargetSite: {1}", aNode, aEx.TargetSite);
            }
            else
            {
                aSB.AppendFormat("{0}.TargetSite", aNode);
            }
            aSB.AppendLine();
        }
        catch
        {
        }
        // TypeLoadException and TypeInitializationException both write their TypeName under the
        // same ".TypeName" label, and only when it is non-null.
        TypeLoadException typeLoad = aEx as TypeLoadException;
        if (typeLoad != null && typeLoad.TypeName != null)
        {
            aSB.AppendFormat("{0}.TypeName: {1}", aNode, typeLoad.TypeName);
            aSB.AppendLine();
        }
        TypeInitializationException typeInit = aEx as TypeInitializationException;
        if (typeInit != null && typeInit.TypeName != null)
        {
            aSB.AppendFormat("{0}.TypeName: {1}", aNode, typeInit.TypeName);
            aSB.AppendLine();
        }
        COMException com = aEx as COMException;
        if (com != null)
        {
            aSB.AppendFormat("{0}.ErrorCode: {1}", aNode, com.ErrorCode);
            aSB.AppendLine();
        }
        // File name and fusion log are written only when present. The FileNotFoundException block
        // below writes the same two labels.
        FileLoadException fileLoad = aEx as FileLoadException;
        if (fileLoad != null)
        {
            if (fileLoad.FileName != null)
            {
                aSB.AppendFormat("{0}.FileName: {1}", aNode, fileLoad.FileName);
                aSB.AppendLine();
            }
            if (fileLoad.FusionLog != null)
            {
                aSB.AppendFormat("{0}.FusionLog: {1}", aNode, fileLoad.FusionLog);
                aSB.AppendLine();
            }
        }
        FileNotFoundException fileNotFound = aEx as FileNotFoundException;
        if (fileNotFound != null)
        {
            if (fileNotFound.FileName != null)
            {
                aSB.AppendFormat("{0}.FileName: {1}", aNode, fileNotFound.FileName);
                aSB.AppendLine();
            }
            if (fileNotFound.FusionLog != null)
            {
                aSB.AppendFormat("{0}.FusionLog: {1}", aNode, fileNotFound.FusionLog);
                aSB.AppendLine();
            }
        }
        // Both the managed ErrorCode and the NativeErrorCode are written for listener failures.
        HttpListenerException httpListener = aEx as HttpListenerException;
        if (httpListener != null)
        {
            aSB.AppendFormat("{0}.ErrorCode: {1}", aNode, httpListener.ErrorCode);
            aSB.AppendLine();
            aSB.AppendFormat("{0}.NativeErrorCode: {1}", aNode, httpListener.NativeErrorCode);
            aSB.AppendLine();
        }
        FaultException fault = aEx as FaultException;
        if (fault != null)
        {
            if (fault.Action != null)
            {
                aSB.AppendFormat("{0}.Action: {1}", aNode, fault.Action);
                aSB.AppendLine();
            }
            // The fault code becomes a ".Code" header followed by indented receiver/sender flags,
            // then Name and Namespace when set. A non-null SubCode adds a "SubCode" line under
            // indent and its own flags and Name under subIndent. For aNode "Ex" this gives
            // "Ex.Code", then "Ex  IsSenderFault: True".
            if (fault.Code != null)
            {
                aSB.AppendFormat("{0}.Code", aNode);
                aSB.AppendLine();
                aSB.AppendFormat("{0}IsReceiverFault: {1}", indent, fault.Code.IsReceiverFault);
                aSB.AppendLine();
                aSB.AppendFormat("{0}IsSenderFault: {1}", indent, fault.Code.IsSenderFault);
                aSB.AppendLine();
                if (fault.Code.Name != null)
                {
                    aSB.AppendFormat("{0}Name: {1}", indent, fault.Code.Name);
                    aSB.AppendLine();
                }
                if (fault.Code.Namespace != null)
                {
                    aSB.AppendFormat("{0}Namespace: {1}", indent, fault.Code.Namespace);
                    aSB.AppendLine();
                }
                if (fault.Code.SubCode != null)
                {
                    aSB.AppendFormat("{0}SubCode", indent);
                    aSB.AppendLine();
                    aSB.AppendFormat("{0}IsReceiverFault: {1}", subIndent, fault.Code.SubCode.IsReceiverFault);
                    aSB.AppendLine();
                    aSB.AppendFormat("{0}IsSenderFault: {1}", subIndent, fault.Code.SubCode.IsSenderFault);
                    aSB.AppendLine();
                    if (fault.Code.SubCode.Name != null)
                    {
                        aSB.AppendFormat("{0}Name: {1}", subIndent, fault.Code.SubCode.Name);
                        aSB.AppendLine();
                    }
                }
            }
        }
        SocketException socket = aEx as SocketException;
        if (socket != null)
        {
            // SocketErrorCode is an enum, so it prints by name, while ErrorCode and
            // NativeErrorCode print as numbers.
            aSB.AppendFormat("{0}.ErrorCode: {1}", aNode, socket.ErrorCode);
            aSB.AppendLine();
            aSB.AppendFormat("{0}.SocketErrorCode: {1}", aNode, socket.SocketErrorCode);
            aSB.AppendLine();
            if (socket.NativeErrorCode > 20000)
            {
                aSB.AppendFormat("{0}.NativeErrorCode: {1}", aNode, socket.NativeErrorCode);
            }
            else
            {
                aSB.AppendFormat("{0}.NativeErrorCode: {1}", aNode, socket.NativeErrorCode);
            }
            aSB.AppendLine();
        }
        WebException web = aEx as WebException;
        if (web != null)
        {
            // TargetSite is written here again, without a guard. A null value formats as an empty
            // string after the label.
            aSB.AppendFormat("{0}.TargetSite: {1}", aNode, web.TargetSite);
            aSB.AppendLine();
            aSB.AppendFormat("{0}.Status: {1}", aNode, web.Status);
            aSB.AppendLine();
            // Only HTTP and FTP responses add lines. A response of any other type, or no response,
            // leaves just the status.
            if (web.Response != null)
            {
                HttpWebResponse httpWebResponse = web.Response as HttpWebResponse;
                if (httpWebResponse != null)
                {
                    aSB.AppendFormat("{0}.Server: {1}", aNode, httpWebResponse.Server);
                    aSB.AppendLine();
                    if (httpWebResponse.ResponseUri != null && httpWebResponse.ResponseUri.AbsoluteUri != null)
                    {
                        aSB.AppendFormat("{0}.ResponseUri: {1}", aNode, httpWebResponse.ResponseUri.AbsoluteUri);
                        aSB.AppendLine();
                    }
                    aSB.AppendFormat("{0}.StatusCode: {1}", aNode, httpWebResponse.StatusCode, (int)httpWebResponse.StatusCode);
                    aSB.AppendLine();
                }
                else
                {
                    FtpWebResponse ftpWebResponse = web.Response as FtpWebResponse;
                    if (ftpWebResponse != null)
                    {
                        if (ftpWebResponse.ResponseUri != null && ftpWebResponse.ResponseUri.AbsoluteUri != null)
                        {
                            aSB.AppendFormat("{0}.ResponseUri: {1}", aNode, ftpWebResponse.ResponseUri.AbsoluteUri);
                            aSB.AppendLine();
                        }
                        aSB.AppendFormat("{0}.StatusCode: {1}", aNode, ftpWebResponse.StatusCode, (int)ftpWebResponse.StatusCode);
                        aSB.AppendLine();
                    }
                }
            }
        }
        // Each Data entry goes on its own indented "key: value" line under a ".Data:" header. An
        // empty Data dictionary writes nothing.
        if (aEx.Data != null && aEx.Data.Count > 0)
        {
            aSB.AppendFormat("{0}.Data: ", aNode);
            aSB.AppendLine();
            foreach (DictionaryEntry item in aEx.Data)
            {
                aSB.AppendFormat("{0}{1}: {2}", indent, item.Key, item.Value);
                aSB.AppendLine();
            }
        }
        // The stack trace is always the last section, handed to AppendWrapped with the same node
        // label.
        AppendWrapped(aSB, aNode, aEx.StackTrace);
    }
}
