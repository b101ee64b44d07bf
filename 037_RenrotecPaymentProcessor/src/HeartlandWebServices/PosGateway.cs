/*
 * Declares the Portico PosGateway service contract and the XML-serialized request and reply types
 * that travel through it. A caller puts one request body, such as a PosCreditSaleReqType wrapping
 * a Block1, into PosRequestVer10Transaction.Item and sets ItemElementName to the matching element.
 * It then sends the request through DoTransaction or DoTransactionAsync and reads the reply as
 * PosResponse, whose Ver10 carries a Header with gateway codes and a Transaction. Every type
 * shares the Hps.Exchange.PosGateway XML namespace, and Order values fix the element sequence.
 * Optional value-type fields are paired with ignored Specified flags that decide whether they are
 * written.
 */
namespace Renrotec.PaymentProcessor.HeartlandWebServices
{
    using System.Xml.Serialization;

    // The Portico (PosGateway) contract and the data types its generated proxy refers to but
    // does not hold, written from what the adapter sends and reads.

    [System.ServiceModel.ServiceContractAttribute(Namespace="http://Hps.Exchange.PosGateway", ConfigurationName="HeartlandWebServices.PosGatewayInterface")]
    public interface PosGatewayInterface
    {
        /// <summary>
        /// The sync and async forms share the Action DoTransaction, so the proxy may call either
        /// one. ReplyAction "*" accepts a reply carrying any action header. SupportFaults=true
        /// makes the XmlSerializer format read SOAP fault details as well.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="DoTransaction", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        DoTransactionResponse DoTransaction(DoTransactionRequest request);

        [System.ServiceModel.OperationContractAttribute(Action="DoTransaction", ReplyAction="*")]
        System.Threading.Tasks.Task<DoTransactionResponse> DoTransactionAsync(DoTransactionRequest request);

        /// <summary>
        /// A separate operation with its own Action, so the service dispatches it apart from
        /// DoTransaction even on the same endpoint.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="DoApiKeyActivation", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        DoApiKeyActivationResponse DoApiKeyActivation(DoApiKeyActivationRequest request);

        [System.ServiceModel.OperationContractAttribute(Action="DoApiKeyActivation", ReplyAction="*")]
        System.Threading.Tasks.Task<DoApiKeyActivationResponse> DoApiKeyActivationAsync(DoApiKeyActivationRequest request);
    }

    /// <summary>
    /// Root of the reply document. IsNullable=false means the root is never written as an xsi:nil
    /// element. AnonymousType marks an inline schema type with no name of its own.
    /// </summary>
    [XmlRoot(Namespace="http://Hps.Exchange.PosGateway", IsNullable=false)]
    [XmlType(AnonymousType=true, Namespace="http://Hps.Exchange.PosGateway")]
    public class PosResponse
    {
        [XmlElement(Order=0)]
        public PosResponseVer10 Ver10 { get; set; }
    }

    [XmlType(AnonymousType=true, Namespace="http://Hps.Exchange.PosGateway")]
    public class PosResponseVer10
    {
        /// <summary>
        /// Header must come before Transaction in the XML. Once any member of a class carries an
        /// Order, XmlSerializer requires an Order on every serialized member, so any member added
        /// here needs one too.
        /// </summary>
        [XmlElement(Order=0)]
        public PosResponseVer10Header Header { get; set; }

        [XmlElement(Order=1)]
        public PosResponseVer10Transaction Transaction { get; set; }
    }

    [XmlType(AnonymousType=true, Namespace="http://Hps.Exchange.PosGateway")]
    public class PosResponseVer10Header
    {
        /// <summary>
        /// Gateway-level results held as numbers, while the per-transaction RspCode and RspText in
        /// AuthRspStatusType and FindTransactionsRspTypeTransactions are strings.
        /// </summary>
        [XmlElement(Order=0)]
        public int GatewayTxnId { get; set; }

        [XmlElement(Order=1)]
        public int GatewayRspCode { get; set; }

        [XmlElement(Order=2)]
        public string GatewayRspMsg { get; set; }

