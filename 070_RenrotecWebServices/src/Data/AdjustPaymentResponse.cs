using System;
using System.Runtime.Serialization;
using Renrotec.DAL.DTO.Payments;

namespace Renrotec.WebServices.Data
{
    /// <summary>
    /// Response to the request to adjust a payment.
    /// </summary>
    [Serializable]
    [DataContract]
    public class AdjustPaymentResponse
    {
        #region Properties

        /// <summary>
        /// Gets or sets the payment's ID.
        /// </summary>
        [DataMember]
        public Guid PaymentId { get; set; }

        /// <summary>
        /// Gets or sets the payment's sequence number.
        /// </summary>
        [DataMember]
        public int PaymentNumber { get; set; }

        /// <summary>
        /// Gets or sets the payment's type.
        /// </summary>
        [DataMember]
        public PaymentType PaymentType { get; set; }

        /// <summary>
        /// Gets or sets the payment's status.
        /// </summary>
        [DataMember]
        public AuthorizationStatus PaymentStatus { get; set; }

        /// <summary>
        /// Gets or sets the payment's approval code.
        /// </summary>
        [DataMember]
        public string ApprovalCode { get; set; }

        /// <summary>
        /// Gets or sets the payment's reference code.
        /// </summary>
        [DataMember]
        public string ReferenceCode { get; set; }

        /// <summary>
        /// Gets or sets the payment's requested amount.
        /// </summary>
        [DataMember]
        public decimal RequestedAmount { get; set; }

        /// <summary>
        /// Gets or sets the payment's approved amount
        /// </summary>
        [DataMember]
        public decimal ApprovedAmount { get; set; }

        /// <summary>
        /// Gets or sets the payment's approved tip amount.
        /// </summary>
        [DataMember]
        public decimal ApprovedTipAmount { get; set; }

        /// <summary>
        /// Gets or sets the payment's balance.
        /// </summary>
        [DataMember]
        public decimal Balance { get; set; }

        /// <summary>
        /// Gets or sets the response's timestamp.
        /// </summary>
        [DataMember]
        public DateTime Timestamp { get; set; }

        /// <summary>
        /// Gets or sets the payment status code.
        /// </summary>
        [DataMember]
        public string StatusCode { get; set; }

        /// <summary>
        /// Gets or sets the payment status message.
        /// </summary>
        [DataMember]
        public string StatusMsg { get; set; }

        /// <summary>
        /// Gets or sets a message assocaited with the response.
        /// </summary>
        [DataMember]
        public string Message { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whetehr the request succeeded.
        /// </summary>
        [DataMember]
        public bool Succeeded { get; set; }

        /// <summary>
        /// Gets or sets the string that contains the card number along with the card type and entry mode. For debitcard only.
        /// </summary>
        [DataMember]
        public string CardNumberDisplay { get; set; }

        #endregion
    }
}
