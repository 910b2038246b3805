/*
 * These tests check that the program shows its titled main window. They also check that a second
 * copy, started while the first runs, shows a window titled Message and opens no second main
 * window. Both checks list the window titles on the display.
 */
using System.Diagnostics;
using System.Linq;
using Xunit;
using static plcMonitor.Tests.StandIns;

namespace plcMonitor.Tests
{
    public class ProgramTests
    {
        // The titles of the windows on the test's display.
        static string[] Windows()
        {
            // The output is read to the end before WaitForExit, since a child writing to a full
            // pipe would otherwise block.
            Process list = Process.Start(new ProcessStartInfo("xwininfo", "-root -tree") { UseShellExecute = false, RedirectStandardOutput = true });
            string tree = list.StandardOutput.ReadToEnd();
            list.WaitForExit();
            // Each line with a quoted name gives the text between its first two quotes, so a line
            // holding "PLC Monitor": yields PLC Monitor.
            return tree.Split('\n').Where(line => line.Contains("\"")).Select(line => line.Split('"')[1]).ToArray();
        }

        [Fact]
        public void MainWindowOpens()
        {
            using (StandIns standIns = new StandIns())
            {
                plcMonitor form = standIns.Open();

                Assert.True(form.Visible);
                Assert.Equal("PLC Monitor", form.Text);
            }
        }

        [Fact]
        public void SecondCopyFindsTheFirstAndOnlyWarns()
        {
            using (StandIns standIns = new StandIns())
            {
                standIns.StartProgram();
                WaitFor(() => Windows().Contains("PLC Monitor"));

                standIns.StartProgram();

                WaitFor(() => Windows().Contains("Message"));
                // Single with a value demands exactly one matching title.
                Assert.Single(Windows(), "PLC Monitor");
            }
        }
    }
}
