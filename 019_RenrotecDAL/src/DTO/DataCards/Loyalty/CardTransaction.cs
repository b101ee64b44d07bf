/*
 * Carries the result of a card transaction: reference and authorization codes, balances, an error
 * message, authorization flags, enrollment changes and an optional stored value change.
 */
using Renrotec.DAL.DTO.Customer;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.DataCards.Loyalty
{
    [DataContract]
    public class CardTransaction
    {
        [DataMember]
        public string ReferenceCode { get; set; }

        [DataMember]
        public CardBalances CardBalances { get; set; }  

        [DataMember]
        public string AuthorizationCode { get; set; }

        [DataMember]
        public string ErrorMessage { get; set; }

        /// <summary>
        /// Full and partial authorization are separate flags; this class does not derive one from
        /// the other.
        /// </summary>
        [DataMember]
        public bool FullyAuthorized { get; set; }

        [DataMember]
        public bool PartiallyAuthorized { get; set; }

        [DataMember]
        public List<ProgramEnrollment> ProgramEnrollmentChanges { get; set; }  

        /// <summary>
        /// Nullable, so no reported change is told apart from a change of zero.
        /// </summary>
        [DataMember]
        public decimal? StoredValueBalanceChange  { get; set; }
    }
}
