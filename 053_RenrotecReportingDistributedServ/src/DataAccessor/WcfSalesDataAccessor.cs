/*
 * Reads day records one business date at a time. A private iterator turns the start and end into
 * each calendar date between them, and the cashout, paid-out and user-session reads walk those
 * dates and map the stored records to reporting DTOs. User sessions are different: the raw
 * non-training sessions of each date are kept in a static dictionary, shared by every instance and
 * guarded by one lock, and ExpireUserSessionCache removes a single date so that the next read
 * reloads it. Settings come from SystemSettings and ApplicationSettings, and time cards from an
 * HTTP POST to the time clock service.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Net;
using System.Reflection;
using log4net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Renrotec.Common.Utilities;
using Renrotec.Common.Utils;
using Renrotec.DAL.EntityFramework.LocalDatabase;
using Renrotec.Reporting.Domain.Model;
using CyvoFen.Reporting.BI.DTO.TimeClock;
using Cashout = CyvoFen.Reporting.BI.DTO.TimeClock.Cashout.Cashout;
using PaidOut = CyvoFen.Reporting.BI.DTO.Sales.Payments.PaidOut;
using UserSession = CyvoFen.Reporting.BI.DTO.Sales.UserSessions.UserSession;

namespace Renrotec.Reporting.DistributedServices.ServiceHost.DataAccessor
{
    /// <summary>
    /// Sales data for the reporting service: the day records the order-entry server keeps in the
    /// local database (user sessions, cashouts, paid-outs), its settings, and its time cards.
    /// User sessions are kept per business date until ExpireUserSessionCache drops them.
    /// </summary>
    public class WcfSalesDataAccessor : ISalesDataAccessor
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private static readonly object UserSessionCacheLock = new object();
        /// <summary>
        /// The cache is keyed by midnight of the business date, and it holds raw sessions, not
        /// mapped ones.
        /// </summary>
        private static readonly Dictionary<DateTime, List<Renrotec.Common.Session.UserSession>> UserSessionCache = new Dictionary<DateTime, List<Renrotec.Common.Session.UserSession>>();

        public IEnumerable<Cashout> GetCashoutsByBusinessDates(DateTime startDate, DateTime endDate)
        {
            var repository = new CashoutRepository(new SqlDataStoreUnitOfWork());
            // Times are dropped, so a range from late one evening to early the next morning still
            // covers two business dates and makes two repository reads.
            var cashouts = BusinessDates(startDate, endDate)
                .SelectMany(businessDate => repository.GetCashoutsByBusinessDate(businessDate))
                .Select(record => record.CashoutData.DeserializeCashoutData())
                .ToList();
            return CyvoFen.Reporting.Mapping.Cashouts.MapCashouts(cashouts);
        }

        public DateTime GetCurrentBusinessDate()
        {
            return ApplicationSettings.GetCurrentBusinessDateAsDateTimeLocalPleaseDoNotUseThis();
        }

        public OvertimeRulesType GetOvertimeRulesType()
        {
            var setting = SystemSettings.Instance.GetSetting("TimeClock", "OvertimeRules");
            // Enum.Parse is case-sensitive and throws ArgumentException on an unknown name. A
            // numeric string parses even when no member has that value.
            if (setting == null || string.IsNullOrEmpty(setting.Value))
                throw new InvalidOperationException("No value for OvertimeRules is configured.");
            return (OvertimeRulesType)Enum.Parse(typeof(OvertimeRulesType), setting.Value);
        }

        public OvertimeRules GetOvertimeRules()
        {
            return SystemSettings.Instance.GetOvertimeRules();
        }

        /// <summary>
        /// The stored day records hold the whole house, so entireHouse does not narrow them.
        /// </summary>
        public IEnumerable<PaidOut> GetPaidoutsByBusinessDates(DateTime startDate, DateTime endDate, bool entireHouse)
        {
            var dal = new DailyPaidOutDal();
            var paidOuts = new List<Renrotec.DAL.DTO.Payments.PaidOut>();
            foreach (var businessDate in BusinessDates(startDate, endDate))
            {
                foreach (var dailyPaidOut in dal.SelectRecordsByBusinessDate(businessDate))
                {
                    // Each record holds a serialized Hashtable of the day's paid-outs.
                    if (ObjUtils.Deserialize(dailyPaidOut.PaidOutData) is Hashtable table)
                    {
                        paidOuts.AddRange(table.Values.OfType<Renrotec.DAL.DTO.Payments.PaidOut>());
                    }
                }
            }
            return Renrotec.Reporting.Mapping.Paidout.MapPaidOuts(paidOuts);
        }

        /// <summary>
        /// Time cards are kept by the order-entry server; they come from its time clock service
        /// (JSON over HTTP, at the RenrotecTimeClockServiceUrl setting).
        /// </summary>
        public Dictionary<Guid, TimeCard> GetTimeCardsByPayPeriodEndDate(DateTime payPeriodEndDate)
        {
            // If the setting is missing, TrimEnd runs on null and throws. Trimming trailing
            // slashes keeps the joined path from doubling the slash.
            var url = ConfigurationManager.AppSettings["RenrotecTimeClockServiceUrl"].TrimEnd('/') + "/GetTimeCardsByPeriodEndDateTime";
            Log.DebugFormat("POST {0}", url);
            // This date format writes dates in the form that WCF JSON endpoints read.
            var settings = new JsonSerializerSettings { DateFormatHandling = DateFormatHandling.MicrosoftDateFormat };
            using (var client = new WebClient())
            {
                client.Headers[HttpRequestHeader.ContentType] = "application/json";
                // UploadString throws WebException when the server cannot be reached or answers
                // with an error status.
                var response = client.UploadString(url, "POST", JsonConvert.SerializeObject(new { periodEndDateTime = payPeriodEndDate, includeDeleted = false }, settings));
                // The reply wraps the result under the operation name plus Result, and it carries
                // the dictionary as a list of Key/Value pairs. ToDictionary throws if a key
                // repeats.
                var timeCards = JObject.Parse(response)["GetTimeCardsByPeriodEndDateTimeResult"]
                    .ToObject<List<KeyValuePair<Guid, Renrotec.DAL.DTO.TimeClock.TimeCard>>>();
                return Renrotec.Reporting.Mapping.TimeCard.MapTimeCards(timeCards.ToDictionary(pair => pair.Key, pair => pair.Value));
            }
        }

        public DateTime GetCurrentPayPeriodEndDateTime()
        {
            // The current pay period is taken from the local clock of this host.
            return ApplicationSettings.GetPayPeriodEndDateTime(DateTime.Now);
        }

        public DateTime GetPayPeriodEndDateTime(DateTime dateTime)
        {
            return ApplicationSettings.GetPayPeriodEndDateTime(dateTime);
        }

        public List<UserSession> GetUserSessionsByBusinessDates(DateTime startDate, DateTime endDate)
        {
            // The sessions come back in date order, each date served from the cache when it is
            // already loaded.
            return BusinessDates(startDate, endDate).SelectMany(GetUserSessionsByBusinessDate).ToList();
        }

        public void ExpireUserSessionCache(DateTime businessDate)
        {
            lock (UserSessionCacheLock)
            {
                // Removing an absent date does nothing, and any time on the day clears the same
                // entry.
                UserSessionCache.Remove(businessDate.Date);
            }
        }

        private List<UserSession> GetUserSessionsByBusinessDate(DateTime businessDate)
        {
            // The lock is held through the database read, so a date is loaded once. Concurrent
            // callers, even for other dates, wait meanwhile.
            lock (UserSessionCacheLock)
            {
                List<Renrotec.Common.Session.UserSession> stored;
                if (!UserSessionCache.TryGetValue(businessDate.Date, out stored))
                {
                    Log.DebugFormat("Reading user sessions of {0:d}", businessDate);
                    stored = new List<Renrotec.Common.Session.UserSession>();
                    foreach (var dailySession in new DailySessionDal().SelectRecordsByBusinessDate(businessDate.Date))
                    {
                        // Each record holds a serialized Hashtable of the day's user sessions.
                        if (ObjUtils.Deserialize(dailySession.SessionData) is Hashtable table)
                        {
                            // Training sessions are removed before caching, so no read returns
                            // them.
                            stored.AddRange(table.Values.OfType<Renrotec.Common.Session.UserSession>().Where(s => !s.IsTraining));
                        }
                    }
                    // An empty list is cached too, so a date with no records is not reread until
                    // it is expired.
                    UserSessionCache[businessDate.Date] = stored;
                }
                // Each read maps its own copies: the reports prorate team sessions in place.
                return new CyvoFen.Reporting.Mapping.Sessions().MapUserSessions(stored);
            }
        }

        private static IEnumerable<DateTime> BusinessDates(DateTime startDate, DateTime endDate)
        {
            // Both ends are inclusive. An end earlier than the start yields no dates.
            for (var businessDate = startDate.Date; businessDate <= endDate.Date; businessDate = businessDate.AddDays(1))
            {
                yield return businessDate;
            }
        }
    }
}
