/*
 * Keeps one process-wide, in-memory copy of a configuration tree read through SystemSettingDal:
 * named subsystems, each holding named settings, plus root-level settings that belong to no
 * subsystem. The single instance loads the tree on first access. It reloads the tree under a write
 * lock whenever ConfigurationDatabaseParameters raises ValueChanged, and then notifies
 * ValuesChanged subscribers. Lookups by subsystem and setting name run under a read lock and
 * return null, an empty string or an empty list when nothing matches. Overtime rules are built
 * from ServerSystemSetting values, not from the loaded tree.
 */
namespace Renrotec.Common.Utils
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using Renrotec.DAL.DTO.Configuration;
    using Renrotec.DAL.Mapper.Configuration;
    using log4net;
    using CyvoFen.Reporting.BI.DTO.TimeClock;
    using Renrotec.DAL.Connection;

    public class SystemSettings
    {
        /// <summary>
        /// Values of the Receipt/AccountMarketingMessagePosition setting (1 prints the account message at the top).
        /// </summary>
        public static class AccountMarketingMessagePositions
        {
            public const int Bottom = 0;
            public const int Top = 1;
            public const int SuppressMessage = 2;
        }

        /// <summary>
        /// Subsystem names and setting names used as the two keys for GetSetting and
        /// GetSettingValue. Setting names are matched case-sensitively, because the per-subsystem
        /// dictionaries built by GetSettings(Guid) use the default string comparer.
        /// </summary>
        public const string SUBSYSTEM_DATASERVICE = "DataService";
        public const string SETTING_DATASERVICE_MEMBERSHIPSERVICE3URL = "MembershipService3Url";
        public const string SETTING_DATASERVICE_ACCESSTOKEN = "DataServiceAccessToken";
        public const string SETTING_DATASERVICE_TRANSACTIONSERVICE3URL = "TransactionService3Url";
        public const string SUBSYSTEM_MELVAVEL = "MELVAVEL";
        public const string SETTING_MELVAVEL_ECMWEBSERVICESURL = "MelvavelWebServicesUrl";
        public const string SUBSYSTEM_ONLINE_ORDERING = "OnlineOrdering";
        public const string SETTING_WEBORDERING_ENABLED = "WebOrderingEnabled";
        public const string SETTING_WEBORDERING_API_URL = "WebOrderingApiUrl";
        public const string SETTING_WEBORDERING_DEFAULT_PAYMENT_OPTION = "WebOrderingDefaultPaymentOptionId";
        public const string SETTING_WEBORDERING_DEFAULT_MENU_ID = "DefaultWebOrderingMenuId";
        public const string SETTING_WEBORDERING_IGNORE_ITEM_AVAILABILITY = "WebOrderingIgnoreItemAvailability";
        public const string SettingDataServiceOfferService1Url = "OfferService1Url";

        private static SystemSettings instance;

        /// <summary>
        /// The currently loaded tree. A reload replaces it as a whole while holding the write lock,
        /// and the lookup methods read it while holding the read lock.
        /// </summary>
        private SystemSetting dto;

        private static readonly ILog Log = LogManager.GetLogger("SystemSettings");

        /// <summary>
        /// Raised after a successful reload, and by SetSystemSettingForTest when it is given a
        /// non-null value. Exceptions thrown by handlers are swallowed.
        /// </summary>
        public event EventHandler ValuesChanged;

        public static SystemSettings Instance
        {
            get
            {
                // Without a configuration database the settings start empty; the change handler
                // loads them once a database is set.
                if (instance == null)
                {
                    // The constructor subscribes to database parameter changes, so every reload
                    // after this point happens through that handler.
                    instance = new SystemSettings();
                }

                return instance;
            }
        }

        /// <summary>
        /// Lets many lookups run at the same time while a reload has exclusive access to dto.
        /// </summary>
        private readonly ReaderWriterLockSlim objectAccess = new ReaderWriterLockSlim();

        /// <summary>
        /// If the first load fails, construction still succeeds with an empty tree, and lookups
        /// find nothing until a reload succeeds. The outer catch logs and rethrows failures from
        /// creating that empty tree or from subscribing.
        /// </summary>
        private SystemSettings()
        {
            try
            {
                try
                {
                    this.dto = Load();
                }
                catch (Exception)
                {
                    this.dto = new SystemSetting();
                }
                ConfigurationDatabaseParameters.Instance.ValueChanged += this.OnConfigDatabaseParameterValueChanged;
            }
            catch (Exception x)
            {
                Log.Error(x);
                throw;
            }
        }

        private void OnConfigDatabaseParameterValueChanged(object sender, EventArgs e)
        {
            Log.Info("OnConfigDatabaseParameterValueChanged, Reloading SystemSettings");

            this.objectAccess.EnterWriteLock();
            try
            {
                // If Load throws, the assignment never runs and the previous tree stays in place.
                // The exception is logged and rethrown to whoever raised ValueChanged, and
                // ValuesChanged is not fired.
                this.dto = Load();
            }
            catch (Exception x)
            {
                Log.Error(x);
                throw;
            }
            finally
            {
                this.objectAccess.ExitWriteLock();
            }

            // Fired only after the write lock has been released, so handlers can call the lookup
            // methods. With the lock's default no-recursion policy, entering the read lock while
            // still holding the write lock would throw.
            FireValuesChangedEvent();
        }

        private void FireValuesChangedEvent()
        {
            if (this.ValuesChanged == null) return;

            // Each handler is invoked on its own, so a handler that throws does not stop the
            // remaining handlers from being called.
            foreach (var x in this.ValuesChanged.GetInvocationList())
            {
                var eventHandler = (EventHandler)x;

                try
                {
                    eventHandler(this, EventArgs.Empty);
                }
                catch
                {
                    // Do not want a bogus implementation of this event handle to cause an exception in this singleton.
                }
            }
        }

        /// <summary>
        /// Builds a new tree by reading every subsystem node and its leaf settings, then the leaf
        /// settings under the node named ROOT. Any exception is logged and rethrown, which leaves
        /// the caller to decide whether to keep the old tree.
        /// </summary>
        private static SystemSetting Load()
        {
            SystemSetting settings = null;

            try
            {
                var dal = new SystemSettingDal();
                settings = new SystemSetting();

                var subsystems = dal.SelectSubsystems();

                if (subsystems.Any())
                {
                    foreach (var subsystem in subsystems)
                    {
                        var s = new SubsystemSetting();
                        s.Name = subsystem.Name;
                        s.Description = subsystem.Description;
                        // GetSettings(Guid) opens its own SystemSettingDal for each subsystem and
                        // reads only that node's direct children.
                        s.Settings = GetSettings(subsystem.SystemSettingId);

                        settings.Subsystems.Add(s.Name, s);
                    }
                }
                else
                {
                    // Finding no subsystems only produces a warning, and the ROOT settings are
                    // still loaded.
                    Log.WarnFormat("Did not find any subsystem configuration from: {0}",
                        ConfigurationDatabaseParameters.Instance.ConnectionString);
                }

                // Load the 'ROOT' settings, they are outside of any subsystems and are available to all subsystems
                var rootSubsystem = dal.SelectByName("ROOT");
                // When there is no ROOT node, the root-level Settings stay as a new SystemSetting
                // leaves them. In that case GetSetting called with an empty subsystem returns null
                // for every name.
                if (rootSubsystem.Any())
                {
                    var root = rootSubsystem.FirstOrDefault();

                    if (root != null)
                    {
                        settings.Settings = GetSettings(root.SystemSettingId);
                    }
                }
            }
            catch (Exception x)
            {
                Log.Error(x);
                throw;
            }

            return settings;
        }

        /// <summary>
        /// Returns the leaf settings directly under the given parent node, keyed by name.
        /// </summary>
        private static Dictionary<string, Setting> GetSettings(Guid parent)
        {
            var settings = new Dictionary<string, Setting>();
            var dal = new SystemSettingDal();

            foreach (var x in dal.SelectChildNodes(parent))
            {
                // Only children with this node type are copied. Other children are skipped and are
                // not searched further, so nested nodes below them are never read.
                if (x.NodeTypeId == 32767)
                {
                    // Leaf node, find the key value
                    var setting = new Setting();
                    setting.Name = x.Name;
                    setting.Description = x.Description;
                    setting.Value = x.Value;
                    setting.Type = (SettingValueType)x.ValueTypeId;

                    try
                    {
                        // When names repeat, the first leaf read wins. For example, two leaves
                        // named "A" with values "1" and then "2" leave "A" mapped to "1", and the
                        // second leaf is dropped without a log entry.
                        if (!settings.ContainsKey(setting.Name))
                            settings.Add(setting.Name, setting);
                    }
                    catch (Exception)
                    {
                        Log.ErrorFormat(
                            "Setting for {0} already exists: {1}. Duplicate setting value: {2}.",
                            setting.Name,
                            settings[setting.Name],
                            setting.Value);

                        throw;
                    }
                }
            }

            return settings;
        }

        public static Guid RenrotecSystemUserId
        {
            get
            {
                // A new Guid is built on every call, but all of them are equal by value, so
                // comparisons with == or Equals still match.
                return new Guid("99999999-9999-9999-9999-999999999999");
            }
        }

        /// <summary>
        /// Copies the settings of one subsystem into a new list, so callers can enumerate it
        /// without holding the lock, and a later reload cannot change the list they hold. An
        /// unknown subsystem is logged as a warning, and a missing tree is logged as an error; both
        /// return an empty list.
        /// </summary>
        public IList<Setting> GetSettings(string subsystem)
        {
            var settings = new List<Setting>();

            this.objectAccess.EnterReadLock();
            try
            {
                if (this.dto != null)
                {
                    if (this.dto.Subsystems.ContainsKey(subsystem))
                    {
                        var system = this.dto.Subsystems[subsystem];

                        if (system != null)
                        {
                            foreach (var s in system.Settings)
                            {
                                settings.Add(s.Value);
                            }
                        }
                    }
                    else
                    {
                        Log.WarnFormat("Subsystem specified is not in the SystemSettings table.  {0}", subsystem);
                    }
                }
                else
                {
                    Log.Error("Incorrect Initialization:  SystemSetting Object");
                }
            }
            finally
            {
                this.objectAccess.ExitReadLock();
            }

            return settings;
        }

        public Setting GetSetting(string subsystem, string name)
        {
            // Checked before taking the lock. A missing tree is logged on every call and yields
            // null.
            if (this.dto == null)
            {
                Log.Error("Incorrect Initialization:  SystemSetting Object");
                return null;
            }

            Setting setting = null;

            this.objectAccess.EnterReadLock();
            try
            {
                // If no subsystem passed, just look for the setting in the ROOT subsystem
                if (string.IsNullOrEmpty(subsystem))
                {
                    // Pull the individual setting from the ROOT subsystem
                    if (this.dto.Settings.ContainsKey(name))
                    {
                        setting = this.dto.Settings[name];
                    }
                }
                else
                {
                    // An unknown subsystem or name yields null, and unlike GetSettings(string),
                    // nothing is logged.
                    if (this.dto.Subsystems.ContainsKey(subsystem))
                    {
                        var system = this.dto.Subsystems[subsystem];

                        if (system.Settings.ContainsKey(name))
                        {
                            setting = system.Settings[name];
                        }
                    }
                }
            }
            finally
            {
                this.objectAccess.ExitReadLock();
            }

            return setting;
        }

        /// <summary>
        /// Turns a missing setting into string.Empty. For example, asking for
        /// OnlineOrdering/WebOrderingEnabled when that subsystem was never loaded returns "" rather
        /// than null.
        /// </summary>
        public string GetSettingValue(string subsystem, string name)
        {
            var setting = this.GetSetting(subsystem, name);

            return setting == null ? string.Empty : setting.Value;
        }

        /// <summary>
        /// Each rule is copied only when its enabled flag is true; a disabled rule keeps the
        /// defaults of a new OvertimeRules. The thresholds and multipliers are cast to decimal. The
        /// seventh-day rule carries no threshold, while the second seventh-day rule carries both a
        /// threshold and a multiplier.
        /// </summary>
        public OvertimeRules GetOvertimeRules()
        {
            var so = new OvertimeRules();
            if (ServerSystemSetting.IsDailyOvertimeEnabled)
            {
                so.DailyOvertimeEnabled = ServerSystemSetting.IsDailyOvertimeEnabled;
                so.DailyOvertimeHoursThreshold = (decimal)ServerSystemSetting.DailyOvertimeHoursThreshold;
                so.DailyOvertimeMultiplier = (decimal)ServerSystemSetting.DailyOvertimeMultiplier;
            }

            if (ServerSystemSetting.IsDailyOvertime2Enabled)
            {
                so.DailyOvertime2Enabled = ServerSystemSetting.IsDailyOvertime2Enabled;
                so.DailyOvertime2HoursThreshold = (decimal)ServerSystemSetting.DailyOvertime2HoursThreshold;
                so.DailyOvertime2Multiplier = (decimal)ServerSystemSetting.DailyOvertime2Multiplier;
            }

            if (ServerSystemSetting.IsWeeklyOvertimeEnabled)
            {
                so.WeeklyOvertimeEnabled = ServerSystemSetting.IsWeeklyOvertimeEnabled;
                so.WeeklyOvertimeHoursThreshold = (decimal)ServerSystemSetting.WeeklyOvertimeHoursThreshold;
                so.WeeklyOvertimeMultiplier = (decimal)ServerSystemSetting.WeeklyOvertimeMultiplier;
            }

            if (ServerSystemSetting.IsSeventhDayOvertimeEnabled)
            {
                so.SeventhDayOvertimeEnabled = ServerSystemSetting.IsSeventhDayOvertimeEnabled;
                so.SeventhDayOvertimeMultiplier = (decimal)ServerSystemSetting.SeventhDayOvertimeMultiplier;
            }

            if (ServerSystemSetting.IsSevenDayOvertime2Enabled)
            {
                so.SevenDayOvertime2Enabled = ServerSystemSetting.IsSevenDayOvertime2Enabled;
                so.SeventhDayOvertime2HoursThreshold = (decimal)ServerSystemSetting.SeventhDayOvertime2HoursThreshold;
                so.SeventhDayOvertime2Multiplier = (decimal)ServerSystemSetting.SeventhDayOvertime2Multiplier;
            }

            return so;
        }

        /// <summary>
        /// Replaces the tree directly, without taking the write lock. Passing null makes later
        /// lookups log an initialization error, and in that case no change event is fired.
        /// </summary>
        internal void SetSystemSettingForTest(SystemSetting value)
        {
            this.dto = value;
            if (value != null)
            {
                this.FireValuesChangedEvent();
            }
        }        
    }
}
