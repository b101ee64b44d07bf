namespace CyvoFen.OrderEntry.PmsManagement.FCWS {
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://fideliocruise.de/")]
    public class iItems : object, System.ComponentModel.INotifyPropertyChanged {
        
        private System.DateTime gdCheckOpenDateTimeField;

        private long gnRvcField;

        private string gsRvcNameField;

        private long gnChkEmplNumField;

        private string gsChkEmplNameField;

        private long gnTransEmplNumField;

        private string gsTransEmplNameField;

        private int gnGuestField;

        private string gsTableField;

        private decimal gnAutoServiceChargeField;

        private decimal gnManualServiceChargeField;

        private decimal gnRoundingField;

        private int gnServingPeriodField;

        private int gnCheckNoField;

        private string gsCheckImageField;

        private decimal[] gaTaxField;

        private bool gbSimphonyField;

        private long[] gnIgFbMField;

        private long[] gnIgFbDField;

        private long[] gnIgFbTField;

        private long[] gnIgFbSField;

        private long[] gnIgTipField;

        private decimal[] gaSIField;

        private decimal[] gaAutoSvcField;

        private decimal[] gaDiscountField;

        private decimal[] gaTipField;

        private bool gbIGField;

        private System.DateTime gdCheckClsDateTimeField;

        private string gsTeam1Field;

        private string gsTeam2Field;

        private int gnWorkStationNumField;

        private string gsBuyerField;

        private string gsUniqueField;

        private string gsSearchStrField;

        private int gnTenderMediaNoField;

        private string gsTrack1Field;

        private string gsTrack2Field;

        private string gsCardExpDateYYMMField;

        private bool gbCardSwipeField;

        private string gsSigCapGuidField;

        private byte[] gbySigImageField;

        private bool gbBufferPostingField;

        private iItem[] gaItemsField;

        private CExchange goExchangeField;

        private bool gbQtyPackageField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public System.DateTime gdCheckOpenDateTime {
            get {
                return this.gdCheckOpenDateTimeField;
            }
            set {
                this.gdCheckOpenDateTimeField = value;
                this.RaisePropertyChanged("gdCheckOpenDateTime");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public long gnRvc {
            get {
                return this.gnRvcField;
            }
            set {
                this.gnRvcField = value;
                this.RaisePropertyChanged("gnRvc");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public string gsRvcName {
            get {
                return this.gsRvcNameField;
            }
            set {
                this.gsRvcNameField = value;
                this.RaisePropertyChanged("gsRvcName");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public long gnChkEmplNum {
            get {
                return this.gnChkEmplNumField;
            }
            set {
                this.gnChkEmplNumField = value;
                this.RaisePropertyChanged("gnChkEmplNum");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public string gsChkEmplName {
            get {
                return this.gsChkEmplNameField;
            }
            set {
                this.gsChkEmplNameField = value;
                this.RaisePropertyChanged("gsChkEmplName");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public long gnTransEmplNum {
            get {
                return this.gnTransEmplNumField;
            }
            set {
                this.gnTransEmplNumField = value;
                this.RaisePropertyChanged("gnTransEmplNum");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public string gsTransEmplName {
            get {
                return this.gsTransEmplNameField;
            }
            set {
                this.gsTransEmplNameField = value;
                this.RaisePropertyChanged("gsTransEmplName");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public int gnGuest {
            get {
                return this.gnGuestField;
            }
            set {
                this.gnGuestField = value;
                this.RaisePropertyChanged("gnGuest");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public string gsTable {
            get {
                return this.gsTableField;
            }
            set {
                this.gsTableField = value;
                this.RaisePropertyChanged("gsTable");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        public decimal gnAutoServiceCharge {
            get {
                return this.gnAutoServiceChargeField;
            }
            set {
                this.gnAutoServiceChargeField = value;
                this.RaisePropertyChanged("gnAutoServiceCharge");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        public decimal gnManualServiceCharge {
            get {
                return this.gnManualServiceChargeField;
            }
            set {
                this.gnManualServiceChargeField = value;
                this.RaisePropertyChanged("gnManualServiceCharge");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=11)]
        public decimal gnRounding {
            get {
                return this.gnRoundingField;
            }
            set {
                this.gnRoundingField = value;
                this.RaisePropertyChanged("gnRounding");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=12)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order=13)]
        public int gnCheckNo {
            get {
                return this.gnCheckNoField;
            }
            set {
                this.gnCheckNoField = value;
                this.RaisePropertyChanged("gnCheckNo");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=14)]
        public string gsCheckImage {
            get {
                return this.gsCheckImageField;
            }
            set {
                this.gsCheckImageField = value;
                this.RaisePropertyChanged("gsCheckImage");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Order=15)]
        public decimal[] gaTax {
            get {
                return this.gaTaxField;
            }
            set {
                this.gaTaxField = value;
                this.RaisePropertyChanged("gaTax");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=16)]
        public bool gbSimphony {
            get {
                return this.gbSimphonyField;
            }
            set {
                this.gbSimphonyField = value;
                this.RaisePropertyChanged("gbSimphony");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Order=17)]
        public long[] gnIgFbM {
            get {
                return this.gnIgFbMField;
            }
            set {
                this.gnIgFbMField = value;
                this.RaisePropertyChanged("gnIgFbM");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Order=18)]
        public long[] gnIgFbD {
            get {
                return this.gnIgFbDField;
            }
            set {
                this.gnIgFbDField = value;
                this.RaisePropertyChanged("gnIgFbD");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Order=19)]
        public long[] gnIgFbT {
            get {
                return this.gnIgFbTField;
            }
            set {
                this.gnIgFbTField = value;
                this.RaisePropertyChanged("gnIgFbT");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Order=20)]
        public long[] gnIgFbS {
            get {
                return this.gnIgFbSField;
            }
            set {
                this.gnIgFbSField = value;
                this.RaisePropertyChanged("gnIgFbS");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Order=21)]
        public long[] gnIgTip {
            get {
                return this.gnIgTipField;
            }
            set {
                this.gnIgTipField = value;
                this.RaisePropertyChanged("gnIgTip");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Order=22)]
        public decimal[] gaSI {
            get {
                return this.gaSIField;
            }
            set {
                this.gaSIField = value;
                this.RaisePropertyChanged("gaSI");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Order=23)]
        public decimal[] gaAutoSvc {
            get {
                return this.gaAutoSvcField;
            }
            set {
                this.gaAutoSvcField = value;
                this.RaisePropertyChanged("gaAutoSvc");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Order=24)]
        public decimal[] gaDiscount {
            get {
                return this.gaDiscountField;
            }
            set {
                this.gaDiscountField = value;
                this.RaisePropertyChanged("gaDiscount");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Order=25)]
        public decimal[] gaTip {
            get {
                return this.gaTipField;
            }
            set {
                this.gaTipField = value;
                this.RaisePropertyChanged("gaTip");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=26)]
        public bool gbIG {
            get {
                return this.gbIGField;
            }
            set {
                this.gbIGField = value;
                this.RaisePropertyChanged("gbIG");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=27)]
        public System.DateTime gdCheckClsDateTime {
            get {
                return this.gdCheckClsDateTimeField;
            }
            set {
                this.gdCheckClsDateTimeField = value;
                this.RaisePropertyChanged("gdCheckClsDateTime");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=28)]
        public string gsTeam1 {
            get {
                return this.gsTeam1Field;
            }
            set {
                this.gsTeam1Field = value;
                this.RaisePropertyChanged("gsTeam1");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=29)]
        public string gsTeam2 {
            get {
                return this.gsTeam2Field;
            }
            set {
                this.gsTeam2Field = value;
                this.RaisePropertyChanged("gsTeam2");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=30)]
        public int gnWorkStationNum {
            get {
                return this.gnWorkStationNumField;
            }
            set {
                this.gnWorkStationNumField = value;
                this.RaisePropertyChanged("gnWorkStationNum");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=31)]
        public string gsBuyer {
            get {
                return this.gsBuyerField;
            }
            set {
                this.gsBuyerField = value;
                this.RaisePropertyChanged("gsBuyer");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=32)]
        public string gsUnique {
            get {
                return this.gsUniqueField;
            }
            set {
                this.gsUniqueField = value;
                this.RaisePropertyChanged("gsUnique");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=33)]
        public string gsSearchStr {
            get {
                return this.gsSearchStrField;
            }
            set {
                this.gsSearchStrField = value;
                this.RaisePropertyChanged("gsSearchStr");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=34)]
        public int gnTenderMediaNo {
            get {
                return this.gnTenderMediaNoField;
            }
            set {
                this.gnTenderMediaNoField = value;
                this.RaisePropertyChanged("gnTenderMediaNo");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=35)]
        public string gsTrack1 {
            get {
                return this.gsTrack1Field;
            }
            set {
                this.gsTrack1Field = value;
                this.RaisePropertyChanged("gsTrack1");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=36)]
        public string gsTrack2 {
            get {
                return this.gsTrack2Field;
            }
            set {
                this.gsTrack2Field = value;
                this.RaisePropertyChanged("gsTrack2");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=37)]
        public string gsCardExpDateYYMM {
            get {
                return this.gsCardExpDateYYMMField;
            }
            set {
                this.gsCardExpDateYYMMField = value;
                this.RaisePropertyChanged("gsCardExpDateYYMM");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=38)]
        public bool gbCardSwipe {
            get {
                return this.gbCardSwipeField;
            }
            set {
                this.gbCardSwipeField = value;
                this.RaisePropertyChanged("gbCardSwipe");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=39)]
        public string gsSigCapGuid {
            get {
                return this.gsSigCapGuidField;
            }
            set {
                this.gsSigCapGuidField = value;
                this.RaisePropertyChanged("gsSigCapGuid");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary", Order=40)]
        public byte[] gbySigImage {
            get {
                return this.gbySigImageField;
            }
            set {
                this.gbySigImageField = value;
                this.RaisePropertyChanged("gbySigImage");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=41)]
        public bool gbBufferPosting {
            get {
                return this.gbBufferPostingField;
            }
            set {
                this.gbBufferPostingField = value;
                this.RaisePropertyChanged("gbBufferPosting");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Order=42)]
        public iItem[] gaItems {
            get {
                return this.gaItemsField;
            }
            set {
                this.gaItemsField = value;
                this.RaisePropertyChanged("gaItems");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=43)]
        public CExchange goExchange {
            get {
                return this.goExchangeField;
            }
            set {
                this.goExchangeField = value;
                this.RaisePropertyChanged("goExchange");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=44)]
        public bool gbQtyPackage {
            get {
                return this.gbQtyPackageField;
            }
            set {
                this.gbQtyPackageField = value;
                this.RaisePropertyChanged("gbQtyPackage");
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
