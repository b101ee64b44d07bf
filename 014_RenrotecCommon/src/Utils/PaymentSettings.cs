/*
 * Reads payment configuration from the "Payment" subsystem of the system-settings store.
 * GiftCardRegEx and PmsAdapter wrap fixed settings with their own fallbacks, and the public
 * generic GetPaymentSetting converts any named setting to a requested type. All of them go through
 * the private string lookup, which turns a missing setting into an empty string.
 */
namespace Renrotec.Common.Utils
{
    using System;
    using System.Runtime.CompilerServices;
    using DAL;
    using DAL.DTO.Configuration;
    using DAL.DTO.Payments;
    using log4net;
    using System.Reflection;

    public static class PaymentSettings
    {
        #region Private Constants

        private const string SUBSYSTEM = "Payment";
        private const string PMT_GC_REGEX = "GiftCardRegEx";

        // PMS Adapter
        public const string PMS_FIDELIO_HOST_NAME = "FidelioHostname";
        public const string PMS_FIDELIO_PORT = "FidelioPort";
        public const string PMS_CARD_REG_EX = "PMSCardRegEx";
        public const string PMS_FIDELIO_USE_ALT_NAME = "PrintAltName";
        public const string PMS_FIDELIO_WS_HOST_NAME = "FidelioWsUrl";
        public const string PMS_FIDELIO_WS_USERNAME = "FidelioWsUserName";
        public const string PMS_FIDELIO_WS_PASSWORD = "FidelioWsPassword";
        #endregion

        #region Private Members

        private static readonly ILog Log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        #endregion

        #region Public Properties

        /// <summary>
        /// Gift card pattern text. When it is missing, this logs at error level and returns an
        /// empty string rather than throwing.
        /// </summary>
        public static string GiftCardRegEx
        {
            get
            {
                lock (typeof(PaymentSettings))
                {
                    // Get config setting
                    string configValue = GetPaymentSetting(PMT_GC_REGEX);

                    // Default check
                    if (string.IsNullOrEmpty(configValue))
                    {
                        Log.ErrorFormat("Settings is missing from database.  SettingName =  {0}", PMT_GC_REGEX);
                        configValue = "";
                    }

                    Log.DebugFormat("Configuration Value for {0} = {1}", PMT_GC_REGEX, configValue);
                    return configValue;
                }
            }
        }

        /// <summary>
        /// Unlike the other getters, this one takes no lock. It parses the "PMSInterface" setting
        /// as an integer and casts it to the enum, so a number with no matching member still casts
        /// through, while blank or non-numeric text gives None.
        /// </summary>
        public static PmsInterface PmsAdapter
        {
            get
            {
                int intValue;
                if (int.TryParse(GetPaymentSetting("PMSInterface"), out intValue))
                {
                    return (PmsInterface)intValue;
                }
                return PmsInterface.None;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// A blank value returns default(T): false, 0, Guid.Empty, or null.
        /// </summary>
        public static T GetPaymentSetting<T>(string name)
        {
            string val = GetPaymentSetting(name);
            if (String.IsNullOrEmpty(val))
                return default(T);

            var typeName = typeof (T).Name;
            // The switch matches the simple type name, so a nullable type such as bool? has the
            // name "Nullable`1" and falls into the default branch.
            switch (typeName)
            {
                case "Boolean":
                {
                    object newVal = val;
                    // This lets "1" become true and "0" become false by going through Int16, while
                    // "True" or "false" convert directly as text.
                    if (val == "0" || val == "1")
                    {
                        newVal = Convert.ToInt16(val);
                    }
                    return (T) Convert.ChangeType(newVal, typeof (T));
                }
                case "Guid":
                {
                    // The text is parsed into a Guid first, and that Guid value is then passed
                    // through ChangeType.
                    return (T) Convert.ChangeType(Guid.Parse(val), typeof (T));
                }
                default:
                    // Example: for int, "42" becomes 42, while non-numeric text throws
                    // FormatException.
                    return (T) Convert.ChangeType(val, typeof (T));
            }
        }


        #endregion

        #region Private Methods

        private static string GetPaymentSetting(string name)
        {
            string result = string.Empty;
            var s = SystemSettings.Instance.GetSetting(SUBSYSTEM, name);
            if (s != null && !string.IsNullOrEmpty(s.Value))
            {
                result = s.Value;
            }
            return result;
        }

        #endregion
    }
}
