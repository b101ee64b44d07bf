/*
 * Describes one selectable expedite reason as an id with a text description.
 */
using System;
using System.Runtime.Serialization;

namespace CyvoFen.Reporting.BI.DTO.Sales.OrderItems
{
    public interface IExpediteReason
    {
        [DataMember]
        Guid ExpediteReasonId { get; set; }

        [DataMember]
        string Description { get; set; }
    }
}
