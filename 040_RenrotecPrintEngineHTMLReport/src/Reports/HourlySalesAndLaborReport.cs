/*
 * Renders the hourly sales and labor report as 6pt HTML blocks. After the base output, it sorts
 * and search-filters the HourlySummary data. It then prints a three-row totals table and one
 * detail row per hourly record. Only the first summary left after filtering is read, and any
 * further summaries are ignored. Every block goes through AddPrintedLine, wrapped in a div that
 * carries the same 6pt font style.
 */
using System;
using System.Collections.Generic;
using Renrotec.PrintEngine.HTMLReport.Reports;
using Renrotec.PrintEngine.HTMLReport.Interfaces;
using CyvoFen.Core.DTO.Reporting;
using CyvoFen.Core.DTO.Reporting.Labor;
using CyvoFen.Core.Localization;

namespace Renrotec.PrintEngine.HTMLReport.Reports
{
	public class HourlySalesAndLaborReport : GenericPagedReport<HourlySummary>
	{
		private const string FONT_SIZE_STYLE_6PT = "font-size: 6pt;";

		/// <summary>
		/// This is a two-row column header. The first row groups the Labor and Total columns with
		/// colspans of 3 and 2, and the second names the seven columns that detailFomat fills, in
		/// the same order.
		/// </summary>
		private string reportHeader = string.Format(
			@"
<tr>
	<th style='border:none'>&nbsp;</th>
	<th style='border:none'>&nbsp;</th>
	<th style='border:none' colspan='3'>Labor</th>
	<th style='border:none'colspan='2'>Total</th>
</tr>
<tr>
	<th>&nbsp;</th>
	<th>Net {0}</th>
	<th style='border-left:1px solid #000;'>Cost {0}</th>
	<th>%</th>
	<th>Prd</th>
	<th style='border-left:1px solid #000;'>Sales {0}</th>
	<th>Labor Cost {0}</th>
</tr>"
			, CURRENCY_SYMBOL);

		private string detailFomat = @"<tr>	<td style='text-align:right;'>{0}</td>	<td style='text-align:right;'>{1}</td>	<td style='text-align:right;'>{2}</td>	<td style='text-align:right;'>{3}</td>	<td style='text-align:right;'>{4}</td>	<td style='text-align:right;'>{5}</td>	<td style='text-align:right;'>{6}</td></tr>";

		public HourlySalesAndLaborReport(IPrintableDocument printDocument)
			: base(printDocument)
		{
			this.ReportName = "Hourly Sales and Labor Report";
			// This reuses the shared small-text header, with every "7pt" in the template swapped
			// for "6pt" so it matches FONT_SIZE_STYLE_6PT.
			this.ReportHeader = ReportHTMLSource.GenericReport_Header_SmallText.Replace("7pt", "6pt");
		}
		
		protected override void GeneratePrintData()
		{
			base.GeneratePrintData();
			SortOption defaultSortOption = null;
			// Only the first sort option is applied; with none, null is passed on to
			// GetSortedContainer.
			if (this.ReportData.SortOptions.Count > 0)
			{
				defaultSortOption = this.ReportData.SortOptions[0];
			}
			// The totals and hourly rows both read details[0], so an empty list after filtering
			// prints an empty report.
			List<HourlySummary> details = GetStringFilteredList<HourlySummary>(GetSortedContainer<HourlySummary>(this.TypedData, defaultSortOption), this.ReportData.SearchFilter);
			if (details.Count == 0)
			{
				return;
			}
			
			AddPrintedLine(EncloseInStyledDiv(
				EncloseTableRow(
					"<tr>",
					"<td style='font-weight:bold'>Total Net Sales</td>",
					"<td>" + details[0].TotalNetSales.ToString("C") + "</td>",
					"</tr>",
					"<tr>",
					"<td style='font-weight:bold'>Total Labor Cost</td>",
					"<td>" + details[0].TotalLaborCost.ToString("C") + "</td>",
					"</tr>",
					"<tr>",
					"<td style='font-weight:bold'>Total Labor Percentage</td>",
					"<td>" + details[0].LaborPercentage.ToString("P") + "</td>",
					"</tr>"
					)
				, FONT_SIZE_STYLE_6PT));

			AddPrintedLine(EncloseInStyledDiv("<h2>Hourly Detail</h2>", FONT_SIZE_STYLE_6PT));
			AddPrintedLine(EncloseInStyledDiv(EncloseTableRow(reportHeader), FONT_SIZE_STYLE_6PT));
			foreach (HourlyRecord item in details[0].HourlyRecords)
			{
				// Hour prints as a short time and the money columns use N2, so 1234.5 gives
				// 1,234.50 in en-US; the percentage uses P, so 0.25 prints as 25.00 %.
				AddPrintedLine(EncloseInStyledDiv(
					EncloseTableRow(
						string.Format(detailFomat
							, item.Hour.ToShortTimeString()
							, item.HourlyNetSales.ToString("N2")
							, item.HourlyLaborCost.ToString("N2")
							, item.LaborPercentage.ToString("P")
							, item.LaborProductivity.ToString("N2")
							, item.TotalNetSales.ToString("N2")
							, item.TotalLaborCost.ToString("N2")
							)
						)
					, FONT_SIZE_STYLE_6PT));
			}
		}
	}
}
