/*
 * Exposes offer operations as a per-call WCF service that forwards each request to an injected
 * offer manager. Its attributes attach operation-context preservation, unhandled-exception logging
 * and performance counters. Validators are bound to the deviceId and sessionId parameters of
 * RedeemOffer.
 */
using System;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using Renrotec.Common.Session;
using Renrotec.DAL.DTO.Offers;
using Renrotec.OfferManagement.Contracts;
using Renrotec.WebServices.Performance;
using Renrotec.WebServices.ValidationHandlers;
using Renrotec.WebServices.WCF;

namespace Renrotec.WebServices
{
    [SaveOperationContextInSynchronizationContext]
    [LogUnhandledExceptions]
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerCall)]
    [PerformanceCounters("Renrotec.WebServices.OrderService", "RENROTEC Order web service API")]
    public class OfferService : IOfferService
    {
        private readonly IOfferManager _offerManager;

        public OfferService(IOfferManager offerManager)
        {
            // A null manager fails when the service instance is created, not later inside an
            // operation.
            if (offerManager == null)
            {
                throw new ArgumentNullException("offerManager");
            }

            _offerManager = offerManager;
        }

        public Task<OfferProviderResponse> GetOfferProvider()
        {
            // The manager call is synchronous and Task.FromResult only wraps its result. An
            // exception it throws escapes directly rather than through the returned task.
            return Task.FromResult(_offerManager.GetOfferProvider());
        }

        [ApiValidation("deviceId", typeof(DeviceValidator))]
        [ApiValidation("sessionId", typeof(SessionValidator))]
        public Task<RedeemOfferResponse> RedeemOffer(Guid deviceId, Guid sessionId, RedeemOfferRequest request)
        {
            // Passes CancellationToken.None, so a redemption cannot be cancelled from this layer.
            return _offerManager.RedeemOffer(CancellationToken.None, deviceId, sessionId, request);
        }
    }
}
