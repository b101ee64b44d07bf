/*
 * Gift card data contracts: raw card data, the card itself, a transaction request or record, and
 * the transaction response. `GiftCard.Clone` copies a card field by field and makes its own copy
 * of the swipe information. `RequiresDecryption` flags a masked card number. The response
 * constructor fills its nested customer, account and card objects, so callers building a response
 * in code can set their members at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.DAL.DTO.Customer;
using Renrotec.DAL.DTO.Payments;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.DataCards.GiftCards
{
    /// <summary>
    /// Raw gift card number and track data
    /// </summary>
    public class GiftCardData
    {
        /// <summary>
        /// `GiftCardData` uses plain public fields and carries no contract attributes.
        /// </summary>
        public string CardNumber;
        public string Track2Data;
    }

    /// <summary>
    /// Summary description for GiftCard
    /// </summary>
    [Serializable]
    [DataContract]
    public class GiftCard
    {
        [DataMember]
        public Guid GiftCardId { get; set; }

        [DataMember]
        public GiftCardType Type { get; set; }
        
        [DataMember]
        public Guid PaymentOptionId { get; set; }

        [DataMember]
        public CardState CardStatus { get; set; }
        
        [DataMember]
        public Decimal Balance { get; set; }

        [DataMember]
        public string CardNumber { get; set; }
        
        [DataMember]
        public string Track2Data { get; set; }

        [DataMember]
        public int? PinCode { get; set; }
        
        [DataMember]
        public string ExpirationMonth { get; set; }
        
        [DataMember]
        public string ExpirationYear { get; set; }
        
        [DataMember]
        public EntryType EnteredHow { get; set; }
        
        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public PaymentCardSwipe CardSwipeInfo { get; set; }
        
        /// <summary>
        /// `ProgramExternalCode` has no `[DataMember]`, so data-contract serialization does not
        /// carry it, though `Clone` does copy it.
        /// </summary>
        public int ProgramExternalCode { get; set; }
            
        /// <summary>
        /// True only when `CardNumber` contains an asterisk. For example, "****1234" gives true,
        /// while "60001234" and null give false.
        /// </summary>
        public bool RequiresDecryption
        {
            get { return CardNumber != null &&  CardNumber.Contains("*"); }
        }

        /// <summary>
        /// Builds a new card property by property. `CardSwipeInfo` is duplicated through its
        /// `Copy`, so the clone does not share that object with the original, and a null value
        /// stays null. Any new property must be added here or clones will silently lose it.
        /// </summary>
        public GiftCard Clone()
        {
            GiftCard copy = new GiftCard()
            {
                GiftCardId = this.GiftCardId,
                Type = this.Type,
                PaymentOptionId = this.PaymentOptionId,
                CardStatus = this.CardStatus,
                Balance = this.Balance,
                CardNumber = this.CardNumber,
                Track2Data = this.Track2Data,
                PinCode = this.PinCode,
                ExpirationMonth = this.ExpirationMonth,
                ExpirationYear = this.ExpirationYear,
                EnteredHow = this.EnteredHow,
                Description = this.Description,
                ProgramExternalCode = this.ProgramExternalCode,
                CardSwipeInfo = this.CardSwipeInfo != null ? this.CardSwipeInfo.Copy() : null
            };

            return copy;
        }
    }

    /// <summary>
    /// A gift card transaction. The nullable `TransactionNumber`, `TransactionDateTime` and
    /// `ApprovedAmount` can tell "not set" apart from zero. `ProgramId` is kept on the contract but
    /// marked obsolete.
    /// </summary>
    [Serializable]
    [DataContract]
    public class GiftCardTransaction
    {
        [DataMember]
        public Guid TransactionId { get; set; }

        [DataMember]
        public GiftCard GiftCardInfo { get; set; }        

        [DataMember]
        public GiftCardTransactionType TransactionType { get; set; }        
        
        [Obsolete("Gift cards no longer use programs")]
        [DataMember]
        public Guid ProgramId { get; set; }
        
        [DataMember]
        public decimal RequestedAmount { get; set; }
        
        [DataMember]
        public GiftCardTransactionState TransactionStatus { get; set; }
        
        [DataMember]
        public int? TransactionNumber { get; set; }

        [DataMember]
        public DateTime? TransactionDateTime { get; set; }
        
        [DataMember]
        public decimal? ApprovedAmount { get; set; }
        
        [DataMember]
        public string AuthorizationCode { get; set; }
        
        [DataMember]
        public string ReferenceCode { get; set; }

        [DataMember]
        public Guid CheckId { get; set; }

        [DataMember]
        public Guid AdjustmentId { get; set; }
    }

    [DataContract]
    public class GiftCardTransactionResponse
    {
        /// <summary>
        /// Gives `Customer`, `AccountInformation` and `GiftCardInfo` empty objects so code that
        /// builds a response can set their members right away. `ProgramEnrollments` is not created
        /// and starts as null. Deserialization skips this constructor, so these members are filled
        /// only from the payload.
        /// </summary>
        public GiftCardTransactionResponse()
        {
            this.Timestamp = DateTime.Now;
            this.Customer = new Customer.Customer();
            this.AccountInformation = new Account();
            this.GiftCardInfo = new GiftCard();
        }

        /// <summary>
        /// `AdjustedPaymentId` lacks `[DataMember]` and is not carried in data-contract payloads.
        /// </summary>
        public Guid AdjustedPaymentId { get; set; }

        [Obsolete("Use program enrollments instead.")]
        [DataMember]
        public Customer.Customer Customer { get; set; }

        [Obsolete("Use program enrollments instead.")]
        [DataMember]
        public Account AccountInformation { get; set; }

        [DataMember]
        public GiftCardErrorType ErrorCode { get; set; }

        [DataMember]
        public GiftCard GiftCardInfo { get; set; }

        [DataMember]
        public string CardNumber { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public GiftCardTransactionState TransactionStatus { get; set; }

        [DataMember]
        public Guid TransactionId { get; set; }

        [DataMember]
        public int TransactionNumber { get; set; }

        [DataMember]
        public Guid SessionId { get; set; }

        [DataMember]
        public Guid DeviceId { get; set; }

        [DataMember]
        public decimal ApprovedAmount { get; set; }
        
        /// <summary>
        /// `Subtotal` and `Tip` are separate values. Nothing here derives `ApprovedAmount` from
        /// them.
        /// </summary>
        [DataMember]
		public decimal Subtotal { get; set; }

		[DataMember]
		public decimal Tip { get; set; }

        [DataMember]
        public string AuthorizationCode { get; set; }

        [DataMember]
        public int ResponseCode { get; set; }

        [DataMember]
        public string ResponseText { get; set; }

        [DataMember]
        public DateTime Timestamp { get; set; }
        
        [DataMember]
        public bool Succeeded { get; set; }

        [DataMember]
        public string ReferenceCode { get; set; }

        [DataMember]
        public List<ProgramEnrollment> ProgramEnrollments { get; set; }
    };

}
