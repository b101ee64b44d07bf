/*
 * Reads typed values from the executable's appSettings and writes single keys back. Each Get
 * method looks up a key through ConfigurationManager.AppSettings and converts it. On failure it
 * logs and returns a fixed fallback (false, Guid.Empty, 0 or the caller's default) instead of
 * throwing. Save adds or updates one key in the executable's configuration file, serialized by a
 * lock shared by every derived class. Derived parameter classes call the Get methods lazily from
 * their getters and call Save from their setters.
 */
using System;
using System.Configuration;
using System.Linq;
using System.Reflection;

namespace Renrotec.DAL.Connection
{
    public abstract class ConfigurationAccessor
    {
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Any missing or unparsable value yields false. bool.Parse throws on null or on text other
        /// than true/false (case is ignored), and the catch logs it. So "True" gives true and "yes"
        /// gives false.
        /// </summary>
        protected static bool GetBoolean(string strkey)
        {
            var result = false;
            try
            {
                result = bool.Parse(ConfigurationManager.AppSettings[strkey]);
            }
            catch (Exception e)
            {
                Log.ErrorFormat("GetBoolean({0}) throws Exception = {1}", strkey, e);
            }
            return result;
        }

        protected static Guid GetGuid(string strkey)
        {
            Guid result = Guid.Empty;
            try
            {
                var appSetting = ConfigurationManager.AppSettings[strkey];
                // An absent key (null) or empty text only warns and returns Guid.Empty. Malformed
                // text makes Guid.Parse throw, which is logged as an error and also returns
                // Guid.Empty.
                if (!string.IsNullOrEmpty(appSetting))
                {
                    result = Guid.Parse(appSetting);
                }
                else
                {
                    Log.WarnFormat("Value was not found for Application Setting: {0}", strkey);
                }
            }
            catch (Exception e)
            {
                Log.ErrorFormat("GetGuid({0}) throws Exception = {1}", strkey, e);
            }
            return result;
        }

        protected static string GetString(string strkey)
        {
            var result = string.Empty;
            try
            {
                // The indexer returns null for a missing key, so callers get null rather than the
                // empty string set above.
                result = ConfigurationManager.AppSettings[strkey];
            }
            catch (Exception e)
            {
                Log.ErrorFormat("GetString({0}) throws Exception = {1}", strkey, e);
            }
            return result;
        }

        /// <summary>
        /// Returns 0 for a missing, empty, non-numeric or out-of-range value, so a failure can't be
        /// told apart from a configured 0. For example, "abc" raises FormatException and
        /// "3000000000" raises OverflowException, and both end as 0.
        /// </summary>
        protected static int GetInt(string strkey)
        {
            var result = 0;
            try
            {
                var appSetting = ConfigurationManager.AppSettings[strkey];
                if (!string.IsNullOrEmpty(appSetting))
                {
                    result = Convert.ToInt32(appSetting);
                }
                else
                {
                    Log.WarnFormat("Value was not found for Application Setting: {0}", strkey);
                }
            }
            catch (Exception e)
            {
                Log.ErrorFormat("GetInt({0}) throws Exception = {1}", strkey, e);
                result = 0;
            }
            return result;
        }

        /// <summary>
        /// Every failure path returns defaultValue. With a default of 30, an absent or "thirty"
        /// setting gives 30, while "45" gives 45.
        /// </summary>
        protected static int GetInt(string strkey, int defaultValue)
        {
            int result;
            try
            {
                var appSetting = ConfigurationManager.AppSettings[strkey];
                if (!string.IsNullOrEmpty(appSetting))
                {
                    result = Convert.ToInt32(appSetting);
                }
                else
                {
                    Log.WarnFormat("Value was not found for Application Setting: {0}.  Assigning default value.", strkey);
                    result = defaultValue;
                }
            }
            catch (Exception e)
            {
                Log.ErrorFormat("Default Applies = {0}, Error = {1}", defaultValue, e);
                result = defaultValue;
            }
            return result;
        }

        /// <summary>
        /// Static, so one lock orders Save calls across all instances and all derived classes,
        /// keeping their open-modify-save sequences on the file from interleaving.
        /// </summary>
        private static readonly object writeLock = new object();
        public void Save(string key, string value)
        {
            lock (writeLock)
            {
                var configuration = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                // Settings[key] is null for an absent key, so the key must be added before its
                // Value is assigned below.
                if (!configuration.AppSettings.Settings.AllKeys.Contains(key))
                {
                    // If a new key is added at the app.config file, then this is how it will get
                    // added in the configuration class
                    configuration.AppSettings.Settings.Add(key, value);
                }
                configuration.AppSettings.Settings[key].Value = value;
                // Modified mode writes only the changed settings to the executable's .config file.
                configuration.Save(ConfigurationSaveMode.Modified);
                Log.InfoFormat("Updated configuration file:  key[{0}] = {1}", key, value);
            }
        }
    }
}
