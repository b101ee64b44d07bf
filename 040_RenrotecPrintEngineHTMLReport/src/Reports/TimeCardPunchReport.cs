/*
 * Prints one employee's time card as HTML. It shows a timestamp, a title chosen by report type
 * with the date range, and the employee line. Then, for each business date, it prints a table of
 * punches with in and out times and optional declared tips. Time card reports also get a date
 * heading and an hours total per day. A grand total block follows when hours are positive or the
 * report is a time card, and the footer message comes last. Only the first record in TypedData is
 * read, and RequireDeclaredTips decides whether tip rows and tip totals appear.
 */
using System;
using System.Linq;
using System.Text;
using CyvoFen.Core.DTO.Reporting;
using CyvoFen.Core.DTO.Printing;
using Renrotec.PrintEngine.HTMLReport.Interfaces;
using Renrotec.Common.Utils;
using CyvoFen.Core.Localization;

namespace Renrotec.PrintEngine.HTMLReport.Reports
{
    public class TimeCardPunchReport : GenericPagedReport<TimeCard>
    {
        /// <summary>
        /// A bold heading used for the employee number and name line.
        /// </summary>
        const string TIMECARD_SEPARATOR_FORMAT = "<div style='margin: 24px 0px;font-weight:bold;font-size:10pt;'>{0}</div>";
        const string TIMECARD_FOOTER_FORMAT = "<div style='margin: 24px 0px;text-align:center;font-size:10pt;'>{0}</div>";
        const string NO_TIME = "<div style='text-align:center;text-decoration:none !important;'>--</div>";

        /// <summary>
        /// A two-column header table whose {2} slot takes extra raw table rows; the grand total
        /// block uses it to append hours and tip rows under a TOTAL heading.
        /// </summary>
        const string TIMECARD_TWO_COLUMN_HEADER_TABLE_FORMAT = @"<table style='border:0px;width:100%' border='0' cellpadding='0' cellspacing='0'>
            <tr>
                <th width='40%' style='font-size: 10pt;text-align:left;'>{0}</th>
                <th width='60%' style='font-size:10pt;text-align:right;'>{1}</th>
            </tr>
            {2}
            </table>";

        const string TIMECARD_TWO_COLUMN_TABLE_FORMAT = @"<table style='border:0px;width:100%' border='0' cellpadding='0' cellspacing='0'>
            <tr>
                <td width='40%' style='font-size: 10pt;text-align:left;'>{0}</td>
                <td width='60%' style='font-size:10pt;text-align:right;'>{1}</td>
            </tr>
            </table>";

        /// <summary>
        /// Sets no title or header, unlike the other reports; the visible title in the body comes
        /// from punchTypeTitle.
        /// </summary>
        public TimeCardPunchReport(IPrintableDocument printDocument) : base(printDocument)
        {
        }

        #region Properties

        /// <summary>
        /// When true, declared tip rows and tip totals are printed; it stays false unless the
        /// caller sets it before generation.
        /// </summary>
        public bool RequireDeclaredTips { get; set; }

        #endregion

