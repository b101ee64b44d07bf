/*
 * Reads the data-service configuration values from the shared system-settings store, one property
 * per setting name, all under the "DataService" subsystem. Every getter takes the same type-wide
 * lock, reads the raw string through GetDataServiceSetting, and then applies its own rule for a
 * blank value. Queue names fall back to built-in defaults and log a warning. Service URLs, the
 * account id and the credentials throw when blank. Flags and numbers parse with fixed fallbacks.
 * Nothing is cached, so each property read goes back to SystemSettings.Instance and picks up
 * whatever value is stored at that moment.
 */
namespace Renrotec.Common.Utils
{
    using DAL;
    using Exceptions.Resources;
    using log4net;
    using System;
    using System.Reflection;
    using System.ServiceModel;

    /// <summary>
    /// Every getter locks on typeof(DataServiceSettings), so all property reads in this class run
    /// one at a time across threads, and that includes the settings lookup done inside the lock.
    /// </summary>
    public static class DataServiceSettings
    {
        #region Private Constants

        /// <summary>
        /// The subsystem key passed with every lookup, so these setting names are resolved only
        /// within the "DataService" group of system settings.
        /// </summary>
        private const string SUBSYSTEM = "DataService";

        /// <summary>
        /// Setting names for the account and credential values, which the properties below read as
        /// required or optional.
        /// </summary>
        private const string DS_ACCOUNTID = "AccountId";
        private const string DS_USERID = "UserId";
        private const string DS_PASSWORD = "Password";
        private const string DS_SECURITY_MODE = "SecurityMode";
        private const string DS_MSG_CLIENT_CREDENTIAL_TYPE = "MessageSecurityClientCredentialType";
        private const string DS_ENDOFDAY_TIMECARDEXPORT = "EnableEndOfDayExportForTimeCard";
        private const string DS_CLOSEDCHECK_DAYSBACK_SEARCHRANGE = "ClosedCheckDaysBackSearchRange";

        /// <summary>
        /// Queue setting names come in pairs: a working queue and its dead-letter queue for each
        /// session kind. Their getters never throw and use a hard-coded default name instead.
        /// </summary>
        private const string DS_TIMECARDSESSION_QUEUE = "TimecardSessionQueueName";
        private const string DS_TIMECARDSESSION_DEADLETTER_QUEUE = "TimecardSessionDeadLetterQueueName";
        private const string DS_GUESTSESSION_QUEUE = "GuestSessionQueueName";
        private const string DS_GUESTSESSION_DEADLETTER_QUEUE = "GuestSessionDeadLetterQueueName";
        private const string DS_AUDITLOGSESSION_QUEUE = "AuditLogSessionQueueName";
        private const string DS_AUDITLOGSESSION_DEADLETTER_QUEUE = "AuditLogSessionDeadLetterQueueName";
        private const string DS_PAIDOUTSESSION_QUEUE = "PaidoutSessionQueueName";
        private const string DS_PAIDOUTSESSION_DEADLETTER_QUEUE = "PaidoutSessionDeadLetterQueueName";
        private const string DS_CASHOUTSESSION_QUEUE = "CashoutSessionQueueName";
        private const string DS_CASHOUTSESSION_DEADLETTER_QUEUE = "CashoutSessionDeadLetterQueueName";

        /// <summary>
        /// Setting names for the service endpoints. Their getters throw when the value is blank
        /// rather than guess a URL.
        /// </summary>
        private const string DS_TXEVENT_WEBSVC_URL = "TransactionEventHandlerServiceUrl";
        private const string DS_TXLOOKUP_WEBVC_URL = "TransactionDataServiceUrl";
        private const string DS_CHECKSEARCH_WEBVC_URL = "CheckSearchDataServiceUrl";
        private const string DS_GUESTSESSION_WEBSVC_URL = "SessionDataHandlerServiceUrl";
        private const string DS_AUDITLOGSESSION_WEBSVC_URL = "AuditLogDataHandlerServiceUrl";
        private const string DS_TIMECARD_WEBSVC_URL = "TimecardDataHandlerServiceUrl";
        private const string DS_MEMBERSHIP_WEBSVC_URL = "MembershipDataServiceUrl";
        private const string DS_DATAHANDLER_WEBSVC_URL = "DataHandlerServiceUrl";

