namespace CyvoFen.Reporting.BI.DTO.Sales.DataCards.GiftCards
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Implementation of a gift card transaction.
    /// </summary>
    [Serializable]
    [DataContract]
    public class GiftCardTransaction : IGiftCardTransaction
    {
        /// <summary>
        /// Gets or sets the unique id for the transaction.
        /// </summary>
        [DataMember]
        public Guid TransactionId { get; set; }

        /// <summary>
        /// Gets or sets the gift card info for the transaction.
        /// </summary>
        [DataMember]
        public GiftCard GiftCardInfo { get; set; }

        /// <summary>
        /// Gets or sets the type of transaction to run.
        /// </summary>
        [DataMember]
        public GiftCardTransactionType TransactionType { get; set; }

        /// <summary>
        /// Gets or sets the id of the program that this transaction ran under.
        /// </summary>
        [DataMember]
        public Guid ProgramId { get; set; }

        /// <summary>
        /// Gets or sets the requested amount.
        /// </summary>
        [DataMember]
        public decimal RequestedAmount { get; set; }

        /// <summary>
        /// Gets or sets the status of the transaction.
        /// </summary>
        [DataMember]
        public GiftCardTransactionState TransactionStatus { get; set; }

        /// <summary>
        /// Gets or sets the number assigned by the gift card server.
        /// </summary>
        [DataMember]
        public int? TransactionNumber { get; set; }

        /// <summary>
        /// Gets or sets the date and time recorded by the gift card server for the transaction.
        /// </summary>
        [DataMember]
        public DateTimeOffset? TransactionDateTime { get; set; }

        /// <summary>
        /// Gets or sets the approved amount if the transaction was processed.
        /// </summary>
        [DataMember]
        public decimal? ApprovedAmount { get; set; }

        /// <summary>
        /// Gets or sets the authorization code provided by the gift card server.
        /// </summary>
        [DataMember]
        public string AuthorizationCode { get; set; }

        /// <summary>
        /// Gets or sets the id for the check that this transaction is part of.
        /// </summary>
        [DataMember]
        public Guid CheckId { get; set; }

        /// <summary>
        /// Gets or sets the adjustment that this transaction is related to.
        /// </summary>
        [DataMember]
        public Guid AdjustmentId { get; set; }
    }
}
