namespace CyvoFen.Reporting.BI.DTO.Sales.DataCards.GiftCards
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Implementation of the GiftCard interface
    /// </summary>
    [Serializable]
    [DataContract]
    public class GiftCard : IGiftCard
    {
        /// <summary>
        /// Gets or sets the value of the GiftCardId property.
        /// </summary>
        [DataMember]
        public Guid GiftCardId { get; set; }

        /// <summary>
        /// Gets or sets the value of the Type property.
        /// </summary>
        [DataMember]
        public GiftCardType Type { get; set; }

        /// <summary>
        /// Gets or sets the value of the PaymentOptionId property.
        /// </summary>
        [DataMember]
        public Guid PaymentOptionId { get; set; }

        /// <summary>
        /// Gets or sets the value of the CardStatus property.
        /// </summary>
        [DataMember]
        public CardState CardStatus { get; set; }

        /// <summary>
        /// Gets or sets the value of the Balance property.
        /// </summary>
        [DataMember]
        public decimal Balance { get; set; }

        /// <summary>
        /// Gets or sets the value of the CardNumber property.
        /// </summary>
        [DataMember]
        public string CardNumber { get; set; }

        /// <summary>
        /// Gets or sets the value of the PinCode property.
        /// </summary>
        [DataMember]
        public int? PinCode { get; set; }

        /// <summary>
        /// Gets or sets the value of the ExpirationMonth property.
        /// </summary>
        [DataMember]
        public string ExpirationMonth { get; set; }

        /// <summary>
        /// Gets or sets the value of the ExpirationYear property.
        /// </summary>
        [DataMember]
        public string ExpirationYear { get; set; }

        /// <summary>
        /// Gets or sets the value of the EnteredHow property.
        /// </summary>
        [DataMember]
        public EntryType EnteredHow { get; set; }

        /// <summary>
        /// Gets or sets the value of the CardSwipeInfo property.
        /// </summary>
        [DataMember]
        public PaymentCardSwipe CardSwipeInfo { get; set; }

        /// <summary>
        /// Gets or sets the external code of the program that this gift card was issued under.
        /// This property is not persisted, but is used in server features.
        /// </summary>
        public int ProgramExternalCode { get; set; }
    }
}
