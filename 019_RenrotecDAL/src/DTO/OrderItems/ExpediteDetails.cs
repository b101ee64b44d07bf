using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.OrderItems
{
    /// <summary>
    /// Who asked to expedite an order item, when, and why.
    /// </summary>
    [DataContract]
    [Serializable]
    public class ExpediteDetails
    {
        [DataMember]
        public ExpediteReason ExpediteReason { get; set; }

        [DataMember]
        public DateTime RequestedOn { get; set; }

        [DataMember]
        public Guid UserId { get; set; }
    }
}
