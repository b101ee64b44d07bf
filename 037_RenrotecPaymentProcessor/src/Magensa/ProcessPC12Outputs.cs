namespace Renrotec.PaymentProcessor.Magensa {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="ProcessPC12Outputs", Namespace="http://www.magensa.net/")]
    public partial class ProcessPC12Outputs : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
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
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=8)]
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
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=9)]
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
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=10)]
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
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=11)]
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
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=12)]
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
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=13)]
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
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=14)]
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
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=15)]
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
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=16)]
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

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Order = 17)]
        public string AuthAmount
        {
            get
            {
                return this.AuthAmountField;
            }
            set
            {
                if ((object.ReferenceEquals(this.AuthAmountField, value) != true))
                {
                    this.AuthAmountField = value;
                    this.RaisePropertyChanged("AuthAmount");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Order = 18)]
        public string OriginalAmount
        {
            get
            {
                return this.OriginalAmountField;
            }
            set
            {
                if ((object.ReferenceEquals(this.OriginalAmountField, value) != true))
                {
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
}
