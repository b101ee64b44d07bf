/*
 * Declares a paid-out accumulator fed one at a time or in batches. It exposes the stored
 * paid-outs, totals for paid-ins/paid-outs, starting banks, cash drops and cash deposits, and a
 * total for each paid-out reason Guid.
 */
using System;
using System.Collections.Generic;
using CyvoFen.Reporting.BI.DTO.Sales.Payments;
using CyvoFen.Reporting.BI.DTO.Sales.UserSessions;

namespace CyvoFen.Reporting.BI.Interfaces
{
    public interface IPaidoutProcessor
    {
        void AddPaidout(PaidOut paidOut);

        void AddPaidouts(IEnumerable<PaidOut> paidOuts);

        IEnumerable<PaidOut> PaidOuts { get; }
        decimal PaidInsPaidOuts { get; }
        decimal StartingBanks { get; }
        decimal CashDrops { get; }
        decimal CashDeposits { get; }
        Dictionary<Guid, decimal> TotalsByPaidoutReasonId { get; }
    }
}
