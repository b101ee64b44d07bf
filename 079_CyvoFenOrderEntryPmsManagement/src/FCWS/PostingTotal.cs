namespace CyvoFen.OrderEntry.PmsManagement.FCWS {
    using System.Xml.Serialization;
    

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://fideliocruise.de/")]
    public class PostingTotal : object, System.ComponentModel.INotifyPropertyChanged {
        
        private int gnServingPeriodField;

        private decimal gnPostingTotalField;

        private decimal gnPostingDiscountField;

        private decimal gnPostingServiceChargeField;

        private decimal gnPostingTipField;

        private decimal gnPostingTaxField;

        private int gnInvoiceWinField;

        private string gsOutletIDField;

        private System.DateTime gdCallStartField;

        private string gsCallNoDialedField;

        private int gnCallDurationField;

        private string gsCallTypeField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public int gnServingPeriod {
            get {
                return this.gnServingPeriodField;
            }
            set {
                this.gnServingPeriodField = value;
                this.RaisePropertyChanged("gnServingPeriod");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public decimal gnPostingTotal {
            get {
                return this.gnPostingTotalField;
            }
            set {
                this.gnPostingTotalField = value;
                this.RaisePropertyChanged("gnPostingTotal");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public decimal gnPostingDiscount {
            get {
                return this.gnPostingDiscountField;
            }
            set {
                this.gnPostingDiscountField = value;
                this.RaisePropertyChanged("gnPostingDiscount");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public decimal gnPostingServiceCharge {
            get {
                return this.gnPostingServiceChargeField;
            }
            set {
                this.gnPostingServiceChargeField = value;
                this.RaisePropertyChanged("gnPostingServiceCharge");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public decimal gnPostingTip {
            get {
                return this.gnPostingTipField;
            }
            set {
                this.gnPostingTipField = value;
                this.RaisePropertyChanged("gnPostingTip");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public decimal gnPostingTax {
            get {
                return this.gnPostingTaxField;
            }
            set {
                this.gnPostingTaxField = value;
                this.RaisePropertyChanged("gnPostingTax");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public int gnInvoiceWin {
            get {
                return this.gnInvoiceWinField;
            }
            set {
                this.gnInvoiceWinField = value;
                this.RaisePropertyChanged("gnInvoiceWin");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public string gsOutletID {
            get {
                return this.gsOutletIDField;
            }
            set {
                this.gsOutletIDField = value;
                this.RaisePropertyChanged("gsOutletID");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public System.DateTime gdCallStart {
            get {
                return this.gdCallStartField;
            }
            set {
                this.gdCallStartField = value;
                this.RaisePropertyChanged("gdCallStart");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        public string gsCallNoDialed {
            get {
                return this.gsCallNoDialedField;
            }
            set {
                this.gsCallNoDialedField = value;
                this.RaisePropertyChanged("gsCallNoDialed");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        public int gnCallDuration {
            get {
                return this.gnCallDurationField;
            }
            set {
                this.gnCallDurationField = value;
                this.RaisePropertyChanged("gnCallDuration");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=11)]
        public string gsCallType {
            get {
                return this.gsCallTypeField;
            }
            set {
                this.gsCallTypeField = value;
                this.RaisePropertyChanged("gsCallType");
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
