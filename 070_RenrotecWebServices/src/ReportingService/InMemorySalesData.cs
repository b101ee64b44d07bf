/*
 * Supplies cashouts, paid-outs, user sessions, time cards and pay-period settings for reporting.
 * Range queries walk the business dates one day at a time, and each caller supplies one source for
 * the current business date and another for earlier dates. Paid-outs, for example, come from the
 * live session manager for today and from stored daily records otherwise. The per-day results are
 * flattened and mapped to reporting DTOs. Time cards are available only when the time-clock
 * factory yields a manager. Overtime rules come from the injected configuration.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Renrotec.CacheManagement;
using Renrotec.Common.Exceptions;
using Renrotec.Common.Session;
using Renrotec.Common.Utilities;
using Renrotec.Common.Utils;
using Renrotec.DAL;
using Renrotec.DAL.Configuration;
using Renrotec.DAL.DTO.MoneyManagement;
using Renrotec.DAL.DTO.Payments;
using Renrotec.DAL.DTO.TimeClock;
using Renrotec.DAL.EntityFramework;
using Renrotec.DAL.EntityFramework.LocalDatabase;
using Renrotec.Reporting.Domain.Model;
using Renrotec.SessionManagement;
using Renrotec.TimeClockManagement;
using Renrotec.Reporting.Mapping;
using CyvoFen.Reporting.BI.DTO.Sales.UserSessions;
using CyvoFen.Reporting.BI.DTO.TimeClock;
using CyvoFen.Reporting.BI.DTO.TimeClock.Cashout;
using CyvoFen.Toolbox;
using Sessions = CyvoFen.Reporting.Mapping.Sessions;

namespace Renrotec.WebServices.ReportingService
{
    internal class InMemorySalesData : ISalesDataAccessor
    {
        private readonly OrderEntryConfiguration _configuration;
        private readonly ISessionManager _sessionManager;
        private readonly ICacheManager _cacheManager;
        private readonly ITimeClockFactory _timeClockFactory;
        /// <summary>
        /// A single mapper instance is reused by every user-session query.
        /// </summary>
        private readonly Sessions _sessionsMapper = new Sessions();

        public InMemorySalesData(OrderEntryConfiguration configuration, ISessionManager sessionManager, ICacheManager cacheManager, ITimeClockFactory timeClockFactory)
        {
            _configuration = configuration;
            _sessionManager = sessionManager;
            _cacheManager = cacheManager;
            _timeClockFactory = timeClockFactory;
        }

        public IEnumerable<CyvoFen.Reporting.BI.DTO.TimeClock.Cashout.Cashout> GetCashoutsByBusinessDates(DateTime startDate, DateTime endDate)
        {
            // A fresh repository and unit of work is created on each call. Both lambdas are the
            // same, so today's cashouts are also read from stored records.
            var dal = new CashoutRepository(new SqlDataStoreUnitOfWork());
            var cashouts = IterateMany(startDate, endDate,
                bd => GetCashOuts(dal, bd),
                bd => GetCashOuts(dal, bd));
            return CyvoFen.Reporting.Mapping.Cashouts.MapCashouts(cashouts);
        }

        /// <summary>
        /// Lazy: the repository query and each deserialization run only when enumeration reaches
        /// this business date.
        /// </summary>
        private IEnumerable<Renrotec.DAL.DTO.MoneyManagement.Cashout> GetCashOuts(CashoutRepository repo, DateTime businessDate)
        {
            var cashoutRecords = repo.GetCashoutsByBusinessDate(businessDate);
            foreach (var record in cashoutRecords)
            {
                yield return record.CashoutData.DeserializeCashoutData();
            }
        }

        public DateTime GetCurrentBusinessDate()
        {
            return ApplicationSettings.GetCurrentBusinessDateAsDateTimeLocalPleaseDoNotUseThis();
        }

        public CyvoFen.Reporting.BI.DTO.TimeClock.OvertimeRulesType GetOvertimeRulesType()
        {
            // Match converts the configured value to the reporting type. Unwrap throws when no
            // overtime rules are configured.
            return _configuration
                .SystemSettings
                .TimeClock.OvertimeRules
                .Match(val => val.ToDomainOvertimeRulesType())
                .Unwrap(() =>
                {
                    throw new InvalidOperationException("No value for OvertimeRules is configured.");
                });
        }

        public CyvoFen.Reporting.BI.DTO.TimeClock.OvertimeRules GetOvertimeRules()
        {
            throw new NotImplementedException();
        }

        public IEnumerable<CyvoFen.Reporting.BI.DTO.Sales.Payments.PaidOut> GetPaidoutsByBusinessDates(DateTime startDate, DateTime endDate, bool entireHouse)
        {
            var dal = new DailyPaidOutDal();
            // For the current business date, bd is ignored and all paid-outs held by the session
            // manager are used. ToList enumerates every day before mapping.
            var paidOuts = IterateMany<PaidOut>(startDate, endDate,
                bd => _sessionManager.GetPaidOuts(),
                bd => GetPreviousDayPaidOuts(dal, bd)).ToList();
            return Renrotec.Reporting.Mapping.Paidout.MapPaidOuts(paidOuts);
        }

        private IEnumerable<PaidOut> GetPreviousDayPaidOuts(DailyPaidOutDal dal, DateTime businessDate)
        {
            var dailyPaidOuts = dal.SelectRecordsByBusinessDate(businessDate);

            foreach (DailyPaidOut dailyPaidOut in dailyPaidOuts)
            {
                // A record whose data does not deserialize to a Hashtable is skipped. Only values
                // that are PaidOut are yielded, and the keys are ignored.
                var ht = ObjUtils.Deserialize(dailyPaidOut.PaidOutData) as Hashtable;
                if (ht != null)
                {
                    foreach (PaidOut paidOut in ht.Values.OfType<PaidOut>())
                    {
                        yield return paidOut;
                    }
                }
            }
        }

        public Dictionary<Guid, CyvoFen.Reporting.BI.DTO.TimeClock.TimeCard> GetTimeCardsByPayPeriodEndDate(DateTime payPeriodEndDate)
        {
            // When no time-clock manager can be obtained, an empty dictionary is returned instead
            // of null or an exception.
            if (_timeClockFactory.TryGetTimeClockManager(out var timeClockManager))
            {
                var timeCards = timeClockManager.GetTimeCardsByPeriodEndDateTime(payPeriodEndDate, false);
                return timeCards.MapTimeCards();
            }

            return new Dictionary<Guid, CyvoFen.Reporting.BI.DTO.TimeClock.TimeCard>();
        }

        public DateTime GetCurrentPayPeriodEndDateTime()
        {
            // Uses local DateTime.Now as the reference time for the current pay period.
            return ApplicationSettings.GetPayPeriodEndDateTime(DateTime.Now);
        }

        public DateTime GetPayPeriodEndDateTime(DateTime dateTime) => ApplicationSettings.GetPayPeriodEndDateTime(dateTime);

        /// <inheritdoc />
        public List<CyvoFen.Reporting.BI.DTO.Sales.UserSessions.UserSession> GetUserSessionsByBusinessDates(DateTime startDate, DateTime endDate)
        {
            // ToList forces the per-day lookups before mapping. Both lambdas use the same session
            // service call.
            var sessions = IterateMany(startDate,
                            endDate,
                            bd => SessionService.GetUserSessionsForBusinessDateStatic(_sessionManager, bd),
                            bd => SessionService.GetUserSessionsForBusinessDateStatic(_sessionManager, bd)).ToList();
            return _sessionsMapper.MapUserSessions(sessions);

        }

        private IEnumerable<T> IterateMany<T>(DateTime startDate, DateTime endDate, Func<DateTime, IEnumerable<T>> currentDate, Func<DateTime, IEnumerable<T>> previousDates)
        {
            return Iterate(startDate, endDate, currentDate, previousDates).SelectMany(t => t);
        }

        /// <summary>
        /// Example: with start on the 1st, end on the 3rd and today's business date on the 3rd,
        /// previousDates runs for the 1st and 2nd and currentDate runs for the 3rd. As an iterator,
        /// it raises the order check only when enumeration begins, not at the call.
        /// </summary>
        private IEnumerable<IEnumerable<T>> Iterate<T>(DateTime startDate, DateTime endDate, Func<DateTime, IEnumerable<T>> currentDate, Func<DateTime, IEnumerable<T>> previousDates)
        {
            if (startDate > endDate)
                throw new InvalidOperationException("endDate must be on or after startDate");

            // Read once per enumeration, so every day in the range is compared against the same
            // value even if the business date changes mid-loop.
            var currentBusinessDate = ApplicationSettings.GetCurrentBusinessDateAsDateTimeLocalPleaseDoNotUseThis();
            for (var businessDate = startDate; businessDate <= endDate; businessDate = businessDate.AddDays(1))
            {
                // This is exact DateTime equality, so a date with a time of day never matches the
                // current business date and goes to previousDates.
                if (businessDate == currentBusinessDate)
                {
                    yield return currentDate(businessDate);
                }
                else
                {
                    yield return previousDates(businessDate);
                }
            }
        }

        /// <summary>
        /// This data source keeps no user-session cache, so businessDate is ignored.
        /// </summary>
        public void ExpireUserSessionCache(DateTime businessDate)
        {
            //Nothing to do ...
        }
    }
}
