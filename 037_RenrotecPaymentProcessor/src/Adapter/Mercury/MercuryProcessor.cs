/*
 * Sends request dictionaries to the payment service and returns the reply as a string dictionary.
 * Requests go either over SOAP through a wsSoapClient or through a local payment device served by
 * a separate child process. Each path builds XML with XMLHelper.BuildXMLRequest and records
 * DateTime.Now just before sending. It then parses the XML reply with XMLHelper.ParseXMLResponse,
 * adds that time under TimeStampCreated and logs the result. The device paths pass a DsiRequest to
 * a newly started process as BSON over two anonymous pipes, one per direction, and read back a
 * DsiResponse whose XmlMessage is parsed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Pipes;
using System.ServiceModel;
using System.Threading.Tasks;
using Renrotec.Common.WCF;
using Renrotec.PaymentProcessor.MercuryDSI;
using Renrotec.PaymentProcessor.MercuryWebServices;
using log4net;
using Newtonsoft.Json;
using Newtonsoft.Json.Bson;

namespace Renrotec.PaymentProcessor.Adapter.Mercury
{
    internal static class MercuryProcessor
    {
        private static readonly ILog Log = LogManager.GetLogger("Mercury");

        public static async Task<Dictionary<string, string>> ProcessCreditTransactionViaWebServiceAsync(
            Dictionary<string, object> requestDictionary, string password, string webServiceUrl)
        {
            var xmlRequest = XMLHelper.BuildXMLRequest(requestDictionary).ToString();
            // The await lies inside the using block, so the client is disposed only after the call
            // has completed.
            using (wsSoapClient client = CreateSoapClient(webServiceUrl))
            {
                Log.DebugFormat("Calling CreditTransactionAsync. Url = {0}", webServiceUrl);
                var timeStampCreated = DateTime.Now;
                return
                    ParseResponse(
                        await client.CreditTransactionAsync(xmlRequest, password), timeStampCreated);
            }
        }

        public static Dictionary<string, string> ProcessCreditTransactionViaWebService(
            Dictionary<string, object> requestDictionary, string password, string webServiceUrl)
        {
            var xmlRequest = XMLHelper.BuildXMLRequest(requestDictionary).ToString();
            using (wsSoapClient client = CreateSoapClient(webServiceUrl))
            {
                Log.DebugFormat("Calling CreditTransaction. Url = {0}", webServiceUrl);
                var timeStampCreated = DateTime.Now;
                return
                    ParseResponse(
                        client.CreditTransaction(xmlRequest, password), timeStampCreated);
            }
        }

        /// <summary>
        /// Looks up an existing transaction by merchant id and invoice number through CTranDetail
        /// instead of sending a new one.
        /// </summary>
        public static Dictionary<string, string> QueryCreditTransactionViaWebService(
          string mechantId, string password,
          string invoiceNo,
          string webServiceUrl)
        {
            using (wsSoapClient client = CreateSoapClient(webServiceUrl))
            {
                Log.DebugFormat("Calling CTranDetail. Url = {0}", webServiceUrl);
                var timeStampCreated = DateTime.Now;
                return
                    ParseResponse(
                          client.CTranDetail(mechantId, password, invoiceNo),
                          timeStampCreated);
            }
        }

        /// <summary>
        /// A new client and HTTPS binding are built on every call. The send timeout comes from
        /// CreditCardConfiguration and the other binding settings from BindingFactory.
        /// </summary>
        private static wsSoapClient CreateSoapClient(string webServiceUrl)
        {
            var basicHttpsBinding = BindingFactory.CreateBasicHttpsBinding(CreditCardConfiguration.SendTimeout);
            var endpointAddress = new EndpointAddress(webServiceUrl);

            return new wsSoapClient(basicHttpsBinding, endpointAddress);
        }

        /// <summary>
        /// Dictionary.Add throws if the parsed reply already holds a TimeStampCreated key. The
        /// invariant culture writes the stamp as MM/dd/yyyy HH:mm:ss, which MercuryInterpreter
        /// parses back.
        /// </summary>
        private static Dictionary<string, string> ParseResponse(string xmlResponse, DateTime timeStampCreated)
        {
            var responseData = XMLHelper.ParseXMLResponse(xmlResponse);
            responseData.Add("TimeStampCreated", timeStampCreated.ToString(CultureInfo.InvariantCulture));
            Logging.WriteLogResponseData(responseData);
            return responseData;
        }

        public static Dictionary<string, string> ProcessCreditTransactionViaPaymentDevicePDCX(
            Dictionary<string, object> requestDictionary, int comPort, string hostList)
        {
            try
            {
                // The caller's dictionary is changed in place. An existing ComPort entry is kept,
                // and the comPort argument then serves only the child process arguments and the
                // log.
                if (!requestDictionary.ContainsKey("ComPort"))
                {
                    requestDictionary.Add("ComPort", comPort.ToString());
                }
                Log.DebugFormat("Building xmlRequest");
                var xmlRequest = XMLHelper.BuildXMLRequest(requestDictionary).ToString();
                Log.DebugFormat("Calling ProcessCreditTransactionViaPaymentDevice");
                return ProcessCreditTransactionViaPaymentDevicePDCX(xmlRequest, comPort, hostList);
            }
            catch (Exception ex)
            {
                // The exception is logged and rethrown with a bare throw, which keeps its original
                // stack trace.
                Log.Error(ex);
                throw;
            }

        }

        private static Dictionary<string, string> ProcessCreditTransactionViaPaymentDevicePDCX(
                    string xmlRequest, int comPort, string hostList)
        {
            var timeStampCreated = DateTime.Now;
            // PDCX requests carry connect and response timeouts and the host list; the response
            // wait is fixed at 60 seconds.
            var request = new DsiRequest
            {
                XmlMessage = xmlRequest,
                ConnectTimeout = CreditCardConfiguration.SendTimeout,
                ResponseTimeout = TimeSpan.FromSeconds(60),
                HostList = hostList,
                DatacapControlType = DatacapControlTypeEnum.dsiPDCX
            };

            Log.DebugFormat(
                "Processing Credit Transaction via PDCX. ComPort = {0}, ConnectTimeout = {1}, ResponseTimeout = {2}",
                comPort, request.ConnectTimeout, request.ResponseTimeout);
            var responseData = XMLHelper.ParseXMLResponse(SendDsiRequestToChildProcess(request, comPort).XmlMessage);
            responseData.Add("TimeStampCreated", timeStampCreated.ToString(CultureInfo.InvariantCulture));
            Logging.WriteLogResponseData(responseData);
            return responseData;
        }

        public static Dictionary<string, string> ProcessCreditTransactionViaPaymentDeviceEMVX(
            Dictionary<string, object> requestDictionary, int comPort)
        {
            if (!requestDictionary.ContainsKey("ComPort"))
            {
                requestDictionary.Add("ComPort", comPort.ToString());
            }

            // Dictionary.Add throws if HostOrIP or IpPort is already present, so the same
            // dictionary cannot come through here twice. EMVX requests always target the loopback
            // address on port 9000.
            requestDictionary.Add("HostOrIP", "127.0.0.1");
            requestDictionary.Add("IpPort", "9000");

            var xmlRequest = XMLHelper.BuildXMLRequest(requestDictionary).ToString();
            return ProcessCreditTransactionViaPaymentDeviceEMVX(xmlRequest, comPort);
        }

        private static Dictionary<string, string> ProcessCreditTransactionViaPaymentDeviceEMVX(string xmlRequest, int comPort)
        {
            var timeStampCreated = DateTime.Now;
            // Unlike PDCX, only the XML and control type are set; timeouts and host list keep
            // DsiRequest's defaults.
            var request = new DsiRequest
            {
                XmlMessage = xmlRequest,
                DatacapControlType = DatacapControlTypeEnum.dsiEMVX
            };

            Log.DebugFormat("Processing Credit Transaction via EMVX. ComPort = {0}", comPort);
            var responseData = XMLHelper.ParseXMLResponse(SendDsiRequestToChildProcess(request, comPort).XmlMessage);
            responseData.Add("TimeStampCreated", timeStampCreated.ToString(CultureInfo.InvariantCulture));
            Logging.WriteLogResponseData(responseData);
            return responseData;
        }

        /// <summary>
        /// Runs one request in a child process started from the assembly that defines DsiRequest,
        /// blocking until the reply is read. The command line passes the outgoing pipe's client
        /// handle, then the incoming pipe's, then "COM" plus the port, so comPort 3 gives COM3.
        /// </summary>
        private static DsiResponse SendDsiRequestToChildProcess(DsiRequest request, int comPort)
        {
            // Create the server streams.
            try
            {
                // Inheritable handles, together with UseShellExecute false, let the child open the
                // pipe ends named on its command line.
                using (var pipeServerOut = new AnonymousPipeServerStream(PipeDirection.Out, HandleInheritability.Inheritable))
                using (var pipeServerIn = new AnonymousPipeServerStream(PipeDirection.In, HandleInheritability.Inheritable))
                {
                    using (var bsonWriter = new BsonWriter(pipeServerOut))
                    using (var bsonReader = new BsonReader(pipeServerIn))
                    {
                        // Launch the client process.
                        var assemblyLocation = typeof(DsiRequest).Assembly.Location;
                        var startInfo = new ProcessStartInfo
                        {
                            FileName = assemblyLocation,
                            Arguments = string.Format("{0} {1} COM{2}", pipeServerOut.GetClientHandleAsString(),
                                pipeServerIn.GetClientHandleAsString(), comPort),
                            UseShellExecute = false
                        };
                        using (var process = Process.Start(startInfo))
                        {
                            // The parent drops its handle copies only after Process.Start, since
                            // the child inherits them at start. Dropping them lets the parent's
                            // read see the pipe close if the child exits.
                            Log.InfoFormat("Launched process {0} to handle datacap {1} request", process.Id,
                                request.DatacapControlType);

                            // Free the local copies of the stream pipe handles.
                            pipeServerOut.DisposeLocalCopyOfClientHandle();
                            pipeServerIn.DisposeLocalCopyOfClientHandle();

                            var serializer = new JsonSerializer();
                            // The request goes out as one BSON document. Deserialize then blocks
                            // on the incoming pipe until the child writes a DsiResponse.
                            serializer.Serialize(bsonWriter, request);
                            return serializer.Deserialize<DsiResponse>(bsonReader);
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }
    }
}