        /// <summary>
        /// Parsed as xs:dateTime. If the element is missing, the property keeps DateTime.MinValue.
        /// </summary>
        [XmlElement(Order=3)]
        public System.DateTime RspDT { get; set; }
    }

    [XmlType(AnonymousType=true, Namespace="http://Hps.Exchange.PosGateway")]
    public class PosRequestVer10Transaction
    {
        /// <summary>
        /// Each XmlElement line maps one request class to one element name. When writing, the
        /// serializer takes the name from ItemElementName, which must name the element mapped to
        /// Item's runtime type, or serialization throws. For example, a PosCreditVoidReqType in
        /// Item goes out as &lt;CreditVoid&gt; only when ItemElementName holds the CreditVoid
        /// value.
        /// </summary>
        [XmlElement("CreditAddToBatch", typeof(PosCreditAddToBatchReqType), Order=0)]
        [XmlElement("CreditAuth", typeof(PosCreditAuthReqType), Order=0)]
        [XmlElement("CreditReturn", typeof(PosCreditReturnReqType), Order=0)]
        [XmlElement("CreditSale", typeof(PosCreditSaleReqType), Order=0)]
        [XmlElement("CreditTxnEdit", typeof(PosCreditTxnEditReqType), Order=0)]
        [XmlElement("CreditVoid", typeof(PosCreditVoidReqType), Order=0)]
        [XmlElement("FindTransactions", typeof(FindTransactionsReqType), Order=0)]
        [XmlElement("ReportTxnDetail", typeof(PosReportTxnDetailReqType), Order=0)]
        [XmlChoiceIdentifier("ItemElementName")]
        public object Item { get; set; }

        /// <summary>
        /// Never written as an element of its own. On reading, the serializer sets it to the name
        /// of the element it found, which tells the caller which request class Item holds.
        /// </summary>
        [XmlIgnore]
        public ItemChoiceType1 ItemElementName { get; set; }
    }

    [XmlType(Namespace="http://Hps.Exchange.PosGateway")]
    public enum booleanType
    {
        /// <summary>
        /// Written as the member name, so Y goes out as the text Y. As the first member it is also
        /// the value 0, which is what any unset booleanType field holds.
        /// </summary>
        Y,
        N,
    }

    [XmlType(Namespace="http://Hps.Exchange.PosGateway")]
    public enum eCommerceType
    {
        /// <summary>
        /// ECOM is member 0, so an unset field of this type serializes as ECOM.
        /// </summary>
        ECOM,
        MOTO,
    }

    [XmlType(Namespace="http://Hps.Exchange.PosGateway")]
    public enum debtRepaymentType
    {
        /// <summary>
        /// Spelled the same as booleanType but declared as a separate XML type, so a value of one
        /// enum needs a cast to go into a field of the other.
        /// </summary>
        Y,
        N,
    }

    [XmlType(Namespace="http://Hps.Exchange.PosGateway")]
    public class CardDataType
    {
        /// <summary>
        /// Only a TrackData element is mapped, so Item must be null or a CardDataTypeTrackData; any
        /// other object makes serialization throw. A null Item writes no element.
        /// </summary>
        [XmlElement("TrackData", typeof(CardDataTypeTrackData), Order=0)]
        public object Item { get; set; }

        /// <summary>
        /// Non-nullable, so TokenRequest is always written, and it goes out as Y unless set to N.
        /// </summary>
        [XmlElement(Order=1)]
        public booleanType TokenRequest { get; set; }

        [XmlElement(Order=2)]
        public EncryptionDataType EncryptionData { get; set; }
    }

    [XmlType(AnonymousType=true, Namespace="http://Hps.Exchange.PosGateway")]
    public class CardDataTypeTrackData
    {
        /// <summary>
        /// Written as an attribute of TrackData, while Value becomes the element's text, giving
        /// &lt;TrackData method="..."&gt;value&lt;/TrackData&gt;.
        /// </summary>
        [XmlAttribute]
        public CardDataTypeTrackDataMethod method { get; set; }

        [XmlText]
        public string Value { get; set; }
    }

