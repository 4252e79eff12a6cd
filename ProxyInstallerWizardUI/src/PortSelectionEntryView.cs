/*
 * A wizard page control that collects one gateway SSL port and a list of web site ports, each held
 * to the range 1 to 65534. The gateway port lives in a field, and the web site ports live in a
 * one-column DataTable keyed on the port text, which the grid displays through data binding.
 * Setters store a value and call UpdateUI to push it to the controls, while getters call ExtractUI
 * first to validate the gateway text box and read it back. UpdateUI, ExtractUI and the
 * WebSitePorts setter re-run themselves on the UI thread through Invoke when called from another
 * thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace ProxyInstallerWizardUI
{
    public class PortSelectionEntryView : WizardViewBaseUserControl, IPortSelectionEntryView
    {
        /// <summary>
        ///     The Gateway SSL port.
        /// </summary>
        private ushort gatewaySSLPort;

        /// <summary>
        ///     This variable contains a data table, populated with the list of web site ports.
        /// </summary>
        private DataTable webSitePorts;

        /// <summary>
        ///     This UI interface is to use for setting the default accept button.
        /// </summary>
        private INotificationView notificationView;

        /// <summary>
        ///     The gateway port selection panel is visible if this is true.
        /// </summary>
        private bool enableGatewayPanel;

        /// <summary>
        ///     The web site port selection panel is visible if this is true.
        /// </summary>
        private bool enableWebSitePanel;

        private IContainer components;
        /// <summary>
        /// UpdateUI writes the gateway port into this box as text, and ExtractUI parses it back.
        /// </summary>
        private TextBox gatewaySSLPortEntry;
        private GroupBox webSitePanel;
        /// <summary>
        /// Bound to webSitePorts in the constructor, so adding or deleting table rows updates the
        /// grid.
        /// </summary>
        private DataGridView webSitePortListDisplay;
        private Label label2;
        private Button addWebSitePortButton;
        private TextBox webSitePortEntry;
        private Label label3;

        /// <summary>
        ///     This panel will be visible if <c>enableGatewayPanel</c> is true.
        /// </summary>
        private GroupBox gatewayPanel;

        /// <summary>
        /// Shows the table's "Port" column through its DataPropertyName.
        /// </summary>
        private DataGridViewTextBoxColumn webSitePortsTCPPortColumn;
        /// <summary>
        /// The cell handlers compare against this column's index to recognise clicks and hovers on
        /// the delete icon.
        /// </summary>
        private DataGridViewImageColumn webSitePortsDeleteColumn;

        /// <summary>
        ///     Constructor
        /// </summary>
        /// <param name="NotificationView">The UI interface for setting the default accept button.</param>
        public PortSelectionEntryView(INotificationView NotificationView)
        {
            // Must run first because it creates the grid that is bound below.
            this.InitializeComponent();
            this.gatewaySSLPort = 0;
            this.notificationView = NotificationView;
            this.webSitePorts = new DataTable();
            // Add(string) creates a string column, so ports are stored as text such as "443"; this
            // is why the code casts rows to string and parses them.
            DataColumn PortColumn = this.webSitePorts.Columns.Add("Port");
            // The primary key lets Rows.Contains look ports up by text, and makes adding an
            // existing port throw a ConstraintException.
            this.webSitePorts.PrimaryKey = new DataColumn[] { PortColumn };
            this.webSitePortListDisplay.DataSource = this.webSitePorts;
            this.enableGatewayPanel = true;
            this.enableWebSitePanel = true;
        }

        /// <summary>
        ///     The Gateway SSL port to set/get.
        /// </summary>
        public UInt16 GatewaySSLPort
        {
            get
            {
                // Reading the port re-validates the text box, so text such as "0" or "65535"
                // throws here instead of returning a value.
                this.ExtractUI();
                return this.gatewaySSLPort;
            }
            set
            {
                this.gatewaySSLPort = value;
                this.UpdateUI();
            }
        }

        /// <summary>
        ///     The list of Web Site ports to get/set.
        /// </summary>
        public List<UInt16> WebSitePorts
        {
            get
            {
                // ExtractUI validates the gateway entry, so this getter also throws when that box
                // holds an invalid port, even though only the web site list is returned.
                this.ExtractUI();
                List<UInt16> returnList = new List<UInt16>();
                foreach (DataRow row in this.webSitePorts.Rows)
                {
                    // Each row holds the text that was added, e.g. "8080", which parses back to
                    // 8080.
                    UInt16 port = UInt16.Parse((string)row[0]);
                    returnList.Add(port);
                }
                return returnList;
            }
            set
            {
                // Changing the bound table updates the grid, so the change is marshalled to the UI
                // thread first.
                if (this.InvokeRequired)
                {
                    this.Invoke((MethodInvoker)delegate { this.WebSitePorts = value; });
                    return;
                }
                // The list is replaced, not merged; a value containing the same port twice, e.g.
                // {443, 443}, throws on the second Add because of the primary key.
                this.webSitePorts.Rows.Clear();
                foreach (UInt16 port in value)
                {
                    this.webSitePorts.Rows.Add(port.ToString());
                }
                // The grid refreshes through binding; this call only rewrites the gateway box and
                // panel visibility.
                this.UpdateUI();
            }
        }

        /// <summary>
        ///     The gateway port selection panel will be visible if this is true.
        /// </summary>
        public bool EnableGatewayPanel
        {
            set
            {
                this.enableGatewayPanel = value;
                this.UpdateUI();
            }
        }

        /// <summary>
        ///     The web site port selection panel will be visible if this is true.
        /// </summary>
        public bool EnableWebSitePanel
        {
            set
            {
                this.enableWebSitePanel = value;
                this.UpdateUI();
            }
        }

        /// <summary>
        ///     Callback for the "Add Port >>" button.
        /// </summary>
        /// <param name="sender">N/a</param>
        /// <param name="e">N/a</param>
        private void addWebSitePortButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Throws for an invalid entry; the catch below shows the message and leaves the
                // table unchanged.
                this.ValidateTCPPortString("Web Site Port", this.webSitePortEntry.Text);
                // A port that is already listed is ignored, and its text stays in the entry box.
                if (!this.webSitePorts.Rows.Contains(this.webSitePortEntry.Text))
                {
                    this.webSitePorts.Rows.Add(this.webSitePortEntry.Text);
                    // Clearing the box fires TextChanged, which removes the add button as the
                    // accept button.
                    this.webSitePortEntry.Text = "";
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message, "Error");
            }
        }

        /// <summary>
        ///     Determine if the given port string contains a valid TCP port.
        /// </summary>
        /// <param name="Which">The name of the entry, used in the error message.</param>
        /// <param name="PortString">The port string to validate.</param>
        private void ValidateTCPPortString(string Which, string PortString)
        {
            bool valid = false;
            ushort port;
            // Text that is empty, non-numeric or above 65535 (e.g. "70000") fails the parse and is
            // rejected.
            if (UInt16.TryParse(PortString, out port))
            {
                // Example: "80" passes, while "0" and "65535" parse but fall outside 1 to 65534.
                if (0 < port && port < 65535) // not port zero, or port 65535.
                {
                    valid = true;
                }
            }
            if (!valid)
            {
                throw new Exception($"The {Which} entry is not a valid TCP port (range is 1 to 65534).");
            }
        }

        /// <summary>
        ///     Update the UI based on the class' variables.
        /// </summary>
        private void UpdateUI()
        {
            // Invoke blocks until the UI thread has run the call.
            if (this.InvokeRequired)
            {
                this.Invoke((MethodInvoker)delegate { this.UpdateUI(); });
                return;
            }

            this.gatewaySSLPortEntry.Text = this.gatewaySSLPort.ToString();

            this.gatewayPanel.Visible = this.enableGatewayPanel;
            this.webSitePanel.Visible = this.enableWebSitePanel;
        }

        /// <summary>
        ///     Update variables in the class based the current UI setting.
        /// </summary>
        private void ExtractUI()
        {
            if (this.InvokeRequired)
            {
                // Control.Invoke rethrows an exception from the UI thread, so a validation failure
                // still reaches the getter's caller.
                this.Invoke((MethodInvoker)delegate { this.ExtractUI(); });
                return;
            }

            // Validating first means Parse below only sees text that is known to parse.
            this.ValidateTCPPortString("Gateway SSL Port", this.gatewaySSLPortEntry.Text);
            this.gatewaySSLPort = UInt16.Parse(this.gatewaySSLPortEntry.Text);
        }

        /// <summary>
        /// While the box has text, pressing Enter clicks the add button; once the box is empty, no
        /// accept button is set.
        /// </summary>
        private void webSitePortEntry_TextChanged(object sender, EventArgs e)
        {
            if (this.webSitePortEntry.Text != "")
            {
                this.notificationView.SetAcceptButton(this.addWebSitePortButton);
                return;
            }
            this.notificationView.SetAcceptButton(null);
        }

        private void webSitePortListDisplay_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Only clicks on the delete icon column act; the grid row index is used as the table
            // row index.
            if ((e.ColumnIndex == this.webSitePortsDeleteColumn.Index) && (this.webSitePortListDisplay.Rows.Contains(this.webSitePortListDisplay.Rows[e.RowIndex])))
            {
                // The removed port is copied into the entry box so it can be edited and re-added,
                // but only when this does not overwrite text the user is typing.
                if (this.webSitePortEntry.Text == "")
                {
                    this.webSitePortEntry.Text = (string)this.webSitePorts.Rows[e.RowIndex]["Port"];
                }
                // Rows are never accepted, so they stay in the Added state, and Delete removes
                // them outright instead of marking them deleted; the getter therefore never sees a
                // deleted row.
                this.webSitePorts.Rows[e.RowIndex].Delete();
            }
        }

        private void webSitePortListDisplay_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == this.webSitePortsDeleteColumn.Index)
            {
                // Both colours are set so the hover highlight also shows on a selected row.
                this.webSitePortListDisplay.Rows[e.RowIndex].Cells[this.webSitePortsDeleteColumn.Index].Style.BackColor = SystemColors.ControlLight;
                this.webSitePortListDisplay.Rows[e.RowIndex].Cells[this.webSitePortsDeleteColumn.Index].Style.SelectionBackColor = SystemColors.ControlLight;
            }
        }

        private void webSitePortListDisplay_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == this.webSitePortsDeleteColumn.Index)
            {
                this.webSitePortListDisplay.Rows[e.RowIndex].Cells[this.webSitePortsDeleteColumn.Index].Style.BackColor = SystemColors.Window;
                this.webSitePortListDisplay.Rows[e.RowIndex].Cells[this.webSitePortsDeleteColumn.Index].Style.SelectionBackColor = SystemColors.Window;
            }
        }

        /// <summary>
        /// Raised when the user deletes the selected row with the keyboard; like the delete icon,
        /// it copies the port into an empty entry box before the grid removes the row.
        /// </summary>
        private void webSitePortListDisplay_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
        {
            if (this.webSitePortEntry.Text == "")
            {
                this.webSitePortEntry.Text = (string)this.webSitePorts.Rows[e.Row.Index]["Port"];
            }
        }

        private void portEntry_KeyDown(object sender, KeyEventArgs e)
        {
            if (!this.AllowedPortFieldKey(e))
            {
                // Suppressing the key press keeps the character out of the text box.
                e.SuppressKeyPress = true;
            }
        }

        /// <summary>
        ///     Determine if the input key is allowed in a port entry field.
        /// </summary>
        /// <param name="e">The key event of the key that was pressed.</param>
        /// <returns>true if the key press is allowed, false otherwise.</returns>
        private bool AllowedPortFieldKey(KeyEventArgs e)
        {
            // Allows top-row and numeric-keypad digits plus the arrow keys, Backspace and Delete;
            // for example, Keys.A returns false.
            if
            (
                (!((Keys.D0 <= e.KeyCode && e.KeyCode <= Keys.D9) || (Keys.NumPad0 <= e.KeyCode && e.KeyCode <= Keys.NumPad9))) &&
                (e.KeyCode != Keys.Left) &&
                (e.KeyCode != Keys.Right) &&
                (e.KeyCode != Keys.Back) &&
                (e.KeyCode != Keys.Up) &&
                (e.KeyCode != Keys.Down) &&
                (e.KeyCode != Keys.Delete)
            )
            {
                return false;
            }
            return true;
        }

        /// <summary>
        ///     Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the web site and gateway group boxes and points the KeyDown event of both port
        /// boxes at the same digit filter.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PortSelectionEntryView));
            DataGridViewCellStyle listCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle portCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle deleteCellStyle = new DataGridViewCellStyle();
            this.gatewaySSLPortEntry = new TextBox();
            this.webSitePanel = new GroupBox();
            this.label2 = new Label();
            this.addWebSitePortButton = new Button();
            this.webSitePortEntry = new TextBox();
            this.webSitePortListDisplay = new DataGridView();
            this.webSitePortsTCPPortColumn = new DataGridViewTextBoxColumn();
            this.webSitePortsDeleteColumn = new DataGridViewImageColumn();
            this.label3 = new Label();
            this.gatewayPanel = new GroupBox();
            this.webSitePanel.SuspendLayout();
            ((ISupportInitialize)this.webSitePortListDisplay).BeginInit();
            this.gatewayPanel.SuspendLayout();
            this.SuspendLayout();
            //
            // gatewaySSLPortEntry
            //
            this.gatewaySSLPortEntry.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.gatewaySSLPortEntry.Location = new Point(425, 28);
            this.gatewaySSLPortEntry.Name = "gatewaySSLPortEntry";
            this.gatewaySSLPortEntry.Size = new Size(77, 20);
            this.gatewaySSLPortEntry.TabIndex = 1;
            this.gatewaySSLPortEntry.KeyDown += new KeyEventHandler(this.portEntry_KeyDown);
            //
            // webSitePanel
            //
            this.webSitePanel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.webSitePanel.Controls.Add(this.label2);
            this.webSitePanel.Controls.Add(this.addWebSitePortButton);
            this.webSitePanel.Controls.Add(this.webSitePortEntry);
            this.webSitePanel.Controls.Add(this.webSitePortListDisplay);
            this.webSitePanel.Location = new Point(6, 15);
            this.webSitePanel.Name = "webSitePanel";
            this.webSitePanel.Size = new Size(508, 126);
            this.webSitePanel.TabIndex = 0;
            this.webSitePanel.TabStop = false;
            this.webSitePanel.Text = "Web Site Ports";
            //
            // label2
            //
            this.label2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.label2.Location = new Point(6, 28);
            this.label2.Name = "label2";
            this.label2.Size = new Size(309, 82);
            this.label2.TabIndex = 0;
            this.label2.Text = resources.GetString("label2.Text");
            //
            // addWebSitePortButton
            //
            this.addWebSitePortButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.addWebSitePortButton.Location = new Point(321, 54);
            this.addWebSitePortButton.Name = "addWebSitePortButton";
            this.addWebSitePortButton.Size = new Size(75, 23);
            this.addWebSitePortButton.TabIndex = 3;
            this.addWebSitePortButton.Text = "Add Port >>";
            this.addWebSitePortButton.UseVisualStyleBackColor = true;
            this.addWebSitePortButton.Click += new EventHandler(this.addWebSitePortButton_Click);
            //
            // webSitePortEntry
            //
            this.webSitePortEntry.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.webSitePortEntry.Location = new Point(321, 28);
            this.webSitePortEntry.Name = "webSitePortEntry";
            this.webSitePortEntry.Size = new Size(75, 20);
            this.webSitePortEntry.TabIndex = 2;
            this.webSitePortEntry.TextAlign = HorizontalAlignment.Right;
            this.webSitePortEntry.TextChanged += new EventHandler(this.webSitePortEntry_TextChanged);
            this.webSitePortEntry.KeyDown += new KeyEventHandler(this.portEntry_KeyDown);
            //
            // webSitePortListDisplay
            //
            this.webSitePortListDisplay.AllowUserToAddRows = false;
            this.webSitePortListDisplay.AllowUserToResizeColumns = false;
            this.webSitePortListDisplay.AllowUserToResizeRows = false;
            this.webSitePortListDisplay.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.webSitePortListDisplay.BackgroundColor = SystemColors.Window;
            this.webSitePortListDisplay.CellBorderStyle = DataGridViewCellBorderStyle.None;
            this.webSitePortListDisplay.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.webSitePortListDisplay.ColumnHeadersVisible = false;
            this.webSitePortListDisplay.Columns.AddRange(new DataGridViewColumn[] {
                this.webSitePortsTCPPortColumn,
                this.webSitePortsDeleteColumn });
            listCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            listCellStyle.BackColor = SystemColors.Window;
            listCellStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            listCellStyle.ForeColor = SystemColors.ControlText;
            listCellStyle.SelectionBackColor = SystemColors.Highlight;
            listCellStyle.SelectionForeColor = SystemColors.ControlText;
            listCellStyle.WrapMode = DataGridViewTriState.False;
            this.webSitePortListDisplay.DefaultCellStyle = listCellStyle;
            this.webSitePortListDisplay.Location = new Point(402, 28);
            this.webSitePortListDisplay.MultiSelect = false;
            this.webSitePortListDisplay.Name = "webSitePortListDisplay";
            this.webSitePortListDisplay.ReadOnly = true;
            this.webSitePortListDisplay.RowHeadersVisible = false;
            this.webSitePortListDisplay.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.webSitePortListDisplay.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.webSitePortListDisplay.Size = new Size(100, 72);
            this.webSitePortListDisplay.TabIndex = 4;
            this.webSitePortListDisplay.CellContentClick += new DataGridViewCellEventHandler(this.webSitePortListDisplay_CellContentClick);
            this.webSitePortListDisplay.CellMouseEnter += new DataGridViewCellEventHandler(this.webSitePortListDisplay_CellMouseEnter);
            this.webSitePortListDisplay.CellMouseLeave += new DataGridViewCellEventHandler(this.webSitePortListDisplay_CellMouseLeave);
            this.webSitePortListDisplay.UserDeletingRow += new DataGridViewRowCancelEventHandler(this.webSitePortListDisplay_UserDeletingRow);
            //
            // webSitePortsTCPPortColumn
            //
            this.webSitePortsTCPPortColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.webSitePortsTCPPortColumn.DataPropertyName = "Port";
            portCellStyle.Format = "N0";
            portCellStyle.NullValue = null;
            this.webSitePortsTCPPortColumn.DefaultCellStyle = portCellStyle;
            this.webSitePortsTCPPortColumn.HeaderText = "TCP Port";
            this.webSitePortsTCPPortColumn.Name = "webSitePortsTCPPortColumn";
            this.webSitePortsTCPPortColumn.ReadOnly = true;
            //
            // webSitePortsDeleteColumn
            //
            this.webSitePortsDeleteColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            deleteCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            deleteCellStyle.NullValue = resources.GetObject("dataGridViewCellStyle2.NullValue");
            deleteCellStyle.SelectionBackColor = SystemColors.Window;
            this.webSitePortsDeleteColumn.DefaultCellStyle = deleteCellStyle;
            this.webSitePortsDeleteColumn.HeaderText = "";
            this.webSitePortsDeleteColumn.Image = Properties.Resources.Cancel_12x;
            this.webSitePortsDeleteColumn.MinimumWidth = 30;
            this.webSitePortsDeleteColumn.Name = "webSitePortsDeleteColumn";
            this.webSitePortsDeleteColumn.ReadOnly = true;
            this.webSitePortsDeleteColumn.Resizable = DataGridViewTriState.False;
            this.webSitePortsDeleteColumn.ToolTipText = "Delete";
            this.webSitePortsDeleteColumn.Width = 30;
            //
            // label3
            //
            this.label3.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.label3.Location = new Point(6, 28);
            this.label3.Name = "label3";
            this.label3.Size = new Size(413, 48);
            this.label3.TabIndex = 0;
            this.label3.Text = "Enter the port on which the Gateway should listen for the SSL protocol.";
            //
            // gatewayPanel
            //
            this.gatewayPanel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.gatewayPanel.Controls.Add(this.label3);
            this.gatewayPanel.Controls.Add(this.gatewaySSLPortEntry);
            this.gatewayPanel.Location = new Point(6, 157);
            this.gatewayPanel.Name = "gatewayPanel";
            this.gatewayPanel.Size = new Size(508, 87);
            this.gatewayPanel.TabIndex = 0;
            this.gatewayPanel.TabStop = false;
            this.gatewayPanel.Text = "Gateway SSL Protocol Port";
            //
            // PortSelectionEntryView
            //
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.gatewayPanel);
            this.Controls.Add(this.webSitePanel);
            this.Name = "PortSelectionEntryView";
            this.Size = new Size(526, 372);
            this.webSitePanel.ResumeLayout(false);
            this.webSitePanel.PerformLayout();
            ((ISupportInitialize)this.webSitePortListDisplay).EndInit();
            this.gatewayPanel.ResumeLayout(false);
            this.gatewayPanel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
