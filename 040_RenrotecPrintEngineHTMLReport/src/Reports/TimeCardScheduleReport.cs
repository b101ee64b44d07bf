/*
 * Builds a paged HTML report of each employee's scheduled shifts. The data is sorted by user name
 * in ascending order, then narrowed by the report's search filter. Each user with at least one
 * shift gets a bold name separator, a Date/Job/From/To header row, one row per shift and a blank
 * spacer line. Every line is handed to the base class through AddPrintedLine. An exception while
 * building rows is logged at debug level and is not rethrown, so lines added before the failure
 * stay in the report.
 */
using System;
using System.Linq;
using Renrotec.PrintEngine.HTMLReport.Interfaces;
using CyvoFen.Core.DTO.Printing;
using CyvoFen.Core.DTO.Reporting.Labor;
using CyvoFen.Core.DTO.Reporting;
using CyvoFen.Core.Localization;
namespace Renrotec.PrintEngine.HTMLReport.Reports
{
    public class TimeCardScheduleReport : GenericPagedReport<UserShiftSchedule>
    {
        #region Constants
        /// <summary>
        /// {0} receives the user name as the section heading for that user's shifts.
        /// </summary>
        private const string REPORT_SEPARATOR_FORMAT = "<div style='margin: 24px 0px;font-weight:bold;font-size:10pt;'>{0}</div>";
        private const string REPORT_FOOTER_FORMAT = "<div style='margin: 24px 0px;text-align:center;font-size:10pt;'>{0}</div>";
        private const string NO_TIME = "<div style='text-align:center;text-decoration:none !important;'>--</div>";
        private const string REPORT_TWO_COLUMN_HEADER_TABLE_FORMAT = @"<table style='border:0px;width:100%' border='0' cellpadding='0' cellspacing='0'>
            <tr>
                <th width='40%' style='font-size: 10pt;text-align:left;'>{0}</th>
                <th width='60%' style='font-size:10pt;text-align:right;'>{1}</th>
            </tr>
            {2}
            </table>";
        #endregion
        
        public TimeCardScheduleReport(IPrintableDocument printDocument)
            : base(printDocument)
        {
            // The report has no name of its own; its header comes from the time card punch report
            // resource.
            ReportName = string.Empty;
            ReportHeader = ReportHTMLSource.TimeCardPunchReport_Header;
        }

        protected override void GeneratePrintData()
        {
            // The base generation runs first, before any user rows are appended.
            base.GeneratePrintData();

            // The sort is fixed here rather than read from the report's sort options: user name,
            // ascending.
            var sortOption = new SortOption { ContainerName = "Users Schedule", PropertyName = "UserName", SortDirection = SortDirection.Ascending, SortOrder = 0 };
            var sortedData = GetSortedContainer(TypedData, sortOption);
            var userData = GetStringFilteredList(sortedData, ReportData.SearchFilter);

            try
            {
                foreach (var reportUser in userData)
                {
                    // Users with no shifts are skipped entirely, with no separator or header row.
                    if (reportUser.ShiftSchedules.Count() > 0)
                    {
                        AddPrintedLine(string.Format(REPORT_SEPARATOR_FORMAT, string.Format("{0}", reportUser.UserName)));
                        AddPrintedLine(
                          EncloseTableRow(
                              "<tr>",
                                "\t<th width='20%' style='font-size: 10pt;text-align:left;'>Date</th>",
                                "\t<th width='30%' style='font-size: 10pt;text-align:left;'>Job</th>",
                                "\t<th width='25%' style='font-size: 10pt;text-align:left;'>From</th>",
                                "\t<th width='25%' style='font-size: 10pt;text-align:left;'>To</th>",
                              "</tr>"
                          )
                      );

                        foreach (var shift in reportUser.ShiftSchedules)
                        {
                            // The date uses the short date pattern ("d") and the times use the
                            // short time pattern ("t"), both in the current culture, so 14:30
                            // prints as "2:30 PM" under en-US.
                            AddPrintedLine(
                                EncloseTableRow("<tr style='font-size: 8pt;text-align:left;'>",
                                                    
                                                        string.Format("\t<td width='20%'>{0}</td>" +
                                                                         "\t<td width='30%'>{1}</td>" +
                                                                        "\t<td width='25%'>{2}</td>" +
                                                                        "\t<td width='25%'>{3}</td>",
                                                                        shift.ShiftDate.ToString("d"),
                                                                        shift.JobName,
                                                                        shift.StartDateTime.ToString("t"),
                                                                        shift.EndDateTime.ToString("t")),
                                                    
                                                    "</tr>")
                                );

                        }
                         // A non-breaking space line separates one user's block from the next.
                         AddPrintedLine(string.Format("&nbsp;"));
                    }
                           
                }
            }
            catch (Exception ex)
            {
                // The exception is logged with the report type and swallowed, so the caller gets
                // whatever lines were already printed.
                Log.DebugFormat("{0} Error. {1}", ReportData.ReportType, ex);
            }
         
        }

    }
}
