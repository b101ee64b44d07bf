using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Renrotec.Common.Utilities;
using Renrotec.DAL.DTO.Interface;

using NodaTime;

namespace Renrotec.DAL.DTO.Payments
{
    /// <summary>
    /// 
    /// Encapsulates all of the data we need to keep related to a payment.
    /// 
    /// </summary>
    [Serializable]
    [DataContract]
    public class Payment : BasePayment, ITraining, IEntityObject
    {
        public Payment() 
            : base()
        {
            this.Amount = 0;
            this.TipAmount = 0;
            this.PaymentType = PaymentType.Cash;
            // Starts as an empty dictionary so ProcessorPropertiesJSON produces JSON rather than
            // an empty string.
            ProcessorProperties = new Dictionary<string, string>();
        }

        /// <summary>
        /// For reporting and when printing receipts, we want to show a 
        /// display-specific order for the payments which reflects the order
        /// of how the payments are actually being applied, rather than the
        /// order we receive them from the DB.
        /// </summary>
        public static Comparison<Payment> DisplayOrderCompare = 
            (p1, p2) => p1.InsertionOrder.CompareTo(p2.InsertionOrder);

        [DataMember]
        public Guid? ParentPaymentId { get; set; }

        public Payment ParentPayment { get; set; }

        /// <summary>
        /// a readonly list of sub payments, i.e., this payment's transactions
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public List<Payment> PaymentTransactions { get; set; } 

        #region Offline Payment Properties

        /// <summary>
        /// indicates whether the payment was transacted
        /// when the host was offline
        /// </summary>
        [DataMember]
        public bool Offline { get; set; }


        /// <summary>
        /// if this payment is a corrected version of another payment, this is
        /// the id of that original payment
        /// </summary>
        [DataMember]
        public Guid? OfflineQueuedPaymentId { get; set; }

        /// <summary>
        /// if this payment was queued when the host was offline, this is the 
        /// payment that was ultimately submitted when we were back online
        /// </summary>
        [DataMember]
        public Payment OfflineRecoveredPayment { get; set; }
        
        [DataMember]
        public bool OfflineSafeToArchive { get; set; } 

        #endregion

        /// <summary>
        /// credit or debit
        /// </summary>
        [DataMember]
        public ProcessedByType ProcessedBy { get; set; }

        [DataMember]
        public int InsertionOrder { get; set; }

        /// <summary>
        /// a foreign key to Checks table which identifies the check
        /// associated with this payment
        /// </summary>
        [DataMember]
        public Guid CheckId { get; set; }

        /// <summary>
        /// convenience property not used in db
        /// </summary>
        public int CheckNumber {get;set;}

        /// <summary>
        /// session id of host when transacted
        /// </summary>
        [DataMember]
        public Guid SessionId { get; set; }

        /// <summary>
        /// gratuity applied to this transaction
        /// </summary>
        [DataMember]
        public decimal TipAmount { get; set; }

        /// <summary>
        /// the amount that the gratuity was adjusted due to a refund payment
        /// being added after the original payment
        /// </summary>
        [DataMember]
        public decimal TipAmountAdjusted { get; set; }

        /// <summary>
        /// the amount that is to be refferenced when returning how much is
        /// remaining after refunds on gratuities.
        /// </summary>
        [IgnoreDataMember]
        public decimal TipAmountRemainingAfterRefunds { get{ return TipAmount + TipAmountAdjusted; } }

        /// <summary>
        /// gratuity amount + check amount + tax amount
        /// </summary>
        [DataMember]
        public decimal Tender { get; set; }

        /// <summary>
        /// the amount of money customer gave as referenced in transact code
        /// </summary>
        [DataMember]
        public decimal ChangeDue { get; set; }

        /// <summary>
        /// unique constraint column. id of a particular paymentoption on the host
        /// this payment is associated with
        /// </summary>
        [DataMember]
        public Guid PaymentOptionId { get; set; }

        [DataMember]
        public Guid VaultReferenceId { get; set; }

        /// <summary>
        /// identifies the status of the payment code
        /// </summary>
        [DataMember]
        public AuthorizationStatus PaymentStatus { get; set; }

        /// <summary>
        /// identifies the state of the payment, i.e., 
        /// in progress, pending, in review, completed, etc.
        /// </summary>
        [DataMember]
        public TransactionState TransactionStatus { get; set; }

        [DataMember]
        public TransactionState PreviousTransactionStatus { get; set; }

        [DataMember]
        public TransactionType TransactionType { get; set; }

        /// <summary>
        /// identifies whether or not the transaction is voided
        /// </summary>
        [DataMember]
        public bool Voided { get; set;  }

        /// <summary>
        /// identifies whether or not this payment is a refund
        /// </summary>
        [DataMember]
        public bool Refund { get; set; }

        [DataMember]
        public PaymentReason Reason { get; set; }

        /// <summary>
        /// the response code from the Gateway
        /// </summary>
        [DataMember]
        public string AuthorizationMessage { get; set; }

        //for storage of information used to populate a receipt
        [DataMember]
        public PaymentCard CardDetails { get; set; }

