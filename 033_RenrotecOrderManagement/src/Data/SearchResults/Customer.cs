/*
 * Serializable customer contact for search results, built from a DAL customer by joining the name
 * and turning a missing email or phone into an empty string.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.OrderManagement.Data.SearchResults
{
    [Serializable]
    [DataContract]
    public class Customer
    {
        [DataMember]
        public string CustomerName { get; set; }

        [DataMember]
        public string CustomerEmail { get; set; }

        [DataMember]
        public string CustomerPhoneNumber { get; set; }

        public Customer() { }
        /// <summary>
        /// The name is set only when both parts are non-blank. FirstName "Ann" and LastName "Lee"
        /// give "Ann Lee", but an empty LastName leaves CustomerName null. A whitespace-only email
        /// or phone is kept as is.
        /// </summary>
        public Customer(DAL.DTO.Customer.Customer customer)
        {
            if (!String.IsNullOrWhiteSpace(customer.FirstName) && !String.IsNullOrWhiteSpace(customer.LastName))
            {
                this.CustomerName = customer.FirstName + " " + customer.LastName;
            }
            this.CustomerEmail = string.IsNullOrEmpty(customer.EmailAddress) ? string.Empty : customer.EmailAddress;
            this.CustomerPhoneNumber = String.IsNullOrEmpty(customer.Phone) ? String.Empty : customer.Phone;
        }
    }
}
