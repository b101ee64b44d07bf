/*
 * Reports one coupon use through ICouponUsage: coupon id, error code and message, result text,
 * wallet code and the program involved.
 */
using Renrotec.DAL.DTO.Configuration;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.DataCards.Loyalty
{
    [DataContract]
    public class CouponUsage : ICouponUsage
    {
        public CouponUsage()
        {
            // Program starts as a new empty object, so a locally built instance can be read
            // without a null check.
            Program = new DTO.Configuration.Program();
        }

        [DataMember]
        public int CouponId { get; set; }

        [DataMember]
        public string ErrorCode { get; set; }

        [DataMember]
        public string ErrorMessage { get; set; }

        [DataMember]
        public DTO.Configuration.Program Program { get; set; }

        [DataMember]
        public string Result { get; set; }

        [DataMember]
        public int WalletCode { get; set; }
    }
}
