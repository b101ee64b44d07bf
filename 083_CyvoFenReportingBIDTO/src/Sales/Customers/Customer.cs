namespace CyvoFen.Reporting.BI.DTO.Sales.Customers
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    /// <summary>
    /// The customer interface.
    /// </summary>
    [Serializable]
    [DataContract]
    public class Customer : ICustomer
    {
        /// <summary>
        /// Gets or sets the unique guest id.
        /// </summary>
        [DataMember]
        public virtual Guid CustomerId { get; set; }

        /// <summary>
        /// Gets or sets the customer's login name.
        /// </summary>
        [DataMember]
        public virtual string LoginName { get; set; }

        /// <summary>
        /// Gets or sets the customer account number.  This can be used to store 
        /// the tap credentials, but other types could be stored as well. 
        /// </summary>
        [DataMember]
        public virtual string AccountNumber { get; set; }

        /// <summary>
        /// Gets or sets the first name.
        /// </summary>
        [DataMember]
        public virtual string FirstName { get; set; }

        /// <summary>
        /// Gets or sets the last name.
        /// </summary>
        [DataMember]
        public virtual string LastName { get; set; }

        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        [DataMember]
        public virtual string Password { get; set; }

        /// <summary>
        /// Gets or sets the birthday.
        /// </summary>
        [DataMember]
        public virtual DateTimeOffset? Birthday { get; set; }

        /// <summary>
        /// Gets or sets the email address.
        /// </summary>
        [DataMember]
        public virtual string EmailAddress { get; set; }

        /// <summary>
        /// Gets or sets the address 1.
        /// </summary>
        [DataMember]
        public virtual string Address1 { get; set; }

        /// <summary>
        /// Gets or sets the address 2.
        /// </summary>
        [DataMember]
        public virtual string Address2 { get; set; }

        /// <summary>
        /// Gets or sets the city.
        /// </summary>
        [DataMember]
        public virtual string City { get; set; }

        /// <summary>
        /// Gets or sets the state.
        /// </summary>
        [DataMember]
        public virtual string State { get; set; }

        /// <summary>
        /// Gets or sets the zip.
        /// </summary>
        [DataMember]
        public virtual string Zip { get; set; }

        /// <summary>
        /// Gets or sets the phone.
        /// </summary>
        [DataMember]
        public virtual string Phone { get; set; }

        /// <summary>
        /// Gets or sets the created date.
        /// </summary>
        [DataMember]
        public virtual DateTimeOffset CreatedDate { get; set; }

        /// <summary>
        /// Gets or sets the last modified on.
        /// </summary>
        [DataMember]
        public virtual DateTimeOffset LastModifiedOn { get; set; }

        /// <summary>
        /// Gets or sets the timestamp.
        /// </summary>
        [DataMember]
        public virtual byte[] Timestamp { get; set; }

        /// <summary>
        /// Gets or sets the value of the AccountId property.
        /// </summary>
        [DataMember]
        public virtual Guid? AccountId { get; set; }

        /// <summary>
        /// Gets or sets the value of the CreatedSiteId property.
        /// </summary>
        [DataMember]
        public virtual Guid CreatedSiteId { get; set; }

        /// <summary>
        /// Gets or sets the collection of favorite menu items.
        /// </summary>
        public virtual List<FavoriteMenuItem> FavoriteMenuItems { get; set; }


        /// <summary>
        /// Gets or sets the collection of favorite groups.
        /// </summary>
        public virtual List<FavoriteGroup> FavoriteGroups { get; set; }
    }
}
