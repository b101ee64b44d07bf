namespace Renrotec.PaymentProcessor.MPPGv3WebServices {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ProcessEncryptedManualEntryRequest", Namespace="http://schemas.datacontract.org/2004/07/MPPGv3WS.Core")]
    public partial class ProcessEncryptedManualEntryRequest : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Collections.Generic.KeyValuePair<string, string>[] AdditionalRequestDataField;
        
        private Authentication AuthenticationField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CustomerTransactionIDField;
        
        private EncryptedManualEntryInput EncryptedManualEntryInputField;
        
        private TransactionInput TransactionInputField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.KeyValuePair<string, string>[] AdditionalRequestData {
            get {
                return this.AdditionalRequestDataField;
            }
            set {
                if ((object.ReferenceEquals(this.AdditionalRequestDataField, value) != true)) {
                    this.AdditionalRequestDataField = value;
                    this.RaisePropertyChanged("AdditionalRequestData");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public Authentication Authentication {
            get {
                return this.AuthenticationField;
            }
            set {
                if ((object.ReferenceEquals(this.AuthenticationField, value) != true)) {
                    this.AuthenticationField = value;
                    this.RaisePropertyChanged("Authentication");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CustomerTransactionID {
            get {
                return this.CustomerTransactionIDField;
            }
            set {
                if ((object.ReferenceEquals(this.CustomerTransactionIDField, value) != true)) {
                    this.CustomerTransactionIDField = value;
                    this.RaisePropertyChanged("CustomerTransactionID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public EncryptedManualEntryInput EncryptedManualEntryInput {
            get {
                return this.EncryptedManualEntryInputField;
            }
            set {
                if ((object.ReferenceEquals(this.EncryptedManualEntryInputField, value) != true)) {
                    this.EncryptedManualEntryInputField = value;
                    this.RaisePropertyChanged("EncryptedManualEntryInput");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public TransactionInput TransactionInput {
            get {
                return this.TransactionInputField;
            }
            set {
                if ((object.ReferenceEquals(this.TransactionInputField, value) != true)) {
                    this.TransactionInputField = value;
                    this.RaisePropertyChanged("TransactionInput");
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Runtime.Serialization.DataContractAttribute(Name="EncryptedManualEntryInput", Namespace="http://schemas.datacontract.org/2004/07/MPPGv3WS.Core")]
    public partial class EncryptedManualEntryInput : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private string EncryptedDataField;
        
        private string KSNField;
        
        private KeyVariant KeyVariantField;
        
        private int NumberOfPaddedBytesField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string EncryptedData {
            get {
                return this.EncryptedDataField;
            }
            set {
                if ((object.ReferenceEquals(this.EncryptedDataField, value) != true)) {
                    this.EncryptedDataField = value;
                    this.RaisePropertyChanged("EncryptedData");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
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
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public KeyVariant KeyVariant {
            get {
                return this.KeyVariantField;
            }
            set {
                if ((this.KeyVariantField.Equals(value) != true)) {
                    this.KeyVariantField = value;
                    this.RaisePropertyChanged("KeyVariant");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public int NumberOfPaddedBytes {
            get {
                return this.NumberOfPaddedBytesField;
            }
            set {
                if ((this.NumberOfPaddedBytesField.Equals(value) != true)) {
                    this.NumberOfPaddedBytesField = value;
                    this.RaisePropertyChanged("NumberOfPaddedBytes");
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ProcessEncryptedManualEntryResponse", Namespace="http://schemas.datacontract.org/2004/07/MPPGv3WS.Core")]
    public partial class ProcessEncryptedManualEntryResponse : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CustomerTransactionIDField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private MPPGv3WSFault MPPGv3WSFaultField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MagTranIDField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private TransactionOutput TransactionOutputField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TransactionUTCTimestampField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CustomerTransactionID {
            get {
                return this.CustomerTransactionIDField;
            }
            set {
                if ((object.ReferenceEquals(this.CustomerTransactionIDField, value) != true)) {
                    this.CustomerTransactionIDField = value;
                    this.RaisePropertyChanged("CustomerTransactionID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public MPPGv3WSFault MPPGv3WSFault {
            get {
                return this.MPPGv3WSFaultField;
            }
            set {
                if ((object.ReferenceEquals(this.MPPGv3WSFaultField, value) != true)) {
                    this.MPPGv3WSFaultField = value;
                    this.RaisePropertyChanged("MPPGv3WSFault");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string MagTranID {
            get {
                return this.MagTranIDField;
            }
            set {
                if ((object.ReferenceEquals(this.MagTranIDField, value) != true)) {
                    this.MagTranIDField = value;
                    this.RaisePropertyChanged("MagTranID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public TransactionOutput TransactionOutput {
            get {
                return this.TransactionOutputField;
            }
            set {
                if ((object.ReferenceEquals(this.TransactionOutputField, value) != true)) {
                    this.TransactionOutputField = value;
                    this.RaisePropertyChanged("TransactionOutput");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string TransactionUTCTimestamp {
            get {
                return this.TransactionUTCTimestampField;
            }
            set {
                if ((object.ReferenceEquals(this.TransactionUTCTimestampField, value) != true)) {
                    this.TransactionUTCTimestampField = value;
                    this.RaisePropertyChanged("TransactionUTCTimestamp");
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ProcessKeyPadEntryRequest", Namespace="http://schemas.datacontract.org/2004/07/MPPGv3WS.Core")]
    public partial class ProcessKeyPadEntryRequest : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Collections.Generic.KeyValuePair<string, string>[] AdditionalRequestDataField;
        
        private Authentication AuthenticationField;
        
        private CardSwipeInput CardSwipeInputField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CustomerTransactionIDField;
        
        private TransactionInput TransactionInputField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.KeyValuePair<string, string>[] AdditionalRequestData {
            get {
                return this.AdditionalRequestDataField;
            }
            set {
                if ((object.ReferenceEquals(this.AdditionalRequestDataField, value) != true)) {
                    this.AdditionalRequestDataField = value;
                    this.RaisePropertyChanged("AdditionalRequestData");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public Authentication Authentication {
            get {
                return this.AuthenticationField;
            }
            set {
                if ((object.ReferenceEquals(this.AuthenticationField, value) != true)) {
                    this.AuthenticationField = value;
                    this.RaisePropertyChanged("Authentication");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public CardSwipeInput CardSwipeInput {
            get {
                return this.CardSwipeInputField;
            }
            set {
                if ((object.ReferenceEquals(this.CardSwipeInputField, value) != true)) {
                    this.CardSwipeInputField = value;
                    this.RaisePropertyChanged("CardSwipeInput");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CustomerTransactionID {
            get {
                return this.CustomerTransactionIDField;
            }
            set {
                if ((object.ReferenceEquals(this.CustomerTransactionIDField, value) != true)) {
                    this.CustomerTransactionIDField = value;
                    this.RaisePropertyChanged("CustomerTransactionID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public TransactionInput TransactionInput {
            get {
                return this.TransactionInputField;
            }
            set {
                if ((object.ReferenceEquals(this.TransactionInputField, value) != true)) {
                    this.TransactionInputField = value;
                    this.RaisePropertyChanged("TransactionInput");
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
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class MPPGv3ServiceClient : System.ServiceModel.ClientBase<IMPPGv3Service>, IMPPGv3Service {
        
        public MPPGv3ServiceClient() {
        }
        
        public MPPGv3ServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public MPPGv3ServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public MPPGv3ServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public MPPGv3ServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public ProcessCardSwipeResponse[] ProcessCardSwipe(ProcessCardSwipeRequest[] ProcessCardSwipeRequests) {
            return base.Channel.ProcessCardSwipe(ProcessCardSwipeRequests);
        }
        
        public System.Threading.Tasks.Task<ProcessCardSwipeResponse[]> ProcessCardSwipeAsync(ProcessCardSwipeRequest[] ProcessCardSwipeRequests) {
            return base.Channel.ProcessCardSwipeAsync(ProcessCardSwipeRequests);
        }
        
        public ProcessEMVSREDResponse[] ProcessEMVSRED(ProcessEMVSREDRequest[] ProcessEMVSREDRequests) {
            return base.Channel.ProcessEMVSRED(ProcessEMVSREDRequests);
        }
        
        public System.Threading.Tasks.Task<ProcessEMVSREDResponse[]> ProcessEMVSREDAsync(ProcessEMVSREDRequest[] ProcessEMVSREDRequests) {
            return base.Channel.ProcessEMVSREDAsync(ProcessEMVSREDRequests);
        }
        
        public ProcessReferenceIDResponse[] ProcessReferenceID(ProcessReferenceIDRequest[] ProcessReferenceIDRequests) {
            return base.Channel.ProcessReferenceID(ProcessReferenceIDRequests);
        }
        
        public System.Threading.Tasks.Task<ProcessReferenceIDResponse[]> ProcessReferenceIDAsync(ProcessReferenceIDRequest[] ProcessReferenceIDRequests) {
            return base.Channel.ProcessReferenceIDAsync(ProcessReferenceIDRequests);
        }
        
        public ProcessManualEntryResponse[] ProcessManualEntry(ProcessManualEntryRequest[] ProcessManualEntryRequests) {
            return base.Channel.ProcessManualEntry(ProcessManualEntryRequests);
        }
        
        public System.Threading.Tasks.Task<ProcessManualEntryResponse[]> ProcessManualEntryAsync(ProcessManualEntryRequest[] ProcessManualEntryRequests) {
            return base.Channel.ProcessManualEntryAsync(ProcessManualEntryRequests);
        }
        
        public ProcessTokenResponse[] ProcessToken(ProcessTokenRequest[] ProcessTokenRequests) {
            return base.Channel.ProcessToken(ProcessTokenRequests);
        }
        
        public System.Threading.Tasks.Task<ProcessTokenResponse[]> ProcessTokenAsync(ProcessTokenRequest[] ProcessTokenRequests) {
            return base.Channel.ProcessTokenAsync(ProcessTokenRequests);
        }
        
        public ProcessEncryptedManualEntryResponse[] ProcessEncryptedManualEntry(ProcessEncryptedManualEntryRequest[] ProcessEncryptedManualEntryRequests) {
            return base.Channel.ProcessEncryptedManualEntry(ProcessEncryptedManualEntryRequests);
        }
        
        public System.Threading.Tasks.Task<ProcessEncryptedManualEntryResponse[]> ProcessEncryptedManualEntryAsync(ProcessEncryptedManualEntryRequest[] ProcessEncryptedManualEntryRequests) {
            return base.Channel.ProcessEncryptedManualEntryAsync(ProcessEncryptedManualEntryRequests);
        }
        
        public ProcessKeyPadEntryResponse[] ProcessKeyPadEntry(ProcessKeyPadEntryRequest[] ProcessKeyPadEntryRequests) {
            return base.Channel.ProcessKeyPadEntry(ProcessKeyPadEntryRequests);
        }
        
        public System.Threading.Tasks.Task<ProcessKeyPadEntryResponse[]> ProcessKeyPadEntryAsync(ProcessKeyPadEntryRequest[] ProcessKeyPadEntryRequests) {
            return base.Channel.ProcessKeyPadEntryAsync(ProcessKeyPadEntryRequests);
        }
    }
}
