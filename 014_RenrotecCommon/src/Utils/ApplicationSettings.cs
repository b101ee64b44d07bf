/*
 * Exposes the process's appSettings values as typed static properties, and computes pay-period and
 * business-date boundaries from the site record. Each getter reads
 * ConfigurationManager.AppSettings on every access through the private GetString, GetInt,
 * GetDouble, GetBooleanOrDefault and GetGuid helpers, which log problems and fall back to a
 * default instead of throwing. Setters go through Save, which writes the executable's config file
 * and refreshes the section so the next read sees the new value. The current time comes from the
 * replaceable Clock and time-zone function. The business date is cached in BusinessDateStorage,
 * which must be assigned before any business-date method runs, and reads and writes of it share
 * one lock.
 */
using NodaTime;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using Renrotec.Common.Exceptions;
using Renrotec.Common.Exceptions.Resources;
using System.ServiceModel;
using Renrotec.DAL.DTO.Sites;
using log4net;


namespace Renrotec.Common.Utils
{
    public static class ApplicationSettings
    {


        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Period lengths in days. PayPeriodLength and the pay-period date methods choose 7 only
        /// when the site's OneWeekPayPeriod flag is true; any other value selects 14.
        /// </summary>
        const int PAY_PERIOD_ONE_WEEK = 7;
        const int PAY_PERIOD_LENGTH = 14;

        /// <summary>
        /// Guid.Empty marks an identifier that has not been loaded yet; SessionManagerId and
        /// TimeCardManagerId read the config on a get that still finds this value.
        /// </summary>
        static Guid _timeCardManagerId = Guid.Empty;
        static Guid _sessionManagerId = Guid.Empty;
        static List<string> webSubscribers;
        /// <summary>
        /// A fixed identifier exposed as a constant; it is never read from configuration.
        /// </summary>
        public static readonly Guid SystemId = new Guid("99999999-9999-9999-9999-999999999999");

        /// <summary>
        /// Guards the read-check-write sequences on BusinessDateStorage across
        /// GetCurrentBusinessDate, GetCurrentBusinessDateStartTime and SetCurrentBusinessDate.
        /// Monitor locks are re-entrant, so the nested calls between these methods on one thread do
        /// not block.
        /// </summary>
        static readonly object _businessDateLock = new object();

        public const int DATA_SCHEMA_VERSION_DEFAULT = 1;
        public const int DATA_SCHEMA_VERSION_WITH_ROUNDED_HOURS = 2;

        /// <summary>
        /// Runs before any member is first used, so the real system clock and the config-driven
        /// zone lookup are in place unless a caller replaces them afterwards. The refresh makes the
        /// first AppSettings read load from the config file rather than from a cached copy.
        /// </summary>
        static ApplicationSettings()
        {
            Clock = SystemClock.Instance;
            GetSystemDateTimeZone = DefaultSystemDateTimeZoneFactory;
            System.Configuration.ConfigurationManager.RefreshSection("appSettings");
        }

        /// <summary>
        /// Gets or sets the clock NodaTime uses to get the current instant-in-time
        /// </summary>
        /// <remarks>
        /// The setter exists primarily for unit testing purposes
        /// </remarks>
        public static IClock Clock { get; set; }

        /// <summary>
        /// Gets or sets the function which gets the site's time zone
        /// </summary>
        /// <remarks>
        /// The setter exists primarily for unit testing purposes
        /// </remarks>
        public static Func<DateTimeZone> GetSystemDateTimeZone { get; set; }

        /// <summary>
        /// Holds the persisted current business date and its start time. The static constructor
        /// leaves it null, so it must be assigned before GetCurrentBusinessDate,
        /// GetCurrentBusinessDateStartTime or SetCurrentBusinessDate is called.
        /// </summary>
        public static IBusinessDateStorage BusinessDateStorage { get; set; }

        /// <summary>
        /// Gets the current local date/time from NodaTime's Clock, based off the site's configured time zone
        /// </summary>
        public static LocalDateTime GetCurrentLocalDateTime()
        {
            var zonedDateTime = GetCurrentZonedDateTime();
            return zonedDateTime.LocalDateTime;
        }

        /// <summary>
        /// Gets the current local date/time from NodaTime's Clock, based off the site's configured time zone
        /// </summary>
        public static ZonedDateTime GetCurrentZonedDateTime()
        {
            // The zone function is invoked on every call, so a replaced GetSystemDateTimeZone, or
            // a TimeZoneId setting refreshed through Save, is picked up on the next call.
            var timeZone = GetSystemDateTimeZone();
            var zonedDateTime = Clock.GetCurrentInstant().InZone(timeZone);

            return zonedDateTime;
        }

