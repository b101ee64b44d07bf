/*
 * Contract for a customer profile, holding login and account ids, name, contact and address
 * strings, creation and change dates, a byte-array Timestamp and favorite lists.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace CyvoFen.Reporting.BI.DTO.Sales.Customers
{
    public interface ICustomer
    {
        [DataMember]
        Guid CustomerId { get; set; }
        [DataMember]
        string LoginName { get; set; }
        [DataMember]
        string AccountNumber { get; set; }
        [DataMember]
        string FirstName { get; set; }
        [DataMember]
        string LastName { get; set; }
        [DataMember]
        string Password { get; set; }
        /// <summary>
        /// Birthday is nullable, while CreatedDate and LastModifiedOn below are not, so those two
        /// always carry a value.
        /// </summary>
        [DataMember]
        DateTimeOffset? Birthday { get; set; }
        [DataMember]
        string EmailAddress { get; set; }
        [DataMember]
        string Address1 { get; set; }
        [DataMember]
        string Address2 { get; set; }
        [DataMember]
        string City { get; set; }
        [DataMember]
        string State { get; set; }
        [DataMember]
        string Zip { get; set; }
        [DataMember]
        string Phone { get; set; }
        [DataMember]
        DateTimeOffset CreatedDate { get; set; }
        [DataMember]
        DateTimeOffset LastModifiedOn { get; set; }
        /// <summary>
        /// Timestamp is a raw byte array, and nothing here interprets it.
        /// </summary>
        [DataMember]
        byte[] Timestamp { get; set; }
        /// <summary>
        /// AccountId is nullable, so a customer may have no account link.
        /// </summary>
        [DataMember]
        Guid? AccountId { get; set; }
        [DataMember]
        Guid CreatedSiteId { get; set; }

        /// <summary>
        /// Unlike every property above, the two favorite lists have no DataMember attribute.
        /// </summary>
        List<FavoriteMenuItem> FavoriteMenuItems { get; set; }
        List<FavoriteGroup> FavoriteGroups { get; set; }
    }
}
