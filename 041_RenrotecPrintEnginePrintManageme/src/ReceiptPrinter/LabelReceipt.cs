/*
 * Prints one label per ordered item, one item per page. OnPrintPage calls DrawItemLabel for the
 * item at the 1-based CurrentCount, and DrawItemLabel increments the count after drawing.
 * OnPrintPage asks for another page while the count is still within the item list. Each label has
 * three parts. The header holds the check number, 'n of N', guest identifier, the item's guest
 * name, phone and print time. The body holds the item name with its serving options and
 * components. The footer is pinned near the bottom of the paper and shows the pickup time.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Linq;
using Renrotec.DAL.DTO;
using Renrotec.PrintEngine.PrintManagement.Data;
using System.Drawing;

namespace Renrotec.PrintEngine.PrintManagement.ReceiptPrinter
{
    /// <summary>
    /// LabelReceipt - is used to print the label details.
    /// </summary>
    public class LabelReceipt : ReceiptDocument
    {
        /// <summary>
        /// Used as the maximum number of characters printed for the guest identifier, guest name
        /// and phone in the header.
        /// </summary>
        private const int subItemOffset = 25;

        /// <summary>
        /// Placeholder name that DrawHeader treats like an empty one, printing nothing for it.
        /// </summary>
        const string NO_GUEST_NAME = "-- NO GUEST NAME --";
        
        /// <summary>
        /// Initializes a new instance of the <see cref="LabelReceipt"/> class.
        /// </summary>
        /// <param name="data">The data.</param>
        public LabelReceipt(GuestReceiptData data)
            : base(data)
        {
        }

        /// <summary>
        /// Gets the guest receipt info.
        /// </summary>
        public GuestReceiptData GuestReceiptInfo
        {
            get
            {
                return this.ReceiptInfo as GuestReceiptData;
            }
        }

        /// <summary>
        /// Each entry is printed as one label page.
        /// </summary>
        public List<OrderedItem> OrderedItems { get { return this.GuestReceiptInfo.OrderedItemList; } }

        /// <summary>
        /// CurrentCount is the 1-based index of the label being printed. Zero, or a value past the
        /// last item, is treated as 1.
        /// </summary>
        public int CurrentCount { get; set; }
        #region Overrides of Document from Printing Namespace

        /// <summary>
        /// On Print Page
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPrintPage(PrintPageEventArgs e)
        {
            base.OnPrintPage(e);
            Font font = this.Style.ReceiptBodyStyle.FontStyle.GetDefaultFont();

            // The label uses the full paper size with no margins and draws from a fixed origin of
            // (10, 10).
            this.printHeight = this.DefaultPageSettings.PaperSize.Height;
            this.printWidth = this.DefaultPageSettings.PaperSize.Width;

            int x = 10;
            int y = 10;


            this.graphics = e.Graphics;

            this.DrawItemLabel(e.Graphics, font, x, y, e);

            // DrawItemLabel has already incremented CurrentCount. With 3 items the pages print
            // items 1, 2 and 3, and the count ends at 4, where 4 <= 3 is false and printing stops.
            e.HasMorePages = (CurrentCount <= this.OrderedItems.Count);
        }

        private void DrawItemLabel(Graphics g, Font font, int left, int top, PrintPageEventArgs e)
        {
            int x = left;
            int y = top;

            int lineHeight = (int)font.GetHeight(g);
            // A count of 0, the default, or one past the end restarts at the first item, so a
            // document printed again after a full run begins at label 1.
            if (CurrentCount == 0 || CurrentCount > OrderedItems.Count)
                CurrentCount = 1;

            // The item's guest name is passed through and printed by DrawHeader.
            y = DrawHeader(g, left, top, OrderedItems[CurrentCount - 1].GuestName);
            y += (this.margin + 4);

            y = this.DrawItem(g, font, lineHeight, x, y, OrderedItems[CurrentCount - 1]);

            // The footer ignores the y passed in and positions itself from printHeight.
            y = this.DrawFooter(g, left, top);
            CurrentCount++;
        }

        /// <summary>
        /// Draws the bold item name, then a small-font block on the lines below it. The block
        /// starts with '^ ' and the comma-joined serving options on their own line when there are
        /// any. The comma-joined component names follow, each with '^' and its options joined by
        /// '/'. Example: options Spicy and Extra plus a component Bun with option Toasted give '^
        /// Spicy, Extra' then 'Bun^Toasted'. The y returned is just below the name, not below the
        /// block.
        /// </summary>
        private int DrawItem(Graphics g, Font font, int lineHeight, int x, int y, OrderedItem ci)
        {
            if (string.IsNullOrEmpty(ci.Name))
            {
                return y;
            }
            font = this.Style.ReceiptBodyStyle.FontStyle.GetDefaultFont(FontStyle.Bold);
            g.DrawString(ci.Name, font, this.brush, x, y);
            y += (lineHeight + this.margin + 4);
            font = this.Style.ReceiptBodyStyle.FontStyle.GetSmallFont();
            string adjustmentText = string.Empty;
            string servingOptions = string.Join(", ", ci.ServingOptions.Select(iso =>iso.Name).ToArray());
            if (!string.IsNullOrWhiteSpace(servingOptions) && servingOptions != ", ")
            {
                adjustmentText = string.Format("^ {0}", servingOptions + System.Environment.NewLine);
            }

            var compSOs = ci.Components.Select(c => new{Name = c.Name+(c.ServingOptions.Count == 0? "" :string.Format("^{0}",string.Join("/",c.ServingOptions.Select(so => so.Name).ToArray())))});

            string compNames = string.Join(", ", compSOs.Select(cso=>cso.Name).ToArray());
            StringFormat format = new StringFormat();
            format.Trimming = StringTrimming.EllipsisCharacter;

            adjustmentText += compNames;
            // The block's height stops two lines above the paper bottom, where the footer rule is
            // drawn. Text that does not fit ends with an ellipsis.
            RectangleF layout = new RectangleF(x + 10, y, this.printWidth - x - 40, this.printHeight - y - lineHeight * 2);
            g.DrawString(adjustmentText.ToString(), font, this.brush, layout, format);

            return y;
        }

        /// <summary>
        /// Draw Header
        /// </summary>
        /// <param name="g"></param>
        /// <param name="left"></param>
        /// <param name="top"></param>
        /// <returns></returns>
        protected override int DrawHeader(Graphics g, int left, int top)
        {
            // The base header form passes the placeholder name, so no guest-name line is drawn.
            return DrawHeader(g, left, top, NO_GUEST_NAME);
        }

        /// <summary>
        /// Draw Label Header
        /// </summary>
        /// <param name="g"></param>
        /// <param name="left"></param>
        /// <param name="top"></param>
        /// <param name="guestName"></param>
        /// <returns></returns>
        protected int DrawHeader(Graphics g, int left, int top, string guestName)
        {
            // Draws the check box on the right and the guest lines on the left, then the print
            // time and a rule, and returns the y of that rule.
            int x = left;
            int y = top;
            Font font = this.Style.ReceiptBodyStyle.FontStyle.GetDefaultFont();
            int lineHeight = (int)font.GetHeight(g);
            
            int rectWidth = 100;
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Near;
            format.LineAlignment = StringAlignment.Center;
            // A box near the right edge holds '#check' above 'n of N'. With x 10 and printWidth
            // 400 it spans 290 to 380, and it starts one margin above y.
            Rectangle r1 = new Rectangle(printWidth - rectWidth - x, y - this.margin, rectWidth - x, lineHeight * 3);
            g.DrawString(string.Format("#{0}{3}{1} of {2}", this.GuestReceiptInfo.CheckData.CheckNumber, this.CurrentCount
                                , this.OrderedItems.Count, Environment.NewLine), font, this.brush, r1, format);

            // The identifier, name and phone lines are each printed only when non-empty and not
            // equal to their placeholder text. Line breaks in them become spaces, and the text is
            // cut to 25 characters.
            if ((this.ReceiptInfo.CheckData.GuestIdentifier??"") != "" && (this.ReceiptInfo.CheckData.GuestIdentifier??"") != NO_GUEST_NAME)
            {
                //Remove new lines and chop off at 25 for printing space
                string shortName = this.ReceiptInfo.CheckData.GuestIdentifier.Replace("\r\n", " ").Replace("\n", " ").Replace("\r", " ");

                if (shortName.Length > subItemOffset)
                {
                    g.DrawString(shortName.Substring(0, subItemOffset), font, this.brush, x, y);
                }
                else
                {
                    g.DrawString(shortName, font, this.brush, x, y);
                }
                
                y += (lineHeight + this.margin);
            }


            if ((guestName ?? "") != "" && (guestName ?? "") != NO_GUEST_NAME)
            {
                //Remove new lines and chop off at 25 for printing space
                string shortName = guestName.Replace("\r\n", " ").Replace("\n", " ").Replace("\r", " ");

                if (shortName.Length > subItemOffset)
                {
                    g.DrawString(shortName.Substring(0, subItemOffset), font, this.brush, x, y);
                }
                else
                {
                    g.DrawString(shortName, font, this.brush, x, y);
                }

                y += (lineHeight + this.margin);
            }

            if ((this.ReceiptInfo.CheckData.GuestPhone ?? "") != "" && (this.ReceiptInfo.CheckData.GuestPhone ?? "") != "-- NO PHONE # --")
            {
                //Remove new lines and chop off at 25 for printing space
                string shortName = this.ReceiptInfo.CheckData.GuestPhone.Replace("\r\n", " ").Replace("\n", " ").Replace("\r", " ");

                if (shortName.Length > subItemOffset)
                {
                    g.DrawString(shortName.Substring(0, subItemOffset), font, this.brush, x, y);
                }
                else
                {
                    g.DrawString(shortName, font, this.brush, x, y);
                }
                y += (lineHeight + this.margin);
            }
           
            // When none of the three lines was drawn, one blank row is left above the print time.
            if (y == top)
            {
                y += (lineHeight + this.margin);
            }

            g.DrawString(this.ReceiptInfo.PrintTime.ToString("MM/dd/yyyy hh:mm tt"), font, this.brush, x, y);

            y += (lineHeight + this.margin);
            // The rule is drawn at the returned y, where DrawItemLabel continues after adding
            // margin + 4.
            DrawLine(x, y, this.printWidth);
            
            return y;
        }

        /// <summary>
        /// Draw Item Footer
        /// </summary>
        /// <param name="g"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        protected override int DrawFooter(Graphics g, int x, int y)
        {
            // Draws a rule two line heights above printHeight (three up, one back down) and the
            // pickup time at that same y. It then returns printHeight whatever y was passed in.
            Font font = this.Style.ReceiptBodyStyle.FontStyle.GetDefaultFont();

            int lineHeight = (int)font.GetHeight(g);
            y = this.printHeight - lineHeight * 3;
            y += lineHeight;     //Shift down single row to keep under the PSI
            DrawLine(x, y, this.printWidth);
            // The pickup line is left out when PickupTime has no value.
            if (this.ReceiptInfo.CheckData.PickupTime != null)
            {
                g.DrawString(
                    string.Format("PICKUP: {0}",
                        this.ReceiptInfo.CheckData.PickupTime.HasValue
                            ? this.ReceiptInfo.CheckData.PickupTime.Value.ToString("MM/dd/yyyy hh:mm tt")
                            : "UNDEFINED"), font, this.brush, x, y);
            }
            
            y = this.printHeight;
            return y;
        }
        #endregion
    }
}
