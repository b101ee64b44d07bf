/*
 * Sends one Heartland POS gateway transaction through the generated WCF client and hands back the
 * raw reply, in an async form and a blocking form that run the same steps. Each call may first
 * widen the process-wide TLS setting. It then points a new client at the given URL and wraps the
 * caller's credentials and transaction in a version-10 request envelope. After that it opens the
 * channel, optionally logs the serialized transaction, sends the request, closes the channel and
 * returns the reply. No exception is caught here; the callers in HeartlandWebServices catch them
 * and turn them into null.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Renrotec.Common.Utils;
using Renrotec.PaymentProcessor.HeartlandWebServices;
using log4net;
using System.ServiceModel;
using Exception = System.Exception;


namespace Renrotec.PaymentProcessor.Adapter.Heartland
{
    internal static class HeartlandProcessor
    {
        private static readonly ILog Log = LogManager.GetLogger("Heartland");

        /// <summary>
        /// Process credit transaction via web service.
        /// </summary>
        /// <param name="header">Authentication info</param>
        /// <param name="transaction">Payment transaction type</param>
        /// <param name="webServiceUrl">Payment provider URL</param>
        public static async Task<DoTransactionResponse> ProcessCreditTransactionViaWebServiceAsync(RequestHeader header, PosRequestVer10Transaction transaction, string webServiceUrl)
        {
            // The protocol is replaced only when the setting is exactly Ssl3 combined with Tls;
            // any other value, including one that already has Tls12, is left as it is.
            // ServicePointManager is global, so the change applies to every later connection in
            // the process, not just this client.
            if (ServicePointManager.SecurityProtocol == (SecurityProtocolType.Ssl3 | SecurityProtocolType.Tls))
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

            var client = new PosGatewayInterfaceClient();
            // The parameterless client takes its binding from configuration, and only the endpoint
            // address is swapped for the caller's URL.
            client.Endpoint.Address = new EndpointAddress(webServiceUrl);
            Log.DebugFormat("Calling CreditTransaction. Url = {0}", webServiceUrl);

            // The header is copied field by field from RequestHeader. DeveloperId maps onto the
            // gateway's DeveloperID property, and the transaction object is passed through as
            // given.
            var posRequest = new PosRequest
            {
                Ver10 = new PosRequestVer10
                {
                    Header = new PosRequestVer10Header
                    {
                        LicenseId = header.LicenseId,
                        SiteId = header.SiteId,
                        DeviceId = header.DeviceId,
                        UserName = header.UserName,
                        Password = header.Password,
                        DeveloperID = header.DeveloperId,
                        VersionNbr = header.VersionNbr
                    },
                    Transaction = transaction
                },
            };

            client.Open();
            // Only the transaction part is serialized, so this entry doesn't contain the header's
            // credentials.
            if (ApplicationSettings.SendHeartLandRequestToFile)
            {
                Log.DebugFormat("Request to HeartLand = {0}", Utility.Serialize(transaction));
            }

            // The async proxy returns the DoTransactionResponse wrapper rather than the
            // PosResponse itself; ProcessRequestAsync unwraps it through its PosResponse property.
            DoTransactionResponse posResponse = await client.DoTransactionAsync(posRequest);
            client.Close();
            return posResponse;
        }


        /// <summary>
        /// Process credit transaction via web service.
        /// </summary>
        /// <param name="header">Authentication info</param>
        /// <param name="transaction">Payment transaction type</param>
        /// <param name="webServiceUrl">Payment provider URL</param>
        public static PosResponse ProcessCreditTransactionViaWebService(RequestHeader header, PosRequestVer10Transaction transaction, string webServiceUrl)
        {
            // Same global TLS check as the async method; it makes no difference which of the two
            // methods runs first.
            if (ServicePointManager.SecurityProtocol == (SecurityProtocolType.Ssl3 | SecurityProtocolType.Tls))
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

            var client = new PosGatewayInterfaceClient()
            {
                Endpoint =
                {
                    Address = new EndpointAddress(webServiceUrl)
                }
            };
            Log.DebugFormat("Calling CreditTransaction. Url = {0}", webServiceUrl);

            var posRequest = new PosRequest
            {
                Ver10 = new PosRequestVer10
                {
                    Header = new PosRequestVer10Header
                    {
                        LicenseId = header.LicenseId,
                        SiteId = header.SiteId,
                        DeviceId = header.DeviceId,
                        UserName = header.UserName,
                        Password = header.Password,
                        DeveloperID = header.DeveloperId,
                        VersionNbr = header.VersionNbr
                    },
                    Transaction = transaction
                },
            };
            client.Open();
            if (ApplicationSettings.SendHeartLandRequestToFile)
            {
                Log.DebugFormat("Request to HeartLand = {0}", Utility.Serialize(transaction));
            }

            // The blocking proxy returns the PosResponse directly, so callers of this method use
            // the reply without unwrapping it.
            PosResponse posResponse = client.DoTransaction(posRequest);
            client.Close();
            return posResponse;
        }
    }
}
