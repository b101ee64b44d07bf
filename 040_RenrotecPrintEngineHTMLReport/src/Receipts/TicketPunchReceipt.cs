/*
 * Renders a ticket-punch receipt as HTML. A bold bordered header shows the check number and area.
 * Each ordered item then gets its quantity and name, its image when the file exists, and a grid of
 * dotted punch boxes, two per row, one per redeemable ticket. The footer is a horizontal rule.
 * RenderData joins header, items and footer in that order.
 */
using Renrotec.DAL;
using CyvoFen.Core.DTO.Data;
using System;
using System.IO;
using System.Text;

namespace Renrotec.PrintEngine.HTMLReport.Receipts
{
    public class TicketPunchReceipt : GenericReceipt
    {

        public TicketPunchReceipt(Interfaces.IPrintableDocument printDocument) : base(printDocument)
        {
            // Sets the flag used by the base receipt for the printer name in the footer.
            IncludePrinterNameInFooter = true;
        }

        protected override string RenderData()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(RenderCheckHeader());
            sb.AppendLine(RenderItemDetail());
            sb.AppendLine(RenderFooter());
            return sb.ToString();
        }


        #region rendering

        private string RenderCheckHeader()
        {
            //No tilda separators available in html--use border line
            //Line:4

            StringBuilder sbLine4 = new StringBuilder();
            
            sbLine4.Append("<div style='border-bottom:1px solid #000000;margin: 8px 0px;font-size: 10pt;font-weight:bold;'>");
            // The check number is left-aligned and the area right-aligned within a single
            // full-width table row.
            sbLine4.AppendFormat("<table border='0' width='100%'><tr><td>Check#: {0}</td><td align='right'>Area: {1}</td></tr></table>", Check.CheckNumber, Check.AreaName);
            sbLine4.Append("</div>");

            return sbLine4.ToString();
        }

        private string RenderItemDetail()
        {
            // This first row fixes the column widths at 50, 130 and 80 pixels. Later rows rely on
            // those widths for the quantity, image and punch-box columns.
            string detailTableHead = @"<table border='0' width='100%'>
<tr>
	<td width='50'></td>
	<td width='130'></td>
	<td width='80'></td>
</tr>
";

            // The quantity is shown bold in the first column, and the name spans the other two.
            string detailFirstRow = @"<tr>
	<td style='font-weight:bold;font-size:15pt' valign='top'>{0}</td>
	<td colspan='2' valign='top' style='font-size:15pt;'>{1}</td>
</tr>
";
            string imageString = @"<img src='{0}' width='130' style='max-height:130px;max-width:130px;min-height:130px;' border='0'/>";

            // This row opens a nested table in its third cell and leaves it open.
            // detailCheckFooter, appended at 881, closes it, so the two must stay paired for each
            // item.
            string detailImageRow = @"<tr>
	<td colspan='2' valign='top' align='center'>
        {0}
	</td>
	<td align='right' valign='top'>
		<table border='0' width='80'>
";

            string detailPunchRow1 = "<td style='border:1px dotted #000000;height:40px;width:40px;'>&nbsp;</td>";

            // A blank filler cell the same size as a punch box, used when the box count is odd.
            string detailPunchRow2 = "<td style='height:40px;width:40px;font-size:8pt;' valign='middle' align='center'>&nbsp;</td>";

            string detailCheckFooter = @"</table>
	</td>
</tr>";


            StringBuilder sbItems = new StringBuilder();

            sbItems.AppendLine(detailTableHead);

            // Every item opens an image row whose nested table is closed at the end of that item.
            foreach (OrderedMenuItem m in Check.OrderedItems)
            {

                // The quantity is converted to a whole number for display.
                sbItems.AppendFormat(detailFirstRow, Convert.ToInt32(m.Quantity), m.Name);

                //get image or leave blank
                string img = "&nbsp;";

                // File.Exists returns false for null, empty or missing paths, so those items keep
                // a blank cell. The src attribute is the local file path as given.
                if (File.Exists(m.ImagePath))
                {
                    img = string.Format(imageString, m.ImagePath);
                }

                //isert blank or picture cell
                sbItems.AppendFormat(detailImageRow, img);



                //this is to track even and odd number of chit boxes
                int punchCounter;

                //alway start detail punch table, then start checking for
                //even and odd periods
                sbItems.AppendLine("<tr>");

                //maximum number possible == total number of tickets per item
                int punchTotal = Convert.ToInt32(m.Quantity * m.RedemptionCount);

                //new row when an even number of boxes is printed

                //make chit boxes
                for (punchCounter = 1; punchCounter <= punchTotal; punchCounter++)
                {
                    // After every second box the row is closed, and a new one is opened only if
                    // more boxes follow. For 3 boxes this gives two boxes, a closed row, then a
                    // row with the third box.
                    sbItems.AppendLine(detailPunchRow1);

                    if (punchCounter % 2 == 0)
                    {
                        sbItems.AppendLine("</tr>");
                        if (punchCounter < punchTotal)
                        {
                            sbItems.AppendLine("<tr>");
                        }
                    }
                }
                

                // An odd count gets a filler cell, so the last row still has two cells. Zero boxes
                // leave a single empty row.
                if (punchTotal % 2 != 0)
                {
                    sbItems.AppendLine(detailPunchRow2);
                }

                // Closes the last punch row before the nested table is ended.
                sbItems.AppendLine("</tr>");
                sbItems.AppendLine(detailCheckFooter);
            }
           

            // Closes the outer detail table opened by detailTableHead.
            sbItems.AppendLine("</table>");

            return sbItems.ToString();
        }

        /// <summary>
        /// The footer is only a horizontal rule under the item list.
        /// </summary>
        private string RenderFooter()
        {
            //Line:4

            StringBuilder sbLine4 = new StringBuilder("<hr/>");
            
            return sbLine4.ToString();
        }

    
        #endregion
    }
}
