/*
 * Prints a rewards summary made of a timestamp, the report name, the header message, a table of
 * data points ordered by Title, and a footer message. When there are no data points, a centred
 * No_Data_Message replaces the table. The footer is printed in both cases.
 */
using CyvoFen.Core.DTO.Reporting.Shared;
using CyvoFen.Core.Localization;
using System;
using System.Linq;
using Renrotec.PrintEngine.HTMLReport.Interfaces;

namespace Renrotec.PrintEngine.HTMLReport.Reports
{
    public class GuestProgramSummaryReport : GenericPagedReport<DataPoint>
    {
        private const string col1 = "\t<{0} width='200' style='text-align:left;'>{1}</{0}>";
        private const string col2 = "\t<{0} width='55' style='text-align:left;'>{1}</{0}>";

        public GuestProgramSummaryReport(IPrintableDocument printDocument)
            : base(printDocument)
        {
            ReportName = "Rewards Summary";
            // The header text is read from the ReportHTMLSource resources under
            // GuestReceipt_Header.
            ReportHeader = ReportHTMLSource.ResourceManager.GetString("GuestReceipt_Header");
            No_Data_Message = "No Loyalty Programs";
        }

        protected override void GeneratePrintData()
        {
            base.GeneratePrintData();
            // "f" is the current culture's full date with short time pattern.
            AddPrintedLineFormat("<br/>{0:f}", DateTime.Now);
            AddPrintedLineFormat("<h2>{0}</h2>", ReportName);
            AddPrintedLineFormat("<p>{0}</p>", HeaderMessage);

            // Iterate over Data Points
            var orderedData = TypedData.OrderBy(td => td.Title);
            if (orderedData.Any())
            {
                foreach (var dataPoint in orderedData)
                {
                    AddPrintedLine(EncloseTableRow(
                        "<tr>",
                        string.Format("<td>{0}</td>", dataPoint.Title),
                        string.Format("<td style='text-align:right;'>{0}</td>", Math.Round(dataPoint.Value, dataPoint.Scale).ToString("G")),
                        "</tr>"));
                }
                AddPrintedLine(SPACER_DIV);
            }
            else
            {
                AddPrintedLine(EncloseInStyledDiv(No_Data_Message, "text-align:center;padding: 8px;font-weight:strong;"));
            }
            
            AddPrintedLineFormat("<p style='margin-top:10px;text-align:center;'>{0}</p>", FooterMessage);
        }
    }
}
