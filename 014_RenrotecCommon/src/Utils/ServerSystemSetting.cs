using System;
using System.Collections.Generic;
using System.Data.Entity.Core;
using System.Reflection;
using AutoMapper;
using Renrotec.DAL;
using log4net;
using Site = Renrotec.DAL.DTO.Sites.Site;

namespace Renrotec.Common.Utils
{
    public static class ServerSystemSetting
    {
        private static readonly ILog Log;
        private static readonly SiteRecord _siteRecord;

        /// <summary>
        /// Runs once, before first use of any member. Subscribing here means every settings change
        /// reloads the cached site record from then on.
        /// </summary>
        static ServerSystemSetting()
        {
            Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
            _siteRecord = new SiteRecord();
            SystemSettings.Instance.ValuesChanged += SystemSettings_ValuesChanged;
        }

        /// <summary>
        /// Raised by SystemSettings, possibly on another thread. Refresh takes the record's own
        /// lock, so a concurrent SiteInfo read waits for the reload rather than seeing a partial
        /// value.
        /// </summary>
        private static void SystemSettings_ValuesChanged(object sender, EventArgs e)
        {
            Log.DebugFormat("SystemSettings Changed, Refreshing ...");
            _siteRecord.Refresh();
        }

        /// <summary>
        /// Determines whether [is enterprise data integration enabled].
        /// </summary>
        /// <value>
        /// <c>true</c> if [is enterprise data integration enabled]; otherwise, <c>false</c>.
        /// </value>
        public static bool IsEnterpriseDataIntegrationEnabled
        {
            // Uses an empty subsystem name and defaults to false.
            get { return ReturnSystemSetting(string.Empty, "EnterpriseDataIntegrationEnabled", false); }
        }

        /// <summary>
        /// This system setting read from table should only be used to
        /// Hide or Display the TableManagement User Control. It should not be used
        /// to determine any other settings in a process or event on the Transaction
        /// Server. Transaction Server should use the ServiceInterface to determine
        /// if Services are set to the Native or Simulator presentation Engine.
        /// </summary>
        public static bool IsTableManagementSystemEnabled
        {
            get
            {
                var isNativeEnabled = false;

                // Returns true only when a TableManagementEngine value exists and does not contain
                // "simulator" in any letter case. A missing value, an empty value or a lookup
                // exception all return false.
                lock (typeof (ServerSystemSetting))
                {
                    try
                    {
                        var setting = SystemSettings.Instance.GetSetting("Table", "TableManagementEngine");
                        if (setting != null && !string.IsNullOrEmpty(setting.Value))
                        {
                            isNativeEnabled = (!setting.Value.ToLower().Contains("simulator"));
                        }
                    }
                    catch (Exception ex)
                    {
                        isNativeEnabled = false;
                    }
                }

                return isNativeEnabled;
            }
        }

        /// <summary>
        /// Gets the customer payment signature type.
        /// </summary>
        /// <value>
        /// The customer payment signature type.
        /// </value>
        public static CustomerPaymentSignature CustomerPaymentSignatureType
        {
            get
            {
                CustomerPaymentSignature customerPaymentSignatureType = CustomerPaymentSignature.SignOnStaffScreen;

                lock (typeof (ServerSystemSetting))
                {
                    try
                    {
                        var setting = SystemSettings.Instance.GetSetting("Payment", "CustomerPaymentSignature");
                        if (setting != null && !string.IsNullOrEmpty(setting.Value))
                        {
                            // Enum.TryParse is case-sensitive and also accepts numeric text such
                            // as "1". On failure it sets the out value to the enum's first member,
                            // which is SignOnStaffScreen, so an unrecognized value still ends up
                            // at the default.
                            Enum.TryParse(setting.Value, out customerPaymentSignatureType);
                        }
                    }
                    catch (Exception ex)
                    {
                        customerPaymentSignatureType = CustomerPaymentSignature.SignOnStaffScreen;
                    }
                }

                return customerPaymentSignatureType;
            }
        }

        public static bool IsTippingEnabled
        {
            // Defaults to true when the setting is missing, but unparseable text still reads as
            // false.
            get { return ReturnSystemSetting("Payment", "IsTippingEnabled", true); }
        }