        #endregion

        #region Private Members

        /// <summary>
        /// Logger named after the declaring type, found through reflection on the static
        /// initializer's method.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        #endregion

        #region Public Properties

        /// <summary>
        /// Returns the stored dead-letter queue name for timecard sessions, or
        /// "TimecardSessionDeadLetters" when the setting is absent or empty. The other queue-name
        /// properties below follow the same lock, lookup, default, log sequence.
        /// </summary>
        public static string TimecardSessionDeadLetterQueueName
        {
            get
            {
                lock (typeof(DataServiceSettings))
                {
                    // Get config setting
                    string configValue = GetDataServiceSetting(DS_TIMECARDSESSION_DEADLETTER_QUEUE);

                    // Default check
                    if (string.IsNullOrEmpty(configValue))
                    {
                        // GetDataServiceSetting turns a missing row into an empty string, so this
                        // branch covers both an absent setting and a stored empty value. The
                        // warning is written again on every read because nothing is cached.
                        Log.WarnFormat("Using default value because settings is missing from database.  SettingName =  {0}", DS_TIMECARDSESSION_DEADLETTER_QUEUE);
                        configValue = "TimecardSessionDeadLetters";
                    }

                    // Logged at debug level on each read, after any default has been applied, so
                    // the log shows the value callers actually receive.
                    Log.DebugFormat("Configuration Value for {0} = {1}", DS_TIMECARDSESSION_DEADLETTER_QUEUE, configValue);
                    return configValue;
                }
            }
        }

        /// <summary>
        /// Returns the working queue name for timecard sessions, defaulting to "TimecardSessions"
        /// when the stored value is blank.
        /// </summary>
        public static string TimecardSessionQueueName
        {
            get
            {
                lock (typeof(DataServiceSettings))
                {
                    // Get config settings
                    string configValue = GetDataServiceSetting(DS_TIMECARDSESSION_QUEUE);

                    // Default check
                    if (string.IsNullOrEmpty(configValue))
                    {
                        Log.WarnFormat("Using default value because settings is missing from database.  SettingName =  {0}", DS_TIMECARDSESSION_QUEUE);
                        configValue = "TimecardSessions";
                    }

                    Log.DebugFormat("Configuration Value for {0} = {1}", DS_TIMECARDSESSION_QUEUE, configValue);
                    return configValue;
                }
            }
        }

        /// <summary>
        /// Returns the guest session queue name, defaulting to "GuestSessions".
        /// </summary>
        public static string GuestSessionQueueName
        {
            get
            {
                lock (typeof(DataServiceSettings))
                {
                    // Get config settings
                    string configValue = GetDataServiceSetting(DS_GUESTSESSION_QUEUE);

                    // Default check
                    if (string.IsNullOrEmpty(configValue))
                    {
                        Log.WarnFormat("Using default value because settings is missing from database.  SettingName =  {0}", DS_GUESTSESSION_QUEUE);
                        configValue = "GuestSessions";
                    }

                    Log.DebugFormat("Configuration Value for {0} = {1}", DS_GUESTSESSION_QUEUE, configValue);
                    return configValue;
                }
            }
        }

        /// <summary>
        /// Returns the guest session dead-letter queue name, defaulting to
        /// "GuestSessionDeadLetters".
        /// </summary>
        public static string GuestSessionDeadLetterQueueName
        {
            get
            {
                lock (typeof(DataServiceSettings))
                {
                    // Get config setting
                    string configValue = GetDataServiceSetting(DS_GUESTSESSION_DEADLETTER_QUEUE);

                    // Default check
                    if (string.IsNullOrEmpty(configValue))
                    {
                        Log.WarnFormat("Using default value because settings is missing from database.  SettingName =  {0}", DS_GUESTSESSION_DEADLETTER_QUEUE);
                        configValue = "GuestSessionDeadLetters";
                    }

                    Log.DebugFormat("Configuration Value for {0} = {1}", DS_GUESTSESSION_DEADLETTER_QUEUE, configValue);
                    return configValue;
                }
            }
        }

