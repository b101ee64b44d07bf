/*
 * Builds the HTML for a paid-out or paid-in receipt by joining a header, an item body and a
 * footer. The header shows the print time, the user and the titled check number. The print time
 * uses the culture of the account language chosen in the print options when the cache has a match,
 * and the default long format otherwise. The body lists the print items inside a detail container,
 * then puts the check notes in a bordered box. Check, PrintItems and CurrentPage come from the
 * GenericReceipt base.
 */
using System;
using System.Linq;
using System.Text;
using Renrotec.PrintEngine.HTMLReport.Interfaces;
using CyvoFen.Core.DTO.Data;
using Renrotec.PrintEngine.HTMLReport.DataFormatter;
using CyvoFen.Core.Localization;
using System.Globalization;
using Renrotec.CacheManagement;

namespace Renrotec.PrintEngine.HTMLReport.Receipts
{
    public class PaidOutReceipt : GenericReceipt
    {
        private const string ORDER_NUMBER_FORMAT = "<p><span style='font-size: 20pt;font-weight: normal;'>{0}#: {1}</span>\n";
        private const string FOOTER_MESSAGE_FORMAT = "<div style='text-align:center;font-size:11pt;'>{0}</div>";

        /// <summary>
        /// Chooses the header title: true gives the PaidOut text and false the PaidIn text. The
        /// constructor always overwrites this default.
        /// </summary>
        private bool isPaidOut = true;

        public PaidOutReceipt(IPrintableDocument printDocument, bool IsPaidOut)
            : base(printDocument)
        {
            isPaidOut = IsPaidOut;
        }


        protected override string RenderData()
        {
            // The localized watermark and do-not-pay texts are set on the base before any section
            // renders.
            CheckReprintWatermark = ToLocalization("CheckReprintWatermark", ReceiptTextResource.CheckReprintWatermark);
            DoNotPay = ToLocalization("DoNotPay", ReceiptTextResource.DoNotPay);
            StringBuilder sb = new StringBuilder();

            sb.AppendLine(RenderDataHeader());
            sb.AppendLine(RenderDataBody());

            sb.AppendLine(RenderDataFooter());

            return sb.ToString();
        }



        private string RenderDataHeader()
        {
            string cultureName = "";
            // An id that formats to empty text or equals Guid.Empty leaves cultureName empty,
            // which falls through to the default date format.
            if (string.Format("{0}", Check.PrintOptions.LanguageId) != "" && !Check.PrintOptions.LanguageId.Equals(Guid.Empty))
            {

                // This is the first cached account language with a matching id, or null when none
                // matches. A null formats to empty text, so the check below skips it.
                var filterAccountLanguages = CacheManager.Instance.AccountLanguages.Where(r => r.AccountLanguageId == Check.PrintOptions.LanguageId).FirstOrDefault();
                if (string.Format("{0}", filterAccountLanguages) != "")
                {
                    cultureName = string.Format("{0}", filterAccountLanguages) != "" ? filterAccountLanguages.LanguageCultureName : "";
                }
            }
            StringBuilder retVal = new StringBuilder();
            if (cultureName!="")
            {
                // An explicit pattern with the named culture prints the day and month names in
                // that language. The other branch uses the "f" format in the current culture.
                retVal.AppendLine("<br />" + Check.PrintTime.ToString("dddd, MMMM d, yyyy hh:mm tt",new CultureInfo(cultureName)));
            }
            else
            {
                retVal.AppendFormat("<br/>{0:f}", Check.PrintTime);
            }
             retVal.AppendLine(ColonValue(ToLocalization("User", ReceiptTextResource.User), Check.ServerName));

            retVal.AppendLine("<p>");
            retVal.AppendFormat(ORDER_NUMBER_FORMAT, isPaidOut ? ToLocalization("PaidOut", ReceiptTextResource.PaidOut) : ToLocalization("PaidIn", ReceiptTextResource.PaidIn), Check.CheckNumber);



            retVal.AppendLine("</p>");


            return retVal.ToString();
        }

        private string RenderDataBody()
        {
            StringBuilder retVal = new StringBuilder();
            // With no print items the whole body is empty, so the notes are dropped as well.
            if (PrintItems.Count == 0) return string.Empty;

            // Pages after the first use the paged container start and skip the blank spacer row
            // below.
            if (CurrentPage <= 1)
                retVal.AppendLine(ReportHTMLSource.Item_Detail_Container_Start);
            else
                retVal.AppendLine(ReportHTMLSource.Item_Detail_Container_Start_Paged);


            if (CurrentPage <= 1)
            {
                retVal.AppendFormat(ReportHTMLSource.Menu_Item_Display_Format, "&nbsp;", "&nbsp;", "");
            }

            foreach (OrderedMenuItem item in this.PrintItems)
            {
                // Gift card items print no price and get the orderItemGiftCard class. Other items
                // show the unit price as currency in the current culture.
                if (item.GiftCardTransaction == null)
                {
                    retVal.AppendFormat(ReportHTMLSource.Menu_Item_Display_Format, item.Name.ToString(), item.UnitPrice.ToString("C"), "orderItem");
                }
                else
                {
                    retVal.AppendFormat(ReportHTMLSource.Menu_Item_Display_Format, item.Name.ToString(), "", "orderItemGiftCard");
                }
            }

            retVal.AppendLine(ReportHTMLSource.Item_Detail_Container_End);
            if (Check.Notes.Count > 0)
            {
                retVal.AppendLine("<div style='border:1px solid #000;margin-top:12px;padding:12px 6px;font-size:11pt;'>");
                // One formatter is reused for every note.
                Renrotec.PrintEngine.HTMLReport.DataFormatter.HTML htmlFormatter = new Renrotec.PrintEngine.HTMLReport.DataFormatter.HTML();
                foreach (ReceiptNote note in Check.Notes)
                {
                    retVal.AppendLine(htmlFormatter.Note(note, ""));
                }

                retVal.AppendLine("</div>");
            }

            return retVal.ToString();
        }


        /// <summary>
        /// Returns an empty string, so RenderData adds only a newline for the footer.
        /// </summary>
        private string RenderDataFooter()
        {
            StringBuilder retVal = new StringBuilder();




            return retVal.ToString();
        }



    }
}
