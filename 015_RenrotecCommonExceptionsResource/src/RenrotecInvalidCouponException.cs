/*
 * Fault detail for an invalid coupon; it holds nothing but the base message.
 */
using System.Runtime.Serialization;

namespace Renrotec.Common.Exceptions
{
    [DataContract]
    public class RenrotecInvalidCouponException : RenrotecBaseException
    {
        public RenrotecInvalidCouponException(string message) : base(message) { }
    }
}
