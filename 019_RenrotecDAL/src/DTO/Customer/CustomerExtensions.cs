/*
 * Extension helpers that pick a customer from a collection and format names and phone numbers for
 * display.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.Common.Utilities;
using CyvoFen.Core.Localization;

namespace Renrotec.DAL.DTO.Customer
{
    public static class CustomerExtensions
    {
        /// <summary>
        /// Without customerId the first customer is returned; with one, the first element is
        /// dropped and the matching customer is returned, or null when none matches.
        /// </summary>
        public static Customer GetSelectedOrFirst(this IEnumerable<Customer> customerCollection, Guid? customerId)
        {
            if (customerCollection.IsNullOrEmpty())
                return null;
            
            var selected = customerCollection.ToList()[0];
            
            if(customerId.HasValue)
                selected = customerCollection.FirstOrDefault(c => c.CustomerId == customerId.Value);

            return selected;
        }

        public static string GetSelectedOrFirstOrDefaultFullName(this IEnumerable<Customer> customerCollection, Guid? customerId)
        {
            var customer = customerCollection.GetSelectedOrFirst(customerId);
            if (customer == null)
                return GeneralResource.NO_GUEST_NAME;
            return customer.FullName();
        }

        public static string FullName(this Customer customer)
        {
            // Both parts are trimmed and joined by one space that is always present, so a missing
            // last name gives "Ann ".
            return $"{(string.IsNullOrEmpty(customer.FirstName) ? "" : customer.FirstName.Trim())} {(string.IsNullOrEmpty(customer.LastName) ? "" : customer.LastName.Trim())}";
        }

        public static string PhoneNumber(this Customer customer)
        {
            // "(555) 123-4567" becomes "555. 123.4567", then "555..123.4567", and the last replace
            // collapses that to "555.123.4567".
            if (!string.IsNullOrWhiteSpace(customer.Phone))
                return customer.Phone.Trim().Replace("-", ".").Replace("(", "").Replace(")", ".").Replace(" ", ".").Replace("..", ".");
            return string.Empty;
        }

        public static string MaskedName(this Customer customer)
        {
            // The last name is cut to its initial and a period, "Smith" to "S."; a whitespace-only
            // last name is skipped, so Substring always gets a character.
            return $"{(string.IsNullOrEmpty(customer.FirstName) ? "" : customer.FirstName.Trim())} {(string.IsNullOrWhiteSpace(customer.LastName) ? "" : customer.LastName.Trim().Substring(0, 1) + ".")}";
        }
    }
}
