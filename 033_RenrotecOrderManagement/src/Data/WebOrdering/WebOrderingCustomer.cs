/*
 * Customer account data: name, contact details, postal address and sign-in fields, plus an
 * optional linked loyalty account. It carries no contract attributes, unlike the check classes.
 */
using System;
using System.Runtime.Serialization.Json;

namespace Renrotec.OrderManagement.Data.WebOrdering
{
    public class WebOrderingCustomer
    {
        public Guid CustomerId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Password { get; set; }
        public string EmailAddress { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public string Phone { get; set; }
        /// <summary>
        /// A reference to a loyalty account; null when none is supplied.
        /// </summary>
        public WebOrderingLoyaltyAccount LoyaltyAccount { get; set; }
    }
}
