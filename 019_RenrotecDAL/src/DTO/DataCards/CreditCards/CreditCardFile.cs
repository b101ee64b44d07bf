/*
 * Data contracts for credit cards kept on file: the stored card record, a lookup by payer and
 * span, a request to save a swiped card, and the result of a card transaction. Each is a property
 * bag marked for data-contract serialization. `Create` and `Copy` produce new or duplicate
 * records. The two static `IsValid` methods check the required fields of a request.
 * `CreditCardTransactionResponse` stamps its own creation time.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using System.Web.Script.Serialization;
using System.Xml.Schema;

namespace Renrotec.DAL.DTO.DataCards.CreditCards
{
    /// <summary>
    /// Credit card kept on file
    /// </summary>
    [Serializable]
    [DataContract]
    public class CreditCardFile
    {
        #region Public Properties

        [DataMember]
        public Guid CreditCardFileId { get; set; }

        [DataMember]
        public Guid OwnerId { get; set; }

        [DataMember]
        public string CardNumber { get; set; }

        [DataMember]
        public string CardBrand { get; set; }

        [DataMember]
        public string ExpirationMonth { get; set; }

        [DataMember]
        public string ExpirationYear { get; set; }

        [DataMember]
        public string FirstName { get; set; }

        [DataMember]
        public string LastName { get; set; }

        [DataMember]
        public string PayerId { get; set; }

        [DataMember]
        public string Span { get; set; }

        [DataMember]
        public DateTime FileCreatedOn { get; set; }

        [DataMember]
        public DateTime? FileValidUntil { get; set; }

        [DataMember]
        public DateTime? FileDeletedOn { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Returns a shallow copy made with `MemberwiseClone`. Every member is a `Guid`, a
        /// `DateTime`, a nullable `DateTime` or an immutable string, so changing a property on the
        /// copy never changes the original.
        /// </summary>
        public CreditCardFile Copy()
        {
            return (CreditCardFile)this.MemberwiseClone();
        }

        /// <summary>
        /// Creates a new record with a fresh `Guid` and `FileCreatedOn` set to local time
        /// (`DateTime.Now`, not UTC). Every other member keeps its default: strings are null, and
        /// `FileValidUntil` and `FileDeletedOn` stay null.
        /// </summary>
        public static CreditCardFile Create()
        {
            return new CreditCardFile()
            {
                CreditCardFileId = Guid.NewGuid(),
                FileCreatedOn = DateTime.Now
            };
        }

        #endregion
    }

    /// <summary>
    /// DTO for a credit card file request
    /// </summary>
    [Serializable]
    [DataContract]
    public class CreditCardFileQuerySpec
    {
        #region Public Properties

        [DataMember]
        public string PayerId { get; set; }

        [DataMember]
        public string Span { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Passes only when both `PayerId` and `Span` are non-empty. For example, `PayerId` "P1"
        /// with `Span` "" returns false. A null `query` throws on the first check instead of
        /// returning false.
        /// </summary>
        public static bool IsValid(CreditCardFileQuerySpec query)
        {
            if(string.IsNullOrEmpty(query.PayerId))
            {
                return false;
            }

            if (string.IsNullOrEmpty(query.Span))
            {
                return false;
            }

            return true;
        }
        #endregion
    }

    /// <summary>
    /// DTO for a credit card save request
    /// </summary>
    [Serializable]
    [DataContract]
    public class CreditCardSaveRequest
    {
        #region Public Properties

        [DataMember]
        public string PayerId { get; set; }

        [DataMember]
        public string Span { get; set; }

        [DataMember]
        public DAL.DTO.Payments.PaymentCard CardDetails { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// The checks run from the outside in. `CardDetails` and then `CardSwipeInfo` are tested
        /// for null before their members are read, so reordering them would throw instead of
        /// returning false. `PayerId` is not checked here, and a null `request` throws.
        /// </summary>
        public static bool IsValid(CreditCardSaveRequest request)
        {
            if(string.IsNullOrEmpty(request.Span))
            {
                return false;
            }

            // `Span` must be 1 to 4 characters long. "1234" passes and "12345" is rejected.
            if(request.Span.Length > 4)
            {
                return false;
            }

            if(request.CardDetails == null)
            {
                return false;
            }

            if(request.CardDetails.CardSwipeInfo == null)
            {
                return false;
            }

            // All six swipe values must be non-empty. One empty value, such as `KSN`, rejects the
            // whole request.
            if(string.IsNullOrEmpty(request.CardDetails.CardSwipeInfo.EncryptedTrack1))
            {
                return false;
            }

            if(string.IsNullOrEmpty(request.CardDetails.CardSwipeInfo.EncryptedTrack2))
            {
                return false;
            }

            if (string.IsNullOrEmpty(request.CardDetails.CardSwipeInfo.EncryptedMP))
            {
                return false;
            }

            if (string.IsNullOrEmpty(request.CardDetails.CardSwipeInfo.KSN))
            {
                return false;
            }

            if (string.IsNullOrEmpty(request.CardDetails.CardSwipeInfo.MPStatus))
            {
                return false;
            }

            if (string.IsNullOrEmpty(request.CardDetails.CardSwipeInfo.DeviceSerialNumber))
            {
                return false;
            }

            return true;
        }
        #endregion
    }

    /// <summary>
    /// Card transaction response
    /// </summary>
    [DataContract]
    public class CreditCardTransactionResponse
    {
        /// <summary>
        /// Sets `Timestamp` to local time when the object is built in code.
        /// `DataContractSerializer` does not run constructors, so a deserialized response takes
        /// `Timestamp` only from the payload.
        /// </summary>
        public CreditCardTransactionResponse()
        {
            this.Timestamp = DateTime.Now;
        }

        [DataMember]
        public Guid TransactionId { get; set; }

        [DataMember]
        public int TransactionNumber { get; set; }

        [DataMember]
        public Guid SessionId { get; set; }

        [DataMember]
        public Guid DeviceId { get; set; }

        [DataMember]
        public Payments.PaymentCard CreditCard { get; set; }

        [DataMember]
        public decimal ApprovedAmount { get; set; }

        [DataMember]
        public int ResponseCode { get; set; }

        [DataMember]
        public string ResponseText { get; set; }

        [DataMember]
        public DateTime Timestamp { get; set; }

        [DataMember]
        public bool Succeeded { get; set; }
    };
}