        /// <summary>
        /// the transaction approval code returned from the Gateway
        /// </summary>
        [DataMember]
        public string ApprovalCode { get; set; }

        /// <summary>
        /// the transaction reference code returned from the Gateway
        /// </summary>
        [DataMember]
        public string ReferenceCode { get; set; }

        [DataMember]
        public string ProcessData { get; set; }

        [DataMember]
        public string RecordNo { get; set; }

        [XmlIgnore]
        public Dictionary<string, string> ProcessorProperties { get; set; }

        public string ProcessorPropertiesJSON
        {
            get
            {
                if (ProcessorProperties != null)
                {
                    return ObjUtils.GetJSONString(ProcessorProperties);
                }
                // Null properties serialize to an empty string rather than a JSON null.
                return string.Empty;
            }

            set
            {
                // An empty or null input is ignored and keeps the current dictionary, so it cannot
                // clear the properties.
                if (string.IsNullOrEmpty(value) == false)
                {
                    // A result that is not a string dictionary becomes null through the as cast.
                    ProcessorProperties = ObjUtils.GetObjectFromJson<Dictionary<string, string>>(value) as Dictionary<string, string>;
                }
            }
        }

        [DataMember]
        public int SequenceNumber { get; set; }

        /// <summary>
        /// receipt info
        /// </summary>
        [DataMember]
        public Receipt ReceiptInfo
        {
            get; set;
        }

        [DataMember]
        public bool IsTraining { get; set; }

        [DataMember]
        public string CardNumberDisplay
        {
            get
            {
                // Default shown without a usable card number: "0000" padded to 16 characters,
                // twelve asterisks then 0000.
                var cardLast4 = "0000";
                var len = 16;

                if (this.CardDetails != null &&
                    string.IsNullOrWhiteSpace(this.CardDetails.CardNumber) == false &&
                    this.CardDetails.CardNumber.Length >= 4)
                {
                    // Shows the last four digits, left-padded with asterisks to the real length; a
                    // 15-digit number ending 1234 shows eleven asterisks then 1234.
                    cardLast4 = this.CardDetails.CardNumber.Substring(this.CardDetails.CardNumber.Length - 4, 4);
                    len = this.CardDetails.CardNumber.Length;
                }

                // PadLeft never shortens, so a four-character number shows unmasked.
                cardLast4 = cardLast4.PadLeft(len, '*');

                return cardLast4.Trim();
            }
            // The setter ignores its value so that deserialization, which assigns every
            // DataMember, does not fail; the display is always derived.
            set
            {
                // we should definitely not be setting this when the underlying card number exists
            }
        }

        /// <summary>
        /// The name on the card, when the payment has card details.
        /// </summary>
        public string CardholderName { get { return CardDetails?.FullName; } }

        #region Gift-Card properties relevant to aggregate Payment properties

        /// <summary>
        /// unmasked gift card number of card purchased
        /// </summary>
        [DataMember]
        public string GiftCardNumber { get; set; }

        #endregion

        public override bool Equals(object obj)
        {
            // cast it to a payment first
            var other = obj as Payment;
            // Equality and hashing use only PaymentId, so Copy() results equal their source.
            if (other == null) { return false; }
            // now just compare the Payment ids
            return PaymentId == other.PaymentId;
        }

        public override int GetHashCode()
        {
            // just do a hash on the Payment id
            return PaymentId.GetHashCode();
        }

        public Payment Copy()
        {
            // Only the listed fields are copied; tip adjustments, refund and void flags, processor
            // properties, offline data and child payments start at defaults.
            return new Payment
                       {
                           Amount = Amount,
                           ApprovalCode = ApprovalCode,
                           AuthorizationMessage = AuthorizationMessage,
                           BusinessDate = BusinessDate,
                           CardDetails = CardDetails != null ? CardDetails.Copy() : null,
                           CheckId = CheckId,
                           DeviceId = DeviceId,
                           ParentPaymentId = ParentPaymentId,
                           PaymentId = PaymentId,
                           PaymentNumber = PaymentNumber,
                           PaymentStatus = PaymentStatus,
                           PaymentType = PaymentType,
                           ReceiptInfo = ReceiptInfo != null ? ReceiptInfo.Copy() : null,
                           ReferenceCode = ReferenceCode,
                           Offline = Offline,
                           SessionId = SessionId,
                           SequenceNumber = SequenceNumber,
                           TipAmount = this.TipAmount,
                           TransactionStatus = TransactionStatus,
                           TransactionTimestamp = TransactionTimestamp,
                           TransactionType = TransactionType,
                           UserId = UserId
                       };
        }

        public static Payment Copy(Payment p)
        {
            // A null input returns null instead of throwing.
            if (p != null)
            {
                return p.Copy();
            }
            return null;
        }

        #region IEntityObject

        /// <summary>
        /// The entity key is simply PaymentId, so setting one sets the other.
        /// </summary>
        public Guid PrimaryKey
        {
            get { return this.PaymentId; }
            set { this.PaymentId = value; }
        }

        [DataMember]
        public Payment OfflineApproval { get; set; }

        #endregion

    }
}
