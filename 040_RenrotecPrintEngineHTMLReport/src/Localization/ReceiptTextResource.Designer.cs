namespace CyvoFen.Core.Localization {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class ReceiptTextResource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal ReceiptTextResource() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("CyvoFen.Core.Localization.ReceiptTextResource", typeof(ReceiptTextResource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string AdvancedOrder {
            get {
                return ResourceManager.GetString("AdvancedOrder", resourceCulture);
            }
        }
        
        public static string ApplicationLabel {
            get {
                return ResourceManager.GetString("ApplicationLabel", resourceCulture);
            }
        }
        
        public static string Area {
            get {
                return ResourceManager.GetString("Area", resourceCulture);
            }
        }
        
        public static string AuthorizationMode {
            get {
                return ResourceManager.GetString("AuthorizationMode", resourceCulture);
            }
        }
        
        public static string BALANCE {
            get {
                return ResourceManager.GetString("BALANCE", resourceCulture);
            }
        }
        
        public static string BalanceDue {
            get {
                return ResourceManager.GetString("BalanceDue", resourceCulture);
            }
        }
        
        public static string BusinessDate {
            get {
                return ResourceManager.GetString("BusinessDate", resourceCulture);
            }
        }
        
        public static string Cabin {
            get {
                return ResourceManager.GetString("Cabin", resourceCulture);
            }
        }
        
        public static string Card {
            get {
                return ResourceManager.GetString("Card", resourceCulture);
            }
        }
        
        public static string CardNumberShort {
            get {
                return ResourceManager.GetString("CardNumberShort", resourceCulture);
            }
        }
        
        public static string CashDeposit {
            get {
                return ResourceManager.GetString("CashDeposit", resourceCulture);
            }
        }
        
        public static string CashDrop {
            get {
                return ResourceManager.GetString("CashDrop", resourceCulture);
            }
        }
        
        public static string CashOutReprintWatermark {
            get {
                return ResourceManager.GetString("CashOutReprintWatermark", resourceCulture);
            }
        }
        
        public static string ChangeDue {
            get {
                return ResourceManager.GetString("ChangeDue", resourceCulture);
            }
        }
        
        public static string Check {
            get {
                return ResourceManager.GetString("Check", resourceCulture);
            }
        }
        
        public static string CheckReprintWatermark {
            get {
                return ResourceManager.GetString("CheckReprintWatermark", resourceCulture);
            }
        }
        
        public static string ClosedCheckReprint {
            get {
                return ResourceManager.GetString("ClosedCheckReprint", resourceCulture);
            }
        }
        
        public static string CreditCardOnFile {
            get {
                return ResourceManager.GetString("CreditCardOnFile", resourceCulture);
            }
        }
        
        public static string CustomerCopy {
            get {
                return ResourceManager.GetString("CustomerCopy", resourceCulture);
            }
        }
        
        public static string DayPart {
            get {
                return ResourceManager.GetString("DayPart", resourceCulture);
            }
        }
        
        public static string DeclaredTips {
            get {
                return ResourceManager.GetString("DeclaredTips", resourceCulture);
            }
        }
        
        public static string DoNotPay {
            get {
                return ResourceManager.GetString("DoNotPay", resourceCulture);
            }
        }
        
        public static string FAILED {
            get {
                return ResourceManager.GetString("FAILED", resourceCulture);
            }
        }
        
        public static string GIFT_CARD_BALANCE {
            get {
                return ResourceManager.GetString("GIFT_CARD_BALANCE", resourceCulture);
            }
        }
        
        public static string GoodUntil {
            get {
                return ResourceManager.GetString("GoodUntil", resourceCulture);
            }
        }
        
        public static string GuestInformation {
            get {
                return ResourceManager.GetString("GuestInformation", resourceCulture);
            }
        }
        
        public static string GuestName {
            get {
                return ResourceManager.GetString("GuestName", resourceCulture);
            }
        }
        
        public static string Hours {
            get {
                return ResourceManager.GetString("Hours", resourceCulture);
            }
        }
        
        public static string Issuer {
            get {
                return ResourceManager.GetString("Issuer", resourceCulture);
            }
        }
        
        public static string LastFour {
            get {
                return ResourceManager.GetString("LastFour", resourceCulture);
            }
        }
        
        public static string MCC106V13 {
            get {
                return ResourceManager.GetString("MCC106V13", resourceCulture);
            }
        }
        
        public static string MasterCard {
            get {
                return ResourceManager.GetString("MasterCard", resourceCulture);
            }
        }
        
        public static string MasterCardCredit {
            get {
                return ResourceManager.GetString("MasterCardCredit", resourceCulture);
            }
        }
        
        public static string Memo {
            get {
                return ResourceManager.GetString("Memo", resourceCulture);
            }
        }
        
        public static string MerchantCopy {
            get {
                return ResourceManager.GetString("MerchantCopy", resourceCulture);
            }
        }
        
        public static string NONE {
            get {
                return ResourceManager.GetString("NONE", resourceCulture);
            }
        }
        
        public static string NOT_REQUIRED {
            get {
                return ResourceManager.GetString("NOT_REQUIRED", resourceCulture);
            }
        }
        
        public static string NumberOfGuests {
            get {
                return ResourceManager.GetString("NumberOfGuests", resourceCulture);
            }
        }
        
        public static string OFFLINE_PIN_AND_SIGN {
            get {
                return ResourceManager.GetString("OFFLINE_PIN_AND_SIGN", resourceCulture);
            }
        }
        
        public static string OFFLINE_PIN_VERIFIED {
            get {
                return ResourceManager.GetString("OFFLINE_PIN_VERIFIED", resourceCulture);
            }
        }
        
        public static string ONLINE_PIN_VERIFIED {
            get {
                return ResourceManager.GetString("ONLINE_PIN_VERIFIED", resourceCulture);
            }
        }
        
        public static string Order {
            get {
                return ResourceManager.GetString("Order", resourceCulture);
            }
        }
        
        public static string OrderPickUp {
            get {
                return ResourceManager.GetString("OrderPickUp", resourceCulture);
            }
        }
        
        public static string PINVERIFIED {
            get {
                return ResourceManager.GetString("PINVERIFIED", resourceCulture);
            }
        }
        
        public static string PaidIn {
            get {
                return ResourceManager.GetString("PaidIn", resourceCulture);
            }
        }
        
        public static string PaidOut {
            get {
                return ResourceManager.GetString("PaidOut", resourceCulture);
            }
        }
        
        public static string PayerId {
            get {
                return ResourceManager.GetString("PayerId", resourceCulture);
            }
        }
        
        public static string PaymentCardChit_AdditionalTip {
            get {
                return ResourceManager.GetString("PaymentCardChit_AdditionalTip", resourceCulture);
            }
        }
        
        public static string PaymentCardChit_AltCardNumber {
            get {
                return ResourceManager.GetString("PaymentCardChit_AltCardNumber", resourceCulture);
            }
        }
        
        public static string PaymentCardChit_AltPaymentNumber {
            get {
                return ResourceManager.GetString("PaymentCardChit_AltPaymentNumber", resourceCulture);
            }
        }
        
        public static string PaymentCardChit_Amount {
            get {
                return ResourceManager.GetString("PaymentCardChit_Amount", resourceCulture);
            }
        }
        
        public static string PaymentCardChit_CheckNumber {
            get {
                return ResourceManager.GetString("PaymentCardChit_CheckNumber", resourceCulture);
            }
        }
        
        public static string PaymentCardChit_CreditCardAuthCode {
            get {
                return ResourceManager.GetString("PaymentCardChit_CreditCardAuthCode", resourceCulture);
            }
        }
        
        public static string PaymentCardChit_CreditCardCardHolder {
            get {
                return ResourceManager.GetString("PaymentCardChit_CreditCardCardHolder", resourceCulture);
            }
        }
        
        public static string PaymentCardChit_CreditCardEntryTypeLabel {
            get {
                return ResourceManager.GetString("PaymentCardChit_CreditCardEntryTypeLabel", resourceCulture);
            }
        }
        
        public static string PaymentCardChit_CreditCardPaymentNumber {
            get {
                return ResourceManager.GetString("PaymentCardChit_CreditCardPaymentNumber", resourceCulture);
            }
        }
        
        public static string PaymentCardChit_CreditCardReference {
            get {
                return ResourceManager.GetString("PaymentCardChit_CreditCardReference", resourceCulture);
            }
        }
        
        public static string PaymentCardChit_CustomerSignature {
            get {
                return ResourceManager.GetString("PaymentCardChit_CustomerSignature", resourceCulture);
            }
        }
        
        public static string PaymentCardChit_GiftCardAuthCode {
            get {
                return ResourceManager.GetString("PaymentCardChit_GiftCardAuthCode", resourceCulture);
            }
        }
        
        public static string PaymentCardChit_GiftCardBalance {
            get {
                return ResourceManager.GetString("PaymentCardChit_GiftCardBalance", resourceCulture);
            }
        }
        
        public static string PaymentCardChit_GiftCardCardNumber {
            get {
                return ResourceManager.GetString("PaymentCardChit_GiftCardCardNumber", resourceCulture);
            }
        }
        
        public static string PaymentCardChit_GiftCardPaymentNumber {
            get {
                return ResourceManager.GetString("PaymentCardChit_GiftCardPaymentNumber", resourceCulture);
            }
        }
        
        public static string PaymentCardChit_GiftCardReference {
            get {
                return ResourceManager.GetString("PaymentCardChit_GiftCardReference", resourceCulture);
            }
        }
        
        public static string PaymentCardChit_MerchantID {
            get {
                return ResourceManager.GetString("PaymentCardChit_MerchantID", resourceCulture);
            }
        }
        
        public static string PaymentCardChit_NA {
            get {
                return ResourceManager.GetString("PaymentCardChit_NA", resourceCulture);
            }
        }
        
        public static string PaymentCardChit_PAYMENT {
            get {
                return ResourceManager.GetString("PaymentCardChit_PAYMENT", resourceCulture);
            }
        }
        
        public static string PaymentCardChit_SignatureCaptured {
            get {
                return ResourceManager.GetString("PaymentCardChit_SignatureCaptured", resourceCulture);
            }
        }
        
        public static string PaymentCardChit_Subtotal {
            get {
                return ResourceManager.GetString("PaymentCardChit_Subtotal", resourceCulture);
            }
        }
        
        public static string PaymentCardChit_Tip {
            get {
                return ResourceManager.GetString("PaymentCardChit_Tip", resourceCulture);
            }
        }
        
        public static string PaymentCardChit_Total {
            get {
                return ResourceManager.GetString("PaymentCardChit_Total", resourceCulture);
            }
        }
        
        public static string PaymentCardChit_UNDEFINED {
            get {
                return ResourceManager.GetString("PaymentCardChit_UNDEFINED", resourceCulture);
            }
        }
        
        public static string PaymentCardChit_UnknownCardNumber {
            get {
                return ResourceManager.GetString("PaymentCardChit_UnknownCardNumber", resourceCulture);
            }
        }
        
        public static string PendingCashOutWatermark {
            get {
                return ResourceManager.GetString("PendingCashOutWatermark", resourceCulture);
            }
        }
        
        public static string Phone {
            get {
                return ResourceManager.GetString("Phone", resourceCulture);
            }
        }
        
        public static string PinVerifiedAgreement {
            get {
                return ResourceManager.GetString("PinVerifiedAgreement", resourceCulture);
            }
        }
        
        public static string PreOrder {
            get {
                return ResourceManager.GetString("PreOrder", resourceCulture);
            }
        }
        
        public static string ReceiptNeverPrinted {
            get {
                return ResourceManager.GetString("ReceiptNeverPrinted", resourceCulture);
            }
        }
        
        public static string Refund {
            get {
                return ResourceManager.GetString("Refund", resourceCulture);
            }
        }
        
        public static string Reprint {
            get {
                return ResourceManager.GetString("Reprint", resourceCulture);
            }
        }
        
        public static string RewardsSummary {
            get {
                return ResourceManager.GetString("RewardsSummary", resourceCulture);
            }
        }
        
        public static string SIGN {
            get {
                return ResourceManager.GetString("SIGN", resourceCulture);
            }
        }
        
        public static string SIGNATURE {
            get {
                return ResourceManager.GetString("SIGNATURE", resourceCulture);
            }
        }
        
        public static string Servers {
            get {
                return ResourceManager.GetString("Servers", resourceCulture);
            }
        }
        
        public static string StartingBank {
            get {
                return ResourceManager.GetString("StartingBank", resourceCulture);
            }
        }
        
        public static string Table {
            get {
                return ResourceManager.GetString("Table", resourceCulture);
            }
        }
        
        public static string Tender {
            get {
                return ResourceManager.GetString("Tender", resourceCulture);
            }
        }
        
        public static string TextResponse {
            get {
                return ResourceManager.GetString("TextResponse", resourceCulture);
            }
        }
        
        public static string TimeSentWatermark {
            get {
                return ResourceManager.GetString("TimeSentWatermark", resourceCulture);
            }
        }
        
        public static string Total {
            get {
                return ResourceManager.GetString("Total", resourceCulture);
            }
        }
        
        public static string TransNumberShort {
            get {
                return ResourceManager.GetString("TransNumberShort", resourceCulture);
            }
        }
        
        public static string User {
            get {
                return ResourceManager.GetString("User", resourceCulture);
            }
        }
        
        public static string VisaCredit {
            get {
                return ResourceManager.GetString("VisaCredit", resourceCulture);
            }
        }
    }
}
