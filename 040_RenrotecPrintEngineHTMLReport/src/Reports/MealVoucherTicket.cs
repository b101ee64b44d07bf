/*
 * Prints an employee meal voucher: a bordered title block with the site name and city, then each
 * supplied string split on Environment.NewLine. Every resulting line, blank ones included, goes
 * into its own centered 14px div.
 */
using Renrotec.PrintEngine.HTMLReport.Interfaces;
using CyvoFen.Core.Localization;
using System;


namespace Renrotec.PrintEngine.HTMLReport.Reports
{
	public class MealVoucherTicket : GenericPagedReport<string>
	{
		public MealVoucherTicket(IPrintableDocument printDocument)
			: base(printDocument)
		{
			this.ReportName = "";
			this.ReportHeader = ReportHTMLSource.GenericReport_PagedHeader;
		}

		protected override void GeneratePrintData()
		{
			base.GeneratePrintData();

			AddPrintedLine(string.Format("<div class='borderedpadded4px'><h1 class='centered'>Employee Meal Voucher</h1>{0}</div>"
				, string.Format("<div class='centered'>{0}, {1}</div>", SiteName, City) 
				));

			TypedData.Reverse();

			foreach (string s in TypedData)
			{
				foreach (string line in s.Split(new string[]{ Environment.NewLine }, StringSplitOptions.None))
				{
					AddPrintedLine(EncloseInStyledDiv(line, "text-align:center;margin-top:12px;font-size:14px;"));	
				}
			}
			
		}
	}
}
