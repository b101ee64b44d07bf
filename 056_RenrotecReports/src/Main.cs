using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using log4net;
using Renrotec.Reports.Reports;
using static Renrotec.Reports.Classes.ItemReportTypes;
using static CyvoFen.Reporting.BI.Classes.CheckFilter;
using ReportAction = Renrotec.Reports.Reports.LocalReports.ReportAction;

namespace Renrotec.Reports
{
    /// <summary>
    /// The report window: a date range, the reports, and whether to open the result in Excel or
    /// export it to CSV. An exported CSV is shown in the window.
    /// </summary>
    public class Main : Form
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly Dictionary<string, Action<DateTime, DateTime, ReportAction>> _reports = new Dictionary<string, Action<DateTime, DateTime, ReportAction>>
        {
            { "DSR", (s, e, a) => LocalReports.DSRReport(s, e, DALHelper.Instance, a, CheckOpenOrClosedFilter.All) },
            { "Tips", (s, e, a) => LocalReports.TipsReport(s, e, DALHelper.Instance, a) },
            { "Check Listing", (s, e, a) => LocalReports.CheckListingReport(s, e, DALHelper.Instance, a) },
            { "Check Item Listing", (s, e, a) => LocalReports.CheckItemListingReport(s, e, DALHelper.Instance, a) },
            { "Check Item Component Listing", (s, e, a) => LocalReports.CheckItemComponentReport(s, e, DALHelper.Instance, a) },
            { "Cash Summary", (s, e, a) => LocalReports.CashSummaryReport(s, e, DALHelper.Instance, a) },
            { "Cash Payments", (s, e, a) => LocalReports.CashPaymentsReport(s, e, DALHelper.Instance, a) },
            { "Credit Payments", (s, e, a) => LocalReports.CreditPaymentsReport(s, e, DALHelper.Instance, a) },
            { "Gift Card Payments", (s, e, a) => LocalReports.GiftCardPaymentsReport(s, e, DALHelper.Instance, a) },
            { "Alternate Payments", (s, e, a) => LocalReports.AlternatePaymentsReport(s, e, DALHelper.Instance, a) },
            { "Deposits Applied", (s, e, a) => LocalReports.DepositsAppliedReport(s, e, DALHelper.Instance, a) },
            { "Table Turn", (s, e, a) => LocalReports.TableTurnReport(s, e, DALHelper.Instance, a) },
            { "Adjustments", (s, e, a) => LocalReports.AdjustmentsToExcel(s, e, DALHelper.Instance, a) },
            { "Adjustment Detail", (s, e, a) => LocalReports.AdjustmentDetailToExcel(s, e, DALHelper.Instance, a) },
            { "Menu Mix", (s, e, a) => LocalReports.ItemSalesReport(s, e, DALHelper.Instance, a, ItemReportType.Sales) },
            { "Component Mix", (s, e, a) => LocalReports.ComponentSalesReport(s, e, DALHelper.Instance, a) },
            { "Serving Option Mix", (s, e, a) => LocalReports.ServingOptionSalesReport(s, e, DALHelper.Instance, a) },
            { "Employee Payroll", (s, e, a) => LocalReports.EmployeePayroll(s, e, DALHelper.Instance, a) },
            { "Employee Time", (s, e, a) => LocalReports.EmployeeTimeReport(s, e, DALHelper.Instance, a) },
            { "Employee Time With Pay", (s, e, a) => LocalReports.EmployeeTimeWithPayReport(s, e, DALHelper.Instance, a) },
        };

        private readonly DateTimePicker _startDate = new DateTimePicker { Format = DateTimePickerFormat.Short, Left = 12, Top = 12, Width = 120 };
        private readonly DateTimePicker _endDate = new DateTimePicker { Format = DateTimePickerFormat.Short, Left = 140, Top = 12, Width = 120 };
        private readonly ListBox _reportList = new ListBox { Left = 12, Top = 44, Width = 248, Height = 360 };
        private readonly Button _openButton = new Button { Text = "Open in Excel", Left = 12, Top = 412, Width = 120 };
        private readonly Button _exportButton = new Button { Text = "Export to CSV", Left = 140, Top = 412, Width = 120 };
        private readonly TextBox _output = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false, Left = 272, Top = 12, Width = 600, Height = 424 };

        public Main()
        {
            Text = "RENROTEC Reports";
            Width = 900;
            Height = 490;
            _reportList.Items.AddRange(_reports.Keys.ToArray<object>());
            _reportList.SelectedIndex = 0;
            _openButton.Click += (sender, e) => RunReport(ReportAction.OpenToExcel);
            _exportButton.Click += (sender, e) => RunReport(ReportAction.ExportToCSVFile);
            Controls.AddRange(new Control[] { _startDate, _endDate, _reportList, _openButton, _exportButton, _output });
        }

        /// <summary>
        /// Runs the selected report for the picked dates; after an export the CSV it wrote is shown
        /// (none when the report had nothing to write).
        /// </summary>
        private async void RunReport(ReportAction action)
        {
            var name = (string)_reportList.SelectedItem;
            DateTime start = _startDate.Value.Date, end = _endDate.Value.Date;
            var csvFolder = Application.StartupPath + @"\csv";
            var before = CsvFiles(csvFolder).ToDictionary(f => f.FullName, f => f.LastWriteTimeUtc);
            try
            {
                Cursor = Cursors.WaitCursor;
                // Off the UI thread: under Mono a WCF call made on it can wait forever for its reply.
                await Task.Run(() => _reports[name](start, end, action));
                if (action == ReportAction.ExportToCSVFile)
                {
                    var csvFile = CsvFiles(csvFolder).Where(f => !before.TryGetValue(f.FullName, out var written) || written != f.LastWriteTimeUtc)
                        .OrderByDescending(f => f.LastWriteTimeUtc).FirstOrDefault();
                    _output.Text = csvFile != null ? csvFile.FullName + Environment.NewLine + File.ReadAllText(csvFile.FullName) : string.Empty;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                MessageBox.Show(ex.Message);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private static FileInfo[] CsvFiles(string folder)
        {
            return Directory.Exists(folder) ? new DirectoryInfo(folder).GetFiles("*.csv") : new FileInfo[0];
        }
    }
}
