/*
 * Options for printing a guest check. One enum names the document variants, another chooses how
 * the server's name appears, and the options class carries the language, the payment to print,
 * training and copy markers, and the boolean switches for what is included and how lines are laid
 * out. Both constructors go through the one that takes a format, so every instance starts from the
 * same defaults.
 */
using System;

namespace CyvoFen.Core.DTO.Data
{
    /// <summary>
    /// Check is the first member and therefore the value 0, so default(GuestReceiptPrintFormat) is
    /// Check, the same format the parameterless constructor picks.
    /// </summary>
    public enum GuestReceiptPrintFormat
    {
        Check,
        Prebill,
        PreClosedCheck,
        Closed,
        ClosedCheckDetailReprint,
        Suspense,
        SuspenseOut,
        AdvanceOrder,
        AdvancedOrderSummary,
        PreOrderSummary,
        CustomerSignatureForm,
        InterimCreditAuthorizationSummary,
        GiftCardHtmlReceipt,
        GiftCardBalance,
        HotelCheck,
        CashOut,
        CashoutReport,
        GroupDetailOut,
        PrintContentPage2,
        PrintContentPage3
    }

    /// <summary>
    /// The constructor sets UserName. Signature is the first member, so it is also the default
    /// value of the enum.
    /// </summary>
    public enum ServerNameDisplayOption
    {
        Signature,
        UserName,
        UserNameAndId
    }

    /// <summary>
    /// What a printed guest check shows. A new instance shows the check's usual content (items
    /// with prices, server, guest count, payments, balance due); callers switch parts off or on.
    /// </summary>
    [Serializable]
    public class GuestReceiptPrintOptions
    {
        /// <summary>
        /// Chains to the format constructor, so new GuestReceiptPrintOptions() gives the same flags
        /// as new GuestReceiptPrintOptions(GuestReceiptPrintFormat.Check).
        /// </summary>
        public GuestReceiptPrintOptions() : this(GuestReceiptPrintFormat.Check)
        {
        }

        /// <summary>
        /// Turns on nine of the fifteen Include flags. PaymentChit, TipLine, SuggestedGratuity,
        /// SuspenseItems, TopMarketingMessage and Reprints stay false, as do every Print, Group and
        /// Is flag and MaskMemberInformationOnReceipt and RequireCaptureOfPmsCardNumber. Any option
        /// a caller wants beyond these defaults has to be set after construction.
        /// </summary>
        public GuestReceiptPrintOptions(GuestReceiptPrintFormat printFormat)
        {
            PrintFormat = printFormat;
            IncludeOrderItemDetail = true;
            IncludeOrderItemPrice = true;
            IncludeOrderNumber = true;
            IncludeServer = true;
            IncludeGuestCount = true;
            IncludeGuestName = true;
            IncludeGuestIdentifier = true;
            IncludePaymentAmount = true;
            IncludeBalanceDue = true;
            ServerNameDisplay = ServerNameDisplayOption.UserName;
        }

        public GuestReceiptPrintFormat PrintFormat { get; set; }
        /// <summary>
        /// No constructor sets this or PrintPaymentId, so both stay Guid.Empty until a caller
        /// assigns them.
        /// </summary>
        public Guid LanguageId { get; set; }
        public Guid PrintPaymentId { get; set; }
        public ServerNameDisplayOption ServerNameDisplay { get; set; }
        /// <summary>
        /// Stays null unless assigned; no constructor sets it.
        /// </summary>
        public string DefaultPmsCardNumber { get; set; }

        public bool IsTraining { get; set; }
        public bool IsCustomerCopy { get; set; }
        public bool IsQuantityOnCombos { get; set; }

        public bool IncludeOrderItemDetail { get; set; }
        public bool IncludeOrderItemPrice { get; set; }
        public bool IncludeOrderNumber { get; set; }
        public bool IncludeServer { get; set; }
        public bool IncludeGuestCount { get; set; }
        public bool IncludeGuestName { get; set; }
        public bool IncludeGuestIdentifier { get; set; }
        public bool IncludePaymentAmount { get; set; }
        public bool IncludePaymentChit { get; set; }
        public bool IncludeBalanceDue { get; set; }
        public bool IncludeTipLine { get; set; }
        public bool IncludeSuggestedGratuity { get; set; }
        public bool IncludeSuspenseItems { get; set; }
        public bool IncludeTopMarketingMessage { get; set; }
        public bool IncludeReprints { get; set; }

        public bool GroupBySeatNumber { get; set; }
        public bool GroupAdjustmentsByType { get; set; }
        public bool PrintSeatNumbers { get; set; }
        public bool PrintItemByCourse { get; set; }
        public bool PrintSentForPrepOn { get; set; }
        public bool PrintCheckMemo { get; set; }
        public bool PrintButtonNameOnReceipt { get; set; }
        public bool PrintChecksInExpandedFormat { get; set; }
        public bool PrintGuestAddressOnReceipt { get; set; }
        public bool PrintGuestIdentifierOnReceipt { get; set; }
        public bool PrintLoyaltyRewardsOnReceipt { get; set; }
        public bool PrintBarCodesOnReceipt { get; set; }
        public bool PrintBarCodesOnReceiptBottom { get; set; }
        public bool PrintBarCodesPriceCheckDigit { get; set; }
        public bool MaskMemberInformationOnReceipt { get; set; }
        public bool RequireCaptureOfPmsCardNumber { get; set; }
    }
}
