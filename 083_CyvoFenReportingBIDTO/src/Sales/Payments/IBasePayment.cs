/*
 * Declares the fields shared by payments: ids, business date, number, device, amount, type, notes
 * and an optional transaction time; none of its members carries a DataMember attribute.
 */
using System;

namespace CyvoFen.Reporting.BI.DTO.Sales.Payments
{
    public interface IBasePayment
    {
        Guid PaymentId { get; set; }
        Guid? UserId { get; set; }
        DateTimeOffset BusinessDate { get; set; }
        int PaymentNumber { get; set; }
        Guid DeviceId { get; set; }
        decimal Amount { get; set; }
        PaymentType PaymentType { get; set; }
        string Notes { get; set; }
        DateTimeOffset? TransactionTimestamp { get; set; }

    }
}
