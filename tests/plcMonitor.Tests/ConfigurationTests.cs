using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AutomatedSolutions.Win.Comm;
using Xunit;
using static plcMonitor.Tests.StandIns;

namespace plcMonitor.Tests
{
    public class ConfigurationTests
    {
        static string[] Texts(TreeNodeCollection nodes)
        {
            return nodes.Cast<TreeNode>().Select(node => node.Text).ToArray();
        }

        /// <summary>
        /// Text of one column of every row; column 0 is the item's own text, since SubItems[0] is
        /// the item itself.
        /// </summary>
        static string[] Column(ListView list, int column)
        {
            return list.Items.Cast<ListViewItem>().Select(item => item.SubItems[column].Text).ToArray();
        }

        // Clicks "..." and, once the dialog is up, hands it to act; returns the rows it listed.
        static int Lookup(plcMonitor form, Action<plcLookup, ListView> act)
        {
            // Stays -1 when no visible plcLookup showed before Click returned.
            int rows = -1;
            // A Forms timer, whose Tick runs on this thread's message loop, so act can reach the
            // dialog while Click has not yet returned; it is stopped at the first tick that finds
            // the dialog shown, so act runs once.
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                plcLookup dialog = Application.OpenForms.OfType<plcLookup>().FirstOrDefault();
                if (dialog != null && dialog.Visible)
                {
                    timer.Stop();
                    ListView list = Get<ListView>(dialog, "listViewPLCData");
                    rows = list.Items.Count;
                    act(dialog, list);
                }
            };
            timer.Start();
            Click(form, "btnLookup_Click");
            timer.Dispose();
            return rows;
        }

        [Fact]
        public void LookupListsTheRowsAndFillsTheFieldsNormalized()
        {
            using (StandIns standIns = new StandIns())
            {
                plcMonitor form = standIns.Open();

                int rows = Lookup(form, (dialog, list) =>
                {
                    list.Items.Cast<ListViewItem>().First(item => item.Text == "Press 22").Selected = true;
                    Click(dialog, "btnOK_Click");
                });

                Assert.Equal(4, rows);
                Assert.Equal("Press 22", Get<TextBox>(form, "tbName").Text);
                Assert.Equal("2", Get<TextBox>(form, "tbGantry").Text);
                Assert.Equal("2", Get<TextBox>(form, "tbStation").Text);
                Assert.Equal("127.0.0.22", Get<TextBox>(form, "tbIP").Text);
                Assert.Equal("ENI", Get<ComboBox>(form, "cbDriver").SelectedItem);
                Assert.Equal("SLC500", Get<ComboBox>(form, "cbController").SelectedItem);

                // The new row is in the column order name, IP, gantry, station, driver,
                // controller, table, with driver and controller spelled unlike the combo items:
                // "eip" must come out as EIP and "mlc" as MICROLOGIX.
                File.AppendAllText(standIns.InFolder("plcconfig.csv"), "Press 23,127.0.0.22,2,3,eip,mlc,B3:0\n");
                Lookup(form, (dialog, list) =>
                {
                    Click(dialog, "button1_Click");
                    // The count is read after button1_Click, so it checks the list that handler
                    // leaves: the four first rows plus Press 23 make 5.
                    rows = list.Items.Count;
                    list.Items.Cast<ListViewItem>().First(item => item.Text == "Press 23").Selected = true;
                    // Activating a row must fill the fields just as OK did.
                    Click(dialog, "listViewPLCData_ItemActivate");
                });

                Assert.Equal(5, rows);
                Assert.Equal("Press 23", Get<TextBox>(form, "tbName").Text);
                Assert.Equal("EIP", Get<ComboBox>(form, "cbDriver").SelectedItem);
                Assert.Equal("MICROLOGIX", Get<ComboBox>(form, "cbController").SelectedItem);

                // Cancel must leave the fields of the previous pick as they are.
                Lookup(form, (dialog, list) => Click(dialog, "btnCancel_Click"));

                Assert.Equal("Press 23", Get<TextBox>(form, "tbName").Text);
            }
        }

        [Fact]
        public void TreeGroupsTheValidRowsByGantryPlcAndStation()
        {
            using (StandIns standIns = new StandIns())
            {
                plcMonitor form = standIns.Open();
                TreeView tree = Get<TreeView>(form, "tree");

                // Single: one root holds every gantry.
                TreeNode root = tree.Nodes.Cast<TreeNode>().Single();
                Assert.Equal("Existing Gantries", root.Text);
                Assert.Equal(new[] { "1", "2" }, Texts(root.Nodes));
                Assert.Equal(new[] { "127.0.0.21" }, Texts(root.Nodes[0].Nodes));
                Assert.Equal(new[] { "1", "2" }, Texts(root.Nodes[0].Nodes[0].Nodes));
                Assert.Equal(new[] { "1" }, Texts(root.Nodes[1].Nodes[0].Nodes));
                // A station leaf's Tag is the Group made for that row; its one Item has the row's
                // table address.
                Group station = (Group)root.Nodes[0].Nodes[0].Nodes[1].Tag;
                Assert.Equal("N7:1", station.Items.Single().HWTagName);

                // A row of a new gantry 3 on its own PLC must show after the reload.
                File.AppendAllText(standIns.InFolder("plcconfig.csv"), "Press 31,127.0.0.23,3,1,CSP,PLC5,N7:0\n");
                Click(form, "buttonReloadMonitorConfig_Click");

                Assert.Equal(new[] { "1", "2", "3" }, Texts(tree.Nodes[0].Nodes));
                Assert.Equal(new[] { "127.0.0.23" }, Texts(tree.Nodes[0].Nodes[2].Nodes));

                // Config.Split('\n')[0] keeps only the header line, so the file has no rows and
                // the tree falls back to a lone No Data node.
                File.WriteAllText(standIns.InFolder("plcconfig.csv"), Config.Split('\n')[0]);
                Click(form, "buttonReloadMonitorConfig_Click");

                Assert.Equal(new[] { "No Data" }, Texts(tree.Nodes));
            }
        }

        [Fact]
        public void SelectingANodeListsItsParts()
        {
            using (StandIns standIns = new StandIns())
            {
                plcMonitor form = standIns.Open();
                TreeView tree = Get<TreeView>(form, "tree");
                ListView list = Get<ListView>(form, "list");
                TreeNode root = tree.Nodes[0];

                // Setting SelectedNode is enough for the list to follow; each level lists the
                // parts under it: channels at the root, devices under a gantry, groups under a
                // PLC, items under a station.
                tree.SelectedNode = root;
                Assert.Equal(new[] { "Gantry 1", "Gantry 2" }, Column(list, 0));
                Assert.Equal("AB.Legacy.Net.Channel", Column(list, 1)[0]);

                tree.SelectedNode = root.Nodes[0];
                Assert.Equal(new[] { "127.0.0.21" }, Column(list, 2));

                tree.SelectedNode = root.Nodes[0].Nodes[0];
                Assert.Equal(new[] { "1, Press 11", "2, Press 12" }, Column(list, 0));
                // Stations are listed as "station, name", and none is active on a fresh form.
                Assert.Equal(new[] { "False", "False" }, Column(list, 1));

                tree.SelectedNode = root.Nodes[0].Nodes[0].Nodes[1];
                Assert.Equal(new[] { "Table" }, Column(list, 0));
                Assert.Equal(new[] { "N7:1" }, Column(list, 1));
            }
        }
    }
}
