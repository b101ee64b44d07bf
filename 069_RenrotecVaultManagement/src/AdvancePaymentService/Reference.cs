namespace Renrotec.VaultManagement.AdvancePaymentService {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="TransactionRequest", Namespace="http://schemas.datacontract.org/2004/07/Renrotec.Vault.Application.AdvancedPaymentA" +
        "pp.Data")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Renrotec.VaultManagement.AdvancePaymentService.DebitRequest))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Renrotec.VaultManagement.AdvancePaymentService.VoidRequest))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Renrotec.VaultManagement.AdvancePaymentService.CreditRequest))]
    [System.SerializableAttribute()]
    public class TransactionRequest : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime BusinessDateField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Guid SessionIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Guid SiteIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Guid TransactionRequestIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Guid VaultIdField;
        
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
        public System.DateTime BusinessDate {
            get {
                return this.BusinessDateField;
            }
            set {
                if ((this.BusinessDateField.Equals(value) != true)) {
                    this.BusinessDateField = value;
                    this.RaisePropertyChanged("BusinessDate");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid SessionId {
            get {
                return this.SessionIdField;
            }
            set {
                if ((this.SessionIdField.Equals(value) != true)) {
                    this.SessionIdField = value;
                    this.RaisePropertyChanged("SessionId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid SiteId {
            get {
                return this.SiteIdField;
            }
            set {
                if ((this.SiteIdField.Equals(value) != true)) {
                    this.SiteIdField = value;
                    this.RaisePropertyChanged("SiteId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid TransactionRequestId {
            get {
                return this.TransactionRequestIdField;
            }
            set {
                if ((this.TransactionRequestIdField.Equals(value) != true)) {
                    this.TransactionRequestIdField = value;
                    this.RaisePropertyChanged("TransactionRequestId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid VaultId {
            get {
                return this.VaultIdField;
            }
            set {
                if ((this.VaultIdField.Equals(value) != true)) {
                    this.VaultIdField = value;
                    this.RaisePropertyChanged("VaultId");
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
    
    /// <summary>
    /// A request to debit a vault
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="DebitRequest", Namespace="http://schemas.datacontract.org/2004/07/Renrotec.Vault.Application.AdvancedPaymentA" +
        "pp.Data")]
    [System.SerializableAttribute()]
    public class DebitRequest : Renrotec.VaultManagement.AdvancePaymentService.TransactionRequest {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Guid CheckIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Guid ObjectIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private decimal RequestedAmountField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid CheckId {
            get {
                return this.CheckIdField;
            }
            set {
                if ((this.CheckIdField.Equals(value) != true)) {
                    this.CheckIdField = value;
                    this.RaisePropertyChanged("CheckId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid ObjectId {
            get {
                return this.ObjectIdField;
            }
            set {
                if ((this.ObjectIdField.Equals(value) != true)) {
                    this.ObjectIdField = value;
                    this.RaisePropertyChanged("ObjectId");
                }
            }
        }
        
        /// <summary>
        /// The amount of the update to the vault's balance.  This value should always be positive.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public decimal RequestedAmount {
            get {
                return this.RequestedAmountField;
            }
            set {
                if ((this.RequestedAmountField.Equals(value) != true)) {
                    this.RequestedAmountField = value;
                    this.RaisePropertyChanged("RequestedAmount");
                }
            }
        }
    }
    
    /// <summary>
    /// A Request to void an existing transaction
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="VoidRequest", Namespace="http://schemas.datacontract.org/2004/07/Renrotec.Vault.Application.AdvancedPaymentA" +
        "pp.Data")]
    [System.SerializableAttribute()]
    public class VoidRequest : Renrotec.VaultManagement.AdvancePaymentService.TransactionRequest {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Guid TransactionIdField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid TransactionId {
            get {
                return this.TransactionIdField;
            }
            set {
                if ((this.TransactionIdField.Equals(value) != true)) {
                    this.TransactionIdField = value;
                    this.RaisePropertyChanged("TransactionId");
                }
            }
        }
    }
    
    /// <summary>
    /// A request to credit a vault
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="CreditRequest", Namespace="http://schemas.datacontract.org/2004/07/Renrotec.Vault.Application.AdvancedPaymentA" +
        "pp.Data")]
    [System.SerializableAttribute()]
    public class CreditRequest : Renrotec.VaultManagement.AdvancePaymentService.TransactionRequest {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Guid CheckIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Guid ObjectIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private decimal RequestedAmountField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid CheckId {
            get {
                return this.CheckIdField;
            }
            set {
                if ((this.CheckIdField.Equals(value) != true)) {
                    this.CheckIdField = value;
                    this.RaisePropertyChanged("CheckId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid ObjectId {
            get {
                return this.ObjectIdField;
            }
            set {
                if ((this.ObjectIdField.Equals(value) != true)) {
                    this.ObjectIdField = value;
                    this.RaisePropertyChanged("ObjectId");
                }
            }
        }
        
        /// <summary>
        /// This value should always be positive
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public decimal RequestedAmount {
            get {
                return this.RequestedAmountField;
            }
            set {
                if ((this.RequestedAmountField.Equals(value) != true)) {
                    this.RequestedAmountField = value;
                    this.RaisePropertyChanged("RequestedAmount");
                }
            }
        }
    }
}
