using System;
using System.Runtime.Serialization;
using Renrotec.DAL.DTO.DataCards.GiftCards;
using Renrotec.DAL.DTO.Payments;

namespace Renrotec.PaymentProcessor
{
    // Serializable class to return gift card response
    public class GiftCardResponse
    {
        /// <summary>
        /// Without a DataContract attribute on the class, these DataMember attributes are ignored
        /// by DataContractSerializer, which then serializes every public property.
        /// </summary>
        [DataMember]
        public GiftCardTransactionType Type { get; set; }
        
        [DataMember]
        public Payment PaymentInfo { get; set; }

        [DataMember]
        public decimal Amount { get; set; }

        /// <summary>
        /// Balance and Amount are separate values; one does not imply the other.
        /// </summary>
        [DataMember]
        public decimal Balance { get; set; }

        [DataMember]
        public bool Succeeded { get; set; }

        [DataMember]
        public string Message { get; set; }

        [DataMember]
        public DateTime Timestamp { get; set; }

        /// <summary>
        /// Get or set the approval code (referred from Load Payment Response)
        /// </summary>
        [DataMember]
        public string ApprovalCode
        {
            // ApprovalCode is the value a later void needs to pass back as its original
            // authorization code.
            get;
            set;
        }

        /// <summary>
        /// Get or set the Reference code (referred from Load Payment Response)
        /// </summary>
        [DataMember]
        public string ReferenceCode
        {
            // ReferenceCode is likewise the value a void passes back as its original reference
            // code.
            get;
            set;
        }

        /// <summary>
        /// This gets or sets the status return code.
        /// </summary>
        [DataMember]
        public string StatusCode
        {
            // StatusCode and StatusMsg are plain strings with no mapping to Succeeded in this
            // class.
            get;
            set;
        }

        /// <summary>
        /// This gets or sets the status return message.
        /// </summary>
        [DataMember]
        public string StatusMsg
        {
            get;
            set;
        }
    }
}
