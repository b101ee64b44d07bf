namespace Renrotec.PaymentProcessor.Magensa
{
    /// <remarks/>
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.magensa.net/")]
    [System.Xml.Serialization.XmlRootAttribute("ProcessCS10Response", Namespace="http://www.magensa.net/", IsNullable=false)]
    public partial class ProcessCS10Response {
        
        private string processCS10ResultField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ProcessCS10Result {
            get {
                return this.processCS10ResultField;
            }
            set {
                this.processCS10ResultField = value;
            }
        }
    }

    /// <remarks/>
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.magensa.net/")]
    [System.Xml.Serialization.XmlRootAttribute("VerifyPurchaseResponse", Namespace="http://www.magensa.net/", IsNullable=false)]
    public partial class VerifyPurchaseResponse {
        
        private string verifyPurchaseResultField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string VerifyPurchaseResult {
            get {
                return this.verifyPurchaseResultField;
            }
            set {
                this.verifyPurchaseResultField = value;
            }
        }
    }

    /// <remarks/>
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.magensa.net/")]
    [System.Xml.Serialization.XmlRootAttribute("ProcessDCS10Response", Namespace="http://www.magensa.net/", IsNullable=false)]
    public partial class ProcessDCS10Response {
        
        private string processDCS10ResultField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ProcessDCS10Result {
            get {
                return this.processDCS10ResultField;
            }
            set {
                this.processDCS10ResultField = value;
            }
        }
    }

    /// <remarks/>
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.magensa.net/")]
    [System.Xml.Serialization.XmlRootAttribute("ProcessCS10", Namespace="http://www.magensa.net/", IsNullable=false)]
    public partial class ProcessCS10 {
        
        private ProcessCS10Inputs inputsField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ProcessCS10Inputs Inputs {
            get {
                return this.inputsField;
            }
            set {
                this.inputsField = value;
            }
        }
    }

    /// <remarks/>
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

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PinField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ExtDataField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TransactionIDField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=18)]
        public string Pin {
            get {
                return this.PinField;
            }
            set {
                if ((object.ReferenceEquals(this.PinField, value) != true)) {
                    this.PinField = value;
                    this.RaisePropertyChanged("Pin");
                }
            }
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=19)]
        public string ExtData {
            get {
                return this.ExtDataField;
            }
            set {
                if ((object.ReferenceEquals(this.ExtDataField, value) != true)) {
                    this.ExtDataField = value;
                    this.RaisePropertyChanged("ExtData");
                }
            }
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=20)]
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
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.magensa.net/")]
    [System.Xml.Serialization.XmlRootAttribute("ProcessDCS10", Namespace="http://www.magensa.net/", IsNullable=false)]
    public partial class ProcessDCS10 {
        
        private ProcessDCS10Inputs inputsField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ProcessDCS10Inputs Inputs {
            get {
                return this.inputsField;
            }
            set {
                this.inputsField = value;
            }
        }
    }

    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ProcessDCS10Inputs", Namespace="http://www.magensa.net/")]
    [System.SerializableAttribute()]
    public partial class ProcessDCS10Inputs : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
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

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PinField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ExtDataField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TransactionIDField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=18)]
        public string Pin {
            get {
                return this.PinField;
            }
            set {
                if ((object.ReferenceEquals(this.PinField, value) != true)) {
                    this.PinField = value;
                    this.RaisePropertyChanged("Pin");
                }
            }
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=19)]
        public string ExtData {
            get {
                return this.ExtDataField;
            }
            set {
                if ((object.ReferenceEquals(this.ExtDataField, value) != true)) {
                    this.ExtDataField = value;
                    this.RaisePropertyChanged("ExtData");
                }
            }
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=20)]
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
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ProcessCS10Outputs", Namespace="http://www.magensa.net/")]
    [System.SerializableAttribute()]
    public partial class ProcessCS10Outputs : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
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
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ProcessDCS10Outputs", Namespace="http://www.magensa.net/")]
    [System.SerializableAttribute()]
    public partial class ProcessDCS10Outputs : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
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
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
