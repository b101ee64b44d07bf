/*
 * Takes cashout commands as a transactional WCF operation and copies their fields into the
 * CashoutCommand type used by the command bridge. It then forwards them to the Payment endpoint of
 * the data handler web service. Before sending, it probes the service's base URL with a plain HTTP
 * request and treats any status other than 200 as the service being down. Every failure, including
 * that probe, is logged and rethrown, so the surrounding transaction does not complete.
 */
using System;
using System.ServiceModel;
using Renrotec.Common.Utils;
using Renrotec.DataService.Bridge.CommandWebBridge.Services;
using Renrotec.DataService.ServiceBus.Data.Cashout;
using log4net;
using RestSharp;
using CashoutCommand = Renrotec.DataService.Bridge.CommandWebBridge.Services.CashoutCommand;


namespace Renrotec.DataService.Bridge.CashoutSession
{
    /// <summary>
    /// A single instance with single concurrency means calls are handled one at a time on one
    /// shared object.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Single,
                       ReleaseServiceInstanceOnTransactionComplete = false, Namespace = "http://www.vendor.example/2014/07/Renrotec.DataService")]
    public class CashoutService : WsHttpClientBase, ICashoutService
    {
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        [OperationBehavior(TransactionScopeRequired = true)]
        public void Handle(CashoutDataCommand cmd)
        {
            try
            {
                // The incoming command is copied field by field. A field added to
                // CashoutDataCommand is not forwarded unless it is also mapped here.
                var cashoutCommand = new CashoutCommand
                {
                    CommandId = cmd.CommandId,
                    BusinessDate = cmd.BusinessDate,
                    Data = cmd.Data,
                    DataSchemaVersion = cmd.DataSchemaVersion,
                    SiteId = cmd.SiteId,
                    UserId = cmd.UserId
                };
               

                // The payment endpoint is the configured base URL with "/Payment" appended. The
                // probe below checks the base URL, not this endpoint.
                var serviceAddres = new EndpointAddress(DataServiceSettings.DataHandlerWebServiceUrl + "/Payment");

                // Check if web service is up.
                var client = new RestClient(DataServiceSettings.DataHandlerWebServiceUrl);
                // A RestRequest with no resource uses RestSharp's default GET method against the
                // client's base URL.
                var apiRequest = new RestRequest();
                var apiResponse = client.Execute(apiRequest);

                // Only 200 counts as available. Any other status, such as 204 or a redirect,
                // aborts the send with the same exception as an outage.
                if (apiResponse.StatusCode != System.Net.HttpStatusCode.OK)
                {
                    throw new Exception("Service not available. Retry, queue and try later.");
                }

                using (var paymentServiceClient = new PaymentServiceClient(_wsHttpBinding, serviceAddres))
                {
                    // Credentials are added only when the inherited flag is set and the client
                    // exposes a credentials object.
                    if (_sendUserPassword && paymentServiceClient.ClientCredentials != null)
                    {
                        paymentServiceClient.ClientCredentials.UserName.UserName = DataServiceSettings.UserId;
                        paymentServiceClient.ClientCredentials.UserName.Password = DataServiceSettings.Password;
                    }

                    Log.DebugFormat("Sending to Data Handler Service: Cashout CommandId: {0}", cashoutCommand.CommandId);
                    paymentServiceClient.SendCashoutCommand(cashoutCommand);
                }

            }
            catch (Exception ex)
            {
                // Logged and rethrown: the call fails and the transaction does not complete.
                Log.Error(ex);
                throw;
            }
        }
    }
}
