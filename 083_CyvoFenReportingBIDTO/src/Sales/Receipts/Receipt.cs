/*
 * Receipt data for one payment on one check, linked by CheckId and PaymentId. It carries the
 * destination type, the signature image as a string, codes, email addresses and a memo.
 */
namespace CyvoFen.Reporting.BI.DTO.Sales.Receipts
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    [Serializable]
    public class Receipt : IReceipt
    {
        [DataMember]
        public Guid CheckId { get; set; }
        [DataMember]
        public Guid PaymentId { get; set; }
        [DataMember]
        public ReceiptDestinationType DestinationType { get; set; }
        [DataMember]
        public string SignatureImage { get; set; }
        [DataMember]
        public string ApprovalCode { get; set; }
        [DataMember]
        public string ReferenceCode { get; set; }

        /// <summary>
        /// No constructor creates this list, so it is null until assigned.
        /// </summary>
        [DataMember] 
        public List<string> EmailAddress { get; set; }
        [DataMember]
        public string Memo { get; set; }
    }
}
