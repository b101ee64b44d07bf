/*
 * Builds the HTML body of a card-payment chit by filling a token template: every %%Name%%
 * placeholder in the template is overwritten, one at a time, by string Replace calls. The payment
 * type selects a header block (gift card, alternate charge, or credit card for everything else).
 * That block is spliced in first, so its own placeholders are replaced later in the same pass.
 * Option flags come from a constructor, and suggested-gratuity data from SetSuggestedGratuity.
 * Together they decide whether the check number, tip line, signature line and suggested gratuities
 * appear. Every label goes through ToLocalization, which looks up the receipt-label cache and
 * otherwise keeps the resource default.
 */
using Renrotec.CacheManagement;
using Renrotec.DAL.Localization;
using Renrotec.PrintEngine.HTMLReport.DataFormatter;
using CyvoFen.Core.DTO.Data;
using CyvoFen.Core.Localization;
using CyvoFen.OrderEntry.CalculationEngine;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;


namespace Renrotec.PrintEngine.HTMLReport.Receipts
{
    /// <summary>
    /// Produces one chit per GetChit call. The instance holds the option flags, the
    /// suggested-gratuity settings and the template strings, and one template string is reassigned
    /// inside GetChit.
    /// </summary>
    public class PaymentCardChit
    {
        #region ============ enums ============
        /// <summary>
        /// Bit flags that can be combined with |. Each named value owns its own bit (1, 2 and 4),
        /// so, for example, IsSignable | IncludeBlankTipLine is 6.
        /// </summary>
        [Flags]
        public enum ChitOptions
        {
            None = 0,
            HideCheckNumber = 1 << 0,
            IsSignable = 1 << 1,
            IncludeBlankTipLine = 1 << 2
        }
        #endregion
        #region ============ properties ============
        /// <summary>
        /// Markup that embeds a PNG signature as a data URI. The 280px width matches the chit's two
        /// table columns (195px + 85px) and the credit-agreement block.
        /// </summary>
        private static string BASE64_IMAGE_FORMAT = "<img src='data:image/png;base64,{0}' border='0' width='280' id='signatureImage' style='width:280px;'>";

        /// <summary>
        /// Holds the list reference handed to SetSuggestedGratuity. While it is null or empty,
        /// GetSuggestedGratuityHTML returns no suggestions.
        /// </summary>
        private List<decimal> _suggestedGratuityAmounts;
        private string _suggestedGratuityText;

        /// <summary>
        /// Starts as None (zero) unless a constructor sets bits. GetChit reads it with HasFlag.
        /// </summary>
        private ChitOptions Options;

        /// <summary>
        /// Header for credit cards and for any payment type not handled by another header. The
        /// %%...Label%% and %%CreditCard...%% tokens are filled in GetChit's final else branch, and
        /// the shared value tokens are filled earlier.
        /// </summary>
        private string CREDIT_CARD_HEADER = @"
        <div>%%CardBrand%%: %%CardNumber%%</div>
        <div>%%CreditCardEntryTypeLabel%%: %%EntryType%%</div>
        <div>%%CreditCardCardHolderLabel%%: %%Cardholder%%</div>
        <div>%%CreditCardPaymentNumber%%: %%PaymentNumber%%</div>
        <div>%%CreditCardAuthCode%%: %%Approval%%</div>
        <div>%%CreditCardReference%%: %%Reference%%</div>";

        /// <summary>
        /// Header for gift cards. %%Balance%% here is filled with the payment balance as currency.
        /// </summary>
        private string GIFT_CARD_HEADER = @"
        <div>%%GiftCardCardNumber%%: %%CardNumber%%</div>
        <div>%%GiftCardBalance%%: %%Balance%%</div>
        <div>%%GiftCardPaymentNumber%%: %%PaymentNumber%%</div>
        <div>%%GiftCardAuthCode%%: %%Approval%%</div>
        <div>%%GiftCardReference%%: %%Reference%%</div>";


        /// <summary>
        /// Header for alternate charges. %%RoomNumber%% stands on its own line because GetChit
        /// replaces it with an optional div, or with nothing.
        /// </summary>
        private string ALTERNATE_CHARGE_HEADER = @"
        <div>%%AltPaymentNumber%%: %%PaymentNumber%%</div>
        <div>%%AltCardNumber%%: %%CardNumber%%</div>
        %%RoomNumber%%
        <div>%%EntryType%%</div>
        <div>%%Cardholder%%</div>";

        /// <summary>
        /// Merchant block placed at %%Merchant%%. GetChit may strip its merchant-id div and top
        /// margin before inserting it.
        /// </summary>
        private string MERCHANT_HEADER = @"
        <div id='merchantId'>%%MerchantId%%</div>
        <div id='transactionType' style='margin-top:8px;margin-bottom:8px;'>%%TransactionType%%</div>";

        /// <summary>
        /// Fallback brand label used when the payment has no card brand. It is not passed through
        /// ToLocalization.
        /// </summary>
        private string CARD_NUMBER = "Card Number";

        #region formatString
        /// <summary>
        /// Master layout. Placeholders inside the table part (between %%ContainerStart%% and
        /// %%ContainerEnd%%) must become table rows, and the ones outside become divs. Once its
        /// tokens are replaced, the signature, agreement and suggested-gratuity blocks follow the
        /// table.
        /// </summary>
        private string CHIT_FORMAT = @"
<div style='padding-top:24px;font-size: 10px;'>
    %%CheckNumber%%
    %%Merchant%%
    %%ChitHeader%%
    %%AuthMessage%%
    %%AuthCode%%
</div>

%%ContainerStart%%
<tr>
    <td colspan='2' style='padding-top: 10px;font-weight:bold;'>%%PaymentType%% %%Payment%%</td>
</tr>
%%AutoGratuities%%
%%Amount%%
%%Tip%%
<tr>
    <td colspan='2' style='height:24px;'>&nbsp;</td>
</tr>
%%Total%%
<tr>
    <td colspan='2' style='height:24px;'>&nbsp;</td>
</tr>
%%ContainerEnd%%
%%SignatureLine%%
%%CreditAgreement%%
%%SuggestedGratuity%%
";

