using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using Renrotec.PrintEngine.PrintManagement.Data;
using log4net;
using System.Reflection;

namespace Renrotec.PrintEngine.PrintManagement.ReceiptPrinter
{
    /// <summary>
    /// This base class sets default fonts and the include flags. Subclasses use DrawHeader,
    /// DrawFooter and the helpers, and each of these returns the next y position.
    /// </summary>
    public abstract class ReceiptDocument : PrintDocument
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public enum GuestReceiptFormat
        {
            Standard = 0,
            RequireSignedChit,
            SuspenseList,
            PreOrder,
            GiftCard,
            GiftCardBalance,
            FullWithComponents,
            AdvanceOrder,
            CardOnFile,
            Refund,
            ClosedCheck
        }

        #region Attributes and Properties

        protected Graphics graphics;
        protected int marginBoundsLeft;
        protected int marginBoundsTop;
        private const string defaultFont = "MS Sans Serif";

        protected ReceiptStyle Style { get; set; }
        public ReceiptData ReceiptInfo { get; set; }
        public string OpenDrawerEscapeSequence { get; set; }
        public GuestReceiptFormat ReceiptFormat { get; set; }
        public Guid PrintPaymentId { get; set; }
        public bool IncludeServer { get; set; }
        public bool IncludeGuestName { get; set; }
        public bool IncludeGuestCount { get; set; }
        public bool IncludeOrderNumber { get; set; }
        public bool IncludeReprints { get; set; }
        public bool IncludeBalanceDue { get; set; }
        public bool IncludeTotals { get; set; }
        public bool IncludeFullComponents { get; set; }
        public bool IncludeSuspenseItems { get; set; }
        public bool IncludePaymentChit { get; set; }
        public bool IncludeMarketingMessage { get; set; }
        public bool IncludeOrderItemDetail { get; set; }
        public bool IncludeOrderItemPrice { get; set; }
        public bool IncludePickupTime { get; set; }
        public bool IncludePaymentAmount { get; set; }
        public decimal PaymentAmount { get; set; }
        public bool IncludeTipLine { get; set; }

        protected Brush brush;
        protected Pen blackPen;
        protected int margin;
        protected int printWidth;
        protected int printHeight;

        #endregion

        /// <summary>
        /// Most sections are on by default. Full components, payment amount, payment chit and
        /// pickup time must be turned on by the caller.
        /// </summary>
        public ReceiptDocument(ReceiptData info)
        {
            ReceiptFormat = GuestReceiptFormat.Standard;
            this.ReceiptInfo = info;
            LoadStyle();
            brush = Brushes.Black;
            // The pen is two units wide. DrawLine uses its own one-unit pen instead.
            blackPen = new Pen(brush, 2);
            margin = 2;

            IncludeGuestCount = true;
            IncludeGuestName = true;
            IncludeBalanceDue = true;
            IncludeTotals = true;
            IncludeSuspenseItems = true;
            IncludeMarketingMessage = true;
            IncludeOrderItemDetail = true;
            IncludeOrderItemPrice = true;
            IncludeServer = true;
            IncludeOrderNumber = true;
            IncludeReprints = true;
            IncludeFullComponents = false;
            IncludePaymentAmount = false;
            IncludePaymentChit = false;
            IncludePickupTime = false;
        }

