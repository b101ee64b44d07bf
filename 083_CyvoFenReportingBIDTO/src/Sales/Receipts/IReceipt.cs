/*
 * Describes a receipt for a payment on a check: where it is sent, the signature image as a string,
 * the approval and reference codes, email addresses and a memo.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace CyvoFen.Reporting.BI.DTO.Sales.Receipts
{
    public interface IReceipt
    {
        [DataMember]
        Guid CheckId { get; set; }
        [DataMember]
        Guid PaymentId { get; set; }
        [DataMember]
        ReceiptDestinationType DestinationType { get; set; }
        [DataMember]
        string SignatureImage { get; set; }
        [DataMember]
        string ApprovalCode { get; set; }
        [DataMember]
        string ReferenceCode { get; set; }
        /// <summary>
        /// This is a list, so one receipt can name several email addresses.
        /// </summary>
        [DataMember]
        List<string> EmailAddress { get; set; }
        [DataMember]
        string Memo { get; set; }
    }
}
