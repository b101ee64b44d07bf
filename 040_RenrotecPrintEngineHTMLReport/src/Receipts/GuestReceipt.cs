/*
 * Builds the HTML for a guest check receipt from the inherited Check, its print options and server
 * settings. The overridden RenderData joins three sections: a header (print time, server, table,
 * order number, survey code, top marketing messages) on the first page only, then the ordered
 * items, then a footer. The footer holds payments, balance due, loyalty rewards, barcodes, the
 * pay-link QR code, a suggested gratuity, bottom marketing messages and the footer message.
 * TokenReplace fills the top-of-page token with a training marker, a reprint stamp and the guest
 * identifier before handing off to the base class. Print lowers the item limit per receipt to 4
 * when any item has components, and does so before the base print runs.
 */
using Renrotec.CacheManagement;
using Renrotec.Common.Utils;
using Renrotec.DAL;
using Renrotec.DAL.DTO.Configuration.Programs;
using Renrotec.DAL.DTO.Customer;
using Renrotec.DAL.Localization;
using Renrotec.PrintEngine.HTMLReport.Interfaces;
using CyvoFen.Core.DTO.Data;
using CyvoFen.Core.Localization;
using CyvoFen.OrderEntry.CalculationEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Renrotec.PrintEngine.HTMLReport.Receipts
{
    public partial class GuestReceipt : GenericReceipt, IGuestFacingReceipt
    {
        private bool _includeChit;

        #region Constants
        /// <summary>
        /// Large heading for refund and reprint receipts; RenderDataHeader fills it with the
        /// upper-cased localized word, above the order number line.
        /// </summary>
        private const string RECEIPT_TYPE = "<span style='font-size: 18pt;font-weight: normal;'>{0}</span><br/>";
        /// <summary>
        /// Filled with the receipt type label (for example the localized "Check") and the check
        /// number, in bold.
        /// </summary>
        private const string ORDER_NUMBER_FORMAT = "<span style='font-size: 12pt;font-weight: normal;'>{0}#: </span><span style='font-size: 12pt;font-weight: bold;'>{1}</span>\n";
        /// <summary>
        /// Wrapper for one marketing message; callers place it inside a table row and cell so it
        /// sits within an item detail container.
        /// </summary>
        private const string MARKETING_MESSAGE_FORMAT = "<div style='text-align:center;margin: 0 2px 4px 0;padding-top:2px;font-size:8pt;width:280px;'>{0}</div>\n";
        private const string FOOTER_MESSAGE_FORMAT = "<div style='text-align:center;font-size:11pt;margin-top:0px;'>{0}</div>";
        /// <summary>
        /// Two centred lines for a closed check reprint: the localized reprint label, then the time
        /// the reprint was made.
        /// </summary>
        private const string CLOSED_CHECK_REPRINT = "<div style='text-align:center;font-size:10pt;font-weight:bold;width:280px;'>=== {0} === <br />=== {1} ===</div>";
        private const string FONT_STYLE_ITALIC = "font-style: italic;";
        #endregion

        #region Properties
        /// <summary>
        /// Passed with SuggestedGratuityText to the data formatter, together with a gratuity base
        /// amount, to build the suggested gratuity block in RenderBalance.
        /// </summary>
        public List<decimal> SuggestedGratuities { get; set; }
        public string SuggestedGratuityText { get; set; }
        #endregion

        #region Private Properties
        private string BALANCE_DUE_FORMAT
        {
            get
            {
                // The doubled braces survive this first Format as a literal "{0:C}", so the result
                // is itself a format string; RenderBalance then fills it with Check.BalanceDue as
                // currency, giving the localized label followed by an amount such as "$12.50".
                return string.Format(@"<div class='_indented' style='padding-top:10px;font-size: 16pt;text-align:center;'>{0} {{0:C}}</div>",
                    ToLocalization("BalanceDue", ReceiptTextResource.BalanceDue));
            }
        }

        private string TWO_COLUMN_SPACER
        {
            get
            {
                return string.Format(ReportHTMLSource.Menu_Item_Two_Column_Indented_Format, "height: 8px;", "&nbsp;");
            }
        }

        /// <summary>
        /// Appended to the inline style of indented lines (quantity, weight, guest name,
        /// adjustments, gift cards) so they print smaller than the item name line.
        /// </summary>
        private string FONT_SIZE_SMALLER = "font-size: .85em;";
        #endregion

        public GuestReceipt(IPrintableDocument printDocument)
            : base(printDocument)
        {
            // Guest receipts turn off the printer name that the base footer can show.
            this.IncludePrinterNameInFooter = false;
        }

        #region Overridden Parent Methods
        /// <summary>
        /// Prepends a banner to the %%TopOfPageToken%% placeholder, then lets the base class
        /// replace the remaining tokens. The banner holds, in order, the training marker, the
        /// closed check reprint stamp and the guest identifier, each only when its option applies.
        /// </summary>
        protected override string TokenReplace(string input)
        {

            string languageCultureName = "";

            if (Check.PrintOptions.LanguageId.ToString() != "")
            {
                if (!Check.PrintOptions.LanguageId.Equals(default(Guid)))
                {
                    // Resolves the account language chosen in the print options to a culture name;
                    // the result is used only for the reprint timestamp below.
                    var language = CacheManager.Instance.AccountLanguages.Where(r => r.AccountLanguageId == Check.PrintOptions.LanguageId).FirstOrDefault();
                    // string.Concat of a null object yields an empty string, so this comparison
                    // works as the null test for the lookup result.
                    if (string.Concat(language) != "")
                    {
                        languageCultureName = string.Concat(language) != "" ? language.LanguageCultureName : "";
                    }
                }
            }

            var output = input;

            var topOfPageString = string.Empty;

            if (Check.PrintOptions.IsTraining)
            {
                // Assigned rather than appended because the training marker always comes first in
                // the banner.
                topOfPageString = TRAINING_IDENTIFIER;
            }

            if (Check.PrintOptions.PrintFormat == GuestReceiptPrintFormat.ClosedCheckDetailReprint)
            {
                topOfPageString += string.Format(CLOSED_CHECK_REPRINT, ToLocalization("ClosedCheckReprint", ReceiptTextResource.ClosedCheckReprint),
                          (!string.IsNullOrEmpty(languageCultureName) == true ? DateTime.Now.ToString("dddd, MMMM d, yyyy hh:mm tt", new CultureInfo(languageCultureName)) : DateTime.Now.ToString()));
            }

            // All three conditions must hold: the option to include the identifier, a non-empty
            // identifier, and the option to print it on the receipt.
            if (Check.PrintOptions.IncludeGuestIdentifier && !string.IsNullOrEmpty(Check.GuestIdentifier) && Check.PrintOptions.PrintGuestIdentifierOnReceipt)
            {
                if (Check.GuestIdentifier.Trim() != "")
                {
                    // A single line is wrapped into pieces; several lines keep their own breaks
                    // and the font size is picked from the longest line.
                    var identifiers = Check.GuestIdentifier.Split(new string[] { "\n" }, StringSplitOptions.None);
                    if (identifiers.Count() == 1)
                    {
                        var wrappedIdentifierLines = identifiers[0].WrapStringToWords(13);
                        var renderIdentifier = string.Empty;
                        foreach (var identifier in wrappedIdentifierLines)
                        {
                            renderIdentifier += identifier + "<br/>";
                        }

                        // Drops the trailing "<br/>" (five characters) added after the last
                        // wrapped piece.
                        renderIdentifier = renderIdentifier.Substring(0, renderIdentifier.Length - 5);

                        topOfPageString += string.Format(ReportHTMLSource.GuestIdentifierWrapped, renderIdentifier);
                    }
                    else
                    {
                        var renderIdentifier = "";
                        foreach (var identifier in identifiers)
                        {
                            renderIdentifier += identifier + "<br/>";
                        }

                        // Longest identifier line in characters; it picks the font size so that
                        // the widest line fits the receipt width.
                        string largestStringSize = identifiers.OrderByDescending(s => s.Length).First();

                        // Maps a line length to a point size; longer lines get smaller text.
                        Dictionary<int, int> dicSizes = new Dictionary<int, int>
                        {
                            {12, 24}, {13, 22}, {14, 21}, {15, 19}, {16, 18}, {17, 17}, {18, 16}, {19, 15}, {21, 14},
                            {22, 13}, {24, 12}, {26, 11}, {29, 10}, {32, 9}, {36, 8}
                        };
                        var cnt = largestStringSize.Length;
                        // Walks up to the next length that has an entry. For example, a longest
                        // line of 20 characters moves to 21 and gets 14pt, and a line of 5
                        // characters climbs to 12 and gets 24pt. At 37 or more the loop stops at
                        // once, and at 33 to 35 it stops on 36.
                        while (!dicSizes.ContainsKey(cnt) && cnt <= 36)
                            cnt++;

                        string areaSize = string.Empty;

                        // Past 36 characters the smallest size (8pt) is used and wrapping styles
                        // are added, so a very long line still breaks inside the area.
                        if (cnt > 36)
                        {
                            cnt = 36;
                            areaSize = " " +
                                       // Ensures even super long string collapse to new lines
                                       "white-space: pre-line; word-wrap:break-word; padding: 0px 10px 10px 10px;";
                        }

                        // The size text is formatted into the style first. The closing quote and
                        // div that follow show that the resource string leaves its style attribute
                        // open for this appended text. The "{0}" left at the end is filled with
                        // the joined lines at the next step.
                        string getIndentifierString = ReportHTMLSource.GuestIdentifierResizable +
                                                      string.Format(" font-size: {0}pt;" + areaSize, dicSizes[cnt]) +
                                                      "\" >{0}</div>";

                        topOfPageString += string.Format(getIndentifierString, renderIdentifier);

                    }
                }
            }

            // The banner replaces the token even when it is empty, so the placeholder never
            // reaches the base replacement.
            output = output.Replace("%%TopOfPageToken%%", topOfPageString);
            return base.TokenReplace(output);
        }

        protected override string RenderData()
        {
            // These localized watermark texts are set on the instance before any section is
            // rendered.
            this.CheckReprintWatermark = ToLocalization("CheckReprintWatermark", ReceiptTextResource.CheckReprintWatermark);
            this.DoNotPay = ToLocalization("DoNotPay", ReceiptTextResource.DoNotPay);
            this.TimeSentWatermark = ToLocalization("TimeSentWatermark", ReceiptTextResource.TimeSentWatermark);

            var sb = new StringBuilder();

            // The header appears only on the first page; the body and footer are rendered for
            // every page.
            if (CurrentPage <= 1)
            {
                sb.AppendLine(RenderDataHeader());
            }
            sb.AppendLine(RenderDataBody());
            sb.AppendLine(RenderDataFooter());

            return sb.ToString();
        }

        public override void Print()
        {
            // An item with any component sets the per-receipt item limit to 4, and it must be set
            // before base.Print runs so the limit is in place when printing starts.
            if (Check.OrderedItems.Any(oi => oi.Components.Any()))
            {
                MaxItemsPerReceipt = 4;
            }
            base.Print();
        }
        #endregion

        #region Helper Methods

        #region Render Receipt Section

        /// <summary>
        /// Header lines run in a fixed order: print time, optional server, table, optional guest
        /// name and guest count, then a paragraph with the order number, pick-up time and reprint
        /// details. Survey code and top marketing messages follow.
        /// </summary>
        private string RenderDataHeader()
        {
            var strReturn = new StringBuilder();

            // Check.PrintTime is passed, but for a closed check reprint
            // GetPrintTimeOrClosedCheckTime reads Check.PrintTime directly and can show "never
            // printed" instead.
            strReturn.AppendLine(GetPrintTimeOrClosedCheckTime(Check.PrintTime));

            if (Check.PrintOptions.IncludeServer)
            {
                strReturn.AppendLine(ColonValue(ToLocalization("Servers", ReceiptTextResource.Servers), Check.ServerName));
            }

            strReturn.AppendLine(ColonValue(ToLocalization("Table", ReceiptTextResource.Table), Check.TableNumber));

            if (Check.PrintOptions.IncludeGuestName && !string.IsNullOrEmpty(Check.GuestName))
            {
                strReturn.AppendLine(ColonValue(ToLocalization("GuestName", ReceiptTextResource.GuestName), Check.GuestName));
            }

            if (Check.PrintOptions.IncludeGuestCount)
            {
                strReturn.AppendLine(ColonValue(ToLocalization("NumberOfGuests", ReceiptTextResource.NumberOfGuests), Check.NumberInParty.ToString()));
            }

            strReturn.AppendLine("<p>");

            if (Check.PrintOptions.IncludeOrderNumber)
            {
                // The label defaults to "Check"; only pre-orders and advanced orders change it.
                // Refunds and reprints keep "Check" and add a large heading above it.
                var recieptType = ToLocalization("Check", ReceiptTextResource.Check);
                switch (Check.PrintOptions.PrintFormat)
                {
                    case GuestReceiptPrintFormat.PreOrderSummary:
                        recieptType = ToLocalization("PreOrder", ReceiptTextResource.PreOrder);
                        break;
                    case GuestReceiptPrintFormat.AdvancedOrderSummary:
                        recieptType = ToLocalization("AdvancedOrder", ReceiptTextResource.AdvancedOrder);
                        break;

                    case GuestReceiptPrintFormat.InterimCreditAuthorizationSummary:
                        strReturn.AppendFormat(RECEIPT_TYPE, ToLocalization("Refund", ReceiptTextResource.Refund).ToUpper());
                        recieptType = ToLocalization("Check", ReceiptTextResource.Check);
                        break;
                    case GuestReceiptPrintFormat.ClosedCheckDetailReprint:
                        strReturn.AppendFormat(RECEIPT_TYPE, ToLocalization("Reprint", ReceiptTextResource.Reprint).ToUpper());
                        recieptType = ToLocalization("Check", ReceiptTextResource.Check);
                        break;
                    default:
                        recieptType = ToLocalization("Check", ReceiptTextResource.Check);
                        break;
                }
                strReturn.AppendFormat(ORDER_NUMBER_FORMAT, recieptType, Check.CheckNumber);
            }

            if (Check.PickUpTime != null)
            {
                // The "g" format gives the short date and short time in the current culture under
                // the localized pick-up heading.
                strReturn.AppendLine(string.Format(@"<div class='pickuptime'>{0}:<br />{1}</div>",
                                ToLocalization("OrderPickUp", ReceiptTextResource.OrderPickUp),
                                Check.PickUpTime.Value.ToString("g")));
            }
            // This option adds the reprint count, order type and area, plus the day part when one
            // is named.
            if (Check.PrintOptions.IncludeReprints)
            {
                strReturn.AppendLine(ColonValue(ToLocalization("Reprint", ReceiptTextResource.Reprint) + " #", Check.PrintCount.ToString()));
                strReturn.AppendLine(ColonValue(ToLocalization("Order", ReceiptTextResource.Order), Check.OrderType));
                strReturn.AppendLine(ColonValue(ToLocalization("Area", ReceiptTextResource.Area), Check.AreaName));
                if (!string.IsNullOrEmpty(Check.DayPartName))
                {
                    strReturn.AppendLine(ColonValue(ToLocalization("DayPart", ReceiptTextResource.DayPart), Check.DayPartName));
                }
            }
            strReturn.AppendLine("</p>");

            // Survey code location 0 puts the survey code before the top marketing messages, and
            // location 1 puts it after them.
            if ((ServerSystemSetting.PrintSurveyCode) && (ServerSystemSetting.SurveyCodeLocation == 0))
            {
                strReturn.Append(RenderSurveyCode());
                strReturn.AppendLine(ReportHTMLSource.Item_Detail_Container_End);
            }

            // Top Marketing Message
            if (Check.PrintOptions.IncludeTopMarketingMessage && MarketingHeaderMessages != null && MarketingHeaderMessages.Count > 0)
            {
                strReturn.AppendLine(ReportHTMLSource.Item_Detail_Container_Start);

                // Each header message carries a one-character prefix that is stripped before
                // printing; blank entries are skipped.
                foreach (var receiptNote in MarketingHeaderMessages)
                {
                    if (!string.IsNullOrWhiteSpace(receiptNote))
                    {
                        // Special case for messages on top of receipts, we don't want to print account level messages at the top of the receipt (if option is set as so)
                        if (receiptNote.Substring(0, 1) == "0")
                        {
                            // A message whose prefix is "0" prints only when the account marketing
                            // message position setting is 1; any other prefix always prints.
                            if (ServerSystemSetting.AccountMarketingMessagePosition == 1)
                            {
                                strReturn.AppendFormat("<tr><td>" + MARKETING_MESSAGE_FORMAT + "</td></tr>", receiptNote.Substring(1));
                            }
                        }
                        else
                        {
                            strReturn.AppendFormat("<tr><td>" + MARKETING_MESSAGE_FORMAT + "</td></tr>", receiptNote.Substring(1));
                        }
                    }
                }

                strReturn.AppendLine(ReportHTMLSource.Item_Detail_Container_End);
            }

            if ((ServerSystemSetting.PrintSurveyCode) && (ServerSystemSetting.SurveyCodeLocation == 1))
            {
                strReturn.Append(RenderSurveyCode());
                strReturn.AppendLine(ReportHTMLSource.Item_Detail_Container_End);
            }

            return strReturn.ToString();
        }

        /// <summary>
        /// The item list is rendered only when item detail is enabled; otherwise the body is an
        /// empty line.
        /// </summary>
        private string RenderDataBody()
        {
            var strReturn = new StringBuilder();

            if (Check.PrintOptions.IncludeOrderItemDetail)
            {
                strReturn.AppendLine(RenderMenuItems(PrintItems));
            }

            return strReturn.ToString();
        }

        /// <summary>
        /// Payments and balance, the bottom marketing messages, then the footer message.
        /// </summary>
        private string RenderDataFooter()
        {
            var strReturn = new StringBuilder();

            // The balance block comes first, so payments and totals print above the bottom
            // marketing messages.
            strReturn.AppendLine(RenderBalance());

            if (MarketingFooterMessages != null && MarketingFooterMessages.Count > 0)
            {
                strReturn.AppendLine(ReportHTMLSource.Item_Detail_Container_Start);
                // Blank messages are skipped. Unlike the header messages, these print whole, with
                // no prefix character removed.
                foreach (var receiptNote in MarketingFooterMessages.Where(m => !string.IsNullOrWhiteSpace(m)))
                {
                    strReturn.AppendFormat("<tr><td>" + MARKETING_MESSAGE_FORMAT + "</td></tr>", receiptNote);
                }
                strReturn.AppendLine(ReportHTMLSource.Item_Detail_Container_End);
            }

            if (!string.IsNullOrEmpty(FooterMessage))
            {
                strReturn.AppendFormat(FOOTER_MESSAGE_FORMAT, FooterMessage);
            }

            return strReturn.ToString();
        }

        /// <summary>
        /// Builds the time line shown first in the header, starting with a line break. It resolves
        /// the account language to a culture name with the same lookup as TokenReplace.
        /// </summary>
        private string GetPrintTimeOrClosedCheckTime(DateTime printTime)
        {
            var languageCultureName = "";

            if (Check.PrintOptions.LanguageId.ToString() != "")
            {
                if (!Check.PrintOptions.LanguageId.Equals(default(Guid)))
                {
                    var language = CacheManager.Instance.AccountLanguages.Where(r => r.AccountLanguageId == Check.PrintOptions.LanguageId).FirstOrDefault();
                    if (string.Concat(language) != "")
                    {
                        languageCultureName = string.Concat(language) != "" ? language.LanguageCultureName : "";
                    }
                }
            }

            var strTimeSent = new StringBuilder();

            if (Check.PrintOptions.PrintFormat == GuestReceiptPrintFormat.ClosedCheckDetailReprint)
            {
                // DateTime.MinValue marks a check that was never printed; the localized notice is
                // shown, plus the business date in short date form when that is set.
                if (Check.PrintTime == DateTime.MinValue)
                {
                    strTimeSent.AppendLine("<br />" + ToLocalization("ReceiptNeverPrinted", ReceiptTextResource.ReceiptNeverPrinted));
                    if (Check.BusinessDate != DateTime.MinValue)
                    {
                        strTimeSent.AppendLine("<br />" + ToLocalization("BusinessDate", ReceiptTextResource.BusinessDate) + ": " + Check.BusinessDate.ToString("d"));
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(languageCultureName))
                    {
                        // With a resolved culture the time uses a fixed long pattern, so day and
                        // month names come out in that language; without one, the "f" format uses
                        // the current culture.
                        strTimeSent.AppendLine("<br />" + Check.PrintTime.ToString("dddd, MMMM d, yyyy hh:mm tt", new CultureInfo(languageCultureName)));
                    }
                    else
                    {
                        strTimeSent.AppendFormat("<br />{0:f}", Check.PrintTime);
                    }
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(languageCultureName))
                {
                    strTimeSent.AppendLine("<br />" + printTime.ToString("dddd, MMMM d, yyyy hh:mm tt", new CultureInfo(languageCultureName)));
                }
                else
                {
                    // For receipts that are not closed check reprints, the printTime argument is
                    // used rather than Check.PrintTime.
                    strTimeSent.AppendFormat("<br />{0:f}", printTime);
                }
            }

            return strTimeSent.ToString();
        }

        /// <summary>
        /// Builds the payment lines, change due and balance due, then loyalty rewards, a bottom
        /// barcode and the pay-link QR code, and ends with the suggested gratuity. The gratuity
        /// text may be set inside the payment loop and is reused at the end.
        /// </summary>
        private string RenderBalance()
        {
            var strReturn = new StringBuilder();

            strReturn.AppendLine(ReportHTMLSource.Item_Detail_Container_Start);

            var suggestedGratuity = "";

            if (Check.PrintOptions.IncludePaymentAmount)
            {
                var checkPayments = Check.AppliedPayments;
                // A non-empty PrintPaymentId limits the list to that one payment; otherwise every
                // applied payment is listed.
                if (Check.PrintOptions.PrintPaymentId != Guid.Empty)
                {
                    checkPayments = Check.AppliedPayments.Where(ap => ap.PaymentId == Check.PrintOptions.PrintPaymentId).ToList();
                }

                var renderedChange = false;
                decimal changeDue = 0;
                foreach (var pmt in checkPayments)
                {
                    if (Check.PrintOptions.IncludeSuggestedGratuity)
                    {
                        // The tip total covers the payments that match PrintPaymentId, whatever
                        // payment the loop is on, so it is the same on every pass.
                        var totalTips = Check.AppliedPayments.Where(ap => ap.PaymentId == Check.PrintOptions.PrintPaymentId)?.Sum(ap => ap.TipAmount) ?? 0.0M;

                        if (totalTips == 0)
                        {
                            // With no tip recorded, the gratuity base comes from this payment's
                            // amount. Each pass overwrites the text, so the last payment in the
                            // loop decides what is printed at the end of the method.
                            var grat = GratuityCalculator.CalculateGratuityBaseAmount(Check, pmt.Amount);

                            suggestedGratuity = _dataFormatter.SuggestedGratuity(grat, SuggestedGratuities, SuggestedGratuityText);
                        }
                    }

                    // A cash payment shows the amount tendered, not the amount applied. Change is
                    // added up over all cash payments and printed once after the loop: tenders of
                    // 20.00 and 10.00 with change of 3.50 and 0.25 give one Change Due line of
                    // 3.75.
                    if (pmt.PaymentType == PaymentType.Cash)
                    {
                        strReturn.AppendFormat(ReportHTMLSource.Menu_Item_Display_Format, Bold(ToLocalization("Tender", ReceiptTextResource.Tender)),
                            Bold(pmt.Tender.ToString("C")), "balancePaymentCash");
                        renderedChange = true;
                        changeDue += pmt.ChangeDue;
                    }
                    else
                    {
                        // Non-cash payments show amount plus tip, so 42.00 with an 8.00 tip prints
                        // as 50.00.
                        var actualPaymentAmount = pmt.Amount + pmt.TipAmount;
                        var paymentTypeDisplayName = pmt.PaymentTypeDisplayName;
                        if (string.IsNullOrEmpty(paymentTypeDisplayName))
                            paymentTypeDisplayName = ConvertCamelCase(pmt.PaymentType.ToString());

                        strReturn.AppendFormat(ReportHTMLSource.Menu_Item_Display_Format,
                             Bold(paymentTypeDisplayName),
                            Bold(actualPaymentAmount.ToString("C")), "balancePaymentOther");
                    }                    
                }

                if (renderedChange)
                {
                    strReturn.AppendFormat(ReportHTMLSource.Menu_Item_Display_Format, Bold(ToLocalization("ChangeDue", ReceiptTextResource.ChangeDue)),
                        Bold(changeDue.ToString("C")), "paymentChangeDue");
                }
            }

            strReturn.AppendLine(ReportHTMLSource.Item_Detail_Container_End);

            if (Check.PrintOptions.IncludeBalanceDue)
            {
                // Container start and end are joined around the balance format so that a single
                // AppendFormat fills in the amount.
                strReturn.AppendFormat(ReportHTMLSource.Item_Detail_Container_Start + "<tr><td>" + BALANCE_DUE_FORMAT + "</td></tr>" +
                    ReportHTMLSource.Item_Detail_Container_End, Check.BalanceDue);
            }

            // The rewards block needs the print option and an attached customer; an account with
            // no enrollments prints "No rewards available".
            if (Check.PrintOptions.PrintLoyaltyRewardsOnReceipt && Check.Customer != null)
            {
                strReturn.AppendLine(ReportHTMLSource.Item_Detail_Container_Start);
                strReturn.AppendFormat(ReportHTMLSource.Menu_Item_Display_Format, Bold(ReceiptTextResource.RewardsSummary), "&nbsp;", "");
                // Masking keeps the first letter of the last name, for example "Ann B.". An empty
                // last name is left out.
                strReturn.AppendFormat(ReportHTMLSource.Menu_Item_Display_Format, Check.PrintOptions.MaskMemberInformationOnReceipt == true ? Check.Customer.FirstName + " " + (string.IsNullOrEmpty(Check.Customer.LastName) ? "" : Check.Customer.LastName.Substring(0, 1) + ".") : Check.Customer.FirstName + " " + Check.Customer.LastName, "&nbsp;", "");
                // A missing loyalty account gives an empty description, which prints as a
                // non-breaking space.
                var primaryLoyaltyProgram = Check.Customer.LoyaltyAccount != null ? Check.Customer.LoyaltyAccount.Description : string.Empty;
                strReturn.AppendFormat(ReportHTMLSource.Menu_Item_Display_Format, string.IsNullOrEmpty(primaryLoyaltyProgram) ? "&nbsp;" : Check.Customer.LoyaltyAccount.Description, "&nbsp;", "");

                var parimaryLoyaltyProgramCardNumber = Check.Customer.LoyaltyAccount != null ? Check.Customer.LoyaltyAccount.CardNumber : string.Empty;
                // Only the last four characters of the card number stay visible; the rest are
                // padded on the left with '*' back to the full length, so a 16-character number
                // shows 12 asterisks and then its last four.
                strReturn.AppendFormat(ReportHTMLSource.Menu_Item_Display_Format,
                    string.IsNullOrEmpty(parimaryLoyaltyProgramCardNumber) ? "No card number" : "Card #: " + parimaryLoyaltyProgramCardNumber.Substring(parimaryLoyaltyProgramCardNumber.Length - 4).PadLeft(parimaryLoyaltyProgramCardNumber.Length, '*'), "&nbsp;", "");
                strReturn.AppendLine(ReportHTMLSource.Item_Detail_Container_End);
                if (Check.Customer.LoyaltyAccount != null && Check.Customer.LoyaltyAccount.ProgramEnrollments.Any())
                {
                    strReturn.AppendLine(ReportHTMLSource.Item_Detail_Container_Start);
                    foreach (var pgm in Check.Customer.LoyaltyAccount.ProgramEnrollments)
                    {
                        var isCurrency = false;
                        if (pgm.Program != null)
                            isCurrency = pgm.Program.ValueType == ProgramValueType.Currency;

                        var customerRewardPoints = isCurrency ? pgm.Points.ToString("C") : pgm.Points.ToString();
                        strReturn.AppendFormat(ReportHTMLSource.Menu_Item_Display_Format, pgm.PointName, customerRewardPoints, "");
                        foreach (var expirationDate in pgm.ExpirationDates)
                        {
                            // Each expiration date adds a line such as " - 50 exp: 06/30/2025",
                            // with points first and the date in month/day/year.
                            strReturn.AppendFormat(ReportHTMLSource.Menu_Item_Display_Format, string.Format(" - {0} exp: {1}", expirationDate.Points, expirationDate.Date.ToString("MM/dd/yyyy")), "&nbsp;", "");
                        }
                    }
                    strReturn.AppendLine(ReportHTMLSource.Item_Detail_Container_End);
                }
                else
                {
                    strReturn.AppendLine(ReportHTMLSource.Item_Detail_Container_Start);
                    strReturn.AppendFormat(ReportHTMLSource.Menu_Item_Display_Format, "No rewards available", "&nbsp;", "");
                    strReturn.AppendLine(ReportHTMLSource.Item_Detail_Container_End);
                }
            }

            if (Check.PrintOptions.PrintBarCodesOnReceiptBottom)
            {
                string savedBarCodeByteString = string.Empty;
                // Types 1 and 2 encode the check total with the configured item code and differ
                // only in the last flag. Any other value encodes the check number instead.
                switch (ServerSystemSetting.BarCodeTypeFormat)
                {
                    // Code 39
                    case 1:
                        savedBarCodeByteString = Renrotec.Common.Utils.Barcode.GetItemBarcode(Check.Total, Renrotec.Common.Utils.ServerSystemSetting.BarCodeItemCode, false);
                        break;
                    // Code 93
                    case 2:
                        savedBarCodeByteString = Renrotec.Common.Utils.Barcode.GetItemBarcode(Check.Total, Renrotec.Common.Utils.ServerSystemSetting.BarCodeItemCode, true);
                        break;
                    // Code 49                
                    default:
                        savedBarCodeByteString = Renrotec.Common.Utils.Barcode.GetOrderNumberBarcode(Renrotec.Common.Utils.ServerSystemSetting.BarCodeItemCode, Check.CheckNumber);
                        break;
                }

                // An empty string from the barcode helper means no image is added; otherwise the
                // returned base64 text is embedded as a GIF data URI.
                if (savedBarCodeByteString != string.Empty)
                {
                    var itemBarCode = "<img src=\"data:image/gif;base64," + savedBarCodeByteString + "\" />";
                    strReturn.AppendFormat(ReportHTMLSource.Item_Detail_Container_Start + "<tr><td style='text-align:center;'>" + itemBarCode + "</td></tr>" + ReportHTMLSource.Item_Detail_Container_End);
                }
            }

            // The pay link counts as watermark mode when the QR parameters contain "/landing/"
            // without "prompt=1".
            bool watermarkEnabled = ServerSystemSetting.QRCodeDataParameters.Contains("/landing/") && !ServerSystemSetting.QRCodeDataParameters.Contains("prompt=1");
            bool balanceDue = Check.BalanceDue > 0;

            // In watermark mode the QR code prints only when a balance is still due; otherwise it
            // prints whenever the setting is on and the check has a pay link. The image is
            // followed by the configured message and the link text.
            if (ServerSystemSetting.PrintQRCodeOnBottomOfReceipt && (!watermarkEnabled || balanceDue) && Check.NSPayLink != null)
            {
                string QRCodeImg = Renrotec.Common.Utils.Barcode.GenerateQrCode(Check.NSPayLink);
                string itemQRCode = "<img src=\"data:image/gif;base64," + QRCodeImg + "\" height=120 width=120 />";
                strReturn.AppendFormat(ReportHTMLSource.Item_Detail_Container_Start + "<tr><td style='text-align:center;'> " + itemQRCode + " <br/><div style='font-size: 10pt;'>" + ServerSystemSetting.QRCodeMessage + " </div><br/><div style='font-size: 9pt;'>" + Check.NSPayLink + " </div><br/><br/></td></tr>" + ReportHTMLSource.Item_Detail_Container_End);
            }

            if (Check.PrintOptions.IncludeSuggestedGratuity)
            {
                var totalTips = Check.AppliedPayments.Where(ap => ap.PaymentId == Check.PrintOptions.PrintPaymentId)?.Sum(ap => ap.TipAmount) ?? 0.0M;

                if (totalTips == 0)
                {
                    // When the payment loop produced no text (payments not listed, or none
                    // matched), the base comes from the check total instead.
                    if (suggestedGratuity == "")
                    {
                        var grat = GratuityCalculator.CalculateGratuityBaseAmount(Check, Check.Total);
                        suggestedGratuity = _dataFormatter.SuggestedGratuity(grat, SuggestedGratuities, SuggestedGratuityText);
                    }

                    strReturn.AppendFormat(ReportHTMLSource.Item_Detail_Container_Start + "<tr><td>{0}</td></tr>" + ReportHTMLSource.Item_Detail_Container_End,
                        suggestedGratuity);
                }
            }

            return strReturn.ToString();
        }

        /// <summary>
        /// Renders each item's name and price line, then its indented details: quantity or weight,
        /// guest name, adjustments, components, gift cards and an optional barcode. An empty list
        /// returns an empty string with no anchor or container.
        /// </summary>
        private string RenderMenuItems(List<OrderedMenuItem> items)
        {
            var strReturn = new StringBuilder();

            if (items.Count == 0)
            {
                return string.Empty;
            }

            strReturn.AppendLine("<a name='itemContainer' id='itemContainer'></a>");

            // Later pages use the paged container start instead of the normal one.
            strReturn.AppendLine((CurrentPage <= 1)
                    ? ReportHTMLSource.Item_Detail_Container_Start
                    : ReportHTMLSource.Item_Detail_Container_Start_Paged);

            foreach (var item in items)
            {
                if (Check.PrintOptions.IncludeOrderItemPrice)
                {
                    if (Check.PrintOptions.GroupAdjustmentsByType)
                    {
                        // With grouped adjustments the price is unit price times quantity (3 ×
                        // 2.50 gives 7.50), where the other branch uses ExtendedPrice. With
                        // PrintSentForPrepOn set, the time the item was sent for prep replaces the
                        // price, or it stays blank if the item was never sent.
                        strReturn.AppendFormat(ReportHTMLSource.Menu_Item_Display_Format, Check.PrintOptions.PrintButtonNameOnReceipt ? item.ButtonLabel : item.Name.ToString(), Check.PrintOptions.PrintSentForPrepOn ? (item.SentForPrepOn.HasValue ? item.SentForPrepOn.Value.ToString("hh:mm tt") : string.Empty) : (item.UnitPrice * item.Quantity).ToString("C"), "orderItem");
                    }
                    else
                    {
                        strReturn.AppendFormat(ReportHTMLSource.Menu_Item_Display_Format, Check.PrintOptions.PrintButtonNameOnReceipt ? item.ButtonLabel : item.Name.ToString(), Check.PrintOptions.PrintSentForPrepOn ? (item.SentForPrepOn.HasValue ? item.SentForPrepOn.Value.ToString("hh:mm tt") : string.Empty) : item.ExtendedPrice.ToString("C"), "orderItem");
                    }
                }
                else
                {
                    strReturn.AppendFormat(ReportHTMLSource.Menu_Item_Display_Format, item.Name.ToString(), "", "orderItem");
                }

                if (item.Weight != null)
                {
                    // Weighed items get a per-weight line. Quantity 2, weight 1.25 and unit price
                    // 4.99 give "2.00 × 1.25 lb @ $4.99/lb" in a culture with two decimals, and
                    // quantity 1 drops the leading multiplier.
                    strReturn.AppendFormat(ReportHTMLSource.Menu_Item_Indented_Format, FONT_SIZE_SMALLER, string.Format("{0}{1} {2} @ {3:C}/{2}", item.Quantity == 1 ? "" : string.Format("{0:N} × ", item.Quantity), string.Format("{0:0.0###}", item.Weight.Value), item.Weight.UnitOfMeasureLabel, item.UnitPrice), "", "", "orderItemCostPerWeight");
                }
                else if (item.Quantity != 1)
                {
                    // Items sold by count show a quantity line only when the quantity is not 1,
                    // for example "3.00 @ $2.50".
                    strReturn.AppendFormat(ReportHTMLSource.Menu_Item_Indented_Format, FONT_SIZE_SMALLER, string.Format("{0:N} @ {1:C}", item.Quantity, item.UnitPrice), "", "", "orderItemQuantity");
                }

                if (!string.IsNullOrWhiteSpace(item.GuestName))
                {
                    strReturn.AppendFormat(ReportHTMLSource.Menu_Item_Indented_Format, FONT_STYLE_ITALIC + FONT_SIZE_SMALLER, item.GuestName, "", "", "guestName");
                }

                if (item.Adjustments != null && item.Adjustments.Count > 0)
                {
                    // Ids of check-level adjustments. Item adjustments whose parent is one of them
                    // are skipped; adjustments with no parent, or with a parent that is not on the
                    // check, are shown.
                    var checkAdjustmentIds = Check.Adjustments.Select(c => c.Id);

                    // If the taxes are attached to one of the menu items then we must only display the adjustment that applies to this item.
                    foreach (var adjustment in item.Adjustments.Where(a => !a.ParentId.HasValue || (a.ParentId.HasValue && !checkAdjustmentIds.Contains(a.ParentId.Value))))
                    {
                        // This uses the server setting, not the print option of the same name used
                        // for the price line above. When it is on, zero-priced and tax-exempt
                        // adjustments are left out. When it is off, every adjustment is listed and
                        // tax-exempt ones show no price.
                        if (Renrotec.Common.Utils.ServerSystemSetting.GroupAdjustmentsByType)
                        {
                            if (adjustment.UnitPrice != 0 && !(adjustment.IsTaxExempt))
                                strReturn.AppendFormat(ReportHTMLSource.Menu_Item_Indented_Format, FONT_STYLE_ITALIC + FONT_SIZE_SMALLER + "padding-bottom: 2px;", adjustment.Name, FONT_STYLE_ITALIC + FONT_SIZE_SMALLER + "padding-bottom: 2px;", adjustment.UnitPrice.ToString("C"), "orderItemAdjustment");
                        }
                        else
                        {
                            strReturn.AppendFormat(ReportHTMLSource.Menu_Item_Indented_Format, FONT_STYLE_ITALIC + FONT_SIZE_SMALLER + "padding-bottom: 2px;", adjustment.Name, FONT_STYLE_ITALIC + FONT_SIZE_SMALLER + "padding-bottom: 2px;", adjustment.IsTaxExempt ? "" : adjustment.UnitPrice.ToString("C"), "orderItemAdjustment");
                        }
                    }
                }

                #region Components
                if (item.Components is { Count: > 0 })
                {
                    strReturn.AppendLine(GetItemComponents(item, ReportHTMLSource.Component_Item_Indented_Format));
                }

                #endregion

                if (item.GiftCardTransaction != null)
                {
                    foreach (var giftCardTransaction in item.GiftCardTransaction)
                    {
                        strReturn.AppendFormat(ReportHTMLSource.Menu_Item_Indented_Format, FONT_STYLE_ITALIC + FONT_SIZE_SMALLER, giftCardTransaction.Name, "", "", "giftCard");
                    }
                }

                if (Check.PrintOptions.PrintBarCodesOnReceipt)
                {
                    // Each item barcode encodes its extended price and external code; the print
                    // option decides whether the price check digit flag is passed.
                    string savedBarCodeByteString = Renrotec.Common.Utils.Barcode.GetItemBarcode(item.ExtendedPrice, item.ExternalCode, Check.PrintOptions.PrintBarCodesPriceCheckDigit);
                    if (savedBarCodeByteString != string.Empty)
                    {
                        var itemBarCode = "<img src=\"data:image/gif;base64," + savedBarCodeByteString + "\" />";

                        strReturn.AppendFormat(ReportHTMLSource.Menu_Item_Barcode_Format, itemBarCode, "", item.Name);
                        // An empty row after the barcode spaces it from the next item.
                        strReturn.AppendFormat(ReportHTMLSource.Menu_Item_Display_Format, "&nbsp;", "&nbsp;", "");
                    }
                }
            }

            strReturn.AppendLine((ReportHTMLSource.Item_Detail_Container_End));

            return strReturn.ToString();
        }

        /// <summary>
        /// Lists an item's components with the given format. Combo components appear only when the
        /// server shows combo child items, and non-combo components also list their serving
        /// options.
        /// </summary>
        private string GetItemComponents(OrderedMenuItem menuItem, string format)
        {
            StringBuilder sb = new StringBuilder();

            if (menuItem.IsComboItem)
            {
                if (ServerSystemSetting.ShowComboChildItems)
                {
                    if (Check.PrintOptions.IsQuantityOnCombos)
                    {
                        // Groups by component id and quantity and sums each group. Two components
                        // with the same id and quantity 1 each give one line, "(2) Name"; the same
                        // id with quantities 1 and 2 gives two groups.
                        var comboComponents = (menuItem.Components).GroupBy(c => new { c.Id, c.Quantity })
                            .Select(group => new { MenuItemId = group.Key.Id, Quantity = group.Sum(q => q.Quantity) });

                        foreach (var comboComponentWithQty in comboComponents.ToList())
                        {
                            // All components sharing the id are collected; the first supplies the
                            // name and each one adds its adjustments.
                            var comboOption = menuItem.Components.Where(mic => mic.Id == comboComponentWithQty.MenuItemId).ToList();
                            sb.AppendFormat(format, string.Empty, "(" + comboComponentWithQty.Quantity + ") " + comboOption.First().Name, string.Empty, string.Empty, "orderItemComponent");

                            foreach (var comboOptionItem in comboOption)
                            {
                                if (comboOptionItem.Adjustments != null && comboOptionItem.Adjustments.Count > 0)
                                {
                                    foreach (var adjustment in comboOptionItem.Adjustments)
                                    {
                                        sb.Append(GetComponentAdjustmentsString(adjustment));
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        foreach (var component in menuItem.Components)
                        {
                            sb.AppendFormat(format, string.Empty, component.Name, string.Empty, string.Empty, "orderItemComponent");

                            if (component.Adjustments != null && component.Adjustments.Count > 0)
                            {
                                foreach (var adjustment in component.Adjustments)
                                {
                                    sb.Append(GetComponentAdjustmentsString(adjustment));
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                foreach (var component in menuItem.Components)
                {
                    // Quantities above 1 are prefixed to the name, so 2 of an item print as "2
                    // Fries".
                    sb.AppendFormat(format, string.Empty, component.Quantity > 1 ? string.Format("{0} {1}", component.Quantity.ToString(), component.Name) : component.Name, string.Empty, string.Empty, "orderItemComponent");


                    if (component.Adjustments != null && component.Adjustments.Count > 0)
                    {
                        foreach (var adjustment in component.Adjustments)
                        {
                            sb.Append(GetComponentAdjustmentsString(adjustment));
                        }
                    }

                    //Render Serving Options
                    foreach (var addOnItem in component.ServingOptions)
                    {
                        // Serving options use their own indented format, which places them under
                        // the component line.
                        sb.AppendFormat(ReportHTMLSource.Component_ServingOption_Item_Indented_Format, string.Empty, addOnItem.Name, string.Empty, string.Empty, "orderItemComponent");
                    }
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Formats one component adjustment by the same rules as item adjustments in
        /// RenderMenuItems. With grouping on, zero-priced and tax-exempt adjustments give an empty
        /// result; otherwise tax-exempt ones print without a price.
        /// </summary>
        private StringBuilder GetComponentAdjustmentsString(GenericOrderedItem adjustment)
        {
            StringBuilder sbReturn = new StringBuilder();

            if (Renrotec.Common.Utils.ServerSystemSetting.GroupAdjustmentsByType)
            {
                if (adjustment.UnitPrice != 0 && !(adjustment.IsTaxExempt))
                    sbReturn.AppendFormat(ReportHTMLSource.Menu_Item_Indented_Format, FONT_STYLE_ITALIC + FONT_SIZE_SMALLER + "padding-bottom: 2px;", adjustment.Name, FONT_STYLE_ITALIC + FONT_SIZE_SMALLER + "padding-bottom: 2px;", adjustment.UnitPrice.ToString("C"), "orderItemAdjustment");
            }
            else
            {
                sbReturn.AppendFormat(ReportHTMLSource.Menu_Item_Indented_Format, FONT_STYLE_ITALIC + FONT_SIZE_SMALLER + "padding-bottom: 2px;", adjustment.Name, FONT_STYLE_ITALIC + FONT_SIZE_SMALLER + "padding-bottom: 2px;", adjustment.IsTaxExempt ? "" : adjustment.UnitPrice.ToString("C"), "orderItemAdjustment");
            }

            return sbReturn;
        }



        /// <summary>
        /// Only survey code format 0 writes anything: a container start, a redemption line with a
        /// blank to fill in by hand, and the survey code line. The callers then append the
        /// container end.
        /// </summary>
        private StringBuilder RenderSurveyCode()
        {
            StringBuilder sbReturn = new StringBuilder();

            if (Renrotec.Common.Utils.ServerSystemSetting.SurveyCodeFormat == 0)
            {
                sbReturn.AppendLine(ReportHTMLSource.Item_Detail_Container_Start);
                sbReturn.AppendFormat("<tr><td>" + ReportHTMLSource.SMG_Format + "</td></tr>", "Redemption Code:________________");

                // The code is built from the server site number, the business date and the check
                // number.
                string surveyCode = Renrotec.Common.Utils.SurveyCode.GetSurveyCode(Renrotec.Common.Utils.ApplicationSettings.ServerSite.Number, Check.BusinessDate, Check.CheckNumber);
                // A code of exactly 14 characters is split into groups of 4, 5 and 5 joined by
                // dashes; a code of any other length is printed unchanged.
                string surveyCodeResult = Regex.Replace(surveyCode, @"^(....)(.....)(.....)$", "$1-$2-$3");

                sbReturn.AppendFormat("<tr><td>" + ReportHTMLSource.SMG_Format + "</td></tr>", "Survey Code: " + surveyCodeResult);
            }

            return sbReturn;
        }

        #endregion
        #endregion
    }
}
