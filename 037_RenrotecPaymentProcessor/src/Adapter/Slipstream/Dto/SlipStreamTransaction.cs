namespace Renrotec.PaymentProcessor.Adapter.Slipstream.Dto
{
    /// <summary>
    /// Slipstream transaction
    /// </summary>
    public enum SlipStreamTransaction
    {
        /// <summary>
        /// Redeem from the card balance
        /// </summary>
        Redeem = 0x08,

        /// <summary>
        /// Void a previous redeem
        /// </summary>
        VoidRedeem = 0x0D,

        /// <summary>
        /// Issue a new gift card
        /// </summary>
        Issue = 0x07,

        /// <summary>
        /// Void a previous issue
        /// </summary>
        VoidIssue = 0x0B,

        /// <summary>
        /// Values are wire codes, so members are not in numeric order and must keep their numbers.
        /// </summary>
        AddValue = 0x0A,

        VoidAddValue = 0x0C,

        Refund = 0x09,

        VoidRefund = 0x0E,

        /// <summary>
        /// Tip adjustment and cashout codes sit well above the gift card block.
        /// </summary>
        TipAdjustment = 0x28,

        /// <summary>
        /// Balance inquiry transactions require device to be set with merchant ID device identifier
        /// </summary>
        BalanceInquiry = 0x1F,

        Cashout = 0x3C,

        VoidCashout = 0x3D
    }
}
