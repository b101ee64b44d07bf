/*
 * Forwards a queued paidout command to the data handler web service. Handle copies the incoming
 * command into the PaidoutCommand contract, probes the handler's base URL, and only after a 200
 * reply opens a PaymentServiceClient on the WsHttpClientBase binding to send the command. Every
 * failure leaves through the catch block.
 */
using System;
using System.ServiceModel;
using Renrotec.Common.Utils;
using Renrotec.DataService.Bridge.CommandWebBridge.Services;
using Renrotec.DataService.ServiceBus.Data.Paidout;
using log4net;
using RestSharp;
using PaidoutCommand = Renrotec.DataService.Bridge.CommandWebBridge.Services.PaidoutCommand;


namespace Renrotec.DataService.Bridge.PaidoutSession
{
    /// <summary>
    /// One instance serves every call, one call at a time, and is kept after each transaction
    /// completes, so the class holds no per-call state.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Single,
                       ReleaseServiceInstanceOnTransactionComplete = false, Namespace = "http://www.vendor.example/2011/12/Renrotec.DataService")]
    public class PaidoutService : WsHttpClientBase, IPaidoutService
    {
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        [OperationBehavior(TransactionScopeRequired = true)]
        public void Handle(PaidoutDataCommand cmd)
        {
            try
            {
                // PaidoutType is not set here, so it is sent as its enum default.
                var paidoutCommand = new PaidoutCommand
                {
                    CommandId = cmd.CommandId,
                    BusinessDate = cmd.BusinessDate,
                    Data = cmd.Data,
                    DataSchemaVersion = cmd.DataSchemaVersion,
                    SiteId = cmd.SiteId
                };

                // The payment endpoint is the handler URL with "/Payment" appended, while the
                // probe below goes to the bare URL.
                var serviceAddres = new EndpointAddress(DataServiceSettings.DataHandlerWebServiceUrl + "/Payment");

                // Check if web service is up.
                var client = new RestClient(DataServiceSettings.DataHandlerWebServiceUrl);
                var apiRequest = new RestRequest();
                var apiResponse = client.Execute(apiRequest);

                // Any status but 200, including a redirect or a 204, counts as down and throws
                // before any command is sent.
                if (apiResponse.StatusCode != System.Net.HttpStatusCode.OK)
                {
                    throw new Exception("Service not available. Retry, queue and try later.");
                }

                using (var paymentServiceClient = new PaymentServiceClient(_wsHttpBinding, serviceAddres))
                {
                    // Credentials are set only when the base class flag asks for them and the
                    // client exposes a credentials object; otherwise none are set here.
                    if (_sendUserPassword && paymentServiceClient.ClientCredentials != null)
                    {
                        paymentServiceClient.ClientCredentials.UserName.UserName = DataServiceSettings.UserId;
                        paymentServiceClient.ClientCredentials.UserName.Password = DataServiceSettings.Password;
                    }

                    Log.DebugFormat("Sending to Data Handler Service: Paidout CommandId: {0}", paidoutCommand.CommandId);
                    paymentServiceClient.SendPaidoutCommand(paidoutCommand);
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
