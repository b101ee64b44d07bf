/*
 * Holds operation names as string constants, each set with nameof so that its value is exactly its
 * own identifier. Renaming a constant therefore changes the text it carries and breaks matches
 * against strings stored under the old name.
 */
namespace Renrotec.AuditLogManagement
{
    /// <summary>
    /// Names of the audited POS service operations, as the audit events carry them.
    /// </summary>
    internal static class IService
    {
        /// <summary>
        /// The 34 constants are in ordinal alphabetical order. For example,
        /// AddGiftCardItemToCheckAndReload sorts before AddGiftCardItemsToCheckAndActivate because
        /// "T" precedes "s".
        /// </summary>
        internal const string AddCheck = nameof(AddCheck);
        internal const string AddCheckAdjustment2 = nameof(AddCheckAdjustment2);
        internal const string AddCheckGratuity = nameof(AddCheckGratuity);
        internal const string AddComboItems = nameof(AddComboItems);
        internal const string AddGiftCardItemToCheckAndReload = nameof(AddGiftCardItemToCheckAndReload);
        internal const string AddGiftCardItemsToCheckAndActivate = nameof(AddGiftCardItemsToCheckAndActivate);
        internal const string AddItems = nameof(AddItems);
        /// <summary>
        /// The digit belongs to the value, so "AddItems" and "AddItems2" are different strings that
        /// compare unequal.
        /// </summary>
        internal const string AddItems2 = nameof(AddItems2);
        internal const string AddItemsToCheckAndSubmit = nameof(AddItemsToCheckAndSubmit);
        /// <summary>
        /// Only the plain form and the 3 form of AddItemsToCheckAndSubmit have constants here.
        /// </summary>
        internal const string AddItemsToCheckAndSubmit3 = nameof(AddItemsToCheckAndSubmit3);
        internal const string AddOrderItemAdjustmentsWithRecalculation = nameof(AddOrderItemAdjustmentsWithRecalculation);
        internal const string AddRefundItemsToCheck = nameof(AddRefundItemsToCheck);
        internal const string AdjustPayment = nameof(AdjustPayment);
        internal const string AgeVerified = nameof(AgeVerified);
        internal const string ApplyPayment = nameof(ApplyPayment);
        internal const string AuthorizePayment = nameof(AuthorizePayment);
        internal const string CapturePayment = nameof(CapturePayment);
        internal const string MoveTable = nameof(MoveTable);
        internal const string NoSale = nameof(NoSale);
        internal const string RefundPayment = nameof(RefundPayment);
        internal const string RemoveCheckAdjustment = nameof(RemoveCheckAdjustment);
        internal const string RemoveCheckGratuity = nameof(RemoveCheckGratuity);
        internal const string RemoveItems = nameof(RemoveItems);
        internal const string RemoveItems2 = nameof(RemoveItems2);
        /// <summary>
        /// Unlike AddOrderItemAdjustmentsWithRecalculation, this name has no "With", and its value
        /// follows the identifier exactly.
        /// </summary>
        internal const string RemoveOrderItemAdjustmentsRecalculation = nameof(RemoveOrderItemAdjustmentsRecalculation);
        internal const string ReopenUserSession = nameof(ReopenUserSession);
        internal const string RequestPrintedOrderReceipt = nameof(RequestPrintedOrderReceipt);
        /// <summary>
        /// Long names are kept whole, because nameof yields the full identifier with no shortening.
        /// </summary>
        internal const string RequestPrintedOrderReceiptForAllChecksOnSessionSentTime = nameof(RequestPrintedOrderReceiptForAllChecksOnSessionSentTime);
        internal const string RequestPrintedPaymentReceipt = nameof(RequestPrintedPaymentReceipt);
        internal const string ResetLocationSession = nameof(ResetLocationSession);
        internal const string SeatTable = nameof(SeatTable);
        internal const string SubmitCheck = nameof(SubmitCheck);
        internal const string UpdateNumberInParty = nameof(UpdateNumberInParty);
        internal const string VoidPayment = nameof(VoidPayment);
    }
}
