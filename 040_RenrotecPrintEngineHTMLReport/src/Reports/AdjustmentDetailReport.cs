/*
 * Renders adjustment detail rows as an HTML table, grouped first under a user-name banner and then
 * under a grey type-and-reason banner. GeneratePrintData sorts the typed data by the first
 * requested sort option, applies the search filter, and writes one row per adjustment through
 * AddPrintedLine. A banner is written whenever the user or the type-reason pair differs from the
 * previous row. Grouping therefore depends on the sort keeping each user's rows, and each reason's
 * rows, next to each other.
 */
using CyvoFen.Core.DTO.Reporting;
using CyvoFen.Core.DTO.Reporting.Adjustments;
using System;
using Renrotec.PrintEngine.HTMLReport.Interfaces;

namespace Renrotec.PrintEngine.HTMLReport.Reports
{
    public class AdjustmentDetailReport : GenericPagedReport<AdjustmentDetail>
    {
        public AdjustmentDetailReport(IPrintableDocument printDocument)
            : base(printDocument)
        {
            ReportName = "Adjustment Details By User";
        }

        protected override void GeneratePrintData()
        {
            base.GeneratePrintData();

            SortOption sortOption = null;
            // Only the first sort option is used. With none, a null option is passed to
            // GetSortedContainer.
            if (ReportData.SortOptions.Count > 0)
            {
                sortOption = ReportData.SortOptions[0];
            }

            var data = GetStringFilteredList(GetSortedContainer(TypedData, sortOption), ReportData.SearchFilter);

            // The column header row is written only when CurrentPage is 1 or less.
            if (CurrentPage <= 1)
            {

                AddPrintedLine(EncloseTableRow(
                    "<tr>", 
                    "\t<th width='120' style='text-align:left;'>Item</th>",
                    "\t<th width='45'>Chk #</th>", 
                    "\t<th width='45'>Item Price</th>",
                    "\t<th width='45'>Adj Amount</th>",
                    "</tr>"));
            }

            var currentType = string.Empty;
            // Starting at Guid.Empty makes the first row print a user banner, unless that row's
            // UserId is itself Guid.Empty.
            var currentUser = Guid.Empty;

            foreach (var adjust in data)
            {
                //print header of user
                if (currentUser != adjust.UserId)
                {
                    // A spacer goes before a new user banner only if the previous user already
                    // printed a reason group.
                    if (currentType != string.Empty)
                    {
                        AddPrintedLine(SPACER_DIV);
                    }

                    AddPrintedLine(EncloseInStyledDiv(adjust.UserName, "border: 1px solid #000;padding: 2px;margin-top: 2px;font-weight: bold;"));
                    currentUser = adjust.UserId;
                    // Resetting the key makes a user's first row print its reason banner even when
                    // it matches the previous user's last reason.
                    currentType = string.Empty;
                }

                //print adjustment reason
                if (currentType != adjust.AdjustmentType + adjust.AdjustmentReason)
                {
                    if (currentType != string.Empty)
                    {
                        AddPrintedLine(SPACER_DIV);
                    }
                    AddPrintedLine(EncloseInStyledDiv(string.Format("{0}: {1}", adjust.AdjustmentType, adjust.AdjustmentReason), "background-color: #d0d0d0;padding: 4px;margin-top: 2px;"));
                    // The key is the plain concatenation of type and reason. A row whose type and
                    // reason are both empty never gets a reason banner.
                    currentType = adjust.AdjustmentType + adjust.AdjustmentReason;
                }

                AddPrintedLine(EncloseTableRow(
                    "<tr>",
                    string.Format("\t<td width='120' style='text-align:left;'>{0}</td>", adjust.ItemName),
                    string.Format("\t<td width='45' style='text-align:center;'>{0}</td>", adjust.CheckNumber),
                    string.Format("\t<td width='45' style='text-align:right;'>{0:C2}</td>", adjust.ItemPrice),
                    string.Format("\t<td width='45' style='text-align:right;'>{0:C2}</td>", adjust.AdjustmentAmount),
                    "</tr>"));
            }
        }
    }
}