        /// <summary>
        /// Every section uses one font family. The header's default and small sizes are both 8,
        /// while the body and footer defaults are 10.
        /// </summary>
        private void LoadStyle()
        {
            // default, unsaved styles
            Style = new ReceiptStyle();
            Style.ReceiptHeaderStyle = new HeaderStyle();
            Style.ReceiptBodyStyle = new BodyStyle();
            Style.ReceiptFooterStyle = new FooterStyle();

            Style.ReceiptHeaderStyle.FontStyle = new SectionFont();
            Style.ReceiptHeaderStyle.FontStyle.LargeFontName = defaultFont;
            Style.ReceiptHeaderStyle.FontStyle.LargeFontSize = 18;
            Style.ReceiptHeaderStyle.FontStyle.MediumFontName = defaultFont;
            Style.ReceiptHeaderStyle.FontStyle.MediumFontSize = 12;
            Style.ReceiptHeaderStyle.FontStyle.DefaultFontName = defaultFont;
            Style.ReceiptHeaderStyle.FontStyle.DefaultFontSize = 8;
            Style.ReceiptHeaderStyle.FontStyle.SmallFontName = defaultFont;
            Style.ReceiptHeaderStyle.FontStyle.SmallFontSize = 8;

            Style.ReceiptBodyStyle.FontStyle = new SectionFont();
            Style.ReceiptBodyStyle.FontStyle.LargeFontName = defaultFont;
            Style.ReceiptBodyStyle.FontStyle.LargeFontSize = 16;
            Style.ReceiptBodyStyle.FontStyle.MediumFontName = defaultFont;
            Style.ReceiptBodyStyle.FontStyle.MediumFontSize = 12;
            Style.ReceiptBodyStyle.FontStyle.DefaultFontName = defaultFont;
            Style.ReceiptBodyStyle.FontStyle.DefaultFontSize = 10;
            Style.ReceiptBodyStyle.FontStyle.SmallFontName = defaultFont;
            Style.ReceiptBodyStyle.FontStyle.SmallFontSize = 8;

            Style.ReceiptFooterStyle.FontStyle = new SectionFont();
            Style.ReceiptFooterStyle.FontStyle.LargeFontName = defaultFont;
            Style.ReceiptFooterStyle.FontStyle.LargeFontSize = 18;
            Style.ReceiptFooterStyle.FontStyle.MediumFontName = defaultFont;
            Style.ReceiptFooterStyle.FontStyle.MediumFontSize = 12;
            Style.ReceiptFooterStyle.FontStyle.DefaultFontName = defaultFont;
            Style.ReceiptFooterStyle.FontStyle.DefaultFontSize = 10;
            Style.ReceiptFooterStyle.FontStyle.SmallFontName = defaultFont;
            Style.ReceiptFooterStyle.FontStyle.SmallFontSize = 8;
        }

