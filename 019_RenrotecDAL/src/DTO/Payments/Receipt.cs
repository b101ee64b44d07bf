/*
 * Describes a receipt request for a check and a payment, with a destination type, signature,
 * approval and reference codes, email recipients and a memo. GetNetMailAddresses turns the string
 * recipients into MailAddress objects, and Copy makes a new receipt with its own recipient list.
 * Hashing rests on PaymentId.
 */
using System;
using System.Collections.Generic;
using System.Net.Mail;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Payments
{
    [Serializable, DataContract(Name="Receipt")]
    public class Receipt
    {
        /// <summary>
        /// Ticket Id
        /// </summary>
        [DataMember]
        public Guid CheckId { get; set; }
        /// <summary>
        /// Payment Information
        /// </summary>
        [DataMember]
        public Guid PaymentId { get; set; }
        /// <summary>
        /// Printer Id is ONLY filled when user would like to print the 
        /// receipt for their printer ID
        /// </summary>
        [DataMember]
        public Guid PrinterId { get; set; }

        [DataMember]
        public ReceiptDestinationType DestinationType { get; set; }
        [DataMember]
        public string SignatureImage { get; set; }
        [DataMember]
        public string ApprovalCode { get; set; }
        [DataMember]
        public string ReferenceCode { get; set; }
        [DataMember]
        public List<string> EmailAddress { get; set; }       
        [DataMember]
        public string Memo { get; set; }


        /// <summary>
        /// The hash depends only on PaymentId, so receipts for the same payment land in the same
        /// bucket.
        /// </summary>
        public override int GetHashCode()
        {
            return PaymentId.GetHashCode();
        }

        /// <summary>
        /// Returns an empty list when EmailAddress is null or empty. Each entry goes through the
        /// MailAddress constructor, which throws on a null, empty or malformed address and ends the
        /// whole call.
        /// </summary>
        public List<MailAddress> GetNetMailAddresses()
        {
            List<MailAddress> mailAddresses = new List<MailAddress>();
            if (EmailAddress != null && EmailAddress.Count > 0)
            {
                foreach(string email in EmailAddress)
                {
                    mailAddresses.Add(new MailAddress(email));
                }
            }

            return mailAddresses;
        }

        public Receipt Copy()
        {
            var receipt = new Receipt
                              {
                                  CheckId = CheckId,
                                  PaymentId = PaymentId,
                                  DestinationType = DestinationType,
                                  SignatureImage = SignatureImage,
                                  ApprovalCode = ApprovalCode,
                                  ReferenceCode = ReferenceCode,
                                  Memo = Memo
                              };

            // A new list is built, so adding or removing recipients on the copy leaves the
            // original untouched; a null list stays null.
            if(EmailAddress != null)
            {
                receipt.EmailAddress = new List<string>();
                receipt.EmailAddress.AddRange(EmailAddress);
            }

            return receipt;
        }
    }
}
