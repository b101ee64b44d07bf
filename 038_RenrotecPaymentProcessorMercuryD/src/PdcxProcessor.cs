/*
 * Wraps one DsiPDCX control, created in the constructor. On each call it first sets the control's
 * server host list and its connect and response timeouts from the request, then sends the XML
 * message and wraps the returned XML as a response.
 */
using log4net;
using Newtonsoft.Json;
using Newtonsoft.Json.Bson;
using System.Linq;

namespace Renrotec.PaymentProcessor.MercuryDSI
{
    class PdcxProcessor
    {
        /// <summary>
        /// Passed as the process-control argument to both ServerIPConfig and ProcessTransaction.
        /// </summary>
        const short PROCESS_CONTROL = 1;
        private DSIPDCXLib.DsiPDCX _pdcx;
        private static readonly ILog Log = LogManager.GetLogger("MercuryPDCX");

        public PdcxProcessor()
        {
            Log.DebugFormat("Instantiating DsiPDCX");
            _pdcx = new DSIPDCXLib.DsiPDCX();
        }

        public DsiResponse ProcessCreditTransaction(DsiRequest request)
        {
            _pdcx.ServerIPConfig(request.HostList, PROCESS_CONTROL);
            // The short cast drops fractions of a second, so a timeout of 30.9 seconds is sent as
            // 30.
            _pdcx.SetConnectTimeout((short)request.ConnectTimeout.TotalSeconds);
            _pdcx.SetResponseTimeout((short)request.ResponseTimeout.TotalSeconds);

            Log.DebugFormat("Sending transaction to DsiPDCX");
            var xmlResp = _pdcx.ProcessTransaction(request.XmlMessage, PROCESS_CONTROL, string.Empty, string.Empty);

            Log.DebugFormat("Process returned from PDCX, returning response");
            return new DsiResponse()
            {
                XmlMessage = xmlResp                
            };
        }
    }
}
