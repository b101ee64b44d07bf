/*
 * Serves offers without contacting any provider. An offer's adjustment reason external code is
 * parsed as an integer and used to pick an adjustment reason from the shared configuration, and
 * that lookup decides every answer. Validation reports the offer redeemable once when a reason is
 * found. Redemption returns one adjustment carrying the reason's default amount under a fresh
 * offline redemption id, and voiding only logs. All operations finish synchronously through
 * Task.FromResult, so the cancellation token, device id and session id go unread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using log4net;
using Renrotec.Common.Utils;
using Renrotec.DAL.Configuration;
using Renrotec.DAL.DTO.Offers;
using Renrotec.OfferManagement.Contracts;

namespace Renrotec.OfferManagement
{
    /// <summary>
    /// Offers validated and redeemed at the site: the offer code names an adjustment reason by its
    /// external code, and every redemption is recorded offline, to be reconciled with the offer
    /// provider later.
    /// </summary>
    public class OfferManager : IOfferManager
    {
        /// <summary>
        /// Subsystem and key under which SystemSettings holds the provider name returned by
        /// GetOfferProvider.
        /// </summary>
        private const string SUBSYSTEM_OFFER = "Offer";
        private const string SETTING_OFFER_PROVIDER = "OfferProvider";
        /// <summary>
        /// Offer id reported by validation, since no provider assigns one.
        /// </summary>
        private const int OFFLINE_OFFER_ID = -1;

        private static readonly ILog Log = LogManager.GetLogger(typeof(OfferManager));

        private readonly OrderEntryConfiguration _configuration;

        public OfferManager(OrderEntryConfiguration configuration)
        {
            _configuration = configuration ?? throw new ArgumentNullException(nameof(configuration));
        }

        public OfferProviderResponse GetOfferProvider()
        {
            // A missing setting yields an empty name rather than null.
            return new OfferProviderResponse { Name = SystemSettings.Instance.GetSettingValue(SUBSYSTEM_OFFER, SETTING_OFFER_PROVIDER) ?? string.Empty };
        }

        public Task<ValidateOfferResponse> ValidateOffer(CancellationToken cancellationToken, Guid deviceId, Guid sessionId, ValidateOfferRequest request)
        {
            // Example: code "12" finds the reason whose ExternalCode is 12. "abc", or a number
            // that no reason has, leaves reason null, giving IsRedeemable false, zero remaining
            // uses, an empty reason id and an error message naming the offer.
            var reason = FindAdjustmentReason(request.AdjustmentReasonExternalCode);
            var response = new ValidateOfferResponse
            {
                OfferId = OFFLINE_OFFER_ID,
                OfferCode = request.OfferCode,
                AdjustmentReasonId = reason?.AdjustmentReasonId ?? Guid.Empty,
                IsRedeemable = reason != null,
                RemainingUsageCount = reason != null ? 1 : 0,
                ErrorMessage = reason == null ? string.Format("Offer {0} is not valid at this site.", request.OfferCode) : null
            };
            return Task.FromResult(response);
        }

        public Task<RedeemOfferResponse> RedeemOffer(CancellationToken cancellationToken, Guid deviceId, Guid sessionId, RedeemOfferRequest request)
        {
            var reason = FindAdjustmentReason(request.AdjustmentReasonExternalCode);
            // Without a reason the caller gets a response with nothing set here: no redemption id
            // and no adjustments, so nothing is applied to the check.
            if (reason == null)
            {
                Log.WarnFormat("Offer {0} redeemed on check {1} names no adjustment reason", request.OfferCode, request.CheckNumber);
                return Task.FromResult(new RedeemOfferResponse());
            }

            // A fresh id for each redemption; VoidOffer logs it back when the void request carries
            // it.
            var redemptionId = Guid.NewGuid();
            Log.InfoFormat("Offer {0} redeemed offline on check {1} ({2})", request.OfferCode, request.CheckNumber, redemptionId);
            return Task.FromResult(new RedeemOfferResponse
            {
                OfflineOfferRedemptionId = redemptionId,
                Adjustments = new List<OfferAdjustment>
                {
                    new OfferAdjustment
                    {
                        // The amount is the reason's DefaultAmount and is not derived from the
                        // items. A null item list becomes an empty array, so EligibleOrderItemIds
                        // is never null.
                        AdjustmentReasonId = reason.AdjustmentReasonId,
                        RedeemAmount = reason.DefaultAmount,
                        EligibleOrderItemIds = request.OrderItemIds ?? new Guid[0],
                        OfferCode = request.OfferCode
                    }
                }
            });
        }

        public Task<VoidOfferResponse> VoidOffer(CancellationToken cancellationToken, VoidOfferRequest request)
        {
            // The offline redemption id is preferred in the log; the provider redemption id is
            // logged only when the offline one is null.
            Log.InfoFormat("Offer {0} voided on check {1} ({2})", request.OfferCode, request.CheckNumber, request.OfflineOfferRedemptionId?.ToString() ?? request.OfferRedemptionId);
            return Task.FromResult(new VoidOfferResponse { OfferCode = request.OfferCode });
        }

        public Task<bool> UploadMenu(CancellationToken cancellationToken)
        {
            // Offline offers read the menu at the site; there is no provider to upload it to.
            Log.Debug("No offer provider to upload the menu to");
            // False tells the caller no upload took place.
            return Task.FromResult(false);
        }

        private DAL.DTO.AdjustmentReason FindAdjustmentReason(string externalCode)
        {
            int code;
            if (!int.TryParse(externalCode, out code))
            {
                return null;
            }
            // Returns the first reason in the dictionary's enumeration order with that code; when
            // several reasons share a code, that order decides which one wins.
            return _configuration.Definitions.AdjustmentReasons.Values.FirstOrDefault(r => r.ExternalCode == code);
        }
    }
}
