/*
 * Produces a paged HTML time report from per-user time record summaries. The data is sorted by the
 * first requested sort option and filtered by the search text. Each displayed time record gets its
 * job and clock-in/out row, optional break rows and an hours sub-table. The constructor's
 * PrintRequest decides whether only clocked-in records appear, whether break records are shown and
 * which kinds. A footnote explaining the "*" marker is added on the last page when any printed
 * record is still on the clock.
 */
using System.Linq;
using Renrotec.PrintEngine.HTMLReport.Interfaces;
using CyvoFen.Core.DTO.Reporting;
using CyvoFen.Core.DTO.Reporting.Labor;
using Renrotec.Common.Utils;
using System;

namespace Renrotec.PrintEngine.HTMLReport.Reports
{
    class TimeReport : GenericPagedReport<TimeRecordSummary>
    {
        /// <summary>
        /// These are bare HTML width attributes, read as pixels. The detail column is 65 + 140 =
        /// 205.
        /// </summary>
        private const int INDENT_COLUMN_WIDTH = 65;
        private const int DETAIL_COLUMN_WIDTH = 65 + 140;

        /// <summary>
        /// Holds the request options read throughout GeneratePrintData: the clocked-in filter,
        /// break inclusion and the break type filter.
        /// </summary>
        private readonly PrintRequest _printRequest;

        public TimeReport(PrintRequest printRequest, IPrintableDocument printDocument) : base(printDocument)
        {
            _printRequest = printRequest;
            ReportName = "Time Report";
        }

