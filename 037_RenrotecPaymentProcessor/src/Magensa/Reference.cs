namespace Renrotec.PaymentProcessor.Magensa {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="GetPCode10Inputs", Namespace="http://www.magensa.net/")]
    [System.SerializableAttribute()]
    public partial class GetPCode10Inputs : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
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
        private string DeviceSNField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PayToField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DollarLimitField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PCExpDaysField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PINField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string EmailField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string BTNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string BTAddr1Field;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string BTAddr2Field;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string BTCityField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string BTStateField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string BTZipField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string STNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string STAddr1Field;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string STAddr2Field;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string STCityField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string STStateField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string STZipField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CommentsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string UsernameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PasswordField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string RTNField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string BankAcctNumField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string BankNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string AuthValue1Field;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string AuthValue2Field;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string AuthValue3Field;

        [System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false)]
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

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false)]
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

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false)]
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

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false)]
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

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=4)]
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

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=5)]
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

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=6)]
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

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=7)]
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

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=8)]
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

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=9)]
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

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=10)]
        public string DeviceSN {
            get {
                return this.DeviceSNField;
            }
            set {
                if ((object.ReferenceEquals(this.DeviceSNField, value) != true)) {
                    this.DeviceSNField = value;
                    this.RaisePropertyChanged("DeviceSN");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=11)]
        public string PayTo {
            get {
                return this.PayToField;
            }
            set {
                if ((object.ReferenceEquals(this.PayToField, value) != true)) {
                    this.PayToField = value;
                    this.RaisePropertyChanged("PayTo");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=12)]
        public string DollarLimit {
            get {
                return this.DollarLimitField;
            }
            set {
                if ((object.ReferenceEquals(this.DollarLimitField, value) != true)) {
                    this.DollarLimitField = value;
                    this.RaisePropertyChanged("DollarLimit");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=13)]
        public string PCExpDays {
            get {
                return this.PCExpDaysField;
            }
            set {
                if ((object.ReferenceEquals(this.PCExpDaysField, value) != true)) {
                    this.PCExpDaysField = value;
                    this.RaisePropertyChanged("PCExpDays");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=14)]
        public string PIN {
            get {
                return this.PINField;
            }
            set {
                if ((object.ReferenceEquals(this.PINField, value) != true)) {
                    this.PINField = value;
                    this.RaisePropertyChanged("PIN");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=15)]
        public string Email {
            get {
                return this.EmailField;
            }
            set {
                if ((object.ReferenceEquals(this.EmailField, value) != true)) {
                    this.EmailField = value;
                    this.RaisePropertyChanged("Email");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=16)]
        public string BTName {
            get {
                return this.BTNameField;
            }
            set {
                if ((object.ReferenceEquals(this.BTNameField, value) != true)) {
                    this.BTNameField = value;
                    this.RaisePropertyChanged("BTName");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=17)]
        public string BTAddr1 {
            get {
                return this.BTAddr1Field;
            }
            set {
                if ((object.ReferenceEquals(this.BTAddr1Field, value) != true)) {
                    this.BTAddr1Field = value;
                    this.RaisePropertyChanged("BTAddr1");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=18)]
        public string BTAddr2 {
            get {
                return this.BTAddr2Field;
            }
            set {
                if ((object.ReferenceEquals(this.BTAddr2Field, value) != true)) {
                    this.BTAddr2Field = value;
                    this.RaisePropertyChanged("BTAddr2");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=19)]
        public string BTCity {
            get {
                return this.BTCityField;
            }
            set {
                if ((object.ReferenceEquals(this.BTCityField, value) != true)) {
                    this.BTCityField = value;
                    this.RaisePropertyChanged("BTCity");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=20)]
        public string BTState {
            get {
                return this.BTStateField;
            }
            set {
                if ((object.ReferenceEquals(this.BTStateField, value) != true)) {
                    this.BTStateField = value;
                    this.RaisePropertyChanged("BTState");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=21)]
        public string BTZip {
            get {
                return this.BTZipField;
            }
            set {
                if ((object.ReferenceEquals(this.BTZipField, value) != true)) {
                    this.BTZipField = value;
                    this.RaisePropertyChanged("BTZip");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=22)]
        public string STName {
            get {
                return this.STNameField;
            }
            set {
                if ((object.ReferenceEquals(this.STNameField, value) != true)) {
                    this.STNameField = value;
                    this.RaisePropertyChanged("STName");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=23)]
        public string STAddr1 {
            get {
                return this.STAddr1Field;
            }
            set {
                if ((object.ReferenceEquals(this.STAddr1Field, value) != true)) {
                    this.STAddr1Field = value;
                    this.RaisePropertyChanged("STAddr1");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=24)]
        public string STAddr2 {
            get {
                return this.STAddr2Field;
            }
            set {
                if ((object.ReferenceEquals(this.STAddr2Field, value) != true)) {
                    this.STAddr2Field = value;
                    this.RaisePropertyChanged("STAddr2");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=25)]
        public string STCity {
            get {
                return this.STCityField;
            }
            set {
                if ((object.ReferenceEquals(this.STCityField, value) != true)) {
                    this.STCityField = value;
                    this.RaisePropertyChanged("STCity");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=26)]
        public string STState {
            get {
                return this.STStateField;
            }
            set {
                if ((object.ReferenceEquals(this.STStateField, value) != true)) {
                    this.STStateField = value;
                    this.RaisePropertyChanged("STState");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=27)]
        public string STZip {
            get {
                return this.STZipField;
            }
            set {
                if ((object.ReferenceEquals(this.STZipField, value) != true)) {
                    this.STZipField = value;
                    this.RaisePropertyChanged("STZip");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=28)]
        public string Comments {
            get {
                return this.CommentsField;
            }
            set {
                if ((object.ReferenceEquals(this.CommentsField, value) != true)) {
                    this.CommentsField = value;
                    this.RaisePropertyChanged("Comments");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=29)]
        public string Username {
            get {
                return this.UsernameField;
            }
            set {
                if ((object.ReferenceEquals(this.UsernameField, value) != true)) {
                    this.UsernameField = value;
                    this.RaisePropertyChanged("Username");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=30)]
        public string Password {
            get {
                return this.PasswordField;
            }
            set {
                if ((object.ReferenceEquals(this.PasswordField, value) != true)) {
                    this.PasswordField = value;
                    this.RaisePropertyChanged("Password");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=31)]
        public string RTN {
            get {
                return this.RTNField;
            }
            set {
                if ((object.ReferenceEquals(this.RTNField, value) != true)) {
                    this.RTNField = value;
                    this.RaisePropertyChanged("RTN");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=32)]
        public string BankAcctNum {
            get {
                return this.BankAcctNumField;
            }
            set {
                if ((object.ReferenceEquals(this.BankAcctNumField, value) != true)) {
                    this.BankAcctNumField = value;
                    this.RaisePropertyChanged("BankAcctNum");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=33)]
        public string BankName {
            get {
                return this.BankNameField;
            }
            set {
                if ((object.ReferenceEquals(this.BankNameField, value) != true)) {
                    this.BankNameField = value;
                    this.RaisePropertyChanged("BankName");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=34)]
        public string AuthValue1 {
            get {
                return this.AuthValue1Field;
            }
            set {
                if ((object.ReferenceEquals(this.AuthValue1Field, value) != true)) {
                    this.AuthValue1Field = value;
                    this.RaisePropertyChanged("AuthValue1");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=35)]
        public string AuthValue2 {
            get {
                return this.AuthValue2Field;
            }
            set {
                if ((object.ReferenceEquals(this.AuthValue2Field, value) != true)) {
                    this.AuthValue2Field = value;
                    this.RaisePropertyChanged("AuthValue2");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=36)]
        public string AuthValue3 {
            get {
                return this.AuthValue3Field;
            }
            set {
                if ((object.ReferenceEquals(this.AuthValue3Field, value) != true)) {
                    this.AuthValue3Field = value;
                    this.RaisePropertyChanged("AuthValue3");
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
    [System.Runtime.Serialization.DataContractAttribute(Name="GetPCode10Outputs", Namespace="http://www.magensa.net/")]
    [System.SerializableAttribute()]
    public partial class GetPCode10Outputs : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string StatusMsgField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string StatusCodeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PCodeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ScoreField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MPDaysField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MPCountField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MPRegByField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MagensaIDField;

        [System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false)]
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

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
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

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string PCode {
            get {
                return this.PCodeField;
            }
            set {
                if ((object.ReferenceEquals(this.PCodeField, value) != true)) {
                    this.PCodeField = value;
                    this.RaisePropertyChanged("PCode");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public string Score {
            get {
                return this.ScoreField;
            }
            set {
                if ((object.ReferenceEquals(this.ScoreField, value) != true)) {
                    this.ScoreField = value;
                    this.RaisePropertyChanged("Score");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=4)]
        public string MPDays {
            get {
                return this.MPDaysField;
            }
            set {
                if ((object.ReferenceEquals(this.MPDaysField, value) != true)) {
                    this.MPDaysField = value;
                    this.RaisePropertyChanged("MPDays");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=5)]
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

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=6)]
        public string MPRegBy {
            get {
                return this.MPRegByField;
            }
            set {
                if ((object.ReferenceEquals(this.MPRegByField, value) != true)) {
                    this.MPRegByField = value;
                    this.RaisePropertyChanged("MPRegBy");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=7)]
        public string MagensaID {
            get {
                return this.MagensaIDField;
            }
            set {
                if ((object.ReferenceEquals(this.MagensaIDField, value) != true)) {
                    this.MagensaIDField = value;
                    this.RaisePropertyChanged("MagensaID");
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
    
    // A repeat of ProcessCS10Inputs in MagensaGateway.cs, which is built: that copy is the fuller (it adds ExtData, Pin, TransactionID).
#if MAGENSA_REFERENCE_PROCESSCS10INPUTS
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ProcessCS10Inputs", Namespace="http://www.magensa.net/")]
    [System.SerializableAttribute()]
    public partial class ProcessCS10Inputs : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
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

        [System.ComponentModel.BrowsableAttribute(false)]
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

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=6)]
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

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=7)]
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

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=8)]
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

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=9)]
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

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=10)]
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

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=11)]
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

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=12)]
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

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=13)]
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

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=14)]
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

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=15)]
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

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=16)]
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

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=17)]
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
#endif
}
