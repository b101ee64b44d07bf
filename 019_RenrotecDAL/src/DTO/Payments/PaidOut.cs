/*
 * Payment record for a paid out that adds a reason id, paid-out type and an entire-house flag.
 */
using Renrotec.DAL.DTO.Interface;
using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Payments
{
    [DataContract()]
    [Serializable()]
    public class PaidOut : BasePayment
    {
        public PaidOut()
        {
            // The local time is stamped when the object is built, but data contract
            // deserialization skips this constructor.
            this.TransactionTimestamp = DateTime.Now;
        }

        [DataMember()]
        public Guid PaidOutReasonId { get; set; }

        [DataMember()]
        public PaidOutType PaidType { get; set; }

        [DataMember()]
        public bool EntireHouse { get; set; }
    }
}
