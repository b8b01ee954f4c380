using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Windows.Forms;
using CLS_Simulations;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("CLSCommandLine.Tests")]

namespace CLS_Utility
{
    public static class Program
    {
        // CLSCommandLine -x <file.clsx> -c <file.cfg>    writes the batch files per host and launches them
        // CLSCommandLine -s -c <file.cfg> < hosts.txt    setup mode: lines "<ipaddress> <cores>" or "<psexec|netpath|drivemap>=<value>"
        [STAThread]
        public static int Main(string[] args)
        {
            ApplicationSettings.Parse(args);
            try
            {
                if (ApplicationSettings.appSetupMode)
                {
                    setup(ApplicationSettings.cfgFile, Console.In);
                    return 0;
                }
                InputFiles input_files = new InputFiles();
                input_files.setFiles(ApplicationSettings.clsxFile ?? string.Empty, ApplicationSettings.cfgFile ?? string.Empty);
                new Simulations(new SystemConfiguration(input_files)).launchSimulations(null);
                return 0;
            }
            catch (StatusException e)
            {
                Console.Error.Write(e.Message);
            }
            catch (Exception e) when (!e.IsCritical())
            {
                LogError(e, true);
            }
            return 1;
        }

        internal static void setup(string cfg_file, TextReader rows)
        {
            DataGridView hosts = new DataGridView();
            hosts.Columns.Add("ipaddress", "IP Address");
            hosts.Columns.Add("core", "Cores");
            SystemSettings settings = new SystemSettings();
            string line;
            while ((line = rows.ReadLine()) != null)
            {
                string[] kv = line.Split(new[] { '=' }, 2);
                string[] row = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (kv.Length == 2 && kv[0].Trim() == "psexec") settings.psExec = kv[1].Trim();
                else if (kv.Length == 2 && kv[0].Trim() == "netpath") settings.netPath = kv[1].Trim();
                else if (kv.Length == 2 && kv[0].Trim() == "drivemap") settings.driveMap = kv[1].Trim();
                else if (row.Length == 2) hosts.Rows.Add(row[0], row[1]);
            }
            new ConfigFile().create(cfg_file, hosts, settings);
        }

        public static void LogError(Exception e, bool display)
        {
            if (display)
            {
                Console.Error.WriteLine("cls:error: {0}", e.Message);
            }
        }

        public static void verifyFile(string file)
        {
            Return_Status.ReturnStatus rs;
            if (!new InputFiles().verifyFile(file, out rs))
            {
                throw new StatusException(StatusType.ERROR, rs.msg);
            }
        }

        // The IPv4 addresses of this machine's network adapters.
        public static IEnumerable<string> getLocalHostIPAddresses()
        {
            return NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .SelectMany(n => n.GetIPProperties().UnicastAddresses)
                .Where(a => a.Address.AddressFamily == AddressFamily.InterNetwork)
                .Select(a => a.Address.ToString())
                .ToList();
        }
    }
}
