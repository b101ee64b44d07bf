/*
 * Contract for sales results kept overall and per area id, with calls that record paid-outs and
 * cashouts.
 */
using System;
using CyvoFen.Reporting.BI.DTO.Sales.Payments;
using System.Collections.Generic;
using CyvoFen.Reporting.BI.DTO.TimeClock.Cashout;

namespace CyvoFen.Reporting.BI
{
    public interface IAreaSales
    {
        SalesProcessor Sales { get; }
        Dictionary<Guid, SalesProcessor> SalesByAreaId { get; }
        void ProcessPaidout(PaidOut paidOut);
        void ProcessCashout(Cashout cashout);
    }
}