    [XmlType(Namespace="http://Hps.Exchange.PosGateway")]
    public class EncryptionDataType
    {
        /// <summary>
        /// Version, EncryptedTrackNumber and KSN are written in this order, and a null string
        /// leaves its element out.
        /// </summary>
        [XmlElement(Order=0)]
        public string Version { get; set; }

        [XmlElement(Order=1)]
        public string EncryptedTrackNumber { get; set; }

        [XmlElement(Order=2)]
        public string KSN { get; set; }
    }


    [XmlType(Namespace="http://Hps.Exchange.PosGateway")]
    public class CreditAuthReqBlock1Type
    {

        [XmlElement(Order=0)]
        public CardDataType CardData { get; set; }

        /// <summary>
        /// Amt has no Specified flag, so it is always written, and an unset amount goes out as 0.
        /// </summary>
        [XmlElement(Order=1)]
        public decimal Amt { get; set; }

        [XmlElement(Order=2)]
        public decimal GratuityAmtInfo { get; set; }

        /// <summary>
        /// XmlSerializer pairs this flag with GratuityAmtInfo by name: false leaves the element
        /// out, true writes it, and reading a present element sets it to true. For example,
        /// GratuityAmtInfo 2.50 with the flag still false sends no gratuity at all.
        /// </summary>
        [XmlIgnore]
        public bool GratuityAmtInfoSpecified { get; set; }

        /// <summary>
        /// Both flags default to Y, the enum's zero value, so a new block allows partial
        /// authorization and duplicates unless a flag is set to N.
        /// </summary>
        [XmlElement(Order=4)]
        public booleanType AllowPartialAuth { get; set; }

        [XmlElement(Order=5)]
        public booleanType AllowDup { get; set; }
    }

    [XmlType(Namespace="http://Hps.Exchange.PosGateway")]
    public class CreditSaleReqBlock1Type
    {

        [XmlElement(Order=0)]
        public CardDataType CardData { get; set; }

        [XmlElement(Order=1)]
        public decimal Amt { get; set; }

        [XmlElement(Order=2)]
        public decimal GratuityAmtInfo { get; set; }

        /// <summary>
        /// Same rule as in the auth block: without this flag set, the gratuity amount is dropped
        /// from the sale request.
        /// </summary>
        [XmlIgnore]
        public bool GratuityAmtInfoSpecified { get; set; }

        [XmlElement(Order=4)]
        public booleanType AllowPartialAuth { get; set; }

        [XmlElement(Order=5)]
        public booleanType AllowDup { get; set; }
    }

    [XmlType(Namespace="http://Hps.Exchange.PosGateway")]
    public class CreditReturnReqBlock1Type
    {

        [XmlElement(Order=0)]
        public long GatewayTxnId { get; set; }

        /// <summary>
        /// GatewayTxnId is written only when this flag is true; left false, the return request
        /// carries no gateway id element.
        /// </summary>
        [XmlIgnore]
        public bool GatewayTxnIdSpecified { get; set; }

        [XmlElement(Order=1)]
        public CardDataType CardData { get; set; }

        [XmlElement(Order=2)]
        public decimal Amt { get; set; }

        [XmlElement(Order=3)]
        public booleanType AllowDup { get; set; }
    }

    [XmlType(Namespace="http://Hps.Exchange.PosGateway")]
    public class PosCreditAuthReqType
    {

        /// <summary>
        /// Block1 is the only child, so the body is written as
        /// &lt;CreditAuth&gt;&lt;Block1&gt;...&lt;/Block1&gt;&lt;/CreditAuth&gt;, with the outer
        /// name taken from the choice in PosRequestVer10Transaction.
        /// </summary>
        [XmlElement(Order=0)]
        public CreditAuthReqBlock1Type Block1 { get; set; }
    }

    [XmlType(Namespace="http://Hps.Exchange.PosGateway")]
    public class PosCreditSaleReqType
    {

        [XmlElement(Order=0)]
        public CreditSaleReqBlock1Type Block1 { get; set; }
    }

    [XmlType(Namespace="http://Hps.Exchange.PosGateway")]
    public class PosCreditReturnReqType
    {

        [XmlElement(Order=0)]
        public CreditReturnReqBlock1Type Block1 { get; set; }
    }