        private static DateTimeZone DefaultSystemDateTimeZoneFactory()
        {
            string timeZoneId = ConfigurationManager.AppSettings["TimeZoneId"];
            if (string.IsNullOrWhiteSpace(timeZoneId))
            {
                // Fall back to the System's current time zone.
                timeZoneId = TimeZoneInfo.Local.Id;
            }

            // The BCL provider only knows IDs that TimeZoneInfo knows on this machine (on Windows,
            // names such as "Eastern Standard Time"), so an IANA name in TimeZoneId is not found.
            DateTimeZone zone = DateTimeZoneProviders.Bcl.GetZoneOrNull(timeZoneId);
            if (zone != null)
            {
                return zone;
            }

            // An unknown ID is fatal. It is logged, and InvalidOperationException propagates to
            // every caller that needs the current time, including the business-date calculation.
            Log.ErrorFormat("Current system time zone ID is unknown to NodaTime: {0}", timeZoneId);
            throw new InvalidOperationException("Current system time zone ID is unknown: " + timeZoneId);
        }

        public static int PayPeriodLength
        {
            get
            {
                if (ServerSite.OneWeekPayPeriod == true)
                {
                    return PAY_PERIOD_ONE_WEEK;
                }
                return PAY_PERIOD_LENGTH;
            }
        }

        public static string DataCacheDirectory
        {
            get
            {
                // When the setting is missing or empty, the fallback is a Sessions folder beside
                // the executing assembly, created here on first read, so this getter can touch the
                // file system. If the assembly location yields no directory, the unset value (null
                // or empty) is returned.
                string directory = GetString("DataCacheDirectory");
                if (string.IsNullOrEmpty(directory))
                {
                    string WcfPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                    if (!string.IsNullOrEmpty(WcfPath))
                    {
                        directory = Path.Combine(WcfPath, "Sessions");

                        if (!System.IO.Directory.Exists(directory))
                        {
                            System.IO.Directory.CreateDirectory(directory);
                        }
                    }
                }

                return directory;
            }
        }

        public static string DatabaseDirectory
        {
            get
            {
                string directory = GetString("DatabaseDirectory");
                if (string.IsNullOrEmpty(directory))
                {
                    // Same fallback as DataCacheDirectory, using a Databases folder, but a missing
                    // setting is also logged as a warning on every read.
                    Log.WarnFormat("Missing application setting:  {0}", "DatabaseDirectory");

                    string WcfPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                    if (!string.IsNullOrEmpty(WcfPath))
                    {
                        directory = Path.Combine(WcfPath, "Databases");

                        if (!System.IO.Directory.Exists(directory))
                        {
                            System.IO.Directory.CreateDirectory(directory);
                        }
                    }
                }

                return directory;

            }
        }

        public static string ConfigurationDatabasePath
        {
            get
            {
                // The value is returned as stored, and is null when the key is absent. Only a
                // warning is logged, so callers must handle the missing case.
                string path = GetString("ConfigurationDatabaseConnectionString");
                if (string.IsNullOrEmpty(path))
                {
                    Log.WarnFormat("Missing application setting:  {0}", "ConfigurationDatabaseConnectionString");
                }

                return path;
            }
        }

        public static string ServiceHostName
        {
            get
            {
                string serviceHostName = GetString("ServiceHostName");
                // A blank or whitespace-only setting falls back to localhost.
                return !string.IsNullOrWhiteSpace(serviceHostName) ? serviceHostName : "localhost";
            }
        }

        public static int ServicePortNumber
        {
            // The default applies when the key is missing, empty or not an integer; a stored
            // number is not range-checked as a port.
            get { return GetInt("ServicePortNumber", 8081); }
        }

        public static int WebAdminServicePortNumber
        {
            get { return GetInt("WebAdminServicePortNumber", 8082); }
        }

	    public static int ServiceSecuredPortNumber
	    {
		    get { return GetInt("ServiceSecuredPortNumber", 443); }
	    }

        public static bool IsWcfParamsInDatabase
        {
            get
            {
                // GetBooleanOrDefault accepts only "true" or "false" (any case); other text falls
                // back to false and logs an error.
                return GetBooleanOrDefault("WcfParamsFromDatabase", false);

            }
        }

        public static string SessionsFolder
        {
            get
            {
                string folder = GetString("SessionsFolder");
                // A blank value falls back to a path relative to the process's current working
                // directory, not to the assembly folder. The setter writes the value into the
                // config file through Save.
                return !string.IsNullOrWhiteSpace(folder) ? folder : @".\sessions";
            }
            set { Save("SessionsFolder", value); }
        }

        public static string NotificationsFolder
        {
            get
            {
                string folder = GetString("NotificationsFolder");
                return !string.IsNullOrWhiteSpace(folder) ? folder : @".\notifications";
            }
            set { Save("NotificationsFolder", value); }
        }

