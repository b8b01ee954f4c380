/*
 * Declares status, command-line and display kinds as enums with fixed integer values, plus a
 * struct holding offline hosts both as a list and as one string.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace CLS_Utility
{
    public enum StatusType
    {
        ERROR = 0,
        MESSAGE = 1
    }

    internal enum CommandLineType
    {
        None = 0,
        Single = 1
    }

    public enum DisplayType
    {
        MSGBOX=0,
        QUITE=1,
    }

    public struct HostStatus
    {
        public List<ClusterHosts> oOfflineHosts;
        public string sOfflineHostList;
    }

}
