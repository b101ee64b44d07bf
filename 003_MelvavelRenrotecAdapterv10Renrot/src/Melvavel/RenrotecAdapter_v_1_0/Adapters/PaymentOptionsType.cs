/*
 * Payment option codes whose values match PaymentType's for the same kinds; there is no 2.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Adapters
{
    public enum PaymentOptionsType
    {
        Cash = 0,
        CreditCard = 1,               
        GiftCard = 3,
        Deposit = 4,
        Alternate = 5
    }
}