        /// <summary>
        /// Determines whether [is display guest identifier in kitchen on].
        /// </summary>
        /// <value>
        /// <c>true</c> if [is display guest identifier in kitchen on]; otherwise, <c>false</c>.
        /// </value>
        public static bool DisplayGuestIdentifierInKitchen
        {
            get { return ReturnSystemSetting("Kitchen", "DisplayGuestIdentifierInKitchen", false); }
        }

        public static bool KitchenConsolidateLikeItems
        {
            get { return ReturnSystemSetting("Kitchen", "ConsolidateLikeItems", false); }
        }

        public static bool KitchenUseExternalCodeForOrderType
        {
            get { return ReturnSystemSetting("Kitchen", "UseExternalCodeForOrderType", false); }
        }

        public static bool GuestReceiptConsolidateLikeItems
        {
            get { return ReturnSystemSetting("Receipt", "ConsolidateLikeItems", false); }
        }

        public static bool NotifyOtherStationsEnabled
        {
            get { return ReturnSystemSetting("Kitchen", "EnableNotifyOtherStations", false); }
        }

        /// <summary>
        /// Gets the kitchen management engine.
        /// </summary>
        /// <value>
        /// The kitchen management engine.
        /// </value>
        public static string KitchenManagementEngine
        {
            get
            {
                // Falls back to "internal" when the setting is missing, empty or unreadable.
                return ReturnSystemSetting("Kitchen", "KitchenManagementEngine", "internal");
            }
        }

        public static bool RequireDeclaredTips
        {
            get { return ReturnSystemSetting("TimeClock", "RequireDeclaredTips", true); }
        }

        public static bool CashPaymentAllowedInKioskOperationMode
        {
            get { return ReturnSystemSetting("Payment", "CashPaymentAllowedInKioskOperationMode", true); }
        }

        public static bool PreOrderEnabled
        {
            get { return ReturnSystemSetting("Payment", "IsPreOrderEnabled", true); }
        }

        public static bool IsSignatureRequired
        {
            get { return ReturnSystemSetting("Payment", "IsSignatureRequired", true); }
        }

        public static CustomerSignatureType SignatureType
        {
            get
            {
                var signatureType = CustomerSignatureType.Chit;

                lock (typeof (ServerSystemSetting))
                {
                    try
                    {
                        var setting = SystemSettings.Instance.GetSetting("Payment", "SignatureType");
                        if (setting != null && !string.IsNullOrEmpty(setting.Value))
                        {
                            // A failed parse leaves the first member, Chit, which matches the
                            // default set above.
                            Enum.TryParse(setting.Value, out signatureType);
                        }
                    }
                    catch (Exception ex)
                    {
                        signatureType = CustomerSignatureType.Chit;
                    }
                }

                return signatureType;
            }
        }

        /// <summary>
        /// Determines whether [is video on the fly on].
        /// </summary>
        /// <value>
        /// <c>true</c> if [is video on the fly on]; otherwise, <c>false</c>.
        /// </value>
        public static bool EnableVideoOnTheFly
        {
            get { return ReturnSystemSetting("Kitchen", "EnableVideoOnTheFly", false); }
        }

        /// <summary>
        /// Whether to use the expanded alternative when displaying checks where the intention is to break out items within a check/receipt.
        /// </summary>
        public static bool DisplayChecksInExpandedFormat
        {
            get { return ReturnSystemSetting("Receipt", "DisplayChecksInExpandedFormat", false); }
        }

        /// <summary>
        /// Whether to use the expanded alternative when printing checks where the intention is to break out items within a check/receipt.
        /// </summary>
        public static bool PrintChecksInExpandedFormat
        {
            get { return ReturnSystemSetting("Receipt", "PrintChecksInExpandedFormat", false); }
        }

        /// <summary>
        /// Determines whether [is pricing enabled on check printing].
        /// When ON: this allows sites to display the prices of all the components of a recipe item or
        /// serving option. This will offer greater visibility to servers on the pricing of recipe items
        /// and serving options and should make processing voids and food comps much easier to account
        /// for.
        /// NOTE: When value is off, all components of a recipe item or serving option will be aggregated into one priced line item.
        /// </summary>
        /// <value>
        /// <c>true</c> if [is pricing enabled on check printing]; otherwise, <c>false</c>.
        /// </value>
        public static bool PrintPricedComponentsAndServingOptions
        {
            get { return ReturnSystemSetting("Receipt", "PrintPricedComponentsAndServingOptions", false); }
        }

