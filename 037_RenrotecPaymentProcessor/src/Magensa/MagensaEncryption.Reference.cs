namespace Renrotec.PaymentProcessor.Magensa {
    using System.Runtime.Serialization;
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ProcessCS12Inputs", Namespace="http://www.magensa.net/")]
    [System.SerializableAttribute()]
    public class ProcessCS12Inputs : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string EntryModeField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PartialAuthSupportField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string SignatureField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string BillingNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string BillingAddress1Field;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string BillingAddress2Field;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string BillingCityField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string BillingStateField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string BillingCountryField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TransactionTypeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string HostIDField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string HostPWField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MerchantIDField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MerchantPWField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string EncryptedTrack1Field;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string EncryptedTrack2Field;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string EncryptedTrack3Field;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string EncryptedMPField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string KSNField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MPStatusField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string AmtField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TaxAmtField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PurchaseOrderField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string InvoiceNumberField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CVVField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ZIPField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string AuthCodeField;

        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false)]
        public string EntryMode {
            get {
                return this.EntryModeField;
            }
            set {
                if ((object.ReferenceEquals(this.EntryModeField, value) != true)) {
                    this.EntryModeField = value;
                    this.RaisePropertyChanged("EntryMode");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
        public string PartialAuthSupport {
            get {
                return this.PartialAuthSupportField;
            }
            set {
                if ((object.ReferenceEquals(this.PartialAuthSupportField, value) != true)) {
                    this.PartialAuthSupportField = value;
                    this.RaisePropertyChanged("PartialAuthSupport");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
        public string Signature {
            get {
                return this.SignatureField;
            }
            set {
                if ((object.ReferenceEquals(this.SignatureField, value) != true)) {
                    this.SignatureField = value;
                    this.RaisePropertyChanged("Signature");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public string BillingName {
            get {
                return this.BillingNameField;
            }
            set {
                if ((object.ReferenceEquals(this.BillingNameField, value) != true)) {
                    this.BillingNameField = value;
                    this.RaisePropertyChanged("BillingName");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=4)]
        public string BillingAddress1 {
            get {
                return this.BillingAddress1Field;
            }
            set {
                if ((object.ReferenceEquals(this.BillingAddress1Field, value) != true)) {
                    this.BillingAddress1Field = value;
                    this.RaisePropertyChanged("BillingAddress1");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=5)]
        public string BillingAddress2 {
            get {
                return this.BillingAddress2Field;
            }
            set {
                if ((object.ReferenceEquals(this.BillingAddress2Field, value) != true)) {
                    this.BillingAddress2Field = value;
                    this.RaisePropertyChanged("BillingAddress2");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=6)]
        public string BillingCity {
            get {
                return this.BillingCityField;
            }
            set {
                if ((object.ReferenceEquals(this.BillingCityField, value) != true)) {
                    this.BillingCityField = value;
                    this.RaisePropertyChanged("BillingCity");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=7)]
        public string BillingState {
            get {
                return this.BillingStateField;
            }
            set {
                if ((object.ReferenceEquals(this.BillingStateField, value) != true)) {
                    this.BillingStateField = value;
                    this.RaisePropertyChanged("BillingState");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=8)]
        public string BillingCountry {
            get {
                return this.BillingCountryField;
            }
            set {
                if ((object.ReferenceEquals(this.BillingCountryField, value) != true)) {
                    this.BillingCountryField = value;
                    this.RaisePropertyChanged("BillingCountry");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=9)]
        public string TransactionType {
            get {
                return this.TransactionTypeField;
            }
            set {
                if ((object.ReferenceEquals(this.TransactionTypeField, value) != true)) {
                    this.TransactionTypeField = value;
                    this.RaisePropertyChanged("TransactionType");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=10)]
        public string HostID {
            get {
                return this.HostIDField;
            }
            set {
                if ((object.ReferenceEquals(this.HostIDField, value) != true)) {
                    this.HostIDField = value;
                    this.RaisePropertyChanged("HostID");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=11)]
        public string HostPW {
            get {
                return this.HostPWField;
            }
            set {
                if ((object.ReferenceEquals(this.HostPWField, value) != true)) {
                    this.HostPWField = value;
                    this.RaisePropertyChanged("HostPW");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=12)]
        public string MerchantID {
            get {
                return this.MerchantIDField;
            }
            set {
                if ((object.ReferenceEquals(this.MerchantIDField, value) != true)) {
                    this.MerchantIDField = value;
                    this.RaisePropertyChanged("MerchantID");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=13)]
        public string MerchantPW {
            get {
                return this.MerchantPWField;
            }
            set {
                if ((object.ReferenceEquals(this.MerchantPWField, value) != true)) {
                    this.MerchantPWField = value;
                    this.RaisePropertyChanged("MerchantPW");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=14)]
        public string EncryptedTrack1 {
            get {
                return this.EncryptedTrack1Field;
            }
            set {
                if ((object.ReferenceEquals(this.EncryptedTrack1Field, value) != true)) {
                    this.EncryptedTrack1Field = value;
                    this.RaisePropertyChanged("EncryptedTrack1");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=15)]
        public string EncryptedTrack2 {
            get {
                return this.EncryptedTrack2Field;
            }
            set {
                if ((object.ReferenceEquals(this.EncryptedTrack2Field, value) != true)) {
                    this.EncryptedTrack2Field = value;
                    this.RaisePropertyChanged("EncryptedTrack2");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=16)]
        public string EncryptedTrack3 {
            get {
                return this.EncryptedTrack3Field;
            }
            set {
                if ((object.ReferenceEquals(this.EncryptedTrack3Field, value) != true)) {
                    this.EncryptedTrack3Field = value;
                    this.RaisePropertyChanged("EncryptedTrack3");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=17)]
        public string EncryptedMP {
            get {
                return this.EncryptedMPField;
            }
            set {
                if ((object.ReferenceEquals(this.EncryptedMPField, value) != true)) {
                    this.EncryptedMPField = value;
                    this.RaisePropertyChanged("EncryptedMP");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=18)]
        public string KSN {
            get {
                return this.KSNField;
            }
            set {
                if ((object.ReferenceEquals(this.KSNField, value) != true)) {
                    this.KSNField = value;
                    this.RaisePropertyChanged("KSN");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=19)]
        public string MPStatus {
            get {
                return this.MPStatusField;
            }
            set {
                if ((object.ReferenceEquals(this.MPStatusField, value) != true)) {
                    this.MPStatusField = value;
                    this.RaisePropertyChanged("MPStatus");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=20)]
        public string Amt {
            get {
                return this.AmtField;
            }
            set {
                if ((object.ReferenceEquals(this.AmtField, value) != true)) {
                    this.AmtField = value;
                    this.RaisePropertyChanged("Amt");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=21)]
        public string TaxAmt {
            get {
                return this.TaxAmtField;
            }
            set {
                if ((object.ReferenceEquals(this.TaxAmtField, value) != true)) {
                    this.TaxAmtField = value;
                    this.RaisePropertyChanged("TaxAmt");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=22)]
        public string PurchaseOrder {
            get {
                return this.PurchaseOrderField;
            }
            set {
                if ((object.ReferenceEquals(this.PurchaseOrderField, value) != true)) {
                    this.PurchaseOrderField = value;
                    this.RaisePropertyChanged("PurchaseOrder");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=23)]
        public string InvoiceNumber {
            get {
                return this.InvoiceNumberField;
            }
            set {
                if ((object.ReferenceEquals(this.InvoiceNumberField, value) != true)) {
                    this.InvoiceNumberField = value;
                    this.RaisePropertyChanged("InvoiceNumber");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=24)]
        public string CVV {
            get {
                return this.CVVField;
            }
            set {
                if ((object.ReferenceEquals(this.CVVField, value) != true)) {
                    this.CVVField = value;
                    this.RaisePropertyChanged("CVV");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=25)]
        public string ZIP {
            get {
                return this.ZIPField;
            }
            set {
                if ((object.ReferenceEquals(this.ZIPField, value) != true)) {
                    this.ZIPField = value;
                    this.RaisePropertyChanged("ZIP");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=26)]
        public string AuthCode {
            get {
                return this.AuthCodeField;
            }
            set {
                if ((object.ReferenceEquals(this.AuthCodeField, value) != true)) {
                    this.AuthCodeField = value;
                    this.RaisePropertyChanged("AuthCode");
                }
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
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ProcessCS12Outputs", Namespace="http://www.magensa.net/")]
    [System.SerializableAttribute()]
    public class ProcessCS12Outputs : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TransactionIDField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TransactionStatusField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TransactionMsgField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string AuthCodeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CVVMatchField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string AVSMatchField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string StatusCodeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string StatusMsgField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CardIDField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MPScoreField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MPAgeField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MPCountField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MPRegisteredByField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PANLast4Field;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CHDNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CardExpDtField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PartialAuthIndicatorField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string AuthAmountField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string OriginalAmountField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false)]
        public string TransactionID {
            get {
                return this.TransactionIDField;
            }
            set {
                if ((object.ReferenceEquals(this.TransactionIDField, value) != true)) {
                    this.TransactionIDField = value;
                    this.RaisePropertyChanged("TransactionID");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false)]
        public string TransactionStatus {
            get {
                return this.TransactionStatusField;
            }
            set {
                if ((object.ReferenceEquals(this.TransactionStatusField, value) != true)) {
                    this.TransactionStatusField = value;
                    this.RaisePropertyChanged("TransactionStatus");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string TransactionMsg {
            get {
                return this.TransactionMsgField;
            }
            set {
                if ((object.ReferenceEquals(this.TransactionMsgField, value) != true)) {
                    this.TransactionMsgField = value;
                    this.RaisePropertyChanged("TransactionMsg");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public string AuthCode {
            get {
                return this.AuthCodeField;
            }
            set {
                if ((object.ReferenceEquals(this.AuthCodeField, value) != true)) {
                    this.AuthCodeField = value;
                    this.RaisePropertyChanged("AuthCode");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=4)]
        public string CVVMatch {
            get {
                return this.CVVMatchField;
            }
            set {
                if ((object.ReferenceEquals(this.CVVMatchField, value) != true)) {
                    this.CVVMatchField = value;
                    this.RaisePropertyChanged("CVVMatch");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=5)]
        public string AVSMatch {
            get {
                return this.AVSMatchField;
            }
            set {
                if ((object.ReferenceEquals(this.AVSMatchField, value) != true)) {
                    this.AVSMatchField = value;
                    this.RaisePropertyChanged("AVSMatch");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=6)]
        public string StatusCode {
            get {
                return this.StatusCodeField;
            }
            set {
                if ((object.ReferenceEquals(this.StatusCodeField, value) != true)) {
                    this.StatusCodeField = value;
                    this.RaisePropertyChanged("StatusCode");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=7)]
        public string StatusMsg {
            get {
                return this.StatusMsgField;
            }
            set {
                if ((object.ReferenceEquals(this.StatusMsgField, value) != true)) {
                    this.StatusMsgField = value;
                    this.RaisePropertyChanged("StatusMsg");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=8)]
        public string CardID {
            get {
                return this.CardIDField;
            }
            set {
                if ((object.ReferenceEquals(this.CardIDField, value) != true)) {
                    this.CardIDField = value;
                    this.RaisePropertyChanged("CardID");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=9)]
        public string MPScore {
            get {
                return this.MPScoreField;
            }
            set {
                if ((object.ReferenceEquals(this.MPScoreField, value) != true)) {
                    this.MPScoreField = value;
                    this.RaisePropertyChanged("MPScore");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=10)]
        public string MPAge {
            get {
                return this.MPAgeField;
            }
            set {
                if ((object.ReferenceEquals(this.MPAgeField, value) != true)) {
                    this.MPAgeField = value;
                    this.RaisePropertyChanged("MPAge");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=11)]
        public string MPCount {
            get {
                return this.MPCountField;
            }
            set {
                if ((object.ReferenceEquals(this.MPCountField, value) != true)) {
                    this.MPCountField = value;
                    this.RaisePropertyChanged("MPCount");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=12)]
        public string MPRegisteredBy {
            get {
                return this.MPRegisteredByField;
            }
            set {
                if ((object.ReferenceEquals(this.MPRegisteredByField, value) != true)) {
                    this.MPRegisteredByField = value;
                    this.RaisePropertyChanged("MPRegisteredBy");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=13)]
        public string PANLast4 {
            get {
                return this.PANLast4Field;
            }
            set {
                if ((object.ReferenceEquals(this.PANLast4Field, value) != true)) {
                    this.PANLast4Field = value;
                    this.RaisePropertyChanged("PANLast4");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=14)]
        public string CHDName {
            get {
                return this.CHDNameField;
            }
            set {
                if ((object.ReferenceEquals(this.CHDNameField, value) != true)) {
                    this.CHDNameField = value;
                    this.RaisePropertyChanged("CHDName");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=15)]
        public string CardExpDt {
            get {
                return this.CardExpDtField;
            }
            set {
                if ((object.ReferenceEquals(this.CardExpDtField, value) != true)) {
                    this.CardExpDtField = value;
                    this.RaisePropertyChanged("CardExpDt");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=16)]
        public string PartialAuthIndicator {
            get {
                return this.PartialAuthIndicatorField;
            }
            set {
                if ((object.ReferenceEquals(this.PartialAuthIndicatorField, value) != true)) {
                    this.PartialAuthIndicatorField = value;
                    this.RaisePropertyChanged("PartialAuthIndicator");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=17)]
        public string AuthAmount {
            get {
                return this.AuthAmountField;
            }
            set {
                if ((object.ReferenceEquals(this.AuthAmountField, value) != true)) {
                    this.AuthAmountField = value;
                    this.RaisePropertyChanged("AuthAmount");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=18)]
        public string OriginalAmount {
            get {
                return this.OriginalAmountField;
            }
            set {
                if ((object.ReferenceEquals(this.OriginalAmountField, value) != true)) {
                    this.OriginalAmountField = value;
                    this.RaisePropertyChanged("OriginalAmount");
                }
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

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ProcessDLDVKE10Inputs", Namespace="http://www.magensa.net/")]
    [System.SerializableAttribute()]
    public class ProcessDLDVKE10Inputs : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string HostIDField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string HostPWField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MerchantIDField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MerchantPWField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DocumentCategoryCodeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string IdentificationIDField;
        
        private System.DateTime DriverLicenseExpirationDateField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PersonGivenNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PersonMiddleNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PersonSurNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PersonNameSuffixTextField;
        
        private System.DateTime PersonBirthDateField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PersonSexCodeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PersonEyeColorCodeField;
        
        private int PersonHeightMeasureField;
        
        private int PersonWeightMeasureField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string AddressDeliveryPointTextField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string LocationCityNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string LocationStateUSPostalServiceCodeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string LocationPostalCodeField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false)]
        public string HostID {
            get {
                return this.HostIDField;
            }
            set {
                if ((object.ReferenceEquals(this.HostIDField, value) != true)) {
                    this.HostIDField = value;
                    this.RaisePropertyChanged("HostID");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false)]
        public string HostPW {
            get {
                return this.HostPWField;
            }
            set {
                if ((object.ReferenceEquals(this.HostPWField, value) != true)) {
                    this.HostPWField = value;
                    this.RaisePropertyChanged("HostPW");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false)]
        public string MerchantID {
            get {
                return this.MerchantIDField;
            }
            set {
                if ((object.ReferenceEquals(this.MerchantIDField, value) != true)) {
                    this.MerchantIDField = value;
                    this.RaisePropertyChanged("MerchantID");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false)]
        public string MerchantPW {
            get {
                return this.MerchantPWField;
            }
            set {
                if ((object.ReferenceEquals(this.MerchantPWField, value) != true)) {
                    this.MerchantPWField = value;
                    this.RaisePropertyChanged("MerchantPW");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=4)]
        public string DocumentCategoryCode {
            get {
                return this.DocumentCategoryCodeField;
            }
            set {
                if ((object.ReferenceEquals(this.DocumentCategoryCodeField, value) != true)) {
                    this.DocumentCategoryCodeField = value;
                    this.RaisePropertyChanged("DocumentCategoryCode");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=5)]
        public string IdentificationID {
            get {
                return this.IdentificationIDField;
            }
            set {
                if ((object.ReferenceEquals(this.IdentificationIDField, value) != true)) {
                    this.IdentificationIDField = value;
                    this.RaisePropertyChanged("IdentificationID");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=6)]
        public System.DateTime DriverLicenseExpirationDate {
            get {
                return this.DriverLicenseExpirationDateField;
            }
            set {
                if ((this.DriverLicenseExpirationDateField.Equals(value) != true)) {
                    this.DriverLicenseExpirationDateField = value;
                    this.RaisePropertyChanged("DriverLicenseExpirationDate");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=7)]
        public string PersonGivenName {
            get {
                return this.PersonGivenNameField;
            }
            set {
                if ((object.ReferenceEquals(this.PersonGivenNameField, value) != true)) {
                    this.PersonGivenNameField = value;
                    this.RaisePropertyChanged("PersonGivenName");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=8)]
        public string PersonMiddleName {
            get {
                return this.PersonMiddleNameField;
            }
            set {
                if ((object.ReferenceEquals(this.PersonMiddleNameField, value) != true)) {
                    this.PersonMiddleNameField = value;
                    this.RaisePropertyChanged("PersonMiddleName");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=9)]
        public string PersonSurName {
            get {
                return this.PersonSurNameField;
            }
            set {
                if ((object.ReferenceEquals(this.PersonSurNameField, value) != true)) {
                    this.PersonSurNameField = value;
                    this.RaisePropertyChanged("PersonSurName");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=10)]
        public string PersonNameSuffixText {
            get {
                return this.PersonNameSuffixTextField;
            }
            set {
                if ((object.ReferenceEquals(this.PersonNameSuffixTextField, value) != true)) {
                    this.PersonNameSuffixTextField = value;
                    this.RaisePropertyChanged("PersonNameSuffixText");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=11)]
        public System.DateTime PersonBirthDate {
            get {
                return this.PersonBirthDateField;
            }
            set {
                if ((this.PersonBirthDateField.Equals(value) != true)) {
                    this.PersonBirthDateField = value;
                    this.RaisePropertyChanged("PersonBirthDate");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=12)]
        public string PersonSexCode {
            get {
                return this.PersonSexCodeField;
            }
            set {
                if ((object.ReferenceEquals(this.PersonSexCodeField, value) != true)) {
                    this.PersonSexCodeField = value;
                    this.RaisePropertyChanged("PersonSexCode");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=13)]
        public string PersonEyeColorCode {
            get {
                return this.PersonEyeColorCodeField;
            }
            set {
                if ((object.ReferenceEquals(this.PersonEyeColorCodeField, value) != true)) {
                    this.PersonEyeColorCodeField = value;
                    this.RaisePropertyChanged("PersonEyeColorCode");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=14)]
        public int PersonHeightMeasure {
            get {
                return this.PersonHeightMeasureField;
            }
            set {
                if ((this.PersonHeightMeasureField.Equals(value) != true)) {
                    this.PersonHeightMeasureField = value;
                    this.RaisePropertyChanged("PersonHeightMeasure");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=15)]
        public int PersonWeightMeasure {
            get {
                return this.PersonWeightMeasureField;
            }
            set {
                if ((this.PersonWeightMeasureField.Equals(value) != true)) {
                    this.PersonWeightMeasureField = value;
                    this.RaisePropertyChanged("PersonWeightMeasure");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=16)]
        public string AddressDeliveryPointText {
            get {
                return this.AddressDeliveryPointTextField;
            }
            set {
                if ((object.ReferenceEquals(this.AddressDeliveryPointTextField, value) != true)) {
                    this.AddressDeliveryPointTextField = value;
                    this.RaisePropertyChanged("AddressDeliveryPointText");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=17)]
        public string LocationCityName {
            get {
                return this.LocationCityNameField;
            }
            set {
                if ((object.ReferenceEquals(this.LocationCityNameField, value) != true)) {
                    this.LocationCityNameField = value;
                    this.RaisePropertyChanged("LocationCityName");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=18)]
        public string LocationStateUSPostalServiceCode {
            get {
                return this.LocationStateUSPostalServiceCodeField;
            }
            set {
                if ((object.ReferenceEquals(this.LocationStateUSPostalServiceCodeField, value) != true)) {
                    this.LocationStateUSPostalServiceCodeField = value;
                    this.RaisePropertyChanged("LocationStateUSPostalServiceCode");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=19)]
        public string LocationPostalCode {
            get {
                return this.LocationPostalCodeField;
            }
            set {
                if ((object.ReferenceEquals(this.LocationPostalCodeField, value) != true)) {
                    this.LocationPostalCodeField = value;
                    this.RaisePropertyChanged("LocationPostalCode");
                }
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