    [XmlType(Namespace="http://Hps.Exchange.PosGateway")]
    public class PosCreditAddToBatchReqType
    {

        /// <summary>
        /// GatewayTxnId has no Specified flag and is always written, as 0 if unset. Amt and
        /// GratuityAmtInfo go out only when their flags are true, so either amount can be left out
        /// of the request.
        /// </summary>
        [XmlElement(Order=0)]
        public long GatewayTxnId { get; set; }

        [XmlElement(Order=1)]
        public decimal Amt { get; set; }

        [XmlIgnore]
        public bool AmtSpecified { get; set; }

        [XmlElement(Order=3)]
        public decimal GratuityAmtInfo { get; set; }

        [XmlIgnore]
        public bool GratuityAmtInfoSpecified { get; set; }
    }

    [XmlType(Namespace="http://Hps.Exchange.PosGateway")]
    public class PosCreditTxnEditReqType
    {

        /// <summary>
        /// Same fields and the same optional rules as PosCreditAddToBatchReqType, sent under the
        /// CreditTxnEdit element.
        /// </summary>
        [XmlElement(Order=0)]
        public long GatewayTxnId { get; set; }

        [XmlElement(Order=1)]
        public decimal Amt { get; set; }

        [XmlIgnore]
        public bool AmtSpecified { get; set; }

        [XmlElement(Order=3)]
        public decimal GratuityAmtInfo { get; set; }

        [XmlIgnore]
        public bool GratuityAmtInfoSpecified { get; set; }
    }

    [XmlType(Namespace="http://Hps.Exchange.PosGateway")]
    public class PosCreditVoidReqType
    {

        /// <summary>
        /// The gateway id is the only value this request carries.
        /// </summary>
        [XmlElement(Order=0)]
        public long GatewayTxnId { get; set; }
    }

    [XmlType(Namespace="http://Hps.Exchange.PosGateway")]
    public class PosReportTxnDetailReqType
    {

        /// <summary>
        /// The element here is named TxnId, not GatewayTxnId as in the other requests.
        /// </summary>
        [XmlElement(Order=0)]
        public long TxnId { get; set; }
    }

    [XmlType(Namespace="http://Hps.Exchange.PosGateway")]
    public class SearchCriteriaType
    {

        /// <summary>
        /// A null InvoiceNbr leaves Criteria empty, because XmlSerializer omits elements for null
        /// strings by default.
        /// </summary>
        [XmlElement(Order=0)]
        public string InvoiceNbr { get; set; }
    }

    [XmlType(Namespace="http://Hps.Exchange.PosGateway")]
    public class FindTransactionsReqType
    {

        [XmlElement(Order=0)]
        public SearchCriteriaType Criteria { get; set; }
    }

    [XmlType(Namespace="http://Hps.Exchange.PosGateway")]
    public class AuthRspStatusType
    {

        /// <summary>
        /// Codes are kept as strings, so a value such as "00" keeps its leading zero, unlike the
        /// int GatewayRspCode.
        /// </summary>
        [XmlElement(Order=0)]
        public string RspCode { get; set; }

        [XmlElement(Order=1)]
        public string RspText { get; set; }

        [XmlElement(Order=2)]
        public string AuthCode { get; set; }

        [XmlElement(Order=3)]
        public string RefNbr { get; set; }
    }

    [XmlType(Namespace="http://Hps.Exchange.PosGateway")]
    public class PosReportTxnDetailRspType
    {

        [XmlElement(Order=0)]
        public int GatewayRspCode { get; set; }

        [XmlElement(Order=1)]
        public PosReportTxnDetailRspTypeData Data { get; set; }
    }

    [XmlType(Namespace="http://Hps.Exchange.PosGateway")]
    public class CardHolderDataType
    {

        /// <summary>
        /// Each name and address part stays null when the reply omits it.
        /// </summary>
        [XmlElement(Order=0)]
        public string CardHolderFirstName { get; set; }

        [XmlElement(Order=1)]
        public string CardHolderLastName { get; set; }

        [XmlElement(Order=2)]
        public string CardHolderAddr { get; set; }