        /// <summary>
        /// Prints the priced option on the receipt for options that were selected. 0 = (Not Applicable), 1 = Display All Options, 2 = Display Only Changed Options. If PrintSettings.PrintPricedComponentsAndServingOptions is false, then this option does not apply.
        /// </summary>
        public static int PrintPricedOption
        {
            // The value is returned as stored; no range check enforces the documented 0 to 2.
            get { return ReturnSystemSetting("Receipt", "PrintPricedOption", 0); }
        }

        /// <summary>
        /// When ON: Includes any child items that make up a combo/compound menu item that
        /// might be included in a receipt, check printing, signout receipt or check reprint transaction.
        /// </summary>
        public static bool ShowComboChildItems
        {
            get { return ReturnSystemSetting("Receipt", "ShowComboChildItems", true); }
        }

        public static bool PrintGuestAddressOnReceipt
        {
            get { return ReturnSystemSetting("Receipt", "PrintGuestAddressOnReceipt", false); }
        }

        public static bool EnableEmailReceipt
        {
            get { return ReturnSystemSetting("Receipt", "EnableEmailReceipt", true); }
        }

        /// <summary>
        /// Loaded lazily on first access and replaced on every settings change. If loading fails,
        /// the fallback record described in ReadFromStorage is returned.
        /// </summary>
        public static Site SiteInfo
        {
            get { return _siteRecord.Data; }
        }

        /// <summary>
        /// Determines whether [is adjustment grouping on receipt enabled].
        /// </summary>
        /// <value>
        /// <c>true</c> if [is adjustment grouping on receipt enabled]; otherwise, <c>false</c>.
        /// </value>
        public static bool GroupAdjustmentsByType
        {
            // The stored value is an integer, and only 1 means grouping. 0, a missing value or any
            // other number returns false.
            get { return ReturnSystemSetting("Receipt", "AdjustmentGroupType", 0) == 1; }
        }

        /// <summary>
        /// The default adjustment reason to be used for abandoned orders.
        /// If this value is blank then the Unknown reason will be used.
        /// </summary>
        public static Guid AbandonedOrderAdjustmentReasonId
        {
            // An empty subsystem name is passed as-is to the lookup. Guid.Empty is returned when
            // the value is blank or not a valid Guid.
            get { return ReturnSystemSetting("", "AbandonedOrderAdjustmentReasonId", Guid.Empty); }
        }

        /// <summary>
        /// The default adjustment reason to be used for a gift card refund
        /// adjustment after a guest combined their gift cards.
        /// If this value is blank then the Unknown reason will be used.
        /// </summary>
        public static Guid GiftCardRefundAdjustmentReasonId
        {
            get { return ReturnSystemSetting("", "GiftCardRefundAdjustmentReasonId", Guid.Empty); }
        }

        /// <value>
        /// The default gratuity percentages.
        /// </value>
        public static List<decimal> SuggestedGratuityPercentages
        {
            // Reads SuggestedGratuityPercent1 through SuggestedGratuityPercent3 in that order.
            // Values that are unparseable, zero or negative are skipped, so the list holds 0 to 3
            // entries and may be empty. Each call builds a new list. This reader does not take the
            // type-wide lock.
            get
            {
                var percentages = new List<decimal>();

                for (var i = 1; i < 4; i++)
                {
                    decimal value;
                    if (decimal.TryParse(
                        SystemSettings.Instance.GetSettingValue("Receipt", "SuggestedGratuityPercent" + i), out value))
                    {
                        // A stored value of 0.18 is returned as 18.
                        if (value > 0)
                        {
                            // Its stored as a decimal, but we need it as a percentage
                            percentages.Add(value*100);
                        }
                    }
                }

                return percentages;
            }
        }

        /// <value>
        /// The default gratuity percentage.
        /// </value>
        public static int SuggestedGratuity
        {
            // Any non-integer value returns 0.
            get { return ReturnSystemSetting("GuestFacing", "SuggestedGratuity", 0); }
        }

        /// <summary>
        /// Is Guest Rewards membership enabled?
        /// </summary>
        public static bool IsGuestMembershipEnabled
        {
            get { return ReturnSystemSetting("GuestFacing", "MembershipEnabled", true); }
        }

        /// <summary>
        /// Determines whether [is convenience center enabled].
        /// </summary>
        /// <value>
        /// <c>true</c> if [is convenience center enabled]; otherwise, <c>false</c>.
        /// </value>
        public static bool IsConvenienceCenterEnabled
        {
            get { return ReturnSystemSetting("GuestFacing", "IsConvenienceCenterEnabled", true); }
        }