        /// <summary>
        /// Returns the audit-log session queue name, defaulting to "AuditLogSessions".
        /// </summary>
        public static string AuditLogSessionQueueName
        {
            get
            {
                lock (typeof(DataServiceSettings))
                {
                    // Get config settings
                    string configValue = GetDataServiceSetting(DS_AUDITLOGSESSION_QUEUE);

                    // Default check
                    if (string.IsNullOrEmpty(configValue))
                    {
                        Log.WarnFormat("Using default value because settings is missing from database.  SettingName =  {0}", DS_AUDITLOGSESSION_QUEUE);
                        configValue = "AuditLogSessions";
                    }

                    Log.DebugFormat("Configuration Value for {0} = {1}", DS_AUDITLOGSESSION_QUEUE, configValue);
                    return configValue;
                }
            }
        }

        /// <summary>
        /// Returns the audit-log session dead-letter queue name, defaulting to
        /// "AuditLogSessionDeadLetters".
        /// </summary>
        public static string AuditLogSessionDeadLetterQueueName
        {
            get
            {
                lock (typeof(DataServiceSettings))
                {
                    // Get config setting
                    string configValue = GetDataServiceSetting(DS_AUDITLOGSESSION_DEADLETTER_QUEUE);

                    // Default check
                    if (string.IsNullOrEmpty(configValue))
                    {
                        Log.WarnFormat("Using default value because settings is missing from database.  SettingName =  {0}", DS_AUDITLOGSESSION_DEADLETTER_QUEUE);
                        configValue = "AuditLogSessionDeadLetters";
                    }

                    Log.DebugFormat("Configuration Value for {0} = {1}", DS_AUDITLOGSESSION_DEADLETTER_QUEUE, configValue);
                    return configValue;
                }
            }
        }

        /// <summary>
        /// Returns the paid-out session queue name, defaulting to "PaidoutSessions".
        /// </summary>
        public static string PaidoutSessionQueueName
        {
            get
            {
                lock (typeof(DataServiceSettings))
                {
                    // Get config settings
                    string configValue = GetDataServiceSetting(DS_PAIDOUTSESSION_QUEUE);

                    // Default check
                    if (string.IsNullOrEmpty(configValue))
                    {
                        Log.WarnFormat("Using default value because settings is missing from database.  SettingName =  {0}", DS_PAIDOUTSESSION_QUEUE);
                        configValue = "PaidoutSessions";
                    }

                    Log.DebugFormat("Configuration Value for {0} = {1}", DS_PAIDOUTSESSION_QUEUE, configValue);
                    return configValue;
                }
            }
        }

        /// <summary>
        /// Returns the paid-out session dead-letter queue name, defaulting to
        /// "PaidoutSessionDeadLetters".
        /// </summary>
        public static string PaidoutSessionDeadLetterQueueName
        {
            get
            {
                lock (typeof(DataServiceSettings))
                {
                    // Get config setting
                    string configValue = GetDataServiceSetting(DS_PAIDOUTSESSION_DEADLETTER_QUEUE);

                    // Default check
                    if (string.IsNullOrEmpty(configValue))
                    {
                        Log.WarnFormat("Using default value because settings is missing from database.  SettingName =  {0}", DS_PAIDOUTSESSION_DEADLETTER_QUEUE);
                        configValue = "PaidoutSessionDeadLetters";
                    }

                    Log.DebugFormat("Configuration Value for {0} = {1}", DS_PAIDOUTSESSION_DEADLETTER_QUEUE, configValue);
                    return configValue;
                }
            }
        }

        /// <summary>
        /// Returns the cash-out session queue name. Its default is "CashoutSession", in the
        /// singular, unlike the plural defaults of the other working queues.
        /// </summary>
        public static string CashoutSessionQueueName
        {
            get
            {
                lock (typeof(DataServiceSettings))
                {
                    // Get config setting
                    string configValue = GetDataServiceSetting(DS_CASHOUTSESSION_QUEUE);

                    // Default check
                    if (string.IsNullOrEmpty(configValue))
                    {
                        Log.WarnFormat("Using default value because settings is missing from database.  SettingName: {0}", DS_CASHOUTSESSION_QUEUE);
                        configValue = "CashoutSession";
                    }

                    Log.DebugFormat("Configuration Value for {0} = {1}", DS_CASHOUTSESSION_QUEUE, configValue);
                    return configValue;
                }
            }
        }

