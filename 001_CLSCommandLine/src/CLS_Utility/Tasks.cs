/*
 * Builds the four command-line strings for one task: a pushd into the PushD directory, a minimized
 * start of Exe with Version and a -config argument, a popd, and a forced TASKKILL of Exe and its
 * child processes. Callers set the properties, call commandsPerTask, then read each string through
 * its getter.
 */
using System;
using System.Windows.Forms;

namespace CLS_Utility
{
    public class Tasks
    {
        private string pushDCommand;
        private string runCommand;
        private string popDCommand;
        private string killCommand;
        public string Call { get; set; }
        public string PushD { get; set; }
        public string Exe { get; set; }
        public string Version { get; set; }
        public string Config { get; set; }


        /// <summary>
        /// The getters return empty strings until commandsPerTask has run.
        /// </summary>
        public Tasks()
        {
            pushDCommand = String.Empty;
            runCommand = String.Empty;
            popDCommand = String.Empty;
            killCommand = String.Empty;
        }

        /// <summary>
        /// Property values go in as they are, and only PushD is wrapped in quotes. A null property
        /// formats as an empty string.
        /// </summary>
        public void commandsPerTask()
        {
            // pushd "<processpath>"
            pushDCommand = string.Format("pushd \"{0}\"", PushD);

            //start /MIN mengine.exe v820 -config TestFolder\isolatedConfig.xml
            runCommand = string.Format("start /MIN {0} {1} -config {2}",Exe, Version, Config);

            //popd
            popDCommand = "popd";

            //TASKKILL /F /IM mEngine.exe /T
            killCommand = string.Format("TASKKILL /F /IM {0} /T", Exe);
        }

        public string getPushDCommand()
        {
            return pushDCommand;
        }

        public string getRunCommand()
        {
            return runCommand;
        }

        public string getPopDCommand()
        {
            return popDCommand;
        }

        public string getKillCommand()
        {
            return killCommand;
        }

    }
}