        /// <value>
        /// <c>true</c> if [is manual open close enabled]; otherwise, <c>false</c>.
        /// </value>
        public static bool IsAllowManualOpenCloseEnabled
        {
            // Looked up under an empty subsystem name, like the other integration switches below.
            get { return ReturnSystemSetting(string.Empty, "AllowManualOpenClose", false); }
        }

        /// <summary>
        /// Determines whether [is display payment listing on dSR].
        /// </summary>
        /// <value>
        /// <c>true</c> if [is display payment listing on dSR]; otherwise, <c>false</c>.
        /// </value>
        public static bool DisplayPaymentListingOnDSR
        {
            get { return ReturnSystemSetting("Table", "DisplayPaymentListingOnDSR", false); }
        }

        /// <summary>
        /// Determines whether [is print payment listing on dSR].
        /// </summary>
        /// <value>
        /// <c>true</c> if [is print payment listing on dSR]; otherwise, <c>false</c>.
        /// </value>
        public static bool PrintPaymentListingOnDSR
        {
            get { return ReturnSystemSetting("Table", "PrintPaymentListingOnDSR", false); }
        }

        /// <summary>
        /// Gets a value indicating whether [reset total on finalize cashout].
        /// </summary>
        /// <value>
        /// <c>true</c> if [reset total on finalize cashout]; otherwise, <c>false</c>.
        /// </value>
        public static bool ResetTotalsOnFinalizeCashout
        {
            get { return ReturnSystemSetting("Table", "ResetTotalsOnFinalizeCashout", false); }
        }

        /// <summary>
        /// Gets a value indicating whether [use reporting category on cashout].
        /// </summary>
        /// <value>
        /// <c>true</c> if [use reporting category on cashout]; otherwise, <c>false</c>.
        /// </value>
        public static bool UseReportingCategoryOnCashout
        {
            get { return ReturnSystemSetting("Table", "UseReportingCategoryOnCashout", false); }
        }

        /// <summary>
        /// The payment option on a new check that is needed by check reporting.
        /// </summary>
        public static Guid ReportsPaymentOptionId
        {
            get { return ReturnSystemSetting("Table", "PaymentOptionId", Guid.Empty); }
        }

        /// <summary>
        /// Shared reader for the boolean settings. It takes the same type-wide lock as every other
        /// getter here, so reads are serialized with one another. A missing or empty value returns
        /// defaultValue. Lookup exceptions are logged and also return defaultValue.
        /// </summary>
        private static bool ReturnSystemSetting(string subsystem, string propertyName, bool defaultValue)
        {
            var value = defaultValue;

            lock (typeof (ServerSystemSetting))
            {
                try
                {
                    var setting = SystemSettings.Instance.GetSetting(subsystem, propertyName);
                    if (setting != null && !string.IsNullOrEmpty(setting.Value) && !string.IsNullOrEmpty(setting.Value))
                    {
                        // bool.TryParse always writes its out argument. Text that is not "true" or
                        // "false" (case-insensitive) therefore yields false, not defaultValue. For
                        // example, "yes" reads as false even where the default is true.
                        bool.TryParse(setting.Value, out value);
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex);
                }
            }

            return value;
        }

        /// <summary>
        /// Gets the URL of the home page for the Guest Ordering UI application.
        /// </summary>
        /// <value>
        /// The default URL.
        /// </value>
        public static string DefaultUrl
        {
            get { return ReturnSystemSetting("GuestFacing", "DefaultUrl", string.Empty); }
        }

        /// <summary>
        /// Gets the index of the gratuity that is selected by default.
        /// </summary>
        /// <value>
        /// The gratuity selected by default.
        /// </value>
        public static int GratuitySelectedByDefault
        {
            // Defaults to index 3 when the setting is missing or not an integer.
            get { return ReturnSystemSetting("GuestFacing", "GratuitySelectedByDefault", 3); }
        }

        /// <summary>
        /// Determines whether the guest can view the web page which they are redirected to when selecting a
        /// function key that links to a URL.
        /// </summary>
        /// <value>
        /// <c>true</c> if Web browsing is allowed on the ordering device; otherwise, <c>false</c>.
        /// </value>
        public static bool IsWebBrowsingEnabled
        {
            get { return ReturnSystemSetting("GuestFacing", "IsWebBrowsingEnabled", true); }
        }

