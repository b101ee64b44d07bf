/*
 * Wraps one DsiEMVX control, created in the constructor, and passes a request's XML straight to
 * it, returning the reply XML as a response.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Bson;

namespace Renrotec.PaymentProcessor.MercuryDSI
{
    class EmvxProcessor
    {
        DSIEMVXLib.DsiEMVX _emvx;
        public EmvxProcessor()
        {
            _emvx = new DSIEMVXLib.DsiEMVX();
        }

        public DsiResponse ProcessCreditTransaction(DsiRequest request)
        {
            // Only the XML message is used here; the request's host list and timeouts are ignored
            // on this path.
            var xmlResp = _emvx.ProcessTransaction(request.XmlMessage);
           
            return new DsiResponse()
            {
                XmlMessage = xmlResp
            };
        }
    }
}
