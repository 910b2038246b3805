/*
 * Shows PLC configuration rows from a stored procedure in a details list and passes the row the
 * user picks back to the owning monitor form. Loading the form or pressing Refresh runs
 * getPLCData, which opens the shared connection if it is closed, reads each row and adds it
 * through listViewPLCDataAdd. OK (with a selection) or activating an item calls saveAndExit. It
 * copies the first selected row into a PLCData value, normalizes the driver and controller text,
 * assigns the value to the parent's cData and closes the form. The parameterless constructor
 * leaves the connection null, so a refresh ends in the catch block and only shows an error in the
 * status bar.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Data.SqlClient;
namespace plcMonitor
{
    public class plcLookup : Form
    {

        /// <summary>
        /// Supplied by the caller. getPLCData opens it only when it is not already open and never
        /// closes or disposes it.
        /// </summary>
        SqlConnection cn;
        SqlCommand cmd;
        /// <summary>
        /// cmd and dr outlive each refresh; getPLCData's finally block releases them whether or not
        /// the read succeeded.
        /// </summary>
        SqlDataReader dr;

        private plcMonitor parentForm;
        private IContainer components;
        private ListView listViewPLCData;
        private ColumnHeader ch1;
        private ColumnHeader ch2;
        private Button btnCancel;
        private Button btnOK;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel toolStripStatusLabelStatus;
        /// <summary>
        /// PLCData is a struct, so assigning it to the parent's cData copies the current field
        /// values.
        /// </summary>
        private PLCData myData = new PLCData();
        private ColumnHeader ch3;
        private ColumnHeader ch4;
        private Button button1;
        private ColumnHeader ch5;
        private ColumnHeader ch6;

        public plcLookup()
        {
            this.InitializeComponent();
            cn = null;
            parentForm = null;
        }
        public plcLookup(SqlConnection mcn, plcMonitor parent)
        {
            this.InitializeComponent();
            cn = mcn;
            parentForm = parent;
        }

        private void plcLookup_Load(object sender, EventArgs e)
        {
            getPLCData();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // MultiSelect is false, so at most one item can be selected here.
            if ((listViewPLCData.SelectedItems != null) && (listViewPLCData.SelectedItems.Count > 0))
            {
                saveAndExit();
            }
            else
            {
                MessageBox.Show("Please select an item from the list.", "Message", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            getPLCData();
        }

        private void listViewPLCData_ItemActivate(object sender, EventArgs e)
        {
            saveAndExit();
        }

        private void setMessage(string msg)
        {
            // Prefixes the short local time, e.g. "2:15 PM - Refreshed"; the exact format depends
            // on the current culture.
            toolStripStatusLabelStatus.Text = DateTime.Now.ToShortTimeString() + " - " + msg;
        }

        private void getPLCData()
        {
            setMessage("Refreshing Schedule List...");
            // The list is cleared before the query, so a failed refresh leaves it empty or holding
            // only the rows read before the error.
            listViewPLCData.Items.Clear();
            listViewPLCData.SuspendLayout();
            try
            {
                if(cn.State != ConnectionState.Open)
                {
                    cn.Open();
                }

                cmd = cn.CreateCommand();
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.CommandText = "getPLCMoldConfigDetail";
                cmd.Parameters.Clear();
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    // A DBNull value becomes an empty string. A missing column throws, the catch
                    // block shows the message, and the rows added so far stay in the list.
                    listViewPLCDataAdd(dr["sShortName"].ToString(), dr["PLCIPAddress"].ToString(), dr["gantry"].ToString(), dr["station"].ToString(), dr["PLCEthernetDriver"].ToString(), dr["PLCModel"].ToString());
                }

                setMessage("Refreshed");
            }
            catch (Exception ex)
            {
                setMessage("Unable to get Data: " + ex.Message.ToString());
            }
            finally
            {
                // The reader is closed before the command is disposed.
                if((dr != null) && (!dr.IsClosed))
                {
                    dr.Close();
                }
                if(cmd != null)
                {
                    cmd.Dispose();
                }
            }
            listViewPLCData.ResumeLayout();
            for (int cols = 0; cols < listViewPLCData.Columns.Count; cols++)
            {
                listViewPLCData.Columns[cols].Width = -2; // auto fit to longest item or header, whichever is longer
            }

        }

        private void listViewPLCDataAdd(string name, string ip, string gantry, string station, string driver, string controller)
        {
            // The order must match the columns ch1 to ch6 and the SubItems indexes 0 to 5 that
            // saveAndExit reads.
            string[] itemArr = {name, ip, gantry, station, driver, controller};
            listViewPLCData.Items.Add(new ListViewItem(itemArr));
        }

        private void saveAndExit()
        {
            // With no parent form, the dialog simply closes and returns nothing.
            if(parentForm != null)
            {
                foreach(ListViewItem lvi in listViewPLCData.SelectedItems)
                {
                    myData.name = lvi.SubItems[0].Text;
                    myData.ip = lvi.SubItems[1].Text;
                    myData.gantry = lvi.SubItems[2].Text;
                    myData.station = lvi.SubItems[3].Text;

                    // Case and surrounding spaces are ignored, e.g. " neteni " becomes "NETENI"
                    // and is then mapped to "ENI"; any other value is kept in upper case.
                    string driver = lvi.SubItems[4].Text.Trim().ToUpper();
                    if ((driver == "NETENI") || (driver == "ENI"))
                    {
                        driver = "ENI";
                    }
                    myData.driver = driver;

                    string controller = lvi.SubItems[5].Text.Trim().ToUpper();  // SLC, MLC
                    // "slc" maps to "SLC500" and "MLC" to "MICROLOGIX"; any other value, such as
                    // "plc5", passes through as "PLC5".
                    if(controller == "SLC")
                    {
                        controller = "SLC500";
                    }
                    if(controller == "MLC")
                    {
                        controller = "MICROLOGIX";
                    }
                    myData.controller = controller;

                    parentForm.cData = myData;
                    // Only the first selected item is used, even if more were selected.
                    break; 
                }
            }
            this.Close();
        }



        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Sorting is Ascending, so rows are ordered by their first column (the name), not by query
        /// order. This method also wires the Load and click handlers that drive every refresh.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(plcLookup));
            this.listViewPLCData = new ListView();
            this.ch1 = new ColumnHeader();
            this.ch2 = new ColumnHeader();
            this.ch3 = new ColumnHeader();
            this.ch4 = new ColumnHeader();
            this.btnCancel = new Button();
            this.btnOK = new Button();
            this.statusStrip1 = new StatusStrip();
            this.toolStripStatusLabelStatus = new ToolStripStatusLabel();
            this.button1 = new Button();
            this.ch5 = new ColumnHeader();
            this.ch6 = new ColumnHeader();
            this.statusStrip1.SuspendLayout();
            base.SuspendLayout();
            this.listViewPLCData.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.listViewPLCData.Columns.AddRange(new ColumnHeader[] { this.ch1, this.ch2, this.ch3, this.ch4, this.ch5, this.ch6 });
            this.listViewPLCData.FullRowSelect = true;
            this.listViewPLCData.GridLines = true;
            this.listViewPLCData.Location = new Point(12, 12);
            this.listViewPLCData.MultiSelect = false;
            this.listViewPLCData.Name = "listViewPLCData";
            this.listViewPLCData.Size = new Size(534, 265);
            this.listViewPLCData.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.listViewPLCData.TabIndex = 0;
            this.listViewPLCData.UseCompatibleStateImageBehavior = false;
            this.listViewPLCData.View = View.Details;
            this.listViewPLCData.ItemActivate += new EventHandler(this.listViewPLCData_ItemActivate);
            this.ch1.Tag = "";
            this.ch1.Text = "Name";
            this.ch1.Width = 98;
            this.ch2.Text = "IP";
            this.ch2.Width = 105;
            this.ch3.Text = "Gantry";
            this.ch4.Text = "Station";
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.Location = new Point(471, 283);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOK.Location = new Point(390, 283);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            this.statusStrip1.Items.AddRange(new ToolStripItem[] { this.toolStripStatusLabelStatus });
            this.statusStrip1.Location = new Point(0, 309);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new Size(558, 22);
            this.statusStrip1.TabIndex = 3;
            this.statusStrip1.Text = "statusStrip1";
            this.toolStripStatusLabelStatus.BorderSides = ToolStripStatusLabelBorderSides.All;
            this.toolStripStatusLabelStatus.BorderStyle = Border3DStyle.SunkenOuter;
            this.toolStripStatusLabelStatus.Name = "toolStripStatusLabelStatus";
            this.toolStripStatusLabelStatus.Size = new Size(543, 17);
            this.toolStripStatusLabelStatus.Spring = true;
            this.toolStripStatusLabelStatus.TextAlign = ContentAlignment.MiddleLeft;
            this.button1.Location = new Point(12, 283);
            this.button1.Name = "button1";
            this.button1.Size = new Size(75, 23);
            this.button1.TabIndex = 4;
            this.button1.Text = "Refresh";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new EventHandler(this.button1_Click);
            this.ch5.Text = "Driver";
            this.ch6.Text = "Controller";
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(558, 331);
            base.Controls.Add(this.button1);
            base.Controls.Add(this.statusStrip1);
            base.Controls.Add(this.btnOK);
            base.Controls.Add(this.btnCancel);
            base.Controls.Add(this.listViewPLCData);
            base.Icon = (Icon)resources.GetObject("$this.Icon");
            base.Name = "plcLookup";
            this.Text = "PLC Lookup";
            base.Load += new EventHandler(this.plcLookup_Load);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            base.ResumeLayout(false);
            base.PerformLayout();
        }


    }

    /// <summary>
    /// Strongly typed access to the assembly's "plcMonitor.Resources" resources; the only entry
    /// shown is the application icon.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0"), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources
    {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // The manager is created on first access and reused for later lookups.
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("plcMonitor.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                // Left null, lookups use the current UI culture of the thread.
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon similar to (Icon).
        /// </summary>
        internal static System.Drawing.Icon applicationIcon
        {
            get
            {
                // Returns null if no resource of that name exists; the cast fails if the stored
                // object is not an Icon.
                object obj = ResourceManager.GetObject("applicationIcon", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
    }

    /// <summary>
    /// One PLC's settings as chosen in the lookup list, with driver and controller already
    /// normalized by saveAndExit.
    /// </summary>
    public struct PLCData {
        public string ip;
        public string name;
        public string gantry;
        public string station;
        public string driver;
        public string controller;
    }

}
