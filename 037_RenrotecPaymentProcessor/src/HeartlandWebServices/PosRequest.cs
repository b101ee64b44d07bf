using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Renrotec.PaymentProcessor.HeartlandWebServices
{

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://Hps.Exchange.PosGateway")]
    public partial class PosRequest : object, System.ComponentModel.INotifyPropertyChanged {
        
        private PosRequestVer10 ver10Field;
        
        private string clientTypeField;
        
        private string clientVerField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Ver1.0", Order=0)]
        public PosRequestVer10 Ver10 {
            get {
                return this.ver10Field;
            }
            set {
                this.ver10Field = value;
                this.RaisePropertyChanged("Ver10");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string clientType {
            get {
                return this.clientTypeField;
            }
            set {
                this.clientTypeField = value;
                this.RaisePropertyChanged("clientType");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string clientVer {
            get {
                return this.clientVerField;
            }
            set {
                this.clientVerField = value;
                this.RaisePropertyChanged("clientVer");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://Hps.Exchange.PosGateway")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class PosRequestVer10 : object, System.ComponentModel.INotifyPropertyChanged {
        
        private PosRequestVer10Header headerField;
        
        private PosRequestVer10Transaction transactionField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public PosRequestVer10Header Header {
            get {
                return this.headerField;
            }
            set {
                this.headerField = value;
                this.RaisePropertyChanged("Header");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public PosRequestVer10Transaction Transaction {
            get {
                return this.transactionField;
            }
            set {
                this.transactionField = value;
                this.RaisePropertyChanged("Transaction");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://Hps.Exchange.PosGateway")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class PosRequestVer10Header : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string gatewayTokenField;

        //Default license id is 0
        private int licenseIdField = 0;
        
        //Default site id is 0
        private int siteIdField = 0;

        //Default device id is 0
        private int deviceIdField = 0;
        
        private string userNameField;
        
        private string passwordField;
        
        private string credentialTokenField;
        
        private string siteTraceField;
        
        private string developerIDField;
        
        private string versionNbrField;
        
        private string clerkIDField;
        
        private GPSCoordinatesType gPSCoordinatesField;
        
        private long clientTxnIdField;
        
        private bool clientTxnIdFieldSpecified;
        
        private string uniqueDeviceIdField;

        private string secretAPIKeyField;
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string GatewayToken
        {
            get
            {
                return this.gatewayTokenField;
            }
            set
            {
                this.gatewayTokenField = value;
                this.RaisePropertyChanged("GatewayToken");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1), DefaultValue(0)]
        public int LicenseId
        {
            get
            {
                return this.licenseIdField;
            }
            set
            {
                this.licenseIdField = value;
                this.RaisePropertyChanged("LicenseId");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=2),DefaultValue(0)]
        public int SiteId
        {
            get
            {
                return this.siteIdField;
            }
            set
            {
                this.siteIdField = value;
                this.RaisePropertyChanged("SiteId");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=3), DefaultValue(0)]
        public int DeviceId
        {
            get
            {
                return this.deviceIdField;
            }
            set
            {
                this.deviceIdField = value;
                this.RaisePropertyChanged("DeviceId");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public string UserName
        {
            get
            {
                return this.userNameField;
            }
            set
            {
                this.userNameField = value;
                this.RaisePropertyChanged("UserName");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public string Password
        {
            get
            {
                return this.passwordField;
            }
            set
            {
                this.passwordField = value;
                this.RaisePropertyChanged("Password");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public string CredentialToken
        {
            get
            {
                return this.credentialTokenField;
            }
            set
            {
                this.credentialTokenField = value;
                this.RaisePropertyChanged("CredentialToken");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public string SiteTrace
        {
            get
            {
                return this.siteTraceField;
            }
            set
            {
                this.siteTraceField = value;
                this.RaisePropertyChanged("SiteTrace");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public string DeveloperID
        {
            get
            {
                return this.developerIDField;
            }
            set
            {
                this.developerIDField = value;
                this.RaisePropertyChanged("DeveloperID");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        public string VersionNbr
        {
            get
            {
                return this.versionNbrField;
            }
            set
            {
                this.versionNbrField = value;
                this.RaisePropertyChanged("VersionNbr");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        public string ClerkID
        {
            get
            {
                return this.clerkIDField;
            }
            set
            {
                this.clerkIDField = value;
                this.RaisePropertyChanged("ClerkID");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=11)]
        public GPSCoordinatesType GPSCoordinates
        {
            get
            {
                return this.gPSCoordinatesField;
            }
            set
            {
                this.gPSCoordinatesField = value;
                this.RaisePropertyChanged("GPSCoordinates");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=12)]
        public long ClientTxnId
        {
            get
            {
                return this.clientTxnIdField;
            }
            set
            {
                this.clientTxnIdField = value;
                this.RaisePropertyChanged("ClientTxnId");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ClientTxnIdSpecified
        {
            get
            {
                return this.clientTxnIdFieldSpecified;
            }
            set
            {
                this.clientTxnIdFieldSpecified = value;
                this.RaisePropertyChanged("ClientTxnIdSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=13)]
        public string UniqueDeviceId
        {
            get
            {
                return this.uniqueDeviceIdField;
            }
            set
            {
                this.uniqueDeviceIdField = value;
                this.RaisePropertyChanged("UniqueDeviceId");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=14)]
        public string SecretAPIKey
        {
            get
            {
                return this.secretAPIKeyField;
            }
            set
            {
                this.secretAPIKeyField = value;
                this.RaisePropertyChanged("SecretAPIKey");
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://Hps.Exchange.PosGateway")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class PosEBTBalanceInquiryRspType : object, System.ComponentModel.INotifyPropertyChanged {
        
        private int rspCodeField;
        
        private string rspTextField;
        
        private string authCodeField;
        
        private decimal balanceAmtField;
        
        private bool balanceAmtFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public int RspCode {
            get {
                return this.rspCodeField;
            }
            set {
                this.rspCodeField = value;
                this.RaisePropertyChanged("RspCode");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string RspText {
            get {
                return this.rspTextField;
            }
            set {
                this.rspTextField = value;
                this.RaisePropertyChanged("RspText");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public string AuthCode {
            get {
                return this.authCodeField;
            }
            set {
                this.authCodeField = value;
                this.RaisePropertyChanged("AuthCode");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public decimal BalanceAmt {
            get {
                return this.balanceAmtField;
            }
            set {
                this.balanceAmtField = value;
                this.RaisePropertyChanged("BalanceAmt");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BalanceAmtSpecified {
            get {
                return this.balanceAmtFieldSpecified;
            }
            set {
                this.balanceAmtFieldSpecified = value;
                this.RaisePropertyChanged("BalanceAmtSpecified");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://Hps.Exchange.PosGateway")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class PrestigiousPropertyLimitType : object, System.ComponentModel.INotifyPropertyChanged {
        
        private PrestigiousPropertyLimitTypeNON_PARTICIPATING nON_PARTICIPATINGField;
        
        private string lIMIT_500Field;
        
        private string lIMIT_1000Field;
        
        private string lIMIT_1500Field;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public PrestigiousPropertyLimitTypeNON_PARTICIPATING NON_PARTICIPATING {
            get {
                return this.nON_PARTICIPATINGField;
            }
            set {
                this.nON_PARTICIPATINGField = value;
                this.RaisePropertyChanged("NON_PARTICIPATING");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string LIMIT_500 {
            get {
                return this.lIMIT_500Field;
            }
            set {
                this.lIMIT_500Field = value;
                this.RaisePropertyChanged("LIMIT_500");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public string LIMIT_1000 {
            get {
                return this.lIMIT_1000Field;
            }
            set {
                this.lIMIT_1000Field = value;
                this.RaisePropertyChanged("LIMIT_1000");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public string LIMIT_1500 {
            get {
                return this.lIMIT_1500Field;
            }
            set {
                this.lIMIT_1500Field = value;
                this.RaisePropertyChanged("LIMIT_1500");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

    }

    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://Hps.Exchange.PosGateway")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GPSCoordinatesType : object, System.ComponentModel.INotifyPropertyChanged {
        
        private decimal latitudeField;
        
        private decimal longitudeField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public decimal Latitude {
            get {
                return this.latitudeField;
            }
            set {
                this.latitudeField = value;
                this.RaisePropertyChanged("Latitude");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public decimal Longitude {
            get {
                return this.longitudeField;
            }
            set {
                this.longitudeField = value;
                this.RaisePropertyChanged("Longitude");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://Hps.Exchange.PosGateway/ActivationService")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ActivationResponseHeader : object, System.ComponentModel.INotifyPropertyChanged {
        
        private int gatewayRspCodeField;
        
        private string gatewayRspMsgField;
        
        private string clientTxnIdField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public int GatewayRspCode {
            get {
                return this.gatewayRspCodeField;
            }
            set {
                this.gatewayRspCodeField = value;
                this.RaisePropertyChanged("GatewayRspCode");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string GatewayRspMsg {
            get {
                return this.gatewayRspMsgField;
            }
            set {
                this.gatewayRspMsgField = value;
                this.RaisePropertyChanged("GatewayRspMsg");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public string ClientTxnId {
            get {
                return this.clientTxnIdField;
            }
            set {
                this.clientTxnIdField = value;
                this.RaisePropertyChanged("ClientTxnId");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://Hps.Exchange.PosGateway/ActivationService")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ApiKeyActivationResponse : object, System.ComponentModel.INotifyPropertyChanged {
        
        private bool isSuccessField;
        
        private string rspCodeField;
        
        private string messageField;
        
        private string secretAPIKeyField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public bool IsSuccess
        {
            get
            {
                return this.isSuccessField;
            }
            set
            {
                this.isSuccessField = value;
                this.RaisePropertyChanged("IsSuccess");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string RspCode {
            get {
                return this.rspCodeField;
            }
            set {
                this.rspCodeField = value;
                this.RaisePropertyChanged("RspCode");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public string Message {
            get {
                return this.messageField;
            }
            set {
                this.messageField = value;
                this.RaisePropertyChanged("Message");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public string SecretAPIKey {
            get {
                return this.secretAPIKeyField;
            }
            set {
                this.secretAPIKeyField = value;
                this.RaisePropertyChanged("SecretAPIKey");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://Hps.Exchange.PosGateway/ActivationService")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ApiKeyActivationRequest : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string merchantIdField;
        
        private string applicationIdField;
        
        private string activationCodeField;
        
        private string serialNumberField;
        
        private string deviceIdField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string MerchantId
        {
            get
            {
                return this.merchantIdField;
            }
            set
            {
                this.merchantIdField = value;
                this.RaisePropertyChanged("MerchantId");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string ApplicationId
        {
            get
            {
                return this.applicationIdField;
            }
            set
            {
                this.applicationIdField = value;
                this.RaisePropertyChanged("ApplicationId");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public string ActivationCode {
            get {
                return this.activationCodeField;
            }
            set {
                this.activationCodeField = value;
                this.RaisePropertyChanged("ActivationCode");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public string SerialNumber {
            get {
                return this.serialNumberField;
            }
            set {
                this.serialNumberField = value;
                this.RaisePropertyChanged("SerialNumber");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public string DeviceId {
            get {
                return this.deviceIdField;
            }
            set {
                this.deviceIdField = value;
                this.RaisePropertyChanged("DeviceId");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://Hps.Exchange.PosGateway/ActivationService")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ActivationRequestHeader : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string clientTxnIdField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string ClientTxnId {
            get {
                return this.clientTxnIdField;
            }
            set {
                this.clientTxnIdField = value;
                this.RaisePropertyChanged("ClientTxnId");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
