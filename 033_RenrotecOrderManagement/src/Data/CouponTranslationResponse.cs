/*
 * Result of translating a coupon: the numeric coupon id, with an optional adjustment reason id and
 * an optional customer id.
 */
using System.Runtime.Serialization;
using System;

namespace Renrotec.OrderManagement.Data
{
    [DataContract]
    public class CouponTranslationResponse
    {
        [DataMember]
        public Guid? AdjustmentReasonId { get; set; }
            
        [DataMember]
        public Guid? CustomerId { get; set; }
            
        [DataMember]
        public int CouponId { get; set; }
    }
}
