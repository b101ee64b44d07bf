namespace Renrotec.PrintEngine.HTMLReport
{
    using log4net;
    using TheArtOfDev.HtmlRenderer.Core;
    using TheArtOfDev.HtmlRenderer.WinForms;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Printing;
    using System.Reflection;
    using System.Text;
    using System.Text.RegularExpressions;
    using Renrotec.PrintEngine.HTMLReport.DataFormatter;
    using Renrotec.PrintEngine.HTMLReport.Interfaces;
    using Renrotec.DAL.DTO;

    /// <summary>
    /// Abstract receipt that is responsible to setup printer and printer events
    /// </summary>
    /// <typeparam name="T">List class to poup a printing list from</typeparam>
    public abstract class BaseReceipt<T>
    {
        protected static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private static readonly ILog receiptLog = LogManager.GetLogger("BaseReceipt");

        protected IDataFormatter _dataFormatter;
        protected readonly IPrintableDocument _printDocument;

        /// <summary>
        /// Page size used when MaxItemsPerReceipt is zero or negative. SetStack writes it back into
        /// MaxItemsPerReceipt.
        /// </summary>
        private const int FORCE_PAGE_ON_ITEM_COUNT = 13;

        #region PRIVATE MEMBERS

        private bool _initialized;

        private List<T> printList = new List<T>();
        
        private Stack<T> printStack = new Stack<T>();

        /// <summary>
        /// Set once and never cleared, so a later SetStack call does not reverse the list again.
        /// </summary>
        private bool listReversed;
        #endregion

        #region PROTECTED MEMBERS

        /// <summary>
        /// Abstract method that is required to be overriden to add items to the print
        /// Items must be added to the property PrintItems
        /// </summary>
        protected abstract void SetPrintableItems();
        #endregion

        #region PROPERTIES
        /// <summary>
        /// StringBuilder containing the source HTML of the document
        /// </summary>
        protected StringBuilder htmlString = new StringBuilder();

        /// <summary>
        /// Watermark text to be printed on check if the Check's Reprint property 
        /// is true.
        /// </summary>
        public string CheckReprintWatermark { get; set; }

        /// <summary>
        /// Watermark text to be printed on check if the Site is in Training mode
        /// </summary>
        public string DoNotPay { get; set; }

        /// <summary>
        /// Watermark text to be printed on check if the time sent for preparation is printed
        /// </summary>
        public string TimeSentWatermark { get; set; }

        /// <summary>
        /// Partial file name location of the logo image embedded in the 
        /// output. If logo is not available, area is left blank.
        /// </summary>
        public string LogoPath { get; set; }

        /// <summary>
        /// The full site name of the restaurant
        /// </summary>
        public string SiteName { get; set; }

        /// <summary>
        /// The first line of the site's address
        /// </summary>
        public string Address1 { get; set; }

        /// <summary>
        /// The second line of the site's address
        /// </summary>
        public string Address2 { get; set; }

        /// <summary>
        /// The city name of the site's address
        /// </summary>
        public string City { get; set; }

        /// <summary>
        /// The state or region of the site's address
        /// </summary>
        public string State { get; set; }

        /// <summary>
        /// The zip code in the site's address
        /// </summary>
        public string Zip { get; set; }

        /// <summary>
        /// The site's phone number for guest inquiry
        /// </summary>
        public string PhoneNumber { get; set; }

        /// <summary>
        /// Max number of items that will be printed
        /// </summary>
        public int MaxItemsPerReceipt { get; set; }

        protected List<CourseItem> CourseItems { get; set; }
        
        /// <summary>
        /// Gets a list of items to be printed onto a receipt
        /// </summary>
        protected List<T> PrintItems { get; private set; }

        /// <summary>
        /// Holds the total number of pages in the printer output
        /// </summary>
        protected int TotalPages { get; set; }

        protected void IncrementCurrentPage()
        {
            this.CurrentPage++;
        }

        /// <summary>
        /// Number of the current page being processed
        /// </summary>
        protected int CurrentPage { get; private set; }

        /// <summary>
        /// Property to indicate the watermark to put if checks are being printed
        /// </summary>
        protected Watermark CheckWatermark { get; set; }

        /// <summary>
        /// The tokens that will be used in the output document.  Tokens should be embedded 
        /// within the HTML and formatted with two leading and trailing percent signs
        /// </summary>
        public Dictionary<string, string> Tokens { get; set; }

        /// <summary>
        /// The title of the HTML document
        /// </summary>
        public string DocumentName { get; set; }

        /// <summary>
        /// List of printer ids that are valid to present to the user in the print dialog as
        /// proper destinations for receipts
        /// </summary>
        public List<string> DestinationPrinterNames { get; set; }

        public string CurrentPrinterName
        {
            get
            {
                return _printDocument.PrinterName;
            }
            set
            {
                _printDocument.PrinterName = value;
            }
        }

        #endregion

        public enum Watermark
        {
            None,
            ClosedCheck,
            Training,
            PendingCashOut,
            ReprintedCashOut,
            TimeSent
        }

        /// <summary>
        /// Constructor for base receipt class
        /// </summary>
        public BaseReceipt(IPrintableDocument printDocument)
        {
            this._printDocument = printDocument;
            this.CourseItems = new List<CourseItem>();
        }

        /// <summary>
        /// Method that will render the HTML from the abstract class
        /// </summary>
        public virtual void RenderHTML()
        {
            if (this.PrintItems == null)
            {
                this.SetPrintableItems();
            }
        }

        /// <summary>
        /// Initialize method - must be overriden and called first by inherited receipt classes
        /// </summary>
        public virtual void Initialize()
        {
            if (!this._initialized)
            {
                this._printDocument.BeginPrint += new PrintEventHandler(this.printDocument_BeginPrint);
                this._printDocument.PrintPage += new PrintPageEventHandler(this.printDocument_PrintPage);
                
                this.DestinationPrinterNames = new List<string>();

                this._initialized = true;
            }
        }

        /// <summary>
        /// Takes ownership of the caller's list and may reverse it in place. A Stack built from the
        /// reversed list pops in the original order, because the last element is pushed last. With
        /// [a,b,c], the list becomes [c,b,a], the stack pushes c, then b, then a, and pops give
        /// a,b,c.
        /// </summary>
        protected void SetStack(List<T> printListItems)
        {
            this.printList = printListItems;

            // Only the first call reverses. A second call gets its list in the given order, so its
            // stack pops in reverse order.
            if (!this.listReversed)
            {
                this.printList.Reverse();
                this.listReversed = true;
            }

            this.printStack = new Stack<T>(this.printList);

            // Restarts paging so the first PrintPage call sees CurrentPage 1.
            this.CurrentPage = 0;

            // Guards the division and modulo below against zero.
            if (this.MaxItemsPerReceipt <= 0)
                this.MaxItemsPerReceipt = FORCE_PAGE_ON_ITEM_COUNT;

            // Rounds up. For example, 27 items at 13 per page gives 2 full pages plus 1 partial
            // page, so 3 pages.
            this.TotalPages = this.printList.Count / this.MaxItemsPerReceipt;
            if (this.printList.Count % this.MaxItemsPerReceipt > 0)
            {
                this.TotalPages++;
            }

            // With two extra pages, 27 items give TotalPages = 5. An empty list still gives 2
            // pages.
            this.TotalPages += 2; //Accounting for Start/End of Report
            // PrintItems and printList point to the same list object. PrintPage clears PrintItems,
            // but the stack already holds its own copy of the items.
            this.PrintItems = printListItems;
            Log.DebugFormat("SetStack {0} items, TotalPages = {1}, PageOnItems={2}", printListItems.Count, TotalPages, MaxItemsPerReceipt);
        }

        protected void AdjustTotalPages(int addPages)
        {
            this.TotalPages += addPages;
        }

        /// <summary>
        /// Runs once per printed page. It takes up to MaxItemsPerReceipt items off the stack and
        /// renders them. Printing continues until CurrentPage reaches TotalPages, so pages after
        /// the stack runs empty render with no items.
        /// </summary>
        protected virtual void printDocument_PrintPage(object sender, PrintPageEventArgs e)
        {
            // Starts a fresh buffer because RenderHTML appends to htmlString.
            htmlString = new StringBuilder();
            e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;
            e.Graphics.PageScale = 0.95f;
            // Clearing here also empties the list that was passed to SetStack, since PrintItems
            // points to it.
            this.PrintItems.Clear();
            this.CourseItems.Clear();

            for (int i = 1; i <= this.MaxItemsPerReceipt; i++)
            {
                if (this.printStack.Count == 0)
                {
                    break;
                }

                this.PrintItems.Add(this.printStack.Pop());
            }

            // Incremented before rendering, so RenderHTML and the headers see a 1-based page
            // number.
            this.CurrentPage++;

            // A non-null PrintItems means the base RenderHTML does not rebuild the item list here.
            this.RenderHTML();

            String HTMLtext = this.htmlString.ToString();
            try
            {
                // A failure while logging is recorded but does not stop the page from printing.
                try
                {
                    receiptLog.DebugFormat("Render data>> htmlString:{0}, currentPage:{1}, ", HTMLtext, CurrentPage);
                }
                catch (Exception ex)
                {
                    receiptLog.Error(ex);
                }
                           
                // This container holds the same HTML at the same maximum size. Its PerformLayout
                // result is used only as the watermark area.
                HtmlContainer container = new HtmlContainer();
                container.MaxSize = new SizeF(295, 8100);
                container.SetHtml(HTMLtext);
                    // Renders the page into a box 295 units wide and 8100 units tall, starting at
                    // the top-left corner.
                    HtmlRender.RenderGdiPlus(e.Graphics,
                    HTMLtext, new PointF(0, 0),
                    new SizeF(295, 8100), null, null,
                    null);
                
                // for watermark text
                string WatermarkText = String.Empty;
                switch (this.CheckWatermark)
                {
                    case Watermark.ClosedCheck:
                        // An empty or null custom text falls back to the localized resource
                        // string. The same rule applies to each case below.
                        WatermarkText = (CheckReprintWatermark ?? "") != "" ? CheckReprintWatermark : CyvoFen.Core.Localization.ReceiptTextResource.CheckReprintWatermark;
                        break;
                    case Watermark.Training:
                        WatermarkText = (DoNotPay ?? "") != "" ? DoNotPay : CyvoFen.Core.Localization.ReceiptTextResource.DoNotPay;
                        break;
                    case Watermark.TimeSent:
                        WatermarkText = (TimeSentWatermark ?? "") != "" ? TimeSentWatermark : CyvoFen.Core.Localization.ReceiptTextResource.TimeSentWatermark;
                        break;
                }

                // Must be set before the watermark is drawn, because AddWaterMark uses this flag
                // to skip the last band on pages that have more pages after them.
                e.HasMorePages = this.CurrentPage < this.TotalPages;

                // add watermark
                if (!String.IsNullOrEmpty(WatermarkText) && this.CheckWatermark != Watermark.None)
                {
                    container.PerformLayout(e.Graphics);
                    AddWaterMark(e, WatermarkText, container.ActualSize, e.HasMorePages);
                }

            }
            catch (Exception ex)
            {
                // Any rendering error is logged and swallowed. HasMorePages keeps its last
                // assigned value, or false if it was never set.
                receiptLog.Error(ex);
            }
        }

        protected void printDocument_BeginPrint(object sender, PrintEventArgs e)
        {
            return;
        }

        #region UTILITIES
        /// <summary>
        /// Receive a string and returns an HTML colspan row
        /// </summary>
        /// <param name="text">Text to be displayed in table cell</param>
        /// <param name="columnCount">number of column to span</param>
        /// <param name="cssStyle">cssStyle to be appears in the style attribute</param>
        /// <returns>An HTML formmated string</returns>
        protected string HTMLColspanRow(int columnCount, string text, string cssStyle = "")
        {
            // An empty cell gets a non-breaking space so the row keeps its height.
            return String.Format("<tr><td colspan='{0}' {1}>{2}</td></tr>"
                , columnCount
                , string.IsNullOrEmpty(cssStyle) ? "" : string.Format("style='{0}'", cssStyle)
                , String.IsNullOrEmpty(text) ? "&nbsp;" : text);
        }

        /// <summary>
        /// Converts camel case to a literal format, ie, "HelloWorld" becomes "Hello World"
        /// </summary>
        /// <param name="s">CamelCased string to convert</param>
        /// <returns>Spaced string</returns>
        protected string ConvertCamelCase(string s)
        {
            // Inserts a space at three kinds of boundary: before the last capital in a run of
            // capitals that is followed by a lowercase letter, before a capital that follows a
            // non-capital, and between a letter and a non-letter. Pattern whitespace is ignored,
            // so the spaces around | are only for layout.
            Regex re = new Regex(@"(?<=[A-Z])(?=[A-Z][a-z]) | (?<=[^A-Z])(?=[A-Z]) | (?<=[A-Za-z])(?=[^A-Za-z])",
                System.Text.RegularExpressions.RegexOptions.IgnorePatternWhitespace);
            return re.Replace(s, " ");
        }

        /// <summary>
        /// Encloses a value with strong tags
        /// </summary>
        /// <param name="text">String to be enclosed</param>
        /// <returns>A string surrounded by strong tags</returns>
        protected String Bold(String text)
        {
            return string.Format("<strong>{0}</strong>", text);
        }

        /// <summary>
        /// Adds : between the values
        /// </summary>
        /// <param name="title">Column Name</param>
        /// <param name="value">Column Value</param>
        protected String ColonValue(String title, String value)
        {
            return string.Format("<br />{0}: {1}", title, value);
        }

        /// <summary>
        /// Add the watermark
        /// </summary>
        /// <param name="e">PrintPage Event Info</param>
        /// <param name="watermarkText">text for the watermark</param>
        /// <param name="size">size of the WxH to draw the watermarks</param>
        /// <param name="morePage">set the water mark on all pages or to skip the last page.</param>
        protected void AddWaterMark(PrintPageEventArgs e, String watermarkText, SizeF size, bool morePage, int fontSize = 20, bool isReport = false)
        {
            // Draws the text in repeating bands at 40/255 opacity, moving down by the jump value
            // each time. The Math.Cos and Math.Sin calls take radians, so 45 here is not 45
            // degrees. RotateTransform takes degrees.
            Font stringFont = new Font("Arial", fontSize, FontStyle.Bold);
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Center;




            double textWidth = e.Graphics.MeasureString(watermarkText, stringFont).Width;
            double textHeight = e.Graphics.MeasureString(watermarkText, stringFont).Height;

            // Vertical spacing between bands, computed from the measured text width and height.
            int jump = Convert.ToInt32(Math.Cos(45) * textWidth + Math.Sin(45) * textHeight);

            int width = Convert.ToInt32(Math.Cos(45) * textWidth);
            int height = Convert.ToInt32(Math.Cos(45) * jump);

            int x = (Convert.ToInt32(size.Width) - width) / 2;
            int y = -height;

            // The bands stop before the bottom of the area.
            int maxX = Convert.ToInt32(size.Height) - jump - height;
            for (int i = jump; i <= maxX; i += jump)
            {
                // When more pages follow, the band nearest the bottom is left out.
                if (morePage && i + jump > maxX)
                    break;

                RotateAt(e.Graphics, 0, y, 45);
                Rectangle drawingRectangle = new Rectangle(x, y, Convert.ToInt32(size.Width), Convert.ToInt32(textHeight));
                e.Graphics.DrawString(watermarkText, stringFont, new SolidBrush(Color.FromArgb(40, Color.Black)), drawingRectangle, format);
                y += jump;
            }

            // Clears the rotation so later drawing on this Graphics is not rotated.
            e.Graphics.ResetTransform();


        }

        /// <summary>
        /// Rotates about the point (cx, cy). Each call first resets the transform, so rotations do
        /// not build up across bands.
        /// </summary>
        private void RotateAt(Graphics gr, int cx, int cy, float angle)
        {
            gr.ResetTransform();
            gr.TranslateTransform(-cx, -cy, System.Drawing.Drawing2D.MatrixOrder.Append);
            gr.RotateTransform(angle, System.Drawing.Drawing2D.MatrixOrder.Append);
            gr.TranslateTransform(cx, cy, System.Drawing.Drawing2D.MatrixOrder.Append);
        }
        #endregion

    }
}
