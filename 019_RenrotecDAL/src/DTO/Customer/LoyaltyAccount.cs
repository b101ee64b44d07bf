/*
 * Data contract for a loyalty card lookup result: whether the card is active, its number and
 * description, any error text, enrollments and stored-value balance.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
namespace Renrotec.DAL.DTO.Customer
{
    [Serializable]
    [DataContract]
    public class LoyaltyAccount
    {
        /// <summary>
        /// Enrollments start as an empty list so callers can add to it without a null check.
        /// </summary>
        public LoyaltyAccount()
        {
            ProgramEnrollments = new List<ProgramEnrollment>();
        }

        [DataMember]
        public Boolean CardIsActive { get; set; }

        [DataMember]
        public String CardNumber { get; set; }

        [DataMember]
        public String Description { get; set; }

        [DataMember]
        public String ErrorMessage { get; set; }

        [DataMember]
        public List<ProgramEnrollment> ProgramEnrollments { get; set; }

        [DataMember]
        public Nullable<decimal> StoredValueBalance { get; set; }
    }
}
