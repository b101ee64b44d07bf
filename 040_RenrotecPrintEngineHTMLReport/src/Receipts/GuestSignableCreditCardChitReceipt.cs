/*
 * Renders a credit card chit for the guest to sign. It has a header with the print time, server,
 * table, guest name and party size, then one chit per qualifying card payment with suggested
 * gratuities, then a footer marking the customer or merchant copy. RenderData joins the three
 * parts in order. Print chooses the watermark and clears the ordered and suspense items before
 * SetPrintableItems, so no item lines appear. It then prints and disposes the document.
 * SuggestedGratuities and SuggestedGratuityText should be set before rendering, because every chit
 * is given them.
 */
using Renrotec.CacheManagement;
using Renrotec.DAL;
using Renrotec.DAL.Localization;
using Renrotec.PrintEngine.HTMLReport.Interfaces;
using CyvoFen.Core.DTO.Data;
using CyvoFen.Core.Localization;
using System;
using System.Linq;
using System.Text;

namespace Renrotec.PrintEngine.HTMLReport.Receipts
{
    /// <summary>
    /// Guest signable credit card charge authorization chit
    /// </summary>
    public class GuestSignableCreditCardChitReceipt : GenericReceipt, IGuestFacingReceipt
    {
        /// <summary>
        /// Percentages handed to each payment chit together with SuggestedGratuityText.
        /// </summary>
        public System.Collections.Generic.List<decimal> SuggestedGratuities { get; set; }
        public string SuggestedGratuityText { get; set; }

        #region constructor
        public GuestSignableCreditCardChitReceipt(IPrintableDocument printDocument)
            : base(printDocument)
        {
            IncludePrinterNameInFooter = false;
           
        }


        #endregion
        /// <summary>
        /// On training checks the top-of-page token becomes the training marker; otherwise it is
        /// removed. This happens before the base class replaces its own tokens.
        /// </summary>
        protected override string TokenReplace(string input)
        {
            string replacedText = input;
            string trainingWatermark = string.Empty;
            if (Check.PrintOptions.IsTraining) trainingWatermark = TRAINING_IDENTIFIER;

            replacedText = replacedText.Replace("%%TopOfPageToken%%", trainingWatermark);
            
            return base.TokenReplace(replacedText);
        }


        protected override string RenderData()
        {
            // Both labels are set on every render through ToLocalization, which receives a key and
            // the matching resource text.
            this.CheckReprintWatermark= ToLocalization("CheckReprintWatermark", ReceiptTextResource.CheckReprintWatermark);
            this.DoNotPay = ToLocalization("DoNotPay", ReceiptTextResource.DoNotPay);

            StringBuilder sb = new StringBuilder();
            sb.AppendLine(RenderDataHeader());
            sb.AppendLine(RenderDataBody());
            sb.AppendLine(RenderDataFooter());
            return sb.ToString();
        }


        public override void Print()
        {

            // The watermark is reset on every print. PreClosedCheck is tested after Training, so
            // it wins when both apply.
            CheckWatermark = BaseReceipt<OrderedMenuItem>.Watermark.None;

            if (Check.PrintOptions.IsTraining) CheckWatermark = BaseReceipt<OrderedMenuItem>.Watermark.Training;
            if (Check.PrintOptions.PrintFormat == GuestReceiptPrintFormat.PreClosedCheck) CheckWatermark = BaseReceipt<OrderedMenuItem>.Watermark.ClosedCheck;

            //set to nothing, this is a chit.
            Check.OrderedItems.Clear();
            // Clearing these lists changes the shared Check itself, and it must happen before
            // SetPrintableItems reads it.
            Check.SuspenseListItems.Clear();
            SetPrintableItems();
            TotalPages -= 2;

            try
            {
                // The finally block disposes the document even when printing throws.
                _printDocument.Print();
            }
            finally
            {
                _printDocument.Dispose();
            }
        }
       
