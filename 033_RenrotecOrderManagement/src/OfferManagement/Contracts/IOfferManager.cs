/*
 * Contract for offer handling on an order: naming the offer provider, validating, redeeming and
 * voiding offer codes, and uploading the menu. Every operation except the provider lookup is
 * awaitable and takes a cancellation token.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Renrotec.DAL.DTO.Offers;

namespace Renrotec.OfferManagement.Contracts
{
    public interface IOfferManager
    {
        OfferProviderResponse GetOfferProvider();

        Task<ValidateOfferResponse> ValidateOffer(CancellationToken cancellationToken, Guid deviceId, Guid sessionId, ValidateOfferRequest request);

        Task<RedeemOfferResponse> RedeemOffer(CancellationToken cancellationToken, Guid deviceId, Guid sessionId, RedeemOfferRequest request);

        Task<VoidOfferResponse> VoidOffer(CancellationToken cancellationToken, VoidOfferRequest request);

        Task<bool> UploadMenu(CancellationToken cancellationToken);
    }
}
