/*
 * Pairs a clerk id and a shift id as PaxObject fields 0 and 1.
 */
using Renrotec.PaymentProcessor.Adapter.PAX.Serialization;

namespace Renrotec.PaymentProcessor.Adapter.PAX
{
    [PaxObject]
    public class RequestCashierInformation
    {
        [PaxField(0)]
        public string ClerkId { get; set; }
        [PaxField(1)]
        public string ShiftId { get; set; }
    }
}