        /// <summary>
        /// {0} is what sits on the line (an "X", a signature image, or a placeholder), and {1} is
        /// the caption printed under it.
        /// </summary>
        private string SIGNATURE_LINE_FORMAT = @"
<div style='border-bottom:1px solid #000000;line-height:24px;height:24px;vertical-align:bottom;'>{0}</div>
<div style='margin:8px 0px;text-align:center;font-size:8pt;'>{1}</div>
";

        /// <summary>
        /// Empty 24px table row placed between gratuity and tip rows to space them.
        /// </summary>
        private string SPACER = @"<tr>
    <td colspan='2' style='height:24px;'>&nbsp;</td>
</tr>
";

        /// <summary>
        /// Two-column row: {0} becomes the label cell's id, and the value cell gets the id
        /// {0}Value. {1} is the label and {2} is the already formatted value.
        /// </summary>
        private string CHIT_CONTAINER_ROW_FORMAT = @"
<tr>
    <td width='195' style='width:195px;font-weight:bold;padding: 1px 0px 0px 0px;' id='{0}'>{1}</td>
    <td width='85' style='width:85px;text-align:right;border-bottom: 1px solid #000000;padding: 1px 10px 0px 0px;' class='_itemPrice' id='{0}Value'><strong>{2}</strong></td>
</tr>
";
        /// <summary>
        /// Right-aligned row under a blank gift-card tip line. {0:C} formats the balance as
        /// currency and {1} is the localized "available" label.
        /// </summary>
        private string CHIT_GC_BALANCE_FORMAT = @"
<tr>
    <td colspan='2' style='font-size:0.8em;text-align:right;' class='_itemPrice' id='gcAvailableBalance'>{0:C} {1}</td>
</tr>
";

        /// <summary>
        /// Wraps either the check's credit agreement text or the localized PIN-verified agreement.
        /// </summary>
        private string CREDIT_AGREEMENT_FORMAT = @"<div style='padding:24px 0px;text-align:center;font-size:10pt;width:280px;'>{0}</div>";

        /// <summary>
        /// Adds an 8px top margin around the suggested-gratuity markup.
        /// </summary>
        private string TOP_MARGIN_DIV = @"<div style='margin-top:8px;'>{0}</div>";

        /// <summary>
        /// Non-breaking space. Used in place of a value so a row keeps its height and underline but
        /// shows no figure.
        /// </summary>
        private string BLANK = @"&nbsp;";

        #endregion
        #endregion

        #region ============ constructor ============
        /// <summary>
        /// Leaves Options at None, so the check number is shown, and no blank tip line or signature
        /// "X" is printed.
        /// </summary>
        public PaymentCardChit() { }

        /// <summary>
        /// Takes the flags exactly as given, so the caller alone decides signability and the blank
        /// tip line.
        /// </summary>
        public PaymentCardChit(ChitOptions options)
        {
            Options = options;
        }

        /// <summary>
        /// Derives the flags from the payment itself. An unauthorized payment leaves Options at
        /// None.
        /// </summary>
        public PaymentCardChit(Payment payment)
        {
            if (payment.IsAuthorized)
            {
                // Refunds do not get an open tip line. Only an authorized sale can have a tip
                // written in by hand.
                if (!payment.IsRefund) Options |= ChitOptions.IncludeBlankTipLine;
                // Without PIN verification the chit is signable, so GetChit can print an "X"
                // signature line when no captured signature exists.
                if (!payment.PinVerified) Options |= ChitOptions.IsSignable;
            }
        }
        #endregion

        #region ============ methods ============

        /// <summary>
        /// Stores the amounts and the caption that GetSuggestedGratuityHTML passes to the HTML
        /// formatter. It has to be called before GetChit for suggestions to appear, and the list is
        /// kept by reference.
        /// </summary>
        public void SetSuggestedGratuity(List<decimal> suggestedGratuityAmounts, string suggestedGratuityText)
        {
            _suggestedGratuityAmounts = suggestedGratuityAmounts;
            _suggestedGratuityText = suggestedGratuityText;
        }

