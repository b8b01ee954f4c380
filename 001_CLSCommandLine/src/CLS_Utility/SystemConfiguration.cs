using System.Collections.Generic;
using System.Xml;
using CLS_Simulations;

namespace CLS_Utility
{
    // What a launch works from: the tasks of the .clsx file, the hosts and settings of the .cfg file.
    public class SystemConfiguration
    {
        InputFiles oInputFiles;
        List<Tasks> vTasks = new List<Tasks>();
        List<ClusterHosts> vCluster = new List<ClusterHosts>();
        SystemSettings oSettings = new SystemSettings();

        public SystemConfiguration(InputFiles input_files)
        {
            oInputFiles = input_files;
            XmlDocument cfg = new XmlDocument();
            cfg.Load(input_files.oCfgFile.getFile());
            foreach (XmlElement e in cfg.SelectNodes("/cluster/hostlist/host"))
            {
                ClusterHosts host = new ClusterHosts();
                host.setHostname(e.GetAttribute("ipaddress"));
                host.setCores(e.GetAttribute("core"));
                vCluster.Add(host);
            }
            string param = "/cluster/settings/paramlist/param[@name='{0}']";
            oSettings.psExec = Simulations.selectNodeValue(cfg.DocumentElement, string.Format(param, "psexec"));
            oSettings.netPath = Simulations.selectNodeValue(cfg.DocumentElement, string.Format(param, "netpath"));
            oSettings.driveMap = Simulations.selectNodeValue(cfg.DocumentElement, string.Format(param, "drivemap"));

            XmlDocument clsx = new XmlDocument();
            clsx.Load(input_files.oClsxFile.getFile());
            foreach (XmlElement e in clsx.SelectNodes("//task"))
            {
                vTasks.Add(new Tasks
                {
                    Call = Simulations.selectNodeValue(e, "call"),
                    PushD = Simulations.selectNodeValue(e, "pushd"),
                    Exe = Simulations.selectNodeValue(e, "exe"),
                    Version = Simulations.selectNodeValue(e, "version"),
                    Config = Simulations.selectNodeValue(e, "config")
                });
            }
        }

        public List<Tasks> getTasks() { return vTasks; }
        public List<ClusterHosts> getCluster() { return vCluster; }
        public InputFiles getInputFiles() { return oInputFiles; }
        public SystemSettings getSettings() { return oSettings; }
    }
}
