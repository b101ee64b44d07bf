namespace Renrotec.PaymentProcessor.Magensa {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ProcessKE10Inputs", Namespace="http://www.magensa.net/")]
    [System.SerializableAttribute()]
    public partial class ProcessKE10Inputs : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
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
        private string PANField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CHNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CardExpDtField;
        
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
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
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
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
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
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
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
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=4)]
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
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=5)]
        public string PAN {
            get {
                return this.PANField;
            }
            set {
                if ((object.ReferenceEquals(this.PANField, value) != true)) {
                    this.PANField = value;
                    this.RaisePropertyChanged("PAN");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=6)]
        public string CHName {
            get {
                return this.CHNameField;
            }
            set {
                if ((object.ReferenceEquals(this.CHNameField, value) != true)) {
                    this.CHNameField = value;
                    this.RaisePropertyChanged("CHName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=7)]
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
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=8)]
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
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=9)]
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
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=10)]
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
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=11)]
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
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=12)]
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
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=13)]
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
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=14)]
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
    [System.Runtime.Serialization.DataContractAttribute(Name="ProcessDLDVKE10Outputs", Namespace="http://www.magensa.net/")]
    [System.SerializableAttribute()]
    public partial class ProcessDLDVKE10Outputs : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TransactionIDField;
        
        private System.DateTime TimestampField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string StatusCodeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string StatusMsgField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TransactionStatusField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TransactionMsgField;
        
        private bool DocumentCategoryMatchIndicatorField;
        
        private bool DriverLicenseNumberMatchIndicatorField;
        
        private bool DriverLicenseExpirationDateMatchIndicatorField;
        
        private bool PersonFirstNameMatchIndicatorField;
        
        private bool PersonMiddleNameMatchIndicatorField;
        
        private bool PersonLastNameMatchIndicatorField;
        
        private bool PersonNameSuffixMatchIndicatorField;
        
        private bool PersonBirthDateMatchIndicatorField;
        
        private bool PersonSexCodeMatchIndicatorField;
        
        private bool PersonEyeColorMatchIndicatorField;
        
        private bool PersonHeightMatchIndicatorField;
        
        private bool PersonWeightMatchIndicatorField;
        
        private bool AddressLine1MatchIndicatorField;
        
        private bool AddressLine2MatchIndicatorField;
        
        private bool AddressCityMatchIndicatorField;
        
        private bool AddressStateCodeMatchIndicatorField;
        
        private bool AddressZIP5MatchIndicatorField;
        
        private bool AddressZIP4MatchIndicatorField;
        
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
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=1)]
        public System.DateTime Timestamp {
            get {
                return this.TimestampField;
            }
            set {
                if ((this.TimestampField.Equals(value) != true)) {
                    this.TimestampField = value;
                    this.RaisePropertyChanged("Timestamp");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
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
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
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
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=4)]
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
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=5)]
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
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=6)]
        public bool DocumentCategoryMatchIndicator {
            get {
                return this.DocumentCategoryMatchIndicatorField;
            }
            set {
                if ((this.DocumentCategoryMatchIndicatorField.Equals(value) != true)) {
                    this.DocumentCategoryMatchIndicatorField = value;
                    this.RaisePropertyChanged("DocumentCategoryMatchIndicator");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=7)]
        public bool DriverLicenseNumberMatchIndicator {
            get {
                return this.DriverLicenseNumberMatchIndicatorField;
            }
            set {
                if ((this.DriverLicenseNumberMatchIndicatorField.Equals(value) != true)) {
                    this.DriverLicenseNumberMatchIndicatorField = value;
                    this.RaisePropertyChanged("DriverLicenseNumberMatchIndicator");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=8)]
        public bool DriverLicenseExpirationDateMatchIndicator {
            get {
                return this.DriverLicenseExpirationDateMatchIndicatorField;
            }
            set {
                if ((this.DriverLicenseExpirationDateMatchIndicatorField.Equals(value) != true)) {
                    this.DriverLicenseExpirationDateMatchIndicatorField = value;
                    this.RaisePropertyChanged("DriverLicenseExpirationDateMatchIndicator");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=9)]
        public bool PersonFirstNameMatchIndicator {
            get {
                return this.PersonFirstNameMatchIndicatorField;
            }
            set {
                if ((this.PersonFirstNameMatchIndicatorField.Equals(value) != true)) {
                    this.PersonFirstNameMatchIndicatorField = value;
                    this.RaisePropertyChanged("PersonFirstNameMatchIndicator");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=10)]
        public bool PersonMiddleNameMatchIndicator {
            get {
                return this.PersonMiddleNameMatchIndicatorField;
            }
            set {
                if ((this.PersonMiddleNameMatchIndicatorField.Equals(value) != true)) {
                    this.PersonMiddleNameMatchIndicatorField = value;
                    this.RaisePropertyChanged("PersonMiddleNameMatchIndicator");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=11)]
        public bool PersonLastNameMatchIndicator {
            get {
                return this.PersonLastNameMatchIndicatorField;
            }
            set {
                if ((this.PersonLastNameMatchIndicatorField.Equals(value) != true)) {
                    this.PersonLastNameMatchIndicatorField = value;
                    this.RaisePropertyChanged("PersonLastNameMatchIndicator");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=12)]
        public bool PersonNameSuffixMatchIndicator {
            get {
                return this.PersonNameSuffixMatchIndicatorField;
            }
            set {
                if ((this.PersonNameSuffixMatchIndicatorField.Equals(value) != true)) {
                    this.PersonNameSuffixMatchIndicatorField = value;
                    this.RaisePropertyChanged("PersonNameSuffixMatchIndicator");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=13)]
        public bool PersonBirthDateMatchIndicator {
            get {
                return this.PersonBirthDateMatchIndicatorField;
            }
            set {
                if ((this.PersonBirthDateMatchIndicatorField.Equals(value) != true)) {
                    this.PersonBirthDateMatchIndicatorField = value;
                    this.RaisePropertyChanged("PersonBirthDateMatchIndicator");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=14)]
        public bool PersonSexCodeMatchIndicator {
            get {
                return this.PersonSexCodeMatchIndicatorField;
            }
            set {
                if ((this.PersonSexCodeMatchIndicatorField.Equals(value) != true)) {
                    this.PersonSexCodeMatchIndicatorField = value;
                    this.RaisePropertyChanged("PersonSexCodeMatchIndicator");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=15)]
        public bool PersonEyeColorMatchIndicator {
            get {
                return this.PersonEyeColorMatchIndicatorField;
            }
            set {
                if ((this.PersonEyeColorMatchIndicatorField.Equals(value) != true)) {
                    this.PersonEyeColorMatchIndicatorField = value;
                    this.RaisePropertyChanged("PersonEyeColorMatchIndicator");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=16)]
        public bool PersonHeightMatchIndicator {
            get {
                return this.PersonHeightMatchIndicatorField;
            }
            set {
                if ((this.PersonHeightMatchIndicatorField.Equals(value) != true)) {
                    this.PersonHeightMatchIndicatorField = value;
                    this.RaisePropertyChanged("PersonHeightMatchIndicator");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=17)]
        public bool PersonWeightMatchIndicator {
            get {
                return this.PersonWeightMatchIndicatorField;
            }
            set {
                if ((this.PersonWeightMatchIndicatorField.Equals(value) != true)) {
                    this.PersonWeightMatchIndicatorField = value;
                    this.RaisePropertyChanged("PersonWeightMatchIndicator");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=18)]
        public bool AddressLine1MatchIndicator {
            get {
                return this.AddressLine1MatchIndicatorField;
            }
            set {
                if ((this.AddressLine1MatchIndicatorField.Equals(value) != true)) {
                    this.AddressLine1MatchIndicatorField = value;
                    this.RaisePropertyChanged("AddressLine1MatchIndicator");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=19)]
        public bool AddressLine2MatchIndicator {
            get {
                return this.AddressLine2MatchIndicatorField;
            }
            set {
                if ((this.AddressLine2MatchIndicatorField.Equals(value) != true)) {
                    this.AddressLine2MatchIndicatorField = value;
                    this.RaisePropertyChanged("AddressLine2MatchIndicator");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=20)]
        public bool AddressCityMatchIndicator {
            get {
                return this.AddressCityMatchIndicatorField;
            }
            set {
                if ((this.AddressCityMatchIndicatorField.Equals(value) != true)) {
                    this.AddressCityMatchIndicatorField = value;
                    this.RaisePropertyChanged("AddressCityMatchIndicator");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=21)]
        public bool AddressStateCodeMatchIndicator {
            get {
                return this.AddressStateCodeMatchIndicatorField;
            }
            set {
                if ((this.AddressStateCodeMatchIndicatorField.Equals(value) != true)) {
                    this.AddressStateCodeMatchIndicatorField = value;
                    this.RaisePropertyChanged("AddressStateCodeMatchIndicator");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=22)]
        public bool AddressZIP5MatchIndicator {
            get {
                return this.AddressZIP5MatchIndicatorField;
            }
            set {
                if ((this.AddressZIP5MatchIndicatorField.Equals(value) != true)) {
                    this.AddressZIP5MatchIndicatorField = value;
                    this.RaisePropertyChanged("AddressZIP5MatchIndicator");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=23)]
        public bool AddressZIP4MatchIndicator {
            get {
                return this.AddressZIP4MatchIndicatorField;
            }
            set {
                if ((this.AddressZIP4MatchIndicatorField.Equals(value) != true)) {
                    this.AddressZIP4MatchIndicatorField = value;
                    this.RaisePropertyChanged("AddressZIP4MatchIndicator");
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
    [System.Runtime.Serialization.DataContractAttribute(Name="ProcessKE10Outputs", Namespace="http://www.magensa.net/")]
    [System.SerializableAttribute()]
    public partial class ProcessKE10Outputs : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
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
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false)]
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
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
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
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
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
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=4)]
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
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=5)]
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
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=6)]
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
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=7)]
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
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
