/*
 * Builds a cashout report for one business date by splitting posted payments into cash, credit
 * card, credit card tip and gift card totals for open and for closed user sessions, and by
 * totalling voids, comps and discounts. Each CreateCashout overload gathers payments and user
 * sessions, keeps only sessions modified inside the shift window, narrows everything by employee
 * or area when a filter id is given, then calls CalculateCashout. CalculateCashout fills every
 * public total and list, and it uses ChecksFilteredByReason to pick checks by check-level
 * adjustment reason. The payment lists, Locations and Users stay null until a CreateCashout
 * overload has run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.DAL;
using Renrotec.DAL.Configuration;
using CyvoFen.OrderEntry.CalculationEngine;
using CyvoFen.Toolbox;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.Payments;
using Renrotec.Common.Utils;
using Renrotec.DAL.DTO.Management;
using Renrotec.SessionManagement;
using Renrotec.Common.Session;
using AdjustmentType = Renrotec.DAL.DTO.AdjustmentType;

namespace Renrotec.DailyManagement
{
    /// <summary>
    /// Checkout list of Open and Closed Checks
    /// </summary>
    public class Cashout
    {
        /// <summary>
        /// Supplies the sessions that still hold open checks and the checks for a business date.
        /// </summary>
        private readonly DailyManager _dailyManager;
        /// <summary>
        /// Supplies the user sessions for a business date in the first CreateCashout overload.
        /// </summary>
        private readonly ISessionManager _sessionManager;
        /// <summary>
        /// Its Definitions give the adjustment reason ids that sort adjustments into voids, comps
        /// and discounts.
        /// </summary>
        private readonly OrderEntryConfiguration _configuration;
        /// <summary>
        /// Manage Checkout Information
        /// </summary>
        /// <param name="dailyManager"></param>
        /// <param name="sessionManager"></param>
        /// <param name="configuration"></param>
        public Cashout(DailyManager dailyManager, ISessionManager sessionManager,OrderEntryConfiguration configuration)
        {
            // Decimal properties already default to zero, so the assignments below only restate
            // the starting state; OpenUnpaidBalance and both gift card totals also start at zero
            // without being listed. ChitType starts as House until CreateCashout sets the real
            // type.
            _dailyManager = dailyManager;
            _sessionManager = sessionManager;
            _configuration = configuration;
            OpenTotalCash = 0;
            OpenTotalCreditCard = 0;
            OpenTotalCreditCardTips = 0;
            ClosedTotalCash = 0;
            ClosedTotalCreditCard = 0;
            ClosedTotalCreditCardTips = 0;
            OpenTotalVoids = 0;
            OpenTotalComps = 0;
            OpenTotalDiscounts = 0;
            ClosedTotalVoids = 0;
            ClosedTotalComps = 0;
            ClosedTotalDiscounts = 0;
            NoSaleCount = 0;
            ChitType = CashoutType.House;
        }

        /// <summary>
        /// Estimated Workshift type of checkout
        /// </summary>
        public WorkShift Shift { get; set; }

        /// <summary>
        /// The sum of open checks that have a payment balance due.
        /// </summary>
        public decimal OpenUnpaidBalance { get; private set; }

        /// <summary>
        /// Amount in cash for open checks
        /// </summary>
        public decimal OpenTotalCash { get; private set; }
        /// <summary>
        /// Amount in Credit Cards for open checks
        /// </summary>
        public decimal OpenTotalCreditCard { get; private set; }
        /// <summary>
        /// Amount in Credit Card tips for open checks
        /// </summary>
        public decimal OpenTotalCreditCardTips { get; private set; }
        /// <summary>
        /// Amount in GiftCards for open checks
        /// </summary>
        public decimal OpenTotalGiftCard { get; private set; }
        /// <summary>
        /// Amount in Cash for closed checks
        /// </summary>
        public decimal ClosedTotalCash { get; private set; }
        /// <summary>
        /// Amount in Credit Cards for closed checks
        /// </summary>
        public decimal ClosedTotalCreditCard { get; private set; }
        /// <summary>
        /// Amount in Credit Card tips for closed checks
        /// </summary>
        public decimal ClosedTotalCreditCardTips { get; private set; }
        /// <summary>
        /// Amount in GiftCards for closed checks
        /// </summary>
        public decimal ClosedTotalGiftCard { get; private set; }
        /// <summary>
        /// Amount in Voids for open checks
        /// </summary>
        public decimal OpenTotalVoids { get; private set; }
        /// <summary>
        /// Amount in Comps for open checks
        /// </summary>
        public decimal OpenTotalComps { get; private set; }
        /// <summary>
        /// Amount in Discounts for open checks
        /// </summary>
        public decimal OpenTotalDiscounts { get; private set; }
        /// <summary>
        /// Amount in Voids for closed checks
        /// </summary>
        public decimal ClosedTotalVoids { get; private set; }
        /// <summary>
        /// Amount in Comps for closed checks
        /// </summary>
        public decimal ClosedTotalComps { get; private set; }
        /// <summary>
        /// Amount in Open discounts for closed checks
        /// </summary>
        public decimal ClosedTotalDiscounts { get; private set; }
        /// <summary>
        /// Location names for this checks report
        /// </summary>
        public List<Location> Locations { get; private set; }
        /// <summary>
        /// User Names for this checks report
        /// </summary>
        public List<User> Users { get; private set; }
        /// <summary>
        /// List of Open Checks that still have a balance due
        /// </summary>
        public List<PostedPayment> OpenIncompletePaidChecks { get; private set; }
        /// <summary>
        /// List of Open Cash Payments
        /// </summary>
        public List<PostedPayment> OpenCashPaymentList { get; private set; }
        /// <summary>
        /// List of Open Credit Card Payments
        /// </summary>
        public List<PostedPayment> OpenCreditCardPaymentList { get; private set; }
        /// <summary>
        /// List of Closed Cash Payments
        /// </summary>
        public List<PostedPayment> ClosedCashPaymentList { get; private set; }
        /// <summary>
        /// List of Closed Credit Card Payments
        /// </summary>
        public List<PostedPayment> ClosedCreditCardPaymentList { get; private set; }
        /// <summary>
        /// List of Open Cash Card Payments
        /// </summary>
        public List<PostedPayment> OpenGiftCardPaymentList { get; private set; }
        /// <summary>
        /// List of Closed Cash Card Payments
        /// </summary>
        public List<PostedPayment> ClosedGiftCardPaymentList { get; private set; }
        /// <summary>
        /// Number of No Sale prints
        /// </summary>
        public int NoSaleCount { get; private set; }
        /// <summary>
        /// Type of Cashout cashout is the report for sales that would normally have been deposited to a house cash drawer
        /// </summary>
        public CashoutType ChitType { get; private set; }

        /// <summary>
        /// Create Cashout Object
        /// </summary>
        /// <param name="businessDate"></param>
        /// <param name="cashoutType"></param>
        /// <param name="filterId"></param>
        /// <param name="workShift"></param>
        public void CreateCashout(
            DateTime businessDate,
            Cashout.CashoutType cashoutType,
            Guid filterId,
            WorkShift workShift)
        {
            // ChitType and Shift record the request so a report reader can show which filter and
            // shift produced these totals.
            ChitType = cashoutType;
            Shift = workShift;
            // Locations and Users are loaded in full whatever the filter, so they hold every
            // record and not just those in the report.
            Locations = new LocationDal().SelectRecordAll().ToList();
            Users = new UserDal().SelectRecordAll().ToList();
            OpenIncompletePaidChecks = new List<PostedPayment>();
            // The date range is the single business date, with the time part stripped, and the
            // shift is passed along to the payment query.
            var allPayments = PostedPayments.GetPostedPayments(businessDate.Date, businessDate.Date, workShift);
            List<UserSession> todaysSessions;
            /* People forget to close checks.  So retrieve the open checks that need to be closed.  Only when running Cashout today.*/
            if (ApplicationSettings.GetCurrentBusinessDateAsDateTimeLocalPleaseDoNotUseThis().Date == businessDate.Date)
            {

                // For each open check, the balance due is its expected total minus the sum of its
                // applied payments, and only positive balances are kept; for example an expected
                // total of 50 with 30 applied gives a PostedPayment of 20. A missing business date
                // falls back to the current time and a missing check number becomes -1.
                var incompleteChecks = _dailyManager.GetSessionsWithOpenChecks()
                .SelectMany(oc => oc.Checks, (oc, c) => new { oc, c })
               .Where(a => (a.c.GetExpectedCheckTotal() -
               a.c.AppliedPayments.Sum(p => p.Amount)) > 0)
               .Select(a => new PostedPayment
               {
                   BusinessDate = a.c.BusinessDate ?? DateTime.Now,
                   Payment = new Payment
                   {
                       Amount = a.c.GetExpectedCheckTotal() -
               a.c.AppliedPayments.Sum(p => p.Amount)
                   },
                   SessionId = a.oc.SessionId,
                   LocationId = a.oc.LocationId,
                   SessionState = a.oc.SessionState,
                   TransactionId = a.c.CheckNumber ?? -1,
                   UserId = a.c.ServerId
               });
                // ToList runs the deferred query here, so GetExpectedCheckTotal is evaluated twice
                // per check at this point and the filters below work on a fixed list.
                if (incompleteChecks != null)
                    OpenIncompletePaidChecks = incompleteChecks.ToList();
            }
            
            // The default window runs from the business start time on the date to one second
            // before the same time the next day. If BusinessStartTimespan were 4 hours and
            // SecondShiftStartTime 16 hours, the whole day would be 04:00 to 03:59:59 the next
            // day.
            var startDateTime = businessDate.Date;
            var StartTime = startDateTime.AddHours(DailyManager.BusinessStartTimespan.TotalHours);
            var EndTime = StartTime.AddDays(1).AddSeconds(-1);
            switch (workShift)
            {
                // FirstShift keeps the business start as StartTime and ends one second before the
                // second shift starts; with the hours above that is 04:00 to 15:59:59. Only
                // EndTime changes here, since startDateTime is not read again.
                case WorkShift.FirstShift:
                                        startDateTime = businessDate.Date;
                                        startDateTime = startDateTime.AddHours(DailyManager.SecondShiftStartTime.TotalHours);
                                        EndTime = startDateTime.AddSeconds(-1);
                    break;
                // SecondShift moves StartTime to the second shift start but keeps EndTime from the
                // whole-day window, so with the hours above it covers 16:00 to 03:59:59 the next
                // day.
                case WorkShift.SecondShift:
                    startDateTime = businessDate.Date;
                    StartTime = startDateTime.AddHours(DailyManager.SecondShiftStartTime.TotalHours);
                    break;
                default:
                    break;
            }
            // Both ends of the window are inclusive, and only the session's ModifiedDate decides
            // whether it falls inside.
            todaysSessions = _sessionManager.GetUserSessionsforBusinessDate(businessDate.Date).Where(us => us.ModifiedDate >= StartTime && us.ModifiedDate <= EndTime).ToList();
            switch (cashoutType)
            {
                // An empty filter id leaves payments, open checks and sessions unfiltered, so the
                // result matches a House cashout.
                case CashoutType.Employee:
                    if (filterId != Guid.Empty)
                    {
                        // Payments and open checks are matched on UserId, while sessions are
                        // matched below through the ServerId of their checks.
                        allPayments = allPayments.Where(p => p.UserId == filterId).ToList();
                        OpenIncompletePaidChecks = OpenIncompletePaidChecks.Where(p => p.UserId == filterId).ToList();
                        // This yields each session in which the employee served at least one
                        // check, once, however many of that employee's checks it holds.
                        var ses =
                            todaysSessions.SelectMany(ts => ts.Checks, (ts, c) => new { us = ts, c = c })
                                .Where(a => a.c.ServerId == filterId)
                                .Select(a => a.us)
                                .Distinct();
                        if (ses != null)
                        {
                            todaysSessions = ses.ToList();
                        }
                    }
                    break;
                // Area filtering keeps payments, open checks and sessions whose LocationId belongs
                // to a location in the given area; an area with no locations empties all three.
                case CashoutType.Area:
                    if (filterId != Guid.Empty)
                    {
                        var locs = new LocationDal().SelectRecordByAreaId(filterId);
                        allPayments = allPayments.Where(p => locs.Any(l => l.LocationId == p.LocationId)).ToList();
                        OpenIncompletePaidChecks = OpenIncompletePaidChecks.Where(p => locs.Any(l => l.LocationId == p.LocationId)).ToList();
                        var ses = todaysSessions.Where(ts => locs.Any(l => l.LocationId == ts.LocationId));
                        if (ses != null)
                        {
                            todaysSessions = ses.ToList();
                        }
                    }
                    break;
                // House, and HouseCashSummary which shares its value, keeps every payment and
                // session.
                case CashoutType.House:
                    //No Filter 
                    break;
                // EmployeeCashSummary has its own enum value and lands here, so it is not filtered
                // at all.
                default:
                    break;
            }
            // Guards CalculateCashout, which iterates todaysSessions without a null check.
            if (todaysSessions == null)
            {
                todaysSessions = new List<UserSession>();
            }
            // The filtered payments and sessions, together with OpenIncompletePaidChecks, are all
            // CalculateCashout reads from this method.
            CalculateCashout(businessDate, allPayments, todaysSessions);
        }
        /// <summary>
        /// Create Cashout from UserSessions
        /// </summary>
        /// <param name="businessDate"></param>
        /// <param name="cashoutType"></param>
        /// <param name="filterId"></param>
        /// <param name="workShift"></param>
        /// <param name="sessions"></param>
        public void CreateCashout(
            DateTime businessDate,
            Cashout.CashoutType cashoutType,
            Guid filterId,
            WorkShift workShift,
            List<UserSession> sessions)
        {
            // Same flow as the other overload, but payments and sessions come from the caller's
            // session list instead of the data stores.
            ChitType = cashoutType;
            Shift = workShift;
            Locations = new LocationDal().SelectRecordAll().ToList();
            Users = new UserDal().SelectRecordAll().ToList();
            // No open-check lookup happens in this overload, so OpenIncompletePaidChecks stays
            // empty and OpenUnpaidBalance comes out zero.
            OpenIncompletePaidChecks = new List<PostedPayment>();
            // Payments are built from the supplied sessions for the business date; no shift is
            // passed here, so only the sessions, not the payments, are narrowed by the shift
            // window below.
            var allPayments = PostedPayments.GetPostedPaymentsFromSessionHash(sessions, businessDate);
            List<UserSession> todaysSessions;
            
            // The shift window is worked out the same way as in the other overload: FirstShift
            // ends one second before the second shift start, and SecondShift starts at it and
            // keeps the whole-day end.
            var startDateTime = businessDate.Date;
            var StartTime = startDateTime.AddHours(DailyManager.BusinessStartTimespan.TotalHours);
            var EndTime = StartTime.AddDays(1).AddSeconds(-1);
            switch (workShift)
            {
                case WorkShift.FirstShift:
                    startDateTime = businessDate.Date;
                    startDateTime = startDateTime.AddHours(DailyManager.SecondShiftStartTime.TotalHours);
                    EndTime = startDateTime.AddSeconds(-1);
                    break;
                case WorkShift.SecondShift:
                    startDateTime = businessDate.Date;
                    StartTime = startDateTime.AddHours(DailyManager.SecondShiftStartTime.TotalHours);
                    break;
                default:
                    break;
            }
            // The caller's list is filtered into a new list, so the supplied list itself is not
            // changed.
            todaysSessions = sessions.Where(us => us.ModifiedDate >= StartTime && us.ModifiedDate <= EndTime).ToList();
            switch (cashoutType)
            {
                // Employee filtering matches payments on UserId and keeps each session, once, that
                // holds at least one check served by the employee.
                case CashoutType.Employee:
                    if (filterId != Guid.Empty)
                    {
                        allPayments = allPayments.Where(p => p.UserId == filterId).ToList();
                        OpenIncompletePaidChecks = OpenIncompletePaidChecks.Where(p => p.UserId == filterId).ToList();
                        var ses =
                            todaysSessions.SelectMany(ts => ts.Checks, (ts, c) => new { us = ts, c = c })
                                .Where(a => a.c.ServerId == filterId)
                                .Select(a => a.us)
                                .Distinct();
                        if (ses != null)
                        {
                            todaysSessions = ses.ToList();
                        }
                    }
                    break;
                // Area filtering keeps only records whose LocationId is among the area's
                // locations.
                case CashoutType.Area:
                    if (filterId != Guid.Empty)
                    {
                        var locs = new LocationDal().SelectRecordByAreaId(filterId);
                        allPayments = allPayments.Where(p => locs.Any(l => l.LocationId == p.LocationId)).ToList();
                        OpenIncompletePaidChecks = OpenIncompletePaidChecks.Where(p => locs.Any(l => l.LocationId == p.LocationId)).ToList();
                        var ses = todaysSessions.Where(ts => locs.Any(l => l.LocationId == ts.LocationId));
                        if (ses != null)
                        {
                            todaysSessions = ses.ToList();
                        }
                    }
                    break;
                case CashoutType.House:
                    //No Filter 
                    break;
                default:
                    break;
            }
            if (todaysSessions == null)
            {
                todaysSessions = new List<UserSession>();
            }
            // From here the calculation is shared with the other overload.
            CalculateCashout(businessDate, allPayments, todaysSessions);
        }

        /// <summary>
        /// Private routine to create the cashout report data.
        /// </summary>
        /// <param name="businessDate"></param>
        /// <param name="allPayments"></param>
        /// <param name="todaysSessions"></param>
        private void CalculateCashout(DateTime businessDate, List<PostedPayment> allPayments, List<UserSession> todaysSessions)
        {
            // Sums the balances due gathered from open checks; an empty list gives zero.
            OpenUnpaidBalance = OpenIncompletePaidChecks.Sum(i => i.Payment.Amount);
            // Flattens every check in the filtered sessions and keeps those whose check
            // TransactionType is Void.
            var voidCheckList = ((from oc in todaysSessions from c in oc.Checks select new { oc, c })
                .Where(a => a.c.TransactionType == CheckTransactionType.Void)
                .Select(a => a.c)).ToList();
            // NoSaleCount is set from the number of Void-type checks found just above.
            NoSaleCount = voidCheckList.Count();
            // If allPayments is null, every payment list keeps its previous value (null on a first
            // run) and the payment totals keep theirs.
            if (allPayments != null)
            {
                // Cash counts any status except Failure, so statuses other than Success and
                // Failure are included; entries whose TransactionId is -1 are left out.
                OpenCashPaymentList = allPayments.Where(
                    ap =>
                        ap.Payment.PaymentType == PaymentType.Cash &&
                        ap.Payment.PaymentStatus != AuthorizationStatus.Failure &&
                        ap.SessionState == UserSessionState.Open && ap.TransactionId != -1).ToList();
                if (OpenCashPaymentList == null)
                {
                    OpenCashPaymentList = new List<PostedPayment>();
                }

                ClosedCashPaymentList = allPayments.Where(
                    ap =>
                        ap.Payment.PaymentType == PaymentType.Cash &&
                        ap.Payment.PaymentStatus != AuthorizationStatus.Failure &&
                        ap.SessionState == UserSessionState.Closed && ap.TransactionId != -1).ToList();
                if (ClosedCashPaymentList == null)
                {
                    ClosedCashPaymentList = new List<PostedPayment>();
                }

                // Each net figure is the Sale amounts minus the Return and Refund amounts; with
                // 100 in sales and a 15 refund, OpenTotalCash is 85. Other transaction types fall
                // into neither sum.
                var openCashSales =
                    OpenCashPaymentList.Where(cp => cp.Payment.TransactionType == TransactionType.Sale)
                        .Sum(pmt => pmt.Payment.Amount);
                var openCashReturns =
                    OpenCashPaymentList.Where(
                        cp =>
                            cp.Payment.TransactionType == TransactionType.Return ||
                            cp.Payment.TransactionType == TransactionType.Refund)
                        .Sum(pmt => pmt.Payment.Amount);
                var closedCashSales =
                    ClosedCashPaymentList.Where(cp => cp.Payment.TransactionType == TransactionType.Sale)
                        .Sum(pmt => pmt.Payment.Amount);
                var closedCashReturns =
                    ClosedCashPaymentList.Where(
                        cp =>
                            cp.Payment.TransactionType == TransactionType.Return ||
                            cp.Payment.TransactionType == TransactionType.Refund)
                        .Sum(pmt => pmt.Payment.Amount);
                OpenTotalCash = openCashSales - openCashReturns;
                ClosedTotalCash = closedCashSales - closedCashReturns;

                // Credit cards need a Success status, which is stricter than the cash rule, and
                // have no TransactionId filter.
                OpenCreditCardPaymentList = allPayments.Where(
                    ap =>
                        ap.Payment.PaymentType == PaymentType.CreditCard &&
                        ap.SessionState == UserSessionState.Open &&
                        ap.Payment.PaymentStatus == AuthorizationStatus.Success).ToList();
                if (OpenCreditCardPaymentList == null)
                {
                    OpenCreditCardPaymentList = new List<PostedPayment>();
                }

                ClosedCreditCardPaymentList = allPayments.Where(
                    ap =>
                        ap.Payment.PaymentType == PaymentType.CreditCard &&
                        ap.SessionState == UserSessionState.Closed &&
                        ap.Payment.PaymentStatus == AuthorizationStatus.Success).ToList();
                if (ClosedCreditCardPaymentList == null)
                {
                    ClosedCreditCardPaymentList = new List<PostedPayment>();
                }
                var openCreditSales =
                    OpenCreditCardPaymentList.Where(cp => cp.Payment.TransactionType == TransactionType.Sale)
                        .Sum(pmt => pmt.Payment.Amount);
                var openCreditReturns =
                    OpenCreditCardPaymentList.Where(
                        cp =>
                            cp.Payment.TransactionType == TransactionType.Return ||
                            cp.Payment.TransactionType == TransactionType.Refund)
                        .Sum(pmt => pmt.Payment.Amount);
                var closedCreditSales =
                    ClosedCreditCardPaymentList.Where(cp => cp.Payment.TransactionType == TransactionType.Sale)
                        .Sum(pmt => pmt.Payment.Amount);
                var closedCreditReturns =
                    ClosedCreditCardPaymentList.Where(
                        cp =>
                            cp.Payment.TransactionType == TransactionType.Return ||
                            cp.Payment.TransactionType == TransactionType.Refund)
                        .Sum(pmt => pmt.Payment.Amount);
                OpenTotalCreditCard = openCreditSales - openCreditReturns;
                ClosedTotalCreditCard = closedCreditSales - closedCreditReturns;

                // Tips are netted the same way as amounts, using TipAmount over the same two
                // credit card lists, so a refunded sale with a 5 tip and a 5 tip refund nets to
                // zero.
                var openCreditTipSales =
                   OpenCreditCardPaymentList.Where(cp => cp.Payment.TransactionType == TransactionType.Sale)
                       .Sum(pmt => pmt.Payment.TipAmount);
                var openCreditTipReturns =
                    OpenCreditCardPaymentList.Where(
                        cp =>
                            cp.Payment.TransactionType == TransactionType.Return ||
                            cp.Payment.TransactionType == TransactionType.Refund)
                        .Sum(pmt => pmt.Payment.TipAmount);
                var closedCreditTipSales =
                    ClosedCreditCardPaymentList.Where(cp => cp.Payment.TransactionType == TransactionType.Sale)
                        .Sum(pmt => pmt.Payment.TipAmount);
                var closedCreditTipReturns =
                    ClosedCreditCardPaymentList.Where(
                        cp =>
                            cp.Payment.TransactionType == TransactionType.Return ||
                            cp.Payment.TransactionType == TransactionType.Refund)
                        .Sum(pmt => pmt.Payment.TipAmount);
                OpenTotalCreditCardTips = openCreditTipSales - openCreditTipReturns;
                ClosedTotalCreditCardTips = closedCreditTipSales - closedCreditTipReturns;


                // Only successful Sale transactions are kept for gift cards, so the gift totals
                // come out as plain sums of sale amounts.
                OpenGiftCardPaymentList = allPayments.Where(
                   ap =>
                       ap.Payment.PaymentType == PaymentType.GiftCard &&
                       ap.Payment.PaymentStatus == AuthorizationStatus.Success &&
                       ap.Payment.TransactionType == TransactionType.Sale &&
                       ap.SessionState == UserSessionState.Open
                       && ap.TransactionId != -1).ToList();
                if (OpenGiftCardPaymentList == null)
                {
                    OpenGiftCardPaymentList = new List<PostedPayment>();
                }

                ClosedGiftCardPaymentList = allPayments.Where(
                    ap =>
                        ap.Payment.PaymentType == PaymentType.GiftCard &&
                        ap.Payment.PaymentStatus == AuthorizationStatus.Success &&
                        ap.Payment.TransactionType == TransactionType.Sale &&
                        ap.SessionState == UserSessionState.Closed
                        && ap.TransactionId != -1).ToList();
                if (ClosedGiftCardPaymentList == null)
                {
                    ClosedGiftCardPaymentList = new List<PostedPayment>();
                }
                var openGiftSales =
                    OpenGiftCardPaymentList.Where(cp => cp.Payment.TransactionType == TransactionType.Sale)
                        .Sum(pmt => pmt.Payment.Amount);
                var openGiftReturns =
                    OpenGiftCardPaymentList.Where(
                        cp =>
                            cp.Payment.TransactionType == TransactionType.Return ||
                            cp.Payment.TransactionType == TransactionType.Refund)
                        .Sum(pmt => pmt.Payment.Amount);
                var closedGiftSales =
                    ClosedGiftCardPaymentList.Where(cp => cp.Payment.TransactionType == TransactionType.Sale)
                        .Sum(pmt => pmt.Payment.Amount);
                var closedGiftReturns =
                    ClosedGiftCardPaymentList.Where(
                        cp =>
                            cp.Payment.TransactionType == TransactionType.Return ||
                            cp.Payment.TransactionType == TransactionType.Refund)
                        .Sum(pmt => pmt.Payment.Amount);
                OpenTotalGiftCard = openGiftSales - openGiftReturns;
                ClosedTotalGiftCard = closedGiftSales - closedGiftReturns;
            }

            //calculate comps, discounts, voids
            var voidreasons = _configuration.Definitions.AdjustmentReasonsByType[AdjustmentType.Void]
                .Select(a => a.AdjustmentReasonId).ToHashSet();
            var compreasons = _configuration.Definitions.AdjustmentReasonsByType[AdjustmentType.Comp]
                .Select(a => a.AdjustmentReasonId).ToHashSet();
            var discountreasons = _configuration.Definitions.AdjustmentReasonsByType[AdjustmentType.Discount]
                .Select(a => a.AdjustmentReasonId).ToHashSet();

            // Open checks for the discount totals come from the daily manager by date, while open
            // voids and comps use the checks in the filtered open sessions.
            var openchecks = _dailyManager.GetChecksByBusinessDate(businessDate.Date);
            var closedchecks = new List<Check>();
            // Checks are flattened from closed sessions here and from open sessions in the next
            // loop; a session with any other state adds to neither.
            foreach (var checkList in todaysSessions.Where(ls => ls.SessionState == UserSessionState.Closed).Select(ls => ls.Checks))
            {
                closedchecks.AddRange(checkList.ToList().ToArray());
            }
            var opencloseList = new List<Check>();
            foreach (var checkList in todaysSessions.Where(ls => ls.SessionState == UserSessionState.Open).Select(ls => ls.Checks))
            {
                opencloseList.AddRange(checkList.ToList().ToArray());
            }

            // A check-level void counts the whole check SubTotal; the same check can also appear
            // in the comp or discount lists if it carries those reasons too.
            var openvoidedchecks = ChecksFilteredByReason(opencloseList, voidreasons);
            OpenTotalVoids = openvoidedchecks.Sum(c => c.SubTotal);
            var closedvoidedchecks = ChecksFilteredByReason(closedchecks, voidreasons);
            ClosedTotalVoids = closedvoidedchecks.Sum(c => c.SubTotal);

            var opencompedchecks = ChecksFilteredByReason(opencloseList, compreasons);
            OpenTotalComps = opencompedchecks.Sum(c => c.SubTotal);
            var closedcompedchecks = ChecksFilteredByReason(closedchecks, compreasons);
            ClosedTotalComps = closedcompedchecks.Sum(c => c.SubTotal);

            //we only want the amount of the comp/void and not the whole check as in SubTotal

            var compvoid = 0m;
            // Items carrying a void reason on a comped check move from comps to voids; a comped
            // check with SubTotal 40 holding a voided item priced 10 adds 30 to comps and 10 to
            // voids.
            foreach (var c in opencompedchecks)
            {
                compvoid += c.OrderItems.Where(
                   ch => ch.OrderItemAdjustments != null &&
                         ch.OrderItemAdjustments.Any(oia => voidreasons.Contains(oia.AdjustmentReasonId))).Sum(oi => oi.Price);
            }
            OpenTotalComps -= compvoid;
            OpenTotalVoids += compvoid;

            compvoid = 0m;
            foreach (var c in closedcompedchecks)
            {
                compvoid += c.OrderItems.Where(
                   ch => ch.OrderItemAdjustments != null &&
                         ch.OrderItemAdjustments.Any(oia => voidreasons.Contains(oia.AdjustmentReasonId))).Sum(oi => oi.Price);
            }
            ClosedTotalComps -= compvoid;
            ClosedTotalVoids += compvoid;

            //we only want the amount of the void and not the whole check as in SubTotal
            var openvoided = ChecksFilteredByReason(openchecks, discountreasons);
            OpenTotalDiscounts = openvoided.Sum(c => c.SubTotal - c.ExtendedSubTotal);

            var closedvoided = ChecksFilteredByReason(closedchecks, discountreasons);
            ClosedTotalDiscounts = closedvoided.Sum(c => c.SubTotal - c.ExtendedSubTotal);

            // Voided items on discounted checks are added to voids at full price, and the discount
            // total is left as it is.
            var discountvoids = 0m;
            foreach (var c in openvoided)
                discountvoids += c.OrderItems.Where(ch => ch.OrderItemAdjustments != null && ch.OrderItemAdjustments.Any(oia => voidreasons.Contains(oia.AdjustmentReasonId))).Sum(oi => oi.Price);
            OpenTotalVoids += discountvoids;
            discountvoids = 0m;
            foreach (var c in closedvoided)
                discountvoids += c.OrderItems.Where(ch => ch.OrderItemAdjustments != null && ch.OrderItemAdjustments.Any(oia => voidreasons.Contains(oia.AdjustmentReasonId))).Sum(oi => oi.Price);
            ClosedTotalVoids += discountvoids;

            //Extend the open and closed comps and discounts to include single items that have discounts and comps.
            var openonly = new List<Check>();
            var closedonly = new List<Check>();

            // Matching is by CheckId, and the open discount list used here was built from the
            // daily manager's checks rather than the session checks.
            foreach (
                Check c in opencloseList.Where(c => !openvoidedchecks.Any(v => v.CheckId == c.CheckId) && !opencompedchecks.Any(cc => cc.CheckId == c.CheckId) && !openvoided.Any(dc => dc.CheckId == c.CheckId)))
            {
                openonly.Add(c);
            }

            foreach (var c in openonly)
            {
                // Void and comp items count at full Price and discount items at Price minus
                // ExtendedPrice; an item priced 12 with ExtendedPrice 9 adds 3. An item with
                // several matching reasons counts in each total.
                OpenTotalVoids += c.OrderItems.Where(
                    ch => ch.OrderItemAdjustments != null &&
                          ch.OrderItemAdjustments.Any(oia => voidreasons.Contains(oia.AdjustmentReasonId))).Sum(oi => oi.Price);
                OpenTotalComps += c.OrderItems.Where(
                    ch => ch.OrderItemAdjustments != null &&
                          ch.OrderItemAdjustments.Any(oia => compreasons.Contains(oia.AdjustmentReasonId))).Sum(oi => oi.Price);
                OpenTotalDiscounts += c.OrderItems.Where(
                    ch => ch.OrderItemAdjustments != null &&
                          ch.OrderItemAdjustments.Any(oia => discountreasons.Contains(oia.AdjustmentReasonId))).Sum(
                        oi => oi.Price - oi.ExtendedPrice);
            }

            // Closed checks without check-level reasons are handled the same way as the open ones
            // above.
            foreach (
                Check c in closedchecks.Where(c => !closedvoidedchecks.Any(v => v.CheckId == c.CheckId) && !closedcompedchecks.Any(cc => cc.CheckId == c.CheckId) && !closedvoided.Any(dc => dc.CheckId == c.CheckId)))
            {
                closedonly.Add(c);
            }

            // Adds the item-level voids, comps and discounts of the closed checks to the closed
            // totals, using the same price rules as for open checks.
            foreach (var c in closedonly)
            {
                ClosedTotalVoids += c.OrderItems.Where(
                    ch => ch.OrderItemAdjustments != null &&
                          ch.OrderItemAdjustments.Any(oia => voidreasons.Contains(oia.AdjustmentReasonId))).Sum(oi => oi.Price);
                ClosedTotalComps += c.OrderItems.Where(
                    ch => ch.OrderItemAdjustments != null &&
                          ch.OrderItemAdjustments.Any(oia => compreasons.Contains(oia.AdjustmentReasonId))).Sum(oi => oi.Price);
                ClosedTotalDiscounts += c.OrderItems.Where(
                    ch => ch.OrderItemAdjustments != null &&
                          ch.OrderItemAdjustments.Any(oia => discountreasons.Contains(oia.AdjustmentReasonId))).Sum(
                        oi => oi.Price - oi.ExtendedPrice);
            }
		}
		
        /// <summary>
        /// Extracts the list of Checks with Check Adjustments that have an AdjustmentId in the list supplied.
        /// </summary>
        /// <param name="checks"></param>
        /// <param name="adjustmentReasonIds"></param>
        /// <returns></returns>
        private List<Check> ChecksFilteredByReason(List<Check> checks, HashSet<Guid> adjustmentReasonIds)
        {
            // Returns a new list, empty when nothing matches, so callers can sum it without a null
            // check.
            var alteredlist = new List<Check>();

            //Get all Open or closed Checks that have been adjusted by this reason.
            var filteredlist =
                checks.Where(
                        c =>
                            c.CheckAdjustments != null &&
                            c.CheckAdjustments.Any(adj => adjustmentReasonIds.Contains(adj.AdjustmentReasonId)));
            if (filteredlist != null && filteredlist.Any())
            {
                alteredlist = filteredlist.ToList();
            }
            return alteredlist;
        }
        /// <summary>
        /// CashoutType by filter
        /// </summary>
        public enum CashoutType
        {
            /// <summary>
            /// Employee narrows by the user id passed as filterId, Area narrows by an area id, and
            /// House applies no filter.
            /// </summary>
            Employee,
            Area,
            House,
            /// <summary>
            /// EmployeeCashSummary has its own value and falls into the default branch of each
            /// switch, so no filter is applied.
            /// </summary>
            EmployeeCashSummary,
            /// <summary>
            /// Server and HouseCashSummary share the values of Employee and House, so each switch
            /// treats them exactly like those members.
            /// </summary>
            Server = Employee,
            HouseCashSummary = House
        }

    }
}
