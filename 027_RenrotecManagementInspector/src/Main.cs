/*
 * Hosts two tabs that share one RenrotecServer. Connect builds the server from the URL box and
 * hands it to the order item panel. Load Check then uses that server to fetch menu item names and
 * a check by number and business date. The time card tab can instead be filled from a snapshot
 * file without connecting.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.ManagementInspector.Panels;
using Renrotec.WinApi.Clients;
using Renrotec.WinApi.Objects;

namespace Renrotec.ManagementInspector
{
    /// <summary>
    /// The inspector's window: connects to a server or opens a snapshot file, and hosts the time
    /// card and order item panels.
    /// </summary>
    public class Main : Form
    {
        public RenrotecServer Server { get; set; }

        private TextBox txtServerUrl;
        private Button btnConnect;
        private Button btnOpenSnapShot;
        private TabControl tabs;
        private TimeCardExplorer timeCardExplorer;
        private OrderItemDetailv2 orderItemDetail;
        private NumericUpDown numCheckNumber;
        private DateTimePicker dtBusinessDate;
        private Button btnLoadCheck;

        public Main()
        {
            InitializeComponent();
        }

        private void btnConnect_Click(object sender, EventArgs e)
        {
            // Each click replaces the server, so the panel and later check loads use the newest
            // URL.
            Server = new RenrotecServer { Url = txtServerUrl.Text };
            orderItemDetail.Server = Server;
            timeCardExplorer.Enable();
        }

        private void btnOpenSnapShot_Click(object sender, EventArgs e)
        {
            using (var dialog = new OpenFileDialog { Title = "Open Snapshot File" })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    // Cancelling the dialog leaves the time card panel untouched.
                    timeCardExplorer.ReadFromFile(dialog.FileName);
                }
            }
        }

        /// <summary>
        /// Shows the items of the check with the given number on the given business date.
        /// </summary>
        private void btnLoadCheck_Click(object sender, EventArgs e)
        {
            if (Server == null)
            {
                MessageBox.Show("You must first connect to a server!", "RENROTEC Session Inspector", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            try
            {
                // The names the item panel shows for the check's menu items.
                Server.MenuItems = new ConfigurationClient { Server = Server }.GetMenuItemNames();
                // The box's Maximum of int.MaxValue keeps the decimal-to-int cast in range, and
                // Date drops the picker's time of day.
                var check = new OrderClient { Server = Server }.GetCheck((int)numCheckNumber.Value, dtBusinessDate.Value.Date);
                // When no check is found, an empty list is bound, never null.
                orderItemDetail.BindOrderItemData(check != null ? check.OrderItems : new List<OrderItem>());
            }
            catch (Exception ex)
            {
                // Errors from either call only show their message, and the panel is not rebound.
                MessageBox.Show(ex.Message, "RENROTEC Session Inspector", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void InitializeComponent()
        {
            this.txtServerUrl = new TextBox();
            this.btnConnect = new Button();
            this.btnOpenSnapShot = new Button();
            this.tabs = new TabControl();
            this.timeCardExplorer = new TimeCardExplorer();
            this.orderItemDetail = new OrderItemDetailv2();
            var tabTimeCards = new TabPage("Time Cards");
            var tabOrderItems = new TabPage("Order Items");
            var checkPanel = new Panel { Dock = DockStyle.Top, Height = 32 };
            this.numCheckNumber = new NumericUpDown { Location = new System.Drawing.Point(60, 6), Width = 80, Maximum = int.MaxValue };
            this.dtBusinessDate = new DateTimePicker { Location = new System.Drawing.Point(148, 6), Width = 120, Format = DateTimePickerFormat.Short };
            this.btnLoadCheck = new Button { Location = new System.Drawing.Point(276, 4), Size = new System.Drawing.Size(90, 24), Text = "Load Check" };
            this.btnLoadCheck.Click += new EventHandler(this.btnLoadCheck_Click);
            checkPanel.Controls.Add(new Label { Text = "Check #", Location = new System.Drawing.Point(4, 9), AutoSize = true });
            checkPanel.Controls.Add(this.numCheckNumber);
            checkPanel.Controls.Add(this.dtBusinessDate);
            checkPanel.Controls.Add(this.btnLoadCheck);

            this.txtServerUrl.Location = new System.Drawing.Point(12, 12);
            this.txtServerUrl.Size = new System.Drawing.Size(300, 20);
            this.txtServerUrl.Text = "http://localhost:8081";

            this.btnConnect.Location = new System.Drawing.Point(318, 10);
            this.btnConnect.Size = new System.Drawing.Size(90, 24);
            this.btnConnect.Text = "Connect";
            this.btnConnect.Click += new EventHandler(this.btnConnect_Click);

            this.btnOpenSnapShot.Location = new System.Drawing.Point(414, 10);
            this.btnOpenSnapShot.Size = new System.Drawing.Size(120, 24);
            this.btnOpenSnapShot.Text = "Open Snapshot...";
            this.btnOpenSnapShot.Click += new EventHandler(this.btnOpenSnapShot_Click);

            this.timeCardExplorer.Dock = DockStyle.Fill;
            this.orderItemDetail.Dock = DockStyle.Fill;
            tabTimeCards.Controls.Add(this.timeCardExplorer);
            tabOrderItems.Controls.Add(this.orderItemDetail);
            tabOrderItems.Controls.Add(checkPanel);

            this.tabs.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.tabs.Location = new System.Drawing.Point(12, 40);
            this.tabs.Size = new System.Drawing.Size(720, 500);
            this.tabs.TabPages.Add(tabTimeCards);
            this.tabs.TabPages.Add(tabOrderItems);

            this.ClientSize = new System.Drawing.Size(744, 552);
            this.Controls.Add(this.txtServerUrl);
            this.Controls.Add(this.btnConnect);
            this.Controls.Add(this.btnOpenSnapShot);
            this.Controls.Add(this.tabs);
            this.Icon = Properties.Resources.time;
            this.Text = "RENROTEC Session Inspector";
        }
    }
}
