/*
 * Turns the loaded tasks and cluster hosts into one batch file per host, then runs those batch
 * files, the local host's directly and every other host's through PsExec. launchSimulations must
 * run first: it derives the workspace name and working directory from the project file path, and
 * launch needs both to recognise the local batch file. createBatchFiles fills sBatchFiles, which
 * launch then walks. Tasks are shared with the ClusterHosts objects, which own the per-host task
 * lists and file names.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.IO;
using System.Xml;

using static CLS_Utility.Program;
using CLS_Utility;

using ReturnStatus = Return_Status.ReturnStatus;

namespace CLS_Simulations
{
    class Simulations
    {
        List<Tasks> vTasks;
        List<ClusterHosts> vCluster;
        List<string> sBatchFiles;
        string sClsxFile;
        string sCfgFile;
        string sProjectWorkingDir;
        string sFname;
        string sPsExecPath;
        /// <summary>
        /// The working directory stays empty and the workspace name stays null until
        /// launchSimulations sets them from the project file path.
        /// </summary>
        public Simulations(SystemConfiguration system_configuration)
        {
            vTasks = system_configuration.getTasks();
            vCluster = system_configuration.getCluster();
            sClsxFile = system_configuration.getInputFiles().oClsxFile.getFile();
            sCfgFile = system_configuration.getInputFiles().oCfgFile.getFile();
            sProjectWorkingDir = string.Empty;
            sPsExecPath = system_configuration.getSettings().psExec;
        }
        /// <summary>
        /// Runs XPath s against e and returns the "value" attribute of the first matching element,
        /// or an empty string when nothing matches.
        /// </summary>
        internal static string selectNodeValue(XmlElement e, string s)
        {
            XmlElement f = (XmlElement)e.SelectSingleNode(s); 
            return (f != null) ? f.GetAttribute("value") : string.Empty;
        }
        public void launchSimulations(RichTextBox rtb)
        {
            sFname = Path.GetFileNameWithoutExtension(sClsxFile);
            sProjectWorkingDir = Path.GetDirectoryName(sClsxFile);
            // createBatchFiles must complete before launch, because launch matches hosts against
            // the list of batch files it builds.
            createBatchFiles(rtb);
            launch(rtb);
        }
        /// <summary>
        /// Order matters: each task needs its commands built, and each host needs its file names,
        /// before tasks are assigned and files written.
        /// </summary>
        public void createBatchFiles(RichTextBox rtb)
        {
            assignCommandsPerTask();
            assignBatchFilePerHost();
            // A sum of zero means there are no hosts, or every host reports zero cores; allocation
            // could then give nothing any work, so the method stops with a message.
            int total_cores = 0;
            for (int i = 0; i < vCluster.Count; ++i)
            {
                total_cores += vCluster[i].getCores();
            }
            if (total_cores == 0)
            {
                throw new StatusException(StatusType.MESSAGE, "Either config.cfg is EMPTY of the number of Cores in Hosts is '0'.\n\n");
            }
            allocateTasksToHosts();
            foreach (ClusterHosts host in vCluster)
            {
                host.writeToFile();
            }
            // writeToFile clears the batch file name of a host that got no tasks, so only hosts
            // with work end up in this list.
            sBatchFiles = new List<string>();
            for (int i = 0; i < vCluster.Count; ++i)
            {
                string batch_file = vCluster[i].getBatchFileName();
                if (!string.IsNullOrEmpty(batch_file))
                {
                    sBatchFiles.Add(batch_file);
                }
            }
            string fmessage = string.Empty;
            if (sBatchFiles.Count > 0)
            {
                fmessage = string.Format("Created {0} Batch Files:\n", sBatchFiles.Count);
                for (int i = 0; i < sBatchFiles.Count; ++i)
                {
                    fmessage = string.Format("{0} {1}\n", fmessage, sBatchFiles[i]);
                }
                fmessage = string.Format("{0}\n", fmessage);
            }
            if (rtb != null)
            {
                rtb.AppendText(fmessage);
            }
        }
        /// <summary>
        /// The local host's batch file runs as a process on this machine; every other batch file is
        /// sent to its host through PsExec, and the method blocks until all of them exit.
        /// </summary>
        public void launch(RichTextBox rtb)
        {
            string localhost_ip_address = string.Empty;
            var localhost_ip_addresses = Program.getLocalHostIPAddresses();
            // With several adapters, the chosen address is the one whose "workspace.ip.bat" name
            // appears among the created batch files, so a host listed under its IP address counts
            // as local.
            if (localhost_ip_addresses.Count() == 1)
            {
                // no subnet and no other network adapters
                localhost_ip_address = localhost_ip_addresses.First();
            } else
            {
                // subnet to select local subnet on external network
                localhost_ip_address = localhost_ip_addresses.Where((ip) => { return (sBatchFiles.Contains(Path.Combine(sProjectWorkingDir, string.Format("{0}.{1}.bat", sFname, ip)))); }).FirstOrDefault();
            }
            if (localhost_ip_address != string.Empty && rtb != null)
            {
                rtb.AppendText("Invoking simulations from host " + localhost_ip_address + "\n");
            }
            // A batch file counts as local only if its path equals this exact string, so a local
            // host listed by name rather than IP runs through PsExec like the rest.
            string localhost_batch_file = Path.Combine(sProjectWorkingDir, string.Format("{0}.{1}.bat", sFname, localhost_ip_address));
            Task local_task = null;
            List<Task> remote_tasks = new List<Task>();
            for (int i = 0; i < sBatchFiles.Count; ++i)
            {
                if (sBatchFiles[i] == localhost_batch_file)
                {
                    local_task = launchAsTask(sBatchFiles[i]);
                } else
                {
                    // Finds the host that owns this batch file, so PsExec can target it as
                    // \\hostname.
                    string hostname = vCluster.Find(host => host.getBatchFileName() == sBatchFiles[i]).getHostname();
                    string command = string.Format("{0}", sPsExecPath);
                    string args = @"\\" + hostname + " \"" + sBatchFiles[i] + "\"";
                    // Each remote run gets its own thread-pool task, so all remote hosts run at
                    // the same time.
                    remote_tasks.Add(Task.Run(() => launchRemoteProcesses(command, args, rtb)));
                }
            }   
            // The local run is awaited first, then all remote runs; exceptions from remote runs
            // are not caught inside them and come out of GetResult here.
            local_task?.Wait();
            Task.WhenAll(remote_tasks).GetAwaiter().GetResult();
        }
        /// <summary>
        /// Runs the batch file on a separate task; exceptions are logged rather than rethrown, so
        /// waiting on the returned task does not throw for them.
        /// </summary>
        async private Task launchAsTask(string command)
        {
            try 
            {
                Task task = new Task(() => { launchLocalProcesses(command); });
                task.Start();
                await task.ConfigureAwait(false);
            }
            catch (Exception e)
            {
                LogError(e, true);
            }
        } // launchAsTask
        private void launchLocalProcesses(string command)
        {
            var start_info = new ProcessStartInfo(command);
            start_info.CreateNoWindow = false;
            // UseShellExecute must be false for the stream redirection set below to work.
            start_info.UseShellExecute = false;
            start_info.RedirectStandardError = true;
            start_info.RedirectStandardOutput = true;
            start_info.RedirectStandardInput = true;
            var simulations_process = Process.Start(start_info);
            // Output and error lines reach the console through consolOut, tagged "cls:normal:" or
            // "cls:error:"; no text box is passed, so nothing goes to the UI.
            simulations_process.OutputDataReceived += (sender, e) =>
            {
                consolOut("cls:normal:", e, null);
            };
            simulations_process.BeginOutputReadLine();
            simulations_process.ErrorDataReceived += (sender, e) =>
            {
                consolOut("cls:error:", e, null);
            };
            simulations_process.BeginErrorReadLine();
            simulations_process.WaitForExit();
        }
        /// <summary>
        /// Skips null or empty lines, for example the null Data raised at end of stream; the text
        /// box receives the bare line without the type prefix or a newline.
        /// </summary>
        public void consolOut(string type, DataReceivedEventArgs e, RichTextBox rtb)
        {
            if (!string.IsNullOrEmpty(e.Data))
            {
                Console.WriteLine( string.Format("{0} {1}", type, e.Data) );
                if (rtb != null)
                {
                    rtb.AppendText(e.Data);
                }
            }
        }
        public void launchRemoteProcesses(string command, string args, RichTextBox rtb)
        {
            var simulations_process = new Process();
            simulations_process.StartInfo.CreateNoWindow = false;
            simulations_process.StartInfo.UseShellExecute = false;
            simulations_process.StartInfo.RedirectStandardOutput = true;
            simulations_process.StartInfo.RedirectStandardError = true;
            simulations_process.StartInfo.RedirectStandardInput = true;
            simulations_process.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
            simulations_process.StartInfo.FileName = command;
            // -s is passed to PsExec ahead of the \\host "batch file" arguments built in launch.
            simulations_process.StartInfo.Arguments = @"-s " + args;
            simulations_process.Start();
            // Standard output goes only to the console, while standard error also goes to the text
            // box through consolOut.
            simulations_process.OutputDataReceived += (sender, e) =>
            {
                Console.WriteLine("remote output>>" + e.Data);
            };
            simulations_process.BeginOutputReadLine();
            simulations_process.ErrorDataReceived += (sender, e) =>
            {
                consolOut("cls:remote output:", e, rtb);
            };
            simulations_process.BeginErrorReadLine();
            simulations_process.WaitForExit();
        }
        public void assignCommandsPerTask()
        {
            for (int i = 0; i < vTasks.Count; ++i)
            {
                vTasks[i].commandsPerTask();
            }
        }
        public void assignBatchFilePerHost()
        {
            for (int i = 0; i < vCluster.Count; ++i)
            {
                vCluster[i].batchFilePerHost(sClsxFile);
            }
        }
        /// <summary>
        /// First pass fills each host in list order up to its core count; any tasks left over are
        /// then dealt out round-robin, one per host with cores per sweep. Example: hosts A with 2
        /// cores and B with 1, and 5 tasks: A gets t0 and t1, B gets t2, then A gets t3 and B gets
        /// t4.
        /// </summary>
        public void allocateTasksToHosts()
        {
            int it = 0;
            for (int i = 0; i < vCluster.Count; ++i)
            {
                // This holds only when the task list is empty and at least one host exists, so an
                // empty task list is reported as an error instead of writing empty files.
                if (it == vTasks.Count && vTasks.Count == 0)
                {
                    throw new StatusException(StatusType.ERROR, "Number of Simulation TASKS is '0'. Can not create Batch File.\n\n");
                }
                int cores = vCluster[i].getCores();
                for (; it < vTasks.Count; it++)
                {
                    // Moves to the next host without advancing it, so the same task is offered to
                    // the next host.
                    if (cores <= 0)
                    {
                        break;
                    }
                    cores = vCluster[i].addTask(vTasks[it], cores);
                }
            }
            // Ends because createBatchFiles has already checked that the total core count is not
            // zero.
            while (it < vTasks.Count)
            {
                int i = 0;
                while ( i < vCluster.Count )
                {
                    if (it < vTasks.Count && vCluster[i].getCores() > 0 )
                    {
                        vCluster[i].addTask(vTasks[it], 0);
                        i++;
                        it++;
                    } else
                    {
                        i++;
                    }
                }
            }
        }
        public List<ClusterHosts> getClusterList()
        {
            return vCluster;
        }
        public string getWorkingDirectory()
        {
            return sProjectWorkingDir;
        }
        public string getWorkspaceName()
        {
            return sFname;
        }
        public string getPSExecPath()
        {
            return sPsExecPath;
        }
    }
} // namespace CLS_Simulations
