/*
 * Prints a guest check followed by one signature slip per credit payment, all on a single page.
 * OnBeginPrint sets the page margins. OnPrintPage then derives the printable width and passes a
 * running vertical position y through the header, the position-1 marketing messages, the items and
 * totals block, each slip and the footer. Every Draw method takes y and returns the position below
 * what it drew, so the order of calls is the order on the page. Each slip is drawn as header, body
 * and position-2 marketing messages in turn, and DrawLineItem gives the label and amount layout
 * used by the totals and payments.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using AutoMapper;
using Renrotec.DAL;
using Renrotec.Common.Utils;
using Renrotec.DAL.DTO.Payments;
using Renrotec.DAL.DTO;
using Renrotec.PrintEngine.PrintManagement.Data;
using log4net;
using Renrotec.Common.Exceptions;

namespace Renrotec.PrintEngine.PrintManagement.ReceiptPrinter
{
    /// <summary>
    /// CreditCardReceipt - is used to show credit card receipt details.
    /// </summary>
    public class CreditCardReceipt : ReceiptDocument
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CreditCardReceipt"/> class.
        /// </summary>
        /// <param name="data">The data.</param>
        public CreditCardReceipt(GuestReceiptData data)
            : base(data)
        {
            // The tip row on each slip depends on the tipping setting read here at construction;
            // the slip Total still adds TipAmount either way.
            this.IncludeTipLine = ServerSystemSetting.IsTippingEnabled;
        }


        /// <summary>
        /// Gets the guest receipt info.
        /// </summary>
        public GuestReceiptData GuestReceiptInfo
        {
            // The as-cast yields null when ReceiptInfo is not a GuestReceiptData, and every member
            // that reads GuestReceiptInfo dereferences it.
            get { return this.ReceiptInfo as GuestReceiptData; }
        }

        #region Private Methods


        /// <summary>
        /// Draws centered marketing lines in the header font and returns the new y. The first
        /// character of each message is a flag and is never printed. A message starting with '0'
        /// appears only when the position argument equals the account marketing position setting.
        /// Any other message is drawn on every call, so it shows both above the items (position 1)
        /// and in each slip footer (position 2). Null or empty entries are skipped. When the list
        /// has any entries, one extra blank line follows even if nothing was drawn.
        /// </summary>
        private int DrawMarketingMessages(Graphics g, int left, int top, int position)
        {
            int x = left;
            int y = top;

            if (this.ReceiptInfo.MarketingMessages != null && this.ReceiptInfo.MarketingMessages.Count > 0)
            {
                Font headerFont = this.Style.ReceiptHeaderStyle.FontStyle.GetDefaultFont();
                // Line height is the font height plus 8 pixels of padding, and each drawn message
                // then advances by that plus margin plus 4.
                int lineh = (int)headerFont.GetHeight(g) + 8;
                StringFormat format = new StringFormat();
                format.Alignment = StringAlignment.Center;

                foreach (var message in this.ReceiptInfo.MarketingMessages)
                {
                    if (!string.IsNullOrEmpty(message))
                    {
                        if (message.Substring(0, 1) == "0")
                        {
                            if (ServerSystemSetting.AccountMarketingMessagePosition == position)
                            {
                                var rec = new Rectangle(x, y, this.printWidth, lineh);
                                g.DrawString(message.Substring(1), headerFont, this.brush, rec, format);
                                y += lineh + this.margin + 4;
                            }
                        }
                        else
                        {
                            var rec = new Rectangle(x, y, this.printWidth, lineh);
                            g.DrawString(message.Substring(1), headerFont, this.brush, rec, format);
                            y += lineh + this.margin + 4;
                        }
                    }
                }

                y += lineh + this.margin;
            }

            return y;
        }

        /// <summary>
        /// Draws the item list and the totals, payments and balance blocks, and returns the y below
        /// them. Names use a column printWidth - 90 wide, and amounts use a right-aligned 90-pixel
        /// column after it.
        /// </summary>
        private int DrawItems(Graphics g, Font font, int left, int top)
        {
            int lineHeight = (int)font.GetHeight(g);
            int x = left;
            int y = top;
            Font labelFont = this.Style.ReceiptBodyStyle.FontStyle.GetDefaultFont();
            Font labelFontBold = this.Style.ReceiptBodyStyle.FontStyle.GetDefaultFont(FontStyle.Bold);
            Font largeFontBold = this.Style.ReceiptBodyStyle.FontStyle.GetLargeFont(FontStyle.Bold);
            Font mediumFontBold = this.Style.ReceiptBodyStyle.FontStyle.GetMediumFont(FontStyle.Bold);
            decimal subtotal = default(decimal);
            decimal extendedSubtotal = default(decimal);
            decimal taxTotal = default(decimal);
            decimal paymentTotal = default(decimal);
            decimal total = default(decimal);


            // Suspense items come first and show '(Unsent)' instead of a price.
            foreach (OrderedItem ci in GuestReceiptInfo.SuspenseItemList)
            {
                y = DrawCheckLineItemSuspense(g, font, lineHeight, x, y, printWidth - 90, 90, ci);
            }

            foreach (OrderedItem ci in GuestReceiptInfo.OrderedItemList)
            {
                y = DrawCheckLineItem(g, font, lineHeight, x, y, printWidth - 90, 90, ci);
            }

            y += lineHeight + this.margin;

            // If CheckData is null, the amounts stay at zero and no adjustments are drawn.
            if (this.GuestReceiptInfo.CheckData != null)
            {
                subtotal = this.GuestReceiptInfo.CheckData.SubTotal;
                extendedSubtotal = this.GuestReceiptInfo.CheckData.ExtendedSubTotal;
                taxTotal = this.GuestReceiptInfo.CheckData.TaxTotal;
                total = this.GuestReceiptInfo.CheckData.Total;
            }

            // The first Subtotal is always drawn; without CheckData it and the later totals show
            // zero.
            y = this.DrawLineItem(g, labelFontBold, labelFont, lineHeight, x, y, "Subtotal", string.Format("{0:C}", subtotal));

            Font italicFont = new Font(font.FontFamily, font.Size, FontStyle.Italic);
            // Adjustments are printed as italic labels with nothing in the amount column.
            // Percentage adjustments show their amount with a % sign, and the others show it as
            // currency.
            if (this.GuestReceiptInfo.CheckData != null)
            foreach (var adjustment in this.GuestReceiptInfo.CheckData.CheckAdjustments)
            {
                if (adjustment.IsPercentage)
                {
                    y = this.DrawLineItem(g, italicFont, italicFont, lineHeight, x, y, string.Format("{0}: {1}",
                    adjustment.AdjustmentReasonDescription, string.Format("{0}%", adjustment.AdjustmentAmount)), string.Empty);
                }
                else
                {
                    y = this.DrawLineItem(g, italicFont, italicFont, lineHeight, x, y, string.Format("{0}: {1}",
                        adjustment.AdjustmentReasonDescription, string.Format("{0:C}", adjustment.AdjustmentAmount)), string.Empty);
                }
            }

            // The second Subtotal shows ExtendedSubTotal and appears only when at least one check
            // adjustment exists.
            if (this.GuestReceiptInfo.CheckData != null && this.GuestReceiptInfo.CheckData.CheckAdjustments.Any())
            {
                y = this.DrawLineItem(g, labelFontBold, labelFont, lineHeight, x, y, "Subtotal", string.Format("{0:C}", extendedSubtotal));
            }

            y = this.DrawLineItem(g, labelFont, labelFont, lineHeight, x, y, "Total Taxes", string.Format("{0:C}", taxTotal));

            y = this.DrawLineItem(g, labelFont, labelFont, lineHeight, x, y, "Total", string.Format("{0:C}", total));

            y += lineHeight + this.margin;

            //Payments
            if (this.GuestReceiptInfo.PaymentListData != null)
            {
                DisplayNameAttributeHelper<Renrotec.DAL.DTO.Payments.PaymentType> _displayNameHelper = new DisplayNameAttributeHelper<Renrotec.DAL.DTO.Payments.PaymentType>();

                foreach (Payment pmt in this.GuestReceiptInfo.PaymentListData)
                {
                    // paymentTotal sums Amount without tips, while the printed line adds TipAmount
                    // for every type but Cash. Example: a 40.00 credit payment with a 6.00 tip
                    // prints 46.00 but counts 40.00 toward the balance.
                    paymentTotal += pmt.Amount;
                    decimal lineTotal = pmt.Amount;
                    if (pmt.PaymentType != Renrotec.DAL.DTO.Payments.PaymentType.Cash)
                    {
                        lineTotal += pmt.TipAmount;
                    }

                    // The label is looked up from the payment type's integer value.
                    var paymentLabel = _displayNameHelper.GetDisplayName((int)pmt.PaymentType);
                    y = this.DrawLineItem(g, labelFont, labelFont, lineHeight, x, y, paymentLabel, string.Format("{0:C}", lineTotal));
                }
            }

            y += lineHeight + this.margin;

            //Payment balance
            decimal paymentBalance = total - paymentTotal;
            // The balance is Total minus the tip-free payment sum. For example, Total 50.00 with
            // one 40.00 payment gives BALANCE DUE of 10.00, and the balance goes negative when
            // payments exceed Total.
            Font balanceDueFont = largeFontBold;
            string label = string.Format("BALANCE DUE: {0:C}", paymentBalance);
            SizeF labelFontSize = g.MeasureString(label, balanceDueFont);
            // If the label in the large bold font is wider than printWidth, the medium bold font
            // is used instead; the smaller font is not measured again.
            if ((int)labelFontSize.Width > this.printWidth)
            {
                balanceDueFont = mediumFontBold;
            }
            
            g.DrawString(label, balanceDueFont, this.brush, x, y);
            // The line height switches to the balance font, so the two following advances clear
            // the larger text.
            lineHeight = (int)balanceDueFont.GetHeight(g);
            y += lineHeight + this.margin;


            y += lineHeight + this.margin;

            return y;
        }

        /// <summary>
        /// Draws one item name and its ExtendedPrice and returns the next y. An item with no name
        /// is skipped together with its components and adjustments. Children are drawn recursively
        /// 30 pixels further right with a name column 30 narrower, so x + w1, the start of the
        /// price column, stays aligned at every depth.
        /// </summary>
        private int DrawCheckLineItem(Graphics g, Font font, int lineHeight, int x, int y, int w1, int w2, OrderedItem ci)
        {
            if (string.IsNullOrEmpty(ci.Name))
            {
                return y;
            }

            Rectangle r1 = new Rectangle(x, y, w1, lineHeight);
            g.DrawString(ci.Name, font, this.brush, r1);

            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Far;
            Rectangle r2 = new Rectangle(x + r1.Width, y, w2, lineHeight);
            g.DrawString(string.Format("{0:C}", ci.ExtendedPrice), font, this.brush, r2, format);
            y += lineHeight + this.margin;

            // Components are listed only in the FullWithComponents format, but the item
            // adjustments below are drawn in every format, in italics.
            if (this.ReceiptFormat == GuestReceiptFormat.FullWithComponents)
            {
                foreach (var component in ci.Components)
                {
                    y = this.DrawCheckLineItem(g, font, lineHeight, x + 30, y, w1 - 30, w2, component);
                }
            }

            Font italicFont = new Font(font.FontFamily, font.Size, FontStyle.Italic);
            if (ci.Adjustments != null)
            {
                foreach (var adjust in ci.Adjustments)
                {
                    y = this.DrawCheckLineItem(g, italicFont, lineHeight, x + 30, y, w1 - 30, w2, adjust);
                }
            }

            return y;

        }

        /// <summary>
        /// Works like DrawCheckLineItem for suspense items, with three differences. The right
        /// column reads '(Unsent)' instead of a price, both columns are 5 pixels narrower, and
        /// adjustments are not drawn. Components follow the same format rule.
        /// </summary>
        private int DrawCheckLineItemSuspense(Graphics g, Font font, int lineHeight, int x, int y, int w1, int w2, OrderedItem ci)
        {
            if (string.IsNullOrEmpty(ci.Name))
            {
                return y;
            }

            Rectangle r1 = new Rectangle(x, y, w1 - 5, lineHeight);
            g.DrawString(ci.Name, font, this.brush, r1);

            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Far;
            Rectangle r2 = new Rectangle(x + w1, y, w2 - 5, lineHeight);
            g.DrawString("(Unsent)", font, this.brush, r2, format);
            y += lineHeight + this.margin;

            if (this.ReceiptFormat == GuestReceiptFormat.FullWithComponents)
            {
                foreach (var component in ci.Components)
                {
                    y = this.DrawCheckLineItemSuspense(g, font, lineHeight, x + 30, y, w1 - 30, w2, component);
                }
            }

            return y;

        }

        /// <summary>
        /// Draws the label on the left in a box printWidth - 90 wide and the value right-aligned in
        /// the 90-pixel box after it, then advances one line plus margin.
        /// </summary>
        private int DrawLineItem(Graphics g, Font labelFont, Font valueFont, int lineHeight, int x, int y, string label, string value)
        {
            Rectangle r1 = new Rectangle(x, y, this.printWidth - 90, lineHeight);
            g.DrawString(label, labelFont, this.brush, r1);

            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Far;
            Rectangle r2 = new Rectangle(x + r1.Width, y, 90, lineHeight);
            g.DrawString(value, valueFont, this.brush, r2, format);
            y += lineHeight + this.margin;

            return y;
        }

        /// <summary>
        /// Draws the slip header for one payment and returns the y below it. It prints a separator
        /// rule, the centered restaurant name, the branch phone if present, then two blank lines.
        /// The date and time follow, then the table number when LocationData exists and the card
        /// lines when CardDetails exist. The approval and reference codes come last, followed by
        /// two blank lines.
        /// </summary>
        private int DrawCreditCardSlipHeader(Graphics g, int x, int y, Payment pmt)
        {
            RestaurantInfo restaurantInfo = this.ReceiptInfo.Restaurant;

            y = this.DrawLine(g, x, y, this.printWidth);


            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Center;

            Font font = this.Style.ReceiptHeaderStyle.FontStyle.GetMediumFont(FontStyle.Bold);
            int lineHeight = (int)font.GetHeight(g);
            Rectangle r1 = new Rectangle(x, y, this.printWidth, lineHeight);
            g.DrawString(restaurantInfo.RestaurantName, font, this.brush, r1, format);

            y += (lineHeight + this.margin);

            font = this.Style.ReceiptHeaderStyle.FontStyle.GetDefaultFont();
            lineHeight = (int)font.GetHeight(g);

            if (!string.IsNullOrEmpty(restaurantInfo.BranchPhone))
            {
                Rectangle r3 = new Rectangle(x, y, this.printWidth, lineHeight);
                g.DrawString(restaurantInfo.BranchPhone, font, this.brush, r3, format);
                y += (lineHeight + this.margin);
            }

            y += (lineHeight + this.margin);
            y += (lineHeight + this.margin);

            font = this.Style.ReceiptHeaderStyle.FontStyle.GetDefaultFont(FontStyle.Bold);
            lineHeight = (int)font.GetHeight(g);
            // Date and time come from DateTime.Now when the page is drawn, not from the receipt
            // data.
            g.DrawString(string.Format("{0:M/d/yyyy}", DateTime.Now), font, this.brush, x, y);
            y += (lineHeight + this.margin);

            g.DrawString(string.Format("{0:hh:mm tt}", DateTime.Now), font, this.brush, x, y);
            y += (lineHeight + this.margin);

            if (this.GuestReceiptInfo.LocationData != null)
            {
                font = this.Style.ReceiptHeaderStyle.FontStyle.GetDefaultFont();
                lineHeight = (int)font.GetHeight(g);
                g.DrawString(string.Format("Table Number: {0}", this.GuestReceiptInfo.LocationData.TableNumber), font, this.brush, x, y);
                y += (lineHeight + this.margin);
                y += (lineHeight + this.margin);
            }
            font = this.Style.ReceiptHeaderStyle.FontStyle.GetDefaultFont();
            lineHeight = (int)font.GetHeight(g);

            if (pmt.CardDetails != null)
            {
                // CardNumber is appended unchanged after the fixed masked prefix.
                g.DrawString(string.Format("Card Number: XXXX-XXXX-XXXX-{0}", pmt.CardDetails.CardNumber), font, this.brush, x, y);
                y += (lineHeight + this.margin);

                //Be as defensive as possible to avoid NPEs for this optional data.
                if (!string.IsNullOrEmpty(pmt.CardDetails.FirstName) || !string.IsNullOrEmpty(pmt.CardDetails.LastName))
                {
                    g.DrawString(string.Format("Cardholder: {0} {1}", pmt.CardDetails.FirstName,
                        pmt.CardDetails.LastName), font, this.brush, x, y);
                    y += (lineHeight + this.margin);
                }
            }

            g.DrawString(string.Format("Approval: {0}", pmt.ApprovalCode), font, this.brush, x, y);
            y += (lineHeight + this.margin);

            g.DrawString(string.Format("Reference: {0}", pmt.ReferenceCode), font, this.brush, x, y);

            y += (lineHeight + this.margin);
            y += (lineHeight + this.margin);


            return y;
        }

        /// <summary>
        /// Draws the signature area: the Amount row, a blank line, an optional Tip row, a Total row
        /// equal to Amount plus TipAmount, and the cardholder agreement text. The Tip and Total
        /// values are underlined by DrawLine. The y that DrawLine returns is then pushed down by a
        /// further row height plus margin plus 4.
        /// </summary>
        private int DrawCreditCardSlipBody(Graphics g, int x, int y, Payment pmt)
        {
            Font font = this.Style.ReceiptBodyStyle.FontStyle.GetDefaultFont(FontStyle.Bold);
            Pen pen = new Pen(this.brush);
            int lineHeight = (int)font.GetHeight(g);


            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Near;
            Rectangle r1 = new Rectangle(x, y, this.printWidth - 90, lineHeight);
            g.DrawString("Amount", font, this.brush, r1);
            Rectangle r2 = new Rectangle(x + r1.Width, y, 90, lineHeight);
            g.DrawString(string.Format("{0:C}", pmt.Amount), font, this.brush, r2, format);
            y += r2.Height + this.margin;
            y += (lineHeight + this.margin);

            if (this.IncludeTipLine)
            {
                Rectangle r3 = new Rectangle(x, y, this.printWidth - 90, lineHeight);
                g.DrawString("Tip", font, this.brush, r3);
                Rectangle r4 = new Rectangle(x + r3.Width, y, 90, lineHeight);
                g.DrawString(string.Format("{0:C}", pmt.TipAmount), font, this.brush, r4, format);
                y = this.DrawLine(g, r4.Left, r4.Bottom + 4, r4.Width);
                y += r4.Height + this.margin + 4;
            }

            Rectangle r5 = new Rectangle(x, y, this.printWidth - 90, lineHeight);
            g.DrawString("Total:", font, this.brush, r5);
            Rectangle r6 = new Rectangle(x + r5.Width, y, 90, lineHeight);
            g.DrawString(string.Format("{0:C}", pmt.Amount + pmt.TipAmount), font, this.brush, r6, format);
            y = this.DrawLine(g, r6.Left, r6.Bottom + 4, r6.Width);
            y += r6.Height + this.margin + 4;

            font = this.Style.ReceiptBodyStyle.FontStyle.GetDefaultFont();
            lineHeight = (int)font.GetHeight(g);
            // The agreement text is wrapped inside a box only two lines high.
            Rectangle r7 = new Rectangle(x, y, this.printWidth, lineHeight * 2);
            g.DrawString(this.GuestReceiptInfo.CardHolderPayAgreement, font, this.brush, r7);
            y += r7.Height + this.margin;
            y += (lineHeight + this.margin);

            return y;
        }

        /// <summary>
        /// Draws a horizontal rule of width w at y and returns y advanced by 4 + margin + 4.
        /// </summary>
        private int DrawLine(Graphics g, int x, int y, int w)
        {
            Pen pen = new Pen(this.brush);
            int height = 4;

            Point p = new Point(x, y);
            Point p1 = new Point(x + w, y);
            g.DrawLine(pen, p, p1);

            y += height + this.margin + 4;

            return y;
        }

        private int DrawCreditCardSlipFooter(Graphics g, int x, int y)
        {
            // Position 2 prints the '0'-prefixed messages only when the account position setting
            // is 2; unprefixed messages print here too.
            y = this.DrawMarketingMessages(g, x, y, 2);

            return y;
        }

        /// <summary>
        /// Each stage starts at the y the previous stage returned.
        /// </summary>
        private int DrawCreditCardSlip(Graphics g, int x, int y, Payment pmt)
        {
            y = this.DrawCreditCardSlipHeader(g, x, y, pmt);
            y = this.DrawCreditCardSlipBody(g, x, y, pmt);
            y = this.DrawCreditCardSlipFooter(g, x, y);
            return y;
        }

        #endregion

        #region Overrides of Document from Printing Namespace

        /// <summary>
        /// On Print Page
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPrintPage(PrintPageEventArgs e)
        {
            base.OnPrintPage(e);
            Font font = this.Style.ReceiptBodyStyle.FontStyle.GetDefaultFont();
            // printWidth is 90% of the paper width between the side margins set in OnBeginPrint.
            // For example, a paper width of 300 with 5 + 5 margins gives (int)(290 * 0.9) = 261.
            this.printHeight = this.DefaultPageSettings.PaperSize.Height - this.DefaultPageSettings.Margins.Top - this.DefaultPageSettings.Margins.Bottom;
            this.printWidth = (int)((this.DefaultPageSettings.PaperSize.Width - this.DefaultPageSettings.Margins.Left - this.DefaultPageSettings.Margins.Right) * 0.9);

            int x = e.MarginBounds.Left;
            int y = e.MarginBounds.Top;

            y = this.DrawHeader(e.Graphics, x, y);

            y = this.DrawMarketingMessages(e.Graphics, x, y, 1);

            y = this.DrawItems(e.Graphics, font, x, y);

            // PaymentListData gets the same null check that DrawItems applies. Each
            // Credit payment gets its own slip.
            if (GuestReceiptInfo.PaymentListData != null)
            {
                // Only Credit payments get a slip, one per payment in list order; other types
                // appear only in the payments block.
                var creditCardPayments = GuestReceiptInfo.PaymentListData.Where(pmt => pmt.PaymentType == Renrotec.DAL.DTO.Payments.PaymentType.Credit);
                foreach (Payment pmt in creditCardPayments)
                {
                    y = this.DrawCreditCardSlip(e.Graphics, x, y, pmt);
                }
            }

            y = this.DrawFooter(e.Graphics, x, y);

            // Everything is drawn on one page, and content that runs past the paper is not carried
            // to another page.
            e.HasMorePages = false;
        }

        /// <summary>
        /// On Begin Print
        /// </summary>
        /// <param name="e"></param>
        protected override void OnBeginPrint(PrintEventArgs e)
        {
            base.OnBeginPrint(e);

            // These margins are set before any page prints, so OnPrintPage reads them when it
            // computes printWidth and printHeight.
            this.DefaultPageSettings.Margins.Left = 5;
            this.DefaultPageSettings.Margins.Right = 5;
            this.DefaultPageSettings.Margins.Top = 10;
            this.DefaultPageSettings.Margins.Bottom = 30;
        }

        #endregion
    }
}
