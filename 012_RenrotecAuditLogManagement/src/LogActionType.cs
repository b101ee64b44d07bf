/*
 * Enumerates the logged actions on payments, checks, items, tables, gift cards and printing, each
 * with an explicit number from 0 to 43, its own name as Description and a display label as Value.
 * Because the numbers are written out, a new member takes the next free value and existing members
 * keep theirs. Several labels repeat across members, so a label alone does not identify the
 * action.
 */
using System.Linq;

namespace Renrotec.AuditLogManagement
{
    public enum LogActionType
    {
        /// <summary>
        /// Description equals the member name in every entry here, so it can be matched against the
        /// name; Value is the text shown.
        /// </summary>
        [DeviceInformationAttribute("ApplyPayment", "Payment Applied")]
        ApplyPayment = 0,
        [DeviceInformationAttribute("AuthorizePayment", "Payment Authorized")]
        AuthorizePayment = 1,
        [DeviceInformationAttribute("CapturePayment", "Payment Captured")]
        CapturePayment = 2,
        [DeviceInformationAttribute("AdjustPayment", "Payment Adjusted")]
        AdjustPayment = 3,
        [DeviceInformationAttribute("RefundPayment", "Payment Refunded")]
        RefundPayment = 4,
        [DeviceInformationAttribute("VoidPayment", "Payment Voided")]
        VoidPayment = 5,
        /// <summary>
        /// Labelled Checks Printed, plural, apart from RequestPrintedOrderReceipt at 30, which
        /// reads Check Printed.
        /// </summary>
        [DeviceInformationAttribute("RequestPrintedOrderReceiptForAllChecksOnSessionSentTime", "Checks Printed")]
        RequestPrintedOrderReceiptForAllChecksOnSessionSentTime = 6,
        [DeviceInformationAttribute("ReopenUserSession", "Check Reopened")]
        ReopenUserSession = 7,
        /// <summary>
        /// Gratuity add and remove sit at adjacent values 8 and 9, as the item pairs do at 17 and
        /// 18 and at 32 and 33.
        /// </summary>
        [DeviceInformationAttribute("AddCheckGratuity", "Gratuity Added")]
        AddCheckGratuity = 8,
        [DeviceInformationAttribute("RemoveCheckGratuity", "Gratuity Removed")]
        RemoveCheckGratuity = 9,
        /// <summary>
        /// Shares the label Item Added to Order with AddItems (17) and AddItems2 (32).
        /// </summary>
        [DeviceInformationAttribute("AddComboItems", "Item Added to Order")]
        AddComboItems = 10,
        [DeviceInformationAttribute("NoSale", "No Sale")]
        NoSale = 11,
        [DeviceInformationAttribute("AddCheck", "Check Added")]
        AddCheck = 12,
        /// <summary>
        /// Check Submitted is also the label of CheckSubmit (40).
        /// </summary>
        [DeviceInformationAttribute("SubmitCheck", "Check Submitted")]
        SubmitCheck = 13,
        [DeviceInformationAttribute("SeatTable", "Table Seated")]
        SeatTable = 14,
        [DeviceInformationAttribute("MoveTable", "Table Moved")]
        MoveTable = 15,
        /// <summary>
        /// Shown as Finalized, a label unrelated to the member name.
        /// </summary>
        [DeviceInformationAttribute("ResetLocationSession", "Finalized")]
        ResetLocationSession = 16,
        [DeviceInformationAttribute("AddItems", "Item Added to Order")]
        AddItems = 17,
        /// <summary>
        /// Shares Item Removed from Order with RemoveItems2 (33).
        /// </summary>
        [DeviceInformationAttribute("RemoveItems", "Item Removed from Order")]
        RemoveItems = 18,
        /// <summary>
        /// One of three members labelled Item Added to Check, with 20 and 31.
        /// </summary>
        [DeviceInformationAttribute("AddItemsToCheckAndSubmit", "Item Added to Check")]
        AddItemsToCheckAndSubmit = 19,
        [DeviceInformationAttribute("AddRefundItemsToCheck", "Item Added to Check")]
        AddRefundItemsToCheck = 20,
        [DeviceInformationAttribute("RequestPrintedPaymentReceipt", "Payment Printed")]
        RequestPrintedPaymentReceipt = 21,
        /// <summary>
        /// Its removal counterpart is 25, RemoveOrderItemAdjustmentsRecalculation, not the adjacent
        /// value.
        /// </summary>
        [DeviceInformationAttribute("AddOrderItemAdjustmentsWithRecalculation", "Item Adjusted")]
        AddOrderItemAdjustmentsWithRecalculation = 22,
        [DeviceInformationAttribute("AddGiftCardItemToCheckAndReload", "Gift Card Reload")]
        AddGiftCardItemToCheckAndReload = 23,
        [DeviceInformationAttribute("AddGiftCardItemsToCheckAndActivate", "Gift Card Sale")]
        AddGiftCardItemsToCheckAndActivate = 24,
        [DeviceInformationAttribute("RemoveOrderItemAdjustmentsRecalculation", "Item Adjustment Removed")]
        RemoveOrderItemAdjustmentsRecalculation = 25,
        [DeviceInformationAttribute("UpdateNumberInParty", "Update Number in Party")]
        UpdateNumberInParty = 26,
        [DeviceInformationAttribute("AgeVerified", "Age Verified")]
        AgeVerified = 27,
        /// <summary>
        /// The suffix stays in both the name and Description, so matching by Description must
        /// include it.
        /// </summary>
        [DeviceInformationAttribute("AddCheckAdjustment2", "Check Adjusted")]
        AddCheckAdjustment2 = 28,
        [DeviceInformationAttribute("RemoveCheckAdjustment", "Check Adjustment Removed")]
        RemoveCheckAdjustment = 29,
        [DeviceInformationAttribute("RequestPrintedOrderReceipt", "Check Printed")]
        RequestPrintedOrderReceipt = 30,
        [DeviceInformationAttribute("AddItemsToCheckAndSubmit3", "Item Added to Check")]
        AddItemsToCheckAndSubmit3 = 31,
        [DeviceInformationAttribute("AddItems2", "Item Added to Order")]
        AddItems2 = 32,
        [DeviceInformationAttribute("RemoveItems2", "Item Removed from Order")]
        RemoveItems2 = 33,
        /// <summary>
        /// Values 34 to 36 parallel CheckCreate, CheckSubmit and CheckUpdate at 39 to 41, with
        /// labels that keep the WOAPI prefix.
        /// </summary>
        [DeviceInformationAttribute("WOAPICheckCreate", "WOAPI Check Created")]
        WOAPICheckCreate = 34,
        [DeviceInformationAttribute("WOAPICheckSubmit", "WOAPI Check Submitted")]
        WOAPICheckSubmit = 35,
        [DeviceInformationAttribute("WOAPICheckUpdate", "WOAPI Check Updated")]
        WOAPICheckUpdate = 36,
        [DeviceInformationAttribute("SubmitScheduledSessionToKitchen", "Submit Scheduled Session To Kitchen")]
        SubmitScheduledSessionToKitchen = 37,
        [DeviceInformationAttribute("DrawerCashAmount", "Drawer Cash Amount")]
        DrawerCashAmount = 38,
        [DeviceInformationAttribute("CheckCreate", "Check Created")]
        CheckCreate = 39,
        [DeviceInformationAttribute("CheckSubmit", "Check Submitted")]
        CheckSubmit = 40,
        [DeviceInformationAttribute("CheckUpdate", "Check Updated")]
        CheckUpdate = 41,
        [DeviceInformationAttribute("ServerPrintPaymentReceipt", "Payment Receipt Printed")]
        ServerPrintPaymentReceipt = 42,
        /// <summary>
        /// Highest value; the next member would take 44.
        /// </summary>
        [DeviceInformationAttribute("ServerPrintOrderSummary", "Order Summary Printed")]
        ServerPrintOrderSummary = 43,
    }
}