        public static string TimeClockFolder
        {
            get
            {
                string folder = GetString("TimeClockFolder");
                return !string.IsNullOrWhiteSpace(folder) ? folder : @".\timeclock";
            }
            set { Save("TimeClockFolder", value); }
        }

        public static string PaymentsFolder
        {
            get
            {
                string folder = GetString("PaymentsFolder");
                return !string.IsNullOrWhiteSpace(folder) ? folder : @".\payments";
            }
            set { Save("PaymentsFolder", value); }
        }

        public static string PaymentsFolderArchive
        {
            get
            {
                string folder = GetString("PaymentsFolderArchive");
                return !string.IsNullOrWhiteSpace(folder) ? folder : @".\payments\archive";
            }
            set { Save("PaymentsFolderArchive", value); }
        }

        public static int MaxSessionVersions
        {
            get
            {
                // The value is normalised to a positive count. A stored "-5" reads as 5, while a
                // stored "0" gives 0 and is mapped to 10. A missing or unparsable value gets 10
                // from GetInt. A stored int.MinValue makes Math.Abs throw OverflowException, which
                // lies outside GetInt's catch.
                int val = Math.Abs(GetInt("MaxSessionVersions", 10));
                return val <= 0 ? 10 : val;
            }
            // The absolute value is saved, so setting -3 stores "3". Setting 0 stores "0", which
            // reads back as 10.
            set { Save("MaxSessionVersions", Math.Abs(value).ToString()); }
        }

        public static int MaxPaymentVersions
        {
            get
            {
                int val = Math.Abs(GetInt("MaxPaymentVersions", 10));
                return val <= 0 ? 10 : val;
            }
            set { Save("MaxPaymentVersions", Math.Abs(value).ToString()); }
        }

        public static int MaxTimeClockFileVersions
        {
            get
            {
                int val = Math.Abs(GetInt("MaxTimeClockFileVersions", 10));
                return val <= 0 ? 10 : val;
            }
            set { Save("MaxTimeClockFileVersions", Math.Abs(value).ToString()); }
        }

        public static int MaxCacheVersions
        {
            get
            {
                int val = Math.Abs(GetInt("MaxCacheVersions", 10));
                return val <= 0 ? 10 : val;
            }
            set { Save("MaxCacheVersions", Math.Abs(value).ToString()); }
        }

        public static string TimeCardsFolder
        {
            get
            {
                string folder = GetString("TimeCardsFolder");
                return !string.IsNullOrWhiteSpace(folder) ? folder : @".\timecards";
            }
            set { Save("TimeCardsFolder", value); }
        }

        public static int MaxTimeCardsVersions
        {
            get
            {
                int val = Math.Abs(GetInt("MaxTimeCardsVersions", 10));
                return val <= 0 ? 10 : val;
            }
            set { Save("MaxTimeCardsVersions", Math.Abs(value).ToString()); }
        }

        public static string JournalQueueName
        {
            // There is no default: the value is null when the key is absent.
            get { return GetString("journalQueueName"); }
            set { Save("journalQueueName", value); }
        }

        public static string SiteOnLineOrdersQueueName
        {
            get { return GetString("SiteOnLineOrdersQueueName"); }
            set { Save("SiteOnLineOrdersQueueName", value); }
        }

        public static bool PrintToFile
        {
            get
            {
                return GetBooleanOrDefault("PrintToFile", false);
            }
        }

        /// <summary>
        /// Enables sending Legacy SDS structured messages to SyncAgent, which was instructed to ignore such messages...
        /// ...instead, the new MenuLinking structured messages will be used for updates
        /// </summary>
        public static bool EnableLegacySDSMessages
        {
            get
            {
                return GetBooleanOrDefault("EnableLegacySDSMessages", false);
            }
        }

        public static int MaxAgeRollBackups
        {
            get
            {
                // GetInt without a default returns 0 for a missing, empty or unparsable value, and
                // 0 is mapped to 90 here; negative values are returned unchanged.
                int iMaxAgeRollBackups = GetInt("MaxAgeRollBackups");
                return (iMaxAgeRollBackups == 0) ? 90 : iMaxAgeRollBackups;
            }
        }

