namespace CyvoFen.OrderEntry.PmsManagement.FCWS {
    using System.Data;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://fideliocruise.de/")]
    public partial class CPassenger : object, System.ComponentModel.INotifyPropertyChanged {
        
        private int gnIDField;
        
        private string gsFirstNameField;
        
        private string gsLastNameField;
        
        private string gsMiddleNameField;
        
        private string gsTitleField;
        
        private string gsSalutationField;
        
        private System.DateTime gdEmbDateField;
        
        private System.DateTime gdDisDateField;
        
        private string gsCabinField;
        
        private string gsCabCategoryField;
        
        private string gsFreqCruiseNumberField;
        
        private string gsFreqCruiseStatusField;
        
        private string gsDeckField;
        
        private string gsMusterStationField;
        
        private string gsAwardField;
        
        private string gsLoyaltyCodeField;
        
        private string gsLotaltyDescField;
        
        private string gsAccTagField;
        
        private string gsLanguage1Field;
        
        private string gsLanguage2Field;
        
        private string gsLanguage3Field;
        
        private int gnGrdIDField;
        
        private string gsGrdNameField;
        
        private string gsBookingNoField;
        
        private string gsEmbarkPortCodeField;
        
        private string gsEmbarkPortDescField;
        
        private string gsDisembarkPortCodeField;
        
        private string gsDisembarkPortDescField;
        
        private string gsEMailField;
        
