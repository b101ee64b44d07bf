/*
 * Fills the end-of-day, time clock and payment sections of an OrderEntryConfiguration from system
 * settings and from this site's card processor records, and keeps the data service values in its
 * own DataTrigger. InitializeCache runs these steps in order inside one try block, so a failure in
 * an early step leaves the later steps unapplied and marks the cache invalid. The helper methods
 * read a setting through SystemSettings.Instance and turn a missing value into a default or a
 * default Maybe.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

using AutoMapper;

using Renrotec.CacheManagement.CALSAVOJsonDAL;
using Renrotec.Common;
using Renrotec.Common.Utils;
using Renrotec.DAL.Configuration;
using Renrotec.DAL.DTO.TimeClock;
using CyvoFen.Toolbox;

using log4net;

namespace Renrotec.CacheManagement
{
    /// <summary>
    /// SystemSettingsCache class
    ///     This class gets system settings and places them
    ///     in the configuration cache.
    /// </summary>
    public class SystemSettingsCache : ICacheData
    {
        private static readonly CacheManager _cacheManager = CacheManager.Instance;
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public bool ErrorsInitializingCache { get; set; }

        public void InitializeCache(OrderEntryConfiguration configuration)
        {
            // A new DataTrigger is built on every load, so a data service setting that has been
            // removed falls back to the constructor defaults instead of keeping the previous
            // value.
            this.DataTrigger = new DataTrigger();

            try
            {
                // The setting is inverted: a missing or unparseable AllowManualOpenClose gives
                // false, so AutomaticEndOfDay becomes true; a stored "true" makes it false.
                configuration.SystemSettings.Miscellaneous.AutomaticEndOfDay = !GetSettingOrDefault(string.Empty, "AllowManualOpenClose", false);
                
                // OvertimeRules is matched against OvertimeRulesType names with case ignored; an
                // absent or unmatched value gives the default Maybe, not an exception.
                configuration.SystemSettings.TimeClock.OvertimeRules = this.GetSettingOrNone<OvertimeRulesType>("TimeClock", "OvertimeRules");

                // An exception from the card processor lookup ends the try block here, so the data
                // trigger values stay at their defaults and IsValidCache becomes false.
                SetPaymentSettingsFromSystemSettings(configuration.SystemSettings.Payment);

                SetDataTriggerSettingsFromSystemSettings(this.DataTrigger);

                IsValidCache = true;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                if(Debugger.IsAttached)
                    Debugger.Break();
                IsValidCache = false;
            }

            // Timestamp is set on both success and failure, so it marks the last load attempt
            // rather than the last good load.
            Timestamp = DateTime.Now;
        }

        /// <summary>
        /// Each value replaces the current one only when the setting exists; bool.Parse and
        /// int.Parse throw on text such as "yes" or "1.5", and that exception reaches the catch in
        /// InitializeCache.
        /// </summary>
        private void SetDataTriggerSettingsFromSystemSettings(CacheManagement.DataTrigger dataTriggerSettings)
        {
            string onCheckChangedSettingData;
            dataTriggerSettings.OnCheckChanged = this.TryGetRawSystemSetting("DataService", "OnCheckChanged", out onCheckChangedSettingData) ?
                bool.Parse(onCheckChangedSettingData) : dataTriggerSettings.OnCheckChanged;

            string dataTransferIntervalData;
            dataTriggerSettings.DataTransferInterval = this.TryGetRawSystemSetting("DataService", "DataTransferInterval", out dataTransferIntervalData) ?
                int.Parse(dataTransferIntervalData) : dataTriggerSettings.DataTransferInterval;
        }

        private void SetPaymentSettingsFromSystemSettings(PaymentSystemSettingsConfiguration paymentSettings)
        {
            paymentSettings.OpenEdgeToken = this.GetSettingOrNone("Payment", "PPI.AccountToken");
            paymentSettings.OpenEdgeWebServiceUrl = this.GetSettingOrNone("Payment", "HttpPingUrl");
            paymentSettings.ValutecClientKey = this.GetSettingOrNone("Payment", "Valutec.ClientKey");
            paymentSettings.ValutecMerchantId = this.GetSettingOrNone("Payment", "Valutec.MerchantId");
            paymentSettings.ValutecWebServiceUrl = this.GetSettingOrNone("Payment", "Valutec.WebAddress");

            // Get Card Processors
            var siteId = ApplicationSettings.SiteServerId;

            // Only processors whose SiteId equals this server's SiteServerId are kept.
            var cardProccessors = _cacheManager.CALSAVOJson.CacheData.CardProcessors.GetAllItems().Where(p => p.SiteId == siteId);

            var cardProcessorsList = new List<CardProcessor>();
            foreach (var cardProccessor in cardProccessors)
            {
                Regex regEx; 

                // A pattern that is blank or at most two characters long, such as "^4", leaves the
                // processor with a null BIN regex, and the processor is still added.
                if (!string.IsNullOrWhiteSpace(cardProccessor.BINRangeRegEx) && cardProccessor.BINRangeRegEx.Length > 2)
                {
                    try
                    {
                        regEx = new Regex(cardProccessor.BINRangeRegEx, RegexOptions.Compiled);
                    }
                    catch (ArgumentException)
                    {
                        Log.ErrorFormat("Unable to parse regex, skipping card processor: Processor = {0}, Regex = {1}", cardProccessor.CardProcessorId, cardProccessor.BINRangeRegEx);
                        // A pattern that Regex rejects drops the whole processor from the list
                        // after it is logged.
                        continue;
                    }
                }
                else
                    regEx = null;
       

                var proc = new CardProcessor()
                {
                    Processor = (CardProcessors)cardProccessor.Processor,
                    SupportedCardTypes = (SupportedCardType)cardProccessor.SupportedCardTypes,
                    BINRangeRegex = regEx,
                    Parameters = cardProccessor.Parameters,
                    LoyaltyRegistrationRequirementType = cardProccessor.LoyaltyRegistrationRequirementType
                };

                cardProcessorsList.Add(proc);
            }

            // The new list replaces any earlier one, so processors removed from the data disappear
            // on reload.
            paymentSettings.CardProcessors = cardProcessorsList;
        }


        private TEnum GetSettingOrDefault<TEnum>(string subsystem, string name, TEnum defaultValue) where TEnum : struct
        {
            try
            {
                DAL.DTO.Configuration.Setting setting = Common.Utils.SystemSettings.Instance.GetSetting(subsystem, name);

                TEnum value;
                if (setting != null && Enum.TryParse(setting.Value, true, out value))
                    return value;
            }
            catch (Exception e)
            {
                Log.Warn(e);
            }

            return defaultValue;
        }

        /// <summary>
        /// Returns defaultValue when the setting is missing, when its text is not "true" or "false"
        /// (bool.Parse ignores case), or when the lookup throws; the exception is logged as a
        /// warning.
        /// </summary>
        private bool GetSettingOrDefault(string subsystem, string name, bool defaultValue)
        {
            try
            {
                DAL.DTO.Configuration.Setting setting = Common.Utils.SystemSettings.Instance.GetSetting(subsystem, name);
                if (setting != null)
                    return bool.Parse(setting.Value);
            }
            catch (Exception e)
            {
                Log.Warn(e);
            }

            return defaultValue;
        }

        private Maybe<TEnum> GetSettingOrNone<TEnum>(string subsystem, string name) where TEnum : struct
        {
            string strValue;
            TEnum value;

            // Enum.TryParse with ignoreCase true accepts a member name in any case and also a
            // numeric string.
            if (this.TryGetRawSystemSetting(subsystem, name, out strValue)
                    && Enum.TryParse(strValue, true, out value))
            {
                return value;
            }

            return default(Maybe<TEnum>);
        }

        private Maybe<string> GetSettingOrNone(string subsystem, string name)
        {
            string value;
            if (this.TryGetRawSystemSetting(subsystem, name, out value))
            {
                return value;
            }

            return default(Maybe<string>);
        }

        /// <summary>
        /// An exception from the settings lookup is swallowed and reported as not found, like a
        /// null setting; value is null in both cases.
        /// </summary>
        private bool TryGetRawSystemSetting(string subsystem, string name, out string value)
        {
            try
            {
                DAL.DTO.Configuration.Setting setting = Common.Utils.SystemSettings.Instance.GetSetting(subsystem, name);

                if (setting != null)
                {
                    value = setting.Value;
                    return true;
                }
            }
            catch (Exception)
            {
            }

            value = null;
            return false;
        }

        /// <summary>
        /// Reloading is a full rerun of InitializeCache, which overwrites the configuration fields
        /// and replaces DataTrigger.
        /// </summary>
        public void ForceReloadCache(OrderEntryConfiguration configuration)
        {
            this.InitializeCache(configuration);
        }

        #region ICacheData Members
        public bool IsCacheEmpty
        {
            get { return false; }
        }
        public bool IsValidCache { get; private set; }
        public object Tag { get; set; }
        public DateTime Timestamp { get; set; }
        #endregion

        public DataTrigger DataTrigger { get; set; }
    }

    public class DataTrigger
    {
        public DataTrigger()
        {
            this.OnCheckChanged = false;
            this.DataTransferInterval = 60000;
        }

        public bool OnCheckChanged { get; set; }
        public int DataTransferInterval { get; set; }
    }
}