        [XmlElement(Order=3)]
        public string CardHolderCity { get; set; }

        [XmlElement(Order=4)]
        public string CardHolderState { get; set; }

        [XmlElement(Order=5)]
        public string CardHolderZip { get; set; }
    }

    [XmlType(Namespace="http://Hps.Exchange.PosGateway")]
    public class FindTransactionsRspTypeTransactions
    {

        [XmlElement(Order=0)]
        public string AuthCode { get; set; }

        [XmlElement(Order=1)]
        public string RefNbr { get; set; }

        [XmlElement(Order=2)]
        public string CardType { get; set; }

        [XmlElement(Order=3)]
        public string MaskedCardNbr { get; set; }

        [XmlElement(Order=4)]
        public CardHolderDataType CardHolderData { get; set; }

        [XmlElement(Order=5)]
        public string RspCode { get; set; }

        [XmlElement(Order=6)]
        public string RspText { get; set; }

        /// <summary>
        /// Value-type fields have no Specified flag, so an omitted GatewayRspCode or SettlementAmt
        /// reads as 0, which cannot be told apart from a real zero.
        /// </summary>
        [XmlElement(Order=7)]
        public int GatewayRspCode { get; set; }

        [XmlElement(Order=8)]
        public decimal SettlementAmt { get; set; }
    }

    [XmlType(Namespace="http://Hps.Exchange.PosGateway")]
    public class FindTransactionsRspType
    {
        /// <summary>
        /// XmlElement on the array makes each entry a repeated &lt;Transactions&gt; element
        /// directly under the reply, with no wrapping list element.
        /// </summary>
        [XmlElement("Transactions", Order=0)]
        public FindTransactionsRspTypeTransactions[] Transactions { get; set; }
    }

    /// <summary>
    /// Element names of the reply's transaction choice.
    /// </summary>
    [XmlType(Namespace="http://Hps.Exchange.PosGateway", IncludeInSchema=false)]
    public enum ItemChoiceType2
    {
        /// <summary>
        /// Member names must match the element names exactly, since the choice is resolved by enum
        /// name; IncludeInSchema=false keeps the enum out of generated schema. Values follow
        /// declaration order, so inserting a member renumbers every member after it.
        /// </summary>
        AddAttachment,
        AltPaymentAuth,
        AltPaymentCapture,
        AltPaymentCreateAuth,
        AltPaymentCreateSession,
        AltPaymentOrder,
        AltPaymentReturn,
        AltPaymentReversal,
        AltPaymentSale,
        AltPaymentSessionInfo,
        AltPaymentVoid,
        Authenticate,
        BatchClose,
        CancelImpersonation,
        CashReturn,
        CashSale,
        CheckSale,
        CheckVoid,
        ChipCardDecline,
        CreditAccountVerify,
        CreditAddToBatch,
        CreditAdditionalAuth,
        CreditAuth,
        CreditCPCEdit,
        CreditCapture,
        CreditIncrementalAuth,
        CreditOfflineAuth,
        CreditOfflineSale,
        CreditReturn,
        CreditReversal,
        CreditSale,
        CreditTxnEdit,
        CreditVoid,
        DebitAddValue,
        DebitReturn,
        DebitReversal,
        DebitSale,
        EBTBalanceInquiry,
        EBTCashBackPurchase,
        EBTCashBenefitWithdrawal,
        EBTFSPurchase,
        EBTFSReturn,
        EBTFSReversal,
        EBTVoucherPurchase,
        EndToEndTest,
        FindTransactions,
        GetAttachments,
        GetTransactionStatus,
        GetUserDeviceSettings,
        GetUserSettings,
        GiftCardActivate,
        GiftCardAddValue,
        GiftCardAlias,
        GiftCardBalance,
        GiftCardCurrentDayTotals,
        GiftCardDeactivate,
        GiftCardPreviousDayTotals,
        GiftCardReplace,
        GiftCardReversal,
        GiftCardReward,
        GiftCardSale,
        GiftCardTip,
        GiftCardVoid,
        Impersonate,
        InvalidateAuthentication,
        ManageSettings,
        ManageUsers,
        ParameterDownload,
        PrePaidAddValue,
        PrePaidBalanceInquiry,
        RecurringBilling,
        RecurringBillingAuth,
        ReportActivity,
        ReportBatchDetail,
        ReportBatchHistory,
        ReportBatchSummary,
        ReportOpenAuths,
        ReportSearch,
        ReportTxnDetail,
        SendReceipt,
        TestCredentials
    }