        protected virtual int DrawHeader(Graphics g, int left, int top)
        {
            var servers = ReceiptInfo.Servers;

            var checkNum = ReceiptInfo.CheckData != null ? ReceiptInfo.CheckData.CheckNumber.ToString() : string.Empty;
            var orderType = ReceiptInfo.CheckData != null ? ReceiptInfo.CheckData.OrderType.ToString() : string.Empty;
            var guestName = ReceiptInfo.CheckData != null ? ReceiptInfo.CheckData.GuestName : null;
            var table = string.Empty;
            var area = string.Empty;
            var dayPart = string.Empty;

            var guestCount = 0;
            var reprintCount = 0;

            var x = left;
            var y = top;

            if (ReceiptInfo.CheckData != null)
            {
                guestCount = ReceiptInfo.CheckData.NumberInParty;
                // The stored PrintCount is zero-based for this label, so one is added. A check
                // with PrintCount 0 prints "Reprint #: 1" and one with PrintCount 2 prints
                // "Reprint #: 3".
                reprintCount = ReceiptInfo.CheckData.PrintCount + 1;

                dayPart = ReceiptInfo.CheckData.DayPartName;
            }

            if (ReceiptInfo.LocationData != null)
            {
                table = ReceiptInfo.LocationData.TableNumber;
                area = ReceiptInfo.LocationData.AreaName;
            }

            Font font = Style.ReceiptHeaderStyle.FontStyle.GetDefaultFont(FontStyle.Regular);
            // GetHeight returns a float for this Graphics, and the cast truncates it. Small row
            // gaps can therefore add up over many rows.
            var rowHeight = (int)(font.GetHeight(g));

            // start at the top with the restaurant info
            y = DrawRestaurantInfo(g, left, top);

            // DrawRestaurantInfo returns the position below its last row. One blank row is then
            // left before the print time.
            y = y + rowHeight;
            // A closed check whose PrintTime is still DateTime.MinValue has no recorded print, so
            // a notice is drawn in place of a meaningless date.
            if (ReceiptFormat == GuestReceiptFormat.ClosedCheck && ReceiptInfo.PrintTime == DateTime.MinValue)
            {
                g.DrawString("RECEIPT NEVER PRINTED", font, brush, x, y);
            }
            else
            {
                // The "f" format gives the full date and short time in the current culture.
                g.DrawString(ReceiptInfo.PrintTime.ToString("f"), font, brush, x, y);
            }

            y = y + rowHeight + margin;


            if (IncludeServer)
            {
                string serverList = "Server: Self"; // default
                // "Server: Self" is printed when the servers list is null or empty.
                if (servers != null && servers.Count() > 0)
                {
                    serverList = "Servers: ";
                    for (int j = 0; j < servers.Count(); j++)
                    {
                        if (j > 0)
                        {
                            serverList += ", ";
                        }

                        var s = servers[j];
                        serverList += s.ServerName;
                    }
                }

                g.DrawString(serverList, font, brush, x, y);
                y = y + rowHeight + margin;
            }

            // The table row is always drawn, but y is not advanced here. Each optional row below
            // first moves y down past the row before it, so the table, guest name and guest count
            // stack without gaps.
            g.DrawString(string.Format("Table: {0}", table), font, brush, x, y);

            if (!string.IsNullOrEmpty(guestName) && IncludeGuestName)
            {
                y = y + rowHeight + margin;
                g.DrawString(string.Format("Guest Name: {0}", guestName), font, brush, x, y);
            }

            if (IncludeGuestCount)
            {
                y = y + rowHeight + margin;
                g.DrawString(string.Format("# of Guests: {0}", guestCount), font, brush, x, y);
            }

            // This advance moves past the last row drawn above, whether that was the table, guest
            // name or guest count.
            y = y + rowHeight + margin;

            // This second advance leaves one blank default-font row before the order number.
            y = y + rowHeight + margin;
            // The order number uses the large font, so the row height is measured again. Later
            // advances in this block use the large-font height.
            font = Style.ReceiptHeaderStyle.FontStyle.GetLargeFont(FontStyle.Regular);
            rowHeight = (int)(font.GetHeight(g));

            if (IncludeOrderNumber)
            {
                switch (this.ReceiptFormat)
                {
                    case GuestReceiptFormat.PreOrder:
                        g.DrawString(string.Format("Pre Order#: {0}", checkNum), font, brush, x, y);
                        break;

                    case GuestReceiptFormat.AdvanceOrder:
                        g.DrawString(string.Format("Adv. Order#: {0}", checkNum), font, brush, x, y);
                        break;

                    // Refund and ClosedCheck each take two large rows: a banner, then the check
                    // number. The other formats take one row.
                    case GuestReceiptFormat.Refund:
                        g.DrawString("REFUND", font, brush, x, y);
                        y = y + rowHeight + margin;
                        g.DrawString(string.Format("Check#: {0}", checkNum), font, brush, x, y);
                        break;

                    case GuestReceiptFormat.ClosedCheck:
                        g.DrawString("REPRINT", font, brush, x, y);
                        y = y + rowHeight + margin;
                        g.DrawString(string.Format("Check#: {0}", checkNum), font, brush, x, y);
                        break;

                    default:
                        g.DrawString(string.Format("Check#: {0}", checkNum), font, brush, x, y);
                        break;
                }

                // This advances past the last order-number row, and only when that block was
                // drawn.
                y = y + rowHeight + margin;
            }


            font = Style.ReceiptHeaderStyle.FontStyle.GetMediumFont(FontStyle.Bold);
            rowHeight = (int)(font.GetHeight(g));

            // Nothing is drawn, and y is unchanged, when the check has no pickup time, even if
            // IncludePickupTime is set.
            if (IncludePickupTime)
            {
                if (ReceiptInfo.CheckData != null && ReceiptInfo.CheckData.PickupTime.HasValue)
                {
                    g.DrawString(string.Format("Order Pick Up:"), font, brush, x, y);
                    // The label and the time below it are separated by the row height alone, with
                    // no margin, so they read as one item.
                    y = y + rowHeight;
                    // The hour is on a 12-hour clock with an AM/PM marker, for example "03/07/2024
                    // 06:30 PM".
                    g.DrawString(ReceiptInfo.CheckData.PickupTime.Value.ToString("MM/dd/yyyy hh:mm tt"), font, brush, x, y);
                    y = y + rowHeight + margin;
                }
            }


            // The default font is restored for the rest of the header, and the row height is
            // measured again to match.
            font = Style.ReceiptHeaderStyle.FontStyle.GetDefaultFont(FontStyle.Regular);
            rowHeight = (int)(font.GetHeight(g));

            // This flag controls the order-type and area rows as well as the reprint count.
            if (IncludeReprints)
            {
                g.DrawString(string.Format("Reprint #: {0}", reprintCount), font, brush, x, y);
                y = y + rowHeight + margin;
                g.DrawString(string.Format("Order: {0}", orderType), font, brush, x, y);
                y = y + rowHeight + margin;
                g.DrawString(string.Format("Area: {0}", area), font, brush, x, y);
                y = y + rowHeight + margin;



                // day part
                if (!string.IsNullOrEmpty(dayPart))
                {
                    g.DrawString(string.Format("Day Part: {0}", dayPart), font, brush, x, y);
                    y = y + rowHeight + margin;
                }
            }

            // A blank default-font row is left between the header and whatever the caller draws
            // next.
            y = y + rowHeight + margin;

            // The result is the y position just below the header, for the caller to continue from.
            return y;
        }

