/*
 * Groups check payment rows under a named heading with the group's amount, charged tips and
 * quantity, plus a flag for showing tip amounts.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace CyvoFen.Core.DTO.Reporting.CheckListing
{
    [Serializable]
    [DataContract]
    public class CheckPaymentListingHeader
    {        [DataMember]
            public String GroupName { get; set; }
          [DataMember]
            public bool DisplayTipAmount { get; set; }
        [DataMember]
            public decimal Amount { get; set; }
        [DataMember]
            public decimal ChargedTips { get; set; }
        [DataMember]
            public int Quantity { get; set; }

        /// <summary>
        /// Not initialized, so null until assigned; Amount, ChargedTips and Quantity are stored
        /// separately and are not summed from it here.
        /// </summary>
        [DataMember]
        public List<CheckPaymentListingDetail> CheckPaymentListingDetails { get; set; }
    }
}