        /// <summary>
        /// Returns the cash-out session dead-letter queue name. The fallback here reuses the
        /// setting-name constant.
        /// </summary>
        public static string CashoutSessionDeadLetterQueueName
        {
            get
            {
                lock (typeof(DataServiceSettings))
                {
                    // Get config setting
                    string configValue = GetDataServiceSetting(DS_CASHOUTSESSION_DEADLETTER_QUEUE);

                    // Default check
                    if (string.IsNullOrEmpty(configValue))
                    {
                        Log.WarnFormat("Using default value because settings is missing from database.  SettingName = {0}", DS_CASHOUTSESSION_DEADLETTER_QUEUE);
                        // With no stored value, the returned queue name is the literal
                        // "CashoutSessionDeadLetterQueueName", the same text as the key it was
                        // looked up by.
                        configValue = DS_CASHOUTSESSION_DEADLETTER_QUEUE;
                    }

                    Log.DebugFormat("Configuration Value for {0} = {1}", DS_CASHOUTSESSION_DEADLETTER_QUEUE, configValue);
                    return configValue;
                }
            }
        }

        /// <summary>
        /// Required account identifier. A blank setting throws, and a present value must be valid
        /// Guid text.
        /// </summary>
        public static Guid AccountId
        {
            get
            {
                lock (typeof(DataServiceSettings))
                {
                    string configValue = GetDataServiceSetting(DS_ACCOUNTID);

                    if (string.IsNullOrEmpty(configValue))
                    {
                        // The missing-setting case is reported as a NullReferenceException
                        // carrying the setting name, not as a configuration or argument exception.
                        // Callers catching by type must expect that.
                        throw new NullReferenceException(string.Format("System Setting[{0}] is missing for:  {1}",
                                                                        "Data Service",
                                                                        DS_ACCOUNTID));
                    }

                    // Guid.Parse throws FormatException for a non-empty value that is not a valid
                    // GUID, for example "abc".
                    return Guid.Parse(configValue);
                }
            }
        }

        /// <summary>
        /// Feature flag for end-of-day time card export. It is false unless the stored value parses
        /// as a boolean true.
        /// </summary>
        public static bool IsEndOfDayTimeCardExportEnabled
        {
            get
            {
                lock (typeof(DataServiceSettings))
                {
                    bool enable = false;
                    // Any exception thrown during the lookup or parse is caught, logged and turned
                    // into false, so this getter never throws to its caller.
                    try
                    {
                        string configValue = GetDataServiceSetting(DS_ENDOFDAY_TIMECARDEXPORT);

                        if (!string.IsNullOrEmpty(configValue))
                        {
                            // bool.TryParse accepts "true" or "false" in any case and ignores
                            // surrounding spaces. Any other text, such as "1" or "yes", leaves
                            // enable false, and the return value is ignored.
                            bool.TryParse(configValue, out enable);
                        }
                    }
                    catch (Exception)
                    {
                        // The exception itself is not logged; only the setting name appears in the
                        // warning.
                        Log.WarnFormat(string.Format("System Setting[{0}] is missing for:  {1}", "Data Service", DS_ENDOFDAY_TIMECARDEXPORT));
                        enable = false; // default to false if setting does not exist
                    }

                    return enable;
                }
            }
        }

        /// <summary>
        /// Required transaction lookup service URL. A blank value throws, and the URL getters below
        /// all share this pattern.
        /// </summary>
        public static string TransactionLookupServiceUrl
        {
            get
            {
                lock (typeof(DataServiceSettings))
                {
                    string configValue = GetDataServiceSetting(DS_TXLOOKUP_WEBVC_URL);

                    if (string.IsNullOrEmpty(configValue))
                    {
                        throw new NullReferenceException(string.Format("System Setting[{0}] is missing for:  {1}",
                                                                        "Data Service",
                                                                        DS_TXLOOKUP_WEBVC_URL));
                    }

                    return configValue;
                }
            }
        }

