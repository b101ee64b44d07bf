/*
 * A single check's payment row in a check payment listing; it only holds values, and nothing here
 * derives TotalChargeAmount from PaymentAmount and TipAmount.
 */
using System;
using System.Runtime.Serialization;

namespace CyvoFen.Core.DTO.Reporting.CheckListing
{
    [Serializable]
    [DataContract]
    public class CheckPaymentListingDetail
    {
        [DataMember]
        public Int32 CheckNumber { get; set; }

        [DataMember]
        public String ServerName { get; set; }

        [DataMember]
        public decimal PaymentAmount { get; set; }

        [DataMember]
        public decimal TipAmount { get; set; }

        [DataMember]
        public decimal TotalChargeAmount { get; set; }

        [DataMember]
        public String Key { get; set; }

      
    }
}
