using System;
using System.Collections.Generic;
using System.Reflection;
using log4net;
using CyvoFen.Reporting.BI.DTO.Sales.Payments;
using CyvoFen.Reporting.BI.DTO.Sales.UserSessions;
using CyvoFen.Reporting.BI.DTO.TimeClock;
using CyvoFen.Reporting.BI.DTO.TimeClock.Cashout;

namespace Renrotec.Reporting.Domain.Model
{
    /// <summary>
    /// Read-only facade over the sales data accessor for raw logged data: user sessions, cashouts,
    /// paid-outs, time cards and pay-period settings. Each call logs its arguments at debug level
    /// and forwards them unchanged, so results, empty sets and errors all come straight from the
    /// accessor.
    /// </summary>
    public class DataAggregate
    {
        readonly ISalesDataAccessor _salesData;
        static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public DataAggregate(ISalesDataAccessor salesData)
        {
            _salesData = salesData;
        }

        public IEnumerable<UserSession> GetUserSessionsByBusinessDates(DateTime startDate, DateTime endDate)
        {
            Log.DebugFormat("method called startDate={0} endDate={1}", startDate, endDate);
            return _salesData.GetUserSessionsByBusinessDates(startDate, endDate);
        }

        public IEnumerable<Cashout> GetCashoutsByBusinessDates(DateTime startDate, DateTime endDate)
        {
            Log.DebugFormat("method called startDate={0} endDate={1}", startDate, endDate);
            return _salesData.GetCashoutsByBusinessDates(startDate, endDate);
        }

        public IEnumerable<PaidOut> GetPaidoutsByBusinessDates(DateTime startDate, DateTime endDate)
        {
            Log.DebugFormat("method called startDate={0} endDate={1}", startDate, endDate);
            // Unlike the session and cashout calls, this one passes a fixed true as the accessor's
            // third argument, so callers cannot choose that option here.
            return _salesData.GetPaidoutsByBusinessDates(startDate, endDate, true);
        }

        /// <summary>
        /// Time cards are keyed by Guid and returned as the accessor's dictionary itself, so
        /// changes made by the caller reach that object.
        /// </summary>
        public Dictionary<Guid, TimeCard> GetTimeCardsByPayPeriodEndDate(DateTime payPeriodEndDate)
        {
            Log.DebugFormat("method called payPeriodEndDate={0}", payPeriodEndDate);
            return _salesData.GetTimeCardsByPayPeriodEndDate(payPeriodEndDate);
        }

        public DateTime GetCurrentPayPeriodEndDateTime()
        {
            Log.DebugFormat("method called");
            return _salesData.GetCurrentPayPeriodEndDateTime();
        }

        public DateTime GetBusinessDayByDateTime()
        {
            Log.DebugFormat("method called");
            return _salesData.GetCurrentBusinessDate();
        }

        public OvertimeRulesType GetOvertimeRulesType()
        {
            Log.DebugFormat("method called");
            return _salesData.GetOvertimeRulesType();
        }

        public OvertimeRules GetOvertimeRules()
        {
            Log.DebugFormat("method called");
            return _salesData.GetOvertimeRules();
        }

        /// <summary>
        /// Only forwards the business date; whatever cache is kept lives in the accessor.
        /// </summary>
        public void ExpireUserSessionCache(DateTime businessDate)
        {
            Log.DebugFormat("method called");
            _salesData.ExpireUserSessionCache(businessDate);
        }
    }
}
