using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.OrderItems
{
    /// <summary>
    /// Reason given for expediting an order item.
    /// </summary>
    [DataContract]
    [Serializable]
    public class ExpediteReason
    {
        [DataMember]
        public Guid ExpediteReasonId { get; set; }

        [DataMember]
        public string Description { get; set; }
    }
}
