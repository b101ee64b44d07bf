namespace CyvoFen.OrderEntry.PmsManagement.FCWS {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://fideliocruise.de/")]
    public partial class PeopleCount : object, System.ComponentModel.INotifyPropertyChanged {
        
        private int nPaxTotalField;
        
        private int nPaxShoresideField;
        
        private int nPaxOnboardField;
        
        private int nPaxOvernightField;
        
        private int nPaxExpectedField;
        
        private int nPaxDisembarkedField;
        
        private int nPaxDisembarkingField;
        
        private int nResTotalField;
        
        private int nResShoresideField;
        
        private int nResOnboardField;
        
        private int nResOvernightField;
        
        private int nResExpectedField;
        
        private int nResDisembarkedField;
        
        private int nResDisembarkingField;
        
        private int nCrwTotalField;
        
        private int nCrwShoresideField;
        
        private int nCrwOvernightField;
        
        private int nCrwOnboardField;
        
        private int nCrwExpectedField;
        
        private int nCrwDisembarkedField;
        
        private int nCrwDisembarkingField;
        
        private int nTotalField;
        
        private int nTotalOnboardField;
        
        private int nTotalShoresideField;
        
        private int nTotalOvernightField;
        
        private int nTotalExpectedField;
        
        private int nTotalDisembarkedField;
        
        private int nTotalDisembarkingField;
        
        private int nVisTotalField;
        
        private int nPaxNotPassImmigrationField;
        
        private int nCrewNotPassImmigrationField;
        
        private int nResNotPassImmigrationField;
        
        private int nPaxExcludeImmigrationField;
        
        private int nCrewExcludeImmigrationField;
        
        private int nResExcludeImmigrationField;
        
        private int nPaxPassImmigrationField;
        
        private int nCrewPassImmigrationField;
        
        private int nResPassImmigrationField;
        
        private string sPortNameField;
        
        private int nVehicleOnboardField;
        
        private int nVehicleExpectedField;
        
        private int nVehicleDisembarkedField;
        
        private int nVehicleDisembarkingField;
        
        private decimal nVehicleOnboardUnitField;
        
        private decimal nVehicleExpectedUnitField;
        
        private decimal nVehicleDisembarkedUnitField;
        
        private decimal nVehicleDisembarkingUnitField;
        
        private int nCargoOnboardField;
        
        private int nCargoExpectedField;
        
        private int nCargoDisembarkedField;
        
        private int nCargoDisembarkingField;
        
        private decimal nCargoOnboardUnitField;
        
        private decimal nCargoExpectedUnitField;
        
        private decimal nCargoDisembarkedUnitField;
        
        private decimal nCargoDisembarkingUnitField;
        
        private CVisitorDetailCount[] oVisitorField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public int nPaxTotal {
            get {
                return this.nPaxTotalField;
            }
            set {
                this.nPaxTotalField = value;
                this.RaisePropertyChanged("nPaxTotal");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public int nPaxShoreside {
            get {
                return this.nPaxShoresideField;
            }
            set {
                this.nPaxShoresideField = value;
                this.RaisePropertyChanged("nPaxShoreside");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public int nPaxOnboard {
            get {
                return this.nPaxOnboardField;
            }
            set {
                this.nPaxOnboardField = value;
                this.RaisePropertyChanged("nPaxOnboard");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public int nPaxOvernight {
            get {
                return this.nPaxOvernightField;
            }
            set {
                this.nPaxOvernightField = value;
                this.RaisePropertyChanged("nPaxOvernight");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public int nPaxExpected {
            get {
                return this.nPaxExpectedField;
            }
            set {
                this.nPaxExpectedField = value;
                this.RaisePropertyChanged("nPaxExpected");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public int nPaxDisembarked {
            get {
                return this.nPaxDisembarkedField;
            }
            set {
                this.nPaxDisembarkedField = value;
                this.RaisePropertyChanged("nPaxDisembarked");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public int nPaxDisembarking {
            get {
                return this.nPaxDisembarkingField;
            }
            set {
                this.nPaxDisembarkingField = value;
                this.RaisePropertyChanged("nPaxDisembarking");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public int nResTotal {
            get {
                return this.nResTotalField;
            }
            set {
                this.nResTotalField = value;
                this.RaisePropertyChanged("nResTotal");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public int nResShoreside {
            get {
                return this.nResShoresideField;
            }
            set {
                this.nResShoresideField = value;
                this.RaisePropertyChanged("nResShoreside");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        public int nResOnboard {
            get {
                return this.nResOnboardField;
            }
            set {
                this.nResOnboardField = value;
                this.RaisePropertyChanged("nResOnboard");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        public int nResOvernight {
            get {
                return this.nResOvernightField;
            }
            set {
                this.nResOvernightField = value;
                this.RaisePropertyChanged("nResOvernight");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=11)]
        public int nResExpected {
            get {
                return this.nResExpectedField;
            }
            set {
                this.nResExpectedField = value;
                this.RaisePropertyChanged("nResExpected");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=12)]
        public int nResDisembarked {
            get {
                return this.nResDisembarkedField;
            }
            set {
                this.nResDisembarkedField = value;
                this.RaisePropertyChanged("nResDisembarked");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=13)]
        public int nResDisembarking {
            get {
                return this.nResDisembarkingField;
            }
            set {
                this.nResDisembarkingField = value;
                this.RaisePropertyChanged("nResDisembarking");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=14)]
        public int nCrwTotal {
            get {
                return this.nCrwTotalField;
            }
            set {
                this.nCrwTotalField = value;
                this.RaisePropertyChanged("nCrwTotal");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=15)]
        public int nCrwShoreside {
            get {
                return this.nCrwShoresideField;
            }
            set {
                this.nCrwShoresideField = value;
                this.RaisePropertyChanged("nCrwShoreside");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=16)]
        public int nCrwOvernight {
            get {
                return this.nCrwOvernightField;
            }
            set {
                this.nCrwOvernightField = value;
                this.RaisePropertyChanged("nCrwOvernight");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=17)]
        public int nCrwOnboard {
            get {
                return this.nCrwOnboardField;
            }
            set {
                this.nCrwOnboardField = value;
                this.RaisePropertyChanged("nCrwOnboard");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=18)]
        public int nCrwExpected {
            get {
                return this.nCrwExpectedField;
            }
            set {
                this.nCrwExpectedField = value;
                this.RaisePropertyChanged("nCrwExpected");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=19)]
        public int nCrwDisembarked {
            get {
                return this.nCrwDisembarkedField;
            }
            set {
                this.nCrwDisembarkedField = value;
                this.RaisePropertyChanged("nCrwDisembarked");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=20)]
        public int nCrwDisembarking {
            get {
                return this.nCrwDisembarkingField;
            }
            set {
                this.nCrwDisembarkingField = value;
                this.RaisePropertyChanged("nCrwDisembarking");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=21)]
        public int nTotal {
            get {
                return this.nTotalField;
            }
            set {
                this.nTotalField = value;
                this.RaisePropertyChanged("nTotal");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=22)]
        public int nTotalOnboard {
            get {
                return this.nTotalOnboardField;
            }
            set {
                this.nTotalOnboardField = value;
                this.RaisePropertyChanged("nTotalOnboard");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=23)]
        public int nTotalShoreside {
            get {
                return this.nTotalShoresideField;
            }
            set {
                this.nTotalShoresideField = value;
                this.RaisePropertyChanged("nTotalShoreside");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=24)]
        public int nTotalOvernight {
            get {
                return this.nTotalOvernightField;
            }
            set {
                this.nTotalOvernightField = value;
                this.RaisePropertyChanged("nTotalOvernight");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=25)]
        public int nTotalExpected {
            get {
                return this.nTotalExpectedField;
            }
            set {
                this.nTotalExpectedField = value;
                this.RaisePropertyChanged("nTotalExpected");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=26)]
        public int nTotalDisembarked {
            get {
                return this.nTotalDisembarkedField;
            }
            set {
                this.nTotalDisembarkedField = value;
                this.RaisePropertyChanged("nTotalDisembarked");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=27)]
        public int nTotalDisembarking {
            get {
                return this.nTotalDisembarkingField;
            }
            set {
                this.nTotalDisembarkingField = value;
                this.RaisePropertyChanged("nTotalDisembarking");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=28)]
        public int nVisTotal {
            get {
                return this.nVisTotalField;
            }
            set {
                this.nVisTotalField = value;
                this.RaisePropertyChanged("nVisTotal");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=29)]
        public int nPaxNotPassImmigration {
            get {
                return this.nPaxNotPassImmigrationField;
            }
            set {
                this.nPaxNotPassImmigrationField = value;
                this.RaisePropertyChanged("nPaxNotPassImmigration");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=30)]
        public int nCrewNotPassImmigration {
            get {
                return this.nCrewNotPassImmigrationField;
            }
            set {
                this.nCrewNotPassImmigrationField = value;
                this.RaisePropertyChanged("nCrewNotPassImmigration");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=31)]
        public int nResNotPassImmigration {
            get {
                return this.nResNotPassImmigrationField;
            }
            set {
                this.nResNotPassImmigrationField = value;
                this.RaisePropertyChanged("nResNotPassImmigration");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=32)]
        public int nPaxExcludeImmigration {
            get {
                return this.nPaxExcludeImmigrationField;
            }
            set {
                this.nPaxExcludeImmigrationField = value;
                this.RaisePropertyChanged("nPaxExcludeImmigration");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=33)]
        public int nCrewExcludeImmigration {
            get {
                return this.nCrewExcludeImmigrationField;
            }
            set {
                this.nCrewExcludeImmigrationField = value;
                this.RaisePropertyChanged("nCrewExcludeImmigration");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=34)]
        public int nResExcludeImmigration {
            get {
                return this.nResExcludeImmigrationField;
            }
            set {
                this.nResExcludeImmigrationField = value;
                this.RaisePropertyChanged("nResExcludeImmigration");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=35)]
        public int nPaxPassImmigration {
            get {
                return this.nPaxPassImmigrationField;
            }
            set {
                this.nPaxPassImmigrationField = value;
                this.RaisePropertyChanged("nPaxPassImmigration");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=36)]
        public int nCrewPassImmigration {
            get {
                return this.nCrewPassImmigrationField;
            }
            set {
                this.nCrewPassImmigrationField = value;
                this.RaisePropertyChanged("nCrewPassImmigration");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=37)]
        public int nResPassImmigration {
            get {
                return this.nResPassImmigrationField;
            }
            set {
                this.nResPassImmigrationField = value;
                this.RaisePropertyChanged("nResPassImmigration");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=38)]
        public string sPortName {
            get {
                return this.sPortNameField;
            }
            set {
                this.sPortNameField = value;
                this.RaisePropertyChanged("sPortName");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=39)]
        public int nVehicleOnboard {
            get {
                return this.nVehicleOnboardField;
            }
            set {
                this.nVehicleOnboardField = value;
                this.RaisePropertyChanged("nVehicleOnboard");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=40)]
        public int nVehicleExpected {
            get {
                return this.nVehicleExpectedField;
            }
            set {
                this.nVehicleExpectedField = value;
                this.RaisePropertyChanged("nVehicleExpected");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=41)]
        public int nVehicleDisembarked {
            get {
                return this.nVehicleDisembarkedField;
            }
            set {
                this.nVehicleDisembarkedField = value;
                this.RaisePropertyChanged("nVehicleDisembarked");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=42)]
        public int nVehicleDisembarking {
            get {
                return this.nVehicleDisembarkingField;
            }
            set {
                this.nVehicleDisembarkingField = value;
                this.RaisePropertyChanged("nVehicleDisembarking");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=43)]
        public decimal nVehicleOnboardUnit {
            get {
                return this.nVehicleOnboardUnitField;
            }
            set {
                this.nVehicleOnboardUnitField = value;
                this.RaisePropertyChanged("nVehicleOnboardUnit");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=44)]
        public decimal nVehicleExpectedUnit {
            get {
                return this.nVehicleExpectedUnitField;
            }
            set {
                this.nVehicleExpectedUnitField = value;
                this.RaisePropertyChanged("nVehicleExpectedUnit");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=45)]
        public decimal nVehicleDisembarkedUnit {
            get {
                return this.nVehicleDisembarkedUnitField;
            }
            set {
                this.nVehicleDisembarkedUnitField = value;
                this.RaisePropertyChanged("nVehicleDisembarkedUnit");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=46)]
        public decimal nVehicleDisembarkingUnit {
            get {
                return this.nVehicleDisembarkingUnitField;
            }
            set {
                this.nVehicleDisembarkingUnitField = value;
                this.RaisePropertyChanged("nVehicleDisembarkingUnit");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=47)]
        public int nCargoOnboard {
            get {
                return this.nCargoOnboardField;
            }
            set {
                this.nCargoOnboardField = value;
                this.RaisePropertyChanged("nCargoOnboard");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=48)]
        public int nCargoExpected {
            get {
                return this.nCargoExpectedField;
            }
            set {
                this.nCargoExpectedField = value;
                this.RaisePropertyChanged("nCargoExpected");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=49)]
        public int nCargoDisembarked {
            get {
                return this.nCargoDisembarkedField;
            }
            set {
                this.nCargoDisembarkedField = value;
                this.RaisePropertyChanged("nCargoDisembarked");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=50)]
        public int nCargoDisembarking {
            get {
                return this.nCargoDisembarkingField;
            }
            set {
                this.nCargoDisembarkingField = value;
                this.RaisePropertyChanged("nCargoDisembarking");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=51)]
        public decimal nCargoOnboardUnit {
            get {
                return this.nCargoOnboardUnitField;
            }
            set {
                this.nCargoOnboardUnitField = value;
                this.RaisePropertyChanged("nCargoOnboardUnit");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=52)]
        public decimal nCargoExpectedUnit {
            get {
                return this.nCargoExpectedUnitField;
            }
            set {
                this.nCargoExpectedUnitField = value;
                this.RaisePropertyChanged("nCargoExpectedUnit");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=53)]
        public decimal nCargoDisembarkedUnit {
            get {
                return this.nCargoDisembarkedUnitField;
            }
            set {
                this.nCargoDisembarkedUnitField = value;
                this.RaisePropertyChanged("nCargoDisembarkedUnit");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=54)]
        public decimal nCargoDisembarkingUnit {
            get {
                return this.nCargoDisembarkingUnitField;
            }
            set {
                this.nCargoDisembarkingUnitField = value;
                this.RaisePropertyChanged("nCargoDisembarkingUnit");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Order=55)]
        public CVisitorDetailCount[] oVisitor {
            get {
                return this.oVisitorField;
            }
            set {
                this.oVisitorField = value;
                this.RaisePropertyChanged("oVisitor");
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
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://fideliocruise.de/")]
    public partial class iGuestInfo : object, System.ComponentModel.INotifyPropertyChanged {
        
        private byte[] pictureField;
        
        private string gsFirstNameField;
        
        private string gsLastNameField;
        
        private string gsTitleField;
        
        private string gsSalutationField;
        
        private string gsAccIDField;
        
        private string gsCabinField;
        
        private int gnAgeField;
        
        private iAgeGroup geAgeGroupField;
        
        private iGuestType geGuestTypeField;
        
        private string gsAwardLevelField;
        
        private bool gbIntoxField;
        
        private bool gbAllowPostingField;
        
        private string gsGenderField;
        
        private bool gbOnboardField;
        
        private System.DateTime gdEmbDateField;
        
        private System.DateTime gdDisDateField;
        
        private string gsPassNatField;
        
        private string gsNatField;
        
        private string gsBirthNatField;
        
        private System.Data.DataSet goPackageField;
        
        private System.Data.DataTable goPromoField;
        
        private decimal gnCreditLimitField;
        
        private string gsBoardCCField;
        
        private double gnGCBalanceField;
        
        private string gsGCTemplateNameField;
        
        private System.DateTime gdGCExpiryDateField;
        
        private System.DateTime gdGCActivationDateField;
        
        private string gsGCRemarkField;
        
        private bool gbGCActivatedField;
        
        private bool gbGCPrepaidField;
        
        private double gnGCValueField;
        
        private double gnGCPriceField;
        
        private string gsGCReasonField;
        
        private bool gbCancelField;
        
        private string[] gaEligibleField;
        
        private bool gbPersonalizeField;
        
        private int gnGCTemplateIDField;
        
        private int gnGCPaxIDField;
        
        private bool gbNonInclusiveField;
        
        private System.DateTime gdBirthDateField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary", Order=0)]
        public byte[] Picture {
            get {
                return this.pictureField;
            }
            set {
                this.pictureField = value;
                this.RaisePropertyChanged("Picture");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string gsFirstName {
            get {
                return this.gsFirstNameField;
            }
            set {
                this.gsFirstNameField = value;
                this.RaisePropertyChanged("gsFirstName");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public string gsLastName {
            get {
                return this.gsLastNameField;
            }
            set {
                this.gsLastNameField = value;
                this.RaisePropertyChanged("gsLastName");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public string gsTitle {
            get {
                return this.gsTitleField;
            }
            set {
                this.gsTitleField = value;
                this.RaisePropertyChanged("gsTitle");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public string gsSalutation {
            get {
                return this.gsSalutationField;
            }
            set {
                this.gsSalutationField = value;
                this.RaisePropertyChanged("gsSalutation");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public string gsAccID {
            get {
                return this.gsAccIDField;
            }
            set {
                this.gsAccIDField = value;
                this.RaisePropertyChanged("gsAccID");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public string gsCabin {
            get {
                return this.gsCabinField;
            }
            set {
                this.gsCabinField = value;
                this.RaisePropertyChanged("gsCabin");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public int gnAge {
            get {
                return this.gnAgeField;
            }
            set {
                this.gnAgeField = value;
                this.RaisePropertyChanged("gnAge");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public iAgeGroup geAgeGroup {
            get {
                return this.geAgeGroupField;
            }
            set {
                this.geAgeGroupField = value;
                this.RaisePropertyChanged("geAgeGroup");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        public iGuestType geGuestType {
            get {
                return this.geGuestTypeField;
            }
            set {
                this.geGuestTypeField = value;
                this.RaisePropertyChanged("geGuestType");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        public string gsAwardLevel {
            get {
                return this.gsAwardLevelField;
            }
            set {
                this.gsAwardLevelField = value;
                this.RaisePropertyChanged("gsAwardLevel");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=11)]
        public bool gbIntox {
            get {
                return this.gbIntoxField;
            }
            set {
                this.gbIntoxField = value;
                this.RaisePropertyChanged("gbIntox");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=12)]
        public bool gbAllowPosting {
            get {
                return this.gbAllowPostingField;
            }
            set {
                this.gbAllowPostingField = value;
                this.RaisePropertyChanged("gbAllowPosting");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=13)]
        public string gsGender {
            get {
                return this.gsGenderField;
            }
            set {
                this.gsGenderField = value;
                this.RaisePropertyChanged("gsGender");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=14)]
        public bool gbOnboard {
            get {
                return this.gbOnboardField;
            }
            set {
                this.gbOnboardField = value;
                this.RaisePropertyChanged("gbOnboard");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=15)]
        public System.DateTime gdEmbDate {
            get {
                return this.gdEmbDateField;
            }
            set {
                this.gdEmbDateField = value;
                this.RaisePropertyChanged("gdEmbDate");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=16)]
        public System.DateTime gdDisDate {
            get {
                return this.gdDisDateField;
            }
            set {
                this.gdDisDateField = value;
                this.RaisePropertyChanged("gdDisDate");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=17)]
        public string gsPassNat {
            get {
                return this.gsPassNatField;
            }
            set {
                this.gsPassNatField = value;
                this.RaisePropertyChanged("gsPassNat");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=18)]
        public string gsNat {
            get {
                return this.gsNatField;
            }
            set {
                this.gsNatField = value;
                this.RaisePropertyChanged("gsNat");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=19)]
        public string gsBirthNat {
            get {
                return this.gsBirthNatField;
            }
            set {
                this.gsBirthNatField = value;
                this.RaisePropertyChanged("gsBirthNat");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=20)]
        public System.Data.DataSet goPackage {
            get {
                return this.goPackageField;
            }
            set {
                this.goPackageField = value;
                this.RaisePropertyChanged("goPackage");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=21)]
        public System.Data.DataTable goPromo {
            get {
                return this.goPromoField;
            }
            set {
                this.goPromoField = value;
                this.RaisePropertyChanged("goPromo");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=22)]
        public decimal gnCreditLimit {
            get {
                return this.gnCreditLimitField;
            }
            set {
                this.gnCreditLimitField = value;
                this.RaisePropertyChanged("gnCreditLimit");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=23)]
        public string gsBoardCC {
            get {
                return this.gsBoardCCField;
            }
            set {
                this.gsBoardCCField = value;
                this.RaisePropertyChanged("gsBoardCC");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=24)]
        public double gnGCBalance {
            get {
                return this.gnGCBalanceField;
            }
            set {
                this.gnGCBalanceField = value;
                this.RaisePropertyChanged("gnGCBalance");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=25)]
        public string gsGCTemplateName {
            get {
                return this.gsGCTemplateNameField;
            }
            set {
                this.gsGCTemplateNameField = value;
                this.RaisePropertyChanged("gsGCTemplateName");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=26)]
        public System.DateTime gdGCExpiryDate {
            get {
                return this.gdGCExpiryDateField;
            }
            set {
                this.gdGCExpiryDateField = value;
                this.RaisePropertyChanged("gdGCExpiryDate");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=27)]
        public System.DateTime gdGCActivationDate {
            get {
                return this.gdGCActivationDateField;
            }
            set {
                this.gdGCActivationDateField = value;
                this.RaisePropertyChanged("gdGCActivationDate");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=28)]
        public string gsGCRemark {
            get {
                return this.gsGCRemarkField;
            }
            set {
                this.gsGCRemarkField = value;
                this.RaisePropertyChanged("gsGCRemark");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=29)]
        public bool gbGCActivated {
            get {
                return this.gbGCActivatedField;
            }
            set {
                this.gbGCActivatedField = value;
                this.RaisePropertyChanged("gbGCActivated");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=30)]
        public bool gbGCPrepaid {
            get {
                return this.gbGCPrepaidField;
            }
            set {
                this.gbGCPrepaidField = value;
                this.RaisePropertyChanged("gbGCPrepaid");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=31)]
        public double gnGCValue {
            get {
                return this.gnGCValueField;
            }
            set {
                this.gnGCValueField = value;
                this.RaisePropertyChanged("gnGCValue");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=32)]
        public double gnGCPrice {
            get {
                return this.gnGCPriceField;
            }
            set {
                this.gnGCPriceField = value;
                this.RaisePropertyChanged("gnGCPrice");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=33)]
        public string gsGCReason {
            get {
                return this.gsGCReasonField;
            }
            set {
                this.gsGCReasonField = value;
                this.RaisePropertyChanged("gsGCReason");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=34)]
        public bool gbCancel {
            get {
                return this.gbCancelField;
            }
            set {
                this.gbCancelField = value;
                this.RaisePropertyChanged("gbCancel");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Order=35)]
        public string[] gaEligible {
            get {
                return this.gaEligibleField;
            }
            set {
                this.gaEligibleField = value;
                this.RaisePropertyChanged("gaEligible");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=36)]
        public bool gbPersonalize {
            get {
                return this.gbPersonalizeField;
            }
            set {
                this.gbPersonalizeField = value;
                this.RaisePropertyChanged("gbPersonalize");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=37)]
        public int gnGCTemplateID {
            get {
                return this.gnGCTemplateIDField;
            }
            set {
                this.gnGCTemplateIDField = value;
                this.RaisePropertyChanged("gnGCTemplateID");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=38)]
        public int gnGCPaxID {
            get {
                return this.gnGCPaxIDField;
            }
            set {
                this.gnGCPaxIDField = value;
                this.RaisePropertyChanged("gnGCPaxID");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=39)]
        public bool gbNonInclusive {
            get {
                return this.gbNonInclusiveField;
            }
            set {
                this.gbNonInclusiveField = value;
                this.RaisePropertyChanged("gbNonInclusive");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=40)]
        public System.DateTime gdBirthDate {
            get {
                return this.gdBirthDateField;
            }
            set {
                this.gdBirthDateField = value;
                this.RaisePropertyChanged("gdBirthDate");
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