        protected override void GeneratePrintData()
        {
            base.GeneratePrintData();

            // Stays null when no sort option was supplied, and is passed to GetSortedContainer as
            // null.
            SortOption r1SortOption = null;
            // there should only be one sort option passed anyway
            if (ReportData.SortOptions.Count > 0)
            {
                r1SortOption = ReportData.SortOptions[0];
            }
            var sortedData = GetSortedContainer(TypedData, r1SortOption);
            var filteredData = GetStringFilteredList(sortedData, ReportData.SearchFilter);

            bool peopleOnTheClock = false;
            foreach (TimeRecordSummary summaryData in filteredData)
            {
                // When only clocked-in users are requested, only records still on the clock are
                // kept. A user left with none prints nothing at all, not even a name.
                var timeRecordsToDisplay = !_printRequest.IncludeOnlyUsersClockedIn
                    ? summaryData.TimeRecords
                    : summaryData.TimeRecords.Where(o => o.StillOnClock);

                // Makes the user name appear once, above that user's first displayed record.
                var userLabelAdded = false;
                foreach (var timeRecord in timeRecordsToDisplay)
                {
                    if (!userLabelAdded)
                    {
                        // display the user name
                        AddPrintedLine(
                            EncloseInStyledDiv(summaryData.UserName, "border: 1px solid #000;padding: 2px;margin-top: 2px;width:100%;"));
                        userLabelAdded = true;
                    }

                    // The flag spans every user processed in this call and drives the footnote at
                    // the end.
                    if (timeRecord.StillOnClock)
                    {
                        peopleOnTheClock = true;
                    }

                    // A record still on the clock gets "*" before its job name and "--:--" in
                    // place of the clock-out time. For example, "*Cook" would be shown with an
                    // open-ended time range.
                    AddPrintedLine(
                        EncloseTableRow(
                            "<tr>",
                            $"\t<td width='{INDENT_COLUMN_WIDTH}' valign='top'>{$"{(timeRecord.StillOnClock ? "*" : "")}{timeRecord.JobName}"}</td>",
                            $"\t<td width='{DETAIL_COLUMN_WIDTH}'>",
                            EncloseTableRow("<tr>", $"\t<td width='{DETAIL_COLUMN_WIDTH}'>{timeRecord.ClockInDate} {timeRecord.ClockInTime}  -  {(timeRecord.StillOnClock ? "--:--" : timeRecord.ClockOutTime)}</td>", "</tr>"),
                            "</td>",
                            "</tr>"
                        )
                    );

                    if (_printRequest.IncludeBreakRecords)
                    {
                        var breakRecordsToDisplay = timeRecord.BreakRecords;
                        // With filter 1 or 2, only breaks of that type with no violation are kept;
                        // with 3, only breaks with a clock-in or clock-out violation are kept. Any
                        // other value keeps every break record.
                        switch (_printRequest.BreakTypeFilter)
                        {
                            case 1:
                                breakRecordsToDisplay =
                                    timeRecord.BreakRecords.Where(b => b.BreakType == 1 && !b.ClockInViolation && !b.ClockOutViolation).ToList();
                                break;
                            case 2:
                                breakRecordsToDisplay =
                                    timeRecord.BreakRecords.Where(b => b.BreakType == 2 && !b.ClockInViolation && !b.ClockOutViolation).ToList();
                                break;
                            case 3:
                                breakRecordsToDisplay =
                                    timeRecord.BreakRecords.Where(b => b.ClockInViolation || b.ClockOutViolation).ToList();
                                break;
                        }
                        foreach (var breakRecord in breakRecordsToDisplay)
                        {
                            // The start shows the scheduled break time when there is a clock-out
                            // violation and no clock-out time. The end shows only the remarks when
                            // there is a clock-in violation and no clock-in time; otherwise it
                            // shows the time followed by the remarks.
                            AddPrintedLine(
                                EncloseTableRow(
                                    "<tr>",
                                    $"\t<td width='{INDENT_COLUMN_WIDTH}' valign='top'>{""}</td>",
                                    $"\t<td width='{DETAIL_COLUMN_WIDTH}'>",
                                    EncloseTableRow(
                                        "<tr>",
                                        $"\t<td width='{DETAIL_COLUMN_WIDTH}'>{GetBreakRecordLabel(breakRecord)} {(breakRecord.ClockOutViolation && breakRecord.ClockOutTime == null ? breakRecord.BreakScheduleTime : breakRecord.ClockOutTime)}  -  {(breakRecord.ClockInViolation && breakRecord.ClockInTime == null ? breakRecord.ClockInRemarks : breakRecord.ClockInTime + " " + breakRecord.ClockInRemarks)}</td>",
                                        "</tr>"),
                                    "</td>",
                                    "</tr>"
                                )
                            );
                        }
                    }

                    // The "Hrs" heading is always added; each hour category below it appears only
                    // when its value is non-zero.
                    AddIndentedTableSection(
                        EncloseTableRow(
                            DetailRowFormat("&nbsp;", "<strong>Hrs</strong>")
                        )
                    );
                    // The number of decimals comes from a server setting. With a setting of 2, the
                    // format is "N2", so 7.5 prints as "7.50" under en-US.
                    if (timeRecord.RegularHours != 0)
                    {
                        AddIndentedTableSection(
                            EncloseTableRow(
                                DetailRowFormat(
                                    "Regular",
                                    timeRecord.RegularHours.ToString(
                                        "N" + ServerSystemSetting.TimeRecordDecimalPlaces
                                    )
                                )
                            )
                        );
                    }
                    if (timeRecord.PaidBreakHours != 0)
                    {
                        AddIndentedTableSection(
                            EncloseTableRow(
                                DetailRowFormat(
                                    "Paid Break Hours",
                                    timeRecord.PaidBreakHours.ToString(
                                        "N" + ServerSystemSetting.TimeRecordDecimalPlaces
                                    )
                                )
                            )
                        );
                    }
                    if (timeRecord.UnPaidBreakHours != 0)
                    {
                        AddIndentedTableSection(
                            EncloseTableRow(
                                DetailRowFormat(
                                    "Unpaid Break Hours",
                                    timeRecord.UnPaidBreakHours.ToString(
                                        "N" + ServerSystemSetting.TimeRecordDecimalPlaces
                                    )
                                )
                            )
                        );
                    }
                    if (timeRecord.DoubletimeHours != 0)
                    {
                        AddIndentedTableSection(
                            EncloseTableRow(
                                DetailRowFormat(
                                    "Double Time",
                                    timeRecord.DoubletimeHours.ToString(
                                        "N" + ServerSystemSetting.TimeRecordDecimalPlaces
                                    )
                                )
                            )
                        );
                    }
                    if (timeRecord.TotalHours != 0)
                    {
                        AddIndentedTableSection(
                            EncloseTableRow(
                                DetailRowFormat(
                                    "<strong>Total</strong>",
                                    timeRecord.TotalHours.ToString(
                                        "N" + ServerSystemSetting.TimeRecordDecimalPlaces
                                    )
                                )
                            )
                        );
                    }

                }
            }

          

            // Checks for the last page: the first clause covers a single-page report whose page
            // number is 0 or 1, and the second covers CurrentPage equal to TotalPages.
            if ((CurrentPage <= 1 && TotalPages == 1)
                || CurrentPage == TotalPages)
            {
                if (peopleOnTheClock)
                {
                    AddPrintedLine("<p style='font-size:6pt;'>* indicates employee still on the clock</p>");
                }
            }
        }

        /// <summary>
        /// Builds a two-cell row: the label is 65 wide and the value is right-aligned in a 45-wide
        /// cell.
        /// </summary>
        private string DetailRowFormat(string col1, string col2)
        {
            return "<tr>" +
                   $"\t<td width='{INDENT_COLUMN_WIDTH}'>{col1}</td>" +
                   $"\t<td width='45' style='text-align:right;'>{col2}</td>" +
                   "</tr>";

        }

        /// <summary>
        /// Wraps content behind an empty indent cell so that it lines up under the clock-in/out
        /// detail column.
        /// </summary>
        private void AddIndentedTableSection(string content)
        {
            AddPrintedLine(
                EncloseTableRow(
                    "<tr>",
                    $"\t<td width='{INDENT_COLUMN_WIDTH}' valign='top'>&nbsp;</td>",
                    $"\t<td width='{DETAIL_COLUMN_WIDTH}'>",
                    content,
                    "</td>",
                    "</tr>"
                )
            );
        }

        /// <summary>
        /// A violation on either side takes precedence over the break type. Otherwise type 1 is
        /// labelled "Paid" and every other type "Unpaid".
        /// </summary>
        private string GetBreakRecordLabel(BreakRecord breakRecord)
        {
            if (breakRecord.ClockInViolation || breakRecord.ClockOutViolation)
                return "Violation";
            return breakRecord.BreakType == 1 ? "Paid" : "Unpaid";
        }
    }
}
