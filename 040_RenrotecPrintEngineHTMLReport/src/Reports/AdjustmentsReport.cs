/*
 * Writes a flat HTML table of adjustments with reason, type and amount columns. Rows are sorted by
 * the first requested sort option and narrowed by the search filter.
 */
using CyvoFen.Core.DTO.Reporting;
using CyvoFen.Core.DTO.Reporting.Adjustments;
using System;
using Renrotec.PrintEngine.HTMLReport.Interfaces;

namespace Renrotec.PrintEngine.HTMLReport.Reports
{
    public class AdjustmentsReport : GenericPagedReport<Adjustment>
    {
        /// <summary>
        /// Each column template takes the cell tag as {0} and the content as {1}, so header and
        /// data cells share the same width and alignment. TableCell.th and TableCell.td format as
        /// their member names.
        /// </summary>
        private const string col1 = "\t<{0} width='155' style='text-align:left;'>{1}</{0}>";
        private const string col2 = "\t<{0} width='45'>{1}</{0}>";
        private const string col3 = "\t<{0} width='55'>{1}</{0}>";
        public AdjustmentsReport(IPrintableDocument printDocument)
            : base(printDocument)
        {
            ReportName = "Adjustments Report";
        }

        protected override void GeneratePrintData()
        {
            base.GeneratePrintData();
            SortOption sortOption = null;
            if (ReportData.SortOptions.Count > 0)
            {
                sortOption = ReportData.SortOptions[0];
            }

            var data = GetStringFilteredList(GetSortedContainer(TypedData, sortOption), ReportData.SearchFilter);

            // Column headers are printed only when CurrentPage is 1 or less.
            if (CurrentPage <= 1)
            {
                AddPrintedLine(EncloseTableRow(
                    "<tr>",
                    string.Format(col1, TableCell.th, "Reason"),
                    string.Format(col2, TableCell.th, "Type"),
                    string.Format(col3, TableCell.th, "Adj Amount"),
                    "</tr>"));
            }

            foreach (var adjust in data)
            {
                // The amount is formatted as currency with two decimals in the current culture, so
                // 5 becomes $5.00 under en-US.
                AddPrintedLine(EncloseTableRow(
                        "<tr>",
                        string.Format(col1, TableCell.td, adjust.AdjustmentReason),
                        string.Format(col2, TableCell.td, adjust.AdjustmentType),
                        string.Format(col3, TableCell.td, adjust.AdjustmentAmount.ToString("C2")),
                        "</tr>"));
            }
        }
    }
}