        /// <summary>
        /// Finds the start of the pay period that contains dt. It steps back from dt by the
        /// remainder of the days elapsed since the site's anchor, which is PayPeriodStartDate's
        /// date plus PayPeriodStartTime's time of day, divided by the period length.
        /// </summary>
        public static DateTime GetPayPeriodStartDateTime(DateTime dt)
        {
            DateTime startDateTime;

            DateTime siteStartDate = ServerSystemSetting.SiteInfo.PayPeriodStartDate;
            {
	            siteStartDate = siteStartDate.Date;
	            // The anchor combines the date part of one site field with the time of day of
	            // another. For example, date D with a start time of 06:00 gives D 06:00.
	            startDateTime = siteStartDate.AddTicks(ServerSystemSetting.SiteInfo.PayPeriodStartTime.TimeOfDay.Ticks);
            }

            siteStartDate = startDateTime.Date;
            // Year 1 means the date still holds DateTime's default value. This is treated as not
            // configured and reported to the service caller as a FaultException.
            if (siteStartDate.Year == 1)
            {
                Log.ErrorFormat("Site PayPeriodStartDate has not been set.");
                throw new FaultException<RenrotecTimeClockIsNull>(new RenrotecTimeClockIsNull(CommonResource.timeclock_payperiod_startdate_notconfigured), CommonResource.timeclock_payperiod_startdate_notconfigured);
            }

            // Calculate PayPeriod start date
            dt = new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, 0);
            // Elapsed days from the anchor, including fractions, modulo the period length; the
            // seconds were dropped from dt just above. Example: anchor D 06:00 and dt D+17 09:30
            // give 17.146 days, and mod 14 leaves 3.146, so offsetDate is D+14 06:00. C#'s % keeps
            // the sign of the dividend, so the remainder is negative when dt is before the anchor.
            double tmpDiff = (dt.Subtract(startDateTime).TotalDays) % (ServerSite.OneWeekPayPeriod == true ? PAY_PERIOD_ONE_WEEK : PAY_PERIOD_LENGTH);
            DateTime offsetDate = dt.AddDays(-tmpDiff);

            Log.DebugFormat("offset date = {0}", offsetDate);
            {
	            siteStartDate = offsetDate.Date;
	            // Rebuilding the result from offsetDate's date plus the configured time of day
	            // snaps it to the exact start time, discarding any rounding left by the
	            // fractional-day arithmetic.
	            var startTicks = (siteStartDate.Ticks + ServerSystemSetting.SiteInfo.PayPeriodStartTime.TimeOfDay.Ticks);
	            var result = new DateTime(startTicks);

	            Log.DebugFormat("GetPayPeriodStartDateTime = {0}", result);
	            return result;
            }
        }

        public static DateTime GetPayPeriodEndDateTime(DateTime dt)
        {
            DateTime tmpDate = GetPayPeriodStartDateTime(dt);

            // The end is the next period's start, so it is an exclusive bound. Continuing the
            // example, a start of D+14 06:00 gives an end of D+28 06:00.
            DateTime rtnDate = tmpDate.AddDays(ServerSite.OneWeekPayPeriod == true ? PAY_PERIOD_ONE_WEEK : PAY_PERIOD_LENGTH);

            Log.DebugFormat("GetPayPeriodEndDate = {0}", rtnDate);
            return rtnDate;

        }
        public static DateTime GetPayrollDayEndDateTime(DateTime dateTime)
        {
            // if pay period last day is 13Th Oct. we need to get 12th Oct
            DateTime nextPayPeriodDateTime = GetPayPeriodEndDateTime(dateTime);
            // TimeSpan.Days counts whole days only, truncating toward zero. Example: an end of
            // D+28 06:00 and a dateTime of D+17 09:30 differ by 10 days 20.5 hours, so 10 days are
            // removed and the result is D+18 06:00. The result is the first pay-period time-of-day
            // boundary at or after dateTime.
            int diffNumbr = (nextPayPeriodDateTime - dateTime).Days;
            DateTime payPeriodDateTime = nextPayPeriodDateTime.AddDays(-diffNumbr);
            return payPeriodDateTime;
        }

        public static LocalDate GetCurrentBusinessDate()
        {
            lock (_businessDateLock)
            {
                // A stored date always wins, even if the clock has passed the next start of
                // business; only an empty store leads to the calculation below.
                var businessDate = BusinessDateStorage.GetCurrentBusinessDate();
                if (businessDate.HasValue)
                {
                    return businessDate.Value;
                }

                // The current local time picks the business date through the LocalDateTime
                // overload, and the LocalDate overload then gives that date's start time. Example
                // with a start of business at 04:00: at 02:30 on day D, the business date is D-1
                // and its start is D-1 04:00.
                var calculatedDate = GetConfiguredBusinessDate(GetCurrentLocalDateTime());
                var calculatedDateStartTimeAsLocalDateTime = GetConfiguredStartOfBusinessDateTime(calculatedDate);

                // InZoneLeniently does not throw on daylight-saving transitions. A start time in a
                // skipped hour is shifted forward, and an ambiguous one takes the earlier offset;
                // the offset form is what gets stored.
                var zonedDateTime = calculatedDateStartTimeAsLocalDateTime.InZoneLeniently(GetSystemDateTimeZone());
                var calculatedDateStartTime = zonedDateTime.ToOffsetDateTime();

                SetCurrentBusinessDate(calculatedDate, calculatedDateStartTime);
                return calculatedDate;
            }
        }

