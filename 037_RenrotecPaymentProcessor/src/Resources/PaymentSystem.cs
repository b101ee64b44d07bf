namespace Renrotec.Common.Resources
{
    /// <summary>
    /// Texts the payment processor shows for gift cards.
    /// </summary>
    public static class PaymentSystem
    {
        public static string GIFT_CARD_BALANCE
        {
            get { return "GIFT CARD BALANCE"; }
        }
    }
}
