/*
 * Renders an HTML receipt for a cash deposit, cash drop or starting bank. RenderData sets the
 * localized watermark and do-not-pay text, then joins a header and a body built from the base
 * class's Check, PrintItems and CurrentPage. The header shows the print time, server name, and a
 * title picked from the receipt type given to the constructor, followed by the check number. The
 * body lists each print item, then adds an optional signature line.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using CyvoFen.Core.DTO.Printing;
using Renrotec.PrintEngine.HTMLReport.Interfaces;
using CyvoFen.Core.Localization;
using Renrotec.CacheManagement;

namespace Renrotec.PrintEngine.HTMLReport.Receipts
{
    public class DepositReceipt : GenericReceipt
    {
        #region Data Members
        /// <summary>
        /// {0} receives the title chosen in RenderDataHeader and {1} the check number.
        /// </summary>
        private const string ORDER_NUMBER_FORMAT = "<p><span style='font-size: 16pt;font-weight: normal;'>{0} #: {1}</span>\n";
        private const string SIGNATURE_LINE_FORMAT = "<hr style='width:40px;margin-left:0px;margin-right:0px;'>";

        /// <summary>
        /// Set once in the constructor; it only selects the header title.
        /// </summary>
        private ReceiptType _recieptType;
        #endregion
        public DepositReceipt(IPrintableDocument printDocument, ReceiptType receiptType)
            : base(printDocument)
        {
            _recieptType = receiptType;
        }


        protected override string RenderData()
        {
            // Both strings are assigned on each render, before the header and body are built.
            CheckReprintWatermark = ToLocalization("CheckReprintWatermark", ReceiptTextResource.CheckReprintWatermark);
            DoNotPay = ToLocalization("DoNotPay", ReceiptTextResource.DoNotPay);

            var outputSB = new StringBuilder();

            outputSB.AppendLine(RenderDataHeader());

            outputSB.AppendLine(RenderDataBody());

            return outputSB.ToString();
        }

        private string RenderDataHeader()
        {
            var receiptHea = "";
            string languageCode = string.Empty;
            // A culture name is looked up only when a non-empty LanguageId is set, by matching it
            // against the cached account languages; languageCode stays empty when nothing matches.
            if (Check.PrintOptions.LanguageId.ToString() != "" && Check.PrintOptions.LanguageId != default(Guid))
            {
                var ff = CacheManager.Instance.AccountLanguages.Where(r => r.AccountLanguageId == Check.PrintOptions.LanguageId).FirstOrDefault();
                if (!string.Concat(ff).Equals(""))
                    languageCode = string.Concat(ff) != "" ? ff.LanguageCultureName : "";
            }

            var outputSB = new StringBuilder();
            outputSB.AppendLine("<div>");
            // With a culture, the time uses an explicit long weekday pattern in that language.
            // Otherwise "{0:f}" uses the current culture's full date with short time.
            if (languageCode != "")
                outputSB.AppendLine("<br />" + Check.PrintTime.ToString("dddd, MMMM d, yyyy hh:mm tt", new CultureInfo(languageCode)));
            else
                outputSB.AppendFormat("<br/>{0:f}", Check.PrintTime);
            outputSB.AppendLine(ColonValue(ToLocalization("User", ReceiptTextResource.User), Check.ServerName));
            // CashDeposit and CashDrop get their own titles; any other receipt type falls through
            // to the starting bank title.
            receiptHea = (_recieptType.Equals(ReceiptType.CashDeposit)) ? ToLocalization("CashDeposit", ReceiptTextResource.CashDeposit) : (_recieptType.Equals(ReceiptType.CashDrop)) ? ToLocalization("CashDrop", ReceiptTextResource.CashDrop) : ToLocalization("StartingBank", ReceiptTextResource.StartingBank);

            outputSB.AppendLine("<p>");
            outputSB.AppendFormat(ORDER_NUMBER_FORMAT, receiptHea, Check.CheckNumber);
            outputSB.AppendLine("</p>");

            outputSB.AppendLine("</div>");

            return outputSB.ToString(); 
        }

        private string RenderDataBody()
        {
            var outputSB = new StringBuilder();
            
            // With no items the whole body is empty, so the signature line is skipped as well.
            if (PrintItems.Count == 0)
                return string.Empty;

            
            // Page 1, or a page number of 0, uses the unpaged container and adds a blank leading
            // row; later pages use the paged container without that row.
            outputSB.AppendLine((CurrentPage <= 1) ? ReportHTMLSource.Item_Detail_Container_Start : ReportHTMLSource.Item_Detail_Container_Start_Paged);

            if (CurrentPage <= 1)           
                outputSB.AppendFormat(ReportHTMLSource.Menu_Item_Display_Format, "&nbsp;", "&nbsp;", "");
            
            foreach (var orderedItem in PrintItems)
            {
                // Ordinary items print only their unit price as currency under "orderItem". Gift
                // card items print only their name under "orderItemGiftCard".
                if (orderedItem.GiftCardTransaction == null)
                {
                    outputSB.AppendFormat(
                          ReportHTMLSource.Menu_Item_Display_Format
                        , ""
                        , orderedItem.UnitPrice.ToString("C")
                        , "orderItem"
                        );
                }
                else
                {
                    outputSB.AppendFormat(
                            ReportHTMLSource.Menu_Item_Display_Format
                        , orderedItem.Name.ToString()
                        , ""
                        , "orderItemGiftCard"
                        );
                }
            }

            outputSB.AppendLine(ReportHTMLSource.Item_Detail_Container_End);
            outputSB.AppendLine("<br />");
            // The signature line appears only when the check requires a signature and at least one
            // item was printed.
            if (Check.isRequireSignature)
                outputSB.AppendFormat("<div><span>{0} :{1}</span></div>", ToLocalization("SIGNATURE", ReceiptTextResource.SIGNATURE), " _______________________________");
            return outputSB.ToString();
        }
    }
}
