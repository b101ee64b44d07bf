/*
 * Lists paid-outs grouped by user name. Each user gets a name row, a Time/Reason/Amount header,
 * and one row per payout in timestamp order, each with an optional indented memo row. The group
 * ends with a bordered sum of that user's amounts and a horizontal rule. Because grouping goes
 * through a dictionary keyed by UserName, each user's payouts are gathered together wherever they
 * sit in TypedData.
 */
using Renrotec.PrintEngine.HTMLReport.Interfaces;
using System;
using System.Drawing.Printing;
using System.Linq;
using CyvoFen.Core.Localization;
using CyvoFen.Core.DTO.Reporting;
using CyvoFen.Core.DTO.Reporting.User;
using CyvoFen.Core.DTO.Reporting.Payments;



namespace Renrotec.PrintEngine.HTMLReport.Reports
{
	public class PaidOutReport : GenericPagedReport<Paidout>
	{
		/// <summary>
		/// Each cell template takes the tag name (th or td) as {0} and the content as {1}, so the
		/// same widths serve both header and data rows.
		/// </summary>
		private const string col1 = @"	<{0} width='55' style='text-align:right;'>{1}</{0}>";
		private const string col2 = @"	<{0} width='145' style='text-align:left;'>{1}</{0}>";
		private const string col3 = @"	<{0} width='55' style='text-align:right;'>{1}</{0}>";

		public PaidOutReport(IPrintableDocument printDocument)
			: base(printDocument)
		{
			this.ReportName = "Paid Out Report";
		}

		protected override void GeneratePrintData()
		{
			base.GeneratePrintData();

			var payoutGrp = TypedData.GroupBy(td => td.UserName).Select(upo => upo).ToDictionary(d => d.Key, d => d.ToList());

			foreach (var userName in payoutGrp.Keys)
			{
				AddPrintedLine(
					EncloseTableRow(
						string.Format("<tr><th style='text-align:left;'><br/>{0}</th></tr>", userName)));
				
				AddPrintedLine(
					EncloseTableRow(
						"<tr>"
						, string.Format(col1, TableCell.th, "Time")
						, string.Format(col2, TableCell.th, "Reason")
						, string.Format(col1, TableCell.th, "Amount")
						, "</tr>"
						)
					);

				foreach (var payment in payoutGrp[userName].OrderBy(upo => upo.DateTimeStamp))
				{
					AddPrintedLine(
					EncloseTableRow(
						"<tr>"
						, string.Format(col1, TableCell.td, payment.DateTimeStamp.Value.DateTime.ToShortTimeString())
						, string.Format(col2, TableCell.td, payment.Reason)
						, string.Format(col1, TableCell.td, payment.PaymentAmount.ToString("C"))
						, "</tr>"
						)
					);
					if (!string.IsNullOrEmpty(payment.Memo))
					{
						AddPrintedLine(
							EncloseTableRow("<tr>"
							 , "<td>&nbsp;</td>"
							 , string.Format("<td style='padding-left:8px;padding-bottom: 2px;'>MEMO: {0}</td>", payment.Memo)
							 , "<td>&nbsp;</td>"
							 , "</tr>")
							);
					}
				}

				// PaymentAmount is summed over the user's whole group, so amounts of 5.00 and
				// 12.50 print as 17.50 in currency format.
				AddPrintedLines(new string[] {
					EncloseInStyledDiv( payoutGrp[userName].Sum(pa => pa.PaymentAmount).ToString("C")
					                   ,"border-top:1px solid #000000;padding-left:8px;padding-bottom: 2px;text-align:right")
					,HORIZONTAL_RULE
				}
					);
			}

		}
	}
}
