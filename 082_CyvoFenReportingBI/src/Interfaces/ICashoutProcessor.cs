/*
 * Internal, because it has no access modifier. Collects cashouts one at a time or in batches, and
 * exposes a tip-share total and a per-user split.
 */
using System;
using System.Collections.Generic;
using CyvoFen.Reporting.BI.DTO.TimeClock.Cashout;

namespace CyvoFen.Reporting.BI.Interfaces
{
    interface ICashoutProcessor
    {
        void AddCashout(Cashout cashout);

        void AddCashouts(IEnumerable<Cashout> cashouts);

        IEnumerable<Cashout> Cashouts { get; }

        decimal TipShareAmount { get; }

        Dictionary<Guid, decimal> TipShareAmountByUserId { get; }

    }
}
