/*
 * Builds the HTML lines of a paged payroll report. The rows in TypedData are first sorted by the
 * first sort option and then narrowed by the search filter. Each user is then written as a name
 * box, one row per business day, and two total rows, one for hours and one for pay. Everything
 * goes out through AddPrintedLine in sequence, so the order of calls below is the printed layout.
 * A footnote is added at the end only when some day was still on the clock.
 */
using System.Collections.Generic;
using System.Linq;
using CyvoFen.Core.DTO.Reporting;
using CyvoFen.Core.DTO.Reporting.Labor;
using Renrotec.PrintEngine.HTMLReport.Interfaces;
using Renrotec.Common.Utils;

namespace Renrotec.PrintEngine.HTMLReport.Reports
{
    class PayrollReport : GenericPagedReport<PayRecordSummary>
    {

        /// <summary>
        /// Only the report title is set here; the printable document is handed to the base class.
        /// </summary>
        public PayrollReport(IPrintableDocument printDocument) : base(printDocument)
        {
            ReportName = "Payroll Report";
        }

        protected override void GeneratePrintData()
        {
            base.GeneratePrintData();

            // Only the entry at index 0 of SortOptions is used, by list position and not by
            // SortOrder. so stays null when the list is empty and is passed to GetSortedContainer
            // that way.
            SortOption so = null;
            if (ReportData.SortOptions.Count > 0)
            {
                so = ReportData.SortOptions[0];
            }

            // Sorting runs before the search filter, so the filtered list keeps the sorted order.
            List<PayRecordSummary> toPrint = GetStringFilteredList(GetSortedContainer(TypedData, so), ReportData.SearchFilter);

            // The column header row is written only when CurrentPage is 1 or lower, so later pages
            // start directly with user rows.
            if (CurrentPage <= 1)
            {
                AddPrintedLine(
                   EncloseTableRow(new[]
                    {
                        "<tr>",
                        "\t<th width='45' style='text-align:left;'>Date</th>",
                        "\t<th width='55'>Reg Hrs</th>",
                        "\t<th width='55'>OT Hrs</th>",
                        "\t<th width='55'>DT Hrs</th>",
                        "\t<th width='60'>Total Hrs</th>",
                        "</tr>"
                    })
                );
            }
            

            // Set once any daily record is still on the clock and never reset, so a single open
            // day anywhere in the list triggers the footnote after the loop.
            bool showOnClockIndicator = false;

            foreach (var record in toPrint)
            {
                // Users with no pay records skip the name box and the daily rows, but the two
                // total rows below are still written for them.
                if (record.PayRecords.Any())
                {

                    AddPrintedLine(
                        EncloseInStyledDiv(
                            record.UserName, "border: 1px solid #000;padding: 2px;margin-top: 2px;"));


                    foreach (var dailyRecord in record.PayRecords)
                    {
                        if (dailyRecord.StillOnClock)
                        {
                            showOnClockIndicator = true;
                        }

                        // The date cell gets a leading * when the day is still on the clock, which
                        // ties it to the footnote. Each hours cell uses a format built from "N"
                        // plus TimeRecordDecimalPlaces, so with 2 places a value of 7.5 prints as
                        // 7.50.
                        AddPrintedLine(
                            EncloseTableRow(new[]
                            {
                                "<tr>",
                                string.Format("\t<td width='45' style='text-align:right;padding-left: 4px;'>{0}</td>",  string.Format("{0}{1}", (dailyRecord.StillOnClock ? "*" : string.Empty), dailyRecord.BusinessDate)),
                                string.Format("\t<td width='55' style='text-align:right;'>{0:N" + ServerSystemSetting.TimeRecordDecimalPlaces + "}</td>", dailyRecord.RegularHours),
                                string.Format("\t<td width='55' style='text-align:right;'>{0:N" + ServerSystemSetting.TimeRecordDecimalPlaces + "}</td>", dailyRecord.OvertimeHours),
                                string.Format("\t<td width='55' style='text-align:right;'>{0:N" + ServerSystemSetting.TimeRecordDecimalPlaces + "}</td>", dailyRecord.DoubletimeHours),
                                string.Format("\t<td width='60' style='text-align:right;'>{0:N" + ServerSystemSetting.TimeRecordDecimalPlaces + "}</td>", dailyRecord.TotalHours),
                                "</tr>"
                            })
                        );
                    }
                }

                // Total days/hrs
                AddPrintedLine(
                    EncloseTableRow(new[]
                    {
                        "<tr>",
                        "\t<td width='45' style='border-top: 1px solid #000;text-align:right;font-weight: bold;'>Total Hrs</td>",
                        string.Format("\t<td width='55' style='border-top: 1px solid #000;text-align:right;font-weight: bold;'>{0:N" + ServerSystemSetting.TimeRecordDecimalPlaces + "}</td>", record.RegularHours),
                        string.Format("\t<td width='55' style='border-top: 1px solid #000;text-align:right;font-weight: bold;'>{0:N" + ServerSystemSetting.TimeRecordDecimalPlaces + "}</td>", record.OvertimeHours),
                        string.Format("\t<td width='55' style='border-top: 1px solid #000;text-align:right;font-weight: bold;'>{0:N" + ServerSystemSetting.TimeRecordDecimalPlaces + "}</td>", record.DoubletimeHours),
                        string.Format("\t<td width='60' style='border-top: 1px solid #000;text-align:right;font-weight: bold;'>{0:N" + ServerSystemSetting.TimeRecordDecimalPlaces + "}</td>", record.TotalHours),
                        "</tr>"
                    })
                );


                // Pay cells use {0:C}, the current culture's currency format, while the label uses
                // CURRENCY_SYMBOL. Both total rows read the totals stored on the record; they are
                // not summed from its daily rows here.
                AddPrintedLine(
                    EncloseTableRow(new[]
                        {
                            "<tr>",
                            string.Format("\t<td width='45' style='text-align:right;font-weight: bold;'>Total {0}</td>", CURRENCY_SYMBOL),
                            string.Format("\t<td width='55' style='text-align:right;font-weight: bold;'>{0:C}</td>", record.RegularPay),
                            string.Format("\t<td width='55' style='text-align:right;font-weight: bold;'>{0:C}</td>", record.OvertimePay),
                            string.Format("\t<td width='55' style='text-align:right;font-weight: bold;'>{0:C}</td>", record.DoubleTimePay),
                            string.Format("\t<td width='60' style='text-align:right;font-weight: bold;'>{0:C}</td>", record.TotalPay),
                            "</tr>"
                    })
                );
                // A spacer separates each user's block from the next one.
                AddPrintedLine(SPACER_DIV);
            }

            // The footnote goes after all users, so it appears once rather than once per marked
            // row.
            if (showOnClockIndicator)
            {
                AddPrintedLine("<p style='font-size:6pt;'>* indicates employee still on the clock</p>");
            }
        }
    }
}
