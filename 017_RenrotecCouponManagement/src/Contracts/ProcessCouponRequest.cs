/*
 * Carries the inputs of one coupon-processing call as a data contract; every property is a
 * DataMember, so renaming one changes its serialized name.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.CouponManagement.Contracts
{
    [DataContract]
    [Serializable]
    public class ProcessCouponRequest
    {
        [DataMember]
        public Guid DeviceId { get; set; }

        [DataMember]
        public Guid UserId { get; set; }

        [DataMember]
        public Guid SessionId { get; set; }

        [DataMember]
        public string CouponCode { get; set; }

        [DataMember]
        public Guid DayPartId { get; set; }
        
        /// <summary>
        /// Nullable here, whereas ICouponManager.ProcessCoupon takes a non-nullable checkId.
        /// </summary>
        [DataMember]
        public Guid? CheckId { get; set; }

        [DataMember]
        public bool GroupBySeat { get; set; }

        [DataMember]
        public bool AcceptExpiredCoupon { get; set; }

        [DataMember]
        public bool? ApplyToAllItems { get; set; }
    }   
}
