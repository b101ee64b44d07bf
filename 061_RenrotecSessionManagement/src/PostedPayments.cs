using System;
using Renrotec.Common.Session;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.Management;
using Renrotec.DAL.DTO.Payments;
using System.Collections.Generic;
using Renrotec.Common.Exceptions;
using System.ServiceModel;
using Renrotec.Common.Utils;
using Renrotec.Common.Exceptions.Resources;
using System.Linq;

namespace Renrotec.SessionManagement
{

    /// <summary>
    /// Utility methods for extracting bunches of posted payment records from user sessions, for reporting etc.
    /// </summary>
    public class PostedPayments
    {
        /// <summary>
        /// Business day runs from 06:00 to 05:59:59 the next calendar day; shift boundaries below
        /// are built from these two offsets.
        /// </summary>
        public static TimeSpan BusinessStartTimespan { get { return TimeSpan.FromHours(6); } }
        /// <summary>
        /// Splits the business day: first shift 06:00 to 15:59:59, second shift 16:00 to the end of
        /// the business day.
        /// </summary>
        public static TimeSpan SecondShiftStartTime { get { return TimeSpan.FromHours(16); } }

        // Do we need businessDate as DateTime rather than date?
        public static List<PostedPayment> GetPostedPayments(int transactionId, DateTime businessDate)
        {
            var result = new List<PostedPayment>();
            // Every payment of that business day is loaded and then filtered, so cost does not
            // shrink with a single transaction id.
            var payments = GetPostedPayments(businessDate).Where(p => p.TransactionId == transactionId);
            if (payments != null)
                result = payments.ToList();
            return result;
        }


        /// <summary>
        /// Always all shifts of a single day.
        /// </summary>
        public static List<PostedPayment> GetPostedPayments(DateTime businessDate)
        {
            return GetPostedPayments(businessDate, businessDate, WorkShift.All);
        }

