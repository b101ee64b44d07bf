/*
 * Carries one transaction request from the parent process: the XML message, the host list, the
 * connect and response timeouts, and which control to use.
 */
using System;

namespace Renrotec.PaymentProcessor.MercuryDSI
{
    public class DsiRequest
    {
        public string XmlMessage { get; set; }
        public string HostList { get; set; }
        public TimeSpan ConnectTimeout { get; set; }
        public TimeSpan ResponseTimeout { get; set; }
        public DatacapControlTypeEnum DatacapControlType { get; set; }
    }
}
