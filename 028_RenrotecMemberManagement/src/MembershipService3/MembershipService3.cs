namespace Renrotec.MemberManagement.MembershipService3 {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="CardTransactionResult", Namespace="http://schemas.vendor.example/2014/01/CyvoFen.DataService")]
    [System.SerializableAttribute()]
    internal partial class CardTransactionResult : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string AuthorizationCodeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private CardBalances CardBalancesField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ErrorMessageField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool FullyAuthorizedField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool PartiallyAuthorizedField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Collections.Generic.List<ProgramEnrollmentChange> ProgramEnrollmentChangesField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ReferenceCodeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<decimal> StoredValueBalanceChangeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Guid TransactionIdField;
        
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
        internal string AuthorizationCode {
            get {
                return this.AuthorizationCodeField;
            }
            set {
                if ((object.ReferenceEquals(this.AuthorizationCodeField, value) != true)) {
                    this.AuthorizationCodeField = value;
                    this.RaisePropertyChanged("AuthorizationCode");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal CardBalances CardBalances {
            get {
                return this.CardBalancesField;
            }
            set {
                if ((object.ReferenceEquals(this.CardBalancesField, value) != true)) {
                    this.CardBalancesField = value;
                    this.RaisePropertyChanged("CardBalances");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string ErrorMessage {
            get {
                return this.ErrorMessageField;
            }
            set {
                if ((object.ReferenceEquals(this.ErrorMessageField, value) != true)) {
                    this.ErrorMessageField = value;
                    this.RaisePropertyChanged("ErrorMessage");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal bool FullyAuthorized {
            get {
                return this.FullyAuthorizedField;
            }
            set {
                if ((this.FullyAuthorizedField.Equals(value) != true)) {
                    this.FullyAuthorizedField = value;
                    this.RaisePropertyChanged("FullyAuthorized");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal bool PartiallyAuthorized {
            get {
                return this.PartiallyAuthorizedField;
            }
            set {
                if ((this.PartiallyAuthorizedField.Equals(value) != true)) {
                    this.PartiallyAuthorizedField = value;
                    this.RaisePropertyChanged("PartiallyAuthorized");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal System.Collections.Generic.List<ProgramEnrollmentChange> ProgramEnrollmentChanges {
            get {
                return this.ProgramEnrollmentChangesField;
            }
            set {
                if ((object.ReferenceEquals(this.ProgramEnrollmentChangesField, value) != true)) {
                    this.ProgramEnrollmentChangesField = value;
                    this.RaisePropertyChanged("ProgramEnrollmentChanges");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string ReferenceCode {
            get {
                return this.ReferenceCodeField;
            }
            set {
                if ((object.ReferenceEquals(this.ReferenceCodeField, value) != true)) {
                    this.ReferenceCodeField = value;
                    this.RaisePropertyChanged("ReferenceCode");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal System.Nullable<decimal> StoredValueBalanceChange {
            get {
                return this.StoredValueBalanceChangeField;
            }
            set {
                if ((this.StoredValueBalanceChangeField.Equals(value) != true)) {
                    this.StoredValueBalanceChangeField = value;
                    this.RaisePropertyChanged("StoredValueBalanceChange");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal System.Guid TransactionId {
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
    [System.Runtime.Serialization.DataContractAttribute(Name="CardBalances", Namespace="http://schemas.vendor.example/2014/01/CyvoFen.DataService")]
    [System.SerializableAttribute()]
    internal partial class CardBalances : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool CardIsActiveField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CardNumberField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DescriptionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ErrorMessageField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Collections.Generic.List<ProgramEnrollment> ProgramEnrollmentsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<decimal> StoredValueBalanceField;
        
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
        internal bool CardIsActive {
            get {
                return this.CardIsActiveField;
            }
            set {
                if ((this.CardIsActiveField.Equals(value) != true)) {
                    this.CardIsActiveField = value;
                    this.RaisePropertyChanged("CardIsActive");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string CardNumber {
            get {
                return this.CardNumberField;
            }
            set {
                if ((object.ReferenceEquals(this.CardNumberField, value) != true)) {
                    this.CardNumberField = value;
                    this.RaisePropertyChanged("CardNumber");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string Description {
            get {
                return this.DescriptionField;
            }
            set {
                if ((object.ReferenceEquals(this.DescriptionField, value) != true)) {
                    this.DescriptionField = value;
                    this.RaisePropertyChanged("Description");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string ErrorMessage {
            get {
                return this.ErrorMessageField;
            }
            set {
                if ((object.ReferenceEquals(this.ErrorMessageField, value) != true)) {
                    this.ErrorMessageField = value;
                    this.RaisePropertyChanged("ErrorMessage");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal System.Collections.Generic.List<ProgramEnrollment> ProgramEnrollments {
            get {
                return this.ProgramEnrollmentsField;
            }
            set {
                if ((object.ReferenceEquals(this.ProgramEnrollmentsField, value) != true)) {
                    this.ProgramEnrollmentsField = value;
                    this.RaisePropertyChanged("ProgramEnrollments");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal System.Nullable<decimal> StoredValueBalance {
            get {
                return this.StoredValueBalanceField;
            }
            set {
                if ((this.StoredValueBalanceField.Equals(value) != true)) {
                    this.StoredValueBalanceField = value;
                    this.RaisePropertyChanged("StoredValueBalance");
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
    [System.Runtime.Serialization.DataContractAttribute(Name="ProgramEnrollmentChange", Namespace="http://schemas.vendor.example/2014/01/CyvoFen.DataService")]
    [System.SerializableAttribute()]
    internal partial class ProgramEnrollmentChange : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private decimal BalanceChangeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Guid ProgramIdField;
        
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
        internal decimal BalanceChange {
            get {
                return this.BalanceChangeField;
            }
            set {
                if ((this.BalanceChangeField.Equals(value) != true)) {
                    this.BalanceChangeField = value;
                    this.RaisePropertyChanged("BalanceChange");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal System.Guid ProgramId {
            get {
                return this.ProgramIdField;
            }
            set {
                if ((this.ProgramIdField.Equals(value) != true)) {
                    this.ProgramIdField = value;
                    this.RaisePropertyChanged("ProgramId");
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
    [System.Runtime.Serialization.DataContractAttribute(Name="ServiceHealth", Namespace="http://schemas.datacontract.org/2004/07/Renrotec.DataService.DistributedServices." +
        "Seedwork")]
    [System.SerializableAttribute()]
    internal partial class ServiceHealth : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsHealthyField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string VersionField;
        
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
        internal bool IsHealthy {
            get {
                return this.IsHealthyField;
            }
            set {
                if ((this.IsHealthyField.Equals(value) != true)) {
                    this.IsHealthyField = value;
                    this.RaisePropertyChanged("IsHealthy");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string Version {
            get {
                return this.VersionField;
            }
            set {
                if ((object.ReferenceEquals(this.VersionField, value) != true)) {
                    this.VersionField = value;
                    this.RaisePropertyChanged("Version");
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

namespace Renrotec.MemberManagement.MembershipService3 {
    using System.ServiceModel;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal partial class MembershipClient : System.ServiceModel.ClientBase<IMembership>, IMembership {
        
        public MembershipClient() {
        }
        
        public MembershipClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public MembershipClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public MembershipClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public MembershipClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public Customer GetCustomerByCustomerId(HeaderInfo headerInfo, System.Guid customerId) {
            return base.Channel.GetCustomerByCustomerId(headerInfo, customerId);
        }
        
        public Customer GetCustomerByAccountNumber(HeaderInfo headerInfo, string accountNumber) {
            return base.Channel.GetCustomerByAccountNumber(headerInfo, accountNumber);
        }
        
        public Customer GetCustomerByEmailAddress(HeaderInfo headerInfo, string emailAddress) {
            return base.Channel.GetCustomerByEmailAddress(headerInfo, emailAddress);
        }
        
        public Customer GetCustomerByEmailAddressAndPassword(HeaderInfo headerInfo, string emailAddress, string password) {
            return base.Channel.GetCustomerByEmailAddressAndPassword(headerInfo, emailAddress, password);
        }
        
        public Customer GetCustomerByCardNumber(HeaderInfo headerInfo, string cardNumber) {
            return base.Channel.GetCustomerByCardNumber(headerInfo, cardNumber);
        }
        
        public Customer GetCustomerByEncryptedTrackData(HeaderInfo headerInfo, EncryptedTrackData encryptedTrackData) {
            return base.Channel.GetCustomerByEncryptedTrackData(headerInfo, encryptedTrackData);
        }
        
        public Customer GetCustomerByCheckInCode(HeaderInfo headerInfo, string checkInCode) {
            return base.Channel.GetCustomerByCheckInCode(headerInfo, checkInCode);
        }
        
        public System.Collections.Generic.List<CustomerSummary> GetCustomersByPhoneNumber(HeaderInfo headerInfo, string phoneNumber) {
            return base.Channel.GetCustomersByPhoneNumber(headerInfo, phoneNumber);
        }
        
        public System.Collections.Generic.List<Customer> GetCustomersByPhoneNumber2(HeaderInfo headerInfo, string phoneNumber) {
            return base.Channel.GetCustomersByPhoneNumber2(headerInfo, phoneNumber);
        }
        
        public System.Collections.Generic.List<CustomerSummary> GetCustomersByLastName(HeaderInfo headerInfo, string lastName) {
            return base.Channel.GetCustomersByLastName(headerInfo, lastName);
        }
        
        public System.Collections.Generic.List<CustomerSummary> GetCustomersByUserName(HeaderInfo headerInfo, string userName) {
            return base.Channel.GetCustomersByUserName(headerInfo, userName);
        }
        
        public CouponUsageResult ValidateCouponUsage(HeaderInfo headerInfo, string couponCode) {
            return base.Channel.ValidateCouponUsage(headerInfo, couponCode);
        }
        
        public CouponUsageResult ReportCouponUsage(HeaderInfo headerInfo, CouponRedemptionInfo couponRedemptionInfo) {
            return base.Channel.ReportCouponUsage(headerInfo, couponRedemptionInfo);
        }
        
        public CouponUsageResult VoidCouponUsage(HeaderInfo headerInfo, string checkNumber, string redemptionDate) {
            return base.Channel.VoidCouponUsage(headerInfo, checkNumber, redemptionDate);
        }
        
        public Customer CreateCustomer(HeaderInfo headerInfo, Customer customer, string password) {
            return base.Channel.CreateCustomer(headerInfo, customer, password);
        }
        
        public Customer UpdateCustomer(HeaderInfo headerInfo, Customer customer) {
            return base.Channel.UpdateCustomer(headerInfo, customer);
        }
        
        public void UpdateCustomerPassword(HeaderInfo headerInfo, System.Guid customerId, string currentPassword, string newPassword) {
            base.Channel.UpdateCustomerPassword(headerInfo, customerId, currentPassword, newPassword);
        }
        
        public void ResetCustomerPassword(string emailAddress, string resetCode, string newPassword) {
            base.Channel.ResetCustomerPassword(emailAddress, resetCode, newPassword);
        }
        
        public void RequestCustomerPasswordReset(string emailAddress) {
            base.Channel.RequestCustomerPasswordReset(emailAddress);
        }
        
        public void DeleteCustomer(HeaderInfo headerInfo, System.Guid customerId) {
            base.Channel.DeleteCustomer(headerInfo, customerId);
        }
        
        public Customer CheckInCustomer(HeaderInfo headerInfo, System.Guid customerId) {
            return base.Channel.CheckInCustomer(headerInfo, customerId);
        }
        
        public System.Collections.Generic.List<CardTransactionResult> AccrueRewards(HeaderInfo headerInfo, Check check) {
            return base.Channel.AccrueRewards(headerInfo, check);
        }
        
        public CardBalances ActivateOnly(HeaderInfo headerInfo, string cardNumber) {
            return base.Channel.ActivateOnly(headerInfo, cardNumber);
        }
        
        public CardBalances ActivateOnlyWithEncryptedTrackData(HeaderInfo headerInfo, EncryptedTrackData encryptedTrackData) {
            return base.Channel.ActivateOnlyWithEncryptedTrackData(headerInfo, encryptedTrackData);
        }
        
        public CardTransactionResult ActivateReward(HeaderInfo headerInfo, string cardNumber, System.Guid programId, decimal activateAmount) {
            return base.Channel.ActivateReward(headerInfo, cardNumber, programId, activateAmount);
        }
        
        public CardTransactionResult ActivateRewardWithEncryptedTrackData(HeaderInfo headerInfo, EncryptedTrackData encryptedTrackData, System.Guid programId, decimal activateAmount) {
            return base.Channel.ActivateRewardWithEncryptedTrackData(headerInfo, encryptedTrackData, programId, activateAmount);
        }
        
        public CardTransactionResult AddReward(HeaderInfo headerInfo, string cardNumber, System.Guid programId, decimal addAmount) {
            return base.Channel.AddReward(headerInfo, cardNumber, programId, addAmount);
        }
        
        public CardTransactionResult AddRewardWithEncryptedTrackData(HeaderInfo headerInfo, EncryptedTrackData encryptedTrackData, System.Guid programId, decimal addAmount) {
            return base.Channel.AddRewardWithEncryptedTrackData(headerInfo, encryptedTrackData, programId, addAmount);
        }
        
        public CardTransactionResult RedeemCustomerReward(HeaderInfo headerInfo, System.Guid customerId, System.Guid programId, decimal redeemAmount) {
            return base.Channel.RedeemCustomerReward(headerInfo, customerId, programId, redeemAmount);
        }
        
        public CardTransactionResult VoidRedeemCustomerReward(HeaderInfo headerInfo, System.Guid customerId, System.Guid programId, string referenceCode, string authorizationCode, decimal redeemAmount) {
            return base.Channel.VoidRedeemCustomerReward(headerInfo, customerId, programId, referenceCode, authorizationCode, redeemAmount);
        }
        
        public CardTransactionResult RedeemReward(HeaderInfo headerInfo, string cardNumber, System.Guid programId, decimal redeemAmount) {
            return base.Channel.RedeemReward(headerInfo, cardNumber, programId, redeemAmount);
        }
        
        public CardTransactionResult VoidRedeemReward(HeaderInfo headerInfo, string cardNumber, System.Guid programId, string referenceCode, string authorizationCode, decimal redeemAmount) {
            return base.Channel.VoidRedeemReward(headerInfo, cardNumber, programId, referenceCode, authorizationCode, redeemAmount);
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal partial class ServiceHealthMonitorClient : System.ServiceModel.ClientBase<IServiceHealthMonitor>, IServiceHealthMonitor {
        
        public ServiceHealthMonitorClient() {
        }
        
        public ServiceHealthMonitorClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public ServiceHealthMonitorClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ServiceHealthMonitorClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ServiceHealthMonitorClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public ServiceHealth GetServiceHealth() {
            return base.Channel.GetServiceHealth();
        }
    }
}
