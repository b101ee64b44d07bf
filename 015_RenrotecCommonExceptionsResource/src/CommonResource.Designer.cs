namespace Renrotec.Common.Exceptions.Resources {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class CommonResource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal CommonResource() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Renrotec.Common.Exceptions.Resources.CommonResource", typeof(CommonResource).Assembly);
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
        
        public static string adjustment_cannot_add_multiple_format {
            get {
                return ResourceManager.GetString("adjustment_cannot_add_multiple_format", resourceCulture);
            }
        }
        
        public static string adjustment_cannot_remove_combo_adjustment {
            get {
                return ResourceManager.GetString("adjustment_cannot_remove_combo_adjustment", resourceCulture);
            }
        }
        
        public static string adjustment_CannotCombineAdjustmentTypes {
            get {
                return ResourceManager.GetString("adjustment_CannotCombineAdjustmentTypes", resourceCulture);
            }
        }
        
        public static string adjustment_card_denied {
            get {
                return ResourceManager.GetString("adjustment_card_denied", resourceCulture);
            }
        }
        
        public static string adjustment_CheckVoided {
            get {
                return ResourceManager.GetString("adjustment_CheckVoided", resourceCulture);
            }
        }
        
        public static string adjustment_EmptyCheck {
            get {
                return ResourceManager.GetString("adjustment_EmptyCheck", resourceCulture);
            }
        }
        
        public static string adjustment_invalid_non_matching_ajustment_lists {
            get {
                return ResourceManager.GetString("adjustment_invalid_non_matching_ajustment_lists", resourceCulture);
            }
        }
        
        public static string adjustment_invalid_non_matching_amounts {
            get {
                return ResourceManager.GetString("adjustment_invalid_non_matching_amounts", resourceCulture);
            }
        }
        
        public static string adjustment_invalid_request_many_transactions {
            get {
                return ResourceManager.GetString("adjustment_invalid_request_many_transactions", resourceCulture);
            }
        }
        
        public static string adjustment_InvalidOrderItem {
            get {
                return ResourceManager.GetString("adjustment_InvalidOrderItem", resourceCulture);
            }
        }
        
        public static string adjustment_Itemcombo_comp_void {
            get {
                return ResourceManager.GetString("adjustment_Itemcombo_comp_void", resourceCulture);
            }
        }
        
        public static string adjustment_ItemComp {
            get {
                return ResourceManager.GetString("adjustment_ItemComp", resourceCulture);
            }
        }
        
        public static string adjustment_ItemVoided {
            get {
                return ResourceManager.GetString("adjustment_ItemVoided", resourceCulture);
            }
        }
        
        public static string adjustment_ItemVoidedOrCompd {
            get {
                return ResourceManager.GetString("adjustment_ItemVoidedOrCompd", resourceCulture);
            }
        }
        
        public static string adjustment_not_allowed_on_giftcard_cashout {
            get {
                return ResourceManager.GetString("adjustment_not_allowed_on_giftcard_cashout", resourceCulture);
            }
        }
        
        public static string admin_disabled_user {
            get {
                return ResourceManager.GetString("admin_disabled_user", resourceCulture);
            }
        }
        
        public static string admin_invalid_user {
            get {
                return ResourceManager.GetString("admin_invalid_user", resourceCulture);
            }
        }
        
        public static string admin_invalid_user_status {
            get {
                return ResourceManager.GetString("admin_invalid_user_status", resourceCulture);
            }
        }
        
        public static string admin_missing_user_external_map {
            get {
                return ResourceManager.GetString("admin_missing_user_external_map", resourceCulture);
            }
        }
        
        public static string advanceorder_invalid_pickupdate {
            get {
                return ResourceManager.GetString("advanceorder_invalid_pickupdate", resourceCulture);
            }
        }
        
        public static string cache_data_unavailable {
            get {
                return ResourceManager.GetString("cache_data_unavailable", resourceCulture);
            }
        }
        
        public static string card_is_invalid {
            get {
                return ResourceManager.GetString("card_is_invalid", resourceCulture);
            }
        }
        
        public static string card_number_is_invalid {
            get {
                return ResourceManager.GetString("card_number_is_invalid", resourceCulture);
            }
        }
        
        public static string check_cannot_close_with_open_balance {
            get {
                return ResourceManager.GetString("check_cannot_close_with_open_balance", resourceCulture);
            }
        }
        
        public static string check_contains_order_items {
            get {
                return ResourceManager.GetString("check_contains_order_items", resourceCulture);
            }
        }
        
        public static string check_contains_payment_authorization {
            get {
                return ResourceManager.GetString("check_contains_payment_authorization", resourceCulture);
            }
        }
        
        public static string check_for_reference_only_immutable {
            get {
                return ResourceManager.GetString("check_for_reference_only_immutable", resourceCulture);
            }
        }
        
        public static string check_invalid_check {
            get {
                return ResourceManager.GetString("check_invalid_check", resourceCulture);
            }
        }
        
        public static string check_master_not_found {
            get {
                return ResourceManager.GetString("check_master_not_found", resourceCulture);
            }
        }
        
        public static string check_not_expected_type {
            get {
                return ResourceManager.GetString("check_not_expected_type", resourceCulture);
            }
        }
        
        public static string check_not_found {
            get {
                return ResourceManager.GetString("check_not_found", resourceCulture);
            }
        }
        
        public static string check_overpayment {
            get {
                return ResourceManager.GetString("check_overpayment", resourceCulture);
            }
        }
        
        public static string check_parent_type_not_valid {
            get {
                return ResourceManager.GetString("check_parent_type_not_valid", resourceCulture);
            }
        }
        
        public static string check_payment_lock {
            get {
                return ResourceManager.GetString("check_payment_lock", resourceCulture);
            }
        }
        
        public static string check_payment_previous_day_immutable {
            get {
                return ResourceManager.GetString("check_payment_previous_day_immutable", resourceCulture);
            }
        }
        
        public static string combo_invalid_combo {
            get {
                return ResourceManager.GetString("combo_invalid_combo", resourceCulture);
            }
        }
        
        public static string combo_invalid_operation_invalid_collection {
            get {
                return ResourceManager.GetString("combo_invalid_operation_invalid_collection", resourceCulture);
            }
        }
        
        public static string combo_invalid_operation_invalid_quantity {
            get {
                return ResourceManager.GetString("combo_invalid_operation_invalid_quantity", resourceCulture);
            }
        }
        
        public static string combo_invalid_operation_item_unavailable {
            get {
                return ResourceManager.GetString("combo_invalid_operation_item_unavailable", resourceCulture);
            }
        }
        
        public static string combo_invalid_operation_no_items {
            get {
                return ResourceManager.GetString("combo_invalid_operation_no_items", resourceCulture);
            }
        }
        
        public static string combo_invalid_operation_quantity_mismatch {
            get {
                return ResourceManager.GetString("combo_invalid_operation_quantity_mismatch", resourceCulture);
            }
        }
        
        public static string component_invalid_identifier {
            get {
                return ResourceManager.GetString("component_invalid_identifier", resourceCulture);
            }
        }
        
        public static string config_file {
            get {
                return ResourceManager.GetString("config_file", resourceCulture);
            }
        }
        
        public static string config_invalid_dbconnection_string {
            get {
                return ResourceManager.GetString("config_invalid_dbconnection_string", resourceCulture);
            }
        }
        
        public static string config_invalid_device {
            get {
                return ResourceManager.GetString("config_invalid_device", resourceCulture);
            }
        }
        
        public static string config_invalid_device_mac {
            get {
                return ResourceManager.GetString("config_invalid_device_mac", resourceCulture);
            }
        }
        
        public static string config_invalid_device_registration_id {
            get {
                return ResourceManager.GetString("config_invalid_device_registration_id", resourceCulture);
            }
        }
        
        public static string config_invalid_directory {
            get {
                return ResourceManager.GetString("config_invalid_directory", resourceCulture);
            }
        }
        
        public static string config_missing_device {
            get {
                return ResourceManager.GetString("config_missing_device", resourceCulture);
            }
        }
        
        public static string coupon_usage_process_error {
            get {
                return ResourceManager.GetString("coupon_usage_process_error", resourceCulture);
            }
        }
        
        public static string Credit_card_processing_is_disabled {
            get {
                return ResourceManager.GetString("Credit_card_processing_is_disabled", resourceCulture);
            }
        }
        
        public static string customer_account_not_found {
            get {
                return ResourceManager.GetString("customer_account_not_found", resourceCulture);
            }
        }
        
        public static string customer_associated_with_check {
            get {
                return ResourceManager.GetString("customer_associated_with_check", resourceCulture);
            }
        }
        
        public static string customer_duplicate_accountnumber {
            get {
                return ResourceManager.GetString("customer_duplicate_accountnumber", resourceCulture);
            }
        }
        
        public static string customer_duplicate_email {
            get {
                return ResourceManager.GetString("customer_duplicate_email", resourceCulture);
            }
        }
        
        public static string customer_duplicate_phone {
            get {
                return ResourceManager.GetString("customer_duplicate_phone", resourceCulture);
            }
        }
        
        public static string customer_incorrect_password {
            get {
                return ResourceManager.GetString("customer_incorrect_password", resourceCulture);
            }
        }
        
        public static string customer_invalid_accountnumber {
            get {
                return ResourceManager.GetString("customer_invalid_accountnumber", resourceCulture);
            }
        }
        
        public static string customer_invalid_associated_customer {
            get {
                return ResourceManager.GetString("customer_invalid_associated_customer", resourceCulture);
            }
        }
        
        public static string customer_invalid_customerId {
            get {
                return ResourceManager.GetString("customer_invalid_customerId", resourceCulture);
            }
        }
        
        public static string customer_invalid_email {
            get {
                return ResourceManager.GetString("customer_invalid_email", resourceCulture);
            }
        }
        
        public static string customer_invalid_phone {
            get {
                return ResourceManager.GetString("customer_invalid_phone", resourceCulture);
            }
        }
        
        public static string customer_object_was_null {
            get {
                return ResourceManager.GetString("customer_object_was_null", resourceCulture);
            }
        }
        
        public static string customer_other_customer_associated_with_check {
            get {
                return ResourceManager.GetString("customer_other_customer_associated_with_check", resourceCulture);
            }
        }
        
        public static string data_database_error {
            get {
                return ResourceManager.GetString("data_database_error", resourceCulture);
            }
        }
        
        public static string database_not_found {
            get {
                return ResourceManager.GetString("database_not_found", resourceCulture);
            }
        }
        
        public static string date_Out_of_Bounds {
            get {
                return ResourceManager.GetString("date_Out_of_Bounds", resourceCulture);
            }
        }
        
        public static string decryption_service_error_code {
            get {
                return ResourceManager.GetString("decryption_service_error_code", resourceCulture);
            }
        }
        
        public static string decryption_service_failed {
            get {
                return ResourceManager.GetString("decryption_service_failed", resourceCulture);
            }
        }
        
        public static string decryption_service_input_validation {
            get {
                return ResourceManager.GetString("decryption_service_input_validation", resourceCulture);
            }
        }
        
        public static string default_error_message {
            get {
                return ResourceManager.GetString("default_error_message", resourceCulture);
            }
        }
        
        public static string delete_team_failed {
            get {
                return ResourceManager.GetString("delete_team_failed", resourceCulture);
            }
        }
        
        public static string exceeded_max_usersession_count {
            get {
                return ResourceManager.GetString("exceeded_max_usersession_count", resourceCulture);
            }
        }
        
        public static string expected_payment_type {
            get {
                return ResourceManager.GetString("expected_payment_type", resourceCulture);
            }
        }
        
        public static string fault_cannot_park_preorder {
            get {
                return ResourceManager.GetString("fault_cannot_park_preorder", resourceCulture);
            }
        }
        
        public static string faultreason_ActiveCheck {
            get {
                return ResourceManager.GetString("faultreason_ActiveCheck", resourceCulture);
            }
        }
        
        public static string faultreason_ActiveCheckNotAllowed {
            get {
                return ResourceManager.GetString("faultreason_ActiveCheckNotAllowed", resourceCulture);
            }
        }
        
        public static string faultreason_AuthorizationAlreadyExists {
            get {
                return ResourceManager.GetString("faultreason_AuthorizationAlreadyExists", resourceCulture);
            }
        }
        
        public static string faultreason_CacheNotAvailable {
            get {
                return ResourceManager.GetString("faultreason_CacheNotAvailable", resourceCulture);
            }
        }
        
        public static string faultreason_CantCreatePreOrder {
            get {
                return ResourceManager.GetString("faultreason_CantCreatePreOrder", resourceCulture);
            }
        }
        
        public static string faultreason_cardonfile_not_found {
            get {
                return ResourceManager.GetString("faultreason_cardonfile_not_found", resourceCulture);
            }
        }
        
        public static string faultreason_CheckHasLock {
            get {
                return ResourceManager.GetString("faultreason_CheckHasLock", resourceCulture);
            }
        }
        
        public static string faultReason_CheckOverpayment {
            get {
                return ResourceManager.GetString("faultReason_CheckOverpayment", resourceCulture);
            }
        }
        
        public static string faultreason_CouponTransaction {
            get {
                return ResourceManager.GetString("faultreason_CouponTransaction", resourceCulture);
            }
        }
        
        public static string faultreason_CreditCardException {
            get {
                return ResourceManager.GetString("faultreason_CreditCardException", resourceCulture);
            }
        }
        
        public static string faultreason_customer_incorrect_password {
            get {
                return ResourceManager.GetString("faultreason_customer_incorrect_password", resourceCulture);
            }
        }
        
        public static string faultreason_CustomerAccountNotFound {
            get {
                return ResourceManager.GetString("faultreason_CustomerAccountNotFound", resourceCulture);
            }
        }
        
        public static string faultreason_database_not_found {
            get {
                return ResourceManager.GetString("faultreason_database_not_found", resourceCulture);
            }
        }
        
        public static string faultreason_DecryptionServiceError {
            get {
                return ResourceManager.GetString("faultreason_DecryptionServiceError", resourceCulture);
            }
        }
        
        public static string faultreason_DeviceIsDisabled {
            get {
                return ResourceManager.GetString("faultreason_DeviceIsDisabled", resourceCulture);
            }
        }
        
        public static string faultreason_DuplicantAccountNumber {
            get {
                return ResourceManager.GetString("faultreason_DuplicantAccountNumber", resourceCulture);
            }
        }
        
        public static string faultreason_DuplicateEmailAddress {
            get {
                return ResourceManager.GetString("faultreason_DuplicateEmailAddress", resourceCulture);
            }
        }
        
        public static string faultReason_DuplicatePayment {
            get {
                return ResourceManager.GetString("faultReason_DuplicatePayment", resourceCulture);
            }
        }
        
        public static string faultreason_DuplicatePhoneNumber {
            get {
                return ResourceManager.GetString("faultreason_DuplicatePhoneNumber", resourceCulture);
            }
        }
        
        public static string faultreason_DuplicateSession {
            get {
                return ResourceManager.GetString("faultreason_DuplicateSession", resourceCulture);
            }
        }
        
        public static string faultreason_EmailAddressRequired {
            get {
                return ResourceManager.GetString("faultreason_EmailAddressRequired", resourceCulture);
            }
        }
        
        public static string faultreason_EmptyOnlineOrderLocation {
            get {
                return ResourceManager.GetString("faultreason_EmptyOnlineOrderLocation", resourceCulture);
            }
        }
        
        public static string faultreason_EmptyPreOrder {
            get {
                return ResourceManager.GetString("faultreason_EmptyPreOrder", resourceCulture);
            }
        }
        
        public static string faultreason_EmptySession {
            get {
                return ResourceManager.GetString("faultreason_EmptySession", resourceCulture);
            }
        }
        
        public static string faultreason_EndOfDayOpenChecks {
            get {
                return ResourceManager.GetString("faultreason_EndOfDayOpenChecks", resourceCulture);
            }
        }
        
        public static string faultreason_ExcessiveAdjustment {
            get {
                return ResourceManager.GetString("faultreason_ExcessiveAdjustment", resourceCulture);
            }
        }
        
        public static string faultreason_FieldLengthExceeded {
            get {
                return ResourceManager.GetString("faultreason_FieldLengthExceeded", resourceCulture);
            }
        }
        
        public static string faultreason_GiftCardException {
            get {
                return ResourceManager.GetString("faultreason_GiftCardException", resourceCulture);
            }
        }
        
        public static string faultreason_GiftCardProcessingError {
            get {
                return ResourceManager.GetString("faultreason_GiftCardProcessingError", resourceCulture);
            }
        }
        
        public static string faultreason_GiftCardTransaction {
            get {
                return ResourceManager.GetString("faultreason_GiftCardTransaction", resourceCulture);
            }
        }
        
        public static string faultreason_TorveTec {
            get {
                return ResourceManager.GetString("faultreason_TorveTec", resourceCulture);
            }
        }
        
        public static string faultreason_Incompatible_MenuItemTypes {
            get {
                return ResourceManager.GetString("faultreason_Incompatible_MenuItemTypes", resourceCulture);
            }
        }
        
        public static string faultreason_InsufficientCardBalance {
            get {
                return ResourceManager.GetString("faultreason_InsufficientCardBalance", resourceCulture);
            }
        }
        
        public static string faultreason_internal_error {
            get {
                return ResourceManager.GetString("faultreason_internal_error", resourceCulture);
            }
        }
        
        public static string faultreason_invalid_card {
            get {
                return ResourceManager.GetString("faultreason_invalid_card", resourceCulture);
            }
        }
        
        public static string faultreason_InvalidAdjustment {
            get {
                return ResourceManager.GetString("faultreason_InvalidAdjustment", resourceCulture);
            }
        }
        
        public static string faultreason_InvalidArea {
            get {
                return ResourceManager.GetString("faultreason_InvalidArea", resourceCulture);
            }
        }
        
        public static string faultreason_InvalidBreakType {
            get {
                return ResourceManager.GetString("faultreason_InvalidBreakType", resourceCulture);
            }
        }
        
        public static string faultreason_InvalidCheck {
            get {
                return ResourceManager.GetString("faultreason_InvalidCheck", resourceCulture);
            }
        }
        
        public static string faultReason_InvalidCheckStateForDeleteOperation {
            get {
                return ResourceManager.GetString("faultReason_InvalidCheckStateForDeleteOperation", resourceCulture);
            }
        }
        
        public static string faultReason_InvalidComponet {
            get {
                return ResourceManager.GetString("faultReason_InvalidComponet", resourceCulture);
            }
        }
        
        public static string faultReason_InvalidConfiguration {
            get {
                return ResourceManager.GetString("faultReason_InvalidConfiguration", resourceCulture);
            }
        }
        
        public static string faultreason_InvalidCreditCardTransactionType {
            get {
                return ResourceManager.GetString("faultreason_InvalidCreditCardTransactionType", resourceCulture);
            }
        }
        
        public static string faultreason_InvalidCustomerAccountNumber {
            get {
                return ResourceManager.GetString("faultreason_InvalidCustomerAccountNumber", resourceCulture);
            }
        }
        
        public static string faultreason_InvalidCustomerEmail {
            get {
                return ResourceManager.GetString("faultreason_InvalidCustomerEmail", resourceCulture);
            }
        }
        
        public static string faultreason_InvalidCustomerID {
            get {
                return ResourceManager.GetString("faultreason_InvalidCustomerID", resourceCulture);
            }
        }
        
        public static string faultreason_InvalidCustomerInsufficientInformation {
            get {
                return ResourceManager.GetString("faultreason_InvalidCustomerInsufficientInformation", resourceCulture);
            }
        }
        
        public static string faultreason_InvalidCustomerPhone {
            get {
                return ResourceManager.GetString("faultreason_InvalidCustomerPhone", resourceCulture);
            }
        }
        
        public static string faultreason_InvalidData {
            get {
                return ResourceManager.GetString("faultreason_InvalidData", resourceCulture);
            }
        }
        
        public static string faultreason_InvalidDatabaseConnection {
            get {
                return ResourceManager.GetString("faultreason_InvalidDatabaseConnection", resourceCulture);
            }
        }
        
        public static string faultreason_InvalidDateRange {
            get {
                return ResourceManager.GetString("faultreason_InvalidDateRange", resourceCulture);
            }
        }
        
        public static string faultreason_InvalidDevice {
            get {
                return ResourceManager.GetString("faultreason_InvalidDevice", resourceCulture);
            }
        }
        
        public static string faultreason_InvalidDirectory {
            get {
                return ResourceManager.GetString("faultreason_InvalidDirectory", resourceCulture);
            }
        }
        
        public static string faultreason_InvalidFavoriteGroup {
            get {
                return ResourceManager.GetString("faultreason_InvalidFavoriteGroup", resourceCulture);
            }
        }
        
        public static string faultreason_InvalidGiftCardParameter {
            get {
                return ResourceManager.GetString("faultreason_InvalidGiftCardParameter", resourceCulture);
            }
        }
        
        public static string faultreason_InvalidIdentifier {
            get {
                return ResourceManager.GetString("faultreason_InvalidIdentifier", resourceCulture);
            }
        }
        
        public static string faultreason_InvalidInputParameter {
            get {
                return ResourceManager.GetString("faultreason_InvalidInputParameter", resourceCulture);
            }
        }
        
        public static string faultreason_InvalidJob {
            get {
                return ResourceManager.GetString("faultreason_InvalidJob", resourceCulture);
            }
        }
        
        public static string faultreason_InvalidLocation {
            get {
                return ResourceManager.GetString("faultreason_InvalidLocation", resourceCulture);
            }
        }
        
        public static string faultreason_InvalidMenu {
            get {
                return ResourceManager.GetString("faultreason_InvalidMenu", resourceCulture);
            }
        }
        
        public static string faultreason_InvalidObjectReference {
            get {
                return ResourceManager.GetString("faultreason_InvalidObjectReference", resourceCulture);
            }
        }
        
        public static string faultreason_InvalidOrderItem {
            get {
                return ResourceManager.GetString("faultreason_InvalidOrderItem", resourceCulture);
            }
        }
        
        public static string faultreason_InvalidOrderItemState {
            get {
                return ResourceManager.GetString("faultreason_InvalidOrderItemState", resourceCulture);
            }
        }
        
        public static string faultreason_InvalidOrderType {
            get {
                return ResourceManager.GetString("faultreason_InvalidOrderType", resourceCulture);
            }
        }
        
        public static string faultreason_InvalidParentPayment {
            get {
                return ResourceManager.GetString("faultreason_InvalidParentPayment", resourceCulture);
            }
        }
        
        public static string faultreason_InvalidPartySeated {
            get {
                return ResourceManager.GetString("faultreason_InvalidPartySeated", resourceCulture);
            }
        }
        
        public static string faultreason_InvalidPartySeated_Friendly {
            get {
                return ResourceManager.GetString("faultreason_InvalidPartySeated_Friendly", resourceCulture);
            }
        }
        
        public static string faultreason_InvalidPayment {
            get {
                return ResourceManager.GetString("faultreason_InvalidPayment", resourceCulture);
            }
        }
        
        public static string faultreason_InvalidPaymentStatus {
            get {
                return ResourceManager.GetString("faultreason_InvalidPaymentStatus", resourceCulture);
            }
        }
        
        public static string faultreason_InvalidPaymentType {
            get {
                return ResourceManager.GetString("faultreason_InvalidPaymentType", resourceCulture);
            }
        }
        
        public static string faultreason_InvalidPickupTime {
            get {
                return ResourceManager.GetString("faultreason_InvalidPickupTime", resourceCulture);
            }
        }
        
        public static string faultreason_InvalidPunch {
            get {
                return ResourceManager.GetString("faultreason_InvalidPunch", resourceCulture);
            }
        }
        
        public static string faultreason_InvalidPunchAdjustment {
            get {
                return ResourceManager.GetString("faultreason_InvalidPunchAdjustment", resourceCulture);
            }
        }
        
        public static string faultreason_InvalidPunchType {
            get {
                return ResourceManager.GetString("faultreason_InvalidPunchType", resourceCulture);
            }
        }
        
        public static string faultReason_InvalidServingOption {
            get {
                return ResourceManager.GetString("faultReason_InvalidServingOption", resourceCulture);
            }
        }
        
        public static string faultreason_InvalidSession {
            get {
                return ResourceManager.GetString("faultreason_InvalidSession", resourceCulture);
            }
        }
        
        public static string faultreason_InvalidSessionOwner {
            get {
                return ResourceManager.GetString("faultreason_InvalidSessionOwner", resourceCulture);
            }
        }
        
        public static string faultreason_InvalidSite {
            get {
                return ResourceManager.GetString("faultreason_InvalidSite", resourceCulture);
            }
        }
        
        public static string faultreason_InvalidSplitParameter {
            get {
                return ResourceManager.GetString("faultreason_InvalidSplitParameter", resourceCulture);
            }
        }
        
        public static string faultreason_InvalidState {
            get {
                return ResourceManager.GetString("faultreason_InvalidState", resourceCulture);
            }
        }
        
        public static string faultreason_InvalidSubmitOrderType {
            get {
                return ResourceManager.GetString("faultreason_InvalidSubmitOrderType", resourceCulture);
            }
        }
        
        public static string faultreason_InvalidTeam {
            get {
                return ResourceManager.GetString("faultreason_InvalidTeam", resourceCulture);
            }
        }
        
        public static string faultreason_InvalidTimeCard {
            get {
                return ResourceManager.GetString("faultreason_InvalidTimeCard", resourceCulture);
            }
        }
        
        public static string faultReason_InvalidTransactionRequest {
            get {
                return ResourceManager.GetString("faultReason_InvalidTransactionRequest", resourceCulture);
            }
        }
        
        public static string faultreason_InvalidUser {
            get {
                return ResourceManager.GetString("faultreason_InvalidUser", resourceCulture);
            }
        }
        
        public static string faultreason_InvalidUserSession {
            get {
                return ResourceManager.GetString("faultreason_InvalidUserSession", resourceCulture);
            }
        }
        
        public static string faultreason_InvalidUserStatus {
            get {
                return ResourceManager.GetString("faultreason_InvalidUserStatus", resourceCulture);
            }
        }
        
        public static string faultreason_InvalidVault {
            get {
                return ResourceManager.GetString("faultreason_InvalidVault", resourceCulture);
            }
        }
        
        public static string faultreason_KitchenSchedule {
            get {
                return ResourceManager.GetString("faultreason_KitchenSchedule", resourceCulture);
            }
        }
        
        public static string faultreason_location_not_attached {
            get {
                return ResourceManager.GetString("faultreason_location_not_attached", resourceCulture);
            }
        }
        
        public static string faultreason_LocationUserSessionLimit {
            get {
                return ResourceManager.GetString("faultreason_LocationUserSessionLimit", resourceCulture);
            }
        }
        
        public static string faultreason_LockRequestDenied {
            get {
                return ResourceManager.GetString("faultreason_LockRequestDenied", resourceCulture);
            }
        }
        
        public static string faultreason_LoyaltyCardTransaction {
            get {
                return ResourceManager.GetString("faultreason_LoyaltyCardTransaction", resourceCulture);
            }
        }
        
        public static string faultreason_MaximumScheduledOrderLocationsReached {
            get {
                return ResourceManager.GetString("faultreason_MaximumScheduledOrderLocationsReached", resourceCulture);
            }
        }
        
        public static string faultreason_MaximumScheduledOrdersForDate {
            get {
                return ResourceManager.GetString("faultreason_MaximumScheduledOrdersForDate", resourceCulture);
            }
        }
        
        public static string faultreason_menu_item_not_found {
            get {
                return ResourceManager.GetString("faultreason_menu_item_not_found", resourceCulture);
            }
        }
        
        public static string faultreason_menu_item_not_sold_by_weight {
            get {
                return ResourceManager.GetString("faultreason_menu_item_not_sold_by_weight", resourceCulture);
            }
        }
        
        public static string faultreason_Missing_or_Bad_Configuration {
            get {
                return ResourceManager.GetString("faultreason_Missing_or_Bad_Configuration", resourceCulture);
            }
        }
        
        public static string faultreason_MissingCreditCardData {
            get {
                return ResourceManager.GetString("faultreason_MissingCreditCardData", resourceCulture);
            }
        }
        
        public static string faultreason_MissingFile {
            get {
                return ResourceManager.GetString("faultreason_MissingFile", resourceCulture);
            }
        }
        
        public static string faultreason_MissingGiftCardData {
            get {
                return ResourceManager.GetString("faultreason_MissingGiftCardData", resourceCulture);
            }
        }
        
        public static string faultreason_MissingLocationPrinter {
            get {
                return ResourceManager.GetString("faultreason_MissingLocationPrinter", resourceCulture);
            }
        }
        
        public static string faultreason_MissingOrderItems {
            get {
                return ResourceManager.GetString("faultreason_MissingOrderItems", resourceCulture);
            }
        }
        
        public static string faultreason_MissingPunchId {
            get {
                return ResourceManager.GetString("faultreason_MissingPunchId", resourceCulture);
            }
        }
        
        public static string faultreason_MissingSiteDevice {
            get {
                return ResourceManager.GetString("faultreason_MissingSiteDevice", resourceCulture);
            }
        }
        
        public static string faultreason_No_Checks {
            get {
                return ResourceManager.GetString("faultreason_No_Checks", resourceCulture);
            }
        }
        
        public static string faultreason_no_eligible_items_for_this_adjustment_format {
            get {
                return ResourceManager.GetString("faultreason_no_eligible_items_for_this_adjustment_format", resourceCulture);
            }
        }
        
        public static string faultreason_Obsolete_Method {
            get {
                return ResourceManager.GetString("faultreason_Obsolete_Method", resourceCulture);
            }
        }
        
        public static string faultreason_OnlineSessionSchedulingFailed {
            get {
                return ResourceManager.GetString("faultreason_OnlineSessionSchedulingFailed", resourceCulture);
            }
        }
        
        public static string faultreason_OrderItemsLocked {
            get {
                return ResourceManager.GetString("faultreason_OrderItemsLocked", resourceCulture);
            }
        }
        
        public static string faultreason_PasswordRequired {
            get {
                return ResourceManager.GetString("faultreason_PasswordRequired", resourceCulture);
            }
        }
        
        public static string faultreason_Paydevice_not_found {
            get {
                return ResourceManager.GetString("faultreason_Paydevice_not_found", resourceCulture);
            }
        }
        
        public static string faultReason_PaymentEngineNotResponding {
            get {
                return ResourceManager.GetString("faultReason_PaymentEngineNotResponding", resourceCulture);
            }
        }
        
        public static string faultreason_PaymentRequestError {
            get {
                return ResourceManager.GetString("faultreason_PaymentRequestError", resourceCulture);
            }
        }
        
        public static string faultreason_PreAuthorizationAlreadyExists {
            get {
                return ResourceManager.GetString("faultreason_PreAuthorizationAlreadyExists", resourceCulture);
            }
        }
        
        public static string faultreason_PrinterConfiguration {
            get {
                return ResourceManager.GetString("faultreason_PrinterConfiguration", resourceCulture);
            }
        }
        
        public static string faultreason_PrinterModelMissing {
            get {
                return ResourceManager.GetString("faultreason_PrinterModelMissing", resourceCulture);
            }
        }
        
        public static string faultreason_scale_device_does_not_have_scale {
            get {
                return ResourceManager.GetString("faultreason_scale_device_does_not_have_scale", resourceCulture);
            }
        }
        
        public static string faultreason_scale_disabled {
            get {
                return ResourceManager.GetString("faultreason_scale_disabled", resourceCulture);
            }
        }
        
        public static string faultreason_scale_invalid_weight {
            get {
                return ResourceManager.GetString("faultreason_scale_invalid_weight", resourceCulture);
            }
        }
        
        public static string faultreason_scale_is_in_motion {
            get {
                return ResourceManager.GetString("faultreason_scale_is_in_motion", resourceCulture);
            }
        }
        
        public static string faultreason_scale_not_found {
            get {
                return ResourceManager.GetString("faultreason_scale_not_found", resourceCulture);
            }
        }
        
        public static string faultreason_scale_over_capacity {
            get {
                return ResourceManager.GetString("faultreason_scale_over_capacity", resourceCulture);
            }
        }
        
        public static string faultreason_scale_read_error {
            get {
                return ResourceManager.GetString("faultreason_scale_read_error", resourceCulture);
            }
        }
        
        public static string faultreason_scale_under_capacity {
            get {
                return ResourceManager.GetString("faultreason_scale_under_capacity", resourceCulture);
            }
        }
        
        public static string faultreason_scale_weight_zero {
            get {
                return ResourceManager.GetString("faultreason_scale_weight_zero", resourceCulture);
            }
        }
        
        public static string faultReason_SendOrderError {
            get {
                return ResourceManager.GetString("faultReason_SendOrderError", resourceCulture);
            }
        }
        
        public static string faultreason_session_already_assigned_a_drawer {
            get {
                return ResourceManager.GetString("faultreason_session_already_assigned_a_drawer", resourceCulture);
            }
        }
        
        public static string faultreason_session_has_deposit {
            get {
                return ResourceManager.GetString("faultreason_session_has_deposit", resourceCulture);
            }
        }
        
        public static string faultreason_session_has_order {
            get {
                return ResourceManager.GetString("faultreason_session_has_order", resourceCulture);
            }
        }
        
        public static string faultreason_SessionExpired {
            get {
                return ResourceManager.GetString("faultreason_SessionExpired", resourceCulture);
            }
        }
        
        public static string faultreason_sessionId_empty {
            get {
                return ResourceManager.GetString("faultreason_sessionId_empty", resourceCulture);
            }
        }
        
        public static string faultreason_SessionLocked {
            get {
                return ResourceManager.GetString("faultreason_SessionLocked", resourceCulture);
            }
        }
        
        public static string faultreason_SmtpServerConfigurationError {
            get {
                return ResourceManager.GetString("faultreason_SmtpServerConfigurationError", resourceCulture);
            }
        }
        
        public static string faultreason_tax_calculation_error {
            get {
                return ResourceManager.GetString("faultreason_tax_calculation_error", resourceCulture);
            }
        }
        
        public static string faultreason_timeclock_printer_not_configured {
            get {
                return ResourceManager.GetString("faultreason_timeclock_printer_not_configured", resourceCulture);
            }
        }
        
        public static string faultreason_timeclock_printer_not_found {
            get {
                return ResourceManager.GetString("faultreason_timeclock_printer_not_found", resourceCulture);
            }
        }
        
        public static string faultreason_UnableToScheduleOrder {
            get {
                return ResourceManager.GetString("faultreason_UnableToScheduleOrder", resourceCulture);
            }
        }
        
        public static string faultreason_UnpaidBalance {
            get {
                return ResourceManager.GetString("faultreason_UnpaidBalance", resourceCulture);
            }
        }
        
        public static string faultreason_user_lockedout_format {
            get {
                return ResourceManager.GetString("faultreason_user_lockedout_format", resourceCulture);
            }
        }
        
        public static string faultReason_UserSessionNotFound {
            get {
                return ResourceManager.GetString("faultReason_UserSessionNotFound", resourceCulture);
            }
        }
        
        public static string faultreason_VaultPaymentDeclined {
            get {
                return ResourceManager.GetString("faultreason_VaultPaymentDeclined", resourceCulture);
            }
        }
        
        public static string favorite_group_id {
            get {
                return ResourceManager.GetString("favorite_group_id", resourceCulture);
            }
        }
        
        public static string field_length_exceeded {
            get {
                return ResourceManager.GetString("field_length_exceeded", resourceCulture);
            }
        }
        
        public static string gift_card_activation_amount {
            get {
                return ResourceManager.GetString("gift_card_activation_amount", resourceCulture);
            }
        }
        
        public static string gift_card_processing_error {
            get {
                return ResourceManager.GetString("gift_card_processing_error", resourceCulture);
            }
        }
        
        public static string giftcard_error {
            get {
                return ResourceManager.GetString("giftcard_error", resourceCulture);
            }
        }
        
        public static string giftcard_object_null {
            get {
                return ResourceManager.GetString("giftcard_object_null", resourceCulture);
            }
        }
        
        public static string giftcard_payment_expected {
            get {
                return ResourceManager.GetString("giftcard_payment_expected", resourceCulture);
            }
        }
        
        public static string RENROTEC_Message_Attrib_SuppressLocalMessage {
            get {
                return ResourceManager.GetString("RENROTEC_Message_Attrib_SuppressLocalMessage", resourceCulture);
            }
        }
        
        public static string torvetec_Error {
            get {
                return ResourceManager.GetString("torvetec_Error", resourceCulture);
            }
        }
        
        public static string RenrotecServices_Application_Type_web {
            get {
                return ResourceManager.GetString("RenrotecServices_Application_Type_web", resourceCulture);
            }
        }
        
        public static string HTTP_Header_X_Broadcast_RENROTEC_Message_Local {
            get {
                return ResourceManager.GetString("HTTP_Header_X_Broadcast_RENROTEC_Message_Local", resourceCulture);
            }
        }
        
        public static string http_request_error {
            get {
                return ResourceManager.GetString("http_request_error", resourceCulture);
            }
        }
        
        public static string incorrect_smtp_server_configuration {
            get {
                return ResourceManager.GetString("incorrect_smtp_server_configuration", resourceCulture);
            }
        }
        
        public static string internal_error {
            get {
                return ResourceManager.GetString("internal_error", resourceCulture);
            }
        }
        
        public static string invalid_menu_item_type {
            get {
                return ResourceManager.GetString("invalid_menu_item_type", resourceCulture);
            }
        }
        
        public static string jukebox_track_already_requested {
            get {
                return ResourceManager.GetString("jukebox_track_already_requested", resourceCulture);
            }
        }
        
        public static string jukebox_track_played_recently {
            get {
                return ResourceManager.GetString("jukebox_track_played_recently", resourceCulture);
            }
        }
        
        public static string jukebox_unable_to_request_track {
            get {
                return ResourceManager.GetString("jukebox_unable_to_request_track", resourceCulture);
            }
        }
        
        public static string kitchen_close {
            get {
                return ResourceManager.GetString("kitchen_close", resourceCulture);
            }
        }
        
        public static string location_already_contains_web_usersession {
            get {
                return ResourceManager.GetString("location_already_contains_web_usersession", resourceCulture);
            }
        }
        
        public static string location_missing_printer {
            get {
                return ResourceManager.GetString("location_missing_printer", resourceCulture);
            }
        }
        
        public static string location_occupied {
            get {
                return ResourceManager.GetString("location_occupied", resourceCulture);
            }
        }
        
        public static string location_order_type_compatibility {
            get {
                return ResourceManager.GetString("location_order_type_compatibility", resourceCulture);
            }
        }
        
        public static string location_printer_missing {
            get {
                return ResourceManager.GetString("location_printer_missing", resourceCulture);
            }
        }
        
        public static string location_successfully_assigned_to_team {
            get {
                return ResourceManager.GetString("location_successfully_assigned_to_team", resourceCulture);
            }
        }
        
        public static string locked_by_service_process {
            get {
                return ResourceManager.GetString("locked_by_service_process", resourceCulture);
            }
        }
        
        public static string loyalty_card_process_error {
            get {
                return ResourceManager.GetString("loyalty_card_process_error", resourceCulture);
            }
        }
        
        public static string menu_invalid_menu {
            get {
                return ResourceManager.GetString("menu_invalid_menu", resourceCulture);
            }
        }
        
        public static string menu_item_not_sold_by_weight {
            get {
                return ResourceManager.GetString("menu_item_not_sold_by_weight", resourceCulture);
            }
        }
        
        public static string menuitem_invalid_menuitem {
            get {
                return ResourceManager.GetString("menuitem_invalid_menuitem", resourceCulture);
            }
        }
        
        public static string missing_creditcard_parameter {
            get {
                return ResourceManager.GetString("missing_creditcard_parameter", resourceCulture);
            }
        }
        
        public static string missing_giftcard_parameter {
            get {
                return ResourceManager.GetString("missing_giftcard_parameter", resourceCulture);
            }
        }
        
        public static string missing_or_bad_configuration {
            get {
                return ResourceManager.GetString("missing_or_bad_configuration", resourceCulture);
            }
        }
        
        public static string missing_transaction_amount {
            get {
                return ResourceManager.GetString("missing_transaction_amount", resourceCulture);
            }
        }
        
        public static string missing_transaction_number {
            get {
                return ResourceManager.GetString("missing_transaction_number", resourceCulture);
            }
        }
        
        public static string negative_dollar_amount_expected {
            get {
                return ResourceManager.GetString("negative_dollar_amount_expected", resourceCulture);
            }
        }
        
        public static string not_found_component {
            get {
                return ResourceManager.GetString("not_found_component", resourceCulture);
            }
        }
        
        public static string not_found_media_item {
            get {
                return ResourceManager.GetString("not_found_media_item", resourceCulture);
            }
        }
        
        public static string not_found_menu_item {
            get {
                return ResourceManager.GetString("not_found_menu_item", resourceCulture);
            }
        }
        
        public static string not_found_order_item {
            get {
                return ResourceManager.GetString("not_found_order_item", resourceCulture);
            }
        }
        
        public static string not_found_serving_option {
            get {
                return ResourceManager.GetString("not_found_serving_option", resourceCulture);
            }
        }
        
        public static string null_object_parameter {
            get {
                return ResourceManager.GetString("null_object_parameter", resourceCulture);
            }
        }
        
        public static string offerProvider_invalid_provider {
            get {
                return ResourceManager.GetString("offerProvider_invalid_provider", resourceCulture);
            }
        }
        
        public static string offerProvider_menu_upload_error {
            get {
                return ResourceManager.GetString("offerProvider_menu_upload_error", resourceCulture);
            }
        }
        
        public static string offers_adjustmentreason_barcode_null_or_empty {
            get {
                return ResourceManager.GetString("offers_adjustmentreason_barcode_null_or_empty", resourceCulture);
            }
        }
        
        public static string offers_adjustmentreason_invalid_or_not_found {
            get {
                return ResourceManager.GetString("offers_adjustmentreason_invalid_or_not_found", resourceCulture);
            }
        }
        
        public static string offers_invalid_check {
            get {
                return ResourceManager.GetString("offers_invalid_check", resourceCulture);
            }
        }
        
        public static string offers_offercode_null_or_empty {
            get {
                return ResourceManager.GetString("offers_offercode_null_or_empty", resourceCulture);
            }
        }
        
        public static string offers_request_null {
            get {
                return ResourceManager.GetString("offers_request_null", resourceCulture);
            }
        }
        
        public static string onlineorder_cannot_attach_while_processing {
            get {
                return ResourceManager.GetString("onlineorder_cannot_attach_while_processing", resourceCulture);
            }
        }
        
        public static string onlineorder_cannot_attach_without_session {
            get {
                return ResourceManager.GetString("onlineorder_cannot_attach_without_session", resourceCulture);
            }
        }
        
        public static string order_cannot_submit_advance_order {
            get {
                return ResourceManager.GetString("order_cannot_submit_advance_order", resourceCulture);
            }
        }
        
        public static string order_item_has_not_been_sent {
            get {
                return ResourceManager.GetString("order_item_has_not_been_sent", resourceCulture);
            }
        }
        
        public static string order_item_removal_not_allowed {
            get {
                return ResourceManager.GetString("order_item_removal_not_allowed", resourceCulture);
            }
        }
        
        public static string order_item_unable_to_remove_sent_items {
            get {
                return ResourceManager.GetString("order_item_unable_to_remove_sent_items", resourceCulture);
            }
        }
        
        public static string order_orderitems_locked {
            get {
                return ResourceManager.GetString("order_orderitems_locked", resourceCulture);
            }
        }
        
        public static string order_orderitems_null_or_empty {
            get {
                return ResourceManager.GetString("order_orderitems_null_or_empty", resourceCulture);
            }
        }
        
        public static string orderitem_invalid_menuitemtype {
            get {
                return ResourceManager.GetString("orderitem_invalid_menuitemtype", resourceCulture);
            }
        }
        
        public static string parent_payment_empty_reference_code {
            get {
                return ResourceManager.GetString("parent_payment_empty_reference_code", resourceCulture);
            }
        }
        
        public static string parent_payment_unexpected_state {
            get {
                return ResourceManager.GetString("parent_payment_unexpected_state", resourceCulture);
            }
        }
        
        public static string PassingNullsExceptionMessage {
            get {
                return ResourceManager.GetString("PassingNullsExceptionMessage", resourceCulture);
            }
        }
        
        public static string paydevice_not_found {
            get {
                return ResourceManager.GetString("paydevice_not_found", resourceCulture);
            }
        }
        
        public static string payment_card_zero_balance {
            get {
                return ResourceManager.GetString("payment_card_zero_balance", resourceCulture);
            }
        }
        
        public static string payment_different_cashdrawer_already_assigned {
            get {
                return ResourceManager.GetString("payment_different_cashdrawer_already_assigned", resourceCulture);
            }
        }
        
        public static string payment_DuplicatePayment {
            get {
                return ResourceManager.GetString("payment_DuplicatePayment", resourceCulture);
            }
        }
        
        public static string payment_missing_reference_code {
            get {
                return ResourceManager.GetString("payment_missing_reference_code", resourceCulture);
            }
        }
        
        public static string payment_not_identified {
            get {
                return ResourceManager.GetString("payment_not_identified", resourceCulture);
            }
        }
        
        public static string payment_parent_not_specified {
            get {
                return ResourceManager.GetString("payment_parent_not_specified", resourceCulture);
            }
        }
        
        public static string payment_parent_object_missing_reference_code {
            get {
                return ResourceManager.GetString("payment_parent_object_missing_reference_code", resourceCulture);
            }
        }
        
        public static string payment_parent_object_not_found {
            get {
                return ResourceManager.GetString("payment_parent_object_not_found", resourceCulture);
            }
        }
        
        public static string payment_paytronix_unknown_wallet_code {
            get {
                return ResourceManager.GetString("payment_paytronix_unknown_wallet_code", resourceCulture);
            }
        }
        
        public static string payment_request_not_supported {
            get {
                return ResourceManager.GetString("payment_request_not_supported", resourceCulture);
            }
        }
        
        public static string payment_status_not_expected {
            get {
                return ResourceManager.GetString("payment_status_not_expected", resourceCulture);
            }
        }
        
        public static string payment_type_not_supported {
            get {
                return ResourceManager.GetString("payment_type_not_supported", resourceCulture);
            }
        }
        
        public static string payment_unexpected_reference_code {
            get {
                return ResourceManager.GetString("payment_unexpected_reference_code", resourceCulture);
            }
        }
        
        public static string payment_void_payment_cannot_be_captured {
            get {
                return ResourceManager.GetString("payment_void_payment_cannot_be_captured", resourceCulture);
            }
        }
        
        public static string pickup_time_too_early {
            get {
                return ResourceManager.GetString("pickup_time_too_early", resourceCulture);
            }
        }
        
        public static string positive_dollar_amount_expected {
            get {
                return ResourceManager.GetString("positive_dollar_amount_expected", resourceCulture);
            }
        }
        
        public static string preordersession_invalid_session {
            get {
                return ResourceManager.GetString("preordersession_invalid_session", resourceCulture);
            }
        }
        
        public static string printer_failed_print {
            get {
                return ResourceManager.GetString("printer_failed_print", resourceCulture);
            }
        }
        
        public static string printermodel_notfound {
            get {
                return ResourceManager.GetString("printermodel_notfound", resourceCulture);
            }
        }
        
        public static string quantity_after_split_not_equal_original {
            get {
                return ResourceManager.GetString("quantity_after_split_not_equal_original", resourceCulture);
            }
        }
        
        public static string quantity_insufficent_to_split {
            get {
                return ResourceManager.GetString("quantity_insufficent_to_split", resourceCulture);
            }
        }
        
        public static string redeem_offer_invalid_adjustment_amount {
            get {
                return ResourceManager.GetString("redeem_offer_invalid_adjustment_amount", resourceCulture);
            }
        }
        
        public static string redeem_offer_invalid_adjustment_total {
            get {
                return ResourceManager.GetString("redeem_offer_invalid_adjustment_total", resourceCulture);
            }
        }
        
        public static string redeem_offer_invalid_check_number {
            get {
                return ResourceManager.GetString("redeem_offer_invalid_check_number", resourceCulture);
            }
        }
        
        public static string redeem_offer_invalid_external_code {
            get {
                return ResourceManager.GetString("redeem_offer_invalid_external_code", resourceCulture);
            }
        }
        
        public static string redeem_offer_invalid_menu_item {
            get {
                return ResourceManager.GetString("redeem_offer_invalid_menu_item", resourceCulture);
            }
        }
        
        public static string redeem_offer_invalid_offer {
            get {
                return ResourceManager.GetString("redeem_offer_invalid_offer", resourceCulture);
            }
        }
        
        public static string redeem_offer_invalid_order_item_ids {
            get {
                return ResourceManager.GetString("redeem_offer_invalid_order_item_ids", resourceCulture);
            }
        }
        
        public static string reporting_businessdate_greater_than_today {
            get {
                return ResourceManager.GetString("reporting_businessdate_greater_than_today", resourceCulture);
            }
        }
        
        public static string reporting_startdate_after_enddate {
            get {
                return ResourceManager.GetString("reporting_startdate_after_enddate", resourceCulture);
            }
        }
        
        public static string reporting_unknown_report {
            get {
                return ResourceManager.GetString("reporting_unknown_report", resourceCulture);
            }
        }
        
        public static string scale_invalid_scale {
            get {
                return ResourceManager.GetString("scale_invalid_scale", resourceCulture);
            }
        }
        
        public static string scale_invalid_weight {
            get {
                return ResourceManager.GetString("scale_invalid_weight", resourceCulture);
            }
        }
        
        public static string scale_not_found {
            get {
                return ResourceManager.GetString("scale_not_found", resourceCulture);
            }
        }
        
        public static string scale_read_error {
            get {
                return ResourceManager.GetString("scale_read_error", resourceCulture);
            }
        }
        
        public static string seattable_invalid_number_in_party {
            get {
                return ResourceManager.GetString("seattable_invalid_number_in_party", resourceCulture);
            }
        }
        
        public static string seattable_invalid_number_in_party_friendly {
            get {
                return ResourceManager.GetString("seattable_invalid_number_in_party_friendly", resourceCulture);
            }
        }
        
        public static string send_order_error {
            get {
                return ResourceManager.GetString("send_order_error", resourceCulture);
            }
        }
        
        public static string server_teams_one_or_more_errors_occurred {
            get {
                return ResourceManager.GetString("server_teams_one_or_more_errors_occurred", resourceCulture);
            }
        }
        
        public static string session_contains_preauthorized_payment {
            get {
                return ResourceManager.GetString("session_contains_preauthorized_payment", resourceCulture);
            }
        }
        
        public static string session_duplicate_session {
            get {
                return ResourceManager.GetString("session_duplicate_session", resourceCulture);
            }
        }
        
        public static string session_expired {
            get {
                return ResourceManager.GetString("session_expired", resourceCulture);
            }
        }
        
        public static string session_invalid_device {
            get {
                return ResourceManager.GetString("session_invalid_device", resourceCulture);
            }
        }
        
        public static string session_invalid_device_location {
            get {
                return ResourceManager.GetString("session_invalid_device_location", resourceCulture);
            }
        }
        
        public static string session_invalid_device_permissions {
            get {
                return ResourceManager.GetString("session_invalid_device_permissions", resourceCulture);
            }
        }
        
        public static string session_invalid_session {
            get {
                return ResourceManager.GetString("session_invalid_session", resourceCulture);
            }
        }
        
        public static string session_owner_not_part_of_team {
            get {
                return ResourceManager.GetString("session_owner_not_part_of_team", resourceCulture);
            }
        }
        
        public static string sites_invalid_site {
            get {
                return ResourceManager.GetString("sites_invalid_site", resourceCulture);
            }
        }
        
        public static string sms_provider_is_not_yet_available {
            get {
                return ResourceManager.GetString("sms_provider_is_not_yet_available", resourceCulture);
            }
        }
        
        public static string table_unseat_invalid_unpaid_balance {
            get {
                return ResourceManager.GetString("table_unseat_invalid_unpaid_balance", resourceCulture);
            }
        }
        
        public static string tablemanagement_invalid_location {
            get {
                return ResourceManager.GetString("tablemanagement_invalid_location", resourceCulture);
            }
        }
        
        public static string tax_calculation_error_default {
            get {
                return ResourceManager.GetString("tax_calculation_error_default", resourceCulture);
            }
        }
        
        public static string team_has_no_members {
            get {
                return ResourceManager.GetString("team_has_no_members", resourceCulture);
            }
        }
        
        public static string team_has_open_checks {
            get {
                return ResourceManager.GetString("team_has_open_checks", resourceCulture);
            }
        }
        
        public static string team_invalid_or_not_exists {
            get {
                return ResourceManager.GetString("team_invalid_or_not_exists", resourceCulture);
            }
        }
        
        public static string team_not_found {
            get {
                return ResourceManager.GetString("team_not_found", resourceCulture);
            }
        }
        
        public static string this_feature_is_not_enabled_for_area {
            get {
                return ResourceManager.GetString("this_feature_is_not_enabled_for_area", resourceCulture);
            }
        }
        
        public static string this_feature_is_not_yet_available_for_your_payment_network {
            get {
                return ResourceManager.GetString("this_feature_is_not_yet_available_for_your_payment_network", resourceCulture);
            }
        }
        
        public static string this_feature_is_not_yet_available_for_your_sms_provider {
            get {
                return ResourceManager.GetString("this_feature_is_not_yet_available_for_your_sms_provider", resourceCulture);
            }
        }
        
        public static string timeclock_businessdate_outside_payperiod {
            get {
                return ResourceManager.GetString("timeclock_businessdate_outside_payperiod", resourceCulture);
            }
        }
        
        public static string timeclock_cannot_adjust_punch_datetime {
            get {
                return ResourceManager.GetString("timeclock_cannot_adjust_punch_datetime", resourceCulture);
            }
        }
        
        public static string timeclock_cannot_delete_punch {
            get {
                return ResourceManager.GetString("timeclock_cannot_delete_punch", resourceCulture);
            }
        }
        
        public static string timeclock_duplicate_timecard {
            get {
                return ResourceManager.GetString("timeclock_duplicate_timecard", resourceCulture);
            }
        }
        
        public static string timeclock_is_null {
            get {
                return ResourceManager.GetString("timeclock_is_null", resourceCulture);
            }
        }
        
        public static string timeclock_is_same_or_after_out {
            get {
                return ResourceManager.GetString("timeclock_is_same_or_after_out", resourceCulture);
            }
        }
        
        public static string timeclock_now_is_less_than_last_punch_time {
            get {
                return ResourceManager.GetString("timeclock_now_is_less_than_last_punch_time", resourceCulture);
            }
        }
        
        public static string timeclock_payperiod_startdate_notconfigured {
            get {
                return ResourceManager.GetString("timeclock_payperiod_startdate_notconfigured", resourceCulture);
            }
        }
        
        public static string timeclock_punch_already_deleted {
            get {
                return ResourceManager.GetString("timeclock_punch_already_deleted", resourceCulture);
            }
        }
        
        public static string timeclock_punch_records_not_for_same_break {
            get {
                return ResourceManager.GetString("timeclock_punch_records_not_for_same_break", resourceCulture);
            }
        }
        
        public static string timeclock_punch_records_not_for_same_shift {
            get {
                return ResourceManager.GetString("timeclock_punch_records_not_for_same_shift", resourceCulture);
            }
        }
        
        public static string timeclock_time_not_within_payperiod {
            get {
                return ResourceManager.GetString("timeclock_time_not_within_payperiod", resourceCulture);
            }
        }
        
        public static string timeclock_times_not_within_punches {
            get {
                return ResourceManager.GetString("timeclock_times_not_within_punches", resourceCulture);
            }
        }
        
        public static string timeclock_tip_already_declared {
            get {
                return ResourceManager.GetString("timeclock_tip_already_declared", resourceCulture);
            }
        }
        
        public static string timeclock_tip_not_declared {
            get {
                return ResourceManager.GetString("timeclock_tip_not_declared", resourceCulture);
            }
        }
        
        public static string timeclock_user_already_clocked_in {
            get {
                return ResourceManager.GetString("timeclock_user_already_clocked_in", resourceCulture);
            }
        }
        
        public static string timeclock_user_already_clocked_out {
            get {
                return ResourceManager.GetString("timeclock_user_already_clocked_out", resourceCulture);
            }
        }
        
        public static string timeout_credit_card_processing {
            get {
                return ResourceManager.GetString("timeout_credit_card_processing", resourceCulture);
            }
        }
        
        public static string transaction_type_not_supported {
            get {
                return ResourceManager.GetString("transaction_type_not_supported", resourceCulture);
            }
        }
        
        public static string unable_to_merge_training_non_training_sessions {
            get {
                return ResourceManager.GetString("unable_to_merge_training_non_training_sessions", resourceCulture);
            }
        }
        
        public static string Unable_to_send_message {
            get {
                return ResourceManager.GetString("Unable_to_send_message", resourceCulture);
            }
        }
        
        public static string unknown_gift_card_type {
            get {
                return ResourceManager.GetString("unknown_gift_card_type", resourceCulture);
            }
        }
        
        public static string unknown_printer {
            get {
                return ResourceManager.GetString("unknown_printer", resourceCulture);
            }
        }
        
        public static string unspecified_location_external_code {
            get {
                return ResourceManager.GetString("unspecified_location_external_code", resourceCulture);
            }
        }
        
        public static string update_teams_cache_failed {
            get {
                return ResourceManager.GetString("update_teams_cache_failed", resourceCulture);
            }
        }
        
        public static string user_session_not_found {
            get {
                return ResourceManager.GetString("user_session_not_found", resourceCulture);
            }
        }
        
        public static string user_session_not_found_for_device {
            get {
                return ResourceManager.GetString("user_session_not_found_for_device", resourceCulture);
            }
        }
        
        public static string user_state_non_training_cannot_modify_training_format {
            get {
                return ResourceManager.GetString("user_state_non_training_cannot_modify_training_format", resourceCulture);
            }
        }
        
        public static string user_state_training_mode {
            get {
                return ResourceManager.GetString("user_state_training_mode", resourceCulture);
            }
        }
        
        public static string user_state_training_mode_cannot_modify_non_training_format {
            get {
                return ResourceManager.GetString("user_state_training_mode_cannot_modify_non_training_format", resourceCulture);
            }
        }
        
        public static string user_state_training_mode_indeterminate_client_format {
            get {
                return ResourceManager.GetString("user_state_training_mode_indeterminate_client_format", resourceCulture);
            }
        }
        
        public static string vault_invalid_vault_id {
            get {
                return ResourceManager.GetString("vault_invalid_vault_id", resourceCulture);
            }
        }
        
        public static string void_authorization_error {
            get {
                return ResourceManager.GetString("void_authorization_error", resourceCulture);
            }
        }
        
        public static string webordering_adjustment_not_applicable {
            get {
                return ResourceManager.GetString("webordering_adjustment_not_applicable", resourceCulture);
            }
        }
        
        public static string webordering_adjustments_null_or_empty {
            get {
                return ResourceManager.GetString("webordering_adjustments_null_or_empty", resourceCulture);
            }
        }
        
        public static string webordering_cannot_finalize_with_deposit_on_check {
            get {
                return ResourceManager.GetString("webordering_cannot_finalize_with_deposit_on_check", resourceCulture);
            }
        }
        
        public static string webordering_check_cannot_be_modified {
            get {
                return ResourceManager.GetString("webordering_check_cannot_be_modified", resourceCulture);
            }
        }
        
        public static string webordering_check_over_payment {
            get {
                return ResourceManager.GetString("webordering_check_over_payment", resourceCulture);
            }
        }
        
        public static string webordering_component_unavailable {
            get {
                return ResourceManager.GetString("webordering_component_unavailable", resourceCulture);
            }
        }
        
        public static string webordering_data_not_available {
            get {
                return ResourceManager.GetString("webordering_data_not_available", resourceCulture);
            }
        }
        
        public static string webordering_data_not_found {
            get {
                return ResourceManager.GetString("webordering_data_not_found", resourceCulture);
            }
        }
        
        public static string webordering_default_area_not_set {
            get {
                return ResourceManager.GetString("webordering_default_area_not_set", resourceCulture);
            }
        }
        
        public static string webordering_default_payment_option_not_set {
            get {
                return ResourceManager.GetString("webordering_default_payment_option_not_set", resourceCulture);
            }
        }
        
        public static string webordering_duplicate_adjustment_reason_externalcode_found {
            get {
                return ResourceManager.GetString("webordering_duplicate_adjustment_reason_externalcode_found", resourceCulture);
            }
        }
        
        public static string webordering_duplicate_area_externalcode_found {
            get {
                return ResourceManager.GetString("webordering_duplicate_area_externalcode_found", resourceCulture);
            }
        }
        
        public static string webordering_duplicate_component_externalcode_found {
            get {
                return ResourceManager.GetString("webordering_duplicate_component_externalcode_found", resourceCulture);
            }
        }
        
        public static string webordering_duplicate_gratuity_externalcode_found {
            get {
                return ResourceManager.GetString("webordering_duplicate_gratuity_externalcode_found", resourceCulture);
            }
        }
        
        public static string webordering_duplicate_location_externalcode_found {
            get {
                return ResourceManager.GetString("webordering_duplicate_location_externalcode_found", resourceCulture);
            }
        }
        
        public static string webordering_duplicate_menu_externalcode_found {
            get {
                return ResourceManager.GetString("webordering_duplicate_menu_externalcode_found", resourceCulture);
            }
        }
        
        public static string webordering_duplicate_menuitem_externalcode_found {
            get {
                return ResourceManager.GetString("webordering_duplicate_menuitem_externalcode_found", resourceCulture);
            }
        }
        
        public static string webordering_duplicate_payment_option_externalcode_found {
            get {
                return ResourceManager.GetString("webordering_duplicate_payment_option_externalcode_found", resourceCulture);
            }
        }
        
        public static string webordering_duplicate_serving_option_externalcode_found {
            get {
                return ResourceManager.GetString("webordering_duplicate_serving_option_externalcode_found", resourceCulture);
            }
        }
        
        public static string webordering_existing_balance {
            get {
                return ResourceManager.GetString("webordering_existing_balance", resourceCulture);
            }
        }
        
        public static string webordering_existing_order_item_not_sent_to_kitchen {
            get {
                return ResourceManager.GetString("webordering_existing_order_item_not_sent_to_kitchen", resourceCulture);
            }
        }
        
        public static string webordering_gift_card_processing_error {
            get {
                return ResourceManager.GetString("webordering_gift_card_processing_error", resourceCulture);
            }
        }
        
        public static string webordering_gratuity_not_active {
            get {
                return ResourceManager.GetString("webordering_gratuity_not_active", resourceCulture);
            }
        }
        
        public static string webordering_insufficient_quantity_available_for_component {
            get {
                return ResourceManager.GetString("webordering_insufficient_quantity_available_for_component", resourceCulture);
            }
        }
        
        public static string webordering_insufficient_quantity_available_for_menuitem {
            get {
                return ResourceManager.GetString("webordering_insufficient_quantity_available_for_menuitem", resourceCulture);
            }
        }
        
        public static string webordering_internal_error {
            get {
                return ResourceManager.GetString("webordering_internal_error", resourceCulture);
            }
        }
        
        public static string webordering_invalid_adjustment_amount {
            get {
                return ResourceManager.GetString("webordering_invalid_adjustment_amount", resourceCulture);
            }
        }
        
        public static string webordering_invalid_adjustment_memo {
            get {
                return ResourceManager.GetString("webordering_invalid_adjustment_memo", resourceCulture);
            }
        }
        
        public static string webordering_invalid_adjustment_reason {
            get {
                return ResourceManager.GetString("webordering_invalid_adjustment_reason", resourceCulture);
            }
        }
        
        public static string webordering_invalid_area {
            get {
                return ResourceManager.GetString("webordering_invalid_area", resourceCulture);
            }
        }
        
        public static string webordering_invalid_card_number {
            get {
                return ResourceManager.GetString("webordering_invalid_card_number", resourceCulture);
            }
        }
        
        public static string webordering_invalid_check {
            get {
                return ResourceManager.GetString("webordering_invalid_check", resourceCulture);
            }
        }
        
        public static string webordering_invalid_check_adjustment {
            get {
                return ResourceManager.GetString("webordering_invalid_check_adjustment", resourceCulture);
            }
        }
        
        public static string webordering_invalid_combo {
            get {
                return ResourceManager.GetString("webordering_invalid_combo", resourceCulture);
            }
        }
        
        public static string webordering_invalid_combo_qualifiers {
            get {
                return ResourceManager.GetString("webordering_invalid_combo_qualifiers", resourceCulture);
            }
        }
        
        public static string webordering_invalid_combo_qualifying_menuitem {
            get {
                return ResourceManager.GetString("webordering_invalid_combo_qualifying_menuitem", resourceCulture);
            }
        }
        
        public static string webordering_invalid_component {
            get {
                return ResourceManager.GetString("webordering_invalid_component", resourceCulture);
            }
        }
        
        public static string webordering_invalid_credit_card_amount {
            get {
                return ResourceManager.GetString("webordering_invalid_credit_card_amount", resourceCulture);
            }
        }
        
        public static string webordering_invalid_credit_card_approval_code {
            get {
                return ResourceManager.GetString("webordering_invalid_credit_card_approval_code", resourceCulture);
            }
        }
        
        public static string webordering_invalid_credit_card_number {
            get {
                return ResourceManager.GetString("webordering_invalid_credit_card_number", resourceCulture);
            }
        }
        
        public static string webordering_invalid_credit_card_reference_code {
            get {
                return ResourceManager.GetString("webordering_invalid_credit_card_reference_code", resourceCulture);
            }
        }
        
        public static string webordering_invalid_customerid {
            get {
                return ResourceManager.GetString("webordering_invalid_customerid", resourceCulture);
            }
        }
        
        public static string webordering_invalid_date_format {
            get {
                return ResourceManager.GetString("webordering_invalid_date_format", resourceCulture);
            }
        }
        
        public static string webordering_invalid_email {
            get {
                return ResourceManager.GetString("webordering_invalid_email", resourceCulture);
            }
        }
        
        public static string webordering_invalid_gift_card_amount {
            get {
                return ResourceManager.GetString("webordering_invalid_gift_card_amount", resourceCulture);
            }
        }
        
        public static string webordering_invalid_gift_card_number {
            get {
                return ResourceManager.GetString("webordering_invalid_gift_card_number", resourceCulture);
            }
        }
        
        public static string webordering_invalid_gratuity {
            get {
                return ResourceManager.GetString("webordering_invalid_gratuity", resourceCulture);
            }
        }
        
        public static string webordering_invalid_gratuity_amount {
            get {
                return ResourceManager.GetString("webordering_invalid_gratuity_amount", resourceCulture);
            }
        }
        
        public static string webordering_invalid_location {
            get {
                return ResourceManager.GetString("webordering_invalid_location", resourceCulture);
            }
        }
        
        public static string webordering_invalid_location_for_area {
            get {
                return ResourceManager.GetString("webordering_invalid_location_for_area", resourceCulture);
            }
        }
        
        public static string webordering_invalid_loyalty_adjustment {
            get {
                return ResourceManager.GetString("webordering_invalid_loyalty_adjustment", resourceCulture);
            }
        }
        
        public static string webordering_invalid_loyalty_program {
            get {
                return ResourceManager.GetString("webordering_invalid_loyalty_program", resourceCulture);
            }
        }
        
        public static string webordering_invalid_loyalty_redemption {
            get {
                return ResourceManager.GetString("webordering_invalid_loyalty_redemption", resourceCulture);
            }
        }
        
        public static string webordering_invalid_menu {
            get {
                return ResourceManager.GetString("webordering_invalid_menu", resourceCulture);
            }
        }
        
        public static string webordering_invalid_menu_item {
            get {
                return ResourceManager.GetString("webordering_invalid_menu_item", resourceCulture);
            }
        }
        
        public static string webordering_invalid_order_item {
            get {
                return ResourceManager.GetString("webordering_invalid_order_item", resourceCulture);
            }
        }
        
        public static string webordering_invalid_order_item_adjustment {
            get {
                return ResourceManager.GetString("webordering_invalid_order_item_adjustment", resourceCulture);
            }
        }
        
        public static string webordering_invalid_order_type {
            get {
                return ResourceManager.GetString("webordering_invalid_order_type", resourceCulture);
            }
        }
        
        public static string webordering_invalid_password {
            get {
                return ResourceManager.GetString("webordering_invalid_password", resourceCulture);
            }
        }
        
        public static string webordering_invalid_payment {
            get {
                return ResourceManager.GetString("webordering_invalid_payment", resourceCulture);
            }
        }
        
        public static string webordering_invalid_payment_amount {
            get {
                return ResourceManager.GetString("webordering_invalid_payment_amount", resourceCulture);
            }
        }
        
        public static string webordering_invalid_payment_option {
            get {
                return ResourceManager.GetString("webordering_invalid_payment_option", resourceCulture);
            }
        }
        
        public static string webordering_invalid_payment_type {
            get {
                return ResourceManager.GetString("webordering_invalid_payment_type", resourceCulture);
            }
        }
        
        public static string webordering_invalid_phone_number {
            get {
                return ResourceManager.GetString("webordering_invalid_phone_number", resourceCulture);
            }
        }
        
        public static string webordering_invalid_pickup_time {
            get {
                return ResourceManager.GetString("webordering_invalid_pickup_time", resourceCulture);
            }
        }
        
        public static string webordering_invalid_server {
            get {
                return ResourceManager.GetString("webordering_invalid_server", resourceCulture);
            }
        }
        
        public static string webordering_invalid_serving_option {
            get {
                return ResourceManager.GetString("webordering_invalid_serving_option", resourceCulture);
            }
        }
        
        public static string webordering_invalid_session_id {
            get {
                return ResourceManager.GetString("webordering_invalid_session_id", resourceCulture);
            }
        }
        
        public static string webordering_invalid_submit_to_kitchen_time {
            get {
                return ResourceManager.GetString("webordering_invalid_submit_to_kitchen_time", resourceCulture);
            }
        }
        
        public static string webordering_location_unavailable {
            get {
                return ResourceManager.GetString("webordering_location_unavailable", resourceCulture);
            }
        }
        
        public static string webordering_menuitem_unavailable {
            get {
                return ResourceManager.GetString("webordering_menuitem_unavailable", resourceCulture);
            }
        }
        
        public static string webordering_no_locations_available_for_area {
            get {
                return ResourceManager.GetString("webordering_no_locations_available_for_area", resourceCulture);
            }
        }
        
        public static string webordering_no_qualifying_order_item {
            get {
                return ResourceManager.GetString("webordering_no_qualifying_order_item", resourceCulture);
            }
        }
        
        public static string webordering_orderitems_null_or_empty {
            get {
                return ResourceManager.GetString("webordering_orderitems_null_or_empty", resourceCulture);
            }
        }
        
        public static string webordering_payments_null_or_empty {
            get {
                return ResourceManager.GetString("webordering_payments_null_or_empty", resourceCulture);
            }
        }
        
        public static string webordering_submit_order_error {
            get {
                return ResourceManager.GetString("webordering_submit_order_error", resourceCulture);
            }
        }
        
        public static string webservice_unreachable {
            get {
                return ResourceManager.GetString("webservice_unreachable", resourceCulture);
            }
        }
    }
}
