namespace CyvoFen.OrderEntry.PmsManagement.FCWS
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://fideliocruise.de/")]
    public class GuestInfo : object, System.ComponentModel.INotifyPropertyChanged {
        
        private int gnAccIDField;
        
        private AccountType geAccountTypeField;
        
        private bool gbAllowPostingField;
        
        private string gsNameField;
        
        private string gsCabinField;
        
        private System.DateTime gdEmbDateField;
        
        private System.DateTime gdDisDateField;
        
        private System.DateTime gdBirthDateField;
        
        private string gsEMailField;
        
        private decimal gnBalanceField;
        
        private string gsFirstNameField;
        
        private string gsLastNameField;
        
        private string gsSalutationField;
        
        private string gsTitleField;
        
        private string gsGenderField;
        
        private iAgeGroup geAgeGroupField;
        
        private string gsLanguageField;
        
        private string gsResStatusField;
        
        private string gsGroupField;
        
        private string gsGroupShoreIDField;
        
        private string gsCategoryField;
        
        private string gsAddressField;
        
        private string gsStreetField;
        
        private string gsCityField;
        
        private string gsZipField;
        
        private string gsStateField;
        
        private string gsCountryField;
        
        private string gsTelField;
        
        private decimal gnCreditLimitField;
        
        private string gsShipEMailField;
        
        private string gsPinField;
        
        private string gsAuthKeyField;
        
        private string gsBookNoField;
        
        private string gsShoreIDField;
        
        private string gsVGuestIDField;
        
        private string gsAwardField;
        
        private string gsBoardCardField;
        
        private int gnRoutedAccField;
        
        private bool gbRoutedEnableField;
        
        private decimal gnRouteCreditLimitField;
        
        private string gsPassportCountryField;
        
        private byte[] gbyPictureField;
        
        private string gsCabinStewardNameField;
        
        private string gsHandicapField;
        
        private string gsHandicapRemarkField;
        
        private string gsMusterStationField;
        
        private bool gbOnboardField;
        
        private string gsSafetyNoField;
        
        private MusterStation goSafetyMusterStationField;
        
        private MusterStation[] goEmergencyMusterStationField;
        
        private bool gbNoSafetyDrillField;
        
        private PictureSource gePictureField;
        
        private System.DateTime gdLastPictureDateField;
        
        private string gsFreqCardNoField;
        
        private string gsPriceCategoryField;
        
        private string gsCabinTypeField;
        
        private decimal gnNoneRefundableCreditField;

        private int gnCurrentCruiseIDField;

        private string gsPassportNoField;

        private string gsPaymentDepField;

        private string gsClaasificationField;

        private System.DateTime gdSysdateField;

        private System.DateTime gdCurrentCruiseStartDateField;

        private int gnPGIDField;

        private string gsCruiseItnIDField;

        private string gsResRefrenceField;

        private string gsDeckField;

        private string gsExternalIDField;

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public int gnAccID {
            get {
                return this.gnAccIDField;
            }
            set {
                this.gnAccIDField = value;
                this.RaisePropertyChanged("gnAccID");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public AccountType geAccountType {
            get {
                return this.geAccountTypeField;
            }
            set {
                this.geAccountTypeField = value;
                this.RaisePropertyChanged("geAccountType");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public bool gbAllowPosting {
            get {
                return this.gbAllowPostingField;
            }
            set {
                this.gbAllowPostingField = value;
                this.RaisePropertyChanged("gbAllowPosting");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public string gsName {
            get {
                return this.gsNameField;
            }
            set {
                this.gsNameField = value;
                this.RaisePropertyChanged("gsName");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public string gsCabin {
            get {
                return this.gsCabinField;
            }
            set {
                this.gsCabinField = value;
                this.RaisePropertyChanged("gsCabin");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public System.DateTime gdEmbDate {
            get {
                return this.gdEmbDateField;
            }
            set {
                this.gdEmbDateField = value;
                this.RaisePropertyChanged("gdEmbDate");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public System.DateTime gdDisDate {
            get {
                return this.gdDisDateField;
            }
            set {
                this.gdDisDateField = value;
                this.RaisePropertyChanged("gdDisDate");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public System.DateTime gdBirthDate {
            get {
                return this.gdBirthDateField;
            }
            set {
                this.gdBirthDateField = value;
                this.RaisePropertyChanged("gdBirthDate");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public string gsEMail {
            get {
                return this.gsEMailField;
            }
            set {
                this.gsEMailField = value;
                this.RaisePropertyChanged("gsEMail");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        public decimal gnBalance {
            get {
                return this.gnBalanceField;
            }
            set {
                this.gnBalanceField = value;
                this.RaisePropertyChanged("gnBalance");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        public string gsFirstName {
            get {
                return this.gsFirstNameField;
            }
            set {
                this.gsFirstNameField = value;
                this.RaisePropertyChanged("gsFirstName");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=11)]
        public string gsLastName {
            get {
                return this.gsLastNameField;
            }
            set {
                this.gsLastNameField = value;
                this.RaisePropertyChanged("gsLastName");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=12)]
        public string gsSalutation {
            get {
                return this.gsSalutationField;
            }
            set {
                this.gsSalutationField = value;
                this.RaisePropertyChanged("gsSalutation");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=13)]
        public string gsTitle {
            get {
                return this.gsTitleField;
            }
            set {
                this.gsTitleField = value;
                this.RaisePropertyChanged("gsTitle");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=14)]
        public string gsGender {
            get {
                return this.gsGenderField;
            }
            set {
                this.gsGenderField = value;
                this.RaisePropertyChanged("gsGender");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=15)]
        public iAgeGroup geAgeGroup {
            get {
                return this.geAgeGroupField;
            }
            set {
                this.geAgeGroupField = value;
                this.RaisePropertyChanged("geAgeGroup");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=16)]
        public string gsLanguage {
            get {
                return this.gsLanguageField;
            }
            set {
                this.gsLanguageField = value;
                this.RaisePropertyChanged("gsLanguage");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=17)]
        public string gsResStatus {
            get {
                return this.gsResStatusField;
            }
            set {
                this.gsResStatusField = value;
                this.RaisePropertyChanged("gsResStatus");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=18)]
        public string gsGroup {
            get {
                return this.gsGroupField;
            }
            set {
                this.gsGroupField = value;
                this.RaisePropertyChanged("gsGroup");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=19)]
        public string gsGroupShoreID {
            get {
                return this.gsGroupShoreIDField;
            }
            set {
                this.gsGroupShoreIDField = value;
                this.RaisePropertyChanged("gsGroupShoreID");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=20)]
        public string gsCategory {
            get {
                return this.gsCategoryField;
            }
            set {
                this.gsCategoryField = value;
                this.RaisePropertyChanged("gsCategory");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=21)]
        public string gsAddress {
            get {
                return this.gsAddressField;
            }
            set {
                this.gsAddressField = value;
                this.RaisePropertyChanged("gsAddress");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=22)]
        public string gsStreet {
            get {
                return this.gsStreetField;
            }
            set {
                this.gsStreetField = value;
                this.RaisePropertyChanged("gsStreet");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=23)]
        public string gsCity {
            get {
                return this.gsCityField;
            }
            set {
                this.gsCityField = value;
                this.RaisePropertyChanged("gsCity");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=24)]
        public string gsZip {
            get {
                return this.gsZipField;
            }
            set {
                this.gsZipField = value;
                this.RaisePropertyChanged("gsZip");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=25)]
        public string gsState {
            get {
                return this.gsStateField;
            }
            set {
                this.gsStateField = value;
                this.RaisePropertyChanged("gsState");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=26)]
        public string gsCountry {
            get {
                return this.gsCountryField;
            }
            set {
                this.gsCountryField = value;
                this.RaisePropertyChanged("gsCountry");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=27)]
        public string gsTel {
            get {
                return this.gsTelField;
            }
            set {
                this.gsTelField = value;
                this.RaisePropertyChanged("gsTel");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=28)]
        public decimal gnCreditLimit {
            get {
                return this.gnCreditLimitField;
            }
            set {
                this.gnCreditLimitField = value;
                this.RaisePropertyChanged("gnCreditLimit");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=29)]
        public string gsShipEMail {
            get {
                return this.gsShipEMailField;
            }
            set {
                this.gsShipEMailField = value;
                this.RaisePropertyChanged("gsShipEMail");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=30)]
        public string gsPin {
            get {
                return this.gsPinField;
            }
            set {
                this.gsPinField = value;
                this.RaisePropertyChanged("gsPin");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=31)]
        public string gsAuthKey {
            get {
                return this.gsAuthKeyField;
            }
            set {
                this.gsAuthKeyField = value;
                this.RaisePropertyChanged("gsAuthKey");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=32)]
        public string gsBookNo {
            get {
                return this.gsBookNoField;
            }
            set {
                this.gsBookNoField = value;
                this.RaisePropertyChanged("gsBookNo");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=33)]
        public string gsShoreID {
            get {
                return this.gsShoreIDField;
            }
            set {
                this.gsShoreIDField = value;
                this.RaisePropertyChanged("gsShoreID");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=34)]
        public string gsVGuestID {
            get {
                return this.gsVGuestIDField;
            }
            set {
                this.gsVGuestIDField = value;
                this.RaisePropertyChanged("gsVGuestID");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=35)]
        public string gsAward {
            get {
                return this.gsAwardField;
            }
            set {
                this.gsAwardField = value;
                this.RaisePropertyChanged("gsAward");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=36)]
        public string gsBoardCard {
            get {
                return this.gsBoardCardField;
            }
            set {
                this.gsBoardCardField = value;
                this.RaisePropertyChanged("gsBoardCard");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=37)]
        public int gnRoutedAcc {
            get {
                return this.gnRoutedAccField;
            }
            set {
                this.gnRoutedAccField = value;
                this.RaisePropertyChanged("gnRoutedAcc");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=38)]
        public bool gbRoutedEnable {
            get {
                return this.gbRoutedEnableField;
            }
            set {
                this.gbRoutedEnableField = value;
                this.RaisePropertyChanged("gbRoutedEnable");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=39)]
        public decimal gnRouteCreditLimit {
            get {
                return this.gnRouteCreditLimitField;
            }
            set {
                this.gnRouteCreditLimitField = value;
                this.RaisePropertyChanged("gnRouteCreditLimit");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=40)]
        public string gsPassportCountry {
            get {
                return this.gsPassportCountryField;
            }
            set {
                this.gsPassportCountryField = value;
                this.RaisePropertyChanged("gsPassportCountry");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary", Order=41)]
        public byte[] gbyPicture {
            get {
                return this.gbyPictureField;
            }
            set {
                this.gbyPictureField = value;
                this.RaisePropertyChanged("gbyPicture");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=42)]
        public string gsCabinStewardName {
            get {
                return this.gsCabinStewardNameField;
            }
            set {
                this.gsCabinStewardNameField = value;
                this.RaisePropertyChanged("gsCabinStewardName");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=43)]
        public string gsHandicap {
            get {
                return this.gsHandicapField;
            }
            set {
                this.gsHandicapField = value;
                this.RaisePropertyChanged("gsHandicap");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=44)]
        public string gsHandicapRemark {
            get {
                return this.gsHandicapRemarkField;
            }
            set {
                this.gsHandicapRemarkField = value;
                this.RaisePropertyChanged("gsHandicapRemark");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=45)]
        public string gsMusterStation {
            get {
                return this.gsMusterStationField;
            }
            set {
                this.gsMusterStationField = value;
                this.RaisePropertyChanged("gsMusterStation");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=46)]
        public bool gbOnboard {
            get {
                return this.gbOnboardField;
            }
            set {
                this.gbOnboardField = value;
                this.RaisePropertyChanged("gbOnboard");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=47)]
        public string gsSafetyNo {
            get {
                return this.gsSafetyNoField;
            }
            set {
                this.gsSafetyNoField = value;
                this.RaisePropertyChanged("gsSafetyNo");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=48)]
        public MusterStation goSafetyMusterStation {
            get {
                return this.goSafetyMusterStationField;
            }
            set {
                this.goSafetyMusterStationField = value;
                this.RaisePropertyChanged("goSafetyMusterStation");
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=49)]
        public MusterStation[] goEmergencyMusterStation {
            get {
                return this.goEmergencyMusterStationField;
            }
            set {
                this.goEmergencyMusterStationField = value;
                this.RaisePropertyChanged("goEmergencyMusterStation");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=50)]
        public bool gbNoSafetyDrill {
            get {
                return this.gbNoSafetyDrillField;
            }
            set {
                this.gbNoSafetyDrillField = value;
                this.RaisePropertyChanged("gbNoSafetyDrill");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=51)]
        public PictureSource gePicture {
            get {
                return this.gePictureField;
            }
            set {
                this.gePictureField = value;
                this.RaisePropertyChanged("gePicture");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=52)]
        public System.DateTime gdLastPictureDate {
            get {
                return this.gdLastPictureDateField;
            }
            set {
                this.gdLastPictureDateField = value;
                this.RaisePropertyChanged("gdLastPictureDate");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=53)]
        public string gsFreqCardNo {
            get {
                return this.gsFreqCardNoField;
            }
            set {
                this.gsFreqCardNoField = value;
                this.RaisePropertyChanged("gsFreqCardNo");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=54)]
        public string gsPriceCategory {
            get {
                return this.gsPriceCategoryField;
            }
            set {
                this.gsPriceCategoryField = value;
                this.RaisePropertyChanged("gsPriceCategory");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=55)]
        public string gsCabinType {
            get {
                return this.gsCabinTypeField;
            }
            set {
                this.gsCabinTypeField = value;
                this.RaisePropertyChanged("gsCabinType");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=56)]
        public decimal gnNoneRefundableCredit {
            get {
                return this.gnNoneRefundableCreditField;
            }
            set {
                this.gnNoneRefundableCreditField = value;
                this.RaisePropertyChanged("gnNoneRefundableCredit");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=57)]
        public int gnCurrentCruiseID {
            get {
                return this.gnCurrentCruiseIDField;
            }
            set {
                this.gnCurrentCruiseIDField = value;
                this.RaisePropertyChanged("gnCurrentCruiseID");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=58)]
        public string gsPassportNo {
            get {
                return this.gsPassportNoField;
            }
            set {
                this.gsPassportNoField = value;
                this.RaisePropertyChanged("gsPassportNo");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=59)]
        public string gsPaymentDep {
            get {
                return this.gsPaymentDepField;
            }
            set {
                this.gsPaymentDepField = value;
                this.RaisePropertyChanged("gsPaymentDep");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=60)]
        public string gsClaasification {
            get {
                return this.gsClaasificationField;
            }
            set {
                this.gsClaasificationField = value;
                this.RaisePropertyChanged("gsClaasification");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=61)]
        public System.DateTime gdSysdate {
            get {
                return this.gdSysdateField;
            }
            set {
                this.gdSysdateField = value;
                this.RaisePropertyChanged("gdSysdate");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=62)]
        public System.DateTime gdCurrentCruiseStartDate {
            get {
                return this.gdCurrentCruiseStartDateField;
            }
            set {
                this.gdCurrentCruiseStartDateField = value;
                this.RaisePropertyChanged("gdCurrentCruiseStartDate");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=63)]
        public int gnPGID {
            get {
                return this.gnPGIDField;
            }
            set {
                this.gnPGIDField = value;
                this.RaisePropertyChanged("gnPGID");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=64)]
        public string gsCruiseItnID {
            get {
                return this.gsCruiseItnIDField;
            }
            set {
                this.gsCruiseItnIDField = value;
                this.RaisePropertyChanged("gsCruiseItnID");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=65)]
        public string gsResRefrence {
            get {
                return this.gsResRefrenceField;
            }
            set {
                this.gsResRefrenceField = value;
                this.RaisePropertyChanged("gsResRefrence");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=66)]
        public string gsDeck {
            get {
                return this.gsDeckField;
            }
            set {
                this.gsDeckField = value;
                this.RaisePropertyChanged("gsDeck");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=67)]
        public string gsExternalID {
            get {
                return this.gsExternalIDField;
            }
            set {
                this.gsExternalIDField = value;
                this.RaisePropertyChanged("gsExternalID");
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://fideliocruise.de/")]
    public class CDiscRate : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string gsTypeField;
        
        private int gnNumberField;
        
        private decimal gnRateField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string gsType {
            get {
                return this.gsTypeField;
            }
            set {
                this.gsTypeField = value;
                this.RaisePropertyChanged("gsType");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public int gnNumber {
            get {
                return this.gnNumberField;
            }
            set {
                this.gnNumberField = value;
                this.RaisePropertyChanged("gnNumber");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public decimal gnRate {
            get {
                return this.gnRateField;
            }
            set {
                this.gnRateField = value;
                this.RaisePropertyChanged("gnRate");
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://fideliocruise.de/")]
    public class CAdvanceLoyaltyDiscount : object, System.ComponentModel.INotifyPropertyChanged {
        
        private int gnDiscNoField;
        
        private decimal gnDiscLimitField;
        
        private CDiscRate[] goEligibilityField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public int gnDiscNo {
            get {
                return this.gnDiscNoField;
            }
            set {
                this.gnDiscNoField = value;
                this.RaisePropertyChanged("gnDiscNo");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public decimal gnDiscLimit {
            get {
                return this.gnDiscLimitField;
            }
            set {
                this.gnDiscLimitField = value;
                this.RaisePropertyChanged("gnDiscLimit");
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=2)]
        public CDiscRate[] goEligibility {
            get {
                return this.goEligibilityField;
            }
            set {
                this.goEligibilityField = value;
                this.RaisePropertyChanged("goEligibility");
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://fideliocruise.de/")]
    public class CVisitorDetailCount : object, System.ComponentModel.INotifyPropertyChanged {

        private string codeField;

        private string descriptionField;

        private int countField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string Code {
            get {
                return this.codeField;
            }
            set {
                this.codeField = value;
                this.RaisePropertyChanged("Code");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 1)]
        public string Description
        {
            get
            {
                return this.descriptionField;
            }
            set
            {
                this.descriptionField = value;
                this.RaisePropertyChanged("Description");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public int Count {
            get {
                return this.countField;
            }
            set {
                this.countField = value;
                this.RaisePropertyChanged("Count");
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
