using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using AutomatedSolutions.Win.Comm;
using Microsoft.Win32;
using Xunit;
using static plcMonitor.Tests.StandIns;

namespace plcMonitor.Tests
{
    public class MonitoringTests
    {
        [Fact]
        public void LoginEnablesTheSettingsAndLogoutDisablesThem()
        {
            using (StandIns standIns = new StandIns())
            {
                plcMonitor form = standIns.Open();
                GroupBox config = Get<GroupBox>(form, "groupBoxConfig");
                GroupBox options = Get<GroupBox>(form, "groupBoxLaunchOptions");
                // A fresh form keeps both groups disabled until a login.
                Assert.False(config.Enabled || options.Enabled);
                Get<TextBox>(form, "tbLoginName").Text = "operator";
                Get<TextBox>(form, "tbLoginPass").Text = "secret";

                // The same handler logs in and, once logged in, logs out; the button text follows
                // the state.
                Click(form, "button1_Click");

                Assert.True(config.Enabled && options.Enabled);
                Assert.Equal("Logout", Get<Button>(form, "btnLogin").Text);

                Click(form, "button1_Click");

                Assert.False(config.Enabled || options.Enabled);
                Assert.Equal("Login", Get<Button>(form, "btnLogin").Text);
                // Logout also clears the typed credentials.
                Assert.Equal("", Get<TextBox>(form, "tbLoginName").Text);
                Assert.Equal("", Get<TextBox>(form, "tbLoginPass").Text);
            }
        }

        [Fact]
        public void MonitoringMailsWhenThePlcFailsAndWhenItRecovers()
        {
            using (StandIns standIns = new StandIns())
            {
                plcMonitor form = standIns.Open();
                Fill(form, "2", "127.0.0.22", "N7:0");
                CheckBox monitor = Get<CheckBox>(form, "checkBoxMonitor");
                TreeView tree = Get<TreeView>(form, "tree");
                string outbox = standIns.InFolder("outbox.txt");

                // With no gantry marked for monitoring, ticking the box must undo itself and give
                // the reason in the status.
                monitor.Checked = true;

                Assert.False(monitor.Checked);
                Assert.EndsWith(" - No Gantry is selected for monitoring", Status(form));

                TreeNode gantry = tree.Nodes[0].Nodes[1];
                tree.Focus();
                tree.SelectedNode = gantry;
                // The menu item marks the selected gantry for monitoring; green is how the tree
                // shows that.
                Click(form, "menuItemItemActive_Click");
                Assert.Equal(Color.Green, gantry.ForeColor);

                // Launch ticks the monitor box and activates the marked gantry's Group and its
                // item, as checked just below on the first station.
                Click(form, "launch_Click");

                Group group = (Group)gantry.Nodes[0].Nodes[0].Tag;
                Assert.True(monitor.Checked);
                Assert.True(group.Active && group.Items[0].Active);
                WaitFor(() => Get<ArrayList>(form, "ErrorList").Count > 0);
                Click(form, "timerMonitorPLC_Tick");
                Assert.EndsWith(" - PLC Error", Status(form));
                // Exactly one PLC Error mail, carrying the socket error code and message of the
                // refused connection.
                Assert.Single(System.Text.RegularExpressions.Regex.Matches(File.ReadAllText(outbox), "Subject: PLC Error\n\n10061 Connection refused"));

                standIns.StartPlc("127.0.0.22");
                WaitFor(() => group.Items[0].Values != null);
                Click(form, "timerMonitorPLC_Tick");
                Assert.EndsWith(" - PLC Status OK", Status(form));
                Assert.Contains("Subject: PLC OK\n\nPLC back online", File.ReadAllText(outbox));

                // Stopping from the menu unticks the box and deactivates both the Group and its
                // item.
                Click(form, "startStopMonitoringToolStripMenuItem_Click");

                Assert.False(monitor.Checked);
                Assert.False(group.Active || group.Items[0].Active);
            }
        }

        [Fact]
        public void LaunchOptionsSetTheRunValueAndMinimizeAtTheNextStart()
        {
            using (StandIns standIns = new StandIns())
            {
                plcMonitor form = standIns.Open();
                CheckBox launch = Get<CheckBox>(form, "checkBoxWinLaunch");
                // The per-user Run key, where the launch option keeps a value named plcMonitor.
                RegistryKey run = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run");

                launch.Checked = true;
                Assert.Equal(Application.ExecutablePath, run.GetValue("plcMonitor"));

                launch.Checked = false;
                Assert.Null(run.GetValue("plcMonitor"));

                // The form reads the ini when it starts, so the option only takes effect on the
                // next Open: the window is minimized and hidden.
                standIns.WriteIni("MINIMIZEONLAUNCH=True\n");
                form = standIns.Open();

                Assert.True(Get<CheckBox>(form, "checkBoxMinProgLaunched").Checked);
                Assert.Equal(FormWindowState.Minimized, form.WindowState);
                Assert.False(form.Visible);

                // Monitor On Program Launch monitors the gantry of the saved Gantry field.
                standIns.WriteIni("MONITORONLAUNCH=True\n[PLC]\nNAME=Press 21\nGANTRY=2\nSTATION=1\nIP=127.0.0.22\nDRIVER=EIP\nCONTROLLER=MICROLOGIX\nTABLE=N7:0\n");
                // The [PLC] section names gantry 2, so that gantry's node must be green and its
                // first Group active right after Open.
                form = standIns.Open();
                TreeNode gantry = Get<TreeView>(form, "tree").Nodes[0].Nodes[1];

                Assert.True(Get<CheckBox>(form, "checkBoxMonitor").Checked);
                Assert.Equal(Color.Green, gantry.ForeColor);
                Assert.True(((Group)gantry.Nodes[0].Nodes[0].Tag).Active);
            }
        }

        [Fact]
        public void TrayTooltipGivesTheLastStatusAndRestoreShowsTheWindow()
        {
            using (StandIns standIns = new StandIns())
            {
                plcMonitor form = standIns.Open();
                Fill(form, "2", "127.0.0.22", "N7:0");
                NotifyIcon tray = Get<NotifyIcon>(form, "appIcon");

                // The tick records the results of the database and PLC checks; the tooltip text is
                // set only on a mouse move over the tray icon.
                Click(form, "timerMonitorPLC_Tick");
                Call(form, "appIcon_MouseMove", tray, null);
                Assert.Equal("Last Update\nDB:OK\nPLC:OK", tray.Text);

                standIns.Sql.Kill();
                standIns.Sql.WaitForExit();
                Click(form, "timerMonitorPLC_Tick");
                Call(form, "appIcon_MouseMove", tray, null);
                Assert.Equal("Last Update\nDB:Error\nPLC:OK", tray.Text);

                // Restore must show a hidden window again.
                form.Hide();
                Click(form, "restore_Click");
                Assert.True(form.Visible);
            }
        }
    }
}
