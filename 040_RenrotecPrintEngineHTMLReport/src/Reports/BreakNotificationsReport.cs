/*
 * Prints break notifications grouped by user and then by business date, as HTML lines added
 * through AddPrintedLine. GeneratePrintData sorts users by UserName ascending, applies the search
 * filter, then writes a timestamp and a title/date-range header. For each user and date it writes
 * a column header and one row per notification. The PrintRequest given to the constructor narrows
 * each date's notifications by break type and by acknowledgment state before any rows are written.
 * An exception during output is logged and swallowed, and the lines already added remain.
 */
using CyvoFen.Core.DTO.Printing;
using CyvoFen.Core.DTO.Reporting;
using System;
using Renrotec.PrintEngine.HTMLReport.Interfaces;
using System.Linq;

namespace Renrotec.PrintEngine.HTMLReport.Reports
{
    public class BreakNotificationsReport : GenericPagedReport<UserBreakNotifications>
    {
        /// <summary>
        /// Read only for BreakTypeFilter and AcknowledgmentFilter when filtering each date's list.
        /// </summary>
        private readonly PrintRequest _printRequest;
        private const string BREAKNOTIFS_SEPARATOR_FORMAT = "<div style='margin: 24px 0px;font-weight:bold;font-size:10pt;'>{0}</div>";
        private const string BREAKNOTIFS_FOOTER_FORMAT = "<div style='margin: 24px 0px;text-align:center;font-size:10pt;'>{0}</div>";
        /// <summary>
        /// Shown in the Time column when a notification's time is DateTime.MinValue.
        /// </summary>
        private const string NO_TIME = "<div style='text-align:center;text-decoration:none !important;'>--</div>";
        /// <summary>
        /// {0} and {1} are the left and right header cells. {2} is raw markup placed after the
        /// header row, and here it is filled with an empty string.
        /// </summary>
        private const string BREAKNOTIFS_TWO_COLUMN_HEADER_TABLE_FORMAT = "<table style='border:0px;width:100%' border='0' cellpadding='0' cellspacing='0'>\r\n" +
            "            <tr>\r\n" +
            "                <th width='40%' style='font-size: 10pt;text-align:left;'>{0}</th>\r\n" +
            "                <th width='60%' style='font-size:10pt;text-align:right;'>{1}</th>\r\n" +
            "            </tr>\r\n" +
            "            {2}\r\n" +
            "            </table>";
        private const string BREAKNOTIFS_TWO_COLUMN_TABLE_FORMAT = "<table style='border:0px;width:100%' border='0' cellpadding='0' cellspacing='0'>\r\n" +
            "            <tr>\r\n" +
            "                <td width='40%' style='font-size: 10pt;text-align:left;'>{0}</td>\r\n" +
            "                <td width='60%' style='font-size:10pt;text-align:right;'>{1}</td>\r\n" +
            "            </tr>\r\n" +
            "            </table>";

        /// <summary>
        /// Stores the request whose filters are applied per date. ReportName is not assigned in
        /// this constructor.
        /// </summary>
        public BreakNotificationsReport(PrintRequest printRequest, IPrintableDocument printDocument)
            : base(printDocument)
        {
            _printRequest = printRequest;
        }

