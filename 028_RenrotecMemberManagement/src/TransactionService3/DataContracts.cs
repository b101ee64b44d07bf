namespace Renrotec.MemberManagement.TransactionService3 {
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    // The data contracts of the TransactionService3 reference, the same shapes as the
    // DataServiceTransaction contracts in 037, in this service's XML namespace.

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="HeaderInfo", Namespace="http://schemas.sellevia.com/2014/01/CyvoFen.DataService")]
    public class HeaderInfo : object, global::System.Runtime.Serialization.IExtensibleDataObject, global::System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Holds members of a newer data contract that this type does not know, so a read-then-send
        /// round trip keeps them. It is marked NonSerialized so binary serialization skips it; only
        /// the data contract serializer fills and writes it.
        /// </summary>
        [global::System.NonSerializedAttribute()]
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        /// <summary>
        /// With OptionalField, a binary stream that lacks this field still deserializes. The field
        /// then keeps its default, so 0 can mean either "absent" or a real zero.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int CheckNumberField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private decimal GrossSaleField;
        
        /// <summary>
        /// When absent, this stays Guid.Empty; callers cannot tell a missing id from an empty one.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Guid TransactionIdField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int TransactionNumberField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int UserNumberField;

        /// <remarks/>
        [global::System.ComponentModel.Browsable(false)]
        public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            // Unlike the data members, this setter raises no PropertyChanged.
            set {
                this.extensionDataField = value;
            }
        }

        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int CheckNumber {
            get {
                return this.CheckNumberField;
            }
            set {
                // The event fires only when the value actually changes, so a handler that writes
                // back the same value does not raise it again.
                if ((this.CheckNumberField.Equals(value) != true)) {
                    this.CheckNumberField = value;
                    this.RaisePropertyChanged("CheckNumber");
                }
            }
        }
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public decimal GrossSale {
            get {
                return this.GrossSaleField;
            }
            set {
                // decimal.Equals compares numeric value and ignores scale. Setting 1.00m after
                // 1.0m counts as no change, so the field keeps 1.0m and no event fires.
                if ((this.GrossSaleField.Equals(value) != true)) {
                    this.GrossSaleField = value;
                    this.RaisePropertyChanged("GrossSale");
                }
            }
        }
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid TransactionId {
            get {
                return this.TransactionIdField;
            }
            set {
                // Guid compares by value, so assigning an equal Guid from another source raises
                // nothing.
                if ((this.TransactionIdField.Equals(value) != true)) {
                    this.TransactionIdField = value;
                    this.RaisePropertyChanged("TransactionId");
                }
            }
        }
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int TransactionNumber {
            get {
                return this.TransactionNumberField;
            }
            set {
                if ((this.TransactionNumberField.Equals(value) != true)) {
                    this.TransactionNumberField = value;
                    this.RaisePropertyChanged("TransactionNumber");
                }
            }
        }
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int UserNumber {
            get {
                return this.UserNumberField;
            }
            set {
                if ((this.UserNumberField.Equals(value) != true)) {
                    this.UserNumberField = value;
                    this.RaisePropertyChanged("UserNumber");
                }
            }
        }

        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName) {
            // The handler is copied to a local first. If the last subscriber is removed on another
            // thread between the null check and the call, the call still uses the non-null copy.
            global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="EncryptedTrackData", Namespace="http://schemas.sellevia.com/2014/01/CyvoFen.DataService")]
    public class EncryptedTrackData : object, global::System.Runtime.Serialization.IExtensibleDataObject, global::System.ComponentModel.INotifyPropertyChanged {
        
        [global::System.NonSerializedAttribute()]
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DeviceSerialNumberField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string EncryptedMagnePrintField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string EncryptedTrack1Field;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string EncryptedTrack2Field;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string EncryptedTrack3Field;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string KeySerialNumberField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MagnePrintStatusField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MaskedCardNumberField;

        /// <remarks/>
        [global::System.ComponentModel.Browsable(false)]
        public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string DeviceSerialNumber {
            get {
                return this.DeviceSerialNumberField;
            }
            set {
                // Strings are compared by reference, not content. An equal string from a different
                // instance is stored and raises PropertyChanged; only the very same instance, or
                // null over null, is treated as unchanged.
                if ((object.ReferenceEquals(this.DeviceSerialNumberField, value) != true)) {
                    this.DeviceSerialNumberField = value;
                    this.RaisePropertyChanged("DeviceSerialNumber");
                }
            }
        }
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string EncryptedMagnePrint {
            get {
                return this.EncryptedMagnePrintField;
            }
            set {
                if ((object.ReferenceEquals(this.EncryptedMagnePrintField, value) != true)) {
                    this.EncryptedMagnePrintField = value;
                    this.RaisePropertyChanged("EncryptedMagnePrint");
                }
            }
        }
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string KeySerialNumber {
            get {
                return this.KeySerialNumberField;
            }
            set {
                if ((object.ReferenceEquals(this.KeySerialNumberField, value) != true)) {
                    this.KeySerialNumberField = value;
                    this.RaisePropertyChanged("KeySerialNumber");
                }
            }
        }
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string MagnePrintStatus {
            get {
                return this.MagnePrintStatusField;
            }
            set {
                if ((object.ReferenceEquals(this.MagnePrintStatusField, value) != true)) {
                    this.MagnePrintStatusField = value;
                    this.RaisePropertyChanged("MagnePrintStatus");
                }
            }
        }
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string MaskedCardNumber {
            get {
                return this.MaskedCardNumberField;
            }
            set {
                if ((object.ReferenceEquals(this.MaskedCardNumberField, value) != true)) {
                    this.MaskedCardNumberField = value;
                    this.RaisePropertyChanged("MaskedCardNumber");
                }
            }
        }

        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName) {
            // The local copy guards against the handler being removed between the check and the
            // call.
            global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="CardBalances", Namespace="http://schemas.sellevia.com/2014/01/CyvoFen.DataService")]
    public class CardBalances : object, global::System.Runtime.Serialization.IExtensibleDataObject, global::System.ComponentModel.INotifyPropertyChanged {
        
        [global::System.NonSerializedAttribute()]
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        /// <summary>
        /// A missing member leaves this false, the same as a card reported inactive.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool CardIsActiveField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CardNumberField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DescriptionField;

        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ErrorMessageField;

        /// <summary>
        /// If the member is absent, this stays null rather than an empty list, so readers must
        /// check for null before enumerating.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Collections.Generic.List<ProgramEnrollment> ProgramEnrollmentsField;

        /// <summary>
        /// Nullable, so a balance that was not sent (null) stays distinct from a balance of zero.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private decimal? StoredValueBalanceField;

        /// <remarks/>
        [global::System.ComponentModel.Browsable(false)]
        public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool CardIsActive {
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
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string CardNumber {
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
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Description {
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
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string ErrorMessage {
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
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<ProgramEnrollment> ProgramEnrollments {
            get {
                return this.ProgramEnrollmentsField;
            }
            set {
                // Only replacing the list with a different instance raises PropertyChanged.
                // Adding, removing or editing items in the current list raises nothing, and
                // assigning the same list again is ignored.
                if ((object.ReferenceEquals(this.ProgramEnrollmentsField, value) != true)) {
                    this.ProgramEnrollmentsField = value;
                    this.RaisePropertyChanged("ProgramEnrollments");
                }
            }
        }
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public decimal? StoredValueBalance {
            get {
                return this.StoredValueBalanceField;
            }
            set {
                // Nullable equality treats null over null as unchanged and compares values
                // otherwise. As with decimal, 5.00m over 5.0m counts as equal and keeps the old
                // scale.
                if ((this.StoredValueBalanceField.Equals(value) != true)) {
                    this.StoredValueBalanceField = value;
                    this.RaisePropertyChanged("StoredValueBalance");
                }
            }
        }

        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName) {
            // The local copy keeps the call safe if the last handler is removed concurrently.
            global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }


    [DataContract(Name="CardTransactionResult", Namespace="http://schemas.sellevia.com/2014/01/CyvoFen.DataService")]
    public class CardTransactionResult {
        [DataMember] public Guid TransactionId { get; set; }
        [DataMember] public bool FullyAuthorized { get; set; }
        [DataMember] public bool PartiallyAuthorized { get; set; }
        [DataMember] public string AuthorizationCode { get; set; }
        [DataMember] public string ReferenceCode { get; set; }
        [DataMember] public string ErrorMessage { get; set; }
        [DataMember] public decimal? StoredValueBalanceChange { get; set; }
        [DataMember] public CardBalances CardBalances { get; set; }
    }


    [DataContract(Name="ProgramEnrollment", Namespace="http://schemas.sellevia.com/2014/01/CyvoFen.DataService")]
    public class ProgramEnrollment {
        [DataMember] public Guid ProgramId { get; set; }
        [DataMember] public string PointName { get; set; }
        [DataMember] public decimal Points { get; set; }
        [DataMember] public int ExternalCode { get; set; }
        [DataMember] public decimal BalanceChange { get; set; }
        [DataMember] public List<ProgramEnrollmentExpirationDate> ExpirationDates { get; set; }

        [DataContract(Name="ProgramEnrollment.ProgramEnrollmentExpirationDate", Namespace="http://schemas.sellevia.com/2014/01/CyvoFen.DataService")]
        public class ProgramEnrollmentExpirationDate {
            [DataMember] public DateTime Date { get; set; }
            [DataMember] public decimal Points { get; set; }
        }
    }
}