        private string gsDiscountField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public int gnID {
            get {
                return this.gnIDField;
            }
            set {
                this.gnIDField = value;
                this.RaisePropertyChanged("gnID");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string gsFirstName {
            get {
                return this.gsFirstNameField;
            }
            set {
                this.gsFirstNameField = value;
                this.RaisePropertyChanged("gsFirstName");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public string gsLastName {
            get {
                return this.gsLastNameField;
            }
            set {
                this.gsLastNameField = value;
                this.RaisePropertyChanged("gsLastName");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public string gsMiddleName {
            get {
                return this.gsMiddleNameField;
            }
            set {
                this.gsMiddleNameField = value;
                this.RaisePropertyChanged("gsMiddleName");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public string gsTitle {
            get {
                return this.gsTitleField;
            }
            set {
                this.gsTitleField = value;
                this.RaisePropertyChanged("gsTitle");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public string gsSalutation {
            get {
                return this.gsSalutationField;
            }
            set {
                this.gsSalutationField = value;
                this.RaisePropertyChanged("gsSalutation");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public System.DateTime gdEmbDate {
            get {
                return this.gdEmbDateField;
            }
            set {
                this.gdEmbDateField = value;
                this.RaisePropertyChanged("gdEmbDate");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public System.DateTime gdDisDate {
            get {
                return this.gdDisDateField;
            }
            set {
                this.gdDisDateField = value;
                this.RaisePropertyChanged("gdDisDate");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public string gsCabin {
            get {
                return this.gsCabinField;
            }
            set {
                this.gsCabinField = value;
                this.RaisePropertyChanged("gsCabin");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        public string gsCabCategory {
            get {
                return this.gsCabCategoryField;
            }
            set {
                this.gsCabCategoryField = value;
                this.RaisePropertyChanged("gsCabCategory");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        public string gsFreqCruiseNumber {
            get {
                return this.gsFreqCruiseNumberField;
            }
            set {
                this.gsFreqCruiseNumberField = value;
                this.RaisePropertyChanged("gsFreqCruiseNumber");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=11)]
        public string gsFreqCruiseStatus {
            get {
                return this.gsFreqCruiseStatusField;
            }
            set {
                this.gsFreqCruiseStatusField = value;
                this.RaisePropertyChanged("gsFreqCruiseStatus");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=12)]
        public string gsDeck {
            get {
                return this.gsDeckField;
            }
            set {
                this.gsDeckField = value;
                this.RaisePropertyChanged("gsDeck");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=13)]
        public string gsMusterStation {
            get {
                return this.gsMusterStationField;
            }
            set {
                this.gsMusterStationField = value;
                this.RaisePropertyChanged("gsMusterStation");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=14)]
        public string gsAward {
            get {
                return this.gsAwardField;
            }
            set {
                this.gsAwardField = value;
                this.RaisePropertyChanged("gsAward");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=15)]
        public string gsLoyaltyCode {
            get {
                return this.gsLoyaltyCodeField;
            }
            set {
                this.gsLoyaltyCodeField = value;
                this.RaisePropertyChanged("gsLoyaltyCode");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=16)]
        public string gsLotaltyDesc {
            get {
                return this.gsLotaltyDescField;
            }
            set {
                this.gsLotaltyDescField = value;
                this.RaisePropertyChanged("gsLotaltyDesc");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=17)]
        public string gsAccTag {
            get {
                return this.gsAccTagField;
            }
            set {
                this.gsAccTagField = value;
                this.RaisePropertyChanged("gsAccTag");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=18)]
        public string gsLanguage1 {
            get {
                return this.gsLanguage1Field;
            }
            set {
                this.gsLanguage1Field = value;
                this.RaisePropertyChanged("gsLanguage1");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=19)]
        public string gsLanguage2 {
            get {
                return this.gsLanguage2Field;
            }
            set {
                this.gsLanguage2Field = value;
                this.RaisePropertyChanged("gsLanguage2");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=20)]
        public string gsLanguage3 {
            get {
                return this.gsLanguage3Field;
            }
            set {
                this.gsLanguage3Field = value;
                this.RaisePropertyChanged("gsLanguage3");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=21)]
        public int gnGrdID {
            get {
                return this.gnGrdIDField;
            }
            set {
                this.gnGrdIDField = value;
                this.RaisePropertyChanged("gnGrdID");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=22)]
        public string gsGrdName {
            get {
                return this.gsGrdNameField;
            }
            set {
                this.gsGrdNameField = value;
                this.RaisePropertyChanged("gsGrdName");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=23)]
        public string gsBookingNo {
            get {
                return this.gsBookingNoField;
            }
            set {
                this.gsBookingNoField = value;
                this.RaisePropertyChanged("gsBookingNo");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=24)]
        public string gsEmbarkPortCode {
            get {
                return this.gsEmbarkPortCodeField;
            }
            set {
                this.gsEmbarkPortCodeField = value;
                this.RaisePropertyChanged("gsEmbarkPortCode");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=25)]
        public string gsEmbarkPortDesc {
            get {
                return this.gsEmbarkPortDescField;
            }
            set {
                this.gsEmbarkPortDescField = value;
                this.RaisePropertyChanged("gsEmbarkPortDesc");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=26)]
        public string gsDisembarkPortCode {
            get {
                return this.gsDisembarkPortCodeField;
            }
            set {
                this.gsDisembarkPortCodeField = value;
                this.RaisePropertyChanged("gsDisembarkPortCode");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=27)]
        public string gsDisembarkPortDesc {
            get {
                return this.gsDisembarkPortDescField;
            }
            set {
                this.gsDisembarkPortDescField = value;
                this.RaisePropertyChanged("gsDisembarkPortDesc");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=28)]
        public string gsEMail {
            get {
                return this.gsEMailField;
            }
            set {
                this.gsEMailField = value;
                this.RaisePropertyChanged("gsEMail");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=29)]
        public string gsDiscount {
            get {
                return this.gsDiscountField;
            }
            set {
                this.gsDiscountField = value;
                this.RaisePropertyChanged("gsDiscount");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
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
    public partial class CResponseXml : object, System.ComponentModel.INotifyPropertyChanged {
        
        private bool bSuccessField;
        
        private string sErrMsgField;
        
        private System.Data.DataSet oDataSetField;
        
        private CPassenger oPassengerField;
        
        private iGuestInfo[] oGuestInfoField;
        
        private object oObjField;
        
        private PeopleCount oPeopleCountField;
        
        private CAdvanceLoyaltyDiscount oAdvanceLoyaltyDiscountField;
        
        private int nTotalPageField;
        
        private GuestInfo[] oGuestField;
        
        private PackageInfo[] oPackageInfoField;
        
        private CPyrlInvoice[] oCrewInvoiceField;
        
        private string sErrCodeField;
        
        private string sErrWordField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public bool bSuccess {
            get {
                return this.bSuccessField;
            }
            set {
                this.bSuccessField = value;
                this.RaisePropertyChanged("bSuccess");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string sErrMsg {
            get {
                return this.sErrMsgField;
            }
            set {
                this.sErrMsgField = value;
                this.RaisePropertyChanged("sErrMsg");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public System.Data.DataSet oDataSet {
            get {
                return this.oDataSetField;
            }
            set {
                this.oDataSetField = value;
                this.RaisePropertyChanged("oDataSet");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public CPassenger oPassenger {
            get {
                return this.oPassengerField;
            }
            set {
                this.oPassengerField = value;
                this.RaisePropertyChanged("oPassenger");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Order=4)]
        public iGuestInfo[] oGuestInfo {
            get {
                return this.oGuestInfoField;
            }
            set {
                this.oGuestInfoField = value;
                this.RaisePropertyChanged("oGuestInfo");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public object oObj {
            get {
                return this.oObjField;
            }
            set {
                this.oObjField = value;
                this.RaisePropertyChanged("oObj");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public PeopleCount oPeopleCount {
            get {
                return this.oPeopleCountField;
            }
            set {
                this.oPeopleCountField = value;
                this.RaisePropertyChanged("oPeopleCount");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public CAdvanceLoyaltyDiscount oAdvanceLoyaltyDiscount {
            get {
                return this.oAdvanceLoyaltyDiscountField;
            }
            set {
                this.oAdvanceLoyaltyDiscountField = value;
                this.RaisePropertyChanged("oAdvanceLoyaltyDiscount");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public int nTotalPage {
            get {
                return this.nTotalPageField;
            }
            set {
                this.nTotalPageField = value;
                this.RaisePropertyChanged("nTotalPage");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Order=9)]
        public GuestInfo[] oGuest {
            get {
                return this.oGuestField;
            }
            set {
                this.oGuestField = value;
                this.RaisePropertyChanged("oGuest");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Order=10)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public PackageInfo[] oPackageInfo {
            get {
                return this.oPackageInfoField;
            }
            set {
                this.oPackageInfoField = value;
                this.RaisePropertyChanged("oPackageInfo");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Order=11)]
        public CPyrlInvoice[] oCrewInvoice {
            get {
                return this.oCrewInvoiceField;
            }
            set {
                this.oCrewInvoiceField = value;
                this.RaisePropertyChanged("oCrewInvoice");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=12)]
        public string sErrCode {
            get {
                return this.sErrCodeField;
            }
            set {
                this.sErrCodeField = value;
                this.RaisePropertyChanged("sErrCode");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=13)]
        public string sErrWord {
            get {
                return this.sErrWordField;
            }
            set {
                this.sErrWordField = value;
                this.RaisePropertyChanged("sErrWord");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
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
    public partial class CResponseJson : object, System.ComponentModel.INotifyPropertyChanged {
        
        private bool bSuccessField;
        
        private string sErrMsgField;
        
        private string sTablesField;
        
        private int nTotalPageField;
        
        private string sPackageInfoField;
        
        private string sCrewInvoiceField;
        
        private string sObjField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public bool bSuccess {
            get {
                return this.bSuccessField;
            }
            set {
                this.bSuccessField = value;
                this.RaisePropertyChanged("bSuccess");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string sErrMsg {
            get {
                return this.sErrMsgField;
            }
            set {
                this.sErrMsgField = value;
                this.RaisePropertyChanged("sErrMsg");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public string sTables {
            get {
                return this.sTablesField;
            }
            set {
                this.sTablesField = value;
                this.RaisePropertyChanged("sTables");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public int nTotalPage {
            get {
                return this.nTotalPageField;
            }
            set {
                this.nTotalPageField = value;
                this.RaisePropertyChanged("nTotalPage");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public string sPackageInfo {
            get {
                return this.sPackageInfoField;
            }
            set {
                this.sPackageInfoField = value;
                this.RaisePropertyChanged("sPackageInfo");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public string sCrewInvoice {
            get {
                return this.sCrewInvoiceField;
            }
            set {
                this.sCrewInvoiceField = value;
                this.RaisePropertyChanged("sCrewInvoice");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public string sObj {
            get {
                return this.sObjField;
            }
            set {
                this.sObjField = value;
                this.RaisePropertyChanged("sObj");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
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
    public partial class CResponseMicros : object, System.ComponentModel.INotifyPropertyChanged {
        
        private bool bSuccessField;
        
        private string sErrMsgField;
        
        private System.Data.DataSet oDataSetField;
        
        private string sObjField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public bool bSuccess {
            get {
                return this.bSuccessField;
            }
            set {
                this.bSuccessField = value;
                this.RaisePropertyChanged("bSuccess");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string sErrMsg {
            get {
                return this.sErrMsgField;
            }
            set {
                this.sErrMsgField = value;
                this.RaisePropertyChanged("sErrMsg");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public System.Data.DataSet oDataSet {
            get {
                return this.oDataSetField;
            }
            set {
                this.oDataSetField = value;
                this.RaisePropertyChanged("oDataSet");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public string sObj {
            get {
                return this.sObjField;
            }
            set {
                this.sObjField = value;
                this.RaisePropertyChanged("sObj");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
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
    public partial class CExchange : object, System.ComponentModel.INotifyPropertyChanged {
        
        private decimal gnForexAmtField;
        
        private decimal gnAmountField;
        
        private decimal gnChangeField;
        
        private int gnForexNumberField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public decimal gnForexAmt {
            get {
                return this.gnForexAmtField;
            }
            set {
                this.gnForexAmtField = value;
                this.RaisePropertyChanged("gnForexAmt");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public decimal gnChange {
            get {
                return this.gnChangeField;
            }
            set {
                this.gnChangeField = value;
                this.RaisePropertyChanged("gnChange");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public int gnForexNumber {
            get {
                return this.gnForexNumberField;
            }
            set {
                this.gnForexNumberField = value;
                this.RaisePropertyChanged("gnForexNumber");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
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
    public partial class iItem : object, System.ComponentModel.INotifyPropertyChanged {
        
        private long gnItemNumberField;
        
        private string gsItemNameField;
        
        private int gnQtyField;
        
        private decimal gnTotalField;
        
        private bool gbVoidedField;
        
        private bool gbReturnField;
        
        private iItemType geItemTypeField;
        
        private string gsRemarkField;
        
        private long gnMajorField;
        
        private long gnFamilyField;
        
        private int gnSaleItemizerField;
        
        private bool gbItemPostedToMicrosField;
        
        private bool gbIsItemDiscountField;
        
        private int gnItemIndexField;
        
        private string gsTypeDefField;
        
        private decimal gnTaxTotalField;
        
        private int gnDiscItemizerField;
        
        private string gsTaxTypeField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public long gnItemNumber {
            get {
                return this.gnItemNumberField;
            }
            set {
                this.gnItemNumberField = value;
                this.RaisePropertyChanged("gnItemNumber");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string gsItemName {
            get {
                return this.gsItemNameField;
            }
            set {
                this.gsItemNameField = value;
                this.RaisePropertyChanged("gsItemName");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public int gnQty {
            get {
                return this.gnQtyField;
            }
            set {
                this.gnQtyField = value;
                this.RaisePropertyChanged("gnQty");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public decimal gnTotal {
            get {
                return this.gnTotalField;
            }
            set {
                this.gnTotalField = value;
                this.RaisePropertyChanged("gnTotal");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public bool gbVoided {
            get {
                return this.gbVoidedField;
            }
            set {
                this.gbVoidedField = value;
                this.RaisePropertyChanged("gbVoided");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public bool gbReturn {
            get {
                return this.gbReturnField;
            }
            set {
                this.gbReturnField = value;
                this.RaisePropertyChanged("gbReturn");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public iItemType geItemType {
            get {
                return this.geItemTypeField;
            }
            set {
                this.geItemTypeField = value;
                this.RaisePropertyChanged("geItemType");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public string gsRemark {
            get {
                return this.gsRemarkField;
            }
            set {
                this.gsRemarkField = value;
                this.RaisePropertyChanged("gsRemark");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public long gnMajor {
            get {
                return this.gnMajorField;
            }
            set {
                this.gnMajorField = value;
                this.RaisePropertyChanged("gnMajor");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        public long gnFamily {
            get {
                return this.gnFamilyField;
            }
            set {
                this.gnFamilyField = value;
                this.RaisePropertyChanged("gnFamily");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        public int gnSaleItemizer {
            get {
                return this.gnSaleItemizerField;
            }
            set {
                this.gnSaleItemizerField = value;
                this.RaisePropertyChanged("gnSaleItemizer");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=11)]
        public bool gbItemPostedToMicros {
            get {
                return this.gbItemPostedToMicrosField;
            }
            set {
                this.gbItemPostedToMicrosField = value;
                this.RaisePropertyChanged("gbItemPostedToMicros");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=12)]
        public bool gbIsItemDiscount {
            get {
                return this.gbIsItemDiscountField;
            }
            set {
                this.gbIsItemDiscountField = value;
                this.RaisePropertyChanged("gbIsItemDiscount");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=13)]
        public int gnItemIndex {
            get {
                return this.gnItemIndexField;
            }
            set {
                this.gnItemIndexField = value;
                this.RaisePropertyChanged("gnItemIndex");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=14)]
        public string gsTypeDef {
            get {
                return this.gsTypeDefField;
            }
            set {
                this.gsTypeDefField = value;
                this.RaisePropertyChanged("gsTypeDef");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=15)]
        public decimal gnTaxTotal {
            get {
                return this.gnTaxTotalField;
            }
            set {
                this.gnTaxTotalField = value;
                this.RaisePropertyChanged("gnTaxTotal");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=16)]
        public int gnDiscItemizer {
            get {
                return this.gnDiscItemizerField;
            }
            set {
                this.gnDiscItemizerField = value;
                this.RaisePropertyChanged("gnDiscItemizer");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=17)]
        public string gsTaxType {
            get {
                return this.gsTaxTypeField;
            }
            set {
                this.gsTaxTypeField = value;
                this.RaisePropertyChanged("gsTaxType");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