        protected virtual int DrawLogo(Graphics g, int left, int top)
        {
            // get the logo
            var path = ReceiptInfo.Restaurant.LogoPath;
            // With no logo path the header begins at top and takes no space for a logo.
            if (string.IsNullOrEmpty(path))
                return top;

            // A path that is set but missing stops header drawing with an exception rather than
            // being skipped.
            if (!File.Exists(path))
            {
                throw new FileNotFoundException(path);
            }

            // get the size
            using (var image = Image.FromFile(path))
            {
                var width = image.Width;
                var height = image.Height;

                // The bitmap keeps the image's own pixel size, so the logo is neither scaled nor
                // cropped to the print width.
                using (var bitmap = new Bitmap(image, new Size(width, height)))
                {
                    g.DrawImage(bitmap, left, top);
                }

                // The next row starts directly below the logo, with no margin.
                return top + height;
            }
        }

        protected virtual int DrawLine(int left, int top, int width)
        {
            // This method draws on the graphics field, not on a passed Graphics, so that field
            // must be set before it is called.
            var pen = new Pen(brush);
            var lineThickness = 4;
            var start = new Point(left, top);
            var end = new Point(left + width, top);

            graphics.DrawLine(pen, start, end);

            // increment
            top += lineThickness + margin + 4;

            return top;
        }

        protected virtual int DrawRestaurantInfo(Graphics g, int left, int top)
        {
            var info = ReceiptInfo.Restaurant;

            var x = left;
            var y = top;
            // The logo, if any, sits above the restaurant name, and the name starts at the
            // position DrawLogo returns.
            y = DrawLogo(g, left, top);

            var font = Style.ReceiptHeaderStyle.FontStyle.GetMediumFont(FontStyle.Bold);
            var rowHeight = (int)(font.GetHeight(g));
            g.DrawString(info.RestaurantName, font, brush, x, y);
            y = y + rowHeight + margin;

            font = Style.ReceiptHeaderStyle.FontStyle.GetDefaultFont(FontStyle.Regular);
            rowHeight = (int)(font.GetHeight(g));
            // Empty address lines are skipped so that they leave no blank rows.
            if (!string.IsNullOrEmpty(info.LocationAddress.Address1))
            {
                g.DrawString(info.LocationAddress.Address1, font, brush, x, y);
                y = y + rowHeight + margin;
            }

            if (!string.IsNullOrEmpty(info.LocationAddress.Address2))
            {
                g.DrawString(info.LocationAddress.Address2, font, brush, x, y);
                y = y + rowHeight + margin;
            }

            // The city, state and zip row is always drawn, even when its parts are empty, and it
            // uses two spaces before the zip.
            g.DrawString(string.Format("{0}, {1}  {2}", info.LocationAddress.City, info.LocationAddress.State, info.LocationAddress.Zip), font, brush, x, y);
            y = y + rowHeight + margin;

            g.DrawString(info.BranchPhone, font, brush, x, y);
            y = y + rowHeight + margin;

            return y;
        }

        protected virtual int DrawFooter(Graphics g, int x, int y)
        {
            // restaurant footer text            
            var font = Style.ReceiptFooterStyle.FontStyle.GetDefaultFont(FontStyle.Regular);

            // Without footer text, y is returned unchanged.
            if (!string.IsNullOrEmpty(ReceiptInfo.ReceiptFooter))
            {
                var rowHeight = (int)(font.GetHeight(g));
                y = y + rowHeight + margin;

                var format = new StringFormat();
                format.Alignment = StringAlignment.Center;
                // The footer is centred in a rectangle of one row height across printWidth, so
                // printWidth must be set before drawing.
                var r = new Rectangle(x, y, printWidth, rowHeight);

                g.DrawString(ReceiptInfo.ReceiptFooter, font, brush, r, format);
                y = y + rowHeight + margin;
            }

            return y;
        }

        public Point DrawText(Graphics g, Rectangle r, Font f, StringAlignment a, string text)
        {
            var format = new StringFormat();
            format.Alignment = a;

            g.DrawString(text, f, brush, r, format);

            // The returned point is the bottom-left corner of the rectangle, not the bottom of the
            // text actually drawn.
            return new Point(r.X, r.Bottom);
        }
    }
}
