/*
 * Enumerates EMV data items, most with a hex tag in a Description attribute; the last two have
 * none.
 */
namespace Renrotec.PaymentProcessor.Adapter.Magensa
{
    using System.ComponentModel;

    public enum MagensaEMVData
    {
        [Description("9F06")]
        AID,

        [Description("95")]
        TVR,

        [Description("9F10")]
        IAD,

        [Description("9B")]
        TSI,

        [Description("9F34")]
        CVM,

        [Description("5F20")]
        CARDHOLDER,

        /// <summary>
        /// Explicit 9 skips 6 to 8, so the two later members are 10 and 11.
        /// </summary>
        [Description("DFDF4D")]
        CARDNUMBER = 9,

        AuthorizationMode,

        ARC
    }
}
