/*
 * Collects cashouts, accepting each CashoutId once, and reports their tip share totals overall,
 * per job and per user. Each accepted cashout goes into a flat list and into two Guid-keyed
 * indexes, so all three views hold the same items. The totals are recomputed from these
 * collections on every property read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CyvoFen.Reporting.BI.DTO.TimeClock.Cashout;
using CyvoFen.Reporting.BI.DTO.TimeClock.Cashout;
using CyvoFen.Reporting.BI.Interfaces;

namespace CyvoFen.Reporting.BI.Classes
{
    class CashoutProcessor : ICashoutProcessor
    {
        private readonly Dictionary<Guid, List<Cashout>> _cashoutsByUserId = new Dictionary<Guid, List<Cashout>>();
        private readonly Dictionary<Guid, List<Cashout>> _cashoutsByJobId = new Dictionary<Guid, List<Cashout>>();
        private readonly List<Cashout> _cashouts = new List<Cashout>();

        public void AddCashout(Cashout cashout)
        {
            // This scans every cashout added so far, so adding n cashouts costs O(n²) comparisons.
            // A repeated CashoutId throws before any of the three collections change.
            if (_cashouts.Count(o => o.CashoutId == cashout.CashoutId) > 0)
            {
                throw new Exception("Cashout already exists, cannot be added twice.");
            }

            _cashouts.Add(cashout);

            AddCashoutForUser(cashout);
            AddCashoutForJob(cashout);
        }

        /// <summary>
        /// Items are added in sequence order with no rollback: if the third item is a duplicate,
        /// the first two stay added and the exception stops the rest.
        /// </summary>
        public void AddCashouts(IEnumerable<Cashout> cashouts)
        {
            foreach (var cashout in cashouts)
            {
                if (_cashouts.Count(o => o.CashoutId == cashout.CashoutId) > 0)
                {
                    throw new Exception("One or more of the cashouts already exists, cannot be added twice.");
                }

                AddCashout(cashout);
            }
        }

        private void AddCashoutForUser(Cashout cashout)
        {
            // The user's list is created on first sight, so every key in the index maps to at
            // least one cashout.
            if (!_cashoutsByUserId.ContainsKey(cashout.UserId))
            {
                _cashoutsByUserId.Add(cashout.UserId, new List<Cashout>());
            }

            _cashoutsByUserId[cashout.UserId].Add(cashout);
        }

        private void AddCashoutForJob(Cashout cashout)
        {
            if (!_cashoutsByJobId.ContainsKey(cashout.JobId))
            {
                _cashoutsByJobId.Add(cashout.JobId, new List<Cashout>());
            }

            _cashoutsByJobId[cashout.JobId].Add(cashout);
        }

        public IEnumerable<Cashout> Cashouts
        {
            get { return _cashouts; }
        }

        public decimal TipShareAmount
        {
            get { return _cashouts.Sum(o => o.TipShareAmount); }
        }

        public Dictionary<Guid, decimal> TipShareAmountByJobId
        {
            // Each read builds a new dictionary. For example, two cashouts on one job with tip
            // shares 3.00 and 4.50 give that job 7.50, and a job with no cashouts has no key.
            get { return _cashoutsByJobId.ToDictionary(dict => dict.Key, dict => dict.Value.Sum(o => o.TipShareAmount)); }
        }

        public Dictionary<Guid, decimal> TipShareAmountByUserId
        {
            get { return _cashoutsByUserId.ToDictionary(dict => dict.Key, dict => dict.Value.Sum(o => o.TipShareAmount)); }
        }
    }
}