        /// <summary>
        /// Returns the finished chit HTML for one payment on a check. Replacement order matters,
        /// because several values contain tokens of their own. The header goes in before its label
        /// tokens are replaced, MERCHANT_HEADER before %%MerchantId%%, and the auth wrapper before
        /// %%AuthorizationMessage%%. Any token that is never replaced stays in the output as
        /// literal text.
        /// </summary>
        public string GetChit(Check check, Payment payment)
        {

            // Credit-card header is the default. The switch below overrides it only for gift cards
            // and alternate charges.
            string headerType = CREDIT_CARD_HEADER;

            // Set only for a gift card with no tip and no balance. In that case the amount row
            // becomes blank and the tip row is left out.
            bool hideTipFields = false;
            switch (payment.PaymentType)
            {
                case PaymentType.GiftCard:
                    headerType = GIFT_CARD_HEADER;
                    // For example, a gift card with TipAmount 0 and Balance 0 hides the tip
                    // fields, but one with Balance 5.00 keeps them.
                    if (payment.TipAmount == 0 && payment.Balance == 0)
                        hideTipFields = true;
                    break;
                case PaymentType.AlternateCharge:
                    headerType = ALTERNATE_CHARGE_HEADER;
                    break;
                default:
                    headerType = CREDIT_CARD_HEADER;
                    break;
            }

            // Placed first so that the header's own placeholders are still present for the
            // replacements that follow.
            string htmlChitFormatted = CHIT_FORMAT.Replace("%%ChitHeader%%", headerType);

            // A null or empty merchant id removes the id line and its top margin from the merchant
            // block.
            if ((payment.MerchantId ?? "") == "")
            {
                // The field itself is reassigned, so the shortened header stays in effect for
                // later GetChit calls on the same instance.
                MERCHANT_HEADER = MERCHANT_HEADER.Replace("<div id='merchantId'>%%MerchantId%%</div>", "");
                MERCHANT_HEADER = MERCHANT_HEADER.Replace("margin-top:8px;", "");
            }

            // Must come before the %%MerchantId%% and %%TransactionType%% replacements, since
            // those tokens live inside this block.
            htmlChitFormatted = htmlChitFormatted.Replace("%%Merchant%%", MERCHANT_HEADER);

            // Writes "<localized Merchant ID>: <id>", with the localized UNDEFINED text supplied
            // as the fallback value. When the div was stripped above, the token is no longer
            // present and this changes nothing.
            htmlChitFormatted = htmlChitFormatted.Replace("%%MerchantId%%",
                                                          ToLocalization("PaymentCardChit_MerchantID",
                                                                         ReceiptTextResource
                                                                             .PaymentCardChit_MerchantID,
                                                                         check.PrintOptions.LanguageId) + ": " +
                                                          payment.MerchantId.ReturnsDefaultWhenNullOrEmpty(
                                                              ToLocalization("PaymentCardChit_UNDEFINED",
                                                                             ReceiptTextResource
                                                                                 .PaymentCardChit_UNDEFINED,
                                                                             check.PrintOptions.LanguageId)));

            htmlChitFormatted = htmlChitFormatted.Replace("%%TransactionType%%",
                                                          payment.TransactionType.ReturnsDefaultWhenNullOrEmpty(
                                                              ToLocalization("PaymentCardChit_UNDEFINED",
                                                                             ReceiptTextResource
                                                                                 .PaymentCardChit_UNDEFINED,
                                                                             check.PrintOptions.LanguageId)));

            // Empty string is the fallback, so the ToUpper below works on a string.
            string authStatus = payment.AuthorizationStatus.ReturnsDefaultWhenNullOrEmpty("");

            // The case-insensitive match on "DECLINED" selects a 25px banner, while any other
            // status uses the normal-size div.
            if (authStatus.ToUpper() == "DECLINED")
            {
                htmlChitFormatted = htmlChitFormatted.Replace("%%AuthMessage%%",
                                                              "<div id='authorizationMessage' style='margin-top:8px;margin-bottom:8px;font-weight:bold;font-size:25px;'>%%AuthorizationMessage%%</div>");
                // For example, "Declined" becomes "***** DECLINED *****".
                authStatus = "***** " + authStatus.ToUpper() + " *****";
            }
            else
            {
                htmlChitFormatted = htmlChitFormatted.Replace("%%AuthMessage%%",
                                                              "<div id='authorizationMessage' style='margin-top:8px;margin-bottom:8px;font-weight:bold;'>%%AuthorizationMessage%%</div>");
            }


            // The status is HTML-encoded because it is inserted as element text.
            htmlChitFormatted = htmlChitFormatted.Replace("%%AuthorizationMessage%%", WebUtility.HtmlEncode(authStatus));

            // Shows the processor's message only for unauthorized payments. Authorized ones get an
            // empty div with the same margins.
            htmlChitFormatted = htmlChitFormatted.Replace("%%AuthCode%%",
                                                          string.Format(
                                                              "<div id='authorizationMessage' style='margin-top:8px;margin-bottom:8px;font-weight:bold;'>{0}</div>",
                                                              !payment.IsAuthorized
                                                                  ? WebUtility.HtmlEncode(payment.AuthorizationMessage)
                                                                  : ""));

            // HideCheckNumber removes the line entirely. Otherwise it reads "<localized Check
            // Number>: <number>" in bold.
            htmlChitFormatted =
                htmlChitFormatted.Replace(
                    "%%CheckNumber%%",
                    Options.HasFlag(ChitOptions.HideCheckNumber)
                        ? ""
                        : string.Format("<strong>" +
                                        ToLocalization("PaymentCardChit_CheckNumber",
                                                       ReceiptTextResource.PaymentCardChit_CheckNumber,
                                                       check.PrintOptions.LanguageId) + ": {0}</strong>",
                                        check.CheckNumber));

            // Formatted as currency with the current culture. Only the gift-card header contains
            // %%Balance%%.
            htmlChitFormatted = htmlChitFormatted.Replace("%%Balance%%", payment.Balance.ToString("C"));
            // Uses the unlocalized CARD_NUMBER text when no brand is present, so the line becomes
            // "Card Number: <masked number>".
            htmlChitFormatted = htmlChitFormatted.Replace("%%CardBrand%%",
                                                          payment.CardBrand.ReturnsDefaultWhenNullOrEmpty(
                                                              CARD_NUMBER));
            htmlChitFormatted = htmlChitFormatted.Replace("%%CardNumber%%",
                                                          payment.CardNumberDisplay.ReturnsDefaultWhenNullOrEmpty(
                                                              ToLocalization("PaymentCardChit_UnknownCardNumber",
                                                                             ReceiptTextResource
                                                                                 .PaymentCardChit_UnknownCardNumber,
                                                                             check.PrintOptions.LanguageId)));
            // Turns the entry-type value into spaced words through ConvertCamelCase.
            htmlChitFormatted = htmlChitFormatted.Replace("%%EntryType%%", ConvertCamelCase(payment.EntryType));
            // The localized N/A text is used when no cardholder name is present.
            htmlChitFormatted = htmlChitFormatted.Replace("%%Cardholder%%",
                                                          WebUtility.HtmlEncode(
                                                          payment.CardholderName.ReturnsDefaultWhenNullOrEmpty(
                                                              ToLocalization("PaymentCardChit_NA",
                                                                             ReceiptTextResource.PaymentCardChit_NA,
                                                                             check.PrintOptions.LanguageId))));
            htmlChitFormatted = htmlChitFormatted.Replace("%%Approval%%",
                                                          WebUtility.HtmlEncode(
                                                          payment.ApprovalCode.ReturnsDefaultWhenNullOrEmpty("")));
            htmlChitFormatted = htmlChitFormatted.Replace("%%Reference%%",
                                                          WebUtility.HtmlEncode(
                                                          payment.ReferenceCode.ReturnsDefaultWhenNullOrEmpty("")));
            htmlChitFormatted = htmlChitFormatted.Replace("%%Payment%%",
                                                          ToLocalization("PaymentCardChit_PAYMENT",
                                                                         ReceiptTextResource.PaymentCardChit_PAYMENT,
                                                                         check.PrintOptions.LanguageId));
            htmlChitFormatted = htmlChitFormatted.Replace("%%PaymentType%%",
                                                          payment.PaymentTypeDisplayName.ToUpper());
            // Replaces %%PaymentNumber%% in whichever header was chosen, since all three contain
            // it.
            htmlChitFormatted = htmlChitFormatted.Replace("%%PaymentNumber%%", payment.PaymentNumber.ToString());
            // Calls the two-argument overload with a div format and an empty fallback. Only the
            // alternate-charge header contains %%RoomNumber%%.
            htmlChitFormatted = htmlChitFormatted.Replace("%%RoomNumber%%",
                                                          payment.RoomNumber.ReturnsDefaultWhenNullOrEmpty(
                                                              "<div>{0}</div>", ""));

            // Each branch fills only the label tokens of the header chosen above. Tokens of the
            // other headers are not in the HTML.
            if (payment.PaymentType == PaymentType.AlternateCharge)
            {
                htmlChitFormatted = htmlChitFormatted.Replace("%%AltPaymentNumber%%",
                                                              ToLocalization("PaymentCardChit_AltPaymentNumber",
                                                                             ReceiptTextResource
                                                                                 .PaymentCardChit_AltPaymentNumber,
                                                                             check.PrintOptions.LanguageId));
                htmlChitFormatted = htmlChitFormatted.Replace("%%AltCardNumber%%",
                                                              ToLocalization("PaymentCardChit_AltCardNumber",
                                                                             ReceiptTextResource
                                                                                 .PaymentCardChit_AltCardNumber,
                                                                             check.PrintOptions.LanguageId));
            }
            else if (payment.PaymentType == PaymentType.GiftCard)
            {
                htmlChitFormatted =
                    htmlChitFormatted.Replace("%%GiftCardCardNumber%%",
                                              ToLocalization("PaymentCardChit_GiftCardCardNumber",
                                                             ReceiptTextResource.PaymentCardChit_GiftCardCardNumber,
                                                             check.PrintOptions.LanguageId));
                htmlChitFormatted =
                    htmlChitFormatted.Replace("%%GiftCardBalance%%",
                                              ToLocalization("PaymentCardChit_GiftCardBalance",
                                                             ReceiptTextResource.PaymentCardChit_GiftCardBalance,
                                                             check.PrintOptions.LanguageId));
                htmlChitFormatted =
                    htmlChitFormatted.Replace("%%GiftCardPaymentNumber%%",
                                              ToLocalization("PaymentCardChit_GiftCardPaymentNumber",
                                                             ReceiptTextResource
                                                                 .PaymentCardChit_GiftCardPaymentNumber,
                                                             check.PrintOptions.LanguageId));
                htmlChitFormatted =
                    htmlChitFormatted.Replace("%%GiftCardAuthCode%%",
                                              ToLocalization("PaymentCardChit_GiftCardAuthCode",
                                                             ReceiptTextResource.PaymentCardChit_GiftCardAuthCode,
                                                             check.PrintOptions.LanguageId));
                htmlChitFormatted =
                    htmlChitFormatted.Replace("%%GiftCardReference%%",
                                              ToLocalization("PaymentCardChit_GiftCardReference",
                                                             ReceiptTextResource.PaymentCardChit_GiftCardReference,
                                                             check.PrintOptions.LanguageId));
            }
            else
            {
                // This branch covers every payment type that is neither AlternateCharge nor
                // GiftCard, matching the default header choice.
                htmlChitFormatted =
                    htmlChitFormatted.Replace("%%CreditCardAuthCode%%",
                                              ToLocalization("PaymentCardChit_CreditCardAuthCode",
                                                             ReceiptTextResource.PaymentCardChit_CreditCardAuthCode,
                                                             check.PrintOptions.LanguageId));
                htmlChitFormatted =
                    htmlChitFormatted.Replace("%%CreditCardEntryTypeLabel%%",
                                              ToLocalization("PaymentCardChit_CreditCardEntryTypeLabel",
                                                             ReceiptTextResource
                                                                 .PaymentCardChit_CreditCardEntryTypeLabel,
                                                             check.PrintOptions.LanguageId));
                htmlChitFormatted =
                    htmlChitFormatted.Replace("%%CreditCardCardHolderLabel%%",
                                              ToLocalization("PaymentCardChit_CreditCardCardHolder",
                                                             ReceiptTextResource
                                                                 .PaymentCardChit_CreditCardCardHolder,
                                                             check.PrintOptions.LanguageId));
                htmlChitFormatted =
                    htmlChitFormatted.Replace("%%CreditCardReference%%",
                                              ToLocalization("PaymentCardChit_CreditCardReference",
                                                             ReceiptTextResource
                                                                 .PaymentCardChit_CreditCardReference,
                                                             check.PrintOptions.LanguageId));
                htmlChitFormatted =
                    htmlChitFormatted.Replace("%%CreditCardPaymentNumber%%",
                                              ToLocalization("PaymentCardChit_CreditCardPaymentNumber",
                                                             ReceiptTextResource
                                                                 .PaymentCardChit_CreditCardPaymentNumber,
                                                             check.PrintOptions.LanguageId));
            }

            // When the check carries automatic gratuities, the payment amount is labelled
            // Subtotal, because the gratuity rows split it out.
            var ammountLabel = check.Gratuities.Count > 0
                                   ? ToLocalization("PaymentCardChit_Subtotal",
                                                    ReceiptTextResource.PaymentCardChit_Subtotal,
                                                    check.PrintOptions.LanguageId)
                                   : ToLocalization("PaymentCardChit_Amount",
                                                    ReceiptTextResource.PaymentCardChit_Amount,
                                                    check.PrintOptions.LanguageId);

            // Auto-gratuity rows come before the amount row, in the order of the template.
            htmlChitFormatted = htmlChitFormatted.Replace("%%AutoGratuities%%",
                                                          GetAutoGratuityHTML(check, payment.Amount));

            // Built as a CHIT_CONTAINER_ROW_FORMAT row with id "amountRow" and the payment amount
            // in currency format.
            var amountHTML = String.Format(CHIT_CONTAINER_ROW_FORMAT, "amountRow",
                                       ammountLabel,
                                       payment.Amount.ToString("C"));
            // When tip fields are hidden, the row is replaced by a bare &nbsp; rather than an
            // empty row.
            htmlChitFormatted = htmlChitFormatted.Replace("%%Amount%%",
                                                          hideTipFields ? this.BLANK : amountHTML);

            //Determine tip line HTML
            var tipHTML = string.Empty;
            // An open tip line needs three things: the check prints tip lines, the
            // IncludeBlankTipLine flag is set, and no tip has been recorded yet.
            var hasBlankTipLine = check.PrintOptions.IncludeTipLine &&
                                  (Options.HasFlag(PaymentCardChit.ChitOptions.IncludeBlankTipLine)
                                   && payment.TipAmount == 0);

            if (check.PrintOptions.IncludeTipLine)
            {
                var gratuityTotal = check.Gratuities.Sum(g => g.Amount);
                // When auto gratuities sum above zero, the tip row is labelled Additional Tip.
                var tipLabel = gratuityTotal > 0
                                   ? ToLocalization("PaymentCardChit_AdditionalTip",
                                                    ReceiptTextResource.PaymentCardChit_AdditionalTip,
                                                    check.PrintOptions.LanguageId)
                                   : ToLocalization("PaymentCardChit_Tip",
                                                    ReceiptTextResource.PaymentCardChit_Tip,
                                                    check.PrintOptions.LanguageId);
                if (!hideTipFields)
                {
                    // A spacer row comes first, then the tip row. The value is blank for
                    // hand-written tips, or else the recorded tip amount.
                    tipHTML = SPACER + string.Format(CHIT_CONTAINER_ROW_FORMAT, "gratuityTypeTip", tipLabel,
                                                         hasBlankTipLine ? this.BLANK : payment.TipAmount.ToString("C"));
                    // A gift card with an open tip line also shows its available balance under the
                    // tip row, as a guide to how much can be added.
                    if (payment.PaymentType == PaymentType.GiftCard && hasBlankTipLine)
                        tipHTML += string.Format(CHIT_GC_BALANCE_FORMAT, payment.Balance,
                                                        ToLocalization("BAL_AVAIL", "BAL AVAIL",
                                                                       check.PrintOptions.LanguageId));
                }
            }
            // Stays empty when the check does not print tip lines or when tip fields are hidden.
            htmlChitFormatted = htmlChitFormatted.Replace("%%Tip%%", tipHTML);

            // The total is left blank when the tip is still to be written in. Otherwise it is
            // Amount + TipAmount, for example 20.00 + 3.00 = 23.00 formatted as currency. With
            // hidden tip fields the sum is still printed.
            htmlChitFormatted = htmlChitFormatted.Replace("%%Total%%",
                                                          string.Format(CHIT_CONTAINER_ROW_FORMAT, "payCardTotal",
                                                                        ToLocalization("PaymentCardChit_Total",
                                                                                       ReceiptTextResource
                                                                                           .PaymentCardChit_Total,
                                                                                       check.PrintOptions.
                                                                                           LanguageId),
                                                                        hasBlankTipLine && !hideTipFields
                                                                            ? this.BLANK
                                                                            : (payment.TipAmount + payment.Amount).
                                                                                  ToString("C")));

            // hasBlankTipLine is passed as the isSignable argument, so suggestions appear only
            // alongside an open tip line.
            htmlChitFormatted = htmlChitFormatted.Replace("%%SuggestedGratuity%%",
                                                          GetSuggestedGratuityHTML(check, payment.Amount,
                                                                                   hasBlankTipLine));

            // Container markup from ReportHTMLSource wraps the rows between these tokens. That is
            // why the amount, tip and total blocks are table rows.
            htmlChitFormatted = htmlChitFormatted.Replace("%%ContainerStart%%",
                                                          ReportHTMLSource.Item_Detail_Container_Start);
            htmlChitFormatted = htmlChitFormatted.Replace("%%ContainerEnd%%",
                                                          ReportHTMLSource.Item_Detail_Container_End);

            // Only authorized payments get a signature line and credit agreement. The else branch
            // blanks both tokens.
            if (payment.IsAuthorized)
            {
                // Without a captured signature, an "X" line is printed only for signable chits
                // that are not the customer copy.
                if (string.IsNullOrEmpty(payment.Base64EncodedCustomerSignature))
                {
                    // Uses "X" as the line content with the localized customer-signature caption,
                    // or an empty string when these conditions fail.
                    htmlChitFormatted =
                        htmlChitFormatted.Replace("%%SignatureLine%%",
                                                  Options.HasFlag(PaymentCardChit.ChitOptions.IsSignable) &&
                                                  !check.PrintOptions.IsCustomerCopy
                                                      ? string.Format(SIGNATURE_LINE_FORMAT, "X",
                                                                      ToLocalization("PaymentCardChit_CustomerSignature",
                                                                                     ReceiptTextResource
                                                                                         .
                                                                                         PaymentCardChit_CustomerSignature,
                                                                                     check.PrintOptions.LanguageId))
                                                      : string.Empty);
                }
                else
                {
                    // A captured signature is printed on every copy, either as an image or as a
                    // placeholder when it cannot be decoded.
                    htmlChitFormatted =
                        htmlChitFormatted.Replace("%%SignatureLine%%",
                                                  string.Format(SIGNATURE_LINE_FORMAT,
                                                                PrintableSignature(
                                                                   payment.Base64EncodedCustomerSignature, check.PrintOptions.LanguageId),
                                                                ToLocalization("PaymentCardChit_CustomerSignature",
                                                                               ReceiptTextResource
                                                                                   .
                                                                                   PaymentCardChit_CustomerSignature,
                                                                               check.PrintOptions.LanguageId)));
                }

                var creditAgreement = string.Empty;
                // The agreement applies only to PaymentType.CreditCard and only when the check has
                // agreement text.
                if (payment.PaymentType == PaymentType.CreditCard && !string.IsNullOrEmpty(check.CreditAgreement))
                {
                    // A PIN-verified payment gets the localized PIN agreement in place of the
                    // check's own text, which is inserted as it stands.
                    creditAgreement = string.Format(CREDIT_AGREEMENT_FORMAT,
                                                    payment.PinVerified
                                                        ? ToLocalization("PinVerifiedAgreement",
                                                                         ReceiptTextResource.PinVerifiedAgreement,
                                                                         check.PrintOptions.LanguageId)
                                                        : check.CreditAgreement);
                }

                htmlChitFormatted = htmlChitFormatted.Replace("%%CreditAgreement%%", creditAgreement);
            }
            else
            {
                // Unauthorized payments remove both tokens so no placeholder text is left.
                htmlChitFormatted = htmlChitFormatted.Replace("%%SignatureLine%%", "");
                htmlChitFormatted = htmlChitFormatted.Replace("%%CreditAgreement%%", "");
            }



            // Extra processor lines are appended after the whole template, each localized where
            // its key and value are recognized.
            if (payment.RequiredPrintData != null)
            {
                var RequiredPrintData = new List<String>();
                foreach (var ReqPrintData in payment.RequiredPrintData)
                {
                    // Splits at the first colon only, so "TextResponse:APPROVED: 00" gives the key
                    // "TextResponse" and the value "APPROVED: 00".
                    var key = ReqPrintData.Split(new[] { ':' }, 2);
                    string convertedLine;
                    // A line without a colon yields an empty value and matches on its whole text
                    // as the key.
                    var value = key.Count() > 1 ? (key[1] ?? "") : "";
                    // The key is compared without trimming, so "CVM:..." matches but "CVM :..."
                    // falls to the default.
                    switch (key[0])
                    {
                        case "AuthorizationMode":
                            // Localizes the key label. An unrecognized value then discards this
                            // and reverts to the raw line.
                            convertedLine = ReqPrintData.Replace("AuthorizationMode", ToLocalization("AuthorizationMode", ReceiptTextResource.AuthorizationMode, check.PrintOptions.LanguageId));
                            switch (value.Trim())
                            {
                                case "Issuer":
                                    convertedLine = convertedLine.Replace("Issuer", ToLocalization("Issuer", ReceiptTextResource.Issuer, check.PrintOptions.LanguageId)); break;
                                case "Card":
                                    convertedLine = convertedLine.Replace("Card", ToLocalization("Card", ReceiptTextResource.Card, check.PrintOptions.LanguageId)); break;
                                default:
                                    // Unknown modes leave the whole line untranslated, including
                                    // the key.
                                    convertedLine = ReqPrintData; break;
                            }
                            break;
                        case "TextResponse":
                            convertedLine = ReqPrintData.Replace("TextResponse", ToLocalization("TextResponse", ReceiptTextResource.TextResponse, check.PrintOptions.LanguageId));                            
                            break;
                        case "ApplicationLabel":
                            convertedLine = ReqPrintData.Replace("ApplicationLabel", ToLocalization("ApplicationLabel", ReceiptTextResource.ApplicationLabel, check.PrintOptions.LanguageId));
                            switch (value.Trim())
                            {                                
                                case "MasterCard":
                                    convertedLine = convertedLine.Replace("MasterCard", ToLocalization("MasterCard", ReceiptTextResource.MasterCard, check.PrintOptions.LanguageId)); break;
                                case "MasterCardCredit":
                                    convertedLine = convertedLine.Replace("MasterCardCredit", ToLocalization("MasterCardCredit", ReceiptTextResource.MasterCardCredit, check.PrintOptions.LanguageId)); break;
                                case "MCC 106 V1 3":
                                    convertedLine = convertedLine.Replace("MCC 106 V1 3", ToLocalization("MCC106V13", ReceiptTextResource.MCC106V13, check.PrintOptions.LanguageId)); break;                                
                                case "Visa Credit":
                                    convertedLine = convertedLine.Replace("Visa Credit", ToLocalization("VisaCredit", ReceiptTextResource.VisaCredit, check.PrintOptions.LanguageId)); break;                                
                                default:
                                    convertedLine = ReqPrintData; break;
                            }
                            break;
                        // For CVM only the value is translated, and the key text is kept as
                        // received. For example, "CVM: PIN VERIFIED" has the trimmed value "PIN
                        // VERIFIED", which selects the PINVERIFIED label.
                        case "CVM":                            
                            switch (value.Trim())
                            {
                                case "SIGN":
                                    convertedLine = ReqPrintData.Replace("SIGN", ToLocalization("SIGN", ReceiptTextResource.SIGN, check.PrintOptions.LanguageId)); break;
                                case "PIN VERIFIED":
                                    convertedLine = ReqPrintData.Replace("PIN VERIFIED", ToLocalization("PINVERIFIED", ReceiptTextResource.PINVERIFIED, check.PrintOptions.LanguageId)); break;
                                case "NONE":
                                    convertedLine = ReqPrintData.Replace("NONE", ToLocalization("NONE", ReceiptTextResource.NONE, check.PrintOptions.LanguageId)); break;
                                case "FAILED":
                                    convertedLine = ReqPrintData.Replace("FAILED", ToLocalization("PAX.Result.FAILED", ReceiptTextResource.FAILED, check.PrintOptions.LanguageId)); break;
                                case "SIGNATURE":
                                    convertedLine = ReqPrintData.Replace("SIGNATURE", ToLocalization("PAX.Result.SIGNATURE", ReceiptTextResource.SIGNATURE, check.PrintOptions.LanguageId)); break;
                                case "PIN VERIFIED ONLINE":
                                    convertedLine = ReqPrintData.Replace("PIN VERIFIED ONLINE", ToLocalization("PAX.Result.ONLINE_PIN_VERIFIED", ReceiptTextResource.ONLINE_PIN_VERIFIED, check.PrintOptions.LanguageId)); break;
                                case "PIN VERIFIED OFFLINE":
                                    convertedLine = ReqPrintData.Replace("PIN VERIFIED OFFLINE", ToLocalization("PAX.Result.OFFLINE_PIN_VERIFIED", ReceiptTextResource.OFFLINE_PIN_VERIFIED, check.PrintOptions.LanguageId)); break;
                                case "OFFLINE PIN + SIGN":
                                    convertedLine = ReqPrintData.Replace("OFFLINE PIN + SIGN", ToLocalization("PAX.Result.OFFLINE_PIN_AND_SIGN", ReceiptTextResource.OFFLINE_PIN_AND_SIGN, check.PrintOptions.LanguageId)); break;
                                case "NOT REQ'D":
                                    convertedLine = ReqPrintData.Replace("NOT REQ'D", ToLocalization("PAX.Result.NOT_REQUIRED", ReceiptTextResource.NOT_REQUIRED, check.PrintOptions.LanguageId)); break;
                                default:
                                    convertedLine = ReqPrintData; break;
                            }
                            break;
                        default:
                            convertedLine = ReqPrintData;
                            break;
                    }
                    // Each line is HTML-encoded before being joined, so translated text cannot
                    // introduce markup.
                    RequiredPrintData.Add(WebUtility.HtmlEncode(convertedLine));
                }

                // The lines are joined with <br/> inside one paragraph, in the order the payment
                // lists them.
                htmlChitFormatted += string.Format("<div style='margin-top: 10px;font-size: 10px;'><p>{0}</p></div>", string.Join("<br/>", RequiredPrintData));
            }

            return htmlChitFormatted;
        }

