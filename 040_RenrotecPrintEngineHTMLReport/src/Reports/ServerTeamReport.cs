/*
 * Renders a team recap as HTML. For each team it prints a user sales table with sales and tips
 * totals, followed by a table of the team's checks. Teams are ordered by the sort option with the
 * lowest SortOrder. Users within a team are ordered by the option with the highest SortOrder, but
 * only when more than one option exists, and the search filter narrows users only. The
 * PrintRequest is kept so the title can name the team when exactly one was requested and returned.
 * Any exception in the team loop is logged at debug level and stops further output, while lines
 * already added remain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CyvoFen.Core.DTO.Reporting;
using CyvoFen.Core.DTO.Reporting.Teams;
using Renrotec.PrintEngine.HTMLReport.Interfaces;
using CyvoFen.Core.Localization;
using CyvoFen.Core.DTO.Printing;
using System.Globalization;

namespace Renrotec.PrintEngine.HTMLReport.Reports
{
    public class ServerTeamReport : GenericPagedReport<TeamRecapData>
    {
        /// <summary>
        /// Kept for GeneratePrintData, which compares its TeamNumbers with the returned data.
        /// </summary>
        private readonly PrintRequest _printRequest;
        /// <summary>
        /// Assigned only when TypedData holds exactly one team.
        /// </summary>
        private TeamRecapData _reportData;

        private const string SEPARATOR_FORMAT = "<div style='margin: 10px 0px;font-weight:bold;font-size:12pt;'>{0}</div>";
        private const string SEPARATOR_FORMAT_HEADER = "<div style='margin: 10px 0px;'><h1>{0}</h1></div>";
        /// <summary>
        /// Placeholder {1} appears twice, so the same currency symbol fills both left-aligned
        /// cells, one before the sales value ({2}) and one before the tips value ({3}). The first
        /// column takes {0}.
        /// </summary>
        const string FIVE_COLUMN_TABLE_FORMAT = @"<table border='0' width='100%'>
            <tr>
                <td width='34%' style='font-size: 10pt;text-align:left;'>{0}</td>
                <td width='16.5%' style='font-size: 10pt; font-weight: bold; padding-left: 5px; text-align: left;'>{1}</td>
                <td width='16.5%' style='font-size: 10pt; font-weight: bold; padding-left: 5px; text-align: right;'>{2}</td>
                <td width='16.5%' style='font-size: 10pt; font-weight: bold; padding-left: 5px; text-align: left;'>{1}</td>
                <td width='16.5%' style='font-size: 10pt; font-weight: bold; padding-left: 5px; text-align: right;'>{3}</td>
            </tr>
            </table>";

        public ServerTeamReport(PrintRequest printRequest, IPrintableDocument printDocument) : base(printDocument)
        {
            _printRequest = printRequest;
            ReportName = "Team Report";
            // Switches the report to the small-text generic header template.
            ReportHeader = ReportHTMLSource.GenericReport_Header_SmallText;
        }


        protected override void GeneratePrintData()
        {
            base.GeneratePrintData();

            // The title gets a team line only when one team came back and it matches the single
            // requested team number. For example, a request for [12] with data for team 12 gives a
            // title ending in "<br/>Team 12".
            if((TypedData != null) && TypedData.Count == 1)
            {
                _reportData = TypedData[0];
                if ((_printRequest.TeamNumbers.Count == 1) && TypedData[0].TeamNumber == _printRequest.TeamNumbers[0])
                {
                    ReportName += string.Format("<br/>Team {0}", TypedData[0].TeamNumber);
                }
            }

            SortOption so = null;
            if (ReportData.SortOptions != null && ReportData.SortOptions.Count > 0)
            {
                // When there are several options, the one with the lowest SortOrder orders the
                // teams.
                so = ReportData.SortOptions.OrderBy(so1 => so1.SortOrder).FirstOrDefault();
            }
            

            // Without a sort option, the teams keep the order in which TypedData gives them.
            List<TeamRecapData> toPrint = TypedData;
            if(so != null)
            {
                toPrint = GetSortedContainer(TypedData, so);
            }

            

            try
            {
                foreach (var team in toPrint)
                {
                    // The option with the highest SortOrder sorts users within a team, but only
                    // when there are at least two options. With options of order 1 and 2, teams
                    // sort by 1 and users sort by 2, so a single option sorts teams only.
                    var so2 = ReportData.SortOptions != null && ReportData.SortOptions.Count > 1 ? ReportData.SortOptions.OrderByDescending(so1 => so1.SortOrder).FirstOrDefault() : null;

                    List<TeamUserSales> salesFiltered = team.UsersSales;
                    if (so2 != null)
                    {
                        salesFiltered = GetSortedContainer(salesFiltered, so2);
                    }
                    // Filtering runs after sorting, and the totals below are summed from this
                    // filtered list, so a search also changes the printed totals.
                    salesFiltered = GetStringFilteredList(salesFiltered, ReportData.SearchFilter);

                    // A team with no users left after filtering is skipped entirely, including its
                    // checks.
                    if (salesFiltered.Count > 0)
                    {
                        // Per-team headings are written only when more than one team is printed.
                        if(toPrint.Count > 1)
                        {
                            AddPrintedLine(string.Format(SEPARATOR_FORMAT_HEADER, string.Format("Team {0}", team.TeamNumber)));
                        }
                        AddPrintedLine(string.Format(SEPARATOR_FORMAT, "Team User Sales"));

                        // table header                
                        AddPrintedLine(
                            EncloseTableRow(new[]
                            {
                                "<tr>",
                                "\t<th width='34%' style='font-size: 10pt;text-align:left;border-bottom-style:none;'>&nbsp;</th>",
                                "\t<th width='33%' style='font-size: 10pt;text-align:right;'>Sales</th>",
                                "\t<th width='33%' style='font-size: 10pt;text-align:right;'>Tips</th>",
                                "</tr>"
                            })
                        );

                        decimal totalSales = 0;
                        decimal totalTips = 0;
                        foreach (var userSale in salesFiltered)
                        {
                            // Each row has five cells under a three-column header, so the currency
                            // symbol and the amount share each 33% header column as two 16.5%
                            // cells. The symbol comes from RegionInfo.CurrentRegion, not from the
                            // report data.
                            AddPrintedLine(
                           EncloseTableRow(new[]
                                {
                                    "<tr>",
                                    string.Format("<td width='34%' style='font-size: 10pt;text-align:left;'>{0}</td>"
                                        + "<td width='16.5%' style='font-size: 10pt; padding-left: 5px; text-align: left;'>{1}</td>"
                                        + "<td width='16.5%' style='font-size: 10pt; padding-left: 5px; text-align: right;'>{2:N2}</td>"
                                        + "<td width='16.5%' style='font-size: 10pt; padding-left: 5px; text-align: left;'>{1}</td>"
                                        + "<td width='16.5%' style='font-size: 10pt; padding-left: 5px; text-align: right;'>{3:N2}</td>", userSale.UserName, RegionInfo.CurrentRegion.CurrencySymbol, userSale.Sales, userSale.Tips),
                                    "</tr>"
                                })
                            );

                            totalSales += userSale.Sales;
                            totalTips += userSale.Tips;
                        }

                        // The totals reuse FIVE_COLUMN_TABLE_FORMAT with a blank first cell so
                        // they line up with the rows above, inside a div with a top border.
                        AddPrintedLine(EncloseInStyledDiv(
                            string.Format(FIVE_COLUMN_TABLE_FORMAT, "&nbsp;", RegionInfo.CurrentRegion.CurrencySymbol, string.Format("{0:N2}", totalSales), string.Format("{0:N2}", totalTips)),
                            "border-top:1px solid #000000;padding-bottom:18px;font-weight: bold;"));

                        AddPrintedLine(string.Format(SEPARATOR_FORMAT, "Team Checks"));

                        // table header                
                        AddPrintedLine(
                            EncloseTableRow(new[]
                        {
                            "<tr>",
                            "\t<th width='34%' style='font-size: 10pt;text-align:left;'>Check #</th>",
                            "\t<th width='33%' style='font-size: 10pt;text-align:right;'>Total</th>",
                            "\t<th width='33%' style='font-size: 10pt;text-align:right;'>Tips</th>",
                            "</tr>"
                        })
                        );

                        // Checks are printed in TeamChecks order, with no sorting or search
                        // filter, and no total is printed for them.
                        foreach (var check in team.TeamChecks)
                        {
                            AddPrintedLine(
                            EncloseTableRow(new[]
                                {
                                    "<tr>",
                                    string.Format("<td width='34%' style='font-size: 10pt;text-align:left;'>{0}</td>"
                                        + "<td width='16.5%' style='font-size: 10pt; padding-left: 5px; text-align: left;'>{1}</td>"
                                        + "<td width='16.5%' style='font-size: 10pt; padding-left: 5px; text-align: right;'>{2:N2}</td>"
                                        + "<td width='16.5%' style='font-size: 10pt; padding-left: 5px; text-align: left;'>{1}</td>"
                                        + "<td width='16.5%' style='font-size: 10pt; padding-left: 5px; text-align: right;'>{3:N2}</td>", check.CheckNumber, RegionInfo.CurrentRegion.CurrencySymbol, check.DollarAmount, check.TipAmount),
                                    "</tr>"
                                })
                            );
                            
                        }


                        // A blank line separates one team's block from the next.
                        AddPrintedLine("&nbsp;");
                    }




                }
            }
            catch (Exception ex)
            {
                // The exception is logged at debug level and not rethrown, so the caller keeps
                // whatever lines were added before the failure.
                Log.DebugFormat("{0} Error. {1}", ReportData.ReportType, ex);
            }

        }

    }
}
