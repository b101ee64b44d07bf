/*
 * Codes for application messages, each with its own explicit number from 0 to 22 and no
 * serialization attributes.
 */
namespace Renrotec.DAL.Mapper.ApplicationMessage
{
    public enum ApplicationMessageCode
    {
        /// <summary>
        /// Numbers are explicit, so reordering members keeps them; AlcoholLegalAgeException (0) is
        /// the default of an unset value.
        /// </summary>
        AlcoholLegalAgeException = 0,
        AlcoholLegalAgeCheck = 1,
        DeviceNotResponding = 2,
        PayCashAtLocation = 3,
        RecieptAtLocation=4,
        ServerAtLocation=5,
        GiftCardPurchaseAtLocation=6,
        GiftCardBalanceAtLocation=7,
        GiftCardProofOfPurchaseReceiptAtLocation=8,
        StaffRequiredToOrderItem = 9,
        MemoAddedToCheck = 10,
        CashRequested = 11,
        GiftCardReceiptPrint = 12,
        MELDEVOCodeGiftCardReceipt = 13,
        NEWWAITERCHECKMEMO = 14,
        PRINTEDGIFTCARD = 15,
        PRINTEDRECEIPT = 16,
        ReceiptPrint = 17,
        RequestAge = 18,
        RequestAssist = 19,
        RequestGiftCard = 20,
        SDS_CreditCardTransaction = 21,
        PizzaTrackerNoItemFound = 22
    }
}