    /// <summary>
    /// Declares no members, so a reply element of this type reads back as an empty object and its
    /// child elements are skipped as unknown nodes.
    /// </summary>
    [XmlType(Namespace="http://Hps.Exchange.PosGateway")]
    public class PosAltPayAuthRspType
    {
    }

    [XmlType(Namespace="http://Hps.Exchange.PosGateway")]
    public class PosAltPayCaptureRspType
    {
    }

    [XmlType(Namespace="http://Hps.Exchange.PosGateway")]
    public class PosAltPayCreateAuthRspType
    {
    }

    [XmlType(Namespace="http://Hps.Exchange.PosGateway")]
    public class PosAltPayCreateSessRspType
    {
    }

    [XmlType(Namespace="http://Hps.Exchange.PosGateway")]
    public class PosAltPayOrderRspType
    {
    }

    [XmlType(Namespace="http://Hps.Exchange.PosGateway")]
    public class PosAltPayReturnRspType
    {
    }

    [XmlType(Namespace="http://Hps.Exchange.PosGateway")]
    public class PosAltPayReversalRspType
    {
    }

    [XmlType(Namespace="http://Hps.Exchange.PosGateway")]
    public class PosAltPaySaleRspType
    {
    }

    [XmlType(Namespace="http://Hps.Exchange.PosGateway")]
    public class PosAltPaySessionInfoRspType
    {
    }

    [XmlType(Namespace="http://Hps.Exchange.PosGateway")]
    public class PosAltPayVoidRspType
    {
    }

    /// <summary>
    /// Also memberless; writing one produces an empty element with no children.
    /// </summary>
    [XmlType(Namespace="http://Hps.Exchange.PosGateway")]
    public class PosAuthenticateRspType
    {
    }

    [XmlType(Namespace="http://Hps.Exchange.PosGateway")]
    public class PosBatchCloseRspType
    {
    }

    [XmlType(Namespace="http://Hps.Exchange.PosGateway")]
    public class PosCheckSaleRspType
    {
    }

    [XmlType(Namespace="http://Hps.Exchange.PosGateway")]
    public class PosCheckVoidRspType
    {
    }

    [XmlType(Namespace="http://Hps.Exchange.PosGateway")]
    public class PosGetAttachmentsRspType
    {
    }

    [XmlType(Namespace="http://Hps.Exchange.PosGateway")]
    public class PosGetTransactionStatusRspType
    {
    }

    [XmlType(Namespace="http://Hps.Exchange.PosGateway")]
    public class PosGetUserDeviceSettingsRspType
    {
    }

    [XmlType(Namespace="http://Hps.Exchange.PosGateway")]
    public class PosGetUserSettingsRspType
    {
    }

    [XmlType(Namespace="http://Hps.Exchange.PosGateway")]
    public class PosGiftCardActivateRspType
    {
    }

    [XmlType(Namespace="http://Hps.Exchange.PosGateway")]
    public class PosGiftCardAddValueRspType
    {
    }

    [XmlType(Namespace="http://Hps.Exchange.PosGateway")]
    public class PosGiftCardAliasRspType
    {
    }

    [XmlType(Namespace="http://Hps.Exchange.PosGateway")]
    public class PosGiftCardBalanceRspType
    {
    }

    [XmlType(Namespace="http://Hps.Exchange.PosGateway")]
    public class PosGiftCardDeactivateRspType
    {
    }

    [XmlType(Namespace="http://Hps.Exchange.PosGateway")]
    public class PosGiftCardReplaceRspType
    {
    }

    [XmlType(Namespace="http://Hps.Exchange.PosGateway")]
    public class PosGiftCardReversalRspType
    {
    }

    [XmlType(Namespace="http://Hps.Exchange.PosGateway")]
    public class PosGiftCardRewardRspType
    {
    }