        protected override void GeneratePrintData()
        {
            base.GeneratePrintData();
            var reportTitle = "BREAK NOTIFICATIONS";

            // The sort is fixed to UserName ascending, and ReportData.SortOptions is not consulted
            // by this report.
            var sortOption = new SortOption
            {
                ContainerName = "Break Notifications",
                PropertyName = "UserName",
                SortDirection = SortDirection.Ascending,
                SortOrder = 0
            };
            var data = GetStringFilteredList(GetSortedContainer(TypedData, sortOption), ReportData.SearchFilter);

            // Exceptions are caught, logged at debug level and not rethrown. A failure partway
            // through the loop therefore yields a partial report with no visible error.
            try
            {
                // Prints the generation time using the full date/time pattern ("F") of the current
                // culture.
                AddPrintedLine(EncloseInStyledDiv(DateTime.Now.ToString("F"), "border-bottom: 1px solid #00000;"));

                var dateToDisplay = string.Format("{0} - {1}", ReportData.ReportStartDate.ToShortDateString(),
                    ReportData.ReportEndDate.ToShortDateString());
                // When start and end are equal, one short date replaces the "start - end" range.
                if (ReportData.ReportStartDate == ReportData.ReportEndDate)
                {
                    dateToDisplay = ReportData.ReportStartDate.ToShortDateString();
                }

                AddPrintedLine(EncloseInStyledDiv(string.Format(BREAKNOTIFS_TWO_COLUMN_HEADER_TABLE_FORMAT, reportTitle, dateToDisplay, string.Empty), "margin-top:4px;border-bottom: 1px solid #00000;"));
                     
                foreach (var punchRecords in data)
                {
                    // The user separator is printed only when the user has at least one business
                    // date. The filters applied later may still leave every date with no rows.
                    if (punchRecords.BreakNotifsByBusinessDate.Count() > 0)
                    {
                        AddPrintedLine(string.Format(BREAKNOTIFS_SEPARATOR_FORMAT, string.Format("{0}: {1}", punchRecords.UserNumber, punchRecords.UserName)));
                    }

                    foreach (var date in punchRecords.BreakNotifsByBusinessDate.Keys)
                    {
                        var header_date = date;
                        // A DateTime.MinValue key is shown as the current time. The original key
                        // is still used to look up that date's list.
                        if (header_date == DateTime.MinValue)
                        {
                            header_date = DateTime.Now;
                        }
                        // The long date line ("D" pattern) appears only for UserBreakCount
                        // reports. Other report types show the column header without a date.
                        if (this.ReportData.ReportType == ReportType.UserBreakCount)
                        {
                            AddPrintedLine(EncloseInStyledDiv(header_date.ToString("D"), "font-size:10pt;font-weight:bold;"));
                        }
                        // The column header is repeated for every business date.
                        AddPrintedLine(EncloseTableRow(
                                "<tr>",
                                "\t<th width='30%' style='font-size: 10pt;text-align:left;'>Notification</th>",
                                "\t<th width='25%' style='font-size: 10pt;text-align:left;'>Break</th>",
                                "\t<th width='25%' style='font-size: 10pt;text-align:left;'>Time</th>",
                                "\t<th width='20%' style='font-size: 10pt;text-align:left;'>Ack By</th>",
                                "</tr>"));
                        // CSS class names applied to the notification cell and to the break and
                        // time cells.
                        var notifClass = "punchrecord";
                        var breakClass = "punchinout";

                        var breaks = punchRecords.BreakNotifsByBusinessDate[date].ToList();
                        // Value 1 keeps only BreakType 1 and value 2 keeps only BreakType 2. Value
                        // 0, or any value without a case, leaves the list unfiltered.
                        switch (_printRequest.BreakTypeFilter)
                        {
                            case 1://Regular
                                breaks = breaks.Where(b => b.BreakType == 1).ToList();
                                break;
                            case 2://Cancelled
                                breaks = breaks.Where(b => b.BreakType == 2).ToList();
                                break;
                            case 0://none
                                break;
                        }

                        // "NA" in AcknowledgedBy marks an unacknowledged break. Value 0 keeps
                        // those, 1 keeps the rest, and 2 or any other value keeps all.
                        switch (_printRequest.AcknowledgmentFilter)
                        {
                            case 0://Not Ack'ed
                                breaks = breaks.Where(b => b.AcknowledgedBy == "NA").ToList();
                                break;
                            case 1://Ack'ed
                                breaks = breaks.Where(b => b.AcknowledgedBy != "NA").ToList();
                                break;
                            case 2://All
                                break;
                        }

                        // A date whose list is empty after filtering still prints its header and
                        // the trailing spacer.
                        foreach (var breakNotification in breaks)
                        {
                            // The Time cell falls back to the NO_TIME markup for
                            // DateTime.MinValue. Otherwise it shows the short time in the current
                            // culture.
                            AddPrintedLine(EncloseTableRow(
                                "<tr>",
                                //row
                                string.Format("\t<td width='30%' class='{0}'>{1}</td>" +
                                              "\t<td width='25%' class='{2}'>{3}</td>" +
                                              "\t<td width='25%' class='{2}'>{4}</td>" +
                                              "\t<td width='20%' style='font-style:italic;'>{5}</td>",
                                notifClass,
                                breakNotification.NotificationType,
                                breakClass,
                                breakNotification.BreakLabel,
                                breakNotification.NotificationDateTime == DateTime.MinValue ? NO_TIME : breakNotification.NotificationDateTime.ToShortTimeString(),
                                breakNotification.AcknowledgedBy),
                                "</tr>"));
                        }
                        // A non-breaking-space line separates consecutive date blocks.
                        AddPrintedLine("&nbsp;");
                    }

                }
            }
            catch (Exception ex)
            {
                // Logs through the static Log on BaseReceipt<UserBreakNotifications>, with the
                // report type and the full exception.
                BaseReceipt<UserBreakNotifications>.Log.DebugFormat("{0} Error. {1}", ReportData.ReportType, ex);
            }
        }
    }
}