        /// <summary>
        /// Starts from a bracketed "signature captured" placeholder and swaps in the image markup
        /// only when the data decodes as an image.
        /// </summary>
        private string PrintableSignature(string base64EncodedSignature, Guid languageId)
        {
            var signatureImage = "<div style='text-align:center;' id='undecodableSignatureImage'>[ " +
                                 ToLocalization("PaymentCardChit_SignatureCaptured",
                                                ReceiptTextResource.PaymentCardChit_SignatureCaptured,
                                                languageId) + " ]</div>";
            // The base64 text is inserted into the data URI unchanged, so it must be the same
            // string that was validated.
            if (IsValidImage(base64EncodedSignature))
                signatureImage = string.Format(BASE64_IMAGE_FORMAT, base64EncodedSignature);

            return signatureImage;
        }

        /// <summary>
        /// True when the string is valid base64 and System.Drawing can read the bytes as an image,
        /// and false on any exception.
        /// </summary>
        private static bool IsValidImage(string base64String)
        {
            try
            {
                var imageBytes = Convert.FromBase64String(base64String);
                using (var ms = new MemoryStream(imageBytes))
                {
                    // Decoding is the test: an unreadable format throws here and lands in the
                    // catch.
                    Image.FromStream(ms);
                }
                return true;
            }
            catch (Exception)
            {
                // Covers both malformed base64 (FormatException) and bytes that are not an image.
                return false;
            }
        }

