/*
 * Sorts paid-out records by reason into starting banks, cash drops, cash deposits and all others,
 * and reports a sum for each group and for each reason. Routing happens once in AddPaidout, which
 * also indexes every record by reason. As a result, the per-reason totals cover all four groups
 * while PaidOuts covers only the others. A PaymentId is accepted once across all groups, and every
 * total is recomputed on each read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CyvoFen.Reporting.BI.DTO.Sales.Payments;
using CyvoFen.Reporting.BI.Interfaces;

namespace CyvoFen.Reporting.BI.Classes
{
    public class PaidoutProcessor : IPaidoutProcessor
    {
        private readonly Dictionary<Guid, List<PaidOut>> _paidoutsByReasonId = new Dictionary<Guid, List<PaidOut>>();
        private readonly List<PaidOut> _paidouts = new List<PaidOut>();
        private readonly List<PaidOut> _startingBanks = new List<PaidOut>();
        private readonly List<PaidOut> _cashDrops = new List<PaidOut>();
        private readonly List<PaidOut> _cashDeposits = new List<PaidOut>();

        /// <summary>
        /// These fixed reason ids divert a record out of the general list. Any other reason id,
        /// including one never seen before, lands in _paidouts.
        /// </summary>
        public static class PaidOutReasonsInternal
        {
            public static readonly Guid StartingBank = new Guid("853d9668-57c4-4ecb-a8ba-30b249a991ef");
            public static readonly Guid CashDrop = new Guid("4b012690-4d7a-4c3b-8990-72aef18aa95e");
            public static readonly Guid CashDeposit = new Guid("4aadad69-abad-41b0-bb2d-ebb88ab271e6");
        }

        public void AddPaidout(PaidOut paidOut)
        {
            // All four lists are searched, so a PaymentId cannot appear under two groups. A repeat
            // throws before anything is stored.
            if (_paidouts.Concat(_startingBanks).Concat(_cashDrops).Concat(_cashDeposits).Count(o => o.PaymentId == paidOut.PaymentId) > 0)
            {
                throw new Exception("Paidout already exists, cannot be added twice.");
            }

            if (paidOut.PaidOutReasonId == PaidOutReasonsInternal.StartingBank)
            {
                _startingBanks.Add(paidOut);
            }
            else if (paidOut.PaidOutReasonId == PaidOutReasonsInternal.CashDrop)
            {
                _cashDrops.Add(paidOut);
            }
            else if (paidOut.PaidOutReasonId == PaidOutReasonsInternal.CashDeposit)
            {
                _cashDeposits.Add(paidOut);
            }
            else
            {
                _paidouts.Add(paidOut);
            }

            AddPaidoutForReason(paidOut);
        }

        public void AddPaidouts(IEnumerable<PaidOut> paidOuts)
        {
            foreach (var paidOut in paidOuts)
            {
                // This check looks only at _paidouts, but AddPaidout repeats it across all four
                // lists, so a repeated starting bank still throws. Records before the duplicate
                // stay added.
                if (_paidouts.Count(o => o.PaymentId == paidOut.PaymentId) > 0)
                {
                    throw new Exception("One or more of the paidouts already exists, cannot be added twice.");
                }

                AddPaidout(paidOut);
            }
        }

        private void AddPaidoutForReason(PaidOut paidOut)
        {
            if (!_paidoutsByReasonId.ContainsKey(paidOut.PaidOutReasonId))
            {
                _paidoutsByReasonId.Add(paidOut.PaidOutReasonId, new List<PaidOut>());
            }

            _paidoutsByReasonId[paidOut.PaidOutReasonId].Add(paidOut);
        }

        public IEnumerable<PaidOut> PaidOuts
        {
            get { return _paidouts; }
        }

        public decimal PaidInsPaidOuts
        {
            get { return _paidouts.Sum(o => o.Amount); }
        }

        public decimal StartingBanks
        {
            get { return _startingBanks.Sum(o => o.Amount); }
        }

        public decimal CashDrops
        {
            get { return _cashDrops.Sum(o => o.Amount); }
        }

        public decimal CashDeposits
        {
            get { return _cashDeposits.Sum(o => o.Amount); }
        }

        public Dictionary<Guid, decimal> TotalsByPaidoutReasonId
        {
            get
            {
                // The three special reasons also appear as keys. For example, a 20.00 other
                // paid-out, a 100.00 cash drop and a 50.00 deposit give three entries, while
                // PaidInsPaidOuts is 20.00.
                return _paidoutsByReasonId.ToDictionary(dict => dict.Key, dict => dict.Value.Sum(o => o.Amount));
            }
        }

        public decimal TotalDeposits
        {
            get
            {
                // Starting banks are left out; with the example above this returns 150.00.
                return CashDrops + CashDeposits;
            }
        }
    }
}
