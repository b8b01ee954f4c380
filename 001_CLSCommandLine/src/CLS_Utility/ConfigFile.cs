/*
 * Builds an XML configuration file from a grid of cluster hosts and a settings object, then writes
 * it to disk. One XmlDocument held by the instance is filled in steps: a leading comment and the
 * cluster root with its host list, then a settings block under that root, then a save. The
 * settings step finds its parent through the document element, so the cluster step must run first;
 * create runs the three steps in that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Windows.Forms;

namespace CLS_Utility
{
    class ConfigFile
    {
        /// <summary>
        /// Fixes the order in which param elements are written under paramlist.
        /// </summary>
        static List<string> SETTINGSPARAMS = new List<string> { "psexec", "netpath", "drivemap", "username", "domain", "pwd" };
        /// <summary>
        /// Shared by all methods; because an XML document can hold only one root element, each
        /// instance can build only one file.
        /// </summary>
        XmlDocument xmlDoc;
        List<CLS_Utility.ClusterHosts> vCluster;
        public ConfigFile()
        {
            xmlDoc = new XmlDocument();
        }

        public void create(string cfg_file, DataGridView dgv, SystemSettings s)
        {
            createClusterSection(cfg_file, dgv);
            createSettingSection(s);
            saveCfgFile(cfg_file);
         }

        public void createClusterSection(string cfg_file, DataGridView cluster_info)
        {

            // create a comment child node
            XmlComment xmlComment = xmlDoc.CreateComment("Replace IPAddress with machine's IPAddress \n Replace corecount value with number of cores in the machine \n Add more machines to the cluster by copying above line and filling information");
            xmlDoc.AppendChild(xmlComment);

            // create a root element and add it to the document
            XmlElement cluster = xmlDoc.CreateElement("cluster");
            xmlDoc.AppendChild(cluster);

            // create a hosts element to hold all the host information
            XmlElement hostlist = xmlDoc.CreateElement("hostlist");
            cluster.AppendChild(hostlist);

            List<string> xmlColumn = new List<string>() { "ipaddress", "core" };

            // The last grid row is left out, so a grid of 3 rows writes 2 host elements.
            for (int i = 0; i < cluster_info.RowCount -1; i++)
            {
                // create host child elements
                XmlElement host = xmlDoc.CreateElement("host");

                // Column j is named by xmlColumn[j], so the grid needs at most two columns,
                // ipaddress first and core second; a third column would index past the list.
                for (int j = 0; j < cluster_info.ColumnCount; j++)
                {
                    string data = string.Empty;
                    // An empty cell becomes an empty attribute value rather than being skipped.
                    if (cluster_info.Rows[i].Cells[j].Value != null)
                    {
                        data = cluster_info.Rows[i].Cells[j].Value.ToString();
                    }
                    host.SetAttribute(xmlColumn[j], data);
                }
                hostlist.AppendChild(host);
            }
        }

        public void createSettingSection(SystemSettings s)
        {
            // add a settings element under the root element
            XmlElement settingsRoot = xmlDoc.DocumentElement;
            XmlElement settings = xmlDoc.CreateElement("settings");
            settingsRoot.AppendChild(settings);

            // create a paramlist element to hold all the settings
            XmlElement paramlist = xmlDoc.CreateElement("paramlist");
            settings.AppendChild(paramlist);
            
            int count = SETTINGSPARAMS.Count();

            for (int i = 0; i < count; i++)
            {
                // create param child elements
                XmlElement param = xmlDoc.CreateElement("param");
                // Only psexec, netpath and drivemap get name and value attributes, taken from the
                // matching SystemSettings members.
                switch(SETTINGSPARAMS[i])
                {
                    case "psexec":
                        param.SetAttribute("name", SETTINGSPARAMS[i]);
                        param.SetAttribute("value", s.psExec);
                        break;
                    case "netpath":
                        param.SetAttribute("name", SETTINGSPARAMS[i]);
                        param.SetAttribute("value", s.netPath);
                        break;
                    case "drivemap":
                        param.SetAttribute("name", SETTINGSPARAMS[i]);
                        param.SetAttribute("value", s.driveMap);
                        break;
                    default:
                        break;
                }
                paramlist.AppendChild(param);
            }
        }

        public void saveCfgFile(string cfg_file)
        {
            xmlDoc.Save(cfg_file);
        }

    }
}
