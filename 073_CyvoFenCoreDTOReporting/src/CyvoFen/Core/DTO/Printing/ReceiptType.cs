/*
 * Lists the document kinds the print engine can produce, numbered implicitly from GuestReceipt = 0
 * in declaration order.
 */
namespace CyvoFen.Core.DTO.Printing
{
    /// <summary>
    /// The kinds of document the print engine renders.
    /// </summary>
    public enum ReceiptType
    {
        GuestReceipt,
        GuestCheck,
        Check,
        PreCheck,
        CheckOut,
        GuestSignableCCChit,
        PaymentVoucher,
        PaymentAuthorizationForm,
        LocalBufferOnlyChit,
        PaidIn,
        PaidOut,
        CashDrop,
        CashDeposit,
        StartingBank,
        DepositEnvelope,
        DepositKey,
        EndOfDayReceipt,
        Kitchen,
        /// <summary>
        /// KitchenHTML is an alias rather than a new value. Kitchen and KitchenHTML are both 17,
        /// they compare equal, and KitchenComponent continues from there as 18.
        /// </summary>
        KitchenHTML = Kitchen,
        KitchenComponent,
        KitchenComponentProgress,
        KitchenStation,
        KitchenRecall,
        Bump,
        ServiceDisplayMessage,
        TicketItemReceipt,
        TicketPunch
    }
}