        /// <summary>
        /// Is multi-language support turned on for TOGO and other self-order services?
        /// </summary>
        public static bool IsMultipleLanguagesEnabled
        {
            get { return ReturnSystemSetting("GuestFacing", "IsMultipleLanguagesEnabled", false); }
        }

        /// <summary>
        /// Gets the default language identifier for self order language selection.
        /// </summary>
        public static Guid DefaultLanguageId
        {
            get { return ReturnSystemSetting("GuestFacing", "DefaultLanguageId", Guid.Empty); }
        }

        /// <summary>
        /// Determines whether [is payment not allowed].
        /// </summary>
        /// <value>
        /// <c>true</c> if [is payment not allowed]; otherwise, <c>false</c>.
        /// </value>
        public static bool IsPaymentNotAllowed
        {
            get { return ReturnSystemSetting("GuestFacing", "IsPaymentNotAllowed", false); }
        }

        /// <summary>
        /// Gets the kiosk prompt.
        /// </summary>
        /// <value>
        /// The kiosk prompt.
        /// </value>
        public static string KioskPrompt
        {
            get { return ReturnSystemSetting("GuestFacing", "KioskPrompt", string.Empty); }
        }

        /// <summary>
        /// Gets a value indicating whether [is kiosk prompt phone number].
        /// </summary>
        /// <value>
        /// <c>true</c> if [is kiosk prompt phone number]; otherwise, <c>false</c>.
        /// </value>
        public static bool IsKioskPromptPhoneNumber
        {
            get { return ReturnSystemSetting("GuestFacing", "IsKioskPromptPhoneNumber", false); }
        }

        /// <summary>
        /// Gets a value indicating whether [print bar codes on receipt].
        /// </summary>
        /// <value>
        /// <c>true</c> if [print bar codes on receipt]; otherwise, <c>false</c>.
        /// </value>
        public static bool PrintBarCodesOnReceipt
        {
            get { return ReturnSystemSetting("Receipt", "PrintBarCodesOnReceipt", false); }
        }

        /// <summary>
        /// Gets a value indicating whether [print bar codes price check digit].
        /// </summary>
        /// <value>
        /// <c>true</c> if [print bar codes price check digit]; otherwise, <c>false</c>.
        /// </value>
        public static bool PrintBarCodesPriceCheckDigit
        {
            get { return ReturnSystemSetting("Receipt", "PrintBarCodesPriceCheckDigit", false); }
        }

        /// <summary>
        /// Gets a value indicating whether [print bar codes on receipt bottom].
        /// </summary>
        /// <value>
        /// <c>true</c> if [print bar codes on receipt bottom]; otherwise, <c>false</c>.
        /// </value>
        public static bool PrintBarCodesOnReceiptBottom
        {
            get { return ReturnSystemSetting("Receipt", "PrintBarCodesOnReceiptBottom", false); }
        }

        /// <summary>
        /// Gets the bar code item code.
        /// </summary>
        /// <value>
        /// The bar code item code.
        /// </value>
        public static int BarCodeItemCode
        {
            get { return ReturnSystemSetting("Receipt", "BarCodeItemCode", 0); }
        }

        /// <summary>
        /// Gets the position of the account marketing message on receipt. 0 = End, 1 = Sandwiched
        /// </summary>
        /// <value>
        /// The account marketing message position.
        /// </value>
        public static int AccountMarketingMessagePosition
        {
            get { return ReturnSystemSetting("Receipt", "AccountMarketingMessagePosition", 0); }
        }

        /// <summary>
        /// Gets the account marketing message.
        /// </summary>
        /// <value>
        /// The account marketing message.
        /// </value>
        public static string AccountMarketingMessage
        {
            get { return ReturnSystemSetting("Receipt", "AccountMarketingMessage", ""); }
        }

        /// <summary>
        /// Gets the bar code type format.
        /// </summary>
        /// <value>
        /// The bar code type format.
        /// </value>
        public static int BarCodeTypeFormat
        {
            get { return ReturnSystemSetting("Receipt", "BarCodeTypeFormat", 0); }
        }

        public static bool IncludeChargedTipsInCashOwed
        {
            get { return ReturnSystemSetting("Table", "IncludeChargedTipsInCashOwed", true); }
        }

