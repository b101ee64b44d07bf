/*
 * Produces the labor statistics by job report in a single pass over the sorted, search-filtered
 * JobRecordSummary list. That pass fills two separate line lists: a summary table with one row per
 * job, and a detail section holding each job's per-employee rows followed by a bordered total row.
 * Both lists are always built in full. IncludeSummary and IncludeDetail then decide which of them
 * are appended to the printed output, with summary before detail. Hours use the server's
 * configured decimal places, while money uses two.
 */
using System.Collections.Generic;
using Renrotec.Common.Utils;
using Renrotec.PrintEngine.HTMLReport.Interfaces;
using Renrotec.PrintEngine.HTMLReport.Reports;
using System;
using System.Linq;
using CyvoFen.Core.DTO.Reporting;
using CyvoFen.Core.DTO.Reporting.Labor;
using CyvoFen.Core.Localization;

namespace Renrotec.PrintEngine.HTMLReport.Reports
{
	public class LaborStatisticsReport : GenericPagedReport<JobRecordSummary>
	{
		private const string FONT_SIZE_STYLE_7PT = "font-size: 7pt;";

		/// <summary>
		/// One summary row per job holds the name, total hours and pay, labor % and productivity,
		/// credit card and gift card tips, then net sales, in the order of the header built in
		/// GeneratePrintData.
		/// </summary>
		private string summaryFormat = @"<tr>
    <td width='40' style='text-align:left;'>{0}</td>
    <td width='25'>{1}</td>
    <td width='40' style='border-right:1px solid #000;'>{2}</td>
    <td width='35'>{3}</td>
    <td width='30' style='border-right:1px solid #000;'>{4}</td>
    <td width='35'>{5}</td>
    <td width='35' style='border-right:1px solid #000;'>{6}</td>
    <td width='45'>{7}</td>
</tr>";
		private string detailFomat = @"<tr>	<td width='45'>{0}</td>	<td width='35'>{1}</td>	<td width='35'>{2}</td>	<td width='35' style='border-right:1px solid #000;'>{3}</td>	<td width='45'>{4}</td>	<td width='45'>{5}</td>	<td width='45'>{6}</td></tr>";
		/// <summary>
		/// This has the same columns as detailFomat, plus a top border and a bold first cell, and
		/// is used for each job's closing total line.
		/// </summary>
		private string detailTotalFomat = @"<tr>	<td width='45' style='border-top:1px solid #000;font-weight:bold'>{0}</td>	<td width='35' style='border-top:1px solid #000'>{1}</td>	<td width='35' style='border-top:1px solid #000'>{2}</td>	<td width='35' style='border-right:1px solid #000;border-top:1px solid #000'>{3}</td>	<td width='45' style='border-top:1px solid #000'>{4}</td>	<td width='45' style='border-top:1px solid #000'>{5}</td>	<td width='45' style='border-top:1px solid #000'>{6}</td></tr>";
		public LaborStatisticsReport(IPrintableDocument printDocument)
			: base(printDocument)
		{
			this.ReportName = "Labor Statistcs By Job Report";
			this.ReportHeader = ReportHTMLSource.GenericReport_Header_SmallText;
			// Sets the base class's per-receipt item limit for this report to 10.
			MaxItemsPerReceipt = 10;
		}

