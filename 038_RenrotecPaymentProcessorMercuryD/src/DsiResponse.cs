/*
 * Holds the XML string returned by a control, sent back to the parent.
 */
namespace Renrotec.PaymentProcessor.MercuryDSI
{
    public class DsiResponse
    {
        public string XmlMessage { get; set; }
    }
}