        /// <summary>
        /// Gets a value indicating whether [print touch button text on receipt].
        /// </summary>
        /// <value>
        /// <c>true</c> if [print touch button text on receipt]; otherwise, <c>false</c>.
        /// </value>
        public static bool PrintButtonNameOnReceipt
        {
            get { return ReturnSystemSetting("Receipt", "PrintButtonNameOnReceipt", false); }
        }

        public static bool IsDailyOvertimeEnabled
        {
            get { return ReturnSystemSetting("TimeClock", "IsDailyOvertimeEnabled", false); }
        }

        /// <summary>
        /// The default of 24 hours equals a full day.
        /// </summary>
        public static float DailyOvertimeHoursThreshold
        {
            get
            {
                var threshold = 24f;
                // The float default is passed through the generic reader, which keeps 24 if
                // conversion fails.
                return ReturnSystemSetting("TimeClock", "DailyOvertimeHoursThreshold", threshold);
            }
        }

        public static float DailyOvertimeMultiplier
        {
            get
            {
                // A multiplier of 0 is the default when the value is missing or unparseable.
                var multiplier = 0f;
                return ReturnSystemSetting("TimeClock", "DailyOvertimeMultiplier", multiplier);
            }
        }

        public static bool IsDailyOvertime2Enabled
        {
            get { return ReturnSystemSetting("TimeClock", "IsDailyOvertime2Enabled", false); }
        }

        public static float DailyOvertime2HoursThreshold
        {
            get
            {
                // Same full-day default as the first daily threshold.
                var threshold = 24f;
                return ReturnSystemSetting("TimeClock", "DailyOvertime2HoursThreshold", threshold);
            }
        }

        public static float DailyOvertime2Multiplier
        {
            get
            {
                var multiplier = 0f;
                return ReturnSystemSetting("TimeClock", "DailyOvertime2Multiplier", multiplier);
            }
        }

        public static bool IsWeeklyOvertimeEnabled
        {
            get { return ReturnSystemSetting("TimeClock", "IsWeeklyOvertimeEnabled", false); }
        }

        public static float WeeklyOvertimeHoursThreshold
        {
            get
            {
                // 168 hours is 7 × 24, a full week.
                var threshold = 168f;
                return ReturnSystemSetting("TimeClock", "WeeklyOvertimeHoursThreshold", threshold);
            }
        }

        public static float WeeklyOvertimeMultiplier
        {
            get
            {
                var multiplier = 0f;
                return ReturnSystemSetting("TimeClock", "WeeklyOvertimeMultiplier", multiplier);
            }
        }

        public static bool IsSeventhDayOvertimeEnabled
        {
            get { return ReturnSystemSetting("TimeClock", "IsSeventhDayOvertimeEnabled", false); }
        }

        public static float SeventhDayOvertimeMultiplier
        {
            get
            {
                var multiplier = 0f;
                return ReturnSystemSetting("TimeClock", "SeventhDayOvertimeMultiplier", multiplier);
            }
        }

        public static bool IsSevenDayOvertime2Enabled
        {
            get { return ReturnSystemSetting("TimeClock", "IsSevenDayOvertime2Enabled", false); }
        }

        public static float SeventhDayOvertime2HoursThreshold
        {
            get
            {
                // Same full-day default as the daily thresholds.
                var threshold = 24f;
                return ReturnSystemSetting("TimeClock", "SeventhDayOvertime2HoursThreshold", threshold);
            }
        }

        public static float SeventhDayOvertime2Multiplier
        {
            get
            {
                var multiplier = 0f;
                return ReturnSystemSetting("TimeClock", "SeventhDayOvertime2Multiplier", multiplier);
            }
        }

        public static bool RequireStaffToAcknowledgeAdjustments
        {
            get { return ReturnSystemSetting("TimeClock", "RequireStaffToAcknowledgeAdjustments", false); }
        }

        public static bool ReportsExcludeUnacknowledgedAdjustments
        {
            get { return ReturnSystemSetting("TimeClock", "ReportsExcludeUnacknowledgedAdjustments", false); }
        }

        public static string QRCodeDataParameters
        {
            get { return ReturnSystemSetting("Receipt", "QRCodeDataParameters", ""); }
        }

        public static string QRCodeMessage
        {
            get { return ReturnSystemSetting("Receipt", "QRCodeMessage", ""); }
        }

        public static bool PrintQRCodeOnBottomOfReceipt
        {
            get { return ReturnSystemSetting("Receipt", "PrintQRCodeOnBottomOfReceipt", false); }
        }