		protected override void GeneratePrintData()
		{
			base.GeneratePrintData();
			SortOption defaultSortOption = null;
			if (this.ReportData.SortOptions.Count > 0)
			{
				defaultSortOption = this.ReportData.SortOptions[0];
			}
			List<JobRecordSummary> details = GetStringFilteredList<JobRecordSummary>(GetSortedContainer<JobRecordSummary>(TypedData, defaultSortOption), this.ReportData.SearchFilter);

			// Lines are collected here rather than printed directly. That way both sections are
			// built in one pass and then emitted or dropped as whole blocks.
			List<string> summaryReceipts = new List<string>();
			List<string> detailsReceipts = new List<string>();

			AddPrintedLineToTargetList("<h2>Summary</h2>", summaryReceipts);
			
			AddPrintedLineToTargetList(EncloseInStyledDiv(EncloseTableRow(
				"<tr>"
				, "	<th style='text-align:left;border:none;'>&nbsp;</th>"
				, "	<th colspan='2' style='border:none;'>Total</th>"
				, "	<th colspan='2' style='border:none;'>Labor</th>"
				, "	<th colspan='2' style='border:none;'>Tips</th>"
				, "	<th style='border:none;'>Net</th>"
				, "</tr>"
				, "<tr>"				
				, "	<th width='40' style='text-align:left;'>Job</th>"
				, "	<th width='25'>Hrs</th>"
				, string.Format("	<th width='40'>Pay({0})</th>", CURRENCY_SYMBOL)
				, "	<th width='35'>%</th>"
				, "	<th width='30'>Prd</th>"
				, string.Format("	<th width='35'>CC({0})</th>", CURRENCY_SYMBOL)
				, string.Format("	<th width='35'>GC({0})</th>", CURRENCY_SYMBOL)
				, string.Format("	<th width='45'>Sales({0})</th>", CURRENCY_SYMBOL)
				, "</tr>"
				)
			, FONT_SIZE_STYLE_7PT), summaryReceipts);

			AddPrintedLineToTargetList("<h2>Detail</h2>", detailsReceipts);
			
			AddPrintedLineToTargetList(EncloseInStyledDiv(EncloseTableRow(
				"<tr>"
				, "	<th style='text-align:left;border:none;'>&nbsp;</th>"
				, "	<th colspan='3' style='border:none;'>Hours</th>"
				, string.Format("	<th colspan='3' style='border:none;'>Pay({0})</th>", CURRENCY_SYMBOL)
				, "</tr>"
				, "<tr>"
				, "	<th width='45' style='text-align:left;'>Name</th>"
				, "	<th width='35'>Reg</th>"
				, "	<th width='35'>OT</th>"
				, "	<th width='35'>DT</th>"
				, "	<th width='45'>Reg</th>"
				, "	<th width='45'>OT</th>"
				, "	<th width='45'>DT</th>"
				, "</tr>"
				)
			, FONT_SIZE_STYLE_7PT), detailsReceipts);
						
			foreach (JobRecordSummary summaryRecord in details)
			{
				// The hours format is built from TimeRecordDecimalPlaces: with 2 it becomes N2, so
				// 7.5 hours prints as 7.50. LaborPercentage uses P1, so 0.256 prints as 25.6 %.
				AddPrintedLineToTargetList(EncloseInStyledDiv(
					EncloseTableRow(
						string.Format(this.summaryFormat
							, summaryRecord.JobName
							, summaryRecord.TotalHours.ToString("N" + ServerSystemSetting.TimeRecordDecimalPlaces)
							, summaryRecord.TotalPay.ToString("N2")
							, summaryRecord.LaborPercentage.ToString("P1")
							, summaryRecord.LaborProductivity.ToString("N2")
							, summaryRecord.CreditCardTips.ToString("N2")
							, summaryRecord.GiftCardTips.ToString("N2")
							, summaryRecord.NetSales.ToString("N2")
							)
						)
					, FONT_SIZE_STYLE_7PT), summaryReceipts);
				// A job name banner with a thick bottom border opens this job's block in the
				// detail section.
				AddPrintedLineToTargetList(EncloseInStyledDiv(summaryRecord.JobName, "padding-top:4px;border-bottom:2px solid #000;font-weight:bold;"), detailsReceipts);
				
				// Each employee record gets one row under its job; a job with no records still
				// gets its banner and its total row.
				foreach (JobRecord jobRecord in summaryRecord.JobRecords)
				{
					AddPrintedLineToTargetList(EncloseInStyledDiv(
					EncloseTableRow(
						string.Format(this.detailFomat
							, jobRecord.UserName
							, jobRecord.RegularHours.ToString("N" + ServerSystemSetting.TimeRecordDecimalPlaces)
							, jobRecord.OvertimeHours.ToString("N" + ServerSystemSetting.TimeRecordDecimalPlaces)
							, jobRecord.DoubletimeHours.ToString("N" + ServerSystemSetting.TimeRecordDecimalPlaces)
							, jobRecord.RegularPay.ToString("N2")
							, jobRecord.OvertimePay.ToString("N2")
							, jobRecord.DoubleTimePay.ToString("N2")
							)
						)
						, FONT_SIZE_STYLE_7PT), detailsReceipts);
				}

				// The total row reads the summary's own regular, overtime and doubletime figures;
				// it does not add up the rows printed above it.
				AddPrintedLineToTargetList(EncloseInStyledDiv(
					EncloseTableRow(
						string.Format(detailTotalFomat, "Total"
							, summaryRecord.RegularHours.ToString("N" + ServerSystemSetting.TimeRecordDecimalPlaces)
							, summaryRecord.OvertimeHours.ToString("N" + ServerSystemSetting.TimeRecordDecimalPlaces)
							, summaryRecord.DoubletimeHours.ToString("N" + ServerSystemSetting.TimeRecordDecimalPlaces)
							, summaryRecord.RegularPay.ToString("N2")
							, summaryRecord.OvertimePay.ToString("N2")
							, summaryRecord.DoubleTimePay.ToString("N2")
							)
						)
					, FONT_SIZE_STYLE_7PT), detailsReceipts);
			}
			
			// If neither flag is set, nothing beyond the base output is printed, even though both
			// lists were built.
			if (this.ReportData.IncludeSummary)
			{
				AddPrintedLines(summaryReceipts.ToArray());
			}
			if (this.ReportData.IncludeDetail)
			{
				AddPrintedLines(detailsReceipts.ToArray());
			}
		}

	}
}