        /// <summary>
        /// Returns suggested-gratuity markup, or an empty string. The isSignable argument receives
        /// GetChit's blank-tip-line flag.
        /// </summary>
        private string GetSuggestedGratuityHTML(Check check, decimal amount, bool isSignable)
        {
            //Only include suggested gratuity if needed, and do not include if tip is already on the payment
            var gratuityHTML = string.Empty;
            // All of these must hold: the check prints suggestions and tip lines, the tip line is
            // open, and SetSuggestedGratuity supplied a non-empty list.
            if (check.PrintOptions.IncludeSuggestedGratuity
                && check.PrintOptions.IncludeTipLine
                && isSignable
                && _suggestedGratuityAmounts != null
                && _suggestedGratuityAmounts.Count > 0)
            {
                // The base amount comes from GratuityCalculator for this check and payment amount,
                // and the formatter's suggestions are computed from that.
                var baseAmount = GratuityCalculator.CalculateGratuityBaseAmount(check, amount);
                var html = new Renrotec.PrintEngine.HTMLReport.DataFormatter.HTML();
                gratuityHTML = string.Format(TOP_MARGIN_DIV,
                                            html.SuggestedGratuity(baseAmount, _suggestedGratuityAmounts, _suggestedGratuityText));
            }

            // Sums the tips of applied payments whose PaymentId equals the print payment id. This
            // runs even when no suggestions were built.
            var tipTotal = check.AppliedPayments.Where(ap => ap.PaymentId == check.PrintOptions.PrintPaymentId).Sum(ap => ap.TipAmount);
            // Any recorded tip on the printed payment suppresses suggestions.
            return tipTotal != 0 ? string.Empty :  gratuityHTML;
        }

