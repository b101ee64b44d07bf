/*
 * Serializable reason record pairing an id with a description, both sent as data members.
 */
using Renrotec.DAL.DTO.Interface;
using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Payments
{
    [DataContract()]
    [Serializable()]
    public class PaymentReason
    {
        [DataMember()]
        public Guid PaymentReasonId { get; set; }

        [DataMember()]
        public string Description { get; set; }
    }
}
