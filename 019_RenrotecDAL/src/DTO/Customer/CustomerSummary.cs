/*
 * Lightweight data contract with a customer's id, name, contact details and current tier.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Customer
{
    [Serializable]
    [DataContract]
    public class CustomerSummary
    {
        [DataMember]
        public Guid CustomerId { get; set; }

        [DataMember]
        public string FirstName { get; set; }

        [DataMember]
        public string LastName { get; set; }

        [DataMember]
        public string Phone { get; set; }

        [DataMember]
        public string EmailAddress { get; set; }

        /// <summary>
        /// The tier is carried as text rather than as an id.
        /// </summary>
        [DataMember]
        public string CurrentTier { get; set; }
    }
}
