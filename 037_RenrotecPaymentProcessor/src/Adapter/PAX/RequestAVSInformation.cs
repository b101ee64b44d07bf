/*
 * Groups a zip code and two address lines as a PaxObject, ordered by PaxField index 0, 1 and 2.
 */
using Renrotec.PaymentProcessor.Adapter.PAX.Serialization;

namespace Renrotec.PaymentProcessor.Adapter.PAX
{
    [PaxObject]
    public class RequestAVSInformation
    {
        [PaxField(0)]
        public string ZipCode { get; set; }
        [PaxField(1)]
        public string Address { get; set; }
        [PaxField(2)]
        public string Address2 { get; set; }
    }
}
