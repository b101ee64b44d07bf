/*
 * Data contract describing a customer's stored-value card account, with a factory that fills in
 * the holder name, the full card number, a display-friendly last-four MaskedNumber and an empty
 * enrollment list.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
namespace Renrotec.DAL.DTO.Customer
{
    [DataContract]
    public class Account
    {
        public static Account Create(String fullName, String cardNumber)
        {
            // MaskedNumber falls back to the raw cardNumber when it is null, empty or shorter than
            // four characters after trimming; otherwise it keeps only the last four, so "
            // 123456789 " becomes "6789".
            String maskedNumber = cardNumber;

            if (!String.IsNullOrEmpty(cardNumber) && cardNumber.Trim().Length >= 4)
            {
                var trimmedNumber = cardNumber.Trim();
                maskedNumber = trimmedNumber.Substring(trimmedNumber.Length - 4, 4);
            }
            return new Account()
            {
                CustomerName = fullName,
                Number = cardNumber,
                MaskedNumber = maskedNumber,
                Enrollments = new List<ProgramEnrollment>()
            };
        }

        public Account()
        {


            Description = "Gift Card Account";
            Enrollments = new List<ProgramEnrollment>();
        }

        [DataMember]
        public String Description { get; set; }

        [DataMember]
        public String LoyaltyDescription { get; set; }

        [DataMember]
        public String CustomerName { get; set; }

        [DataMember]
        public String Number { get; set; }

        [DataMember]
        public String MaskedNumber { get; set; }

        [DataMember]
        public List<ProgramEnrollment> Enrollments { get; set; }

        [DataMember]
        public DateTime CreatedOn{ get; set; }
    }
}
