namespace CyvoFen.Reporting.BI.DTO.Sales.DataCards.CreditCards
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Credit card info returned by PayPal
    /// </summary>
    [Serializable]
    [DataContract]
    public class CreditCardFile : ICreditCardFile
    {
        /// <summary>
        /// Gets or sets the unique identifier of this credit card file
        /// </summary>
        [DataMember]
        public Guid CreditCardFileId { get; set; }

        /// <summary>
        /// Gets or sets the identifier of the owner of the card (i.e. the user who added the payment profile)
        /// </summary>
        [DataMember]
        public Guid OwnerId { get; set; }

        /// <summary>
        /// Gets or sets the credit card number
        /// </summary>
        [DataMember]
        public string CardNumber { get; set; }

        /// <summary>
        /// Gets or sets the credit card brand
        /// </summary>
        [DataMember]
        public string CardBrand { get; set; }

        /// <summary>
        /// Gets or sets the expiration month
        /// </summary>
        [DataMember]
        public string ExpirationMonth { get; set; }

        /// <summary>
        /// Gets or sets the expiration year
        /// </summary>
        [DataMember]
        public string ExpirationYear { get; set; }

        /// <summary>
        /// Gets or sets the first name on the card
        /// </summary>
        [DataMember]
        public string FirstName { get; set; }

        /// <summary>
        /// Gets or sets the last name on the card
        /// </summary>
        [DataMember]
        public string LastName { get; set; }

        /// <summary>
        /// Gets or sets the payer's conversion key for Braintree
        /// </summary>
        [DataMember]
        public string PayerId { get; set; }

        /// <summary>
        /// Gets or sets the last for digits of the account.
        /// </summary>
        [DataMember]
        public string Span { get; set; }

        /// <summary>
        /// Gets or sets the date the credit card file was created
        /// </summary>
        [DataMember]
        public DateTimeOffset FileCreatedOn { get; set; }

        /// <summary>
        /// Gets or sets the date through which the credit card file will be valid
        /// </summary>
        [DataMember]
        public DateTimeOffset? FileValidUntil { get; set; }

        /// <summary>
        /// Gets or sets the date the credit card file was deleted
        /// </summary>
        [DataMember]
        public DateTimeOffset? FileDeletedOn { get; set; }
    }
}
