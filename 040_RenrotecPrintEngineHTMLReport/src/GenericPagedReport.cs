/*
 * Base class for paged HTML reports over a list of T. Subclasses collect HTML fragments into a
 * section list, which is wrapped in start and end markers and printed MaxItemsPerReceipt sections
 * at a time. Print rebuilds the sections, sets TotalPages from their count and starts the print
 * document. Each PrintPage callback then takes the next slice at the shared index, wraps it in the
 * header and footer for the current page, fills the tokens and renders it with HtmlRenderer,
 * adding a watermark if one is set. RenderHTML and SourceHTML instead build the whole report as
 * one HTML string, and reflection helpers sort and filter data.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using TheArtOfDev.HtmlRenderer.Core;
using TheArtOfDev.HtmlRenderer.WinForms;
using Renrotec.PrintEngine.HTMLReport.Interfaces;
using DTO = CyvoFen.Core.DTO.Printing;
using DSRDTO = CyvoFen.Core.DTO.Reporting.Dsr;
using LANG = CyvoFen.Core.Localization;
using CyvoFen.Core.DTO.Reporting;

namespace Renrotec.PrintEngine.HTMLReport {
    public abstract class GenericPagedReport<T> : BaseReceipt<T>, IReport
    {
        /// <summary>
        /// Read once when the closed generic type is initialized, so each T keeps the currency
        /// symbol of the culture current at that moment and does not see later culture changes.
        /// </summary>
        protected static string CURRENCY_SYMBOL = CultureInfo.CurrentCulture.NumberFormat.CurrencySymbol;

        protected const string HORIZONTAL_RULE = "<br/><hr/><br/>";
        protected const string HORIZONTAL_RULE_2 = "<br/><hr/>";
        protected const string SPACER_DIV = "<div style='height:10px;width:100%;'>&nbsp;</div>";
        /// <summary>
        /// {0} receives rows already joined by EncloseTableRow; formatting it with an empty
        /// argument gives the empty table that is registered as an invalid section.
        /// </summary>
        protected const string TABLE_FORMAT = "<table border='0' width='100%'>{0}</table>";

        private string _reportPagedHeader = string.Empty;
        private string _reportHeader = string.Empty;
        /// <summary>
        /// Filler sections that AddPrintedLine rejects. They are stored with newlines removed so
        /// they compare equal to content whatever line breaks that content carries.
        /// </summary>
        private List<string> _invalidSectionValues = new List<string>();
        protected enum TableCell { th, td }

        /// <summary>
        /// Registers three filler shapes as invalid: a table holding only a two-column rule row, a
        /// table holding only a non-breaking-space row, and an empty table. The page size defaults
        /// to 50 sections.
        /// </summary>
        public GenericPagedReport(IPrintableDocument printDocument) : base(printDocument) {
            _invalidSectionValues.Add(EncloseTableRow(new string[] {
                HTMLColspanRow(2, HORIZONTAL_RULE, string.Empty) 
            }).Replace(Environment.NewLine, ""));
            _invalidSectionValues.Add(EncloseTableRow(new string[] {
                HTMLColspanRow(2, "&nbsp;", string.Empty) 
            }).Replace(Environment.NewLine, ""));
            _invalidSectionValues.Add(string.Format(TABLE_FORMAT, string.Empty));
            MaxItemsPerReceipt = 50;
        }

        /// <summary>
        /// _printSections collects content added by subclasses. _outputPrintSections is the framed
        /// copy built by GetAllSections and sliced by printDocument_PrintPage, so GetAllSections
        /// must run before any page prints.
        /// </summary>
        private List<string> _printSections;
        private List<string> _outputPrintSections;
        private string _no_data_message = "No Data";
        protected string No_Data_Message
        {
            get { return _no_data_message; }
            set { _no_data_message = value; }
        }

        public Watermark ReportWaterMark { get; set; }

        public string ReportName { get; set; }
        public string UserName { get; set; }
        public string HeaderMessage { get; set; }
        public string FooterMessage { get; set; }
        public virtual PrintRequest ReportData { get; set; }
        /// <summary>
        /// Reads through ReportData on every access, so ReportData must be set before this is used.
        /// </summary>
        protected List<T> TypedData
        {
            get
            {
                return ReportData.GetTypedData<T>();
            }
        }

        /// <summary>
        /// Builds lazily. When the shared builder is empty it runs SetPrintableItems and then
        /// RenderHTML, which replaces the builder, and returns the text. Once the builder is
        /// filled, later reads return the same text without rebuilding.
        /// </summary>
        public virtual string SourceHTML {
            get {
                if(string.IsNullOrEmpty(htmlString.ToString()))
                {
                    SetPrintableItems();
                    RenderHTML();
                }

                return htmlString.ToString(); 
            }
            private set { htmlString.Append(value); }
        }

        /// <summary>
        /// Fills the placeholder tokens in header, footer and section templates, treating null
        /// input as an empty string. The print time comes from DateTime.Now at each call, so each
        /// page carries its own timestamp.
        /// </summary>
        protected virtual string TokenReplace(string input) {
            // User is wrapped in an h2 only when non-empty; a null or empty name is inserted as it
            // is.
            string output = (input ?? string.Empty)
                .Replace("%CSS%", LANG.ReportHTMLSource.CSS_Shared_Receipt)
                .Replace("%%PrintDateTime%%", string.Format("<div style='border:1px solid #000;padding: 4px;'><strong>Printed: {0}</strong></div>", DateTime.Now))
                .Replace("%%SiteName%%", ReportData.SiteName)
                .Replace("%%ReportName%%", this.ReportName)
                .Replace("%%User%%", string.IsNullOrEmpty(this.UserName) ? (this.UserName): string.Format("<h2>{0}</h2>", this.UserName));

            // A window within one day shows a single short date. Start and end on different days
            // give a line break followed by 'start - end' in short date format.
            string dateWindow = this.ReportData.ReportStartDate.ToShortDateString();
            if (this.ReportData.ReportStartDate.Date != this.ReportData.ReportEndDate.Date)
            {
                dateWindow = string.Format("<br/>{0} - {1}", this.ReportData.ReportStartDate.ToShortDateString(), this.ReportData.ReportEndDate.ToShortDateString());
            }

            // Address2 gets a leading line break only when present, so an empty second address
            // line adds no blank line. The top-of-page token is always removed.
            return output
                .Replace("%%DateWindow%%", dateWindow)
                .Replace("%%TopOfPageToken%%", string.Empty)
                .Replace("%%Logo%%", this.LogoPath)
                .Replace("%%SiteName%%", this.SiteName)
                .Replace("%%Address1%%", this.Address1)
                .Replace("%%Address2%%", string.IsNullOrEmpty(this.Address2) ? (this.Address2) : "<br/>" + Address2)
                .Replace("%%City%%", this.City)
                .Replace("%%State%%", this.State)
                .Replace("%%Zip%%", this.Zip)
                .Replace("%%PhoneNumber%%", this.PhoneNumber);
        }

        /// <summary>
        /// Joins the framed sections with newlines into one HTML block for RenderHTML.
        /// </summary>
        protected string RenderData()
        {
            return string.Join(Environment.NewLine, GetAllSections());
        }

        /// <summary>
        /// Always returns at least three entries: the start marker, then either every collected
        /// section or one centred No_Data_Message line, then the end marker. For example, two
        /// sections give START, section, section, END. The list is also kept in
        /// _outputPrintSections for the page handler.
        /// </summary>
        protected string[] GetAllSections()
        {
            if (_printSections == null)
            {
                _printSections = new List<string>();
            }

            _outputPrintSections = new List<string>();
            _outputPrintSections.Add("<!-- START //-->");

            if (_printSections.Count == 0)
            {
                _outputPrintSections.Add(string.Format("<div style='text-align:center;padding: 8px;font-weight:strong;'>-- {0} --</div>", No_Data_Message));
            }
            else
            {
                _outputPrintSections.AddRange(_printSections.Select(a => a));
            }

            _outputPrintSections.Add("<!-- END //-->");
            
            return _outputPrintSections.ToArray();
        }

        /// <summary>
        /// Resets the collected sections to null, which discards anything added before the call;
        /// AddPrintedLine recreates the list on the next add.
        /// </summary>
        protected virtual void GeneratePrintData() {
            _printSections = null;

            if (TypedData != null)
            {
                var count = TypedData.Count;
            }
        }

        /// <summary>
        /// Empty here, so the call from SourceHTML does nothing and RenderHTML does the work.
        /// </summary>
        protected override void SetPrintableItems() {}

        /// <summary>
        /// Builds the whole report without paging. It regenerates the data, replaces the shared
        /// builder, then appends the header, an optional filter box, the framed sections and the
        /// footer, each passed through TokenReplace.
        /// </summary>
        public override void RenderHTML() {
            GeneratePrintData();
            htmlString = new StringBuilder();
            htmlString.AppendLine(TokenReplace(ReportHeader));
            // The filter box appears only while CurrentPage is at most 1 and a search filter is
            // set.
            if (CurrentPage <= 1 && !string.IsNullOrEmpty(ReportData.SearchFilter))
            {
                htmlString.AppendFormat("<div style='font-size:9pt;padding:4px;border:1px dashed #000;'><em><strong>FILTER:</strong> {0}</em></div>", ReportData.SearchFilter);
            }
            htmlString.AppendLine(TokenReplace(RenderData()));
            htmlString.AppendLine(TokenReplace(ReportFooter));
        }

        /// <summary>
        /// Sets up paging and sends the report to the printer. GetAllSections also refreshes
        /// _outputPrintSections, which the page callbacks then slice starting from index 0.
        /// </summary>
        public void Print() {
            GeneratePrintData();
            
            // The two markers make count one more than the number of sections. One section gives
            // count 2 and one page; 120 sections give count 121, and 121 / 50 = 2 remainder 21, so
            // 3 pages.
            var count = GetAllSections().Count() - 1;
            var times = Convert.ToInt32(count/MaxItemsPerReceipt);

            // Integer division rounds down, so any remainder adds one more page.
            if (count % MaxItemsPerReceipt != 0) times++;

            AdjustTotalPages(times);

            index = 0;
            try {
                // The print document is disposed in the finally block even when printing throws.
                _printDocument.Print();
            } finally { 
                _printDocument.Dispose();
            }
        }

        /// <summary>
        /// Position of the next entry in _outputPrintSections to print. It is shared across page
        /// callbacks and reset by Print.
        /// </summary>
        private int index = 0;
        /// <summary>
        /// Handles one page callback. While pages remain it advances CurrentPage, takes the next
        /// slice of framed sections, renders it between header and footer at 95% scale, and sets
        /// HasMorePages so the printer keeps calling until CurrentPage reaches TotalPages.
        /// </summary>
        protected override void printDocument_PrintPage(object sender, PrintPageEventArgs e) {
            htmlString = new StringBuilder();

            e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;
            e.Graphics.PageScale = 0.95F;

            Brush brush = new SolidBrush(Color.Black);

            if (CurrentPage < TotalPages) {
                IncrementCurrentPage();

                // Last valid index; the slice end is clamped to it so the loop never reads past
                // the END marker.
                int d = _outputPrintSections.Count() - 1;

                int start = index;
                // The loop below includes both ends, so a page takes entries start through end.
                // With 50 per page and index 0, the first page takes entries 0 to 50 and leaves
                // index at 51.
                int end = index + MaxItemsPerReceipt;
                if (end > d) end = d;

                StringBuilder sb = new StringBuilder();

                // If the entry just before this page's slice was a spacer, it is repeated at the
                // top so the gap survives the page break.
                if (CurrentPage > 1 && start > 0 && _outputPrintSections[start - 1].Equals(SPACER_DIV)) {
                    sb.AppendLine(SPACER_DIV);
                }

                for (int i = start; i <= end; i++) {
                    sb.AppendLine(_outputPrintSections[i]);
                    index++;
                }
                // Header and footer are chosen per page, because ReportHeader and ReportFooter
                // read CurrentPage, which was just advanced.
                var s = TokenReplace(this.ReportHeader) + sb.ToString() + TokenReplace(this.ReportFooter);

                // This container does no drawing; it is laid out only to measure the rendered size
                // for the watermark.
                var container = new HtmlContainer();
                container.MaxSize = new SizeF(295, 8100);
                container.SetHtml(s);
                // Draws from the page origin within an area 295 units wide.
                HtmlRender.RenderGdiPlus(
                    e.Graphics, s, new PointF(), new SizeF(295, 8100), null, null, null);

                string watermarkString = string.Empty;
                int watermarkSize = 20;

                // Only the two cash-out watermarks set any text; every other value leaves it
                // empty, so no watermark is drawn.
                switch (ReportWaterMark)
                {
                    case Watermark.PendingCashOut:
                        watermarkString = LANG.ReceiptTextResource.PendingCashOutWatermark;
                        watermarkSize = 15;
                        break;
                    case Watermark.ReprintedCashOut:
                        watermarkString = LANG.ReceiptTextResource.CashOutReprintWatermark;
                        watermarkSize = 14;
                        break;
                }

                // Handle Multiple pages
                e.HasMorePages = CurrentPage < TotalPages;
                // Layout runs only when a watermark will be drawn, giving AddWaterMark the
                // measured content size.
                if (!string.IsNullOrEmpty(watermarkString) && ReportWaterMark != Watermark.None)
                {
                    container.PerformLayout(e.Graphics);
                    this.AddWaterMark(e, watermarkString, container.ActualSize, e.HasMorePages, watermarkSize, true);
                }
            } else {
                // A callback after the last page ends the job without drawing anything.
                e.HasMorePages = false;
            }
        }

        /// <summary>
        /// Sorts by the public property named in the sort option, read through reflection,
        /// comparing the keys as objects with the default comparer. A null option, or a name that
        /// matches no property, returns the input list itself; otherwise a new sorted list is
        /// returned.
        /// </summary>
        protected List<TEntity> GetSortedContainer<TEntity>(List<TEntity> data, SortOption sort) {
            if (sort == null) {
                return data;
            }

            var prop = typeof(TEntity).GetProperty(sort.PropertyName);

            if (prop != null) {
                if (sort.SortDirection == SortDirection.Ascending) {
                    return data.OrderBy(d => prop.GetValue(d, null)).ToList();
                }
                else {
                    return data.OrderByDescending(d => prop.GetValue(d, null)).ToList();
                }
            }

            return data;
        }

        /// <summary>
        /// Keeps items where the text of any public property contains the filter, ignoring case.
        /// For example, the filter 'Smi' keeps an item whose Name is 'John Smith'. A null, empty or
        /// whitespace filter returns the input list itself.
        /// </summary>
        protected List<TEntity> GetStringFilteredList<TEntity>(List<TEntity> data, string filter) {
            if (string.IsNullOrWhiteSpace(filter)) {
                return data;
            }
            // The filter is lowered once here, so AnyPropertyMatchesFilter only has to lower each
            // value.
            filter = filter.ToLower();

            return data.Where(obj => AnyPropertyMatchesFilter(obj, filter)).ToList();
        }

        /// <summary>
        /// Skips null values and stops at the first match. It reads the runtime type, so properties
        /// a subclass of TEntity adds are searched too.
        /// </summary>
        private bool AnyPropertyMatchesFilter(object obj, string filter)
        {
            foreach (PropertyInfo p in obj.GetType().GetProperties())
            {
                object val = p.GetValue(obj, null);
                if (val != null && val.ToString().ToLower().Contains(filter))  {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Picks the header template for the current page. From page two on the order is the paged
        /// header field, the '&lt;TypeName&gt;_PagedHeader' resource, then
        /// 'GenericReport_PagedHeader'. On page one it is the field set through this property, then
        /// '&lt;TypeName&gt;_Header'. 'GenericReport_Header' is the last fallback for both.
        /// TypeName is the last dotted part of the runtime type name.
        /// </summary>
        protected string ReportHeader {
            get {
                string input = string.Empty;

                if (this.CurrentPage > 1) {
                    input = _reportPagedHeader;
                    if (string.IsNullOrEmpty(input)) {
                        // A lookup that throws is ignored, so the generic resource is used
                        // instead.
                        try {
                            input = LANG.ReportHTMLSource.ResourceManager.GetString(string.Format("{0}_PagedHeader", GetType().ToString().Split('.').Last()));   
                        } catch (Exception) { }
                    }
                    if (string.IsNullOrEmpty(input)) {
                        input = LANG.ReportHTMLSource.ResourceManager.GetString("GenericReport_PagedHeader");   
                    }
                }
                else {
                    input = _reportHeader;
                    if (string.IsNullOrEmpty(input)) {
                        try
                        {
                            input = LANG.ReportHTMLSource.ResourceManager.GetString(string.Format("{0}_Header", GetType().ToString().Split('.').Last()));
                        }
                        catch (Exception) { }
                    }
                }
                if (string.IsNullOrEmpty(input))
                {
                    input = LANG.ReportHTMLSource.ResourceManager.GetString("GenericReport_Header");
                }

                return input;
            }
            // The setter changes only the first-page header; headers for later pages are
            // unaffected.
            set { _reportHeader = value; }
        }

        /// <summary>
        /// A single-page report and the last page use the plain footer; every other page uses the
        /// 'Paged' footer. Since &amp;&amp; binds before ||, a 3-page report looks up
        /// '&lt;TypeName&gt;_PagedFooter' on pages 1 and 2 and '&lt;TypeName&gt;_Footer' on page 3.
        /// A missing or failed lookup falls back to the matching 'GenericReport_' footer.
        /// </summary>
        protected string ReportFooter {
            get {
                string output = string.Empty;
                string suffix = "Paged";
                try {
                    if(CurrentPage <= 1 && TotalPages == 1 || CurrentPage == TotalPages) {
                        suffix = string.Empty;
                    }
                    output = LANG.ReportHTMLSource.ResourceManager.GetString(string.Format("{0}_{1}Footer", GetType().ToString().Split('.').Last(), suffix));
                }
                catch (Exception) { }

                if (string.IsNullOrEmpty(output))
                {
                    output = LANG.ReportHTMLSource.ResourceManager.GetString(string.Format("GenericReport_{0}Footer", suffix)); ;
                }

                return output;
            }
        }

        /// <summary>
        /// Joins the given rows with newlines inside one table. A null array or no rows gives an
        /// empty string rather than an empty table.
        /// </summary>
        protected string EncloseTableRow(params string[] tableRowInput) {
            string output = string.Empty;

            if (tableRowInput != null && tableRowInput.Length > 0) {
                output = string.Join(Environment.NewLine, tableRowInput);
            }
            if (!string.IsNullOrEmpty(output)) {
                return string.Format(TABLE_FORMAT, output);
            }
            return string.Empty;
        }


        /// <summary>
        /// A null or empty format adds nothing; otherwise the formatted text passes through the
        /// checks in AddPrintedLine.
        /// </summary>
        protected void AddPrintedLineFormat(string format, params object[] formatParams) {
            if (!string.IsNullOrEmpty(format))
                AddPrintedLine(string.Format(format, formatParams));
        }

        /// <summary>
        /// Adds a section unless it is empty or, with newlines removed, equals one of the filler
        /// shapes from the constructor. The list is created on first use because GeneratePrintData
        /// leaves it null.
        /// </summary>
        protected void AddPrintedLine(string content) {
            if (!string.IsNullOrEmpty(content) && !_invalidSectionValues.Contains(content.Replace(Environment.NewLine, "")))
            {
                if (_printSections == null)
                {
                    _printSections = new List<string>();
                }
                _printSections.Add(content);
            }
        }

        /// <summary>
        /// Applies the same empty and filler checks as AddPrintedLine, but adds to the given list.
        /// </summary>
        protected void AddPrintedLineToTargetList(string content, List<string> target)
        {
            if (!string.IsNullOrEmpty(content) && !_invalidSectionValues.Contains(content.Replace(Environment.NewLine, "")))
            {
                if (target == null)
                {
                    target = new List<string>();
                }
                target.Add(content);
            }
        }

        /// <summary>
        /// Each line is checked on its own, so a rejected line is skipped without affecting the
        /// rest.
        /// </summary>
        protected void AddPrintedLines(params string[] content) {
            foreach (string line in content) {
                AddPrintedLine(line);
            }
        }

        /// <summary>
        /// addStyle goes into the style attribute exactly as given; the default empty string gives
        /// an empty style.
        /// </summary>
        protected string EncloseInStyledDiv(string input, string addStyle = "")
        {
            return string.Format("<div style='{1}'>{0}</div>", input, addStyle);
        }
    }
}
