namespace Renrotec.PaymentProcessor.HeartlandWebServices
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://Hps.Exchange.PosGateway")]
    public partial class PosReportTxnDetailRspTypeData : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string txnStatusField;
        
        private string cardTypeField;
        
        private string maskedCardNbrField;
        
        private string cardPresentField;
        
        private string readerPresentField;
        
        private string cardSwipedField;
        
        private string debitCreditIndField;
        
        private string saleReturnIndField;
        
        private string cVVReqField;
        
        private string cVVRsltCodeField;
        
        private decimal amtField;
        
        private decimal authAmtField;
        
        private decimal gratuityAmtInfoField;
        
        private decimal cashbackAmtInfoField;
        
        private string cardHolderLastNameField;
        
        private string cardHolderFirstNameField;
        
        private string cardHolderAddrField;
        
        private string cardHolderCityField;
        
        private string cardHolderStateField;
        
        private string cardHolderZipField;
        
        private string cardHolderPhoneField;
        
        private string cardHolderEmailField;
        
        private string aVSRsltCodeField;
        
        private string cPCReqField;
        
        private string cPCIndField;
        
        private string rspCodeField;
        
        private string rspTextField;
        
        private string authCodeField;
        
        private string reqACIField;

        private string rspACIField;

        private string mktSpecDataIdField;
        
        private string txnCodeField;
        
        private string acctDataSrcField;

        private string authSrcCodeField;
        
        private string issTxnIdField;
        
        private string issValidationCodeField;
        
        private string cardHolderIdCodeField;
        
        private string networkIdCodeField;
        
        private string refNbrField;
        
        private int txnSeqNbrField;
        
        private string directMktInvoiceNbrField;
        
        private int directMktShipMonthField;
        
        private int directMktShipDayField;
        
        private string cPCCardHolderPONbrField;
        
        private string cPCTaxTypeField;
        
        private decimal cPCTaxAmtField;
        
        private decimal settlementAmtField;
        
        private booleanType allowPartialAuthField;
        
        private AutoSubstantiationReportType autoSubstantiationField;
        
        private AdditionalTxnFieldsType additionalTxnFieldsField;
        
        private AttachmentRspDataType attachmentField;
        
        private string aVSRsltTextField;
        
        private string cVVRsltTextField;
        
        private eCommerceType ecommerceField;
        
        private bool ecommerceFieldSpecified;
        
        private string tokenizationMsgField;
        
        private string cryptoTypeInField;
        
        private string cryptoTypeOutField;
        
        private string clerkIDField;
        
        private CredentialDataType credentialDataField;
        
        private LodgingDataType lodgingDataField;
        
        private decimal convenienceAmtInfoField;
        
        private bool convenienceAmtInfoFieldSpecified;
        
        private decimal shippingAmtInfoField;
        
        private bool shippingAmtInfoFieldSpecified;
        
        private string txnDescriptorField;
        
        private CheckDataInfoType checkDataInfoField;
        
        private AttachmentInfoType[] attachmentInfoField;
        
        private GiftDataType giftDataField;
        
        private string paymentMethodKeyField;
        
        private RecurringDataType recurringDataField;
        
        private decimal surchargeAmtInfoField;
        
        private bool surchargeAmtInfoFieldSpecified;
        
        private CashDataType cashDataField;
        
        private decimal returnAmtInfoField;
        
        private bool returnAmtInfoFieldSpecified;
        
        private decimal reversalAmtInfoField;
        
        private bool reversalAmtInfoFieldSpecified;
        
        private decimal incrementalAuthAmtInfoField;
        
        private bool incrementalAuthAmtInfoFieldSpecified;
        
        private string allowDupField;
        
        private string systemAuditTraceNumberField;
        
        private System.DateTime lodgingCheckInDateField;
        
        private bool lodgingCheckInDateFieldSpecified;
        
        private System.DateTime lodgingCheckOutDateField;
        
        private bool lodgingCheckOutDateFieldSpecified;
        
        private string processorRefNumField;
        
        private string reversalIndicatorField;
        
        private string tokenRequestedField;
        
        private string tokenGeneratedField;
        
        private string eMVChipConditionField;
        
        private string eMVTagDataField;

        private string eMVIssuerRespField;

        private string typeOfPaymentDataField;
        
        private string paymentDataField;
        
        private string eCommerceIndicatorField;
        
        private string cAVVResultCodeField;
        
        private string tokenPANLast4Field;
        
        private string companyField;
        
        private string customerFirstnameField;
        
        private string customerLastnameField;
        
        private debtRepaymentType debtRepaymentIndicatorField;
        
        private bool debtRepaymentIndicatorFieldSpecified;
        
        private AltPaymentDataType altPaymentDataField;
        
        private MultiFulfillmentDataType multiFulfillmentDataField;
        
        private string paymentDataSourceField;
        
        private TagDataType tagDataField;
        
        private string xIDField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string TxnStatus {
            get {
                return this.txnStatusField;
            }
            set {
                this.txnStatusField = value;
                this.RaisePropertyChanged("TxnStatus");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string CardType {
            get {
                return this.cardTypeField;
            }
            set {
                this.cardTypeField = value;
                this.RaisePropertyChanged("CardType");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public string MaskedCardNbr {
            get {
                return this.maskedCardNbrField;
            }
            set {
                this.maskedCardNbrField = value;
                this.RaisePropertyChanged("MaskedCardNbr");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public string CardPresent {
            get {
                return this.cardPresentField;
            }
            set {
                this.cardPresentField = value;
                this.RaisePropertyChanged("CardPresent");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public string ReaderPresent {
            get {
                return this.readerPresentField;
            }
            set {
                this.readerPresentField = value;
                this.RaisePropertyChanged("ReaderPresent");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public string CardSwiped {
            get {
                return this.cardSwipedField;
            }
            set {
                this.cardSwipedField = value;
                this.RaisePropertyChanged("CardSwiped");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public string DebitCreditInd {
            get {
                return this.debitCreditIndField;
            }
            set {
                this.debitCreditIndField = value;
                this.RaisePropertyChanged("DebitCreditInd");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public string SaleReturnInd {
            get {
                return this.saleReturnIndField;
            }
            set {
                this.saleReturnIndField = value;
                this.RaisePropertyChanged("SaleReturnInd");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public string CVVReq {
            get {
                return this.cVVReqField;
            }
            set {
                this.cVVReqField = value;
                this.RaisePropertyChanged("CVVReq");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        public string CVVRsltCode {
            get {
                return this.cVVRsltCodeField;
            }
            set {
                this.cVVRsltCodeField = value;
                this.RaisePropertyChanged("CVVRsltCode");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        public decimal Amt {
            get {
                return this.amtField;
            }
            set {
                this.amtField = value;
                this.RaisePropertyChanged("Amt");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=11)]
        public decimal AuthAmt {
            get {
                return this.authAmtField;
            }
            set {
                this.authAmtField = value;
                this.RaisePropertyChanged("AuthAmt");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=12)]
        public decimal GratuityAmtInfo {
            get {
                return this.gratuityAmtInfoField;
            }
            set {
                this.gratuityAmtInfoField = value;
                this.RaisePropertyChanged("GratuityAmtInfo");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=13)]
        public decimal CashbackAmtInfo {
            get {
                return this.cashbackAmtInfoField;
            }
            set {
                this.cashbackAmtInfoField = value;
                this.RaisePropertyChanged("CashbackAmtInfo");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=14)]
        public string CardHolderLastName {
            get {
                return this.cardHolderLastNameField;
            }
            set {
                this.cardHolderLastNameField = value;
                this.RaisePropertyChanged("CardHolderLastName");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=15)]
        public string CardHolderFirstName {
            get {
                return this.cardHolderFirstNameField;
            }
            set {
                this.cardHolderFirstNameField = value;
                this.RaisePropertyChanged("CardHolderFirstName");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=16)]
        public string CardHolderAddr {
            get {
                return this.cardHolderAddrField;
            }
            set {
                this.cardHolderAddrField = value;
                this.RaisePropertyChanged("CardHolderAddr");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=17)]
        public string CardHolderCity {
            get {
                return this.cardHolderCityField;
            }
            set {
                this.cardHolderCityField = value;
                this.RaisePropertyChanged("CardHolderCity");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=18)]
        public string CardHolderState {
            get {
                return this.cardHolderStateField;
            }
            set {
                this.cardHolderStateField = value;
                this.RaisePropertyChanged("CardHolderState");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=19)]
        public string CardHolderZip {
            get {
                return this.cardHolderZipField;
            }
            set {
                this.cardHolderZipField = value;
                this.RaisePropertyChanged("CardHolderZip");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=20)]
        public string CardHolderPhone {
            get {
                return this.cardHolderPhoneField;
            }
            set {
                this.cardHolderPhoneField = value;
                this.RaisePropertyChanged("CardHolderPhone");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=21)]
        public string CardHolderEmail {
            get {
                return this.cardHolderEmailField;
            }
            set {
                this.cardHolderEmailField = value;
                this.RaisePropertyChanged("CardHolderEmail");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=22)]
        public string AVSRsltCode {
            get {
                return this.aVSRsltCodeField;
            }
            set {
                this.aVSRsltCodeField = value;
                this.RaisePropertyChanged("AVSRsltCode");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=23)]
        public string CPCReq {
            get {
                return this.cPCReqField;
            }
            set {
                this.cPCReqField = value;
                this.RaisePropertyChanged("CPCReq");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=24)]
        public string CPCInd {
            get {
                return this.cPCIndField;
            }
            set {
                this.cPCIndField = value;
                this.RaisePropertyChanged("CPCInd");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=25)]
        public string RspCode {
            get {
                return this.rspCodeField;
            }
            set {
                this.rspCodeField = value;
                this.RaisePropertyChanged("RspCode");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=26)]
        public string RspText {
            get {
                return this.rspTextField;
            }
            set {
                this.rspTextField = value;
                this.RaisePropertyChanged("RspText");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=27)]
        public string AuthCode {
            get {
                return this.authCodeField;
            }
            set {
                this.authCodeField = value;
                this.RaisePropertyChanged("AuthCode");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=28)]
        public string ReqACI {
            get {
                return this.reqACIField;
            }
            set {
                this.reqACIField = value;
                this.RaisePropertyChanged("ReqACI");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=29)]
        public string RspACI {
            get {
                return this.rspACIField;
            }
            set {
                this.rspACIField = value;
                this.RaisePropertyChanged("RspACI");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=30)]
        public string MktSpecDataId {
            get {
                return this.mktSpecDataIdField;
            }
            set {
                this.mktSpecDataIdField = value;
                this.RaisePropertyChanged("MktSpecDataId");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=31)]
        public string TxnCode {
            get {
                return this.txnCodeField;
            }
            set {
                this.txnCodeField = value;
                this.RaisePropertyChanged("TxnCode");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=32)]
        public string AcctDataSrc {
            get {
                return this.acctDataSrcField;
            }
            set {
                this.acctDataSrcField = value;
                this.RaisePropertyChanged("AcctDataSrc");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=33)]
        public string AuthSrcCode {
            get {
                return this.authSrcCodeField;
            }
            set {
                this.authSrcCodeField = value;
                this.RaisePropertyChanged("AuthSrcCode");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=34)]
        public string IssTxnId {
            get {
                return this.issTxnIdField;
            }
            set {
                this.issTxnIdField = value;
                this.RaisePropertyChanged("IssTxnId");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=35)]
        public string IssValidationCode {
            get {
                return this.issValidationCodeField;
            }
            set {
                this.issValidationCodeField = value;
                this.RaisePropertyChanged("IssValidationCode");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=36)]
        public string CardHolderIdCode {
            get {
                return this.cardHolderIdCodeField;
            }
            set {
                this.cardHolderIdCodeField = value;
                this.RaisePropertyChanged("CardHolderIdCode");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=37)]
        public string NetworkIdCode {
            get {
                return this.networkIdCodeField;
            }
            set {
                this.networkIdCodeField = value;
                this.RaisePropertyChanged("NetworkIdCode");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=38)]
        public string RefNbr {
            get {
                return this.refNbrField;
            }
            set {
                this.refNbrField = value;
                this.RaisePropertyChanged("RefNbr");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=39)]
        public int TxnSeqNbr {
            get {
                return this.txnSeqNbrField;
            }
            set {
                this.txnSeqNbrField = value;
                this.RaisePropertyChanged("TxnSeqNbr");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=40)]
        public string DirectMktInvoiceNbr {
            get {
                return this.directMktInvoiceNbrField;
            }
            set {
                this.directMktInvoiceNbrField = value;
                this.RaisePropertyChanged("DirectMktInvoiceNbr");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=41)]
        public int DirectMktShipMonth {
            get {
                return this.directMktShipMonthField;
            }
            set {
                this.directMktShipMonthField = value;
                this.RaisePropertyChanged("DirectMktShipMonth");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=42)]
        public int DirectMktShipDay {
            get {
                return this.directMktShipDayField;
            }
            set {
                this.directMktShipDayField = value;
                this.RaisePropertyChanged("DirectMktShipDay");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=43)]
        public string CPCCardHolderPONbr {
            get {
                return this.cPCCardHolderPONbrField;
            }
            set {
                this.cPCCardHolderPONbrField = value;
                this.RaisePropertyChanged("CPCCardHolderPONbr");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=44)]
        public string CPCTaxType {
            get {
                return this.cPCTaxTypeField;
            }
            set {
                this.cPCTaxTypeField = value;
                this.RaisePropertyChanged("CPCTaxType");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=45)]
        public decimal CPCTaxAmt {
            get {
                return this.cPCTaxAmtField;
            }
            set {
                this.cPCTaxAmtField = value;
                this.RaisePropertyChanged("CPCTaxAmt");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=46)]
        public decimal SettlementAmt {
            get {
                return this.settlementAmtField;
            }
            set {
                this.settlementAmtField = value;
                this.RaisePropertyChanged("SettlementAmt");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=47)]
        public booleanType AllowPartialAuth {
            get {
                return this.allowPartialAuthField;
            }
            set {
                this.allowPartialAuthField = value;
                this.RaisePropertyChanged("AllowPartialAuth");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=48)]
        public AutoSubstantiationReportType AutoSubstantiation {
            get {
                return this.autoSubstantiationField;
            }
            set {
                this.autoSubstantiationField = value;
                this.RaisePropertyChanged("AutoSubstantiation");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=49)]
        public AdditionalTxnFieldsType AdditionalTxnFields {
            get {
                return this.additionalTxnFieldsField;
            }
            set {
                this.additionalTxnFieldsField = value;
                this.RaisePropertyChanged("AdditionalTxnFields");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=50)]
        public AttachmentRspDataType Attachment {
            get {
                return this.attachmentField;
            }
            set {
                this.attachmentField = value;
                this.RaisePropertyChanged("Attachment");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=51)]
        public string AVSRsltText {
            get {
                return this.aVSRsltTextField;
            }
            set {
                this.aVSRsltTextField = value;
                this.RaisePropertyChanged("AVSRsltText");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=52)]
        public string CVVRsltText {
            get {
                return this.cVVRsltTextField;
            }
            set {
                this.cVVRsltTextField = value;
                this.RaisePropertyChanged("CVVRsltText");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=53)]
        public eCommerceType Ecommerce {
            get {
                return this.ecommerceField;
            }
            set {
                this.ecommerceField = value;
                this.RaisePropertyChanged("Ecommerce");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EcommerceSpecified {
            get {
                return this.ecommerceFieldSpecified;
            }
            set {
                this.ecommerceFieldSpecified = value;
                this.RaisePropertyChanged("EcommerceSpecified");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=54)]
        public string TokenizationMsg {
            get {
                return this.tokenizationMsgField;
            }
            set {
                this.tokenizationMsgField = value;
                this.RaisePropertyChanged("TokenizationMsg");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=55)]
        public string CryptoTypeIn {
            get {
                return this.cryptoTypeInField;
            }
            set {
                this.cryptoTypeInField = value;
                this.RaisePropertyChanged("CryptoTypeIn");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=56)]
        public string CryptoTypeOut {
            get {
                return this.cryptoTypeOutField;
            }
            set {
                this.cryptoTypeOutField = value;
                this.RaisePropertyChanged("CryptoTypeOut");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=57)]
        public string ClerkID {
            get {
                return this.clerkIDField;
            }
            set {
                this.clerkIDField = value;
                this.RaisePropertyChanged("ClerkID");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=58)]
        public CredentialDataType CredentialData {
            get {
                return this.credentialDataField;
            }
            set {
                this.credentialDataField = value;
                this.RaisePropertyChanged("CredentialData");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=59)]
        public LodgingDataType LodgingData {
            get {
                return this.lodgingDataField;
            }
            set {
                this.lodgingDataField = value;
                this.RaisePropertyChanged("LodgingData");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=60)]
        public decimal ConvenienceAmtInfo {
            get {
                return this.convenienceAmtInfoField;
            }
            set {
                this.convenienceAmtInfoField = value;
                this.RaisePropertyChanged("ConvenienceAmtInfo");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ConvenienceAmtInfoSpecified {
            get {
                return this.convenienceAmtInfoFieldSpecified;
            }
            set {
                this.convenienceAmtInfoFieldSpecified = value;
                this.RaisePropertyChanged("ConvenienceAmtInfoSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=61)]
        public decimal ShippingAmtInfo {
            get {
                return this.shippingAmtInfoField;
            }
            set {
                this.shippingAmtInfoField = value;
                this.RaisePropertyChanged("ShippingAmtInfo");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ShippingAmtInfoSpecified {
            get {
                return this.shippingAmtInfoFieldSpecified;
            }
            set {
                this.shippingAmtInfoFieldSpecified = value;
                this.RaisePropertyChanged("ShippingAmtInfoSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=62)]
        public string TxnDescriptor {
            get {
                return this.txnDescriptorField;
            }
            set {
                this.txnDescriptorField = value;
                this.RaisePropertyChanged("TxnDescriptor");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=63)]
        public CheckDataInfoType CheckDataInfo {
            get {
                return this.checkDataInfoField;
            }
            set {
                this.checkDataInfoField = value;
                this.RaisePropertyChanged("CheckDataInfo");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("AttachmentInfo", Order=64)]
        public AttachmentInfoType[] AttachmentInfo {
            get {
                return this.attachmentInfoField;
            }
            set {
                this.attachmentInfoField = value;
                this.RaisePropertyChanged("AttachmentInfo");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=65)]
        public GiftDataType GiftData {
            get {
                return this.giftDataField;
            }
            set {
                this.giftDataField = value;
                this.RaisePropertyChanged("GiftData");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=66)]
        public string PaymentMethodKey {
            get {
                return this.paymentMethodKeyField;
            }
            set {
                this.paymentMethodKeyField = value;
                this.RaisePropertyChanged("PaymentMethodKey");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=67)]
        public RecurringDataType RecurringData {
            get {
                return this.recurringDataField;
            }
            set {
                this.recurringDataField = value;
                this.RaisePropertyChanged("RecurringData");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=68)]
        public decimal SurchargeAmtInfo {
            get {
                return this.surchargeAmtInfoField;
            }
            set {
                this.surchargeAmtInfoField = value;
                this.RaisePropertyChanged("SurchargeAmtInfo");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SurchargeAmtInfoSpecified {
            get {
                return this.surchargeAmtInfoFieldSpecified;
            }
            set {
                this.surchargeAmtInfoFieldSpecified = value;
                this.RaisePropertyChanged("SurchargeAmtInfoSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=69)]
        public CashDataType CashData {
            get {
                return this.cashDataField;
            }
            set {
                this.cashDataField = value;
                this.RaisePropertyChanged("CashData");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=70)]
        public decimal ReturnAmtInfo {
            get {
                return this.returnAmtInfoField;
            }
            set {
                this.returnAmtInfoField = value;
                this.RaisePropertyChanged("ReturnAmtInfo");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ReturnAmtInfoSpecified {
            get {
                return this.returnAmtInfoFieldSpecified;
            }
            set {
                this.returnAmtInfoFieldSpecified = value;
                this.RaisePropertyChanged("ReturnAmtInfoSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=71)]
        public decimal ReversalAmtInfo {
            get {
                return this.reversalAmtInfoField;
            }
            set {
                this.reversalAmtInfoField = value;
                this.RaisePropertyChanged("ReversalAmtInfo");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ReversalAmtInfoSpecified {
            get {
                return this.reversalAmtInfoFieldSpecified;
            }
            set {
                this.reversalAmtInfoFieldSpecified = value;
                this.RaisePropertyChanged("ReversalAmtInfoSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=72)]
        public decimal IncrementalAuthAmtInfo {
            get {
                return this.incrementalAuthAmtInfoField;
            }
            set {
                this.incrementalAuthAmtInfoField = value;
                this.RaisePropertyChanged("IncrementalAuthAmtInfo");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IncrementalAuthAmtInfoSpecified {
            get {
                return this.incrementalAuthAmtInfoFieldSpecified;
            }
            set {
                this.incrementalAuthAmtInfoFieldSpecified = value;
                this.RaisePropertyChanged("IncrementalAuthAmtInfoSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=73)]
        public string AllowDup {
            get {
                return this.allowDupField;
            }
            set {
                this.allowDupField = value;
                this.RaisePropertyChanged("AllowDup");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=74)]
        public string SystemAuditTraceNumber {
            get {
                return this.systemAuditTraceNumberField;
            }
            set {
                this.systemAuditTraceNumberField = value;
                this.RaisePropertyChanged("SystemAuditTraceNumber");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=75)]
        public System.DateTime LodgingCheckInDate {
            get {
                return this.lodgingCheckInDateField;
            }
            set {
                this.lodgingCheckInDateField = value;
                this.RaisePropertyChanged("LodgingCheckInDate");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LodgingCheckInDateSpecified {
            get {
                return this.lodgingCheckInDateFieldSpecified;
            }
            set {
                this.lodgingCheckInDateFieldSpecified = value;
                this.RaisePropertyChanged("LodgingCheckInDateSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=76)]
        public System.DateTime LodgingCheckOutDate {
            get {
                return this.lodgingCheckOutDateField;
            }
            set {
                this.lodgingCheckOutDateField = value;
                this.RaisePropertyChanged("LodgingCheckOutDate");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LodgingCheckOutDateSpecified {
            get {
                return this.lodgingCheckOutDateFieldSpecified;
            }
            set {
                this.lodgingCheckOutDateFieldSpecified = value;
                this.RaisePropertyChanged("LodgingCheckOutDateSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=77)]
        public string ProcessorRefNum {
            get {
                return this.processorRefNumField;
            }
            set {
                this.processorRefNumField = value;
                this.RaisePropertyChanged("ProcessorRefNum");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=78)]
        public string ReversalIndicator {
            get {
                return this.reversalIndicatorField;
            }
            set {
                this.reversalIndicatorField = value;
                this.RaisePropertyChanged("ReversalIndicator");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=79)]
        public string TokenRequested {
            get {
                return this.tokenRequestedField;
            }
            set {
                this.tokenRequestedField = value;
                this.RaisePropertyChanged("TokenRequested");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=80)]
        public string TokenGenerated {
            get {
                return this.tokenGeneratedField;
            }
            set {
                this.tokenGeneratedField = value;
                this.RaisePropertyChanged("TokenGenerated");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=81)]
        public string EMVChipCondition {
            get {
                return this.eMVChipConditionField;
            }
            set {
                this.eMVChipConditionField = value;
                this.RaisePropertyChanged("EMVChipCondition");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=82)]
        public string EMVTagData {
            get {
                return this.eMVTagDataField;
            }
            set {
                this.eMVTagDataField = value;
                this.RaisePropertyChanged("EMVTagData");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=83)]
        public string EMVIssuerResp {
            get {
                return this.eMVIssuerRespField;
            }
            set {
                this.eMVIssuerRespField = value;
                this.RaisePropertyChanged("EMVIssuerResp");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=84)]
        public string TypeOfPaymentData {
            get {
                return this.typeOfPaymentDataField;
            }
            set {
                this.typeOfPaymentDataField = value;
                this.RaisePropertyChanged("TypeOfPaymentData");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=85)]
        public string PaymentData {
            get {
                return this.paymentDataField;
            }
            set {
                this.paymentDataField = value;
                this.RaisePropertyChanged("PaymentData");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=86)]
        public string ECommerceIndicator {
            get {
                return this.eCommerceIndicatorField;
            }
            set {
                this.eCommerceIndicatorField = value;
                this.RaisePropertyChanged("ECommerceIndicator");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=87)]
        public string CAVVResultCode {
            get {
                return this.cAVVResultCodeField;
            }
            set {
                this.cAVVResultCodeField = value;
                this.RaisePropertyChanged("CAVVResultCode");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=88)]
        public string TokenPANLast4 {
            get {
                return this.tokenPANLast4Field;
            }
            set {
                this.tokenPANLast4Field = value;
                this.RaisePropertyChanged("TokenPANLast4");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=89)]
        public string Company {
            get {
                return this.companyField;
            }
            set {
                this.companyField = value;
                this.RaisePropertyChanged("Company");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=90)]
        public string CustomerFirstname {
            get {
                return this.customerFirstnameField;
            }
            set {
                this.customerFirstnameField = value;
                this.RaisePropertyChanged("CustomerFirstname");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=91)]
        public string CustomerLastname {
            get {
                return this.customerLastnameField;
            }
            set {
                this.customerLastnameField = value;
                this.RaisePropertyChanged("CustomerLastname");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=92)]
        public debtRepaymentType DebtRepaymentIndicator {
            get {
                return this.debtRepaymentIndicatorField;
            }
            set {
                this.debtRepaymentIndicatorField = value;
                this.RaisePropertyChanged("DebtRepaymentIndicator");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DebtRepaymentIndicatorSpecified {
            get {
                return this.debtRepaymentIndicatorFieldSpecified;
            }
            set {
                this.debtRepaymentIndicatorFieldSpecified = value;
                this.RaisePropertyChanged("DebtRepaymentIndicatorSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=93)]
        public AltPaymentDataType AltPaymentData {
            get {
                return this.altPaymentDataField;
            }
            set {
                this.altPaymentDataField = value;
                this.RaisePropertyChanged("AltPaymentData");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=94)]
        public MultiFulfillmentDataType MultiFulfillmentData {
            get {
                return this.multiFulfillmentDataField;
            }
            set {
                this.multiFulfillmentDataField = value;
                this.RaisePropertyChanged("MultiFulfillmentData");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=95)]
        public string PaymentDataSource {
            get {
                return this.paymentDataSourceField;
            }
            set {
                this.paymentDataSourceField = value;
                this.RaisePropertyChanged("PaymentDataSource");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=96)]
        public TagDataType TagData {
            get {
                return this.tagDataField;
            }
            set {
                this.tagDataField = value;
                this.RaisePropertyChanged("TagData");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=97)]
        public string XID {
            get {
                return this.xIDField;
            }
            set {
                this.xIDField = value;
                this.RaisePropertyChanged("XID");
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null))
            {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
