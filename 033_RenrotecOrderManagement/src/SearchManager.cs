/*
 * Looks up sessions and checks through a session manager obtained on demand.
 * FindSessionBySessionId probes the stores in a fixed order and reports which one held the
 * session. The instance methods filter sessions and checks with the CheckSearchCriteria given at
 * construction. MatchesSession and MatchesCheck each turn the criteria that are set into a list of
 * results, which Matches combines according to MatchAny. ToCheckResult flattens a session and a
 * check into a result row, shared by the check search and the card-payment listing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using Renrotec.Common.Session;
using Renrotec.DAL.DTO.Payments;
using Renrotec.OrderManagement.Data;
using Renrotec.OrderManagement.Data.SearchResults;
using Renrotec.SessionManagement;
using UserSession = Renrotec.Common.Session.UserSession;
using SessionStore = Renrotec.OrderManagement.Data.SessionStore;

namespace Renrotec.OrderManagement
{
    /// <summary>
    /// Finds sessions and checks in the session manager's stores (active, parked, pre-order and
    /// archived sessions), by session id, by parked handling or by check search criteria.
    /// </summary>
    public class SearchManager
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(SearchManager));

        /// <summary>
        /// Read by every filter; the parameterless constructor supplies a fresh
        /// CheckSearchCriteria.
        /// </summary>
        private readonly CheckSearchCriteria _searchCriteria;

        public SearchManager()
            : this(new CheckSearchCriteria())
        {
        }

        public SearchManager(CheckSearchCriteria searchCriteria)
        {
            _searchCriteria = searchCriteria;
        }

        /// <summary>
        /// Calls SessionManager.CreateInstance on every read; FindSessionBySessionId reads it once
        /// so that all its probes go to one manager.
        /// </summary>
        private static ISessionManager Sessions => SessionManager.CreateInstance();

        public static FoundSessionResult FindSessionBySessionId(Guid sessionId, bool includeArchive)
        {
            var sessions = Sessions;
            // The first store holding the id wins, in the order active, parked, pre-order, then
            // archived when includeArchive is set; a session found active is never reported from a
            // later store.
            var session = sessions.GetUserSessions(false, false, true).FirstOrDefault(s => s.SessionId == sessionId);
            if (session != null)
            {
                return new FoundSessionResult { SessionStore = SessionStore.Active, UserSession = session };
            }

            session = sessions.GetParkedUserSession(sessionId);
            if (session != null)
            {
                return new FoundSessionResult { SessionStore = SessionStore.Parked, UserSession = session };
            }

            session = sessions.GetPreOrderSessionBySessionId(sessionId);
            if (session != null)
            {
                return new FoundSessionResult { SessionStore = SessionStore.PreOrder, UserSession = session };
            }

            if (includeArchive)
            {
                session = sessions.GetAllSessions(true).FirstOrDefault(s => s.SessionId == sessionId);
                if (session != null)
                {
                    return new FoundSessionResult { SessionStore = SessionStore.Closed, UserSession = session };
                }
            }

            Log.DebugFormat("Session {0} not found", sessionId);
            // No UserSession is set when the id is in none of the stores searched, so callers
            // check SessionStore before using it.
            return new FoundSessionResult { SessionStore = SessionStore.Unknown };
        }

        public List<UserSession> GetParkedUserSessionsBySessionHandling(UserSessionHandling sessionHandling, bool isTraining)
        {
            // The handling is wrapped in a one-element list; training and live sessions are then
            // separated by IsTraining.
            return Sessions.GetParkedSessionsByHandling(new List<UserSessionHandling> { sessionHandling })
                .Where(s => s.IsTraining == isTraining)
                .ToList();
        }

        public List<CheckResult> SearchChecks(bool isTraining)
        {
            // A session must pass the session criteria and each returned check the check criteria;
            // MatchAny works within each group, not across them. Rows are ordered by check number,
            // and a check without a number sorts as 0, ahead of numbered ones.
            return Sessions.GetUserSessions(true, true, isTraining)
                .Where(s => s.IsTraining == isTraining && MatchesSession(s))
                .SelectMany(s => s.Checks.Where(MatchesCheck).Select(c => ToCheckResult<CheckResult>(s, c)))
                .OrderBy(r => r.CheckNumber)
                .ToList();
        }

        /// <summary>
        /// Checks of the active sessions that hold a card payment, not voided, on which a tip can
        /// still be entered.
        /// </summary>
        public List<CheckPayment> GetTippableCheckPayments()
        {
            // A check appears once however many card payments it holds, as long as at least one of
            // them is not voided. Payment amounts and tips in the row then sum all non-voided
            // payments, card or not.
            return Sessions.GetUserSessions(false, false, false)
                .SelectMany(s => s.Checks
                    .Where(c => c.AppliedPayments != null && c.AppliedPayments.Any(p => !p.Voided && p.PaymentType == PaymentType.CreditCard))
                    .Select(c => ToCheckResult<CheckPayment>(s, c)))
                .ToList();
        }

        private bool MatchesSession(UserSession session)
        {
            var matches = new List<bool>();
            if (_searchCriteria.SessionStates != null && _searchCriteria.SessionStates.Count > 0)
            {
                // A criterion takes part only when it is set; an empty list counts as unset.
                matches.Add(_searchCriteria.SessionStatesEnum.Contains(session.SessionState));
            }
            if (_searchCriteria.SessionHandling != null && _searchCriteria.SessionHandling.Count > 0)
            {
                matches.Add(_searchCriteria.SessionHandling.Contains((int)session.SessionHandling));
            }
            return Matches(matches);
        }

        private bool MatchesCheck(Check check)
        {
            var matches = new List<bool>();
            if (!string.IsNullOrEmpty(_searchCriteria.CheckNumber))
            {
                // Compared as text, so criterion "15" matches check 15 but "015" does not; a check
                // without a number never matches.
                matches.Add(check.CheckNumber.HasValue && check.CheckNumber.Value.ToString() == _searchCriteria.CheckNumber);
            }
            if (_searchCriteria.OrderTypes != null && _searchCriteria.OrderTypes.Count > 0)
            {
                matches.Add(_searchCriteria.OrderTypes.Contains((int)check.OrderType));
            }
            if (_searchCriteria.StartDateTime.HasValue || _searchCriteria.EndDateTime.HasValue)
            {
                var when = check.OpenDateTime;
                // Both bounds are inclusive and either may be missing; a check with no open time
                // fails whenever any bound is set.
                matches.Add(when.HasValue
                            && (!_searchCriteria.StartDateTime.HasValue || when.Value >= _searchCriteria.StartDateTime.Value)
                            && (!_searchCriteria.EndDateTime.HasValue || when.Value <= _searchCriteria.EndDateTime.Value));
            }
            if (_searchCriteria.ApproximateAmount.HasValue)
            {
                // Strictly within one unit either way: 20.00 matches totals above 19.00 and below
                // 21.00, but not 19.00 or 21.00 themselves.
                matches.Add(Math.Abs(check.Total - _searchCriteria.ApproximateAmount.Value) < 1m);
            }
            return Matches(matches);
        }

        private bool Matches(List<bool> matches)
        {
            // With no criteria set, every session or check matches.
            if (matches.Count == 0)
            {
                return true;
            }
            // Example: check number "15" and order type 2 tested against check 15 of type 3 give
            // [true, false]. That is false when all must hold and true with MatchAny.
            return _searchCriteria.MatchAny ? matches.Any(m => m) : matches.All(m => m);
        }

        private static T ToCheckResult<T>(UserSession session, Check check) where T : CheckResult, new()
        {
            // SearchMatchedDateTime is the local time of the search. Payments total Tender minus
            // ChangeDue over non-voided payments, so a 50.00 tender with 12.50 change adds 37.50.
            // With no payment list, both the total and the tip are 0.
            return new T
            {
                CheckId = check.CheckId,
                CustomerId = check.CustomerId,
                CheckNumber = check.CheckNumber.GetValueOrDefault(),
                OrderType = (int)check.OrderType,
                SearchMatchedDateTime = DateTime.Now,
                BusinessDate = check.BusinessDate,
                PickUpTime = check.PickupTime,
                PrintDateTime = check.PrintDateTime,
                OpenDateTime = check.OpenDateTime,
                CloseDateTime = check.CloseDateTime,
                TotalTax = check.Tax,
                TotalExtendedPrice = check.SubTotal,
                TotalPaymentAmount = check.AppliedPayments?.Where(p => !p.Voided).Sum(p => p.Tender - p.ChangeDue) ?? 0m,
                Tip = check.AppliedPayments?.Where(p => !p.Voided).Sum(p => p.TipAmount) ?? 0m,
                GuestName = check.GuestName,
                Memo = check.Memo,
                IsTraining = session.IsTraining
            };
        }
    }
}
