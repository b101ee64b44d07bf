/*
 * Describes a card used for payment: its CardType, balance, number and verification data, expiry,
 * cardholder name and billing address, signature image and how it was entered, with links to a
 * stored card file and swipe data.
 */
using System;
using System.Runtime.Serialization;
using CyvoFen.Reporting.BI.DTO.Sales.DataCards.CreditCards;

namespace CyvoFen.Reporting.BI.DTO.Sales.DataCards
{
    public interface IPaymentCard
    {
        [DataMember]
        CardType PayCardType { get; set; }

        [DataMember]
        decimal Balance { get; set; }

        [DataMember]
        string CardBrand { get; set; }

        [DataMember]
        string CardNumber { get; set; }

        /// <summary>
        /// A string here, while IGiftCard keeps its PIN as a nullable int.
        /// </summary>
        [DataMember]
        string PinCode { get; set; }

        [DataMember]
        string CardVerification { get; set; }

        /// <summary>
        /// Expiration sits beside ExpirationMonth and ExpirationYear; nothing here keeps them
        /// consistent.
        /// </summary>
        [DataMember]
        string Expiration { get; set; }

        [DataMember]
        string ExpirationMonth { get; set; }

        [DataMember]
        string ExpirationYear { get; set; }

        /// <summary>
        /// Obsolete with a warning only, so existing callers still compile.
        /// </summary>
        [DataMember, Obsolete("Use FirstName and LastName")]
        string FullName { get; set; }

        [DataMember]
        string FirstName { get; set; }

        [DataMember]
        string LastName { get; set; }

        [DataMember]
        string Address { get; set; }

        [DataMember]
        string City { get; set; }

        [DataMember]
        string State { get; set; }

        [DataMember]
        string ZipCode { get; set; }

        [DataMember]
        byte[] SignatureImage { get; set; }

        [DataMember]
        EntryType EnteredHow { get; set; }

        [DataMember]
        CreditCardFile CreditCardFileInfo { get; set; }

        [DataMember]
        PaymentCardSwipe CardSwipeInfo { get; set; }

    }
}
