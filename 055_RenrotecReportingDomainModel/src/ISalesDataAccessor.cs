/*
 * Declares the sales and time-clock reads the reporting model needs. These cover cashouts,
 * paid-outs and user sessions over business-date ranges, time cards by pay-period end, pay-period
 * end dates, overtime rules and the current business date.
 */
using System;
using System.Collections.Generic;
using CyvoFen.Reporting.BI.DTO.Sales.Payments;
using CyvoFen.Reporting.BI.DTO.Sales.UserSessions;
using CyvoFen.Reporting.BI.DTO.TimeClock;
using CyvoFen.Reporting.BI.DTO.TimeClock.Cashout;

namespace Renrotec.Reporting.Domain.Model
{
    public interface ISalesDataAccessor
    {
        IEnumerable<Cashout> GetCashoutsByBusinessDates(DateTime startDate, DateTime endDate);

        DateTime GetCurrentBusinessDate();

        OvertimeRulesType GetOvertimeRulesType();

        OvertimeRules GetOvertimeRules();

        /// <summary>
        /// Unlike the other range queries, this one takes an extra entireHouse flag that callers
        /// must choose for each call.
        /// </summary>
        IEnumerable<PaidOut> GetPaidoutsByBusinessDates(DateTime startDate, DateTime endDate, bool entireHouse);

        Dictionary<Guid, TimeCard> GetTimeCardsByPayPeriodEndDate(DateTime payPeriodEndDate);

        DateTime GetCurrentPayPeriodEndDateTime();

        DateTime GetPayPeriodEndDateTime(DateTime dateTime);

        List<UserSession> GetUserSessionsByBusinessDates(DateTime startDate, DateTime endDate);

        /// <summary>
        /// This is the only member that returns nothing. It takes a single business date rather
        /// than a range.
        /// </summary>
        void ExpireUserSessionCache(DateTime businessDate);
    }
}
