/*
 * Prints item sales grouped by category, each with a bordered title, one row per item and a bold
 * total row. Categories are ordered by the sort option with the lowest SortOrder. When more than
 * one option exists, items within each category are ordered by the option with the highest
 * SortOrder. The search filter narrows items only. A category whose items are all filtered out is
 * omitted, including its total.
 */
using CyvoFen.Core.DTO.Reporting;
using CyvoFen.Core.DTO.Reporting.Sales;
using CyvoFen.Core.DTO.Reporting.Shared;
using System;
using System.Linq;
using Renrotec.PrintEngine.HTMLReport.Interfaces;
using System.Collections.Generic;


namespace Renrotec.PrintEngine.HTMLReport.Reports
{
    public class CategorySalesReport : GenericPagedReport<CategorySalesData>
    {
        public CategorySalesReport(IPrintableDocument printDocument)
            : base(printDocument)
        {
            ReportName = "Item Sales by Category Report";
        }

        /// <summary>
        /// The title is built from the report type name passed through ConvertCamelCase, followed
        /// by "by Category Report".
        /// </summary>
        public CategorySalesReport(IPrintableDocument printDocument, ReportType type)
            : base(printDocument)
        {
            ReportName = string.Format("{0} by Category Report", ConvertCamelCase(type.ToString()));
        }

        protected override void GeneratePrintData()
        {
            base.GeneratePrintData();
            // Printed on every call, with no CurrentPage check.
            AddPrintedLine(EncloseTableRow(
                        "<tr>",
                        "\t<th width='120' style='text-align:left;'>Name</th>",
                        "\t<th width='45'>Count</th>",
                        "\t<th width='55'>Total</th>",
                        "\t<th width='45'>Pct</th>",
                        "</tr>"));

            SortOption categorySortOption = null;
            if (ReportData.SortOptions.Count > 0)
            {
                // With several options, the one with the lowest SortOrder orders the categories.
                // With none, categories keep their incoming order.
                categorySortOption = ReportData.SortOptions.OrderBy(so => so.SortOrder).FirstOrDefault();
            }

            var data = TypedData;
            if (categorySortOption != null)
            {
                data = GetSortedContainer(data, categorySortOption);
            }

            foreach (var category in data)
            {
                SortOption itemSortOption = null;
                // Item sorting needs at least two options, and the highest SortOrder wins, so a
                // single option sorts categories only. The chosen option is the same for every
                // category.
                if (ReportData.SortOptions.Count > 1)
                {
                    itemSortOption = ReportData.SortOptions.OrderByDescending(so => so.SortOrder).FirstOrDefault();
                }
                List<ItemSale> itemSales = category.ItemSales;
                if (itemSortOption != null)
                {
                    // Items are sorted before the search filter is applied.
                    itemSales = GetStringFilteredList(GetSortedContainer(itemSales, itemSortOption), ReportData.SearchFilter);
                }
                else
                {
                    itemSales = GetStringFilteredList(itemSales, ReportData.SearchFilter);
                }
                // Categories with no items left after filtering print nothing, not even their
                // title.
                if (itemSales.Count != 0)
                {
                    AddPrintedLine(EncloseInStyledDiv(category.Title, "border: 1px solid #000;padding: 2px;margin-top: 4px;"));
                    foreach (var itemSale in itemSales)
                    {
                        AddPrintedLine(EncloseTableRow(
                            "<tr>",
                            string.Format("\t<td width='120' style='text-align:left;padding-left: 4px;'>{0}</td>",
                            itemSale.Name),
                            string.Format("\t<td width='45' style='text-align:right;'>{0}</td>",
                            Math.Round(itemSale.Count,0)),
                            string.Format("\t<td width='55' style='text-align:right;'>{0:C2}</td>",
                            itemSale.Price),
                            string.Format("\t<td width='45' style='text-align:right;'>{0:P0}</td>",
                            itemSale.Percentage),
                            "</tr>"));
                    }
                    // The first cell's width of 165 spans the Name and Count columns (120 + 45).
                    // Value and Percentage come from the category itself, not from summing the
                    // filtered items shown above.
                    AddPrintedLine(EncloseTableRow(
                    "<tr>",
                        "\t<td width='165' style='border-top: 1px solid #000;text-align:right;font-weight: bold;'>Total</td>",
                        string.Format("\t<td width='55' style='border-top: 1px solid #000;text-align:right;font-weight: bold;'>{0:C2}</td>",
                        category.Value),
                        string.Format("\t<td width='45' style='border-top: 1px solid #000;text-align:right;font-weight: bold;'>{0:P0}</td>",
                        category.Percentage),
                    "</tr>"));
                }
            }
        }
    }
}
