using System;
using System.Collections;
using System.Net;
using System.Net.Sockets;
using Microsoft.Win32;
using System.Runtime.InteropServices;

public partial class NetworkCheck : ReportBase, IPipeline
{
    private void CheckNetworkAccess()
    {
        Socket socket;

        ConnectError = "";
        socket = null;
        try
        {
            socket = new Socket(
                AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            socket.Connect("www.verisign.com", 80);
        }
        catch (SocketException socketException)
        {
            ConnectError = string.Format(
                "Error Connecting to check online revocation list: {0} : {1} : {2}", socketException.SocketErrorCode, socketException.ErrorCode, socketException.Message);
        }
        catch (Exception exception)
        {
            ConnectError =
                string.Format("General error check online revocation list: {0}", exception.Message);
        }
        finally
        {
            if (socket != null)
            {
                socket.Close();
            }
        }
    }

    private void LoadRegistrySettings()
    {
        ProcessRequest request;
        string keyPath;

        try
        {
            securityProtocol = ServicePointManager.SecurityProtocol;
        }
        catch
        {
        }

        Entries = new ArrayList();

        foreach (string header in HeaderNames)
        {
            foreach (string footer in Footers)
            {
                request = new ProcessRequest(header, footer);
                try
                {
                    keyPath = string.Format(RegistryPathFormat, header, footer);
                    RegistryKey baseKey = null;
                    RegistryKey subKey = null;
                    try
                    {
                        try
                        {
                            baseKey = RegistryKey.OpenBaseKey(
                                RegistryHive.LocalMachine, RegistryView.Registry32);
                            if (baseKey != null)
                            {
                                subKey = baseKey.OpenSubKey(keyPath);
                                if (subKey != null)
                                {
                                    try
                                    {
                                        object resultValue;
                                        resultValue = subKey.GetValue(TimestampForm.DecodeString("", 3), null);
                                        if (resultValue != null)
                                        {
                                            string resultText = resultValue.ToString();
                                            if (!string.IsNullOrEmpty(resultText))
                                            {
                                                if (string.Compare(resultText, TimestampForm.DecodeString("", 3)) == 0)
                                                {
                                                    request.Result = TimestampForm.DecodeString("", 3);
                                                }
                                                else if (string.Compare(resultText, TimestampForm.DecodeString("", 3)) == 0)
                                                {
                                                    request.Result = TimestampForm.DecodeString("", 3);
                                                }
                                                else
                                                {
                                                    request.Result = resultText;
                                                }

                                                if (string.Compare(request.FileName(), TimestampForm.DecodeString("", 3), true) == 0
                                                    && string.Compare(request.Arguments(), TimestampForm.DecodeString("", 3), true) == 0)
                                                {
                                                    if (string.Compare(resultText, TimestampForm.DecodeString("", 3)) == 0)
                                                    {
                                                        AllowCache = true;
                                                    }
                                                    else if (string.Compare(resultText, TimestampForm.DecodeString("", 3)) == 0)
                                                    {
                                                        AllowCache = true;
                                                    }
                                                    else if (string.Compare(resultText, TimestampForm.DecodeString("", 3), true) == 0)
                                                    {
                                                        AllowCache = false;
                                                    }
                                                }

                                                if (string.Compare(request.FileName(), TimestampForm.DecodeString("", 3), true) == 0
                                                    && string.Compare(request.Arguments(), TimestampForm.DecodeString("", 3), true) == 0)
                                                {
                                                    if (string.Compare(resultText, TimestampForm.DecodeString("", 3)) == 0)
                                                    {
                                                        AllowRedirect = true;
                                                    }
                                                    else if (string.Compare(resultText, TimestampForm.DecodeString("", 3)) == 0)
                                                    {
                                                        AllowRedirect = true;
                                                    }
                                                    else if (string.Compare(resultText, TimestampForm.DecodeString("", 3), true) == 0)
                                                    {
                                                        AllowRedirect = false;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    catch
                                    {
                                    }

                                    try
                                    {
                                        object errorValue;
                                        errorValue = subKey.GetValue(TimestampForm.DecodeString("", 3), null);
                                        if (errorValue != null)
                                        {
                                            string errorText = errorValue.ToString();
                                            if (!string.IsNullOrEmpty(errorText))
                                            {
                                                if (string.Compare(errorText, TimestampForm.DecodeString("", 3)) == 0)
                                                {
                                                    request.ErrorMessage = TimestampForm.DecodeString("", 3);
                                                }
                                                else if (string.Compare(errorText, TimestampForm.DecodeString("", 3)) == 0)
                                                {
                                                    request.ErrorMessage = TimestampForm.DecodeString("", 3);
                                                }
                                                else
                                                {
                                                    request.ErrorMessage = errorText;
                                                }
                                            }
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                    finally
                    {
                        if (subKey != null)
                        {
                            subKey.Close();
                        }
                    }
                }
                catch
                {
                }

                if (request.IsReady())
                {
                    Entries.Add(request);
                }
            }
        }

        Setting32Bit = ReadDefaultRegistryString(RegistryView.Registry32, DefaultMailbox);
        Setting64Bit = ReadDefaultRegistryString(RegistryView.Registry64, DefaultMailbox);
        Config32Bit = ReadRegistryString(RegistryView.Registry32, ConfigKeyPath);
        Config64Bit = ReadRegistryString(RegistryView.Registry64, ConfigKeyPath);
        Option32Bit = ReadDefaultRegistryString(RegistryView.Registry32, DefaultFolder);
        Option64Bit = ReadDefaultRegistryString(RegistryView.Registry64, DefaultFolder);
        Policy32Bit = ReadRegistryString(RegistryView.Registry32, DefaultCharset);
        Policy64Bit = ReadRegistryString(RegistryView.Registry64, DefaultCharset);
        Flag32Bit = ReadDefaultRegistryString(RegistryView.Registry32, DefaultTemplate);
        Flag64Bit = ReadDefaultRegistryString(RegistryView.Registry64, DefaultTemplate);
        Mode32Bit = ReadRegistryString(RegistryView.Registry32, DefaultEncoding);
        Mode64Bit = ReadRegistryString(RegistryView.Registry64, DefaultEncoding);
    }

    private static string ReadRegistryString(RegistryView view, string keyPath)
    {
        string result = null;
        RegistryKey baseKey = null;
        RegistryKey subKey = null;
        try
        {
            baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, view);
            if (baseKey != null)
            {
                subKey = baseKey.OpenSubKey(keyPath);
                if (subKey != null)
                {
                    object value = subKey.GetValue(Prefix, null);
                    if (value != null)
                    {
                        result = value.ToString();
                        if (!string.IsNullOrEmpty(result))
                        {
                            result = result.Trim();
                        }
                    }
                }
            }
        }
        catch
        {
        }
        finally
        {
            if (subKey != null)
            {
                subKey.Close();
            }
        }

        return result;
    }

    private static string ReadDefaultRegistryString(RegistryView view, string keyPath)
    {
        string result = null;
        RegistryKey baseKey = null;
        RegistryKey subKey = null;
        try
        {
            baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, view);
            if (baseKey != null)
            {
                subKey = baseKey.OpenSubKey(keyPath);
                if (subKey != null)
                {
                    object value = subKey.GetValue(TimestampForm.DecodeString("", 10), null);
                    if (value != null)
                    {
                        result = value.ToString();
                        if (!string.IsNullOrEmpty(result))
                        {
                            result = result.Trim();
                        }
                    }
                }
            }
        }
        catch
        {
        }
        finally
        {
            if (subKey != null)
            {
                subKey.Close();
            }
        }

        return result;
    }

    public ArrayList EnumerateCryptoFunctions()
    {
        uint bufferSize;
        uint status;

        ContextBuffer context;
        IntPtr entry;

        ArrayList functions = new ArrayList();
        IntPtr buffer = IntPtr.Zero;
        try
        {
            bufferSize = 0;
            status = BCryptEnumContextFunctions(
                1,
                TimestampForm.DecodeString("", 10),
                EnumerateFlags, ref bufferSize, ref buffer);
            if (status != 0)
            {
                ContextError = string.Format(TimestampForm.DecodeString("", 10), status);
                return functions;
            }

            context = (ContextBuffer)Marshal.PtrToStructure(
                buffer, typeof(ContextBuffer));
            entry = context.Handle;
            for (int index = 0; index < context.Flags; index++)
            {
                functions.Add(Marshal.PtrToStringUni(Marshal.ReadIntPtr(entry)));
                entry += IntPtr.Size;
            }
        }
        catch (Exception exception)
        {
            ContextError = exception.Message;
        }
        finally
        {
            try
            {
                if (buffer != IntPtr.Zero)
                {
                    BCryptFreeBuffer(buffer);
                }
            }
            catch
            {
            }
        }

        return functions;
    }
}