        /// <summary>
        /// Shows each automatic gratuity in proportion to this payment's share of the check,
        /// preceded by the remaining amount row and followed by a spacer.
        /// </summary>
        private string GetAutoGratuityHTML(Check check, decimal amount)
        {
            if (check.Gratuities.Count == 0)
                return string.Empty;

            var tipHTML = string.Empty;
            // Matches every character other than letters, digits, space and hyphen, so display
            // names can be used in element ids.
            var gratRow = new Regex("[^a-zA-Z0-9 -]");
            decimal subtotal = amount;

            if (check.Gratuities.Count > 0)
            {
                foreach (var gratuity in check.Gratuities)
                {
                    // For example, "Svc. Charge" becomes "Svc Charge", giving the id
                    // "gratuityTypeSvc Charge".
                    var gratRowClean = gratRow.Replace(gratuity.DisplayName, "");
                    // Prorated as gratuity × (amount / check total). A 10.00 gratuity on a 100.00
                    // check paid with 50.00 gives 5.00. A zero check total gives 0 instead of
                    // dividing by zero.
                    var gratAmount = check.Total == decimal.Zero ? 0 : gratuity.Amount * (amount / check.Total);
                    tipHTML += SPACER + string.Format(CHIT_CONTAINER_ROW_FORMAT, "gratuityType" + gratRowClean,
                                                      gratuity.DisplayName, gratAmount.ToString("C"));
                    // Continuing the example, the subtotal becomes 50.00 − 5.00 = 45.00.
                    subtotal = subtotal - gratAmount;
                }
            }

            // The amount-minus-gratuities row is prepended, so it shows above the gratuity rows it
            // precedes.
            tipHTML = string.Format(CHIT_CONTAINER_ROW_FORMAT, "gratuityTypeSubtotal", ToLocalization("PaymentCardChit_Amount", ReceiptTextResource.PaymentCardChit_Amount, check.PrintOptions.LanguageId),
                                     subtotal.ToString("C")) + tipHTML;
            
            // The trailing spacer separates these rows from the amount row that follows in the
            // template.
            return tipHTML + SPACER;
        }

