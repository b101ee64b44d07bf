namespace CyvoFen.OrderEntry.PmsManagement.FCWS {
    using System.Xml.Serialization;

    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://fideliocruise.de/")]
    public partial class CPayPoint : object, System.ComponentModel.INotifyPropertyChanged {
        
        private int gnStatusField;
        
        private string gsCardNumberField;
        
        private decimal gnAmountField;
        
        private string gsAuthReferenceField;
        
        private string gsNonApprovalTextField;
        
        private long gnPreviousField;
        
        private string gsMerchantIDField;
        
        private string gsTerminalIDField;
        
        private decimal gnAppAmountField;
        
        private string gsCardTypeField;
        
        private string gsLocalModeDataField;
        
        private string gsChipPinInfoField;
        
        private byte[] gbySignatureField;
        
        private int gnOperationField;
        
        private bool gbDirectSalesField;
        
        private int gnAccIDField;
        
        private string gsDepField;
        
        private string gsPrintNormalField;
        
        private string gsCardExpField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public int gnStatus {
            get {
                return this.gnStatusField;
            }
            set {
                this.gnStatusField = value;
                this.RaisePropertyChanged("gnStatus");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string gsCardNumber {
            get {
                return this.gsCardNumberField;
            }
            set {
                this.gsCardNumberField = value;
                this.RaisePropertyChanged("gsCardNumber");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public decimal gnAmount {
            get {
                return this.gnAmountField;
            }
            set {
                this.gnAmountField = value;
                this.RaisePropertyChanged("gnAmount");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public string gsAuthReference {
            get {
                return this.gsAuthReferenceField;
            }
            set {
                this.gsAuthReferenceField = value;
                this.RaisePropertyChanged("gsAuthReference");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public string gsNonApprovalText {
            get {
                return this.gsNonApprovalTextField;
            }
            set {
                this.gsNonApprovalTextField = value;
                this.RaisePropertyChanged("gsNonApprovalText");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public long gnPrevious {
            get {
                return this.gnPreviousField;
            }
            set {
                this.gnPreviousField = value;
                this.RaisePropertyChanged("gnPrevious");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public string gsMerchantID {
            get {
                return this.gsMerchantIDField;
            }
            set {
                this.gsMerchantIDField = value;
                this.RaisePropertyChanged("gsMerchantID");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public string gsTerminalID {
            get {
                return this.gsTerminalIDField;
            }
            set {
                this.gsTerminalIDField = value;
                this.RaisePropertyChanged("gsTerminalID");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public decimal gnAppAmount {
            get {
                return this.gnAppAmountField;
            }
            set {
                this.gnAppAmountField = value;
                this.RaisePropertyChanged("gnAppAmount");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        public string gsCardType {
            get {
                return this.gsCardTypeField;
            }
            set {
                this.gsCardTypeField = value;
                this.RaisePropertyChanged("gsCardType");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        public string gsLocalModeData {
            get {
                return this.gsLocalModeDataField;
            }
            set {
                this.gsLocalModeDataField = value;
                this.RaisePropertyChanged("gsLocalModeData");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=11)]
        public string gsChipPinInfo {
            get {
                return this.gsChipPinInfoField;
            }
            set {
                this.gsChipPinInfoField = value;
                this.RaisePropertyChanged("gsChipPinInfo");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary", Order=12)]
        public byte[] gbySignature {
            get {
                return this.gbySignatureField;
            }
            set {
                this.gbySignatureField = value;
                this.RaisePropertyChanged("gbySignature");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=13)]
        public int gnOperation {
            get {
                return this.gnOperationField;
            }
            set {
                this.gnOperationField = value;
                this.RaisePropertyChanged("gnOperation");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=14)]
        public bool gbDirectSales {
            get {
                return this.gbDirectSalesField;
            }
            set {
                this.gbDirectSalesField = value;
                this.RaisePropertyChanged("gbDirectSales");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=15)]
        public int gnAccID {
            get {
                return this.gnAccIDField;
            }
            set {
                this.gnAccIDField = value;
                this.RaisePropertyChanged("gnAccID");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=16)]
        public string gsDep {
            get {
                return this.gsDepField;
            }
            set {
                this.gsDepField = value;
                this.RaisePropertyChanged("gsDep");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=17)]
        public string gsPrintNormal {
            get {
                return this.gsPrintNormalField;
            }
            set {
                this.gsPrintNormalField = value;
                this.RaisePropertyChanged("gsPrintNormal");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=18)]
        public string gsCardExp {
            get {
                return this.gsCardExpField;
            }
            set {
                this.gsCardExpField = value;
                this.RaisePropertyChanged("gsCardExp");
            }
        }
        
        /// <remarks/>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <remarks/>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://fideliocruise.de/")]
    public partial class CPyrlInvoice : object, System.ComponentModel.INotifyPropertyChanged {
        
        private double currencyConvRateField;
        
        private double amountField;
        
        private double amountPayableField;
        
        private double availPayField;
        
        private double finalPayoutField;
        
        private string currencyField;
        
        private string wageCurrencyField;
        
        private bool bTDField;
        
        private int uXP_A_IDField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public double CurrencyConvRate {
            get {
                return this.currencyConvRateField;
            }
            set {
                this.currencyConvRateField = value;
                this.RaisePropertyChanged("CurrencyConvRate");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public double Amount {
            get {
                return this.amountField;
            }
            set {
                this.amountField = value;
                this.RaisePropertyChanged("Amount");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public double AmountPayable {
            get {
                return this.amountPayableField;
            }
            set {
                this.amountPayableField = value;
                this.RaisePropertyChanged("AmountPayable");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public double AvailPay {
            get {
                return this.availPayField;
            }
            set {
                this.availPayField = value;
                this.RaisePropertyChanged("AvailPay");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public double FinalPayout {
            get {
                return this.finalPayoutField;
            }
            set {
                this.finalPayoutField = value;
                this.RaisePropertyChanged("FinalPayout");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public string Currency {
            get {
                return this.currencyField;
            }
            set {
                this.currencyField = value;
                this.RaisePropertyChanged("Currency");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public string WageCurrency {
            get {
                return this.wageCurrencyField;
            }
            set {
                this.wageCurrencyField = value;
                this.RaisePropertyChanged("WageCurrency");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public bool BTD {
            get {
                return this.bTDField;
            }
            set {
                this.bTDField = value;
                this.RaisePropertyChanged("BTD");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public int UXP_A_ID {
            get {
                return this.uXP_A_IDField;
            }
            set {
                this.uXP_A_IDField = value;
                this.RaisePropertyChanged("UXP_A_ID");
            }
        }
        
        /// <remarks/>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <remarks/>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://fideliocruise.de/")]
    public partial class PackageInfo : object, System.ComponentModel.INotifyPropertyChanged {
        
        private int nPayerField;
        
        private decimal nTotalField;
        
        private int nPPPIDField;
        
        private string sPayDeptField;
        
        private int nPpniIDField;
        
        private int nPpaiIDField;
        
        private int nQtyField;
        
        private bool bExcludeSevchgField;
        
        private string sDeptField;
        
        private bool bAutoSvcField;
        
        private string sErrField;
        
        private int nPosIdField;
        
        private bool bIsDebitField;
        
        private string sItemNameField;
        
        private string sPackageNameField;
        
        private int nCruiseField;
        
        private System.DateTime dPostingDateField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public int nPayer {
            get {
                return this.nPayerField;
            }
            set {
                this.nPayerField = value;
                this.RaisePropertyChanged("nPayer");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public decimal nTotal {
            get {
                return this.nTotalField;
            }
            set {
                this.nTotalField = value;
                this.RaisePropertyChanged("nTotal");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public int nPPPID {
            get {
                return this.nPPPIDField;
            }
            set {
                this.nPPPIDField = value;
                this.RaisePropertyChanged("nPPPID");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public string sPayDept {
            get {
                return this.sPayDeptField;
            }
            set {
                this.sPayDeptField = value;
                this.RaisePropertyChanged("sPayDept");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public int nPpniID {
            get {
                return this.nPpniIDField;
            }
            set {
                this.nPpniIDField = value;
                this.RaisePropertyChanged("nPpniID");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public int nPpaiID {
            get {
                return this.nPpaiIDField;
            }
            set {
                this.nPpaiIDField = value;
                this.RaisePropertyChanged("nPpaiID");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public int nQty {
            get {
                return this.nQtyField;
            }
            set {
                this.nQtyField = value;
                this.RaisePropertyChanged("nQty");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public bool bExcludeSevchg {
            get {
                return this.bExcludeSevchgField;
            }
            set {
                this.bExcludeSevchgField = value;
                this.RaisePropertyChanged("bExcludeSevchg");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public string sDept {
            get {
                return this.sDeptField;
            }
            set {
                this.sDeptField = value;
                this.RaisePropertyChanged("sDept");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        public bool bAutoSvc {
            get {
                return this.bAutoSvcField;
            }
            set {
                this.bAutoSvcField = value;
                this.RaisePropertyChanged("bAutoSvc");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        public string sErr {
            get {
                return this.sErrField;
            }
            set {
                this.sErrField = value;
                this.RaisePropertyChanged("sErr");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=11)]
        public int nPosId {
            get {
                return this.nPosIdField;
            }
            set {
                this.nPosIdField = value;
                this.RaisePropertyChanged("nPosId");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=12)]
        public bool bIsDebit {
            get {
                return this.bIsDebitField;
            }
            set {
                this.bIsDebitField = value;
                this.RaisePropertyChanged("bIsDebit");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=13)]
        public string sItemName {
            get {
                return this.sItemNameField;
            }
            set {
                this.sItemNameField = value;
                this.RaisePropertyChanged("sItemName");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=14)]
        public string sPackageName {
            get {
                return this.sPackageNameField;
            }
            set {
                this.sPackageNameField = value;
                this.RaisePropertyChanged("sPackageName");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=15)]
        public int nCruise {
            get {
                return this.nCruiseField;
            }
            set {
                this.nCruiseField = value;
                this.RaisePropertyChanged("nCruise");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=16)]
        public System.DateTime dPostingDate {
            get {
                return this.dPostingDateField;
            }
            set {
                this.dPostingDateField = value;
                this.RaisePropertyChanged("dPostingDate");
            }
        }
        
        /// <remarks/>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <remarks/>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://fideliocruise.de/")]
    public partial class MusterStation : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string gsCodeField;
        
        private string gsNameField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string gsCode {
            get {
                return this.gsCodeField;
            }
            set {
                this.gsCodeField = value;
                this.RaisePropertyChanged("gsCode");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string gsName {
            get {
                return this.gsNameField;
            }
            set {
                this.gsNameField = value;
                this.RaisePropertyChanged("gsName");
            }
        }
        
        /// <remarks/>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <remarks/>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
