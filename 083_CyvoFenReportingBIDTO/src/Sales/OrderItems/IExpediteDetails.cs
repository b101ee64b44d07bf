/*
 * Records an expedite request on an order item: why, when it was requested, and by which user.
 */
using System;
using System.Runtime.Serialization;

namespace CyvoFen.Reporting.BI.DTO.Sales.OrderItems
{
    public interface IExpediteDetails
    {
        [DataMember]
        ExpediteReason ExpediteReason { get; set; }

        [DataMember]
        DateTimeOffset RequestedOn { get; set; }

        [DataMember]
        Guid UserId { get; set; }
    }
}
