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


        public Tasks()
        {
            pushDCommand = String.Empty;
            runCommand = String.Empty;
            popDCommand = String.Empty;
            killCommand = String.Empty;
        }

        public void commandsPerTask()
        {
            // pushd "<processpath>"
            string piPushDCommand = string.Format("pushd \"{0}\"", PushD);
            pushDCommand = piPushDCommand;

            //start /MIN mengine.exe v820 -config TestFolder\isolatedConfig.xml
            string plRunCommand = string.Format("start /MIN {0} {1} -config {2}",Exe, Version, Config);
            runCommand = plRunCommand;

            //popd
            string piPopDCommand = string.Format("popd");
            popDCommand = piPopDCommand;

            //TASKKILL /F /IM mEngine.exe /T
            string plKillCommand = string.Format("TASKKILL /F /IM {0} /T", Exe);
            killCommand = plKillCommand;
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
