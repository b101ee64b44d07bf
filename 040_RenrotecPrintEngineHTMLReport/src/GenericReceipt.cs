namespace Renrotec.PrintEngine.HTMLReport
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using Renrotec.PrintEngine.HTMLReport.DataFormatter;
    using Renrotec.PrintEngine.HTMLReport.Interfaces;
    using CyvoFen.Core.DTO.Data;
    using CyvoFen.Core.Localization;

    /// <summary>
    /// Generic receipt
    /// </summary>
    public abstract class GenericReceipt : BaseReceipt<OrderedMenuItem>, IReceipt, IPrintable
    {
        protected bool IncludePrinterNameInFooter;

        private string _reportHeader = string.Empty;
        private string _reportPagedHeader = string.Empty;

        /// <summary>
        /// Markup shown on training checks.
        /// </summary>
        protected const string TRAINING_IDENTIFIER = "<div class='guestidentifier'>*** TRAINING ***</div>";
        
        /// <summary>
        /// The current time used for the printed date and time on the receipt.
        /// </summary>
        protected DateTime _currentTimeOnNSOEServer { get; set; }

        /// <summary>
        /// Initializes a new instance of the Receipt class
        /// </summary>
        public GenericReceipt(IPrintableDocument printDocument)
            : base(printDocument)
        {
            _dataFormatter = new HTML();
            _currentTimeOnNSOEServer = DateTime.Now;
        }

        /// <summary>
        /// Sent for preparation time
        /// </summary>
        public DateTime SentTime { get; set; }

        /// <summary>
        /// Check to be printed
        /// </summary>
        public Check Check { get; set; }

        /// <summary>
        /// List of marketing text to place in the header
        /// </summary>
        public List<string> MarketingHeaderMessages { get; set; }

        /// <summary>
        /// List of marketing text to place in the footer
        /// </summary>
        public List<string> MarketingFooterMessages { get; set; }

        /// <summary>
        /// Footer message to print on the document.
        /// </summary>
        public string FooterMessage { get; set; }

        /// <summary>
        /// Gets or sets the verbage to indicate whose copy it is on the guest check
        /// ie. Customer, Restaurant, Account Holder, etc.
        /// </summary>
        public string WhosCopy { get; set; }

        /// <summary>
        /// Gets the source HTML text that is passed to the browser object during rendering to the print driver
        /// </summary>
        public virtual string SourceHTML
        {
            get
            {
                // Renders the whole receipt into a single HTML string. The item limit is raised
                // for this, and the previous value is restored afterwards.
                htmlString.Clear();
                int previousMaxLines = MaxItemsPerReceipt;
                MaxItemsPerReceipt = int.MaxValue;

                // SetStack reverses the list only on the first call, so calling this after Print
                // may change the item order.
                this.SetPrintableItems();
                this.RenderHTML();
                // Not restored if rendering throws.
                MaxItemsPerReceipt = previousMaxLines;

                return htmlString.ToString();
            }
            private set
            {
                htmlString.Append(value);
            }
        }

        /// <summary>
        /// Get formatted plain text of the receipt.  This specifically uses the original source HTML because
        /// there are formatted elements such as center, bold, underline and the like
        /// </summary>
        public virtual string FormattedPlainText
        {
            get
            {
                HTML converter = new HTML();
                return converter.ConvertHTMLToFormattedString(SourceHTML);
            }
        }

        /// <summary>
        /// Initialize - required implementation for all receipts
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            MarketingHeaderMessages = new List<string>();
            MarketingFooterMessages = new List<string>();
        }
        
        /// <summary>
        /// Renders the HTML used to print the check for an order
        /// </summary>
        public override void RenderHTML()
        {
            htmlString.AppendLine(TokenReplace(this.ReportHeader));

            htmlString.AppendLine(TokenReplace(RenderData()));

            // The printer name is shown only on the last page, and only when the flag is set.
            if (CurrentPage >= TotalPages && IncludePrinterNameInFooter)
            {
                htmlString.AppendLine(string.Format("<div style='font-size:7pt;text-align:center;'>-- {0} --</div>", this.CurrentPrinterName));
            }

            htmlString.AppendLine(TokenReplace(this.ReportFooter));
        }

        protected virtual string RenderData()
        {
            StringBuilder returnValue = new StringBuilder();


            if (Check == null)
            {
                returnValue.AppendLine("<div style='text-align:center;padding: 8px;font-weight:strong;'>-- No data --</div>");
            }
            else
            {
                returnValue.AppendFormat("Found Check # {0}", Check.CheckNumber);
            }

            return returnValue.ToString();

        }

        /// <summary>
        /// Handle tokenizing the required tokens applicable for the generic report
        /// </summary>
        /// <param name="input">String to tokenize</param>
        /// <returns>String result</returns>
        protected virtual string TokenReplace(string input)
        {
            // The CSS token uses single percent signs, while the other tokens use double ones. The
            // City pattern also consumes the comma after the token. A null replacement value
            // removes the token.
            string result = input.Replace("%CSS%", ReportHTMLSource.CSS_Shared_Receipt)
                .Replace("%%Logo%%", LogoPath)
                .Replace("%%WhosCopy%%", WhosCopy)
                .Replace("%%SiteName%%", SiteName)
                .Replace("%%Address1%%", this.Address1)
                .Replace("%%Address2%%", string.IsNullOrEmpty(this.Address2) ? "" : "<br/>" + this.Address2)
                .Replace("%%City%%,", this.City)
                .Replace("%%State%%", this.State)
                .Replace("%%Zip%%", this.Zip)
                .Replace("%%PhoneNumber%%", PhoneNumber)
                    .Replace("%%PrintDateTime%%",
                        string.Format("<div style='border:1px solid #000;padding: 4px;font-size: 8pt;'><strong>Printed: {0}</strong></div>", _currentTimeOnNSOEServer));

            string dateWindow = _currentTimeOnNSOEServer.ToShortDateString();
            return result.Replace("%%DateWindow%%",
                dateWindow)
                .Replace("%%TopOfPageToken%%", "");
        }

        /// <summary>
        /// A required method for implementation 
        /// This method populates the collection of items to be printed,
        /// including suspense items when requested.
        /// </summary>
        protected override void SetPrintableItems()
        {
            List<OrderedMenuItem> allItemsBeingPrinted = new List<OrderedMenuItem>();

            // Suspense items come before ordered items. The Suspense format prints only suspense
            // items, and only when suspense items are requested.
            if (Check.PrintOptions.IncludeSuspenseItems)
            {
                allItemsBeingPrinted.AddRange(Check.SuspenseListItems.ToArray());
            }

            if(Check.PrintOptions.PrintFormat != GuestReceiptPrintFormat.Suspense)
            {
                allItemsBeingPrinted.AddRange(Check.OrderedItems);
            }

            SetStack(allItemsBeingPrinted);
        }

        public virtual void Print()
        {
            // The later checks override the earlier ones, so the priority is time sent first, then
            // closed, then training.
            this.CheckWatermark = Watermark.None;

            if (Check.PrintOptions.IsTraining)
            {
                this.CheckWatermark = Watermark.Training;
            }

            if (Check.PrintOptions.PrintFormat == GuestReceiptPrintFormat.Closed)
            {
                this.CheckWatermark = Watermark.ClosedCheck;
            }

            if (Check.PrintOptions.PrintSentForPrepOn)
            {
                this.CheckWatermark = Watermark.TimeSent;
            }

            SetPrintableItems();

            try
            {
                // The document is disposed even if printing throws, so this receipt cannot print a
                // second time.
                _printDocument.Print();
            }
            finally
            {
                _printDocument.Dispose();
            }
        }

        /// <summary>
        /// Dynamic ReportHeader Property to handle Paged Headers via Resx Localization
        /// </summary>
        protected string ReportHeader
        {
            get
            {
                string returnValue = string.Empty;

                // Page 1 uses the header, and later pages use the paged header. Each first tries a
                // resource named after the concrete class, then falls back to the GenericReceipt
                // resource. Nothing ever assigns the paged header field, so it stays empty.
                if (CurrentPage > 1)
                {
                    returnValue = _reportPagedHeader;
                    if (string.IsNullOrEmpty(returnValue))
                    {
                        try
                        {
                            // Resource lookup failures are ignored so that the fallback header is
                            // used.
                            returnValue = ReportHTMLSource.ResourceManager.GetString(string.Format("{0}_PagedHeader", GetType().ToString().Split('.').Last()));
                        }
                        catch (Exception)
                        {
                        }
                    }
                    if (string.IsNullOrEmpty(returnValue))
                    {
                        returnValue = ReportHTMLSource.ResourceManager.GetString("GenericReceipt_PagedHeader");
                    }
                }
                else
                {
                    returnValue = _reportHeader;
                    if (string.IsNullOrEmpty(returnValue))
                    {
                        try
                        {
                            returnValue = ReportHTMLSource.ResourceManager.GetString(string.Format("{0}_Header", GetType().ToString().Split('.').Last()));
                        }
                        catch (Exception)
                        {
                        }
                    }

                }

                // This fallback also covers a missing paged header.
                if (string.IsNullOrEmpty(returnValue))
                {
                    returnValue = ReportHTMLSource.ResourceManager.GetString("GenericReceipt_Header");
                }

                return returnValue;
            }
            set
            {
                _reportHeader = value;
            }
        }

        protected string ReportFooter
        {
            get
            {
                string returnValue = string.Empty;

                try
                {
                    // Tries the footer resource for the concrete class first, then the
                    // GenericReceipt footer.
                    returnValue = ReportHTMLSource.ResourceManager.GetString(string.Format("{0}_Footer", GetType().ToString().Split('.').Last()));
                }
                catch (Exception)
                {
                }

                if (string.IsNullOrEmpty(returnValue))
                {
                    returnValue = ReportHTMLSource.ResourceManager.GetString("GenericReceipt_Footer");
                }

                return returnValue;
            }
        }
        /// <summary>
        /// Get the Locolization value from the local cache (ReceiptLabelLocalizations)
        /// </summary>
        protected string ToLocalization(string AppId, string _default)
        {
            string output = _default;
            // A null language id gives an empty string, which skips the lookup. An empty Guid also
            // keeps the default. If no cached entry matches, the default is kept.
            if (Check.PrintOptions.LanguageId + "" != "")
            {
                Guid LanguageId = Check.PrintOptions.LanguageId;
                if (!LanguageId.Equals(default(Guid)))
                {
                    var localization = CacheManagement.CacheManager.Instance.ReceiptLabelLocalizations.Where(r => r.AccountLanguageId == Check.PrintOptions.LanguageId && r.AppId == AppId).FirstOrDefault();
                    if (localization + "" != "")
                        output = localization.Localization;
                }
            }
            return output;
        }
    }
}
