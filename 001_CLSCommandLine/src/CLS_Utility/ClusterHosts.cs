/*
 * Holds one cluster host: its name, its core count, the tasks assigned to it, and the batch and
 * kill file paths built from the project file. Simulations calls batchFilePerHost to set the
 * paths, addTask to assign tasks against the core budget, and writeToFile to write the files.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using static CLS_Utility.Program;
using Return_Status;

namespace CLS_Utility
{
    public class ClusterHosts
    {
        string hostname;
        int cores;
        string batchFile;
        string killFile;
        List<Tasks> vTasks;
        public ClusterHosts()
        {
            hostname = string.Empty;
            cores = 0;
            batchFile = string.Empty;
            vTasks = new List<Tasks>();
            killFile = string.Empty;
        }
        public void setHostname(string s)
        {
            hostname = s;
        }
        public string getHostname()
        {
            return hostname;
        }
        /// <summary>
        /// Int32.Parse throws on text that is not a whole number, so a bad core count fails here
        /// rather than later.
        /// </summary>
        public void setCores(string s)
        {
            cores = Int32.Parse(s);
        }
        public int getCores()
        {
            return cores;
        }
        public string getBatchFileName()
        {
            return batchFile;
        }
        public string getKillFileName()
        {
            return killFile;
        }
        /// <summary>
        /// Example: file "C:\w\proj.clsx" with hostname "node1" gives "C:\w\proj.node1.bat" and
        /// "C:\w\proj.node1.kill.bat".
        /// </summary>
        public void batchFilePerHost(string file)
        {
            string workspace = Path.GetFileNameWithoutExtension(file);
            string working_directory = Path.GetDirectoryName(file);
            batchFile = Path.Combine(working_directory, string.Format("{0}.{1}.bat", workspace, hostname));
            killFile = Path.Combine(working_directory, string.Format("{0}.{1}.kill.bat", workspace, hostname));
        }

        public void writeToFile()
        {
            // A host with no tasks gets no files, and clearing the name is how callers leave it
            // out of the launch list.
            if (vTasks.Count <= 0)
            {
                batchFile = string.Empty;
                return;
            }
            // Existing files are overwritten; each task adds three lines: change into its
            // directory, run, return.
            using ( StreamWriter bf = new StreamWriter(batchFile)) 
            {
                for (int i = 0; i < vTasks.Count; ++i)
                {
                    bf.WriteLine(vTasks[i].getPushDCommand());
                    bf.WriteLine(vTasks[i].getRunCommand());
                    bf.WriteLine(vTasks[i].getPopDCommand());
                }
            }
            using (StreamWriter bf = new StreamWriter(killFile)) 
            {
                for (int i = 0; i < vTasks.Count; ++i)
                {
                    bf.WriteLine(vTasks[i].getKillCommand());
                }
            }
        }
        /// <summary>
        /// count is the caller's remaining budget for this host and the result is that budget minus
        /// one; a zero-core host never gets a task and reports 0. When called with 0 during the
        /// round-robin pass the result is -1, which the caller ignores.
        /// </summary>
        public int addTask(Tasks task, int count)
        {
            if (cores == 0)
            {
                return 0;
            }
            vTasks.Add(task);
            return count-1;
        }
    }
} // CLS_Utility
