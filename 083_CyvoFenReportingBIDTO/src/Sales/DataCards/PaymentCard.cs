namespace CyvoFen.Reporting.BI.DTO.Sales.DataCards
{
    using System;
    using System.Runtime.Serialization;

    using CyvoFen.Reporting.BI.DTO.Sales.DataCards.CreditCards;

    /// <summary>
    /// Payment Card Interface
    /// </summary>
    [Serializable]
    [DataContract]
    public class PaymentCard : IPaymentCard
    {
        /// <summary>
        /// Gets or sets the type of this payment card
        /// </summary>
        [DataMember]
        public CardType PayCardType { get; set; }

        /// <summary>
        /// Gets or sets the card's balance
        /// </summary>
        [DataMember]
        public decimal Balance { get; set; }

        /// <summary>
        /// Gets or sets the credit card's brand type
        /// </summary>
        [DataMember]
        public string CardBrand { get; set; }

        /// <summary>
        /// Gets or sets the card number
        /// </summary>
        [DataMember]
        public string CardNumber { get; set; }

        /// <summary>
        /// Gets or sets the Pin Code
        /// </summary>
        [DataMember]
        public string PinCode { get; set; }

        /// <summary>
        /// Gets or sets the card's security code such as the CVV or CVC
        /// </summary>
        [DataMember]
        public string CardVerification { get; set; }

        /// <summary>
        /// Gets or sets the expiration date
        /// </summary>
        [DataMember]
        public string Expiration { get; set; }

        /// <summary>
        /// Gets or sets the Expiration Month for XML serialization purposes
        /// </summary>
        [DataMember]
        public string ExpirationMonth { get; set; }

        /// <summary>
        /// Gets or sets the Expiration Year for XML serialization purposes
        /// </summary>
        [DataMember]
        public string ExpirationYear { get; set; }

        /// <summary>
        /// Gets or sets the card holder's full name
        /// </summary>
        [Obsolete("Use FirstName and LastName")]
        [DataMember]
        public string FullName { get; set; }

        /// <summary>
        /// Gets or sets the card holder's first name
        /// </summary>
        [DataMember]
        public string FirstName { get; set; }

        /// <summary>
        /// Gets or sets the card holder's last name
        /// </summary>
        [DataMember]
        public string LastName { get; set; }

        /// <summary>
        /// Gets or sets the card holder's address
        /// </summary>
        [DataMember]
        public string Address { get; set; }

        /// <summary>
        /// Gets or sets the card holder's city
        /// </summary>
        [DataMember]
        public string City { get; set; }

        /// <summary>
        /// Gets or sets the card holder's state
        /// </summary>
        [DataMember]
        public string State { get; set; }

        /// <summary>
        /// Gets or sets the card holder's zip code
        /// </summary>
        [DataMember]
        public string ZipCode { get; set; }

        /// <summary>
        /// Gets or sets the card holder's signature image
        /// </summary>
        [DataMember]
        public byte[] SignatureImage { get; set; }

        /// <summary>
        /// Gets or sets the method used to enter the sensitive card details
        /// </summary>
        [DataMember]
        public EntryType EnteredHow { get; set; }

        /// <summary>
        /// Gets or sets the value of the CreditCardFileInfo property.
        /// </summary>
        [DataMember]
        public CreditCardFile CreditCardFileInfo { get; set; }

        /// <summary>
        /// Gets or sets the value of the CardSwipeInfo property.
        /// </summary>
        [DataMember]
        public PaymentCardSwipe CardSwipeInfo { get; set; }
    }
}
