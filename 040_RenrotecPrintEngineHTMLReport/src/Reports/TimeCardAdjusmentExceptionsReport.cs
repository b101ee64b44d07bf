/*
 * Lists declined time clock adjustments per employee as HTML. Each employee with at least one
 * detail record gets a bold name line, a four-column header, and one row per declined adjustment.
 * Records are printed in the order TypedData gives them, with no sorting or search filtering. An
 * exception while building is logged at debug level and ends output for the remaining employees.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.DAL.DTO.TimeClock;
using Renrotec.PrintEngine.HTMLReport.Interfaces;
using CyvoFen.Core.Localization;
using Renrotec.Common.Utils;

namespace Renrotec.PrintEngine.HTMLReport.Reports
{
    public class TimeCardAdjusmentExceptionsReport : GenericPagedReport<AdjustmentAcknowledgementHeaderResponse>
    {
        /// <summary>
        /// A bold line with 24px vertical margins, used as the heading of each employee block.
        /// </summary>
        const string REPORT_SEPARATOR_FORMAT = "<div style='margin: 24px 0px;font-weight:bold;font-size:10pt;'>{0}</div>";

        public TimeCardAdjusmentExceptionsReport(IPrintableDocument printDocument) : base(printDocument)
        {
            ReportName = "Time Clock Adjustment Declines";
            // Sets the title and selects the simple generic header template.
            ReportHeader = ReportHTMLSource.GenericReport_SimpleHeader;
        }

        protected override void GeneratePrintData()
        {
            base.GeneratePrintData();

            List<AdjustmentAcknowledgementHeaderResponse> toPrint = TypedData;

            try
            {
                foreach (var employee in toPrint)
                {
                    // Employees without detail records produce no heading or table at all.
                    if (employee.AdjustmentAcknowledgementDetailResponse.Count() > 0)
                    {
                        AddPrintedLine(string.Format(REPORT_SEPARATOR_FORMAT, string.Format("{0}",
                                    employee.UserName)));

                        AddPrintedLine(
                                   EncloseTableRow(new[]
                                    {
                                        "<tr>",
                                        "\t<th width='25%' style='font-size: 8pt;text-align:left;'>Adjustment</th>",
                                        "\t<th width='25%' style='font-size: 8pt;text-align:left;'>Job</th>",
                                        "\t<th width='25%' style='font-size: 8pt;text-align:left;'>From</th>",
                                        "\t<th width='25%' style='font-size: 8pt;text-align:left;'>To</th>",
                                        "</tr>"
                                    })
                                    );
                        foreach (var declinedAdjustment in employee.AdjustmentAcknowledgementDetailResponse)
                        {
                            // The adjustment type is turned into text through GetDescription and
                            // shown above the adjustment's description in the first cell.
                            string punchAdjustmentType = declinedAdjustment.PunchAdjustmentType.GetDescription();

                            AddPrintedLine(EncloseTableRow(new[]
                                                         {
                                                              "<tr style='font-size: 8pt;text-align:left;'>",
                                                              string.Format(
                                                              "\t<td width='25%'>{0}</td>" +
                                                              "\t<td width='25%'>{1}</td>" +
                                                              "\t<td width='25%'>{2}</td>" +
                                                              "\t<td width='25%'>{3}</td>", punchAdjustmentType + "<br />" + declinedAdjustment.Description, declinedAdjustment.JobName, declinedAdjustment.AdjustmentFromLine1 + "<br />" + declinedAdjustment.AdjustmentFromLine2, declinedAdjustment.AdjustmentToLine1 + "<br />" + declinedAdjustment.AdjustmentToLine2),
                                              "</tr>"
                                          }));
                        }                        
                        // A blank line keeps consecutive employee blocks apart.
                        AddPrintedLine("&nbsp;");
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so lines already added stay in the output.
                Log.DebugFormat("{0} Error. {1}", ReportData.ReportType, ex);
            }

        }

    }
}
