using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace plcMonitor.Tests
{
    /// <summary>
    /// A work folder with a plcmonitor.ini that points at a SQL Server stand-in of its own, the PLC
    /// stand-ins a test starts, and the main forms it opens there; all go at Dispose.
    /// </summary>
    public sealed class StandIns : IDisposable
    {
        public const string Config = "sShortName,PLCIPAddress,gantry,station,PLCEthernetDriver,PLCModel,table\n" +
            "Press 11,127.0.0.21,1,1,eni,slc500,N7:0\n" +
            "Press 12,127.0.0.21,1,2,ENI,SLC500,N7:1\n" +
            "Press 21,127.0.0.22,2,1,EIP,MICROLOGIX,N7:0\n" +
            "Press 22,127.0.0.22,2,2,NETENI,SLC,N7:1\n";

        static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;

        public readonly string Folder = Path.Combine(Path.GetTempPath(), "plcMonitor.Tests." + Guid.NewGuid().ToString("N"));
        public readonly Process Sql;
        readonly int sqlPort;
        readonly List<Process> processes = new List<Process>();
        readonly List<Form> forms = new List<Form>();

        public StandIns()
        {
            Directory.CreateDirectory(Folder);
            File.WriteAllText(InFolder("plcconfig.csv"), Config);
            File.WriteAllText(InFolder("materials.csv"), "gantry,station,stockno,serial\n2,1,ST-2001,B0001\n");
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            sqlPort = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            Sql = Start("mono", Path.Combine(Bin, "SqlServer.exe") + " " + sqlPort + " " + Folder, "127.0.0.1", sqlPort);
            WriteIni("");
            Environment.CurrentDirectory = Folder;
        }

        public string InFolder(string name)
        {
            return Path.Combine(Folder, name);
        }

        public string ConnectionString
        {
            get { return "Data Source=127.0.0.1," + sqlPort + ";User ID=sa;Password=stand-in;Timeout=10"; }
        }

        /// <summary>
        /// plcmonitor.ini: the connection string, then the given lines.
        /// </summary>
        public void WriteIni(string lines)
        {
            File.WriteAllText(InFolder("plcmonitor.ini"), "[APPLICATIONINFO]\nCONNECTIONSTRING=" + ConnectionString + "\n" + lines);
        }

        public Process StartPlc(string address)
        {
            return Start("mono", Path.Combine(Bin, "Plc.exe") + " " + address + " 2222", address, 2222);
        }

        /// <summary>
        /// plcMonitor.exe as the README starts it, in the work folder.
        /// </summary>
        public Process StartProgram()
        {
            return Start(Path.Combine(Bin, "plcMonitor"), Path.Combine(Bin, "plcMonitor.exe"));
        }

        // Runs a command in the work folder, and waits for its port when it has one.
        Process Start(string command, string arguments, string address = null, int port = 0)
        {
            Process process = Process.Start(new ProcessStartInfo(command, arguments) { UseShellExecute = false, WorkingDirectory = Folder });
            processes.Add(process);
            if (address != null)
                WaitFor(() =>
                {
                    try
                    {
                        new TcpClient(address, port).Close();
                        return true;
                    }
                    catch (SocketException)
                    {
                        return false;
                    }
                });
            return process;
        }

        /// <summary>
        /// Opens the main form as Application.Run would, on the test's thread.
        /// </summary>
        public plcMonitor Open()
        {
            // The form falls back on the code's default, a private address, when it can't read the file.
            Assert.Contains("127.0.0.1", new TiniFile(InFolder("plcmonitor.ini")).ReadString("APPLICATIONINFO", "CONNECTIONSTRING", ""));
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            plcMonitor form = new plcMonitor();
            forms.Add(form);
            form.Show();
            Application.DoEvents();
            return form;
        }

        public void Dispose()
        {
            foreach (Form form in forms)
            {
                Set(form, "_isDirty", false);
                form.Dispose();
            }
            foreach (Process process in processes)
            {
                if (!process.HasExited)
                    process.Kill();
                process.WaitForExit();
            }
            Environment.CurrentDirectory = Path.GetTempPath();
            Directory.Delete(Folder, true);
        }

        public static void WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 300 && !condition(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
            Assert.True(condition());
        }

        const BindingFlags Members = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        public static T Get<T>(object owner, string field)
        {
            return (T)owner.GetType().GetField(field, Members).GetValue(owner);
        }

        public static void Set(object owner, string field, object value)
        {
            owner.GetType().GetField(field, Members).SetValue(owner, value);
        }

        public static object Call(object owner, string method, params object[] arguments)
        {
            return owner.GetType().GetMethod(method, Members).Invoke(owner, arguments);
        }

        /// <summary>
        /// Runs an event handler of the form as its control would.
        /// </summary>
        public static void Click(object owner, string handler)
        {
            Call(owner, handler, owner, EventArgs.Empty);
        }

        public static string Status(plcMonitor form)
        {
            return Get<ToolStripStatusLabel>(form, "toolStripStatusLabelError").Text;
        }

        /// <summary>
        /// Fills the PLC Test fields, as the checks before a read, a write or monitoring want them.
        /// </summary>
        public static void Fill(plcMonitor form, string gantry, string ip, string table)
        {
            Get<TextBox>(form, "tbName").Text = "Press";
            Get<TextBox>(form, "tbGantry").Text = gantry;
            Get<TextBox>(form, "tbStation").Text = "1";
            Get<TextBox>(form, "tbIP").Text = ip;
            Get<ComboBox>(form, "cbDriver").SelectedItem = "ENI";
            Get<ComboBox>(form, "cbController").SelectedItem = "SLC500";
            Get<TextBox>(form, "tbTable").Text = table;
        }
    }
}
