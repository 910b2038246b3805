/*
 * Runs a tray-resident Windows form that watches PLCs through the ASComm library and checks a SQL
 * Server database. On load it reads settings from an INI file in the working directory, pulls
 * gantry rows from the database, and builds a channel, device, group and item hierarchy both
 * inside comm1 and in the tree view; each tree node's Tag holds its comm object. The user marks
 * one gantry node green. Starting monitoring activates that gantry's groups and items and starts a
 * timer whose tick checks material in the database, drains the errors the comm Error handlers
 * queued, and sends mail only when the error state flips. A separate test chain built from the PLC
 * Test tab fields backs the Test Read and Test Write buttons, and edited settings are written back
 * to the INI file.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using AutomatedSolutions.Win.Comm;
using Channel = AutomatedSolutions.Win.Comm.AB.Legacy.Net.Channel;
using Driver = AutomatedSolutions.Win.Comm.AB.Legacy.Net.Driver;
using Device = AutomatedSolutions.Win.Comm.AB.Legacy.Device;
using Model = AutomatedSolutions.Win.Comm.AB.Legacy.Model;
using Group = AutomatedSolutions.Win.Comm.AB.Legacy.Group;
using Item = AutomatedSolutions.Win.Comm.AB.Legacy.Item;

namespace plcMonitor
{
    public class plcMonitor : Form
    {
        #region class constants

        /// <summary>
        /// Indexes into imageListTree for each tree level; the Load and menu handlers also use the
        /// literal 5 for the marked-gantry image, which is the sixth image in that list.
        /// </summary>
        const int ASCOMM_IMAGE = 0;
        const int CHANNEL_IMAGE = 1;
        const int DEVICE_IMAGE = 2;
        const int GROUP_IMAGE = 3;
        const int ITEM_IMAGE = 4;
        #endregion

        /// <summary>
        /// One row of the getPLCMoldConfigDetail result. Each row becomes one Item under the gantry
        /// channel, IP device and station group it names.
        /// </summary>
        private struct PLCConfig
        {
            /// <summary>
            /// Parsed with int.Parse, so a non-numeric value aborts the whole config read. Its
            /// ToString() is the text of the gantry tree node that getChannel matches on.
            /// </summary>
            public int gantry;
            public int station;
            public string sshortname;
            public string plcip;
            /// <summary>
            /// Stored upper-cased so it can be compared directly with the upper-case names in
            /// isValidDriver and in the driver switch.
            /// </summary>
            public string plcethernetdriver;
            public string plcmodel;
            /// <summary>
            /// Used as the HWTagName of the Item built for this row.
            /// </summary>
            public string table;

        }

        #region private variables
        /// <summary>
        /// The tray icon stays visible while the form is hidden, and it is the only way back to the
        /// form after minimizing, because plcMonitor_SizeChanged hides the window.
        /// </summary>
        private NotifyIcon appIcon = new NotifyIcon();
        private ContextMenu sysTrayMenu = new ContextMenu();
        private MenuItem restore = new MenuItem("Restore");
        private MenuItem launch = new MenuItem("Monitor");
        private MenuItem exitApp = new MenuItem("Exit");
        /// <summary>
        /// Set by setDirty and cleared by SetClean. It is tied to the trailing asterisk in the
        /// window title, and exitingApp checks it to decide whether to offer a save.
        /// </summary>
        private bool _isDirty;

        /// <summary>
        /// Reset to default before the lookup dialog opens; btnLookup_Click copies only its
        /// non-null fields back into the form afterwards.
        /// </summary>
        public PLCData cData;
        /// <summary>
        /// Used until readINIFile finds a non-empty connection string. saveConfiguration also
        /// writes it to the INI file when no INI value was ever loaded.
        /// </summary>
        private string defaultConnectionString = "Application Name=Supervisor;Integrated Security=false;Data Source=10.0.118.226;Database=Test_rssql;Persist Security Info=false;Password=YOUR_PASSWORD;User ID=sa;Timeout=10";

        /// <summary>
        /// Shared by every database method in this form. Each method opens it if it is not already
        /// open and leaves it open, and it is closed and disposed only in plcMonitor_FormClosed.
        /// </summary>
        public SqlConnection mainConnection;
        /// <summary>
        /// Reused by getPLCConfigData, sendEmail and getmaterials; each creates a fresh command
        /// here and disposes it in its finally block.
        /// </summary>
        public SqlCommand maincmd;
        public SqlDataReader maindr;

        /// <summary>
        /// Rows loaded by getPLCConfigData. getPLCConfigData only appends, so
        /// buttonReloadMonitorConfig_Click clears this list before reloading.
        /// </summary>
        private List<PLCConfig> plcConfig = new List<PLCConfig>();
        /// <summary>
        /// Scratch list that addChildren fills and then empties. Channels are collected here first
        /// so that comm1.Channels is not changed while it is being enumerated.
        /// </summary>
        private List<Channel> itemsToClear = new List<Channel>();

        private bool Login;
        /// <summary>
        /// Filled by the Item, Device and Channel Error handlers with "code message" strings.
        /// timerMonitorPLC_Tick and btnTestRead_Click read it and then clear it, so each tick sees
        /// only the errors raised since the previous one.
        /// </summary>
        private ArrayList ErrorList = new ArrayList();
        /// <summary>
        /// Set by stopMonitoring. It keeps timerMonitorPLC_Tick from re-enabling the timer at the
        /// end of a tick that was already running.
        /// </summary>
        private bool stopMonitoringFlag;
        /// <summary>
        /// Updated only by cItem_DataChanged, which is attached only to the test item built in
        /// setupASCOMM.
        /// </summary>
        private DateTime lastPLCread = DateTime.MinValue;
        /// <summary>
        /// Shown in the tray tooltip by appIcon_MouseMove; set to "OK" or "Error" by each tick and
        /// reset to "N/A" by the test buttons.
        /// </summary>
        private string lastDBStatus = "N/A";
        private string lastPLCStatus = "N/A";
        /// <summary>
        /// Set by getmaterials to a material summary or an error marker, and cleared at the start
        /// of each tick.
        /// </summary>
        private string cDataMessage = "";
        private string lastMaterialError = "";
        /// <summary>
        /// The current user's Run key, opened for writing. It stays null if opening fails in the
        /// constructor, and checkWinStartupOption then creates and reopens it.
        /// </summary>
        private RegistryKey rkApp;
        /// <summary>
        /// Full path of plcmonitor.ini in the current working directory, not in the executable's
        /// folder.
        /// </summary>
        private string appLocation;
        private TiniFile iniFile;
        /// <summary>
        /// The connection string last accepted from the INI file. saveConfiguration prefers it over
        /// the default so that a loaded value is written back unchanged.
        /// </summary>
        private string lastGoodConnectionString;

        /// <summary>
        /// Root "Existing Gantries" node. Its children are the gantry nodes that getNodeToMonitor
        /// and menuItemItemActive_Click scan. It stays null when setupTree found no config rows,
        /// and both Load and getNodeToMonitor check for that.
        /// </summary>
        private TreeNode asCommNode;

        /// <summary>
        /// Root comm object, created once by setupTree and reused across reloads. It owns both the
        /// config channels and the test channel, and it is disposed in Dispose.
        /// </summary>
        private ASComm comm1;
        /// <summary>
        /// Test chain rebuilt from the form fields on each setupASCOMM call. addChildren leaves
        /// this channel in place when it purges the config channels.
        /// </summary>
        private Channel cChannel;
        private Device cDevice;
        private Group cGroup;
        private Item cItem;
        #endregion

        /// <summary>
        /// Builds the controls, applies the default connection string, keeps the config and
        /// launch-option groups disabled until login, and installs the tray icon.
        /// </summary>
        public plcMonitor()
        {
            InitializeComponent();

            try
            {
                // Opened writable so that checkBoxWinLaunch_CheckedChanged can add or delete the
                // startup value. The empty catch leaves rkApp null, and checkWinStartupOption
                // handles that case.
                rkApp = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run",true);
            }
            catch
            {
            }
            mainConnection = new SqlConnection();
            mainConnection.ConnectionString = defaultConnectionString;

            groupBoxConfig.Enabled = false;
            groupBoxLaunchOptions.Enabled = false; 
            setupTrayIcon();
        }

        /// <summary>
        /// Error state from the previous tick. Comparing it with the current tick sends one "PLC
        /// Error" mail on entry into error and one "PLC OK" mail on recovery, not one mail per
        /// tick.
        /// </summary>
        private bool lastStatusisError;

        #region private methods

        /// <summary>
        /// Opens the lookup dialog, which receives the shared connection and this form, then copies
        /// each non-null field of cData into the matching control.
        /// </summary>
        private void btnLookup_Click(object sender, EventArgs e)
        {
            // Clears all cData fields to null first, so a dialog closed without a choice leaves
            // every control unchanged.
            cData = default(PLCData);
            Form dialog = new plcLookup(mainConnection,this);
            dialog.ShowDialog(this);
            dialog.Dispose();

            if (cData.name != null) tbName.Text = cData.name;
            if (cData.gantry != null) tbGantry.Text = cData.gantry;
            if (cData.station != null) tbStation.Text = cData.station;
            if (cData.ip != null) tbIP.Text = cData.ip;

            if (cData.driver != null)
            {
                if (cbDriver.Items.Contains(cData.driver))
                {
                    cbDriver.SelectedItem = cData.driver;
                }
                else
                {
                    // Selects the blank first entry that the designer puts in both combo lists, so
                    // an unknown driver from the lookup clears the choice instead of keeping a
                    // stale one.
                    cbDriver.SelectedItem = "";
                }
            }

            if (cData.controller != null)
            {
                if (cbController.Items.Contains(cData.controller))
                {
                    cbController.SelectedItem = cData.controller;
                }
                else
                {
                    cbController.SelectedItem = "";
                }
            }
        }

        /// <summary>
        /// Order matters here. readINIFile must run first because it can replace the connection
        /// string that getPLCConfigData then uses, and setupTree needs the loaded rows.
        /// </summary>
        private void plcMonitor_Load(object sender, EventArgs e)
        {
            readINIFile();
            
            //Check the run at startup setting
            checkWinStartupOption();

            //Get PLC Config Data
            getPLCConfigData();

            setupTree();

            if (checkBoxMonitorOnLaunch.Checked)
            {
                // No gantry is marked yet at start: mark the one of the saved Gantry field
                TreeNode gantryNode;
                // getChannel matches node text, so a saved Gantry of "3" finds the node whose text
                // is "3". Turning it green is what getNodeToMonitor looks for when monitoring
                // starts.
                if (asCommNode != null && getChannel(asCommNode.Nodes, tbGantry.Text, out gantryNode) != null)
                {
                    gantryNode.ForeColor = Color.Green;
                    gantryNode.ImageIndex = 5;
                    gantryNode.SelectedImageIndex = 5;
                }
                // Fires checkBoxMonitor_CheckedChanged, which runs preMonitorCheck and, if no
                // gantry was marked, unchecks the box again.
                checkBoxMonitor.Checked = true;
            }

            //Set dirty to False
            SetClean();
        }

        /// <summary>
        /// Runs the getPLCMoldConfigDetail stored procedure and appends one PLCConfig per row to
        /// plcConfig. Any failure, including a non-numeric gantry or station, stops reading, keeps
        /// the rows already added, and shows the message in the status bar.
        /// </summary>
        private void getPLCConfigData()
        {
            try
            {
                #region Database Access

                if (mainConnection.State != ConnectionState.Open)
                {
                    mainConnection.Open();
                }

                maincmd = mainConnection.CreateCommand();
                maincmd.CommandType = CommandType.StoredProcedure;
                maincmd.CommandText = ("getPLCMoldConfigDetail");
                maincmd.Parameters.Clear();

                maindr = maincmd.ExecuteReader();

                while (maindr.Read())
                {
                    PLCConfig cPLCConfig = new PLCConfig();
                    cPLCConfig.gantry = int.Parse(maindr["gantry"].ToString().Trim());
                    cPLCConfig.station = int.Parse(maindr["station"].ToString().Trim());
                    cPLCConfig.sshortname = maindr["sshortname"].ToString().Trim();
                    cPLCConfig.plcip = maindr["plcipaddress"].ToString().Trim();
                    cPLCConfig.plcethernetdriver = maindr["plcethernetdriver"].ToString().Trim().ToUpper();
                    cPLCConfig.plcmodel = maindr["plcmodel"].ToString().Trim().ToUpper();
                    cPLCConfig.table = maindr["table"].ToString().Trim();

                    plcConfig.Add(cPLCConfig);
                }
                #endregion
            }
            catch (Exception e)
            {
                setErrorMessage(String.Format("Unable to get PLC Configuration Data.  {0}",e.Message),true);
            }
            finally
            {
                // Closes the shared reader and disposes the command whether or not the read
                // succeeded; the connection itself stays open.
                if (maindr != null && !maindr.IsClosed)
                    maindr.Close();
                if (maincmd != null)
                {
                    maincmd.Dispose();
                }
            }
        }

        /// <summary>
        /// Rebuilds the tree from plcConfig. With no rows, it shows a single "No Data" node and
        /// leaves asCommNode unchanged, so it is still null if no rows have ever been loaded.
        /// </summary>
        private void setupTree()
        {
            tree.Nodes.Clear();

            if (comm1 == null)
            {
                comm1 = new ASComm();
            }
            if (plcConfig.Count > 0)
            {
            asCommNode = new TreeNode("Existing Gantries", ASCOMM_IMAGE, ASCOMM_IMAGE);
            // The root node's Tag is comm1, so PopulateList lists every channel when the root is
            // selected.
            asCommNode.Tag = comm1;
            tree.Nodes.Add(asCommNode);

            addChildren();

            asCommNode.Expand();
            }
            else
            {
                tree.Nodes.Add(new TreeNode("No Data"));
            }
        }

        /// <summary>
        /// Accepts only the four upper-case driver names that addChildren's switch maps; rows with
        /// any other value are skipped entirely.
        /// </summary>
        private bool isValidDriver(string driver)
        {
            if (driver == "CSP" || driver == "EIP" || driver == "ENI" || driver == "CLG_DH") return true;
            return false;
        }
        private bool isValidDModel(string model)
        {
            if (model == "PLC5" || model == "SLC500" || model == "MICROLOGIX") return true;
            return false;
        }
        /// <summary>
        /// Purges the config channels left from any earlier build, then walks plcConfig and creates
        /// or reuses a gantry channel, an IP device and a station group before adding one Item per
        /// row. Rows are looked up through the new tree nodes' text, so two rows with the same
        /// gantry, IP and station add two items to the same group. Any exception stops the walk and
        /// shows "Config Error".
        /// </summary>
        private void addChildren()
        {
            try
            {
                // Remove any unused channels
                foreach (Channel c in comm1.Channels)
                {
                    // Every channel except the test channel cChannel is purged. setupTree has
                    // already cleared the tree, so without this a reload would leave the old
                    // channels running inside comm1.
                    if (c != cChannel && comm1.Channels.Contains(c))
                    {
                        itemsToClear.Add(c);
                    }
                }

                foreach (Channel c in itemsToClear)
                {
                    comm1.Channels.Remove((Channel)c);
                    c.Dispose();
                }

                itemsToClear.Clear();

                foreach (PLCConfig cPLCConfig in plcConfig)
                {
                    if (isValidDriver(cPLCConfig.plcethernetdriver) && isValidDModel(cPLCConfig.plcmodel))
                    {

                        // see if channel exists
                        TreeNode gantryNode;
                        // A gantry's channel is created from the first row that names it; later
                        // rows for that gantry reuse it, and their driver value is not applied
                        // again.
                        Channel channel = getChannel(asCommNode.Nodes, cPLCConfig.gantry.ToString(), out gantryNode);
                        if (channel == null)
                        {
                            //channel doesnt exist, make one
                            channel = new Channel();

                            switch (cPLCConfig.plcethernetdriver)
                            {
                                case "CSP":
                                    channel.Driver = Driver.CSP;
                                    break;
                                case "EIP":
                                    channel.Driver = Driver.EIP;
                                    break;
                                case "ENI":
                                    channel.Driver = Driver.ENI;
                                    break;
                                case "CLG_DH":
                                    channel.Driver = Driver.CLG_DH;
                                    break;
                                default:
                                    break;
                            }

                            channel.Label = "Gantry " + cPLCConfig.gantry;
                            // Channel errors from every config channel land in the shared
                            // ErrorList that the monitoring tick reads.
                            channel.Error += cChannel_Error;

                            comm1.Channels.Add(channel);

                            gantryNode = new TreeNode(cPLCConfig.gantry.ToString(), CHANNEL_IMAGE, CHANNEL_IMAGE);
                            // getChannel, setState and PopulateList all reach the comm object
                            // through this Tag.
                            gantryNode.Tag = channel;   //channel is what we need to monitor later on
                            asCommNode.Nodes.Add(gantryNode); //add it to the base access for the view
                        }

                        TreeNode deviceNode;
                        // Devices are matched by IP under this gantry only, so the same IP under
                        // two gantries yields two separate devices.
                        Device device = getDevice(gantryNode.Nodes, cPLCConfig.plcip, out deviceNode);
                        if (device == null)
                        {
                            //device doesnt exist, make one
                            device = new Device();
                            switch (cPLCConfig.plcmodel)
                            {
                                case "PLC5":
                                    device.Model = Model.PLC5;
                                    break;
                                case "SLC500":
                                    device.Model = Model.SLC500;
                                    break;
                                case "MICROLOGIX":
                                    device.Model = Model.MICROLOGIX;
                                    break;
                                default:
                                    break;
                            }

                            device.Label = cPLCConfig.plcip;
                            // The IP string is used as the route path as well as the label and
                            // node text.
                            device.RoutePath = cPLCConfig.plcip;
                            device.Error += cDevice_Error;
                            channel.Devices.Add(device);

                            deviceNode = new TreeNode(cPLCConfig.plcip, DEVICE_IMAGE, DEVICE_IMAGE);
                            deviceNode.Tag = device;
                            gantryNode.Nodes.Add(deviceNode);
                        }

                        TreeNode groupNode;
                        // Group nodes are named by station number alone, so stations are matched
                        // only within the same device.
                        Group group = getGroup(deviceNode.Nodes, cPLCConfig.station.ToString(), out groupNode);
                        if (group == null)
                        {
                            //group doesnt exist, make one
                            group = new Group();

                            group.Label = cPLCConfig.station + ", " + cPLCConfig.sshortname;
                            // Created inactive with a 5000 ms update rate; setState switches it on
                            // only for the gantry being monitored.
                            group.Active = false;
                            group.UpdateRate = 5000;

                            device.Groups.Add(group);

                            groupNode = new TreeNode(cPLCConfig.station.ToString(), GROUP_IMAGE, GROUP_IMAGE);
                            groupNode.Tag = group;
                            deviceNode.Nodes.Add(groupNode);
                        }

                        // One item per config row, also inactive until setState runs. Its Error
                        // handler feeds ErrorList.
                        Item item = new Item();
                        item.Active = false;
                        item.Label = "Table";
                        item.Elements = 1;
                        item.HWTagName = cPLCConfig.table;
                        item.Error += cItem_Error;

                        group.Items.Add(item);
                    }
                }
            }
            catch
            {
                setErrorMessage("Config Error", true);
            }
        }

        /// <summary>
        /// Returns the Channel in the Tag of the first node whose text equals gantry, and returns
        /// that node through pNode. Both results are null when nothing matches. Returns null with a
        /// non-null node if the matching node's Tag is not a Channel.
        /// </summary>
        private Channel getChannel(TreeNodeCollection cTreeCollection, string gantry, out TreeNode pNode)
        {
            foreach (TreeNode node in cTreeCollection)
            {
                if (node.Text == gantry)
                {
                    pNode = node;
                    return node.Tag as Channel;
                }
            }
            pNode = null;
            return null;
        }

        /// <summary>
        /// Same text lookup as getChannel, keyed on the IP text and returning the node's Device.
        /// </summary>
        private Device getDevice(TreeNodeCollection cTreeCollection, string ip, out TreeNode pNode)
        {
            foreach (TreeNode node in cTreeCollection)
            {
                if (node.Text == ip)
                {
                    pNode = node;
                    return node.Tag as Device;
                }
            }
            pNode = null;
            return null;
        }

        /// <summary>
        /// Same text lookup as getChannel, keyed on the station number text and returning the
        /// node's Group.
        /// </summary>
        private Group getGroup(TreeNodeCollection cTreeCollection, string station, out TreeNode pNode)
        {
            foreach (TreeNode node in cTreeCollection)
            {
                if (node.Text == station)
                {
                    pNode = node;
                    return node.Tag as Group;
                }
            }
            pNode = null;
            return null;
        }

        /// <summary>
        /// The only place the shared connection is closed and disposed.
        /// </summary>
        private void plcMonitor_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (mainConnection != null)
            {
                if (mainConnection.State != ConnectionState.Closed)
                {
                    mainConnection.Close();
                }
                mainConnection.Dispose();
            }
        }

        /// <summary>
        /// Login button handler. Logging in or out is refused while monitoring runs, so the config
        /// groups cannot be unlocked mid-monitor. A successful login enables the config and
        /// launch-option groups through setLoginStatus.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            if (!checkBoxMonitor.Checked)
            {
                if (Login)
                {
                    logOut();
                }
                else
                {
                    attemptLogin(tbLoginName.Text.Trim(), tbLoginPass.Text);
                    if (Login)
                    {
                        setLoginStatus();
                    }
                }
            }
            else
            {
                setErrorMessage("Please stop monitoring first.",true);
            }
        }

        /// <summary>
        /// Starts or stops monitoring of the green gantry node. Setting Checked back to false
        /// inside this handler fires it again, so the failure paths also pass through the stop
        /// branch, which calls stopMonitoring and resets the caption.
        /// </summary>
        private void checkBoxMonitor_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxMonitor.Checked)
            {
                if (preMonitorCheck())
                {
                    TreeNode channelNode = getNodeToMonitor();
                    if (channelNode != null)
                    {
                        checkBoxMonitor.Text = "Stop Monitoring";
                        // Monitoring always logs the user out, disabling the config groups while
                        // the timer runs.
                        logOut();
                        setState(channelNode, true);
                        startMonitoring();
                        if (checkBoxMinWhenMonitor.Checked)
                        {
                            this.WindowState = FormWindowState.Minimized;
                            // Hiding the window leaves only the tray icon; restore_Click or a
                            // double-click on the icon brings the form back.
                            this.Hide();
                        }
                    }
                    else
                    {
                        checkBoxMonitor.Checked = false;
                        setErrorMessage("No Gantry is selected for monitoring", true);
                    }
                }
                else
                {
                    checkBoxMonitor.Checked = false;
                }
            }
            else
            {
                TreeNode channelNode = getNodeToMonitor();
                if (channelNode != null)
                {
                    setState(channelNode, false);
                }
                checkBoxMonitor.Text = "Start Monitoring";
                stopMonitoring();
            }
        }

        /// <summary>
        /// Sets Active on every group and item under the channel in the node's Tag. Activating them
        /// is what makes the comm library poll them; deactivation on stop turns polling off again.
        /// A node whose Tag is not a Channel is ignored.
        /// </summary>
        private void setState(TreeNode channel, bool active)
        {
            Channel cChannel = channel.Tag as Channel;
            if (cChannel != null)
            {
                foreach (Device device in cChannel.Devices)
                {
                    foreach (Group group in device.Groups)
                    {
                        group.Active = active;
                        foreach (Item item in group.Items)
                        {
                            item.Active = active;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first gantry node coloured green, or null when the tree has no root or no
        /// node is green. Green is the only marker of the gantry chosen through
        /// menuItemItemActive_Click or the Load handler.
        /// </summary>
        private TreeNode getNodeToMonitor()
        {
            if (asCommNode == null)
            {
                return null;
            }
            foreach (TreeNode node in asCommNode.Nodes)
            {
                if (node.ForeColor == Color.Green)
                {
                    return node;
                }
            }
            return null;
        }

        /// <summary>
        /// Replaces the test chain with one channel, device, group and item built from the PLC Test
        /// tab fields and adds it to comm1. active decides whether the new group and item poll.
        /// Returns false, after showing the exception text, if any step throws.
        /// </summary>
        private bool setupASCOMM(bool active)
        {
            try
            {
                // The previous test channel is removed from comm1 and disposed before a new one is
                // built, so repeated test clicks keep only one test chain.
                if (cChannel != null)
                {
                    if (comm1.Channels.Contains(cChannel))
                    {
                        comm1.Channels.Remove(cChannel);
                    }
                    cChannel.Dispose();
                }
                cChannel = new Channel();

                if (cbDriver.SelectedItem != null)
                {
                    switch (cbDriver.SelectedItem.ToString().Trim())
                    {
                        case "CSP":
                            cChannel.Driver = Driver.CSP;
                            break;
                        case "EIP":
                            cChannel.Driver = Driver.EIP;
                            break;
                        case "ENI":
                            cChannel.Driver = Driver.ENI;
                            break;
                        case "CLG_DH":
                            cChannel.Driver = Driver.CLG_DH;
                            break;
                        default:
                            break;
                    }
                }

                // No driver is applied for a blank or unknown selection; preMonitorCheck, which
                // both test buttons call first, rejects a blank choice.
                cChannel.Label = "Some Channel";
                comm1.Channels.Add(cChannel);

                cDevice = new Device();
                cDevice.Label = "Some Device";
                cDevice.RoutePath = tbIP.Text;
                if (cbController.SelectedItem != null) {
                    switch (cbController.SelectedItem.ToString().Trim()) {
                        case "PLC5": cDevice.Model = Model.PLC5; break;
                        case "SLC500": cDevice.Model = Model.SLC500; break;
                        case "MICROLOGIX": cDevice.Model = Model.MICROLOGIX; break;
                        default: break;
                    }
                }
                
                cChannel.Devices.Add(cDevice);

                cGroup = new Group();
                cGroup.Label = "Some Group";
                cGroup.Active = active;
                cGroup.UpdateRate = 5000;

                cDevice.Groups.Add(cGroup);

                cItem = new Item();
                cItem.Active = active;
                cItem.Label = "Some Item";
                cItem.Elements = 1;
                cItem.HWTagName = tbTable.Text.Trim();

                cGroup.Items.Add(cItem);

                // Handlers are attached after the chain is assembled. Errors from the test chain
                // feed the same ErrorList as the config channels.
                cItem.DataChanged += cItem_DataChanged;
                cChannel.Error += cChannel_Error;
                cDevice.Error += cDevice_Error;
                cItem.Error += cItem_Error;
            }
            catch (Exception e)
            {
                setErrorMessage(String.Format("Error Initializing ASCOMM.  {0}",e.Message), true);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Each Error handler only queues text; the timer tick or the test read decides what to
        /// show and whether to mail.
        /// </summary>
        private void cItem_Error(object sender, ItemEventArgs evArgs)
        {
            ErrorList.Add(evArgs.ErrorCode + " " + evArgs.Message);
        }

        private void cDevice_Error(object Sender, DeviceEventArgs evArgs)
        {
            ErrorList.Add(evArgs.ErrorCode + " " + evArgs.Message);
        }

        private void cChannel_Error(object sender, ChannelEventArgs channelEventArgs)
        {
            ErrorList.Add(channelEventArgs.ErrorCode + ": " + channelEventArgs.Message);
        }

        /// <summary>
        /// Records the time of the latest value change on the test item.
        /// </summary>
        private void cItem_DataChanged(object sender, System.EventArgs evArgs)
        {
            lastPLCread = DateTime.Now;
        }

        /// <summary>
        /// Toggling the checkbox runs checkBoxMonitor_CheckedChanged, so the menu follows exactly
        /// the same start and stop path.
        /// </summary>
        private void startStopMonitoringToolStripMenuItem_Click(object sender, EventArgs e)
        {
            checkBoxMonitor.Checked = !checkBoxMonitor.Checked;
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Offers to save dirty settings before the form closes.
        /// </summary>
        private void plcMonitor_FormClosing(object sender, FormClosingEventArgs e)
        {
            exitingApp();
        }

        private void tbName_TextChanged(object sender, EventArgs e)
        {
            setDirty();
        }

        private void tbGantry_TextChanged(object sender, EventArgs e)
        {
            setDirty();
        }

        private void tbStation_TextChanged(object sender, EventArgs e)
        {
            setDirty();
        }

        private void tbIP_TextChanged(object sender, EventArgs e)
        {
            setDirty();
        }

        /// <summary>
        /// Table Textbox changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBox1_TextChanged(object sender, EventArgs e)
        {
            setDirty();
        }

        private void cbDriver_SelectedIndexChanged(object sender, EventArgs e)
        {
            setDirty();
        }

        private void cbController_SelectedIndexChanged(object sender, EventArgs e)
        {
            setDirty();
        }

        private void checkBoxMinProgLaunched_CheckedChanged(object sender, EventArgs e)
        {
            setDirty();
        }

        private void checkBoxMinWhenMonitor_CheckedChanged(object sender, EventArgs e)
        {
            setDirty();
        }

        private void checkBoxAutoLogout_CheckedChanged(object sender, EventArgs e)
        {
            setDirty();
        }

        private void checkBoxMonitorOnLaunch_CheckedChanged(object sender, EventArgs e)
        {
            setDirty();
        }

        private void saveConfigurationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (saveConfiguration())
            {
                SetClean();
            }
        }

        /// <summary>
        /// These are the handlers the designer wires to the combo boxes; each marks the
        /// configuration dirty.
        /// </summary>
        private void cbDriver_SelectedIndexChanged_1(object sender, EventArgs e)
        {
            setDirty();
        }

        private void cbController_SelectedIndexChanged_1(object sender, EventArgs e)
        {
            setDirty();
        }

        /// <summary>
        /// Adds or removes the "plcMonitor" value under the Run key to match the checkbox.
        /// checkWinStartupOption also triggers this when it sets Checked, but only when the value
        /// actually changes.
        /// </summary>
        private void checkBoxWinLaunch_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (checkBoxWinLaunch.Checked)
                {
                    rkApp.SetValue("plcMonitor", Application.ExecutablePath.ToString());
                }
                else
                {
                    rkApp.DeleteValue("plcMonitor", false);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Unable to access registry (" + ex.Message + ")", "Error", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Relabels the start/stop menu entry each time the File menu opens, so it reflects the
        /// current monitoring state.
        /// </summary>
        private void fileToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            if (checkBoxMonitor.Checked)
            {
                startStopMonitoringToolStripMenuItem.Text = "Stop Monitoring";
            }
            else
            {
                startStopMonitoringToolStripMenuItem.Text = "Start Monitoring";
            }
        }

        /// <summary>
        /// One monitoring cycle. It checks material in the database, refreshes a selected group's
        /// list, turns any errors queued since the previous tick into a status message, and sends
        /// mail on a change between error and OK. The timer and checkbox are disabled for the
        /// duration so that a slow database call cannot overlap the next tick or a stop request.
        /// </summary>
        private void timerMonitorPLC_Tick(object sender, EventArgs e)
        {
            // The database status depends only on the material query; PLC health comes from
            // ErrorList below.
            lastDBStatus = getmaterials() ? "OK" : "Error";

            lastPLCStatus = "OK";
            bool isError = false;
            cDataMessage = "";
            checkBoxMonitor.Enabled = false;
            timerMonitorPLC.Enabled = false;

            // Make sure we have one selected
            if (tree.SelectedNode != null && tree.SelectedNode.Tag is Group)
            {
                PopulateList(tree.SelectedNode);
            }

            if (ErrorList.Count > 0)
            {
                isError = true;
                setErrorMessage("PLC Error", true);

                // Mail is sent only on the first errored tick. For example, ticks with errors,
                // errors, none send "PLC Error" once and then "PLC OK" once.
                if (!lastStatusisError)
                {
                    string theErrorCodes = "";
                    //email error codes
                    foreach (string s in ErrorList)
                    {
                        if (theErrorCodes == "")
                        {
                            theErrorCodes = s;
                        }
                        else
                        {
                            // Joins the queued errors with a blank line between them; a single
                            // error is sent as is.
                            theErrorCodes = theErrorCodes + Environment.NewLine + Environment.NewLine + s;
                        }
                    }
                    sendEmail("plc.alerts@plant.example", "plc.alerts@plant.example", "PLC Error", theErrorCodes);
                }
                lastPLCStatus = "Error";
            }
            else
            {
                setErrorMessage("PLC Status OK", false);

                if (lastStatusisError)
                {
                    //at this point we know its ok, but was in error so we should send notif
                    sendEmail("plc.alerts@plant.example", "plc.alerts@plant.example", "PLC OK", "PLC back online");
                }
            }
            // Cleared after every tick, so errors never count twice.
            ErrorList.Clear();

            lastStatusisError = isError;

            // The flag keeps a stop requested during the tick from being undone when the timer is
            // re-enabled here.
            if (!stopMonitoringFlag)
                timerMonitorPLC.Enabled = true;

            checkBoxMonitor.Enabled = true;
        }

        /// <summary>
        /// Passes the mail fields to the sp_send_cdosysmail stored procedure over the shared
        /// connection. A failure only updates the status bar, so monitoring continues.
        /// </summary>
        private void sendEmail(string from, string to, string subject, string body)
        {
            try
            {
                #region Database Access
                if (mainConnection.State != ConnectionState.Open)
                {
                    mainConnection.Open();
                }

                maincmd = mainConnection.CreateCommand();
                maincmd.CommandType = CommandType.StoredProcedure;
                maincmd.CommandText = ("sp_send_cdosysmail");
                maincmd.Parameters.Clear();

                maincmd.Parameters.AddWithValue("@From", from);
                maincmd.Parameters.AddWithValue("@To", to);
                maincmd.Parameters.AddWithValue("@Subject", subject);
                maincmd.Parameters.AddWithValue("@Body", body);

                maincmd.ExecuteNonQuery();
                #endregion

            }
            catch
            {
                setErrorMessage("Unable to send email.", true);
            }
            finally
            {
                if (maindr != null && !maindr.IsClosed)
                    maindr.Close();
                if (maincmd != null)
                {
                    maincmd.Dispose();
                }
            }
        }

        /// <summary>
        /// Shown fires after Load, so the window is hidden only after startup has finished, leaving
        /// the tray icon visible.
        /// </summary>
        private void plcMonitor_Shown(object sender, EventArgs e)
        {
            if (checkBoxMinProgLaunched.Checked)
            {
                this.WindowState = FormWindowState.Minimized;
                this.Hide();
            }
        }
        #endregion

        #region context menu
        /// <summary>
        /// The tray's Monitor item toggles the same checkbox as the form and the File menu.
        /// </summary>
        private void launch_Click(object sender, EventArgs e)
        {
            checkBoxMonitor.Checked = !checkBoxMonitor.Checked;
        }

        /// <summary>
        /// Relabels the tray item from the checkbox state each time the tray menu opens.
        /// </summary>
        private void sysTrayMenu_Popup(object sender, EventArgs e)
        {
            if (checkBoxMonitor.Checked)
            {
                launch.Text = "Stop Monitoring";
            }
            else
            {
                launch.Text = "Start Monitoring";
            }
        }

        private void appIcon_DoubleClick(object sender, EventArgs e)
        {
            this.Show();
            this.WindowState = FormWindowState.Normal;
            this.Focus();
        }

        /// <summary>
        /// Closes the Run key before closing the form; FormClosing then still offers to save dirty
        /// settings.
        /// </summary>
        private void exitApp_Click(object sender, EventArgs e)
        {
            if (rkApp != null)
            {
                rkApp.Close();
            }
            this.Close();
        }

        private void restore_Click(object sender, EventArgs e)
        {
            this.Show();
            this.WindowState = FormWindowState.Normal;
            this.Focus();
        }

        #endregion


        /// <summary>
        /// Writes a timestamped message to the status bar, in red for errors and black otherwise.
        /// Each call replaces the previous message.
        /// </summary>
        private void setErrorMessage(string msg, bool isError)
        {
            if (isError)
            {
                toolStripStatusLabelError.ForeColor = Color.Red;
            }
            else
            {
                toolStripStatusLabelError.ForeColor = Color.Black;
            }
            toolStripStatusLabelError.Text = DateTime.Now.ToLongTimeString() + " - " + msg;
        }

        private void attemptLogin(string name, string password)
        {
            Login = true;
        }

        /// <summary>
        /// Resets the login fields and disables both option groups. checkBoxMonitor_CheckedChanged
        /// calls this on every start of monitoring.
        /// </summary>
        private void logOut()
        {
            Login = false;
            btnLogin.Text = "Login";
            groupBoxLaunchOptions.Enabled = false;
            groupBoxConfig.Enabled = false;
            tbLoginName.Text = "";
            tbLoginPass.Text = "";
            setErrorMessage("Logout Successful.", false);
            labelLogin.Text = "";
        }

        private void setLoginStatus()
        {
            btnLogin.Text = "Logout";
            groupBoxConfig.Enabled = true;
            groupBoxLaunchOptions.Enabled = true;
            setErrorMessage("Login Successful.",false);
        }

        /// <summary>
        /// Runs one tick immediately instead of waiting a full timer interval, then enables the
        /// timer for the following ticks.
        /// </summary>
        private void startMonitoring()
        {
            stopMonitoringFlag = false;
            timerMonitorPLC_Tick(this, null);
            timerMonitorPLC.Enabled = true;
        }

        /// <summary>
        /// The flag covers a tick that is running at this moment; disabling the timer stops the
        /// ones that follow.
        /// </summary>
        private void stopMonitoring()
        {
            stopMonitoringFlag = true;
            timerMonitorPLC.Enabled = false;
        }

        /// <summary>
        /// Writes the launch options and PLC fields to the INI file and returns true only if every
        /// write succeeded. If the file is missing, it asks to create it; declining returns false
        /// without writing anything.
        /// </summary>
        private bool saveConfiguration()
        {
            try
            {
                if (iniFile == null)
                {
                    // The INI path is resolved lazily here when readINIFile never set iniFile, for
                    // example because the file did not exist at startup.
                    appLocation = Directory.GetCurrentDirectory() + "\\plcmonitor.ini";
                    iniFile = new TiniFile(appLocation);
                }
                if (!File.Exists(appLocation))
                    if (MessageBox.Show("Configuration INI file does not exist.  Would you like to create one?", "Alert", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK)
                    {
                        FileStream fs = File.Create(appLocation);
                        fs.Close();
                        fs.Dispose();
                    }

                if (File.Exists(appLocation) && iniFile != null)
                {
                    bool result = true;
                    // Each write is chained with &&, so after the first failed write the remaining
                    // ones are skipped and result stays false.
                    result = result && iniFile.WriteString("APPLICATIONINFO", "CONNECTIONSTRING", (lastGoodConnectionString!=null)?lastGoodConnectionString:defaultConnectionString);
                    result = result && iniFile.WriteBool("APPLICATIONINFO", "MONITORONLAUNCH", checkBoxMonitorOnLaunch.Checked);
                    result = result && iniFile.WriteBool("APPLICATIONINFO", "MINIMIZEONLAUNCH", checkBoxMinProgLaunched.Checked);
                    result = result && iniFile.WriteBool("APPLICATIONINFO", "MINIMIZEONMONITOR", checkBoxMinWhenMonitor.Checked);

                    result = result && iniFile.WriteString("PLC", "NAME", tbName.Text);
                    result = result && iniFile.WriteString("PLC", "GANTRY", tbGantry.Text);
                    result = result && iniFile.WriteString("PLC", "STATION", tbStation.Text);
                    result = result && iniFile.WriteString("PLC", "IP", tbIP.Text);
                    result = result && iniFile.WriteString("PLC", "DRIVER", (cbDriver.SelectedItem != null)?cbDriver.SelectedItem.ToString().Trim():"");
                    result = result && iniFile.WriteString("PLC", "CONTROLLER", (cbController.SelectedItem != null)?cbController.SelectedItem.ToString().Trim():"");
                    result = result && iniFile.WriteString("PLC", "TABLE", tbTable.Text);

                    if (!result)
                    {
                        setErrorMessage("Not all INI entries were saved successfully.  Check file permissions.", true);
                        return false;
                    }
                    setErrorMessage("INI file saved successfully",false);
                }
                else
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                setErrorMessage(String.Format("Error while attempting to save configuration file. {0}",e.Message), true);
                return false;
            }
            

            return true;
        }

        /// <summary>
        /// Called from FormClosing. It saves only if the settings are dirty and the user answers
        /// Yes; the close itself is never cancelled.
        /// </summary>
        private void exitingApp()
        {
            //check dirty class var
            if (_isDirty)
            {
                if (MessageBox.Show("Do you want to save configuration changes?","PLC Monitor",MessageBoxButtons.YesNo,MessageBoxIcon.Information) == DialogResult.Yes)
                {
                    saveConfiguration();
                }
            }
        }

        /// <summary>
        /// Appends the asterisk only on the first change, so the title never gains more than one
        /// from this method.
        /// </summary>
        private void setDirty()
        {
            if (!_isDirty)
            {
                _isDirty = true;
                this.Text += "*";
            }
        }

        private void SetClean()
        {
            if (_isDirty)
            {
                _isDirty = false;
                // TrimEnd removes every trailing asterisk, so "PLC Monitor*" becomes "PLC
                // Monitor".
                this.Text = this.Text.TrimEnd(new char[] {'*'});
            }
        }

        /// <summary>
        /// Syncs checkBoxWinLaunch with whether the Run key holds a "plcMonitor" value. If the key
        /// could not be opened earlier, it creates the key and reopens it. On any registry failure,
        /// it disables the checkbox so that its handler is never reached.
        /// </summary>
        private void checkWinStartupOption()
        {
            try
            {
                if (rkApp != null)
                {
                    if (rkApp.GetValue("plcMonitor") == null)
                    {
                        checkBoxWinLaunch.Checked = false;
                    }
                    else
                    {
                        checkBoxWinLaunch.Checked = true;
                    }
                }
                else
                {
                    Registry.CurrentUser.CreateSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run");
                    rkApp = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run", true);
                    if (rkApp.GetValue("plcMonitor") == null)
                    {
                        checkBoxWinLaunch.Checked = false;
                    }
                    else
                    {
                        checkBoxWinLaunch.Checked = true;
                    }
                }
            }
            catch (Exception e)
            {
                setErrorMessage("Unable to access registry ("+e.Message+")", true);
                checkBoxWinLaunch.Enabled = false;
            }
        }

        /// <summary>
        /// Builds the tray menu with Restore, Monitor (the default item, run by double-click in the
        /// menu), a separator and Exit, and wires each item's handler.
        /// </summary>
        private void setupTrayIcon()
        {
            Icon appDefaultIcon = Resources.applicationIcon;
            appIcon.Icon = appDefaultIcon;

            appIcon.Text = "PLC Monitor";
            appIcon.Visible = true;

            sysTrayMenu.MenuItems.Add(restore);
            sysTrayMenu.MenuItems.Add(launch);
            launch.DefaultItem = true;
            sysTrayMenu.MenuItems.Add("-");
            sysTrayMenu.MenuItems.Add(exitApp);

            appIcon.ContextMenu = sysTrayMenu;

            launch.Click += new EventHandler(launch_Click);
            restore.Click += new EventHandler(restore_Click);
            exitApp.Click += new EventHandler(exitApp_Click);
            appIcon.DoubleClick += new EventHandler(appIcon_DoubleClick);
            sysTrayMenu.Popup += new EventHandler(sysTrayMenu_Popup);

            appIcon.MouseMove += new MouseEventHandler(appIcon_MouseMove);
        }

        /// <summary>
        /// Refreshes the tray tooltip from the last database and PLC status whenever the mouse
        /// passes over the icon. The empty catch absorbs the exception a NotifyIcon raises for text
        /// longer than its limit.
        /// </summary>
        private void appIcon_MouseMove(object sender, MouseEventArgs e)
        {
            string text = String.Format("Last Update\nDB:{0}\nPLC:{1}", lastDBStatus, lastPLCStatus);
            try
            {
                appIcon.Text = text;
            }
            catch
            {
            }

        }

        /// <summary>
        /// Loads settings from plcmonitor.ini into the connection and the form controls, and
        /// returns false if the file is missing or reading throws. Gantry and station are applied
        /// only when they parse as integers, and driver and model only when they match an entry in
        /// their combo list. Invalid values leave the control unchanged.
        /// </summary>
        private bool readINIFile()
        {
            bool result = true;
            try
            {
                appLocation = Directory.GetCurrentDirectory() + "\\plcmonitor.ini";
                if (File.Exists(appLocation))
                {
                    string iniData = "";
                    iniFile = new TiniFile(appLocation);

                    //Start pulling info out of INI File
                    //Connection String - try to open it
                    iniData = iniFile.ReadString("APPLICATIONINFO", "CONNECTIONSTRING", "");
                    try
                    {
                        if (string.IsNullOrEmpty(iniData))
                        {
                            setErrorMessage("ConnectionString is Invalid, using default one", true);
                        }
                        else
                        {
                            // Setting ConnectionString throws on a malformed string. The catch
                            // then keeps the default, and lastGoodConnectionString is not updated.
                            mainConnection.ConnectionString = iniData;
                            lastGoodConnectionString = iniData;
                        }
                    }
                    catch
                    {
                        setErrorMessage("ConnectionString is Invalid, using default one", true);
                    }

                    checkBoxMonitorOnLaunch.Checked = iniFile.ReadBool("APPLICATIONINFO", "MONITORONLAUNCH", false);

                    iniData = iniFile.ReadString("APPLICATIONINFO", "MINIMIZEONLAUNCH", "");
                    checkBoxMinProgLaunched.Checked = iniFile.ReadBool("APPLICATIONINFO", "MINIMIZEONLAUNCH", false);

                    checkBoxMinWhenMonitor.Checked = iniFile.ReadBool("APPLICATIONINFO", "MINIMIZEONMONITOR", false);

                    tbName.Text = iniFile.ReadString("PLC", "NAME", "");

                    iniData = iniFile.ReadString("PLC", "GANTRY", "");
                    int temp;
                    if (int.TryParse(iniData, out temp))
                    {
                        tbGantry.Text = iniData;
                    }
                    else
                    {
                        setErrorMessage("Gantry in INI file is not a number.", true);
                    }

                    iniData = iniFile.ReadString("PLC", "STATION", "");
                    if (int.TryParse(iniData, out temp))
                    {
                        tbStation.Text = iniData;
                    }
                    else
                    {
                        setErrorMessage("Station in INI file is not a number.", true);
                    }

                    tbIP.Text = iniFile.ReadString("PLC", "IP", "");

                    string tempData = iniFile.ReadString("PLC", "DRIVER", "");
                    if (!string.IsNullOrEmpty(tempData))
                    {
                        if (cbDriver.Items.Contains(tempData))
                        {
                            cbDriver.SelectedItem = tempData;
                        }
                    }


                    tempData = iniFile.ReadString("PLC", "CONTROLLER", "");
                    if (!string.IsNullOrEmpty(tempData))
                    {
                        if (cbController.Items.Contains(tempData))
                        {
                            cbController.SelectedItem = tempData;
                        }
                    }


                    tbTable.Text = iniFile.ReadString("PLC", "TABLE", "");
                }
                else
                {
                    setErrorMessage("INI file does not exist.",true);
                    result = false;
                }
            }
            catch (Exception e)
            {
                setErrorMessage(String.Format("Error while attempting to read INI file.  {0}",e.Message), true);
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Checks each PLC Test field in order and, for the first one that is empty or not a
        /// number, shows a message box and returns false. Returns true when name, gantry, station,
        /// IP, driver, model and table are all filled and gantry and station parse as integers.
        /// </summary>
        private bool preMonitorCheck()
        {
            if (string.IsNullOrEmpty(tbName.Text))
            {
                MessageBox.Show("Please enter a Name before monitoring.", "Message", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            if (string.IsNullOrEmpty(tbGantry.Text))
            {
                MessageBox.Show("Please enter a Gantry before monitoring.", "Message", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            if (string.IsNullOrEmpty(tbStation.Text))
            {
                MessageBox.Show("Please enter a Station before monitoring.", "Message", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            int temp = 0;
            if (!int.TryParse(tbGantry.Text, out temp))
            {
                MessageBox.Show("Gantry must be a number.", "Message", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            if (!int.TryParse(tbStation.Text, out temp))
            {
                MessageBox.Show("Station must be a number.", "Message", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            if (string.IsNullOrEmpty(tbIP.Text))
            {
                MessageBox.Show("Please enter an IP before monitoring.", "Message", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            // The blank first combo entry counts as no selection.
            if (cbDriver.SelectedItem == null || string.IsNullOrEmpty(cbDriver.SelectedItem.ToString().Trim()))
            {
                MessageBox.Show("Please select a Driver before monitoring.", "Message", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            if (cbController.SelectedItem == null || string.IsNullOrEmpty(cbController.SelectedItem.ToString().Trim()))
            {
                MessageBox.Show("Please select a Model before monitoring.", "Message", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            if (string.IsNullOrEmpty(tbTable.Text))
            {
                MessageBox.Show("Please enter a Table before monitoring.", "Message", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds an active test chain and refreshes its group once. It then shows the item's
        /// values joined without separators, or a read error if any Error handler queued a message.
        /// </summary>
        private void btnTestRead_Click(object sender, EventArgs e)
        {
            lastDBStatus = "N/A";
            if (preMonitorCheck())
            {
                setupASCOMM(true);

                try
                {
                    cGroup.Refresh();
                    if (ErrorList.Count == 0)
                    {
                        string values = "";
                        // Values is cast to object[], so a single-element item shows one value; a
                        // value of 12, for example, appears as "Values: 12".
                        foreach (object value in (object[])cItem.Values)
                        {
                            values += value.ToString();
                        }
                        setErrorMessage("Values: " + values, false);
                        lastPLCStatus = "OK";
                    }
                    else
                    {
                        setErrorMessage("PLC read error.", true);
                        lastPLCStatus = "Error";
                    }
                }
                catch (Exception ex)
                {
                    setErrorMessage(String.Format("PLC read error.  {0}", ex.Message), true);
                    lastPLCStatus = "Error";
                }
                // Cleared so that test errors do not show up in the next monitoring tick.
                ErrorList.Clear();
            }
        }

        /// <summary>
        /// Runs checkIfGantryMaterialReceived for the gantry and station in the form and returns
        /// false on blank, non-numeric or database failure. On success it sets cDataMessage; for
        /// example, rows (A1, 7) and (B2, 9) give "Material: A1 7. B2 9. ", and no rows give "No
        /// material. ".
        /// </summary>
        private bool getmaterials()
        {
            lastMaterialError = "";
            bool result = true;
            string gantry = tbGantry.Text;
            string station = tbStation.Text;

            if (string.IsNullOrEmpty(gantry) || string.IsNullOrEmpty(station))
            {
                setErrorMessage("Gantry and Station cannot be blank.", true);
                return false;
            }
            int testvalue = 0;
            // testvalue is only used to test the parse; the stored procedure receives the original
            // text.
            if (!int.TryParse(gantry, out testvalue) || !int.TryParse(station, out testvalue))
            {
                setErrorMessage("Gantry and Station must be integers.", true);
                return false;
            }

            try
            {
                #region Database Access
                if (mainConnection.State != ConnectionState.Open)
                {
                    mainConnection.Open();
                }

                maincmd = mainConnection.CreateCommand();
                maincmd.CommandType = CommandType.StoredProcedure;
                maincmd.CommandText = ("checkIfGantryMaterialReceived");
                maincmd.Parameters.Clear();

                maincmd.Parameters.AddWithValue("@gantry", gantry);
                maincmd.Parameters.AddWithValue("@station", station);
                maindr = maincmd.ExecuteReader();

                string materialList = "";
                while (maindr.Read())
                {
                    materialList += maindr["stockno"].ToString().Trim() + " " + maindr["serial"].ToString().Trim() + ". ";
                }

                if (!string.IsNullOrEmpty(materialList))
                {
                    cDataMessage = "Material: " + materialList;
                }
                else
                {
                    cDataMessage = "No material. ";
                }
                #endregion
            }
            catch (Exception e)
            {
                result = false;
                lastMaterialError = e.Message;
                cDataMessage = "Material: Error. ";
                setErrorMessage(String.Format("Error retrieving Material Information from database.  {0}", e.Message), true);
            }
            finally
            {
                if (maindr != null && !maindr.IsClosed)
                    maindr.Close();
                if (maincmd != null)
                {
                    maincmd.Dispose();
                }
            }

            return result;
        }

        /// <summary>
        /// Minimizing hides the window completely, leaving only the tray icon.
        /// </summary>
        private void plcMonitor_SizeChanged(object sender, EventArgs e)
        {
            if (this.WindowState == FormWindowState.Minimized)
            {
                this.Hide();
            }
        }

        /// <summary>
        /// Test Write button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button1_Click_1(object sender, EventArgs e)
        {
            lastDBStatus = "N/A";
            if (preMonitorCheck())
            {
                // The test write uses an inactive chain, so no polling starts; the Write call goes
                // to the item directly.
                setupASCOMM(false); // no need for this to be true and only be testing write

                try
                {
                    cItem.Write(tbWrite.Text);
                    setErrorMessage("Write Successfull.",false);
                    lastPLCStatus = "OK";
                }
                catch (Exception ex)
                {
                    lastPLCStatus = "Error";
                    setErrorMessage(String.Format("Write Failed.  {0}", ex.Message), true);
                }
            }
        }

        private void splitContainer1_SplitterMoved(object sender, SplitterEventArgs e)
        {

        }

        /// <summary>
        /// Reloads rows from the database and rebuilds the tree. The button is disabled meanwhile
        /// to block a second click. The reload drops the green marker, so a gantry must be chosen
        /// again before monitoring.
        /// </summary>
        private void buttonReloadMonitorConfig_Click(object sender, EventArgs e)
        {
            buttonReloadMonitorConfig.Enabled = false;
            plcConfig.Clear();
            getPLCConfigData();
            setupTree();

            buttonReloadMonitorConfig.Enabled = true;
        }

        /// <summary>
        /// Selects the node under the mouse and shows the "Monitor this Gantry" menu only for
        /// gantry nodes while monitoring is off. Clicking empty space or any other node removes the
        /// menu, so the monitored gantry cannot be changed mid-run.
        /// </summary>
        private void tree_MouseDown(object sender, MouseEventArgs e)
        {
            TreeNode clickednode = tree.GetNodeAt(e.X, e.Y);
            if (clickednode == null)
            {
                tree.ContextMenu = null;
                return;
            }

            // Select the clicked node
            tree.SelectedNode = clickednode;

            if (clickednode.Tag is Channel)
            {
                if (!checkBoxMonitor.Checked)
                {
                    tree.ContextMenu = contextMenuItemChannel;
                    return;
                }
            }
            tree.ContextMenu = null;
        }

        /// <summary>
        /// Marks the selected gantry green with image 5 and resets every other gantry to black with
        /// the channel image, so at most one gantry is green afterwards. It does nothing unless the
        /// tree has focus.
        /// </summary>
        private void menuItemItemActive_Click(object sender, EventArgs e)
        {
            //Make sure tree is focused
            if (tree.Focused)
            {
                tree.SelectedNode.ForeColor = Color.Green;
                tree.SelectedNode.ImageIndex = 5;
                tree.SelectedNode.SelectedImageIndex = 5;

                foreach (TreeNode node in asCommNode.Nodes)
                {
                    if (node != tree.SelectedNode)
                    {
                        node.ForeColor = Color.Black;
                        node.ImageIndex = 1;
                        node.SelectedImageIndex = 1;
                    }
                }
            }
        }
        /// <summary>
        /// Refreshes the detail list whenever the selection changes; timerMonitorPLC_Tick also
        /// calls PopulateList for a selected group so that its Active column stays current.
        /// </summary>
        void tree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            PopulateList(tree.SelectedNode);
        }

        /// <summary>
        /// Fills the detail list with one row per child of the node's comm object (channels,
        /// devices, groups or items) and splits the list width evenly between the columns. Groups
        /// and items that are not active are drawn in red. Any exception shows a status message,
        /// and EndUpdate still runs because it follows the catch.
        /// </summary>
        void PopulateList(TreeNode node)
        {
            int i = 0;

            // Clear the view columns and items.
            list.Items.Clear();
            list.Columns.Clear();

            // Prevent the ListView from drawing until we're done.
            list.BeginUpdate();

            list.Visible = true;

            try
            {
                if (node.Tag is ASComm)
                {
                    // For example, a list 314 pixels wide gives three columns of 104 pixels.
                    int resizeWidth = list.Size.Width / 3;
                    list.Columns.Add("Channel Label", resizeWidth, HorizontalAlignment.Left);
                    list.Columns.Add("Type", resizeWidth, HorizontalAlignment.Left);
                    list.Columns.Add("Description", resizeWidth, HorizontalAlignment.Left);

                    // Create items array
                    ListViewItem[] listItems = new ListViewItem[comm1.Channels.Count];
                    foreach (AutomatedSolutions.Win.Comm.Channel channel in comm1.Channels)
                    {
                        if (channel != null)
                        {
                            listItems[i] = new ListViewItem(channel.Label, CHANNEL_IMAGE);
                            // Strips the namespace prefix from the type name, so a legacy Ethernet
                            // channel shows as "AB.Legacy.Net.Channel".
                            listItems[i].SubItems.Add(channel.GetType().FullName.Remove(0, "AutomatedSolutions.Win.Comm.".Length));
                            listItems[i].SubItems.Add(channel.Description);
                            listItems[i].Tag = channel;
                            i++;
                        }
                    }
                    // Add the items to the ListView.
                    list.Items.AddRange(listItems);
                }
                else if (node.Tag is AutomatedSolutions.Win.Comm.Channel)
                {
                    AutomatedSolutions.Win.Comm.Channel tempC = (AutomatedSolutions.Win.Comm.Channel)node.Tag;
                    int resizeWidth = list.Size.Width / 4;
                    // Create columns for the items and subitems.
                    list.Columns.Add("Device Label", resizeWidth, HorizontalAlignment.Left);
                    list.Columns.Add("Type", resizeWidth, HorizontalAlignment.Left);
                    list.Columns.Add("RoutePath", resizeWidth, HorizontalAlignment.Left);
                    list.Columns.Add("Description", resizeWidth, HorizontalAlignment.Left);

                    // Create items array
                    ListViewItem[] listItems = new ListViewItem[(tempC).Devices.Count];
                    foreach (AutomatedSolutions.Win.Comm.Device device in (tempC).Devices)
                    {
                        if (device != null)
                        {
                            listItems[i] = new ListViewItem(device.Label, DEVICE_IMAGE);
                            listItems[i].SubItems.Add(device.GetType().FullName.Remove(0, "AutomatedSolutions.Win.Comm.".Length));
                            listItems[i].SubItems.Add(device.RoutePath);
                            listItems[i].SubItems.Add(device.Description);
                            listItems[i].Tag = device;
                            i++;
                        }
                    }
                    // Add the items to the ListView.
                    list.Items.AddRange(listItems);

                }
                else if (node.Tag is AutomatedSolutions.Win.Comm.Device)
                {
                    int resizeWidth = list.Size.Width / 4;

                    list.Columns.Add("Group Label", resizeWidth, HorizontalAlignment.Left);
                    list.Columns.Add("Active", resizeWidth, HorizontalAlignment.Left);
                    list.Columns.Add("UpdateRate", resizeWidth, HorizontalAlignment.Left);
                    list.Columns.Add("Description", resizeWidth, HorizontalAlignment.Left);

                    // Create items array
                    ListViewItem[] listItems = new ListViewItem[((AutomatedSolutions.Win.Comm.Device)node.Tag).Groups.Count];
                    foreach (AutomatedSolutions.Win.Comm.Group group in ((AutomatedSolutions.Win.Comm.Device)node.Tag).Groups)
                    {
                        if (group != null)
                        {
                            listItems[i] = new ListViewItem(group.Label, GROUP_IMAGE);
                            listItems[i].ForeColor = group.Active ? Color.Black : Color.Red;
                            listItems[i].SubItems.Add(group.Active ? "True" : "False");
                            listItems[i].SubItems.Add(group.UpdateRate.ToString());
                            listItems[i].SubItems.Add(group.Description);
                            listItems[i].Tag = group;
                            i++;
                        }
                    }
                    // Add the items to the ListView.
                    list.Items.AddRange(listItems);
                }
                else if (node.Tag is AutomatedSolutions.Win.Comm.Group)
                {
                    AutomatedSolutions.Win.Comm.Group tempG = (AutomatedSolutions.Win.Comm.Group)node.Tag;
                    int resizeWidth = list.Size.Width / 8;

                    list.Columns.Add("Item Label", resizeWidth, HorizontalAlignment.Left);
                    list.Columns.Add("HW Tag Name", resizeWidth, HorizontalAlignment.Left);
                    list.Columns.Add("Elements", resizeWidth, HorizontalAlignment.Left);
                    list.Columns.Add("Active", resizeWidth, HorizontalAlignment.Left);
                    list.Columns.Add("HW Tag Type", resizeWidth, HorizontalAlignment.Left);
                    list.Columns.Add("Description", resizeWidth, HorizontalAlignment.Left);
                    list.Columns.Add("Simulation", resizeWidth, HorizontalAlignment.Left);
                    list.Columns.Add("Scaling", resizeWidth, HorizontalAlignment.Left);

                    if (tempG.Items.Count > 0)
                    {
                        // Create items array
                        ListViewItem[] listItems = new ListViewItem[tempG.Items.Count];
                        foreach (AutomatedSolutions.Win.Comm.Item item in tempG.Items)
                        {
                            if (item != null)
                            {
                                listItems[i] = new ListViewItem(item.Label, ITEM_IMAGE);
                                listItems[i].ForeColor = item.Active ? Color.Black : Color.Red;
                                listItems[i].SubItems.Add(item.HWTagName);
                                listItems[i].SubItems.Add(item.Elements.ToString());
                                listItems[i].SubItems.Add(item.Active.ToString());
                                // HWTagType lives on each protocol-specific item class, so the
                                // item is cast to whichever of the three known types it is.
                                if (item.GetType() == typeof(AutomatedSolutions.Win.Comm.AB.Legacy.Item))
                                {
                                    listItems[i].SubItems.Add(((AutomatedSolutions.Win.Comm.AB.Legacy.Item)item).HWTagType.ToString());
                                }
                                else if (item.GetType() == typeof(AutomatedSolutions.Win.Comm.AB.Logix.Item))
                                {
                                    listItems[i].SubItems.Add(((AutomatedSolutions.Win.Comm.AB.Logix.Item)item).HWTagType.ToString());
                                }
                                else if (item.GetType() == typeof(AutomatedSolutions.Win.Comm.MB.Master.Item))
                                {
                                    listItems[i].SubItems.Add(((AutomatedSolutions.Win.Comm.MB.Master.Item)item).HWTagType.ToString());
                                }
                                listItems[i].SubItems.Add(item.Description);
                                listItems[i].SubItems.Add(item.SimType.ToString());
                                listItems[i].SubItems.Add("None");
                                listItems[i].Tag = item;
                                i++;
                            }
                        }
                        // Add the items to the ListView.
                        list.Items.AddRange(listItems);
                    }
                }
                
            }
            catch
            {
                setErrorMessage("Error Populating Detailed List", true);
            }
            // Display items now that we've finished updating.
            list.EndUpdate();
        }

        #region designer

        /// <summary>
        /// Designer container holding the timer and image list so that Dispose releases them.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// After the designer components and the base form, this also releases the tray icon, its
        /// menu and comm1, which in turn owns every channel built by this form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
            if (disposing)
            {
                appIcon.Dispose();
                sysTrayMenu.Dispose();
                if (comm1 != null)
                {
                    comm1.Dispose();
                }
            }
        }

        /// <summary>
        /// Designer-generated layout. It also wires every event handler above, including the
        /// timer's 10000 ms interval and the blank first entries in both combo lists.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(plcMonitor));
            this.groupBoxConfig = new System.Windows.Forms.GroupBox();
            this.tbWrite = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.cbController = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cbDriver = new System.Windows.Forms.ComboBox();
            this.tbStation = new System.Windows.Forms.TextBox();
            this.tbGantry = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.btnTestRead = new System.Windows.Forms.Button();
            this.tbTable = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.tbName = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tbIP = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btnLookup = new System.Windows.Forms.Button();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabelError = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabelDBConn = new System.Windows.Forms.ToolStripStatusLabel();
            this.timerMonitorPLC = new System.Windows.Forms.Timer(this.components);
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.labelLogin = new System.Windows.Forms.Label();
            this.btnLogin = new System.Windows.Forms.Button();
            this.tbLoginPass = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.tbLoginName = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.checkBoxMonitor = new System.Windows.Forms.CheckBox();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveConfigurationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.startStopMonitoringToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.buttonReloadMonitorConfig = new System.Windows.Forms.Button();
            this.tree = new System.Windows.Forms.TreeView();
            this.imageListTree = new System.Windows.Forms.ImageList(this.components);
            this.list = new System.Windows.Forms.ListView();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.groupBoxLaunchOptions = new System.Windows.Forms.GroupBox();
            this.checkBoxMonitorOnLaunch = new System.Windows.Forms.CheckBox();
            this.checkBoxWinLaunch = new System.Windows.Forms.CheckBox();
            this.checkBoxMinWhenMonitor = new System.Windows.Forms.CheckBox();
            this.checkBoxMinProgLaunched = new System.Windows.Forms.CheckBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.contextMenuItemChannel = new System.Windows.Forms.ContextMenu();
            this.menuItemItemActive = new System.Windows.Forms.MenuItem();
            this.groupBoxConfig.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.groupBoxLaunchOptions.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxConfig
            // 
            this.groupBoxConfig.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxConfig.Controls.Add(this.tbWrite);
            this.groupBoxConfig.Controls.Add(this.label10);
            this.groupBoxConfig.Controls.Add(this.button1);
            this.groupBoxConfig.Controls.Add(this.label4);
            this.groupBoxConfig.Controls.Add(this.cbController);
            this.groupBoxConfig.Controls.Add(this.label2);
            this.groupBoxConfig.Controls.Add(this.cbDriver);
            this.groupBoxConfig.Controls.Add(this.tbStation);
            this.groupBoxConfig.Controls.Add(this.tbGantry);
            this.groupBoxConfig.Controls.Add(this.label7);
            this.groupBoxConfig.Controls.Add(this.label5);
            this.groupBoxConfig.Controls.Add(this.btnTestRead);
            this.groupBoxConfig.Controls.Add(this.tbTable);
            this.groupBoxConfig.Controls.Add(this.label6);
            this.groupBoxConfig.Controls.Add(this.tbName);
            this.groupBoxConfig.Controls.Add(this.label3);
            this.groupBoxConfig.Controls.Add(this.tbIP);
            this.groupBoxConfig.Controls.Add(this.label1);
            this.groupBoxConfig.Controls.Add(this.btnLookup);
            this.groupBoxConfig.Location = new System.Drawing.Point(6, 6);
            this.groupBoxConfig.Name = "groupBoxConfig";
            this.groupBoxConfig.Size = new System.Drawing.Size(512, 215);
            this.groupBoxConfig.TabIndex = 1;
            this.groupBoxConfig.TabStop = false;
            this.groupBoxConfig.Text = "PLC Connection Information";
            // 
            // tbWrite
            // 
            this.tbWrite.Location = new System.Drawing.Point(194, 69);
            this.tbWrite.Name = "tbWrite";
            this.tbWrite.Size = new System.Drawing.Size(121, 20);
            this.tbWrite.TabIndex = 22;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(154, 72);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(34, 13);
            this.label10.TabIndex = 21;
            this.label10.Text = "Value";
            // 
            // button1
            // 
            this.button1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button1.Location = new System.Drawing.Point(359, 69);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(66, 21);
            this.button1.TabIndex = 20;
            this.button1.Text = "Test Write";
            this.button1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click_1);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(321, 47);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(36, 13);
            this.label4.TabIndex = 19;
            this.label4.Text = "Model";
            // 
            // cbController
            // 
            this.cbController.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbController.FormattingEnabled = true;
            this.cbController.Items.AddRange(new object[] {
            "",
            "PLC5",
            "SLC500",
            "MICROLOGIX"});
            this.cbController.Location = new System.Drawing.Point(378, 44);
            this.cbController.Name = "cbController";
            this.cbController.Size = new System.Drawing.Size(121, 21);
            this.cbController.TabIndex = 18;
            this.cbController.SelectedIndexChanged += new System.EventHandler(this.cbController_SelectedIndexChanged_1);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(153, 47);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(35, 13);
            this.label2.TabIndex = 17;
            this.label2.Text = "Driver";
            // 
            // cbDriver
            // 
            this.cbDriver.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDriver.FormattingEnabled = true;
            this.cbDriver.Items.AddRange(new object[] {
            "",
            "CSP",
            "EIP",
            "ENI",
            "CLG_DH"});
            this.cbDriver.Location = new System.Drawing.Point(194, 43);
            this.cbDriver.Name = "cbDriver";
            this.cbDriver.Size = new System.Drawing.Size(121, 21);
            this.cbDriver.TabIndex = 16;
            this.cbDriver.SelectedIndexChanged += new System.EventHandler(this.cbDriver_SelectedIndexChanged_1);
            // 
            // tbStation
            // 
            this.tbStation.Location = new System.Drawing.Point(378, 18);
            this.tbStation.Name = "tbStation";
            this.tbStation.Size = new System.Drawing.Size(86, 20);
            this.tbStation.TabIndex = 5;
            this.tbStation.TextChanged += new System.EventHandler(this.tbStation_TextChanged);
            // 
            // tbGantry
            // 
            this.tbGantry.Location = new System.Drawing.Point(194, 18);
            this.tbGantry.Name = "tbGantry";
            this.tbGantry.Size = new System.Drawing.Size(121, 20);
            this.tbGantry.TabIndex = 3;
            this.tbGantry.TextChanged += new System.EventHandler(this.tbGantry_TextChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(321, 22);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(40, 13);
            this.label7.TabIndex = 4;
            this.label7.Text = "Station";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(153, 22);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(38, 13);
            this.label5.TabIndex = 2;
            this.label5.Text = "Gantry";
            // 
            // btnTestRead
            // 
            this.btnTestRead.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnTestRead.Location = new System.Drawing.Point(431, 69);
            this.btnTestRead.Name = "btnTestRead";
            this.btnTestRead.Size = new System.Drawing.Size(68, 21);
            this.btnTestRead.TabIndex = 15;
            this.btnTestRead.Text = "Test Read";
            this.btnTestRead.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnTestRead.UseVisualStyleBackColor = true;
            this.btnTestRead.Click += new System.EventHandler(this.btnTestRead_Click);
            // 
            // tbTable
            // 
            this.tbTable.Location = new System.Drawing.Point(47, 70);
            this.tbTable.Name = "tbTable";
            this.tbTable.Size = new System.Drawing.Size(100, 20);
            this.tbTable.TabIndex = 14;
            this.tbTable.TextChanged += new System.EventHandler(this.textBox1_TextChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(7, 73);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(34, 13);
            this.label6.TabIndex = 13;
            this.label6.Text = "Table";
            // 
            // tbName
            // 
            this.tbName.Location = new System.Drawing.Point(47, 18);
            this.tbName.Name = "tbName";
            this.tbName.Size = new System.Drawing.Size(100, 20);
            this.tbName.TabIndex = 1;
            this.tbName.TextChanged += new System.EventHandler(this.tbName_TextChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 22);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(35, 13);
            this.label3.TabIndex = 0;
            this.label3.Text = "Name";
            // 
            // tbIP
            // 
            this.tbIP.Location = new System.Drawing.Point(47, 44);
            this.tbIP.Name = "tbIP";
            this.tbIP.Size = new System.Drawing.Size(100, 20);
            this.tbIP.TabIndex = 8;
            this.tbIP.TextChanged += new System.EventHandler(this.tbIP_TextChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 47);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(17, 13);
            this.label1.TabIndex = 7;
            this.label1.Text = "IP";
            // 
            // btnLookup
            // 
            this.btnLookup.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnLookup.Location = new System.Drawing.Point(470, 18);
            this.btnLookup.Name = "btnLookup";
            this.btnLookup.Size = new System.Drawing.Size(29, 19);
            this.btnLookup.TabIndex = 6;
            this.btnLookup.Text = "...";
            this.btnLookup.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnLookup.UseVisualStyleBackColor = true;
            this.btnLookup.Click += new System.EventHandler(this.btnLookup_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.AutoSize = false;
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabelError,
            this.toolStripStatusLabelDBConn});
            this.statusStrip1.Location = new System.Drawing.Point(0, 26);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(532, 22);
            this.statusStrip1.TabIndex = 3;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabelError
            // 
            this.toolStripStatusLabelError.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.toolStripStatusLabelError.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenOuter;
            this.toolStripStatusLabelError.Name = "toolStripStatusLabelError";
            this.toolStripStatusLabelError.Size = new System.Drawing.Size(417, 17);
            this.toolStripStatusLabelError.Spring = true;
            this.toolStripStatusLabelError.Text = "-";
            this.toolStripStatusLabelError.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // toolStripStatusLabelDBConn
            // 
            this.toolStripStatusLabelDBConn.AutoSize = false;
            this.toolStripStatusLabelDBConn.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.toolStripStatusLabelDBConn.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenOuter;
            this.toolStripStatusLabelDBConn.Name = "toolStripStatusLabelDBConn";
            this.toolStripStatusLabelDBConn.Size = new System.Drawing.Size(100, 17);
            this.toolStripStatusLabelDBConn.Text = "-";
            this.toolStripStatusLabelDBConn.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // timerMonitorPLC
            // 
            this.timerMonitorPLC.Interval = 10000;
            this.timerMonitorPLC.Tick += new System.EventHandler(this.timerMonitorPLC_Tick);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.labelLogin);
            this.groupBox2.Controls.Add(this.btnLogin);
            this.groupBox2.Controls.Add(this.tbLoginPass);
            this.groupBox2.Controls.Add(this.label8);
            this.groupBox2.Controls.Add(this.tbLoginName);
            this.groupBox2.Controls.Add(this.label9);
            this.groupBox2.Location = new System.Drawing.Point(0, 27);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(392, 41);
            this.groupBox2.TabIndex = 0;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Login";
            // 
            // labelLogin
            // 
            this.labelLogin.AutoSize = true;
            this.labelLogin.Location = new System.Drawing.Point(388, 18);
            this.labelLogin.Name = "labelLogin";
            this.labelLogin.Size = new System.Drawing.Size(0, 13);
            this.labelLogin.TabIndex = 5;
            // 
            // btnLogin
            // 
            this.btnLogin.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnLogin.Location = new System.Drawing.Point(321, 14);
            this.btnLogin.Name = "btnLogin";
            this.btnLogin.Size = new System.Drawing.Size(61, 21);
            this.btnLogin.TabIndex = 4;
            this.btnLogin.Text = "Login";
            this.btnLogin.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnLogin.UseVisualStyleBackColor = true;
            this.btnLogin.Click += new System.EventHandler(this.button1_Click);
            // 
            // tbLoginPass
            // 
            this.tbLoginPass.Location = new System.Drawing.Point(194, 15);
            this.tbLoginPass.Name = "tbLoginPass";
            this.tbLoginPass.PasswordChar = '*';
            this.tbLoginPass.Size = new System.Drawing.Size(121, 20);
            this.tbLoginPass.TabIndex = 3;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(153, 19);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(30, 13);
            this.label8.TabIndex = 2;
            this.label8.Text = "Pass";
            // 
            // tbLoginName
            // 
            this.tbLoginName.Location = new System.Drawing.Point(47, 15);
            this.tbLoginName.Name = "tbLoginName";
            this.tbLoginName.Size = new System.Drawing.Size(100, 20);
            this.tbLoginName.TabIndex = 1;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(6, 19);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(35, 13);
            this.label9.TabIndex = 0;
            this.label9.Text = "Name";
            // 
            // checkBoxMonitor
            // 
            this.checkBoxMonitor.AutoSize = true;
            this.checkBoxMonitor.Location = new System.Drawing.Point(5, 6);
            this.checkBoxMonitor.Name = "checkBoxMonitor";
            this.checkBoxMonitor.Size = new System.Drawing.Size(105, 17);
            this.checkBoxMonitor.TabIndex = 0;
            this.checkBoxMonitor.Text = "Begin Monitoring";
            this.checkBoxMonitor.UseVisualStyleBackColor = true;
            this.checkBoxMonitor.CheckedChanged += new System.EventHandler(this.checkBoxMonitor_CheckedChanged);
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.MinimumSize = new System.Drawing.Size(532, 24);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(532, 24);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveConfigurationToolStripMenuItem,
            this.startStopMonitoringToolStripMenuItem,
            this.toolStripMenuItem1,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(35, 20);
            this.fileToolStripMenuItem.Text = "File";
            this.fileToolStripMenuItem.DropDownOpening += new System.EventHandler(this.fileToolStripMenuItem_DropDownOpening);
            // 
            // saveConfigurationToolStripMenuItem
            // 
            this.saveConfigurationToolStripMenuItem.Name = "saveConfigurationToolStripMenuItem";
            this.saveConfigurationToolStripMenuItem.Size = new System.Drawing.Size(188, 22);
            this.saveConfigurationToolStripMenuItem.Text = "Save Configuration";
            this.saveConfigurationToolStripMenuItem.Click += new System.EventHandler(this.saveConfigurationToolStripMenuItem_Click);
            // 
            // startStopMonitoringToolStripMenuItem
            // 
            this.startStopMonitoringToolStripMenuItem.Name = "startStopMonitoringToolStripMenuItem";
            this.startStopMonitoringToolStripMenuItem.Size = new System.Drawing.Size(188, 22);
            this.startStopMonitoringToolStripMenuItem.Text = "Start/Stop Monitoring";
            this.startStopMonitoringToolStripMenuItem.Click += new System.EventHandler(this.startStopMonitoringToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(185, 6);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(188, 22);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Location = new System.Drawing.Point(0, 74);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(532, 253);
            this.tabControl1.TabIndex = 1;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.splitContainer1);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Size = new System.Drawing.Size(524, 227);
            this.tabPage1.TabIndex = 2;
            this.tabPage1.Text = "Monitoring";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.AutoScroll = true;
            this.splitContainer1.Panel1.Controls.Add(this.buttonReloadMonitorConfig);
            this.splitContainer1.Panel1.Controls.Add(this.tree);
            this.splitContainer1.Panel1MinSize = 195;
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.list);
            this.splitContainer1.Size = new System.Drawing.Size(524, 227);
            this.splitContainer1.SplitterDistance = 200;
            this.splitContainer1.TabIndex = 1;
            this.splitContainer1.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitContainer1_SplitterMoved);
            // 
            // buttonReloadMonitorConfig
            // 
            this.buttonReloadMonitorConfig.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonReloadMonitorConfig.Location = new System.Drawing.Point(3, 201);
            this.buttonReloadMonitorConfig.Name = "buttonReloadMonitorConfig";
            this.buttonReloadMonitorConfig.Size = new System.Drawing.Size(194, 23);
            this.buttonReloadMonitorConfig.TabIndex = 0;
            this.buttonReloadMonitorConfig.Text = "Reload Monitoring Configuration";
            this.buttonReloadMonitorConfig.UseVisualStyleBackColor = true;
            this.buttonReloadMonitorConfig.Click += new System.EventHandler(this.buttonReloadMonitorConfig_Click);
            // 
            // tree
            // 
            this.tree.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tree.ImageIndex = 0;
            this.tree.ImageList = this.imageListTree;
            this.tree.Location = new System.Drawing.Point(3, 3);
            this.tree.Name = "tree";
            this.tree.SelectedImageIndex = 0;
            this.tree.Size = new System.Drawing.Size(194, 192);
            this.tree.TabIndex = 0;
            this.tree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tree_AfterSelect);
            this.tree.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tree_MouseDown);
            // 
            // imageListTree
            // 
            this.imageListTree.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListTree.ImageStream")));
            this.imageListTree.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListTree.Images.SetKeyName(0, "t2.bmp");
            this.imageListTree.Images.SetKeyName(1, "t1.bmp");
            this.imageListTree.Images.SetKeyName(2, "t3.bmp");
            this.imageListTree.Images.SetKeyName(3, "t4.bmp");
            this.imageListTree.Images.SetKeyName(4, "t5.bmp");
            this.imageListTree.Images.SetKeyName(5, "t1b.bmp");
            // 
            // list
            // 
            this.list.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.list.Location = new System.Drawing.Point(3, 3);
            this.list.Name = "list";
            this.list.Size = new System.Drawing.Size(314, 221);
            this.list.TabIndex = 0;
            this.list.UseCompatibleStateImageBehavior = false;
            this.list.View = System.Windows.Forms.View.Details;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.groupBoxConfig);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(524, 227);
            this.tabPage2.TabIndex = 0;
            this.tabPage2.Text = "PLC Test";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.groupBoxLaunchOptions);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage3.Size = new System.Drawing.Size(524, 227);
            this.tabPage3.TabIndex = 1;
            this.tabPage3.Text = "Other Options";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // groupBoxLaunchOptions
            // 
            this.groupBoxLaunchOptions.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxLaunchOptions.Controls.Add(this.checkBoxMonitorOnLaunch);
            this.groupBoxLaunchOptions.Controls.Add(this.checkBoxWinLaunch);
            this.groupBoxLaunchOptions.Controls.Add(this.checkBoxMinWhenMonitor);
            this.groupBoxLaunchOptions.Controls.Add(this.checkBoxMinProgLaunched);
            this.groupBoxLaunchOptions.Location = new System.Drawing.Point(6, 6);
            this.groupBoxLaunchOptions.Name = "groupBoxLaunchOptions";
            this.groupBoxLaunchOptions.Size = new System.Drawing.Size(512, 240);
            this.groupBoxLaunchOptions.TabIndex = 0;
            this.groupBoxLaunchOptions.TabStop = false;
            this.groupBoxLaunchOptions.Text = "Launch Options";
            // 
            // checkBoxMonitorOnLaunch
            // 
            this.checkBoxMonitorOnLaunch.AutoSize = true;
            this.checkBoxMonitorOnLaunch.Location = new System.Drawing.Point(6, 42);
            this.checkBoxMonitorOnLaunch.Name = "checkBoxMonitorOnLaunch";
            this.checkBoxMonitorOnLaunch.Size = new System.Drawing.Size(159, 17);
            this.checkBoxMonitorOnLaunch.TabIndex = 1;
            this.checkBoxMonitorOnLaunch.Text = "Monitor On Program Launch";
            this.checkBoxMonitorOnLaunch.UseVisualStyleBackColor = true;
            this.checkBoxMonitorOnLaunch.CheckedChanged += new System.EventHandler(this.checkBoxMonitorOnLaunch_CheckedChanged);
            // 
            // checkBoxWinLaunch
            // 
            this.checkBoxWinLaunch.AutoSize = true;
            this.checkBoxWinLaunch.Location = new System.Drawing.Point(6, 19);
            this.checkBoxWinLaunch.Name = "checkBoxWinLaunch";
            this.checkBoxWinLaunch.Size = new System.Drawing.Size(171, 17);
            this.checkBoxWinLaunch.TabIndex = 0;
            this.checkBoxWinLaunch.Text = "Launch When Windows Starts";
            this.checkBoxWinLaunch.UseVisualStyleBackColor = true;
            this.checkBoxWinLaunch.CheckedChanged += new System.EventHandler(this.checkBoxWinLaunch_CheckedChanged);
            // 
            // checkBoxMinWhenMonitor
            // 
            this.checkBoxMinWhenMonitor.AutoSize = true;
            this.checkBoxMinWhenMonitor.Location = new System.Drawing.Point(6, 88);
            this.checkBoxMinWhenMonitor.Name = "checkBoxMinWhenMonitor";
            this.checkBoxMinWhenMonitor.Size = new System.Drawing.Size(185, 17);
            this.checkBoxMinWhenMonitor.TabIndex = 3;
            this.checkBoxMinWhenMonitor.Text = "Minimize When Monitoring Begins";
            this.checkBoxMinWhenMonitor.UseVisualStyleBackColor = true;
            this.checkBoxMinWhenMonitor.CheckedChanged += new System.EventHandler(this.checkBoxMinWhenMonitor_CheckedChanged);
            // 
            // checkBoxMinProgLaunched
            // 
            this.checkBoxMinProgLaunched.AutoSize = true;
            this.checkBoxMinProgLaunched.Location = new System.Drawing.Point(6, 65);
            this.checkBoxMinProgLaunched.Name = "checkBoxMinProgLaunched";
            this.checkBoxMinProgLaunched.Size = new System.Drawing.Size(164, 17);
            this.checkBoxMinProgLaunched.TabIndex = 2;
            this.checkBoxMinProgLaunched.Text = "Minimize On Program Launch";
            this.checkBoxMinProgLaunched.UseVisualStyleBackColor = true;
            this.checkBoxMinProgLaunched.CheckedChanged += new System.EventHandler(this.checkBoxMinProgLaunched_CheckedChanged);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.checkBoxMonitor);
            this.panel1.Controls.Add(this.statusStrip1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 333);
            this.panel1.MinimumSize = new System.Drawing.Size(532, 48);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(532, 48);
            this.panel1.TabIndex = 2;
            // 
            // contextMenuItemChannel
            // 
            this.contextMenuItemChannel.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemItemActive});
            // 
            // menuItemItemActive
            // 
            this.menuItemItemActive.Index = 0;
            this.menuItemItemActive.Text = "Monitor this Gantry";
            this.menuItemItemActive.Click += new System.EventHandler(this.menuItemItemActive_Click);
            // 
            // plcMonitor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(532, 381);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.MinimumSize = new System.Drawing.Size(540, 310);
            this.Name = "plcMonitor";
            this.Text = "PLC Monitor";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.plcMonitor_FormClosed);
            this.SizeChanged += new System.EventHandler(this.plcMonitor_SizeChanged);
            this.Shown += new System.EventHandler(this.plcMonitor_Shown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.plcMonitor_FormClosing);
            this.Load += new System.EventHandler(this.plcMonitor_Load);
            this.groupBoxConfig.ResumeLayout(false);
            this.groupBoxConfig.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.tabPage3.ResumeLayout(false);
            this.groupBoxLaunchOptions.ResumeLayout(false);
            this.groupBoxLaunchOptions.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.GroupBox groupBoxConfig;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelError;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelDBConn;
        /// <summary>
        /// Ticks every 10 seconds while monitoring, as set in InitializeComponent;
        /// timerMonitorPLC_Tick turns it off for the duration of each tick.
        /// </summary>
        private System.Windows.Forms.Timer timerMonitorPLC;
        private System.Windows.Forms.TextBox tbIP;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnLookup;
        private System.Windows.Forms.TextBox tbName;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button btnTestRead;
        private System.Windows.Forms.TextBox tbTable;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox tbStation;
        private System.Windows.Forms.TextBox tbGantry;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button btnLogin;
        private System.Windows.Forms.TextBox tbLoginPass;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox tbLoginName;
        private System.Windows.Forms.Label label9;
        /// <summary>
        /// Its Checked state is the single source of truth for whether monitoring runs; the File
        /// menu, the tray menu and the Load handler all toggle it.
        /// </summary>
        private System.Windows.Forms.CheckBox checkBoxMonitor;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveConfigurationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem startStopMonitoringToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.Label labelLogin;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.CheckBox checkBoxMinWhenMonitor;
        private System.Windows.Forms.CheckBox checkBoxMinProgLaunched;
        private System.Windows.Forms.CheckBox checkBoxWinLaunch;
        private System.Windows.Forms.GroupBox groupBoxLaunchOptions;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.CheckBox checkBoxMonitorOnLaunch;
        private System.Windows.Forms.Label label4;
        /// <summary>
        /// The first entry is an empty string, which the lookup and preMonitorCheck treat as no
        /// model chosen.
        /// </summary>
        private System.Windows.Forms.ComboBox cbController;
        private System.Windows.Forms.Label label2;
        /// <summary>
        /// The first entry is an empty string, which the lookup and preMonitorCheck treat as no
        /// driver chosen.
        /// </summary>
        private System.Windows.Forms.ComboBox cbDriver;
        private System.Windows.Forms.TextBox tbWrite;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.SplitContainer splitContainer1;
        /// <summary>
        /// Each node's Tag holds the comm object it shows; the gantry marked green is the one
        /// monitoring uses.
        /// </summary>
        private System.Windows.Forms.TreeView tree;
        private System.Windows.Forms.Button buttonReloadMonitorConfig;
        private System.Windows.Forms.ListView list;
        private System.Windows.Forms.ImageList imageListTree;
        /// <summary>
        /// Shown by tree_MouseDown only on gantry nodes while monitoring is off.
        /// </summary>
        private System.Windows.Forms.ContextMenu contextMenuItemChannel;
        private System.Windows.Forms.MenuItem menuItemItemActive;

        #endregion
    }
}
