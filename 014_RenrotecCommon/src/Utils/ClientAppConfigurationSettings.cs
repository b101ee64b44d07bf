/*
 * Reads client-application settings kept in SystemSettings under the "ClientAppConfiguration"
 * subsystem and exposes them as typed properties with defaults. Each property calls
 * GetClientAppConfiguration on every access; nothing is cached here. That call turns a missing
 * setting or an empty value into an empty string. The property then applies its default, logs a
 * warning when the value is missing or invalid, and logs the final value at debug level.
 */
using log4net;
using System;
using System.Reflection;

namespace Renrotec.Common.Utils
{
    public static class ClientAppConfigurationSettings
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private const string SUBSYSTEM = "ClientAppConfiguration";
        private const string CAC_STAFFCARD_REGEX = "StaffCardRegEx";
        private const string CAC_IS_GUEST_UI_ENABLED = "IsGuestUIEnabled";
        private const string ENABLE_SCAN_CODE_WORKFLOW = "EnableScanCodeWorkflow";
        private const string COUPON_PARSING_ENGINE = "CouponParsingEngine";

        /// <summary>
        /// Regular Expression to use for validating staff cards. 
        /// </summary>
        public static string StaffCardRegEx
        {
            get
            {
                string regEx = GetClientAppConfiguration(CAC_STAFFCARD_REGEX);
                if (string.IsNullOrEmpty(regEx))
                {
                    Log.WarnFormat("Using default value because settings is missing from database.  SettingName =  {0}", CAC_STAFFCARD_REGEX);
                    // The default pattern matches exactly nine digits starting with 8: "812345678"
                    // matches, while "712345678" and "81234567" do not.
                    regEx = "^8[0-9]{8}$";
                }

                Log.DebugFormat("Configuration Value for {0} = {1}", CAC_STAFFCARD_REGEX, regEx);

                return regEx;
            }
        }

        public static bool IsGuestUIEnabled
        {
            get
            {
                string sVal = GetClientAppConfiguration(CAC_IS_GUEST_UI_ENABLED);

                bool result = false;

                // A missing value logs this warning and then also fails TryParse below, so an
                // absent setting produces two warnings; the result is false either way.
                if (string.IsNullOrEmpty(sVal))
                {
                    Log.WarnFormat("Using default value because settings is missing from database.  SettingName =  {0}", CAC_IS_GUEST_UI_ENABLED);
                    result = false;
                }

                // bool.TryParse accepts "true" or "false" in any case and sets result to false on
                // failure.
                if (!bool.TryParse(sVal, out result))
                {
                    Log.WarnFormat("Using default value because settings is not valid.  SettingName =  {0}", CAC_IS_GUEST_UI_ENABLED);
                    result = false;
                }

                Log.DebugFormat("Configuration Value for {0} = {1}", CAC_IS_GUEST_UI_ENABLED, result);

                return result;
            }
        }

        public static bool EnableScanCodeWorkflow
        {
            get
            {
                string sVal = GetClientAppConfiguration(ENABLE_SCAN_CODE_WORKFLOW);

                bool result = false;

                if (string.IsNullOrEmpty(sVal))
                {
                    Log.WarnFormat("Using default value because settings is missing from database.  SettingName =  {0}", ENABLE_SCAN_CODE_WORKFLOW);
                    result = false;
                }

                // Handled as in IsGuestUIEnabled: a missing value logs twice, and anything but
                // true or false yields false.
                if (!bool.TryParse(sVal, out result))
                {
                    Log.WarnFormat("Using default value because settings is not valid.  SettingName =  {0}", ENABLE_SCAN_CODE_WORKFLOW);
                    result = false;
                }

                Log.DebugFormat("Configuration Value for {0} = {1}", ENABLE_SCAN_CODE_WORKFLOW, result);

                return result;
            }
        }

		public static string CouponParsingEngine
		{
			get
			{
			    string regEx = GetClientAppConfiguration(COUPON_PARSING_ENGINE);
			    // The lookup never returns null, so this fallback only adds the warning; the
			    // result is still the empty string.
			    if (string.IsNullOrEmpty(regEx))
				{
					Log.WarnFormat("Using default value because settings is missing from database.  SettingName =  {0}", COUPON_PARSING_ENGINE);
					regEx = "";
				}

				Log.DebugFormat("Configuration Value for {0} = {1}", COUPON_PARSING_ENGINE, regEx);

				return regEx;
			}
		}

        private static string GetClientAppConfiguration(string name)
        {
            string result = String.Empty;

            // s may be null when no setting exists for this subsystem and name; both that case and
            // an empty value yield String.Empty.
            Renrotec.DAL.DTO.Configuration.Setting s = SystemSettings.Instance.GetSetting(SUBSYSTEM, name);

            if (s != null && !string.IsNullOrEmpty(s.Value))
            {
                result = s.Value;
            }

            return result;
        }

    }
}