    [XmlType(Namespace="http://Hps.Exchange.PosGateway")]
    public class PosGiftCardSaleRspType
    {
    }

    [XmlType(Namespace="http://Hps.Exchange.PosGateway")]
    public class PosGiftCardTipRspType
    {
    }

    [XmlType(Namespace="http://Hps.Exchange.PosGateway")]
    public class PosGiftCardVoidRspType
    {
    }

    [XmlType(Namespace="http://Hps.Exchange.PosGateway")]
    public class PosImpersonateRspType
    {
    }

    [XmlType(Namespace="http://Hps.Exchange.PosGateway")]
    public class PosManageUsersRspType
    {
    }

    [XmlType(Namespace="http://Hps.Exchange.PosGateway")]
    public class PosParameterDownloadRspType
    {
    }

    [XmlType(Namespace="http://Hps.Exchange.PosGateway")]
    public class PosReportActivityRspType
    {
    }

    [XmlType(Namespace="http://Hps.Exchange.PosGateway")]
    public class PosReportBatchDetailRspType
    {
    }

    [XmlType(Namespace="http://Hps.Exchange.PosGateway")]
    public class PosReportBatchHistoryRspType
    {
    }

    [XmlType(Namespace="http://Hps.Exchange.PosGateway")]
    public class PosReportBatchSummaryRspType
    {
    }

    [XmlType(Namespace="http://Hps.Exchange.PosGateway")]
    public class PosReportOpenAuthsRspType
    {
    }

    [XmlType(Namespace="http://Hps.Exchange.PosGateway")]
    public class PosReportSearchRspType
    {
    }

    /// <summary>
    /// Unlike its neighbours this name has no Pos prefix, and with no TypeName given, the class
    /// name is also its XML type name.
    /// </summary>
    [XmlType(Namespace="http://Hps.Exchange.PosGateway")]
    public class ManageSettingsRspType
    {
    }

    /// <summary>
    /// The data types from here on are memberless as well, so any values sent in them are lost on
    /// reading.
    /// </summary>
    [XmlType(Namespace="http://Hps.Exchange.PosGateway")]
    public class GiftCardTotalsType
    {
    }

    [XmlType(Namespace="http://Hps.Exchange.PosGateway")]
    public class CheckDataInfoType
    {
    }

    [XmlType(Namespace="http://Hps.Exchange.PosGateway")]
    public class AttachmentInfoType
    {
    }

    [XmlType(Namespace="http://Hps.Exchange.PosGateway")]
    public class GiftDataType
    {
    }

    [XmlType(Namespace="http://Hps.Exchange.PosGateway")]
    public class RecurringDataType
    {
    }

    [XmlType(Namespace="http://Hps.Exchange.PosGateway")]
    public class AutoSubstantiationReportType
    {
    }

    [XmlType(Namespace="http://Hps.Exchange.PosGateway")]
    public class AdditionalTxnFieldsType
    {
    }

    [XmlType(Namespace="http://Hps.Exchange.PosGateway")]
    public class CashDataType
    {
    }

    [XmlType(Namespace="http://Hps.Exchange.PosGateway")]
    public class AttachmentRspDataType
    {
    }

    [XmlType(Namespace="http://Hps.Exchange.PosGateway")]
    public class CredentialDataType
    {
    }

    [XmlType(Namespace="http://Hps.Exchange.PosGateway")]
    public class LodgingDataType
    {
    }

    [XmlType(Namespace="http://Hps.Exchange.PosGateway")]
    public class AltPaymentDataType
    {
    }

    [XmlType(Namespace="http://Hps.Exchange.PosGateway")]
    public class MultiFulfillmentDataType
    {
    }

    [XmlType(Namespace="http://Hps.Exchange.PosGateway")]
    public class TagDataType
    {
    }

    /// <summary>
    /// No TypeName is given, so the XML type name is the class name exactly as written, capitals
    /// and underscore included.
    /// </summary>
    [XmlType(Namespace="http://Hps.Exchange.PosGateway")]
    public class PrestigiousPropertyLimitTypeNON_PARTICIPATING
    {
    }
}
