/*
 * Carries payment card data, including the number, holder names, billing address, expiration, a
 * signature image, swipe data and file info, for data-contract and binary serialization. The card
 * number and holder name setters trim whitespace, and GetLastFourDigits relies on that when it
 * slices the last four characters. Copy builds a new card from a subset of the members, duplicates
 * the signature bytes and delegates to the swipe and file objects' own Copy methods. The static
 * overload passes null through.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Renrotec.Common.Utilities;
using Renrotec.DAL.DTO.DataCards.CreditCards;

namespace Renrotec.DAL.DTO.Payments
{
    [Serializable] [DataContract]
    public class PaymentCard
    {
        /// <summary>
        /// Backing fields for the three properties whose setters trim input; the getters return the
        /// trimmed value as stored.
        /// </summary>
        private string _cardNumber;
        private string _firstName;
        private string _lastName;


        [DataMember]
        public CardType PayCardType { get; set; }

        [DataMember]
        public decimal Balance { get; set; }

        [DataMember]
        public string CardBrand { get; set; }

        [DataMember]
        public string CardNumber
        {
            get { return _cardNumber; }
            // Trimming happens on every assignment, including data-contract deserialization
            // through this setter, so " 1234 " is stored as "1234". Null is kept as null rather
            // than throwing.
            set { _cardNumber = value != null ? value.Trim() : value; }
        }

        [DataMember]
        public string Track2Data { get; set; }

        [DataMember]
        public string PinCode { get; set; }

        [DataMember]
        public string CardVerification { get; set; }

        [DataMember]
        public string Expiration { get; set; }

        [DataMember]
        public string ExpirationMonth { get; set; }

        [DataMember]
        public string ExpirationYear { get; set; }

        [DataMember]
        [Obsolete("Use FirstName and LastName")]
        public string FullName { get; set; }

        [DataMember]
        public string FirstName
        {
            get { return _firstName; }
            set { _firstName = value != null ? value.Trim() : value; }
        }

        [DataMember]
        public string LastName
        {
            get { return _lastName; }
            set { _lastName = value != null ? value.Trim() : value; }
        }

        [DataMember]
        public string Address { get; set; }

        [DataMember]
        public string City { get; set; }

        [DataMember]
        public string State { get; set; }

        [DataMember]
        public string ZipCode { get; set; }

        [DataMember]
        public Byte[] SignatureImage { get; set; }

        [DataMember]
        public EntryType EnteredHow { get; set; }

        [DataMember]
        public CreditCardFile CreditCardFileInfo { get; set; }
        
        [DataMember]
        public PaymentCardSwipe CardSwipeInfo { get; set; }

        [DataMember]
        public string RoomNumber { get; set; }
        
        [DataMember]
        public string MerchantId { get; set; }

        [DataMember]
        public string EntryMethod { get; set; }

        [DataMember]
        public bool PinVerified { get; set; }

        [DataMember]
        public List<string> RequiredPrintData { get; set; }

        /// <summary>
        /// Returns an empty string when the number is null, empty or shorter than four characters.
        /// Otherwise it returns the tail: for example, "12345678" has length 8, so startAt is 4 and
        /// the result is "5678". Because the setter trims, trailing spaces never land in the
        /// result.
        /// </summary>
        public string GetLastFourDigits()
        {
            string lastFour = string.Empty;
            if (!string.IsNullOrEmpty(CardNumber)
                && CardNumber.Length >= 4)
            {
                int startAt = CardNumber.Length - 4;
                lastFour = CardNumber.Substring(startAt, 4);
            }
            return lastFour;
        }

        /// <summary>
        /// Only the members assigned below are carried over, and the others keep their default
        /// values on the new card.
        /// </summary>
        public PaymentCard Copy()
        {
            var toReturn = new PaymentCard();
            toReturn.EnteredHow = this.EnteredHow;
            toReturn.PayCardType = this.PayCardType;
            toReturn.CardBrand = this.CardBrand;
            // Assigning through the property runs the trim again, which leaves an already trimmed
            // value unchanged.
            toReturn.CardNumber = this.CardNumber;
            toReturn.CardVerification = this.CardVerification;
            toReturn.Expiration = this.Expiration;
            toReturn.ExpirationMonth = this.ExpirationMonth;
            toReturn.FirstName = this.FirstName;
            toReturn.LastName = this.LastName;
            toReturn.Address = this.Address;
            toReturn.ZipCode = this.ZipCode;
            toReturn.RoomNumber = this.RoomNumber;

            // The signature bytes are copied into a new array, so changes to one card's image do
            // not reach the other.
            if (this.SignatureImage != null)
            {
                toReturn.SignatureImage = new Byte[this.SignatureImage.Length];
                this.SignatureImage.CopyTo(toReturn.SignatureImage, 0);
            }

            if (this.CardSwipeInfo != null)
            {
                toReturn.CardSwipeInfo = this.CardSwipeInfo.Copy();
            }

            // The file info is copied through its own Copy method, and a null stays null.
            if (this.CreditCardFileInfo != null)
            {
                toReturn.CreditCardFileInfo = this.CreditCardFileInfo.Copy();
            }

            return toReturn;
        }

        /// <summary>
        /// Null-tolerant wrapper that returns null for a null card instead of throwing.
        /// </summary>
        public static PaymentCard Copy(PaymentCard p)
        {
            if (p != null)
                return p.Copy();
            return null;
        }
    }


    [Serializable] [DataContract]
    public class PaymentCardSwipe
    {
        [DataMember]
        public string EncryptedTrack1 { get; set; }
        [DataMember]
        public string EncryptedTrack2 { get; set; }
        [DataMember]
        public string EncryptedTrack3 { get; set; }
        [DataMember]
        public string EncryptionType { get; set; }
        [DataMember]
        public string EncryptedMP { get; set; }
        [DataMember]
        public string KSN { get; set; }
        [DataMember]
        public string MaskedPAN { get; set; }
        [DataMember]
        public string MPStatus { get; set; }
        [DataMember]
        public string DeviceSerialNumber { get; set; }

        /// <summary>
        /// Copies all nine string members. Strings are immutable, so sharing their references
        /// leaves the two objects independent.
        /// </summary>
        public PaymentCardSwipe Copy()
        {
            return new PaymentCardSwipe() { DeviceSerialNumber = DeviceSerialNumber, EncryptedTrack1 = EncryptedTrack1, EncryptedTrack2 = EncryptedTrack2, EncryptedTrack3 = EncryptedTrack3, EncryptionType = EncryptionType, EncryptedMP = EncryptedMP, MaskedPAN = MaskedPAN, MPStatus = MPStatus, KSN = KSN };
        }
    }
}