        protected override void GeneratePrintData()
        {
            base.GeneratePrintData();

            string punchTypeTitle = "TIME CARD";

            // Any report type other than PunchIn or PunchOut keeps the TIME CARD title.
            switch (ReportData.ReportType)
            {
                case ReportType.PunchIn:
                    punchTypeTitle = "PUNCH IN";
                    break;
                case ReportType.PunchOut:
                    punchTypeTitle = "PUNCH OUT";
                    break;
            }

            // Only the first record is read; this indexing sits outside the try block, so an empty
            // list is not handled by the catch below.
            var userRecord = TypedData[0];
            this.UserName = userRecord.UserName;
            try
            {
                // The timestamp is the local current time in the full date/time pattern, not a
                // value from the data.
                AddPrintedLine(
                     EncloseInStyledDiv(
                         DateTime.Now.ToString("F"),
                         "border-bottom: 1px solid #00000;"));

                string cardDates = string.Format("{0} - {1}", ReportData.ReportStartDate.ToShortDateString(), ReportData.ReportEndDate.ToShortDateString());
                // The comparison includes the time of day, so only exactly equal start and end
                // values collapse to a single date instead of a range.
                if (ReportData.ReportStartDate == ReportData.ReportEndDate)
                {
                    cardDates = ReportData.ReportStartDate.ToShortDateString();
                }

                AddPrintedLine(
                    EncloseInStyledDiv(
                                   string.Format(TIMECARD_TWO_COLUMN_HEADER_TABLE_FORMAT,
                                                 punchTypeTitle,
                                                 cardDates,
                                                 string.Empty),
                         "margin-top:4px;border-bottom: 1px solid #00000;"));

                string userInfo = string.Format("{0}: {1}", userRecord.UserNumber, userRecord.UserName);
                AddPrintedLine(string.Format(TIMECARD_SEPARATOR_FORMAT, userInfo));

                foreach (var bizDate in userRecord.PunchesByBusinessDate.Keys)
                {
                    DateTime bizDateToPrint = bizDate;
                    // A business date of DateTime.MinValue is replaced by the current time, which
                    // then shows in the day heading and in the per-day total label.
                    if (bizDateToPrint == DateTime.MinValue) { bizDateToPrint = DateTime.Now; }

                    // Per-day date headings and totals appear only on the time card report; punch
                    // in and punch out slips list punches without them.
                    if (ReportData.ReportType == ReportType.TimeCard)
                    {

                        AddPrintedLine(EncloseInStyledDiv(
                            bizDateToPrint.ToString("D"),
                        "font-size:10pt;font-weight:bold;")
                        );
                    }

                    AddPrintedLine(
                        EncloseTableRow(new[]
                        {
                                "<tr>",
                                "\t<th width='39%' style='font-size: 10pt;text-align:left;'>Job</th>",
                                "\t<th width='28%' style='font-size: 10pt;'>In</th>",
                                "\t<th width='28%' style='font-size: 10pt;'>Out</th>",
                                "\t<th width='5%' style='font-size: 10pt;'>&nbsp;</th>",
                                "</tr>"
                        })
                    );

                    // Per-day accumulators, reset for each business date.
                    double totalSum = 0;
                    decimal totalTips = default(decimal);
                    for (int i = 0; i < userRecord.PunchesByBusinessDate[bizDate].Count; i++)
                    {
                        TimeClockPunch punch = userRecord.PunchesByBusinessDate[bizDate][i];
                        bool hasClockOutTime = HasClockOutTime(punch.TimeOut);

                        string punchRecordCssClass = "punchrecord";
                        string punchInOutCssClass = "punchinout";
                        string punchModifierType = string.Empty;
                        // Deleted is checked after adjusted, so a punch that is both gets the
                        // deleted classes and the marker D.
                        if (punch.IsAdjustment)
                        {
                            punchRecordCssClass = "punchrecordadjusted";
                            punchInOutCssClass = "punchinoutadjusted";
                            punchModifierType = "A";
                        }
                        if (punch.IsDeleted)
                        {
                            punchRecordCssClass = "punchrecorddeleted";
                            punchInOutCssClass = "punchinoutdeleted";
                            punchModifierType = "D";
                        }
                        // The CSS classes mark adjusted or deleted punches, and the last cell
                        // shows A or D. A TimeIn of DateTime.MinValue or a missing TimeOut prints
                        // the NO_TIME dash.
                        AddPrintedLine(
                                EncloseTableRow(new[]
                                    {
                                        "<tr>",
                                        string.Format("\t<td width='39%' class='{0}'>{1}</td>" +
                                                      "\t<td width='28%' class='{2}'>{3}</td>" +
                                                      "\t<td width='28%' class='{2}'>{4}</td>" +
                                                      "\t<td width='5%' style='font-style:italic;'>{5}</td>",
                                                        punchRecordCssClass,
                                                        punch.JobName,
                                                        punchInOutCssClass,
                                                        punch.TimeIn == DateTime.MinValue ? NO_TIME : punch.TimeIn.ToShortTimeString(),
                                                        hasClockOutTime ? punch.TimeOut.Value.ToShortTimeString() : NO_TIME,
                                                        punchModifierType),
                                        "</tr>"
                                    })

                            );

                        // A tip row needs RequireDeclaredTips, a clock-out time and a tip above
                        // zero. The day's tip total below still adds every punch's DeclaredTip.
                        if (RequireDeclaredTips && hasClockOutTime)
                        {
                            if (punch.DeclaredTip > 0m)
                            {
                                AddPrintedLine(
                                    EncloseTableRow(new[]
                                    {
                                        string.Format("<tr><td class='declaredtip'>DECL. TIPS: {0:C}</td></tr>", punch.DeclaredTip)
                                    })
                                );
                            }

                        }

                        totalSum += punch.PunchTotalHours;

                        totalTips += punch.DeclaredTip;
                    }

                    if (ReportData.ReportType == ReportType.TimeCard)
                    {
                        string declTips = string.Empty;
                        if (RequireDeclaredTips)
                        {
                            declTips = string.Format(TIMECARD_TWO_COLUMN_TABLE_FORMAT,
                        string.Format("{0}", ReceiptTextResource.DeclaredTips),
                        totalTips.ToString("C"),
                                               string.Empty);
                        }

                        // The label is the short date plus the Hours text. With 2 decimal places,
                        // punches of 7.25 and 0.5 hours print as 7.75.
                        AddPrintedLine(EncloseInStyledDiv(string.Format(TIMECARD_TWO_COLUMN_TABLE_FORMAT,
                        string.Format("{0:d} {1}", bizDateToPrint, ReceiptTextResource.Hours),
                        totalSum.ToString("N" + ServerSystemSetting.TimeRecordDecimalPlaces),
                                               string.Empty) + declTips,
                        "border-top:1px solid #000000;padding-bottom:18px;font-weight: bold;"));
                    }


                }

                // The grand total is recomputed from all punches across every date rather than
                // taken from the per-day sums above.
                double sum = userRecord.PunchesByBusinessDate.Sum(p => p.Value.Sum(tc => tc.PunchTotalHours));
                // On punch in and punch out slips the total block is skipped when no hours have
                // accrued, such as a fresh punch in with 0 hours; the time card always shows it.
                if (sum > 0d || ReportData.ReportType == ReportType.TimeCard)
                {
                    decimal totalTips = userRecord.PunchesByBusinessDate.Sum(p => p.Value.Sum(tc => tc.DeclaredTip));

                    System.Text.StringBuilder sb = new System.Text.StringBuilder();
                    sb.AppendLine("<tr>");
                    // Hours pass through MathExtensions.RoundUp with the configured decimal places
                    // before N formatting, whereas the per-day totals are only formatted.
                    sb.AppendFormat(" <td>{0}</td><td style='text-align:right;'>{1}</td>", ReceiptTextResource.Hours, System.MathExtensions.RoundUp(sum, ServerSystemSetting.TimeRecordDecimalPlaces).ToString("N" + ServerSystemSetting.TimeRecordDecimalPlaces));
                    sb.AppendLine("</tr>");

                    if (RequireDeclaredTips)
                    {
                        sb.AppendLine("<tr>");
                        sb.AppendFormat(" <td>{0}</td><td style='text-align:right;'>{1}</td>", ReceiptTextResource.DeclaredTips.ToUpper(), totalTips.ToString("C"));
                        sb.AppendLine("</tr>");
                    }

                    // The rows in sb fill the {2} slot under a TOTAL heading whose right column is
                    // left empty.
                    AddPrintedLine(EncloseInStyledDiv(string.Format(TIMECARD_TWO_COLUMN_HEADER_TABLE_FORMAT,
                        ReceiptTextResource.Total.ToUpper(),
                        string.Empty,
                        sb.ToString()),
                        "margin-top:24px;font-size:10pt;"));
                }

                // The footer is written only after the body has been built without an exception.
                AddPrintedLine(string.Format(TIMECARD_FOOTER_FORMAT, FooterMessage));
            }
            catch (Exception ex)
            {
                // Errors are logged at debug level and not rethrown, so lines added before the
                // failure remain.
                Log.DebugFormat("{0} Error. {1}", ReportData.ReportType, ex);
            }

        }


        /// <summary>
        /// True when a clock-out time exists; an open punch has a null TimeOut.
        /// </summary>
        private bool HasClockOutTime(DateTime? timeOut)
        {
            return timeOut != null;
        }
    }
}