        public static bool ShortenQRCodeDataParametersUrl
        {
            get { return ReturnSystemSetting("Receipt", "ShortenQRCodeDataParametersUrl", false); }
        }

        public static bool DisplayQRCodeOnGuestPayment
        {
            get { return ReturnSystemSetting("Receipt", "DisplayQRCodeOnGuestPayment", false); }
        }

        public static bool IsIDScanNetVeriScanEnabled
        {
            get { return ReturnSystemSetting(string.Empty, "IsIDScanNetVeriScanEnabled", false); }
        }

        public static bool IsHotSchedulesEnabled
        {
            get { return ReturnSystemSetting(string.Empty, "HotSchedulesEnabled", false); }
        }

        public static bool IsScheduleAPIEnabled
        {
            get { return ReturnSystemSetting(string.Empty, "IsScheduleAPIEnabled", false); }
        }

        public static int TaxCalculationType
        {
            get { return ReturnSystemSetting("Payment", "TaxCalculationType", 0); }
        }

        public static bool IsTippingEnabledByArea
        {
            get { return ReturnSystemSetting("Payment", "IsTippingEnabledByArea", false); }
        }

        /// <summary>
        /// Gets the fresh kds URI.
        /// </summary>
        /// <value>
        /// The fresh kds URI.
        /// </value>
        public static string FreshKDSUri
        {
            // The key contains a dot and is passed to the lookup unchanged.
            get { return ReturnSystemSetting("Kitchen", "FreshKDS.WebServiceUrl", ""); }
        }

        /// <summary>
        /// Gets the fresh kds authentication token.
        /// </summary>
        /// <value>
        /// The fresh kds authentication token.
        /// </value>
        public static string FreshKDSAuthenticationToken
        {
            get { return ReturnSystemSetting("Kitchen", "FreshKDSAuthenticationToken", ""); }
        }

        /// <summary>
        /// Gets the fresh kds location identifier.
        /// </summary>
        /// <value>
        /// The fresh kds location identifier.
        /// </value>
        public static string FreshKDSLocationId
        {
            get { return ReturnSystemSetting("Kitchen", "FreshKDSLocationId", ""); }
        }

        public static int TimeRecordDecimalPlaces
        {
            // Two decimal places unless configured otherwise. A non-integer value keeps 2.
            get { return ReturnSystemSetting("Reports", "TimeRecordDecimalPlaces", 2); }
        }

        /// <summary>
        /// Gets a value indicating whether [print survey code].
        /// </summary>
        /// <value>
        /// <c>true</c> if [print survey code]; otherwise, <c>false</c>.
        /// </value>
        public static bool PrintSurveyCode
        {
            get { return ReturnSystemSetting("Receipt", "PrintSurveyCode", false); }
        }

        /// <summary>
        /// Gets the survey code format.
        /// </summary>
        /// <value>
        /// The survey code format.
        /// </value>
        public static int SurveyCodeFormat
        {
            get { return ReturnSystemSetting("Receipt", "SurveyCodeFormat", 0); }
        }

        /// <summary>
        /// Gets the survey code location.
        /// </summary>
        /// <value>
        /// The survey code location.
        /// </value>
        public static int SurveyCodeLocation
        {
            get { return ReturnSystemSetting("Receipt", "SurveyCodeLocation", 0); }
        }

        public static string TruCommerceUri
        {
            // Keys in this group contain a dot and are passed unchanged.
            get { return ReturnSystemSetting("Payment", "TruCommerce.Uri", string.Empty); }
        }

        public static Guid TruCommerceRestrictedDayPartId
        {
            get { return ReturnSystemSetting("Payment", "TruCommerce.RestrictedDayPartId", Guid.Empty); }
        }

        public static bool TruCommerceUse4DigitPriceType2Barcodes
        {
            get { return ReturnSystemSetting("Payment", "TruCommerce.Use4DigitPriceType2Barcodes", false); }
        }

        public static string DispatchDashboardUrl
        {
            get { return ReturnSystemSetting("Payment", "DispatchDashboard.Url", string.Empty); }
        }

        public static bool PrintLoyaltyRewardsOnReceipt
        {
            get { return ReturnSystemSetting("Receipt", "PrintLoyaltyRewardsOnReceipt", false); }
        }

        public static bool PrintGuestIdentifierOnReceipt
        {
            get { return ReturnSystemSetting("Receipt", "PrintGuestIdentifierOnReceipt", true); }
        }

