/*
 * Starts the reports application: it loads log4net settings from a file beside the executable,
 * then either opens the Main form or, when any argument follows the program path, runs one report
 * from the console. The console path attaches to the parent console, reads key=value arguments for
 * a date range and a report name, calls the matching LocalReports method with DALHelper.Instance
 * and CSV export, and prints a success or failure line. Exceptions from the form are shown in a
 * message box and exceptions from a report run are written to the console, so neither path lets
 * them escape Main.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using Renrotec.Reports;

using log4net;
using log4net.Config;
using System.Runtime.InteropServices;
using Renrotec.Reports.Properties;
using System.IO.Compression;
using static Renrotec.Reports.Classes.ItemReportTypes;
using Renrotec.Reports.Reports;
using CyvoFen.Reporting.BI.Classes;

namespace Renrotec.Reports
{
    static class Program
    {
        // Constants
        /// <summary>
        /// Placeholder for unknown data.
        /// </summary>
        public const String UNKNOWN = "UNKNOWN";

        /// <summary>
        /// Lets a Windows Forms process write Console output into the console it was started from;
        /// ATTACH_PARENT_PROCESS (-1) selects the parent's console. The return value is not used.
        /// </summary>
        [DllImport("kernel32.dll")]
        static extern bool AttachConsole(int dwProcessId);
        private const int ATTACH_PARENT_PROCESS = -1;


        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            string _temp = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase);
            _temp = _temp.Replace(@"file:\", string.Empty);
            // Under Mono the directory reads "file:/path".
            _temp = _temp.Replace("file:", string.Empty);

            // Logging is configured before anything else runs, from a config file looked up in the
            // assembly's directory.
            XmlConfigurator.Configure(new FileInfo(Path.Combine(_temp, "log4net.config")));

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // if no command line arguments, launch form.
            if (Environment.GetCommandLineArgs().Length > 1)
            {
                // Element 0 of GetCommandLineArgs is the program path, so a length above 1 means
                // at least one real argument was given.
                DoCommandLineExecution();
            }
            else
            {
                try
                {
                    // The catch covers building the form and the whole message loop, so an
                    // exception escaping Run ends the application after a box showing only its
                    // Message.
                    Main main = new Main();
                    Application.Run(main);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }


        /// <summary>
        /// Extracts the date-only component of a datetime.
        /// </summary>
        /// <param name="datetime">The datetime value from which to extract the date-time component.</param>
        /// <returns>The date-time component of the specified datetime.</returns>
        private static DateTime GetDateOnly(DateTime datetime)
        {
            // Same day as datetime.Date but with Kind Unspecified; for example 14:35 on some day
            // becomes 00:00 of that day.
            return new DateTime(datetime.Year, datetime.Month, datetime.Day, 0, 0, 0);
        }


        /// <summary>
        /// Actives the appropriate report based on the command line parameters.
        /// </summary>
        
        private static void DoCommandLineExecution()
        {
            string[] args = Environment.GetCommandLineArgs();
            AttachConsole(ATTACH_PARENT_PROCESS);

            Console.WriteLine(Environment.NewLine + "RENROTEC.Reports Command Line Report");

            // Any argument containing help or ? anywhere, such as report=help, prints the help
            // text and stops before any report runs.
            if (args.Count(a => (a.Contains("help") || a.Contains("?"))) > 0)
            {
                Console.WriteLine(Renrotec.Reports.Properties.Messages.CommandLineHelpText);
                return;
            }

            // Defaults: start is today at midnight, end is DateTime.MinValue until a date argument
            // sets it. The default name DSR is not lowercased, so with no report argument the
            // switch below reaches its default branch and prints Unknown Report 'DSR'.
            DateTime _date = DateTime.Now.Date;
            DateTime _dateEnd = DateTime.MinValue;
            String _report = "DSR";

            foreach (String arg in args)
            {
                // Split breaks on every =, so report=a=b gives three parts and only a is used;
                // arguments without = are skipped, including the program path.
                string[] _parameter = arg.Split('=');

                if (_parameter.Length > 1)
                {
                    switch (_parameter[0].ToString().ToLower())
                    {
                        case "datestart":
                        case "date":
                            // date and datestart both set the start and reset the end to the same
                            // day, so one date argument gives a one-day run; because of that
                            // reset, a dateend placed before date is overwritten. A value TryParse
                            // cannot read sets DateTime.MinValue.
                            DateTime.TryParse(_parameter[1], out _date);
                            _dateEnd = _date;
                            break;
                        case "dateend":
                            DateTime.TryParse(_parameter[1], out _dateEnd);
                            break;
                        case "report":
                            _report = _parameter[1].ToLower();
                            break;
                        default:
                            // An unknown key clears the report name: if it comes after the report
                            // argument the run is rejected as invalid, while a report argument
                            // after it sets the name again.
                            _report = String.Empty;
                            break;
                    }
                }
            }

            if (_report == String.Empty)
            {
                Console.WriteLine("Invalid Report Parameters");
                Console.WriteLine();
                return;
            }

            bool _success = false;
           
            try
            {
                switch (_report)
                {
                    // The retired names throw, so they reach the catch below and end with the
                    // failure line.
                    case "dsr":
                        throw new Exception("dsr paramater no longer valid, use dsr2 instead.");
                    case "dsr2":
                        // Every report gets midnight-truncated start and end dates, the shared
                        // DALHelper.Instance and CSV export; dsr2 also passes the filter that
                        // takes all checks, open or closed.
                        LocalReports.DSRReport(GetDateOnly(_date), GetDateOnly(_dateEnd), DALHelper.Instance, LocalReports.ReportAction.ExportToCSVFile, CyvoFen.Reporting.BI.Classes.CheckFilter.CheckOpenOrClosedFilter.All);
                        _success = true;
                        break;
                    case "dsrbydaypart":
                        throw new Exception("dsrbydaypart paramater no longer valid.");
                    case "tips":
                        LocalReports.TipsReport(GetDateOnly(_date), GetDateOnly(_dateEnd), DALHelper.Instance, LocalReports.ReportAction.ExportToCSVFile);
                        _success = true;
                        break;
                    case "checklisting":
                        LocalReports.CheckListingReport(GetDateOnly(_date), GetDateOnly(_dateEnd), DALHelper.Instance, LocalReports.ReportAction.ExportToCSVFile);
                        _success = true;
                        break;
                    case "checkitemlisting":
                        LocalReports.CheckItemListingReport(GetDateOnly(_date), GetDateOnly(_dateEnd), DALHelper.Instance, LocalReports.ReportAction.ExportToCSVFile);
                        _success = true;
                        break;
                    case "checkitemcomponentlisting":
                        LocalReports.CheckItemComponentReport(GetDateOnly(_date), GetDateOnly(_dateEnd), DALHelper.Instance, LocalReports.ReportAction.ExportToCSVFile);
                        _success = true;
                        break;
                    case "cashsummary":
                        LocalReports.CashSummaryReport(GetDateOnly(_date), GetDateOnly(_dateEnd), DALHelper.Instance, LocalReports.ReportAction.ExportToCSVFile);
                        _success = true;
                        break;
                    case "cashpayments":
                        LocalReports.CashPaymentsReport(GetDateOnly(_date), GetDateOnly(_dateEnd), DALHelper.Instance, LocalReports.ReportAction.ExportToCSVFile);
                        _success = true;
                        break;
                    case "alternatepayments":
                        LocalReports.AlternatePaymentsReport(GetDateOnly(_date), GetDateOnly(_dateEnd), DALHelper.Instance, LocalReports.ReportAction.ExportToCSVFile);
                        _success = true;
                        break;
                    case "creditpayments":
                        LocalReports.CreditPaymentsReport(GetDateOnly(_date), GetDateOnly(_dateEnd), DALHelper.Instance, LocalReports.ReportAction.ExportToCSVFile);
                        _success = true;
                        break;
                    case "giftcardpayments":
                        LocalReports.GiftCardPaymentsReport(GetDateOnly(_date), GetDateOnly(_dateEnd), DALHelper.Instance, LocalReports.ReportAction.ExportToCSVFile);
                        _success = true;
                        break;
                    case "depositsapplied":
                        LocalReports.DepositsAppliedReport(GetDateOnly(_date), GetDateOnly(_dateEnd), DALHelper.Instance, LocalReports.ReportAction.ExportToCSVFile);
                        _success = true;
                        break;
                    case "tableturn":
                        LocalReports.TableTurnReport(GetDateOnly(_date), GetDateOnly(_dateEnd), DALHelper.Instance, LocalReports.ReportAction.ExportToCSVFile);
                        _success = true;
                        break;
                    case "m_adjustments":
                        LocalReports.AdjustmentsToExcel(GetDateOnly(_date), GetDateOnly(_dateEnd), DALHelper.Instance, LocalReports.ReportAction.ExportToCSVFile);
                        _success = true;
                        break;
                    case "adjustmentdetail":
                        LocalReports.AdjustmentDetailToExcel(GetDateOnly(_date), GetDateOnly(_dateEnd), DALHelper.Instance, LocalReports.ReportAction.ExportToCSVFile);
                        _success = true;
                        break;
                    case "menumix":
                        LocalReports.ItemSalesReport(GetDateOnly(_date), GetDateOnly(_dateEnd), DALHelper.Instance, LocalReports.ReportAction.ExportToCSVFile, ItemReportType.Sales);
                        _success = true;
                        break;
                    case "componentmix":
                        LocalReports.ComponentSalesReport(GetDateOnly(_date), GetDateOnly(_dateEnd), DALHelper.Instance, LocalReports.ReportAction.ExportToCSVFile);
                        _success = true;
                        break;
                    case "servingoptionmix":
                        LocalReports.ServingOptionSalesReport(GetDateOnly(_date), GetDateOnly(_dateEnd), DALHelper.Instance, LocalReports.ReportAction.ExportToCSVFile);
                        _success = true;
                        break;
                    default:
                        Console.WriteLine(String.Format("Unknown Report '{0}'.", _report));
                        break;
                }
            }
            catch (Exception ex)
            {
                // The full exception text, stack trace included, goes to the console, and _success
                // stays false.
                Console.WriteLine(ex.ToString());
            }

            // Both result lines show only the start date, not the end date.
            if (_success)
                Console.WriteLine(String.Format("Completed Report '{0}' for {1}.", _report, _date.ToShortDateString()));
            else
                Console.WriteLine(String.Format("Unable to complete report '{0}' for {1}.", _report, _date.ToShortDateString()));

            Console.WriteLine();
        }
    }
}
