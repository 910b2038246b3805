using System;
using System.Windows.Forms;

namespace plcMonitor
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            //START These set of lines checks if there is already an application instance running.
            if (PriorProcess() != null)
            {
                // A second copy only warns and exits; the already running copy is returned but not
                // brought to the front.
                MessageBox.Show(
                    "Another instance of the application is already running.",
                    "Message",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);

                return;
            }
            //END These set of lines checks if there is already an application instance running.

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new plcMonitor());
        }

        //This function checks whether there is another running instance of our application.
        public static System.Diagnostics.Process PriorProcess()
        {
            // Instances are matched by process name first and then by full executable path, so a
            // different program that happens to share the name is not counted as a prior copy.
            System.Diagnostics.Process curr = System.Diagnostics.Process.GetCurrentProcess();
            System.Diagnostics.Process[] procs = System.Diagnostics.Process.GetProcessesByName(curr.ProcessName);

            foreach (System.Diagnostics.Process p in procs)
            {
                // The current process also appears in the list, so its own Id has to be skipped or
                // the check would always find a prior instance.
                if ((p.Id != curr.Id) && p.MainModule.FileName == curr.MainModule.FileName)
                {
                    return p;
                }
            }

            return null;
        }
    }
}