        /// <summary>
        /// Generic reader for string, int, float and Guid settings. A missing or empty value
        /// returns defaultValue. A value that fails to convert throws inside the try, is logged,
        /// and also returns defaultValue, so callers never see a conversion exception.
        /// </summary>
        private static T ReturnSystemSetting<T>(string subsystem, string propertyName, T defaultValue)
        {
            var value = defaultValue;

            lock (typeof (ServerSystemSetting))
            {
                try
                {
                    var setting = SystemSettings.Instance.GetSetting(subsystem, propertyName);
                    if (setting != null && !string.IsNullOrEmpty(setting.Value) && !string.IsNullOrEmpty(setting.Value))
                    {
                        // Convert.ChangeType cannot produce a Guid from a string, so Guid is
                        // parsed explicitly. The match is on the simple type name only.
                        var typeName = typeof (T).Name;
                        if (typeName == "Guid")
                        {
                            value = (T) (object) Guid.Parse(setting.Value);
                        }
                        else
                        {
                            // Numeric conversion goes through the current thread culture. A float
                            // stored as "1.5" can fail to parse under a culture that uses a comma
                            // as the decimal separator; that case falls back to the default.
                            value = (T) Convert.ChangeType(setting.Value, typeof (T));
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex);
                }
            }

            return value;
        }

        #region Nested type: SiteRecord

        /// <summary>
        /// Holds the one cached Site for this process. The lock is static, but only one instance
        /// exists, so it guards that single cached value.
        /// </summary>
        private class SiteRecord
        {
            private static readonly object accessLock = new object();

            private Site _dto;

            public Site Data
            {
                get
                {
                    // The null check and the load both happen under the lock, so concurrent first
                    // readers trigger a single storage read.
                    lock (accessLock)
                    {
                        if (_dto == null)
                        {
                            // Once set, _dto is never null again, because ReadFromStorage always
                            // returns an object. A failed load is therefore cached until the next
                            // Refresh and is not retried on each read.
                            _dto = ReadFromStorage();
                        }

                        return _dto;
                    }
                }
            }

            /// <summary>
            /// Reloads eagerly, unlike Data, so the new record is ready before the next read.
            /// </summary>
            public void Refresh()
            {
                lock (accessLock)
                {
                    _dto = ReadFromStorage();
                }
            }

            /// <summary>
            /// Never throws and never returns null. A missing row, a data-access error or a mapping
            /// error all yield the fallback record.
            /// </summary>
            private static Site ReadFromStorage()
            {
                var siteDto = new Site();
                try
                {
                    Log.InfoFormat("Reading Site Record:  {0}", ApplicationSettings.SiteServerId);
                    var site = new SiteDal().SelectRecordById(ApplicationSettings.SiteServerId);
                    if (site == null)
                    {
                        // Thrown into the catch below so that a missing row takes the same
                        // fallback path as any other failure.
                        throw new ObjectNotFoundException(string.Format(
                            "Record not found in Sites table:  SiteId = {0}", ApplicationSettings.SiteServerId));
                    }

                    // Maps onto the instance created above, so the fallback path below can still
                    // set fields on that same object if mapping fails partway.
                    Mapper.Map(site, siteDto);

                    return siteDto;
                }
                catch (Exception ex)
                {
                    Log.Error(ex);
                    var maxDate = DateTime.MaxValue;
                    // The fallback uses the date part of DateTime.MaxValue as the start of
                    // business time and Guid.Empty as the site id. Callers can detect an unloaded
                    // site from either value.
                    siteDto.StartOfBusinessTime = new DateTime(maxDate.Year, maxDate.Month, maxDate.Day);
                    siteDto.SiteId = Guid.Empty;
                }

                return siteDto;
            }
        }

        #endregion

        #region Nested type: CustomerPaymentSignature

        /// <summary>
        /// Parsed by name from the CustomerPaymentSignature setting. SignOnStaffScreen must stay
        /// the first member, because a failed parse falls back to it.
        /// </summary>
        public enum CustomerPaymentSignature
        {
            SignOnStaffScreen,
            RequiresSignedChit
        }

        #endregion

        #region Nested type: CustomerSignatureType

        /// <summary>
        /// Parsed by name from the SignatureType setting. Chit must stay the first member, because
        /// a failed parse falls back to it.
        /// </summary>
        public enum CustomerSignatureType
        {
            Chit,
            Screen,
            RequiredForCash
        }

        #endregion
    }
}
