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
        string indent = aNode + "  ";
        string subIndent = aNode + "    ";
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
        TypeLoadException ex = aEx as TypeLoadException;
        if (ex != null && ex.TypeName != null)
        {
            aSB.AppendFormat("{0}.TypeName: {1}", aNode, ex.TypeName);
            aSB.AppendLine();
        }
        TypeInitializationException ex2 = aEx as TypeInitializationException;
        if (ex2 != null && ex2.TypeName != null)
        {
            aSB.AppendFormat("{0}.TypeName: {1}", aNode, ex2.TypeName);
            aSB.AppendLine();
        }
        COMException ex4 = aEx as COMException;
        if (ex4 != null)
        {
            aSB.AppendFormat("{0}.ErrorCode: {1}", aNode, ex4.ErrorCode);
            aSB.AppendLine();
        }
        FileLoadException ex5 = aEx as FileLoadException;
        if (ex5 != null)
        {
            if (ex5.FileName != null)
            {
                aSB.AppendFormat("{0}.FileName: {1}", aNode, ex5.FileName);
                aSB.AppendLine();
            }
            if (ex5.FusionLog != null)
            {
                aSB.AppendFormat("{0}.FusionLog: {1}", aNode, ex5.FusionLog);
                aSB.AppendLine();
            }
        }
        FileNotFoundException ex6 = aEx as FileNotFoundException;
        if (ex6 != null)
        {
            if (ex6.FileName != null)
            {
                aSB.AppendFormat("{0}.FileName: {1}", aNode, ex6.FileName);
                aSB.AppendLine();
            }
            if (ex6.FusionLog != null)
            {
                aSB.AppendFormat("{0}.FusionLog: {1}", aNode, ex6.FusionLog);
                aSB.AppendLine();
            }
        }
        HttpListenerException ex7 = aEx as HttpListenerException;
        if (ex7 != null)
        {
            aSB.AppendFormat("{0}.ErrorCode: {1}", aNode, ex7.ErrorCode);
            aSB.AppendLine();
            aSB.AppendFormat("{0}.NativeErrorCode: {1}", aNode, ex7.NativeErrorCode);
            aSB.AppendLine();
        }
        FaultException ex8 = aEx as FaultException;
        if (ex8 != null)
        {
            if (ex8.Action != null)
            {
                aSB.AppendFormat("{0}.Action: {1}", aNode, ex8.Action);
                aSB.AppendLine();
            }
            if (ex8.Code != null)
            {
                aSB.AppendFormat("{0}.Code", aNode);
                aSB.AppendLine();
                aSB.AppendFormat("{0}IsReceiverFault: {1}", indent, ex8.Code.IsReceiverFault);
                aSB.AppendLine();
                aSB.AppendFormat("{0}IsSenderFault: {1}", indent, ex8.Code.IsSenderFault);
                aSB.AppendLine();
                if (ex8.Code.Name != null)
                {
                    aSB.AppendFormat("{0}Name: {1}", indent, ex8.Code.Name);
                    aSB.AppendLine();
                }
                if (ex8.Code.Namespace != null)
                {
                    aSB.AppendFormat("{0}Namespace: {1}", indent, ex8.Code.Namespace);
                    aSB.AppendLine();
                }
                if (ex8.Code.SubCode != null)
                {
                    aSB.AppendFormat("{0}SubCode", indent);
                    aSB.AppendLine();
                    aSB.AppendFormat("{0}IsReceiverFault: {1}", subIndent, ex8.Code.SubCode.IsReceiverFault);
                    aSB.AppendLine();
                    aSB.AppendFormat("{0}IsSenderFault: {1}", subIndent, ex8.Code.SubCode.IsSenderFault);
                    aSB.AppendLine();
                    if (ex8.Code.SubCode.Name != null)
                    {
                        aSB.AppendFormat("{0}Name: {1}", subIndent, ex8.Code.SubCode.Name);
                        aSB.AppendLine();
                    }
                }
            }
        }
        SocketException ex9 = aEx as SocketException;
        if (ex9 != null)
        {
            aSB.AppendFormat("{0}.ErrorCode: {1}", aNode, ex9.ErrorCode);
            aSB.AppendLine();
            aSB.AppendFormat("{0}.SocketErrorCode: {1}", aNode, ex9.SocketErrorCode);
            aSB.AppendLine();
            if (ex9.NativeErrorCode > 20000)
            {
                aSB.AppendFormat("{0}.NativeErrorCode: {1}", aNode, ex9.NativeErrorCode);
            }
            else
            {
                aSB.AppendFormat("{0}.NativeErrorCode: {1}", aNode, ex9.NativeErrorCode);
            }
            aSB.AppendLine();
        }
        WebException ex10 = aEx as WebException;
        if (ex10 != null)
        {
            aSB.AppendFormat("{0}.TargetSite: {1}", aNode, ex10.TargetSite);
            aSB.AppendLine();
            aSB.AppendFormat("{0}.Status: {1}", aNode, ex10.Status);
            aSB.AppendLine();
            if (ex10.Response != null)
            {
                HttpWebResponse httpWebResponse = ex10.Response as HttpWebResponse;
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
                    FtpWebResponse ftpWebResponse = ex10.Response as FtpWebResponse;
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
        AppendWrapped(aSB, aNode, aEx.StackTrace);
    }
}
