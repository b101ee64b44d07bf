/*
 * Carries the same members as LoyaltyTransaction plus the program enrollments returned with the
 * response. The two classes share no base class, so a member added to one must be added to the
 * other by hand. Unlike LoyaltyTransaction it lacks Serializable, and with no constructor
 * ProgramEnrollments starts null.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Renrotec.DAL.DTO.Customer;
using Renrotec.DAL.DTO.DataCards.Loyalty;

namespace Renrotec.DAL.DTO.DataCards.Loyalty
{
    [DataContract]
    public class LoyaltyTransactionResponse : ILoyaltyTransaction
    {
        /// <summary>
        /// Null unless the sender or caller sets it, so check before iterating.
        /// </summary>
        [DataMember]
        public List<ProgramEnrollment> ProgramEnrollments { get; set; }

        [DataMember]
        public Guid TransactionId { get; set; }

        [DataMember]
        public int TransactionNumber { get; set; }

        [DataMember]
        public Guid SessionId { get; set; }

        [DataMember]
        public Guid DeviceId { get; set; }

        [DataMember]
        public Guid CustomerId { get; set; }

        [DataMember]
        public string CardNumber { get; set; }

        [DataMember]
        public int CheckNumber { get; set; }

        [DataMember]
        public Guid ProgramId { get; set; }

        [DataMember]
        public bool Succeeded { get; set; }

        [DataMember]
        public LoyaltyTransactionState TransactionState { get; set; }

        [DataMember]
        public string ErrorMessage { get; set; }

        [DataMember]
        public decimal Amount { get; set; }

        [DataMember]
        public string AuthorizationCode { get; set; }

        [DataMember]
        public string ReferenceCode { get; set; }

        [DataMember]
        public int UserNumber { get; set; }
    }
}