        /// <summary>
        /// Throws a FaultException when the end date is after the current business date; a reversed
        /// range is accepted and swapped. Results are sorted by TransactionId, highest first.
        /// </summary>
        public static List<PostedPayment> GetPostedPayments(DateTime startDate, DateTime endDate, WorkShift workShift)
        {
            var businessDate = ApplicationSettings.GetCurrentBusinessDateAsDateTimeLocalPleaseDoNotUseThis();
            // Swap start and end if they are in wrong order
            if (startDate > endDate)
            {
                DateTime temp = endDate;
                endDate = startDate;
                startDate = temp;
            }
            // Compared as full DateTime values, so an end date carrying a time of day can exceed a
            // business date that has none.
            if (endDate > businessDate)
                throw new FaultException<RenrotecInvalidDataException>(new RenrotecInvalidDataException(CommonResource.date_Out_of_Bounds), CommonResource.faultreason_InvalidDateRange);

            var result = new List<PostedPayment>();
            // Inclusive on both ends by calendar date; a single-day range runs once.
            for (DateTime d = startDate; d.Date <= endDate.Date; d = d.AddDays(1))
            {
                // For any date other than current business date, we can merely get a list of user sessions for that date and walk it for payments
                if (d.Date != businessDate.Date)
                {
                    List<UserSession> sessions = new List<UserSession>();
                    sessions = SessionManager.CreateInstance().GetUserSessionsforBusinessDate(d);
                    if (sessions != null)
                    {
                        // A first or second shift keeps the sessions modified within that shift of
                        // date d, by the same windows as for the current business date below.
                        if (workShift == WorkShift.FirstShift || workShift == WorkShift.SecondShift)
                        {
                            DateTime shiftStart = d.Date.Add(workShift == WorkShift.FirstShift ? BusinessStartTimespan : SecondShiftStartTime);
                            DateTime shiftEnd = (workShift == WorkShift.FirstShift ? d.Date.Add(SecondShiftStartTime) : d.Date.AddDays(1).Add(BusinessStartTimespan)).AddSeconds(-1);
                            sessions = sessions.Where(s => s.ModifiedDate >= shiftStart && s.ModifiedDate <= shiftEnd).ToList();
                        }
                        // The payments are stamped with the loop date d, not with any date stored
                        // on the session.
                        var p = GetPostedPaymentsFromSessionHash(sessions, d);
                        if (p != null)
                            result.AddRange(p.ToArray());
                    }
                }
            }
            
            // For current business date, which is always the last date in this range, we must select from the in-memory hash 
            if (endDate.Date == businessDate.Date)
            {
                IEnumerable<UserSession> postings = null;
                if (workShift == WorkShift.All)
                {
                    // Sessions whose checks have no applied payments are dropped here; shift
                    // filtering is skipped entirely for All.
                    postings = SessionManager.CreateInstance().GetUserSessionsforBusinessDate(endDate)
                        .Where(s => s.Checks.Any(c => c.AppliedPayments != null));    // Pre-Filter user sessions
                }
                else
                {
                    // Makes sure any offset will be the same offset as startTime
                    DateTime StartTime = endDate.Date.AddHours(BusinessStartTimespan.TotalHours);
                    // Makes sure any offset will be the same offset as startTime.
                    // EndTime should not include the start time of the next day. Subtract one second
                    DateTime EndTime = StartTime.AddDays(1).AddSeconds(-1);

                    // Example for a business date D: FirstShift gives D 06:00:00 to D 15:59:59,
                    // SecondShift gives D 16:00:00 to D+1 05:59:59. Any other value keeps the
                    // full-day window.
                    switch (workShift)
                    {
                        case WorkShift.FirstShift:
                            EndTime = endDate.Date.AddHours(SecondShiftStartTime.TotalHours).AddSeconds(-1);
                            break;
                        case WorkShift.SecondShift:
                            StartTime = endDate.Date.AddHours(SecondShiftStartTime.TotalHours);
                            break;
                    }

                    // Shift filtering works on ModifiedDate across all sessions, not on the
                    // business-date lookup used elsewhere, so a session edited after its payment
                    // moves to the shift of the edit.
                    postings = SessionManager.CreateInstance().GetAllSessions(true).
                        Where(s => s.ModifiedDate >= StartTime && s.ModifiedDate <= EndTime).
                            Where(s => s.Checks.Any(c => c.AppliedPayments != null)); // Pre-Filter user sessions
                }

                if (postings != null)
                {
                    var p = GetPostedPaymentsFromSessionHash(postings.ToList(), endDate);
                    if (p != null)
                        result.AddRange(p.ToArray());     
                }

            }
            
            // The result includes any payments for oldest date at end of start date range plus everything up to end date
            if (result != null)
                result = result.OrderByDescending(p => p.TransactionId).ToList();     // Sort in descending order
            return result;   
        }

        // This should be filtered by businessDate to cover the access conditions of current business date vs prior business date
        public static List<PostedPayment> GetPostedPaymentsFromSessionHash(List<UserSession> sessions, DateTime businessDate)
        {
            var postedPayments = new List<PostedPayment>();
            if (sessions != null)
            {
                // Flattens session, then check, then applied payment into one row each. A check
                // with null AppliedPayments makes SelectMany throw, which is why callers
                // pre-filter. Adjustment checks are excluded; a missing check number becomes -1
                // and a missing user id becomes Guid.Empty.
                postedPayments = sessions.SelectMany(us => us.Checks, (us, c) => new { us, c })
                            .SelectMany(c => c.c.AppliedPayments, (c, p) => new { c, p })
                            .Where(c => c.c.c.TransactionType != CheckTransactionType.Adjustment)
                            .Select(c => new PostedPayment { BusinessDate = businessDate, Payment = c.p, SessionId = c.c.us.SessionId, TransactionId = c.c.c.CheckNumber ?? -1, LocationId = c.c.us.LocationId, UserId = c.p.UserId ?? Guid.Empty, SessionState = c.c.us.SessionState })
                            .ToList();   // Instantiate from Linq
            }
            // Empty list, never null, when sessions is null.
            return postedPayments;
        }
    }
}
