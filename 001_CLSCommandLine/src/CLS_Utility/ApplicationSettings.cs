/*
 * Reads command-line switches into static settings. On first use the static constructor finds
 * every private static method of ApplicationSettings that carries CommandLineAttribute and records
 * it by its switch text. Parse then walks the arguments and calls the recorded handler for each
 * known switch, passing the next argument to handlers that take one. The handlers only set the
 * public static properties, which the rest of the program reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace CLS_Utility
{
    [System.AttributeUsage(System.AttributeTargets.Method)]
    class CommandLineAttribute : System.Attribute
    {
        /// <summary>
        /// Function to extract command line switches
        /// </summary>
        /// <param name="m">Method that has attributes as CommandLine</param>
        /// <returns>Returns the CommandLine attribute of the method, or null</returns>
        public static CommandLineAttribute Extract(MethodInfo m)
        {
            // SingleOrDefault throws when more than one attribute matches; the catch logs that and
            // returns null, so such a method is never registered as a switch.
            try
            {
                return m.GetCustomAttributes(typeof(CommandLineAttribute), true).SingleOrDefault() as CommandLineAttribute;
            }
            catch (Exception e)
            {
                Program.LogError(e, true);
            }
            return null;
        }

        public CommandLineAttribute(string command, CommandLineType type)
        {
            Command = command;
            Type = type;
        }
        public string Command { get; protected set; }
        public CommandLineType Type { get; protected set; }
    }

    static class ApplicationSettings
    {
        private class CommandLineMethodInfo
        {
            public CommandLineMethodInfo(MethodInfo mi, string c, CommandLineType t)
            {
                MethodInfo = mi; Command = c; Type = t;
            }
            public MethodInfo MethodInfo { get; protected set; }
            public string Command { get; protected set; }
            public CommandLineType Type { get; protected set; }
        }

        private static Dictionary<string, CommandLineMethodInfo> oCommands;
        public static bool NoWindow { get; private set; } = false;
        public static string clsxFile { get; private set; }
        public static string cfgFile { get; private set; }
        public static bool appGUI { get; private set; } = false;
        public static bool appSetupMode { get; private set; } = false;
        public static bool pmrMode { get; private set; } = false;
        /// <summary>
        /// Unknown tokens are skipped without error. Example: "-x a.clsx -n" sets clsxFile to
        /// "a.clsx" and NoWindow to true. Nothing is reset between calls, so switches from earlier
        /// calls remain set.
        /// </summary>
        public static void Parse(string[] args)
        {
            Queue<string> q = new Queue<string>(args);
             while (q.Count > 0)
            {
                string s = q.Dequeue();
                if (oCommands.ContainsKey(s))
                {
                    CommandLineMethodInfo cmi = oCommands[s];
                    ParameterInfo[] pi = cmi.MethodInfo.GetParameters();
                    switch (cmi.Type)
                    {
                        case CommandLineType.None:
                            // A handler whose signature does not match its declared type is
                            // skipped, and the token after the switch is left in the queue.
                            if (pi.Count() != 0)
                            {
                                continue;
                            }
                            cmi.MethodInfo.Invoke(null, null);
                            break;
                        case CommandLineType.Single:
                            // A Single switch with no following argument is ignored, so a trailing
                            // "-x" leaves clsxFile null; the next token is consumed as the value
                            // even if it looks like another switch.
                            if (pi.Count() != 1 || pi[0].ParameterType != typeof(string) || q.Count <= 0)
                            {
                                continue;
                            }
                            cmi.MethodInfo.Invoke(null, new object[] { q.Dequeue() });
                            break;
                    }
                }
            }
        }
        static ApplicationSettings()
        {
            NoWindow = false;
            appGUI = false;
            appSetupMode = false;
            pmrMode = false;
            oCommands = new Dictionary<string, CommandLineMethodInfo>();
            // Handlers must be private and static to be found here; a second handler for the same
            // switch text replaces the first.
            var methods = typeof(ApplicationSettings).GetMethods(BindingFlags.NonPublic | BindingFlags.Static);
            for (int i = 0; i < methods.Count(); ++i)
            {
                var m = methods[i];
                var cl = CommandLineAttribute.Extract(m);
                if (cl != null)
                {
                    oCommands[cl.Command] = new CommandLineMethodInfo(m, cl.Command, cl.Type);
                }
            }
        }

        #region CommandLineHandlers
        [CommandLine("-x", CommandLineType.Single)]
        private static void LoadFileSwtich(string file)
        {
            clsxFile = file;
        }
        [CommandLine("-c", CommandLineType.Single)]
        private static void LoadConfigSwtich(string file)
        {
            cfgFile = file;
        }
        [CommandLine("-n", CommandLineType.None)]
        private static void NoWindowSwitch()
        {
            NoWindow = true;
        }
        [CommandLine("-g", CommandLineType.None)]
        private static void LoadGUISwtich()
        {
            appGUI = true;
        }
        [CommandLine("-s", CommandLineType.None)]
        private static void LoadSetupModeSwtich()
        {
            appSetupMode = true;
        }
        [CommandLine("-p", CommandLineType.None)]
        private static void LoadPmrModeSwtich()
        {
            pmrMode = true;
        }
        #endregion // CommandLineHandlers
    }

}