        /// <summary>
        /// A way of displaying a readable version of the value that will be 
        /// set to the Enum field when it is passed between services. The method 
        /// turns a camel cased string into a sentence.
        /// </summary>
        /// <param name="s">Camel cased phrase. i.e. ContactlessChip</param>
        /// <returns></returns>
        private string ConvertCamelCase(string s)
        {
            // Three zero-width alternatives insert a space: before the last capital of a capital
            // run that starts a word ("HTMLReport" becomes "HTML Report"), between a non-capital
            // and a capital, and between a letter and a non-letter ("Swipe2" becomes "Swipe 2").
            var r = new Regex(@"(?<=[A-Z])(?=[A-Z][a-z]) | (?<=[^A-Z])(?=[A-Z]) | (?<=[A-Za-z])(?=[^A-Za-z])",
                                     RegexOptions.IgnorePatternWhitespace);
            return r.Replace(s, " ");
        }

        /// <summary>
        /// Returns the cached label for AppId in the given language, or _default when the language
        /// is the empty Guid or no cache entry matches.
        /// </summary>
        private string ToLocalization(string AppId, string _default, Guid languageID)
        {
            var labelLocalization = _default;
            // default(Guid) means no language was chosen, so the resource default is kept.
            if (languageID + "" != "" && !languageID.Equals(default(Guid)))
            {
                // Takes the first cached label whose language id and AppId both match.
                var labellocal = CacheManager.Instance.ReceiptLabelLocalizations.Where(r => r.AccountLanguageId == languageID && r.AppId == AppId).FirstOrDefault();
                // A null result concatenated with "" gives "", so the default is kept when nothing
                // was found.
                if (labellocal + "" != "")
                {
                    labelLocalization = labellocal.Localization;
                }
            }
            return labelLocalization;
        }

        #endregion

    }
}