        /// <summary>
        /// Required check-search service URL. It throws when blank.
        /// </summary>
        public static string CheckSearchDataServiceUrl
        {
            get
            {
                lock (typeof(DataServiceSettings))
                {
                    string configValue = GetDataServiceSetting(DS_CHECKSEARCH_WEBVC_URL);

                    if (string.IsNullOrEmpty(configValue))
                    {
                        throw new NullReferenceException(string.Format("System Setting[{0}] is missing for:  {1}",
                                                                        "Data Service",
                                                                        DS_CHECKSEARCH_WEBVC_URL));
                    }

                    return configValue;
                }
            }
        }

        /// <summary>
        /// Required membership service URL. It throws when blank.
        /// </summary>
        public static string MembershipDataServiceUrl
        {
            get
            {
                lock (typeof(DataServiceSettings))
                {
                    string configValue = GetDataServiceSetting(DS_MEMBERSHIP_WEBSVC_URL);

                    if (string.IsNullOrEmpty(configValue))
                    {
                        throw new NullReferenceException(string.Format("System Setting[{0}] is missing for:  {1}",
                                                                        "Data Service",
                                                                        DS_MEMBERSHIP_WEBSVC_URL));
                    }

                    return configValue;
                }
            }
        }

        /// <summary>
        /// Required general data-handler service URL. It throws when blank.
        /// </summary>
        public static string DataHandlerWebServiceUrl
        {
            get
            {
                lock (typeof(DataServiceSettings))
                {
                    string configValue = GetDataServiceSetting(DS_DATAHANDLER_WEBSVC_URL);

                    if (string.IsNullOrEmpty(configValue))
                    {
                        throw new NullReferenceException(string.Format("System Setting[{0}] is missing for:  {1}",
                                                                        "Data Service",
                                                                        DS_DATAHANDLER_WEBSVC_URL));
                    }

                    return configValue;
                }
            }
        }

        /// <summary>
        /// Required timecard data-handler service URL. It throws when blank.
        /// </summary>
        public static string TimecardWebServiceUrl
        {
            get
            {
                lock (typeof(DataServiceSettings))
                {
                    string configValue = GetDataServiceSetting(DS_TIMECARD_WEBSVC_URL);

                    if (string.IsNullOrEmpty(configValue))
                    {
                        throw new NullReferenceException(string.Format("System Setting[{0}] is missing for:  {1}",
                                                                        "Data Service",
                                                                        DS_TIMECARD_WEBSVC_URL));
                    }

                    return configValue;
                }
            }
        }

        /// <summary>
        /// Required guest session data-handler service URL. It throws when blank.
        /// </summary>
        public static string GuestSessionWebServiceUrl
        {
            get
            {
                lock (typeof(DataServiceSettings))
                {
                    string configValue = GetDataServiceSetting(DS_GUESTSESSION_WEBSVC_URL);

                    if (string.IsNullOrEmpty(configValue))
                    {
                        throw new NullReferenceException(string.Format("System Setting[{0}] is missing for:  {1}",
                                                                        "Data Service",
                                                                        DS_GUESTSESSION_WEBSVC_URL));
                    }

                    return configValue;
                }
            }
        }

        /// <summary>
        /// Required audit-log data-handler service URL. It throws when blank.
        /// </summary>
        public static string AuditLogSessionWebServiceUrl
        {
            get
            {
                lock (typeof(DataServiceSettings))
                {
                    string configValue = GetDataServiceSetting(DS_AUDITLOGSESSION_WEBSVC_URL);

                    if (string.IsNullOrEmpty(configValue))
                    {
                        throw new NullReferenceException(string.Format("System Setting[{0}] is missing for:  {1}",
                                                                        "Data Service",
                                                                        DS_AUDITLOGSESSION_WEBSVC_URL));
                    }

                    return configValue;
                }
            }
        }

        /// <summary>
        /// Marked Obsolete, so any code that still reads it gets a compiler warning. It reads the
        /// transaction event handler URL and throws when that is blank.
        /// </summary>
        [Obsolete]
        public static string TransactionWebServiceUrl
        {
            get
            {
                lock (typeof(DataServiceSettings))
                {
                    string configValue = GetDataServiceSetting(DS_TXEVENT_WEBSVC_URL);

                    if (string.IsNullOrEmpty(configValue))
                    {
                        throw new NullReferenceException(string.Format("System Setting[{0}] is missing for:  {1}",
                                                                        "Data Service",
                                                                        DS_TXEVENT_WEBSVC_URL));
                    }

                    return configValue;
                }
            }
        }

