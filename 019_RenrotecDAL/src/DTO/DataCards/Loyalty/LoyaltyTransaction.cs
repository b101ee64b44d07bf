/*
 * Records one loyalty transaction through ILoyaltyTransaction: ids for the session, device,
 * customer and program, card and check numbers, amount, outcome, state and returned codes. It
 * carries both Serializable and DataContract; with DataContract present, data-contract
 * serialization sends only data members, which here are all of them.
 */
using System;
using System.Runtime.Serialization;
using Renrotec.DAL.DTO.DataCards.Loyalty;

namespace Renrotec.DAL.DTO.DataCards.Loyalty
{
    [Serializable]
    [DataContract]
    public class LoyaltyTransaction : ILoyaltyTransaction
    {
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

        /// <summary>
        /// Held apart from Succeeded; this class does not derive one from the other, so both must
        /// be set.
        /// </summary>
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
