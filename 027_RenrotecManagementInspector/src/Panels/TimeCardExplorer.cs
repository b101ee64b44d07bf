/*
 * Loads time cards from a connected server or from a snapshot file, lists them by user name in a
 * grid, and shows a double-clicked card's details in a property grid. Every load path ends the
 * same way: FormatData wraps the raw TimeCards list into TimeCardDisplay rows, then BindGrid
 * rebinds the grid. The filter and clear buttons rebuild the grid from the stored TimeCards
 * without fetching again. InitClient must run before any server call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Renrotec.DAL.DTO.TimeClock;
using Renrotec.ManagementInspector.Objects.Display;

namespace Renrotec.ManagementInspector.Panels
{
	public class TimeCardExplorer : BasePanel
	{

		#region Properties
		private List<TimeCard> FilteredTimeCards { get; set; }
		/// <summary>
		/// Last loaded set of cards. It can be null before the first load; FormatData treats null
		/// as an empty list.
		/// </summary>
		public List<TimeCard> TimeCards { get; set; }
		/// <summary>
		/// Created lazily. ReadFromFile switches it to snapshot-file mode, which makes the next
		/// InitClient replace it.
		/// </summary>
		private WinApi.Clients.TimeClockClient client;
		#endregion

		#region Components

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Button btnAllTimeCards;
		private System.Windows.Forms.DataGridView dgvTimeCards;
		private System.Windows.Forms.PropertyGrid pgTimeCard;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.Button btnPrintTimeCard;
		private System.Windows.Forms.DateTimePicker dtPick;
		private System.Windows.Forms.Button btnTCByPeriodEnd;
		private System.Windows.Forms.DateTimePicker dtStart;
		private System.Windows.Forms.DateTimePicker dtEnd;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Button btnFilter;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button btnClear;
		#endregion

		/// <summary>
		/// FormatData replaces this with a new instance rather than clearing it, so BindGrid must
		/// run afterwards for the grid to show the new list.
		/// </summary>
		public SortableSearchableList<TimeCardDisplay> GridData = new SortableSearchableList<TimeCardDisplay>();

		public TimeCardExplorer()
		{

			InitializeComponent();
		}

		public void Enable()
		{
			btnAllTimeCards.Enabled = Server != null;
			dgvTimeCards.Enabled = Server != null;
		}

		public void GetData(bool getTimeCards)
		{
			// Passing false skips the fetch and only rebuilds the grid from the TimeCards already
			// held.
			InitClient();

			if (getTimeCards)
			{
				TimeCards = client.GetAllTimeCards();
			}

			// Format data...
			FormatData(TimeCards);


			// Bind grid to data...
			BindGrid();
		}


		private void InitClient()
		{
			// A client left in snapshot-file mode by ReadFromFile is discarded, so server calls do
			// not read from the file.
			if (client == null || client.DataSource == WinApi.Clients.BaseClient.ClientDataSource.SnapShotFile)
			{
				client = new WinApi.Clients.TimeClockClient();
			}
			if (Server == null)
			{
				MessageBox.Show("You must first connect to a server!", "RENROTEC Session Inspector", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			client.Server = Server;
			client.Connect();

			Enable();
		}


		private void FormatData(List<TimeCard> timeCards)
		{
			GridData = new SortableSearchableList<TimeCardDisplay>();

			if (timeCards != null)
			{
				// Sort the cards by user name (ascending) and insert into GridData
				foreach (var tc in timeCards.OrderBy(tc => tc.UserName))
				{
					GridData.Add(new TimeCardDisplay { Name = tc.UserName, ClockedIn = tc.IsClockedIn, Tag = tc });
				}
			}
		}


		public void BindGrid()
		{
			// Clearing the source first makes the grid drop its old rows and columns before it
			// generates them from the new list.
			dgvTimeCards.DataSource = null;
			dgvTimeCards.DataSource = GridData;
			foreach (DataGridViewColumn col in dgvTimeCards.Columns)
			{
				col.SortMode = DataGridViewColumnSortMode.Automatic;
				col.DefaultCellStyle.NullValue = null;
			}
			// Looks the column up by name, so TimeCardDisplay must expose a property called Tag.
			dgvTimeCards.Columns["Tag"].Visible = false;
		}


		public void ReadFromFile(string path)
		{
			if (client == null)
				client = new WinApi.Clients.TimeClockClient();

			client.Server = Server;
			// The next InitClient call sees this mode and builds a fresh server client.
			client.DataSource = WinApi.Clients.BaseClient.ClientDataSource.SnapShotFile;
			client.SnapShotFilePath = path;
			try
			{
				TimeCards = client.GetAllTimeCards();
			}
			catch (System.Runtime.Serialization.SerializationException err)
			{
				TimeCards = new List<TimeCard>();
				// The empty-file case is told apart from other serialization errors only by the
				// lowercased message text.
				if (err.Message.ToLower().Contains("attempting to deserialize an empty stream"))
				{
					MessageBox.Show("Selected session file is empty.", "RENROTEC Session Inspector", MessageBoxButtons.OK, MessageBoxIcon.Warning);

				}
				else
				{
					MessageBox.Show(String.Format("Serialization error. {0}", err.Message), "RENROTEC Session Inspector", MessageBoxButtons.OK, MessageBoxIcon.Error);

				}
			}
			catch (Exception ex)
			{
				TimeCards = new List<TimeCard>();
				MessageBox.Show(String.Format("Error reading file. {0}", ex.Message), "RENROTEC Session Inspector", MessageBoxButtons.OK, MessageBoxIcon.Error);

			}

			// Reached on every path, so a failed read leaves an empty grid.
			FormatData(TimeCards);
			BindGrid();
		}


		#region UI Events

		private void btnAllTimeCards_Click(object sender, EventArgs e)
		{
			Cursor = Cursors.WaitCursor;
			try
			{
				GetData(true);
				// Cleared because the previously shown card may not be in the new list. Any
				// exception is discarded, and the finally block restores the cursor.
				pgTimeCard.SelectedObject = null;
			}
			catch (Exception)
			{
			}
			finally
			{
				Cursor = Cursors.Arrow;
			}
		}


		private void dgvTimeCards_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
		{
			// A double-click on the column header gives a row index of -1.
			if (e.RowIndex < 0)
				return;

			var item = dgvTimeCards.Rows[e.RowIndex].DataBoundItem as TimeCardDisplay;
			if (item.Tag != null)
			{
				pgTimeCard.SelectedObject = (item.Tag as TimeCard);
				lblName.Text = (item.Tag as TimeCard).UserName;
				btnPrintTimeCard.Enabled = true;
			}
			else
			{
				lblName.Text = "No Time Card Selected.";
				btnPrintTimeCard.Enabled = false;
			}
		}


		private void btnPrintTimeCard_Click(object sender, EventArgs e)
		{
			if (pgTimeCard.SelectedObject != null)
			{
				try
				{
					var tc = (TimeCard)pgTimeCard.SelectedObject;
					// Printing goes through the client by user id, so it uses the client's current
					// server or file mode.
					client.PrintTimeCard(tc.UserId);
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.ToString());
				}
			}
		}

		private void btnTCByPeriodEnd_Click(object sender, EventArgs e)
		{
			InitClient();

			try
			{
				// Date drops the time of day. The result is keyed, and only its values are kept.
				// TimeCards is replaced before the null check, so a null result leaves the old
				// rows on screen while filter and clear work on an empty list.
				var cards = client.GetTimeCardsByPeriodEndDate(dtPick.Value.Date);
				TimeCards = new List<TimeCard>();
				if (cards != null)
				{

					foreach (var tc in cards.Values)
					{
						TimeCards.Add(tc);
					}
					FormatData(TimeCards);
					BindGrid();
				}
				else
				{
					MessageBox.Show("No timecards found for that period.");
				}
				pgTimeCard.SelectedObject = null;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.ToString());
			}
		}

		private void btnFilter_Click(object sender, EventArgs e)
		{
			if (TimeCards != null)
			{
				// The end bound is midnight after the end day. For example, a range of 3 to 5
				// March matches punches from 3 March 00:00 up to and including 6 March 00:00.
				// TimeCards itself is left unchanged, so Clear can restore the full list.
				var cards = from t in TimeCards where t.ActivePunches.Exists(p => p.PunchDateTime >= dtStart.Value.Date && p.PunchDateTime <= dtEnd.Value.Date.AddDays(1)) select t;
				FormatData(cards.ToList());
				BindGrid();
			}
		}

		private void btnClear_Click(object sender, EventArgs e)
		{
			FormatData(TimeCards);
			BindGrid();
		}
		#endregion



		#region Windows Form Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}


		/// <summary>
		/// Both the load and print buttons start out disabled. Enable turns the load button on once
		/// a server is set, and a double-click turns the print button on.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnAllTimeCards = new System.Windows.Forms.Button();
			this.dgvTimeCards = new System.Windows.Forms.DataGridView();
			this.pgTimeCard = new System.Windows.Forms.PropertyGrid();
			this.label1 = new System.Windows.Forms.Label();
			this.lblName = new System.Windows.Forms.Label();
			this.btnPrintTimeCard = new System.Windows.Forms.Button();
			this.dtPick = new System.Windows.Forms.DateTimePicker();
			this.btnTCByPeriodEnd = new System.Windows.Forms.Button();
			this.dtStart = new System.Windows.Forms.DateTimePicker();
			this.dtEnd = new System.Windows.Forms.DateTimePicker();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.btnClear = new System.Windows.Forms.Button();
			this.btnFilter = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.dgvTimeCards)).BeginInit();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnAllTimeCards
			// 
			this.btnAllTimeCards.Enabled = false;
			this.btnAllTimeCards.Location = new System.Drawing.Point(6, 13);
			this.btnAllTimeCards.Name = "btnAllTimeCards";
			this.btnAllTimeCards.Size = new System.Drawing.Size(111, 68);
			this.btnAllTimeCards.TabIndex = 4;
			this.btnAllTimeCards.Text = "Load Current TimeCards";
			this.btnAllTimeCards.UseVisualStyleBackColor = true;
			this.btnAllTimeCards.Click += new System.EventHandler(this.btnAllTimeCards_Click);
			// 
			// dgvTimeCards
			// 
			this.dgvTimeCards.AllowUserToAddRows = false;
			this.dgvTimeCards.AllowUserToDeleteRows = false;
			this.dgvTimeCards.AllowUserToResizeRows = false;
			this.dgvTimeCards.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgvTimeCards.Location = new System.Drawing.Point(6, 100);
			this.dgvTimeCards.Name = "dgvTimeCards";
			this.dgvTimeCards.ReadOnly = true;
			this.dgvTimeCards.RowHeadersVisible = false;
			this.dgvTimeCards.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.dgvTimeCards.Size = new System.Drawing.Size(296, 317);
			this.dgvTimeCards.TabIndex = 5;
			this.dgvTimeCards.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgvTimeCards_CellMouseDoubleClick);
			// 
			// pgTimeCard
			// 
			this.pgTimeCard.HelpVisible = false;
			this.pgTimeCard.Location = new System.Drawing.Point(308, 100);
			this.pgTimeCard.Name = "pgTimeCard";
			this.pgTimeCard.Size = new System.Drawing.Size(390, 317);
			this.pgTimeCard.TabIndex = 6;
			this.pgTimeCard.ToolbarVisible = false;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(308, 84);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(70, 13);
			this.label1.TabIndex = 7;
			this.label1.Text = "Time Card for";
			// 
			// lblName
			// 
			this.lblName.AutoSize = true;
			this.lblName.Location = new System.Drawing.Point(384, 84);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(117, 13);
			this.lblName.TabIndex = 8;
			this.lblName.Text = "No Time Card Selected";
			// 
			// btnPrintTimeCard
			// 
			this.btnPrintTimeCard.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnPrintTimeCard.Enabled = false;
			this.btnPrintTimeCard.Location = new System.Drawing.Point(311, 423);
			this.btnPrintTimeCard.Name = "btnPrintTimeCard";
			this.btnPrintTimeCard.Size = new System.Drawing.Size(390, 24);
			this.btnPrintTimeCard.TabIndex = 9;
			this.btnPrintTimeCard.Text = "Print Selected Time Card";
			this.btnPrintTimeCard.UseVisualStyleBackColor = true;
			this.btnPrintTimeCard.Visible = true;
			this.btnPrintTimeCard.Click += new System.EventHandler(this.btnPrintTimeCard_Click);
			// 
			// dtPick
			// 
			this.dtPick.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dtPick.Location = new System.Drawing.Point(141, 13);
			this.dtPick.Name = "dtPick";
			this.dtPick.Size = new System.Drawing.Size(117, 20);
			this.dtPick.TabIndex = 10;
			// 
			// btnTCByPeriodEnd
			// 
			this.btnTCByPeriodEnd.Location = new System.Drawing.Point(141, 39);
			this.btnTCByPeriodEnd.Name = "btnTCByPeriodEnd";
			this.btnTCByPeriodEnd.Size = new System.Drawing.Size(117, 42);
			this.btnTCByPeriodEnd.TabIndex = 11;
			this.btnTCByPeriodEnd.Text = "Get TimeCards For Period Ending";
			this.btnTCByPeriodEnd.UseVisualStyleBackColor = true;
			this.btnTCByPeriodEnd.Click += new System.EventHandler(this.btnTCByPeriodEnd_Click);
			// 
			// dtStart
			// 
			this.dtStart.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dtStart.Location = new System.Drawing.Point(6, 19);
			this.dtStart.Name = "dtStart";
			this.dtStart.Size = new System.Drawing.Size(91, 20);
			this.dtStart.TabIndex = 12;
			// 
			// dtEnd
			// 
			this.dtEnd.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dtEnd.Location = new System.Drawing.Point(125, 19);
			this.dtEnd.Name = "dtEnd";
			this.dtEnd.Size = new System.Drawing.Size(89, 20);
			this.dtEnd.TabIndex = 13;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.btnClear);
			this.groupBox1.Controls.Add(this.btnFilter);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.dtStart);
			this.groupBox1.Controls.Add(this.dtEnd);
			this.groupBox1.Location = new System.Drawing.Point(281, 13);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(231, 68);
			this.groupBox1.TabIndex = 14;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Who has punches between";
			// 
			// btnClear
			// 
			this.btnClear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnClear.Location = new System.Drawing.Point(125, 41);
			this.btnClear.Name = "btnClear";
			this.btnClear.Size = new System.Drawing.Size(89, 21);
			this.btnClear.TabIndex = 16;
			this.btnClear.Text = "Clear";
			this.btnClear.UseVisualStyleBackColor = true;
			this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
			// 
			// btnFilter
			// 
			this.btnFilter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnFilter.Location = new System.Drawing.Point(6, 41);
			this.btnFilter.Name = "btnFilter";
			this.btnFilter.Size = new System.Drawing.Size(113, 21);
			this.btnFilter.TabIndex = 15;
			this.btnFilter.Text = "Filter";
			this.btnFilter.UseVisualStyleBackColor = true;
			this.btnFilter.Click += new System.EventHandler(this.btnFilter_Click);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(103, 25);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(16, 13);
			this.label2.TabIndex = 15;
			this.label2.Text = "to";
			// 
			// TimeCardExplorer
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.dtPick);
			this.Controls.Add(this.btnTCByPeriodEnd);
			this.Controls.Add(this.btnPrintTimeCard);
			this.Controls.Add(this.lblName);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.pgTimeCard);
			this.Controls.Add(this.dgvTimeCards);
			this.Controls.Add(this.btnAllTimeCards);
			this.Name = "TimeCardExplorer";
			this.Size = new System.Drawing.Size(701, 465);
			((System.ComponentModel.ISupportInitialize)(this.dgvTimeCards)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
	}
}