        /// <summary>
        /// Optional credential type for message security, returned as raw text. With no setting it
        /// returns an empty string, never null, and it has no default and no exception.
        /// </summary>
        public static string MessageSecurityClientCredentialType
        {
            get
            {
                lock (typeof(DataServiceSettings))
                {
                    string configValue = GetDataServiceSetting(DS_MSG_CLIENT_CREDENTIAL_TYPE);
                    return configValue;
                }
            }
        }

        /// <summary>
        /// WCF SecurityMode for the service binding. A blank setting gives SecurityMode.None, and
        /// text that cannot be parsed throws.
        /// </summary>
        public static SecurityMode SecurityMode
        {
            get
            {
                lock (typeof(DataServiceSettings))
                {
                    // None is the result when the setting is blank, because the short-circuit
                    // below then skips TryParse and leaves retval untouched.
                    var retval = SecurityMode.None;
                    string configValue = GetDataServiceSetting(DS_SECURITY_MODE);

                    // Parsing ignores case, so "transport" yields SecurityMode.Transport, while an
                    // unknown word such as "tls" throws ArgumentException with that text in the
                    // message.
                    if (!string.IsNullOrEmpty(configValue) && !Enum.TryParse(configValue, true, out retval))
                    {
                        throw new ArgumentException(string.Format("Not able to parse SecurityMode from: {0}", configValue));
                    }

                    return retval;
                }
            }
        }

        /// <summary>
        /// Required user id for the data service. It throws when blank.
        /// </summary>
        public static string UserId
        {
            get
            {
                lock (typeof(DataServiceSettings))
                {
                    string configValue = GetDataServiceSetting(DS_USERID);

                    if (string.IsNullOrEmpty(configValue))
                    {
                        throw new NullReferenceException(string.Format("System Setting[{0}] is missing for:  {1}",
                                                                        "Data Service",
                                                                        DS_USERID));
                    }

                    return configValue;
                }
            }
        }

        /// <summary>
        /// Required password for the data service, returned as the stored string. It throws when
        /// blank.
        /// </summary>
        public static string Password
        {
            get
            {
                lock (typeof(DataServiceSettings))
                {
                    string configValue = GetDataServiceSetting(DS_PASSWORD);
                    if (string.IsNullOrEmpty(configValue))
                    {
                        throw new NullReferenceException(string.Format("System Setting[{0}] is missing for:  {1}",
                                                                        "Data Service",
                                                                        DS_PASSWORD));
                    }

                    return configValue;
                }
            }
        }

        /// <summary>
        /// Number of days back used when searching closed checks. It defaults to 30 and never
        /// throws.
        /// </summary>
        public static int ClosedCheckDaysBackSearchRange
        {
            get
            {
                // Declared outside the lock, so the value 30 is already in place before the blank
                // check runs.
                int daysBack = 30;

                lock (typeof(DataServiceSettings))
                {
                    string configValue = GetDataServiceSetting(DS_CLOSEDCHECK_DAYSBACK_SEARCHRANGE);
                    if (!string.IsNullOrEmpty(configValue))
                    {
                        // int.TryParse sets its out value to 0 on failure, so the reset is what
                        // keeps non-numeric text like "abc" at 30 instead of 0. Any integer that
                        // does parse, including 0 or a negative number, is returned as is.
                        if (!int.TryParse(configValue, out daysBack))
                        {
                            daysBack = 30;
                        }
                    }
                    return daysBack;
                }
            }
        }

        #endregion
        
        #region Private Methods

        /// <summary>
        /// Shared lookup for every property above. It returns the stored value, or an empty string
        /// when the setting is absent or has an empty value, so callers never receive null.
        /// </summary>
        private static string GetDataServiceSetting(string name)
        {
            string result = string.Empty;
            // The lookup is keyed by the "DataService" subsystem plus the setting name.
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
