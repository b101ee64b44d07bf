/*
 * Prints a guest receipt as a single page: a header, suspense items when enabled, the ordered
 * items with their components indented beneath each, optional subtotal, tax and total lines, and a
 * footer. OnBeginPrint sets narrow margins. OnPrintPage works out the print area from the page
 * settings, then draws from top to bottom, passing the y position through each drawing call.
 */
using System.Drawing;
using System.Drawing.Printing;
using Renrotec.PrintEngine.PrintManagement.Data;

namespace Renrotec.PrintEngine.PrintManagement.ReceiptPrinter
{
    /// <summary>
    /// GuestReceipt - prints the guest's ordered items, each with its components below it, and the check totals.
    /// </summary>
    public class GuestReceipt : ReceiptDocument
    {
        public GuestReceipt(GuestReceiptData data)
            : base(data)
        {
        }

        public GuestReceiptData GuestReceiptInfo
        {
            get { return this.ReceiptInfo as GuestReceiptData; }
        }

        /// <summary>
        /// Draws one item and then, recursively, its components, indenting each level 10 more, and
        /// returns the y below the last line drawn. The name gets the width left of a 90-wide,
        /// right-aligned price column. The extended price shows only when prices are included and
        /// the unit price is non-zero. Example: an item with two components takes three lines, at
        /// indents 0, 10 and 10.
        /// </summary>
        private int DrawItem(Graphics g, Font font, int lineHeight, int x, int y, int indent, OrderedItem item)
        {
            var priceWidth = 90;
            g.DrawString(item.Name, font, brush, new RectangleF(x + indent, y, printWidth - priceWidth - indent, lineHeight));
            if (IncludeOrderItemPrice && item.UnitPrice != 0)
            {
                DrawText(g, new Rectangle(x + printWidth - priceWidth, y, priceWidth, lineHeight), font, StringAlignment.Far, string.Format("{0:C}", item.ExtendedPrice));
            }
            y += lineHeight;
            foreach (var component in item.Components)
            {
                y = DrawItem(g, font, lineHeight, x, y, indent + 10, component);
            }
            return y;
        }

        protected override void OnPrintPage(PrintPageEventArgs e)
        {
            base.OnPrintPage(e);
            Font font = this.Style.ReceiptBodyStyle.FontStyle.GetDefaultFont();
            this.printHeight = this.DefaultPageSettings.PaperSize.Height - this.DefaultPageSettings.Margins.Top - this.DefaultPageSettings.Margins.Bottom;
            // The usable width is 90 percent of the paper width minus the side margins: a width of
            // 300 with margins of 5 and 5 gives 261.
            this.printWidth = (int)((this.DefaultPageSettings.PaperSize.Width - this.DefaultPageSettings.Margins.Left - this.DefaultPageSettings.Margins.Right) * 0.9);
            int lineHeight = (int)font.GetHeight(e.Graphics);

            int x = e.MarginBounds.Left;
            int y = e.MarginBounds.Top;

            y = this.DrawHeader(e.Graphics, x, y);

            if (IncludeSuspenseItems)
            {
                foreach (OrderedItem item in GuestReceiptInfo.SuspenseItemList)
                {
                    y = DrawItem(e.Graphics, font, lineHeight, x, y, 0, item);
                }
            }
            foreach (OrderedItem item in GuestReceiptInfo.OrderedItemList)
            {
                y = DrawItem(e.Graphics, font, lineHeight, x, y, 0, item);
            }
            // One blank line plus the margin separates the items from the totals.
            y += lineHeight + this.margin;

            if (IncludeTotals && GuestReceiptInfo.CheckData != null)
            {
                foreach (var total in new[] { new { Label = "Subtotal", Amount = GuestReceiptInfo.CheckData.SubTotal }, new { Label = "Tax", Amount = GuestReceiptInfo.CheckData.TaxTotal }, new { Label = "Total", Amount = GuestReceiptInfo.CheckData.Total } })
                {
                    e.Graphics.DrawString(total.Label, font, brush, x, y);
                    DrawText(e.Graphics, new Rectangle(x + printWidth - 90, y, 90, lineHeight), font, StringAlignment.Far, string.Format("{0:C}", total.Amount));
                    y += lineHeight;
                }
            }

            y = this.DrawFooter(e.Graphics, x, y);
            // HasMorePages is always false, so the receipt is one page however many items it has.
            e.HasMorePages = false;
        }

        protected override void OnBeginPrint(PrintEventArgs e)
        {
            base.OnBeginPrint(e);
            this.DefaultPageSettings.Margins.Left = 5;
            this.DefaultPageSettings.Margins.Right = 5;
            this.DefaultPageSettings.Margins.Top = 10;
            this.DefaultPageSettings.Margins.Bottom = 30;
        }
    }
}
