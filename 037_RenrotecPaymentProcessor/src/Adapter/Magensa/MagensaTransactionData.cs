/*
 * Maps common transaction result fields, such as card brand, card number, reference code and
 * status, to each processor's own response field names, stored in Description attributes. The four
 * enums share most member names but differ in which members they hold.
 */
namespace Renrotec.PaymentProcessor.Adapter.Magensa
{
    using System.ComponentModel;

    /// <summary>
    /// Only this enum has CardBrandID beside CardBrand.
    /// </summary>
    public enum MagensaTransactionDataFD
    {
        [Description("AthNtwkNm")]
        CardBrand,

        [Description("AcctNum")]
        CardNumber,

        [Description("TrnmsnDateTime")]
        TransactionTimestamp,

        [Description("RefNum")]
        ReferenceCode,

        [Description("RespCode")]
        StatusCode,

        [Description("AddtlRespData")]
        StatusMsg,

        [Description("MerchID")]
        MerchantId,

        [Description("AthNtwkID")]
        CardBrandID
    }

    /// <summary>
    /// Splits the timestamp into separate date and time members; its MerchantId uses the same
    /// Description as the first enum.
    /// </summary>
    public enum MagensaTransactionDataVW
    {
        [Description("CardLogo")]
        CardBrand,

        [Description("CardNumberMasked")]
        CardNumber,

        [Description("ExpressTransactionDate")]
        TransactionDate,

        [Description("ExpressTransactionTime")]
        TransactionTime,

        [Description("TransactionID")]
        ReferenceCode,

        [Description("ExpressResponseCode")]
        StatusCode,

        [Description("ExpressResponseMessage")]
        StatusMsg,

        [Description("MerchID")]
        MerchantId
    }


    public enum MagensaTransactionDataTS
    {
        [Description("cardType")]
        CardBrand,

        [Description("maskedCardNumber")]
        CardNumber,

        [Description("transactionTimestamp")]
        TransactionTimestamp,

        [Description("transactionID")]
        ReferenceCode,

        [Description("responseCode")]
        StatusCode,

        [Description("responseMessage")]
        StatusMsg,

        /// <summary>
        /// This Description is the literal "missing", unlike the field names on its siblings.
        /// </summary>
        [Description("missing")]
        MerchantId
    }


    /// <summary>
    /// Has no MerchantId; it carries LicenseId, SiteId and DeviceId instead.
    /// </summary>
    public enum MagensaTransactionDataHL
    {
        [Description("CardType")]
        CardBrand,

        [Description("AcctNum")]
        CardNumber,

        [Description("RspDT")]
        TransactionTimestamp,

        [Description("GatewayTxnId")]
        ReferenceCode,

        [Description("GatewayRspCode")]
        StatusCode,

        [Description("GatewayRspMsg")]
        StatusMsg,

        [Description("LicenseId")]
        LicenseId,

        [Description("SiteId")]
        SiteId,

        [Description("DeviceId")]
        DeviceId
    }

    
}
