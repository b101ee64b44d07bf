/*
 * Holds the ids that locate a payment; Clone's memberwise copy is fully independent because every
 * property is a value type (Guid, int, int?).
 */
using System;

namespace Renrotec.PaymentProcessor
{
    public class PaymentReference : ICloneable
    {
        public Guid SessionId { get; set; }
        public Guid DeviceId { get; set; }
        public int? CheckNumber { get; set; }
        public Guid PaymentId { get; set; }
        public int PaymentNumber { get; set; }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