        public static OffsetDateTime GetCurrentBusinessDateStartTime()
        {
            lock (_businessDateLock)
            {
                var businessDate = BusinessDateStorage;
                var zonedDateTime = GetCurrentZonedDateTime();
                var startTime = businessDate.GetCurrentBusinessDateStartTime(zonedDateTime.Offset);
                if (startTime.HasValue)
                {
                    return startTime.Value;
                }
                else
                {
                    // With no stored start time, this gets the business date, which may itself
                    // calculate and store one. It then rebuilds that date's configured start in
                    // the site zone and stores the date and start again. Storing an equal date is
                    // allowed by SetCurrentBusinessDate, so the start time is filled in.
                    var bussinessDateStartTime = GetCurrentBusinessDate();
                    var configuredStartOfBusinessDate = GetConfiguredStartOfBusinessDateTime(bussinessDateStartTime);
                    zonedDateTime = configuredStartOfBusinessDate.InZoneLeniently(GetSystemDateTimeZone());

                    var offsetStartTime = zonedDateTime.ToOffsetDateTime();

                    SetCurrentBusinessDate(bussinessDateStartTime, offsetStartTime);

                    return offsetStartTime;
                }
            }
        }

        public static DateTime GetCurrentBusinessDateAsDateTimeLocalPleaseDoNotUseThis()
        {
            // The business date at midnight, converted for DateTime-based callers. The time part
            // is always midnight, not the configured start of business.
            return GetCurrentBusinessDate().AtMidnight().ToDateTimeLocal();
        }

        public static void SetCurrentBusinessDate(LocalDate newBusinessDate, OffsetDateTime newBusinessDateStartTime)
        {
            lock (_businessDateLock)
            {
                var bizDateStorage = BusinessDateStorage;
                var oldBusinessDate = bizDateStorage.GetCurrentBusinessDate();
                // This is a lifted comparison on a nullable date: when nothing is stored it is
                // false, and the set proceeds. Only a strictly earlier date is refused, so
                // re-setting the same date replaces its start time. A refusal is logged and
                // returns without an exception.
                if (oldBusinessDate > newBusinessDate)
                {
                    Log.WarnFormat("Attempted to set a previously-completed business date. Current = {0}, Attempted = {1}",
                               oldBusinessDate, newBusinessDate);
                    return;
                }

                bizDateStorage.SetCurrentBusinessDate(newBusinessDate, newBusinessDateStartTime);
            }
        }