        private string RenderDataHeader()
        {
             string localeName = "";

             // A culture name is used only when the language id is non-empty and matches a cached
             // account language. Otherwise localeName stays empty and the current culture's format
             // is used.
             if ((Check.PrintOptions.LanguageId + "") != "")
             {
                 Guid langId = Check.PrintOptions.LanguageId;

                 if (!langId.Equals(Guid.Empty))
                 {
                     AccountLanguage l = CacheManager.Instance.AccountLanguages.Where(r => r.AccountLanguageId == Check.PrintOptions.LanguageId).FirstOrDefault();

                     // Concatenating with an empty string turns null into "", so this is a null
                     // test on the lookup result.
                     if (l + "" != "")
                     {
                         localeName = l + "" != "" ? l.LanguageCultureName : "";
                     }
                 }
             }

            //Build Header
            StringBuilder sbHeader = new StringBuilder();

            //--CHECK-REPRINTS-CAN-BE-WATERMARKED ---or-- ---PRECLOSED-CHECK---##
            if (Check.PrintTime == DateTime.MinValue && Check.PrintOptions.PrintFormat == GuestReceiptPrintFormat.PreClosedCheck)
            {
                // A preclosed check whose PrintTime is still DateTime.MinValue was never printed,
                // so a never-printed note replaces the time.
                sbHeader.AppendLine("<br/>" + ToLocalization("ReceiptNeverPrinted", ReceiptTextResource.ReceiptNeverPrinted));
            }
            else
            {
                if (localeName != "")
                {
                    // Writes weekday and month names in the account language's culture with a
                    // 12-hour clock. The fallback at 540 uses the current culture's full date and
                    // short time pattern.
                    sbHeader.AppendLine("<br />" + Check.PrintTime.ToString("dddd, MMMM d, yyyy hh:mm tt", new System.Globalization.CultureInfo(localeName)));
                }
                else
                {
                    sbHeader.AppendFormat("<br/>{0:f}", Check.PrintTime);
                }
            }

            //Print Server  --CHECK---[--SERVERS--]-##
            if (Check.PrintOptions.IncludeServer)
            {
                // ColonValue pairs each localized label with its value, one header line per field.
                sbHeader.AppendLine(ColonValue(ToLocalization("Servers", ReceiptTextResource.Servers), Check.ServerName));
            }

            //Print Table   --TABLE--[NNN[-NNN]]-##
            sbHeader.AppendLine(ColonValue(ToLocalization("Table", ReceiptTextResource.Table), Check.TableNumber));

            //Print guest name (only if entered, configured to show, and not default)   --GUEST-[FIRSTNAME LASTNAME]-##
            if (Check.PrintOptions.IncludeGuestName && !String.IsNullOrEmpty(Check.GuestName))
            {
                sbHeader.AppendLine(ColonValue(ToLocalization("GuestName", ReceiptTextResource.GuestName), Check.GuestName));
            }

            //Print number of guests if configured --GUESTS-[N]-##
            if (Check.PrintOptions.IncludeGuestCount)
            {
                sbHeader.AppendLine(ColonValue(ToLocalization("NumberOfGuests", ReceiptTextResource.NumberOfGuests), Check.NumberInParty.ToString()));
            }


            return sbHeader.ToString();
        }
   
        /// <summary>
        /// The chit of each card payment on the check, or of the one payment asked for, with the
        /// suggested gratuities.
        /// </summary>
        private string RenderDataBody()
        {
            var sbBody = new StringBuilder();

            foreach (var payment in Check.AppliedPayments.Where(p =>
                (Check.PrintOptions.PrintPaymentId == Guid.Empty || p.PaymentId == Check.PrintOptions.PrintPaymentId) &&
                (p.PaymentType == PaymentType.CreditCard || p.PaymentType == PaymentType.GiftCard || p.PaymentType == PaymentType.AlternateCharge)))
            {
                // A new chit is built for every matching payment, and each receives the same
                // gratuity settings before its output is appended in payment order.
                var chit = new PaymentCardChit(payment);
                chit.SetSuggestedGratuity(SuggestedGratuities, SuggestedGratuityText);
                sbBody.AppendLine(chit.GetChit(Check, payment));
            }

            return sbBody.ToString();
        }

        private string RenderDataFooter()
        {
            StringBuilder sbFooter = new StringBuilder();
            //Footer is horizontally aligned center below this messages

            sbFooter.AppendFormat(PADDED_FOOTER_MESSAGE_FORMAT, FooterMessage);

            // The second footer line says customer copy or merchant copy, depending on
            // IsCustomerCopy.
            sbFooter.AppendLine(string.Format(PADDED_FOOTER_MESSAGE_FORMAT, Check.PrintOptions.IsCustomerCopy ? ToLocalization("CustomerCopy", ReceiptTextResource.CustomerCopy) : ToLocalization("MerchantCopy", ReceiptTextResource.MerchantCopy)));

            // Training checks also carry the training marker at the very bottom.
            if (Check.PrintOptions.IsTraining) sbFooter.AppendLine(TRAINING_IDENTIFIER);
           
            return sbFooter.ToString();
        }

        
        private const string ORDER_NUMBER_FORMAT = "<p><span style='font-size: 20pt;" +
                                                  "font-weight: normal;'>" + "{0}#: {1}" + "</span>\n";

        /// <summary>
        /// Centered 8pt footer block with 8px vertical margins, shared by both footer lines.
        /// </summary>
        private const string PADDED_FOOTER_MESSAGE_FORMAT = "<div style='margin:8px 0px;text-align:center;font-size:8pt;'>{0}</div>";
    }
}
