using System;
using System.Runtime.Serialization;
using Renrotec.DAL.DTO.Payments;

namespace Renrotec.DAL.DTO.Management
{
    /// <summary>
    /// A payment posted on a check, with the session, check number and location it belongs to.
    /// </summary>
    [Serializable]
    [DataContract]
    public class PostedPayment
    {
        [DataMember]
        public DateTime BusinessDate { get; set; }

        [DataMember]
        public Payment Payment { get; set; }

        [DataMember]
        public Guid SessionId { get; set; }

        [DataMember]
        public int TransactionId { get; set; }

        [DataMember]
        public Guid LocationId { get; set; }

        [DataMember]
        public Guid UserId { get; set; }

        [DataMember]
        public UserSessionState SessionState { get; set; }
    }
}