        public static LocalDateTime GetConfiguredStartOfBusinessDateTime(LocalDate businessDate)
        {
            try
            {
                // Only the time of day of the site's StartOfBusinessTime is used; its date part is
                // ignored. Any failure is logged and rethrown unchanged.
                DateTime t = ServerSystemSetting.SiteInfo.StartOfBusinessTime;

                var tod = LocalTime.FromTicksSinceMidnight(t.TimeOfDay.Ticks);

                var result = businessDate.At(tod);

                return result;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }

        public static LocalDate GetConfiguredBusinessDate(LocalDateTime dt)
        {
            // The business date is the calendar date of the most recent start of business at or
            // before dt.
            var result = GetConfiguredStartOfBusinessDateTime(dt).Date;
            return result;
        }

        public static LocalDate GetConfiguredBusinessDate(DateTime dt)
        {
            var ldt = dt.ToLocalDateTime();

            var result = GetConfiguredBusinessDate(ldt);

            return result;
        }

        public static LocalDateTime GetConfiguredStartOfBusinessDateTime(LocalDateTime dt)
        {
            try
            {
                DateTime t = ServerSystemSetting.SiteInfo.StartOfBusinessTime;
                var tod = LocalTime.FromTicksSinceMidnight(t.TimeOfDay.Ticks);

                // A time exactly at the start of business belongs to the new business day. With a
                // start of 04:00, 04:00 on day D gives D 04:00, while 03:59 on D gives D-1 04:00.
                // A start time of midnight maps every time to its own date.
                if (tod <= dt.TimeOfDay)
                {
                    return dt.Date.At(tod);
                }

                return (dt.Date - Period.FromDays(1)).At(tod);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }

        public static DateTime GetConfiguredBusinessDateLegacy(DateTime dt)
        {
            // The DateTime is split into a date and a time of day and rebuilt as a LocalDateTime,
            // so the same rules apply. The result is the business date at midnight, not its start
            // of business.
            var date = dt.ToLocalDate();
            var tod = LocalTime.FromTicksSinceMidnight(dt.TimeOfDay.Ticks);

            var zonedBizDate = GetConfiguredBusinessDate(date.At(tod));

            return zonedBizDate.AtMidnight().ToDateTimeLocal();
        }

        public static DateTime GetConfiguredBusinessStartDateTimeLegacy(DateTime dt)
        {
            // Uses the same conversion, but returns the start-of-business moment itself as a
            // DateTime.
            var date = dt.ToLocalDate();
            var tod = LocalTime.FromTicksSinceMidnight(dt.TimeOfDay.Ticks);

            var result = GetConfiguredStartOfBusinessDateTime(date.At(tod));
            return result.ToDateTimeLocal();
        }

        public static Guid SessionManagerId
        {
            get
            {
                // On first access the ID comes from config, or is a new random GUID when the key
                // is absent or unparsable. It is written back through Save so later runs reuse the
                // same value, and the cached field serves later reads in this process.
                if (_sessionManagerId == Guid.Empty)
                {
                    _sessionManagerId = GetGuidOrDefault("SessionManagerId", Guid.NewGuid());
                    Save("SessionManagerId", _sessionManagerId.ToString());
                }
                return _sessionManagerId;
            }
        }

        public static Guid TimeCardManagerId
        {
            get
            {
                // A missing or invalid setting yields Guid.Empty, which leaves the field unloaded.
                // Each later read therefore queries the config again until a value is found or
                // set.
                if (_timeCardManagerId == Guid.Empty)
                    _timeCardManagerId = GetGuid("TimeCardManagerId");
                return _timeCardManagerId;
            }

            set
            {
                // The setter updates the cache and persists the value immediately.
                _timeCardManagerId = value;
                Save("TimeCardManagerId", _timeCardManagerId.ToString());
            }
        }

        public static Guid SiteServerId
        {
            // Not cached: the value is read from config on every access, and a missing or invalid
            // value gives Guid.Empty.
            get { return GetGuid("SiteServerId"); }
            set { Save("SiteServerId", value.ToString()); }
        }

        public static int DaysBack
        {
            // Returns 0 when the value is missing or invalid, through GetInt without a default.
            get { return GetInt("DaysBack"); }
            set { Save("DaysBack", value.ToString()); }
        }

        public static int TransactionDaysBack
        {
            get
            {
                // Normalised on read rather than on write: a saved -3 reads as 3, and a saved 0
                // reads as 2.
                int val = Math.Abs(GetInt("TransactionDaysBack", 2));
                return val <= 0 ? 2 : val;
            }
            set { Save("TransactionDaysBack", value.ToString()); }
        }

        public static int UserSessionActivityTimeout
        {
            get { return GetInt("UserSessionActivityTimeout"); }
            set { Save("UserSessionActivityTimeout", value.ToString()); }
        }

        public static Site ServerSite
        {
            // Site information comes from ServerSystemSetting on every access; the pay-period and
            // business-date logic above depends on it.
            get { return ServerSystemSetting.SiteInfo; }
        }

        public static Guid ServerSiteDeviceId
        {
            // A null DeviceId is reported as Guid.Empty.
            get { return ServerSystemSetting.SiteInfo.DeviceId ?? Guid.Empty; }
        }

        public static int SocketPort
        {
            get { return GetInt("SocketPort", 4444); }
        }

        public static int SocketPingFrequency
        {
            get
            {
                int val = Math.Abs(GetInt("SocketPingFrequency", 1));
                // Zero maps to 1, and negative values are made positive.
                return val <= 0 ? 1 : val;
            }
        }

        public static int OnlineResponseTime
        {
            get
            {
                int val = Math.Abs(GetInt("OnlineResponseTime", 60));
                return val <= 0 ? 60 : val;
            }
            set { Save("OnlineResponseTime", Math.Abs(value).ToString()); }
        }

        public static int CommandTimeout
        {
            get { return GetInt("CommandTimeout", 180); }
        }

        public static Uri JukeboxProxyUrl
        {
            get
            {
                Uri uri;
                // Only an absolute URI is accepted; a missing, relative or malformed value reads
                // as null. The setter ignores null, so a stored URL cannot be cleared through it.
                if (Uri.TryCreate(GetString("JukeboxProxyUrl"), UriKind.Absolute, out uri))
                    return uri;
                return null;
            }

            set
            {
                if (value != null)
                    Save("JukeboxProxyUrl", value.ToString());
            }
        }

        public static bool ExportLogicControlsXMLDebugFile
        {
            get { return GetBooleanOrDefault("ExportLogicControlsXMLDebugFile", false); }
            set { Save("ExportLogicControlsXMLDebugFile", value.ToString()); }
        }

        public static bool WCFMethodLoggingEnabled
        {
            get { return GetBooleanOrDefault("WCFMethodLoggingEnabled", false); }
            set { Save("WCFMethodLoggingEnabled", value.ToString()); }
        }

        public static bool EMVAuthCaptureWorkflowEnabled
        {
            get
            {
                return GetBooleanOrDefault("EMVAuthCaptureWorkflowEnabled", false);
            }
        }

        public static bool GenerateReportsInProcess
        {
            get
            {
                return GetBooleanOrDefault("GenerateReportsInProcess", false);
            }
        }

        public static bool UseScienceWhenGeneratingReports
        {
            get
            {
                return GetBooleanOrDefault("UseScienceWhenGeneratingReports", true);
            }
        }

        public static bool PreferSessionManagerJsonSerialization
        {
            // Fixed at true and not read from configuration.
            get { return true; }
        }

        public static bool AcquireLockForMessaging
        {
            get
            {
                return GetBooleanOrDefault("AcquireLockForMessaging", false);
            }
        }

        /// <summary>
        /// Let the Site decide What User ID is sent to Mercury.  
        /// Mercury needs that information to maintain credit card settlement balances.
        /// </summary>
        public static bool TransmitTestOperatorIdToMercury
        {
            get
            {
                return GetBooleanOrDefault("TransmitTestOperatorIdToMercury", false);
            }
        }

        // ==================================================================================================================
        // Use Test Server for Slipstream Feature: This adds the web reference to a test instance of the Slipstream BIS service
        // ==================================================================================================================
        public static bool UseTestServerForSlipstream
        {
            get
            {
                return GetBooleanOrDefault("UseTestServerForSlipstream", false);
            }
        }

        public static bool TestModeForFidelio
        {
            get
            {
                return GetBooleanOrDefault("TestModeForFidelio", false);
            }
        }
        public static string TestAccountMappingForFidelio
        {
            get
            {
                // Returns an empty string rather than null when the key is absent.
                return GetString("TestAccountMappingForFidelio", string.Empty);
            }
        }

        public static bool ServicePerformanceMetricsEnabled
        {
            get
            {
                return GetBooleanOrDefault("ServicePerformanceMetricsEnabled", false);
            }
        }

        public static int ServicePerformanceMetricsIntervalSeconds
        {
            get
            {
                // report every five minutes
                return GetInt("ServicePerformanceMetricsIntervalSeconds", 300);
            }
        }

        public static int SqlPerformanceMetricsIntervalSeconds
        {
            get
            {
                // report every five minutes
                return GetInt("SqlPerformanceMetricsIntervalSeconds", 300);
            }
        }

        public static double SqlPerformanceMetricsQueryThresholdSeconds
        {
            get
            {
                // 1sec default
                return GetDouble("SqlPerformanceMetricsQueryThreshold", 1);
            }
        }

        private static bool GetBooleanOrDefault(string strkey, bool defaultValue)
        {
            try
            {
                // Boolean.Parse accepts "true" or "false" in any case, with surrounding
                // whitespace; any other text throws, is logged, and the default is returned. A
                // missing key returns the default without logging.
                var strValue = ConfigurationManager.AppSettings[strkey];
                if (strValue != null)
                    return Boolean.Parse(strValue);
            }
            catch (Exception ex)
            {
                Log.ErrorFormat("GetBooleanOrDefault({0}) throws Exception = {1}", strkey, ex);
            }
            return defaultValue;
        }

        // Returns the default value if a value was not found for the provided key or there was an error in the conversion.
        private static Guid GetGuidOrDefault(string strkey, Guid defaultValue)
        {
            try
            {
                Guid guidResult;

                // Guid.TryParse returns false for null, so a missing key returns the default
                // without an exception; the catch covers failures in reading the configuration
                // itself.
                if (Guid.TryParse(ConfigurationManager.AppSettings[strkey], out guidResult))
                {
                    return guidResult;
                }
            }
            catch (Exception ex)
            {
                Log.ErrorFormat("GetGuid({0}) throws Exception = {1}", strkey, ex);
            }

            return defaultValue;
        }

        // Returns System.Guid.Empty if a value was not found for the provided key or there was an error in the conversion.
        private static Guid GetGuid(string strkey)
        {
            return GetGuidOrDefault(strkey, Guid.Empty);
        }

        private static string GetString(string strkey)
        {
            // Returns null for a missing key, as the AppSettings indexer does; the initial empty
            // string is kept only when reading the configuration throws.
            string str = String.Empty;
            try
            {
                str = ConfigurationManager.AppSettings[strkey];
            }
            catch (Exception ex)
            {
                Log.ErrorFormat("GetString({0}) throws Exception = {1}", strkey, ex);
            }
            return str;
        }

        // Returns the default value if a value is not found for the provided key.
        private static string GetString(string strkey, string defaultValue)
        {
            // There is no error handling here, and only a missing key falls back: an empty stored
            // value is returned as empty.
            return ConfigurationManager.AppSettings[strkey] ?? defaultValue;
        }

        private static int GetInt(string strkey)
        {
            int iResult = 0;

            try
            {
                string strValue = ConfigurationManager.AppSettings[strkey];
                // A missing or empty value gives 0 with a warning, and unparsable or out-of-range
                // text gives 0 with an error, so callers cannot tell a stored 0 from an absent
                // key. Convert.ToInt32 parses with the current culture.
                if (!string.IsNullOrEmpty(strValue))
                {
                    iResult = System.Convert.ToInt32(strValue);
                }
                else
                {
                    Log.WarnFormat("Value was not found for Application Setting: {0}", strkey);
                }
            }
            catch (Exception ex)
            {
                Log.ErrorFormat("GetInt({0}) throws Exception = {1}", strkey, ex);
                iResult = 0;
            }

            return iResult;
        }

        private static int GetInt(string strkey, int defaultValue)
        {
            int iResult;

            try
            {
                string strValue = ConfigurationManager.AppSettings[strkey];
                if (!string.IsNullOrEmpty(strValue))
                {
                    // A stored "0" or negative number is returned as it is. Only missing, empty or
                    // unparsable text yields the default, which is why several getters re-check
                    // for values at or below zero.
                    iResult = System.Convert.ToInt32(strValue);
                }
                else
                {
                    Log.WarnFormat("Value was not found for Application Setting: {0}.  Assigning default value.", strkey);
                    iResult = defaultValue;
                }
            }
            catch (Exception ex)
            {
                Log.ErrorFormat("Default Applies = {0}, Error = {1}", defaultValue, ex);
                iResult = defaultValue;
            }

            return iResult;
        }

        private static double GetDouble(string strkey, double defaultValue)
        {
            double result;

            try
            {
                string strValue = ConfigurationManager.AppSettings[strkey];
                if (!string.IsNullOrEmpty(strValue))
                {
                    result = System.Convert.ToDouble(strValue);
                }
                else
                {
                    Log.WarnFormat("Value was not found for Application Setting: {0}.  Assigning default value.", strkey);
                    result = defaultValue;
                }
            }
            catch (Exception ex)
            {
                Log.ErrorFormat("Default Applies = {0}, Error = {1}", defaultValue, ex);
                result = defaultValue;
            }

            return result;
        }

        private static void Save(string key, string value)
        {
            // Opens the running executable's own config file. Writing needs permission on that
            // file, and nothing here catches, so any failure propagates to the caller of the
            // property setter.
            Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);

            if (!config.AppSettings.Settings.AllKeys.Contains(key))
            {
                config.AppSettings.Settings.Add(key, value);
            }

            config.AppSettings.Settings[key].Value = value;
            // Modified mode writes only changed settings. Refreshing appSettings afterwards makes
            // the new value visible to the next AppSettings read in this process, which would
            // otherwise keep serving its cached copy.
            config.Save(ConfigurationSaveMode.Modified);

            ConfigurationManager.RefreshSection("appSettings");
        }
        public static string getLabelPrinterModelId
        {
            get
            {
                // A fixed value, not read from configuration.
                return "B364F97D-996E-4C95-AD22-AF727DB8F6D8";
            }
        }


        public static bool SendHeartLandRequestToFile
        {
            get
            {
                return GetBooleanOrDefault("SendHeartLandRequestToFile", false);
            }
        }
        public static bool SendShift4RequestToFile
        {
            get
            {
                return GetBooleanOrDefault("SendShift4RequestToFile", false);
            }
        }
        public static bool SendMPPGRequestToFile
        {
            get
            {
                return GetBooleanOrDefault("SendMPPGRequestToFile", false);
            }
        }
        public static string MPPGEnvironment
        {
            get
            {
                return GetString("MPPGEnvironment");
            }
        }
        public static bool SyncToCloudEnabled
        {
            // Defaults to true, unlike most flags here, so it stays on unless the key is set to
            // false.
            get { return GetBooleanOrDefault("SyncToCloudEnabled", true); }
        }
        public static int AuditLogErrorMessageLength
        {
            // A stored 0 or negative number is returned unchanged; only a missing or invalid value
            // gives 50.
            get { return GetInt("AuditLogErrorMessageLength", 50); }
        }

        public static int PingTimeoutForIpPrintersInMilliseconds
        {
            get
            {
                //app setting for ping timeout value
                //default is 2 seconds
                return GetInt("PingTimeoutForIpPrintersInMilliseconds", 2000);
            }
        }          
       
         public static int PaxInitializationTimeoutInMilliseconds
        {
            get
            {
                //app setting for waiting time for Pax to initialize
                //default is 5 seconds
                return GetInt("PaxInitializationTimeoutInMilliseconds", 5000);
            }
        }

        public static bool UserLockoutEnabled
        {
            get
            {
                //default is true
                return GetBooleanOrDefault("UserLockoutEnabled",true);
            }
        }
    }
}
