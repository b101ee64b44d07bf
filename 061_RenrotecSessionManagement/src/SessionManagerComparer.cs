/*
 * Decides whether two SessionManager instances hold the same session state, logging each
 * difference it finds instead of stopping silently. Equals handles the null cases, then runs three
 * independent checks. The first compares the six hashtables of each session store by key set. The
 * second compares user sessions by count and SessionId. The third compares paid-outs by count and
 * PaymentId. Values inside the tables and sessions are never compared. Any exception during the
 * checks is logged and counted as "not equal".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using Renrotec.Common.Session;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.Payments;

namespace Renrotec.SessionManagement
{
    internal class SessionManagerComparer : IEqualityComparer<SessionManager>
    {
        private static readonly ILog Log = LogManager.GetLogger("Science");

        public bool Equals(SessionManager x, SessionManager y)
        {
            var result = true;



            // Two nulls are equal and one null is unequal, so the checks below always get two
            // non-null managers.
            if (x != null && y == null)
            {
                return false;
            }
            if (x == null && y != null)
            {
                return false;
            }
            if (x == null && y == null)
            {
                return true;
            }



            try
            {
                // The non-short-circuit & runs all three checks even after one fails, so every
                // kind of mismatch is logged in a single call. Result starts as true, so it does
                // not affect the outcome.
                return result
                    & this.SessionStoresMatch(x, y)
                    & this.UserSessionsMatch(x, y)
                    & this.PaidOutsMatch(x, y);
            }
            catch (Exception e)
            {
                // Exceptions are not rethrown. A failing cast in ToDictionary or a missing store
                // ends up here and makes the managers compare unequal.
                Log.Error("Exception thrown", e);
                return false;
            }
        }

        private bool UserSessionsMatch(SessionManager x, SessionManager y)
        {
            var xSessions = x.GetAllSessions();
            var ySessions = y.GetAllSessions();

            // Are there the same number of UserSessions
            if (xSessions.Count != ySessions.Count)
            {
                Log.ErrorFormat("Number of sessions do not match. X = {0}, Y = {1}", xSessions.Count, ySessions.Count);
                return false;
            }

            // Except works on sets, so duplicate SessionIds on one side count once. Checking both
            // directions catches ids present on only one side even when the counts agree.
            var xSessionIds = xSessions.Select(s => s.SessionId).ToList();
            var ySessionIds = ySessions.Select(s => s.SessionId).ToList();
            var userSessionIdsMissingFromY = xSessionIds.Except(ySessionIds).ToList();
            var userSessionIdsMissingFromX = ySessionIds.Except(xSessionIds).ToList();

            // Do they have the same SessionIds
            if (userSessionIdsMissingFromY.Any())
            {
                Log.ErrorFormat("UserSessionIds missing = {0}", string.Join(", ", userSessionIdsMissingFromY.Select(g => g.ToString())));
                return false;
            }
            if (userSessionIdsMissingFromX.Any())
            {
                Log.ErrorFormat("UserSessionIds missing = {0}", string.Join(", ", userSessionIdsMissingFromX.Select(g => g.ToString())));
                return false;
            }

            var xOrderItems = xSessions.SelectMany(s => s.Checks).SelectMany(c => c.OrderItems).ToList();
            var yOrderItems = ySessions.SelectMany(s => s.Checks).SelectMany(c => c.OrderItems).ToList();

            return true;
        }

        private bool SessionStoresMatch(SessionManager x, SessionManager y)
        {
            var xstore = x._sessionStore;
            var ystore = y._sessionStore;

            // This fails only when exactly one store is null. Both being null passes through to
            // the dereferences below.
            if ((xstore == null) != (ystore == null))
            {
                Log.Error("One session store is null and the other isn't");
                return false;
            }

            // The tables are checked in a fixed order, and the first one whose key sets differ is
            // logged and ends the comparison.
            if (!this.HashtablesAreIdentical<Guid, SessionObject>(xstore.SessionObjects, ystore.SessionObjects))
            {
                Log.Error("_sessionObjects hashtables are not identical");
                return false;
            }
            if (!this.HashtablesAreIdentical<Guid, UserSession>(xstore.ArchiveSessions, ystore.ArchiveSessions))
            {
                Log.Error("_archiveSession hashtables are not identical");
                return false;
            }
            if (!this.HashtablesAreIdentical<Guid, Guid>(xstore._locationSessions, ystore._locationSessions))
            {
                Log.Error("_locationSessions hashtables are not identical");
                return false;
            }
            if (!this.HashtablesAreIdentical<Guid, PaidOut>(xstore._paidOuts, ystore._paidOuts))
            {
                Log.Error("_paidOuts hashtables are not identical");
                return false;
            }
            if (!this.HashtablesAreIdentical<Guid, UserSession>(xstore.ParkedSessions, ystore.ParkedSessions))
            {
                Log.Error("_parkedSessions hashtables are not identical");
                return false;
            }
            if (!this.HashtablesAreIdentical<Guid, UserSession>(xstore.PreOrderSessions, ystore.PreOrderSessions))
            {
                Log.Error("_preorderSessions hashtables are not identical");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Compares only key sets. Two tables with identical keys but different values count as
        /// identical.
        /// </summary>
        private bool HashtablesAreIdentical<TKey, TValue>(System.Collections.Hashtable x, System.Collections.Hashtable y)
        {
            if (x == null && y == null)
            {
                return true;
            }
            if (x == null || y == null)
            {
                Log.Error("One Hashtable is null");
                return false;
            }

            var xdict = this.ToDictionary<TKey, TValue>(x);
            var ydict = this.ToDictionary<TKey, TValue>(y);

            // This mismatch is only logged. Because dictionary keys are unique, differing counts
            // also mean differing key sets, so the symmetric-difference test below still returns
            // false.
            if (xdict.Count != ydict.Count)
            {
                Log.ErrorFormat("Hashtable counts are not identical. X = {0}, Y = {1}", xdict.Count, ydict.Count);
            }

            // Keys that are in the union but not the intersection form the symmetric difference.
            // For example, x keys {A,B} and y keys {B,C} give union {A,B,C}, intersection {B} and
            // unique {A,C}, a count of 2, so the result is false.
            var concatIDs = xdict.Keys.Union(ydict.Keys);
            var intersectIDs = xdict.Keys.Intersect(ydict.Keys);
            var uniqueIDs = concatIDs.Except(intersectIDs).ToList();

            if (uniqueIDs.Any())
            {
                Log.ErrorFormat("Unique snowflakes found in one Hashtable. Snowflake Count = {0}", uniqueIDs.Count);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Every key and value is cast directly. A key or value of the wrong type throws
        /// InvalidCastException, which Equals catches.
        /// </summary>
        private Dictionary<TKey, TValue> ToDictionary<TKey, TValue>(System.Collections.Hashtable ht)
        {
            var dict = new Dictionary<TKey, TValue>();
            foreach (var key in ht.Keys)
            {
                var typedKey = (TKey)key;
                var typedValue = (TValue)ht[key];
                dict.Add(typedKey, typedValue);
            }
            return dict;
        }

        private bool PaidOutsMatch(SessionManager x, SessionManager y)
        {
            var xPaidOuts = x.GetPaidOuts();
            var yPaidOuts = y.GetPaidOuts();

            // Are there the same number of PaidOuts
            if (xPaidOuts.Count != yPaidOuts.Count)
            {
                Log.ErrorFormat("Number of paidouts do not match. X = {0}, Y = {1}", xPaidOuts.Count, yPaidOuts.Count);
                return false;
            }

            // Like UserSessionsMatch, this uses count first, then the PaymentId set difference in
            // both directions.
            var xPaymentIds = xPaidOuts.Select(p => p.PaymentId).ToList();
            var yPaymentIds = yPaidOuts.Select(p => p.PaymentId).ToList();
            var paymentIdsMissingFromY = xPaymentIds.Except(yPaymentIds).ToList();
            var paymentIdsMissingFromX = yPaymentIds.Except(xPaymentIds).ToList();

            // Do they have the same PaymentIds
            if (paymentIdsMissingFromY.Any())
            {
                Log.ErrorFormat("PaidOut PaymentIds missing = {0}", string.Join(", ", paymentIdsMissingFromY.Select(p => p.ToString())));
                return false;
            }
            if (paymentIdsMissingFromX.Any())
            {
                Log.ErrorFormat("PaidOut PaymentIds missing = {0}", string.Join(", ", paymentIdsMissingFromX.Select(p => p.ToString())));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns the manager's own hash code. It is not derived from any of the state compared in
        /// Equals.
        /// </summary>
        public int GetHashCode(SessionManager obj)
        {
            return obj.GetHashCode();
        }
    }
}
