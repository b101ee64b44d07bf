/*
 * Forwards a queued labor punch command to the data handler web service. Handle maps the incoming
 * command onto the PunchCommand contract, probes the handler's base URL, and only after a 200
 * reply opens a LaborServiceClient on the WsHttpClientBase binding to send it. Every failure
 * leaves through the catch block.
 */
using System;
using System.ServiceModel;
using Renrotec.Common.Utils;
using Renrotec.DataService.Bridge.CommandWebBridge.Services;
using Renrotec.DataService.ServiceBus.Data.Labor;
using log4net;
using RestSharp;
using PunchCommand = Renrotec.DataService.Bridge.CommandWebBridge.Services.PunchCommand;


namespace Renrotec.DataService.Bridge.TimecardSession
{
    /// <summary>
    /// One instance serves every call, one call at a time, and is kept after each transaction
    /// completes, so nothing per-call is stored on it.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Single,
                       ReleaseServiceInstanceOnTransactionComplete = false, Namespace = "http://www.vendor.example/2011/12/Renrotec.DataService")]
    public class TimecardService : WsHttpClientBase, ITimecardService
    {
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        [OperationBehavior(TransactionScopeRequired = true)]
        public void Handle(LaborDataCommand cmd)
        {
            try
            {
                // PunchCommand has no business date, so only these four fields are copied.
                var punchCommand = new PunchCommand
                {
                    CommandId = cmd.CommandId,
                    Data = cmd.Data,
                    DataSchemaVersion = cmd.DataSchemaVersion,
                    SiteId = cmd.SiteId
                };

                // The labor endpoint is the handler URL with "/Labor" appended, while the probe
                // goes to the bare URL.
                var serviceAddres = new EndpointAddress(DataServiceSettings.DataHandlerWebServiceUrl + "/Labor");

                // Check if web service is up.
                var client = new RestClient(DataServiceSettings.DataHandlerWebServiceUrl);
                var apiRequest = new RestRequest();
                var apiResponse = client.Execute(apiRequest);

                // Any status but 200, including a redirect or a 204, counts as down and throws
                // before the punch is sent.
                if (apiResponse.StatusCode != System.Net.HttpStatusCode.OK)
                {
                    throw new Exception("Service not available. Retry, queue and try later.");
                }

                using (var laborServiceClient = new LaborServiceClient(_wsHttpBinding, serviceAddres))
                {
                    // A user name and password are attached only when the base class flag is set
                    // and the client exposes credentials.
                    if (_sendUserPassword && laborServiceClient.ClientCredentials != null)
                    {
                        laborServiceClient.ClientCredentials.UserName.UserName = DataServiceSettings.UserId;
                        laborServiceClient.ClientCredentials.UserName.Password = DataServiceSettings.Password;
                    }

                    Log.DebugFormat("Sending to Data Handler Service: Punch CommandId: {0}", punchCommand.CommandId);
                    laborServiceClient.SendPunchCommand(punchCommand);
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
