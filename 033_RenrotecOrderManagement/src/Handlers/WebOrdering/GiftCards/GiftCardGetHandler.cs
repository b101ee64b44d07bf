/*
 * Answers a gift card balance inquiry. The request's card number picks a gift card controller
 * through the factory's bin-range lookup for the site's device. That controller's BalanceInquiry
 * supplies the status and balance returned with the number. A blank number, a failed controller
 * lookup, or a missing or unsuccessful transaction each ends in an InvalidOperationException,
 * carrying either a resource message or the factory's text.
 */
using System;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.DAL.Configuration;
using Renrotec.DAL.DTO.DataCards.GiftCards;
using Renrotec.OrderManagement.Data.WebOrdering;
using Renrotec.OrderManagement.Handlers.Contracts;
using Renrotec.PaymentProcessor;
using CyvoFen.Framework.Core.Extensions;
using Newtonsoft.Json.Linq;

namespace Renrotec.OrderManagement.Handlers.WebOrdering.GiftCards
{
    /// <summary>
    /// Handles "giftcards/get": a balance inquiry through the gift card controller whose bin range
    /// holds the card number, on behalf of the site's own device.
    /// </summary>
    public class GiftCardGetHandler : IWebOrderHandler<WebOrderingGiftCard>
    {
        private const string HandlerType = "giftcards/get";
        private readonly OrderEntryConfiguration _orderEntryConfiguration;
        private readonly IGiftCardControllerFactory _giftCardControllerFactory;

        public GiftCardGetHandler(OrderEntryConfiguration orderEntryConfiguration, IGiftCardControllerFactory giftCardControllerFactory)
        {
            _orderEntryConfiguration = orderEntryConfiguration.ThrowIfNull(nameof(orderEntryConfiguration));
            _giftCardControllerFactory = giftCardControllerFactory.ThrowIfNull(nameof(giftCardControllerFactory));
        }

        public bool IsLoggable => false;
        public bool AuditLogEnabled => false;
        public string Type => HandlerType;

        public WOAPIResponse Handle()
        {
            throw new NotImplementedException();
        }

        public bool CanHandle(WebOrderingRequest request)
        {
            return string.Equals(HandlerType, request.Type, StringComparison.InvariantCulture);
        }

        public WebOrderingGiftCard Handle(JToken token)
        {
            var request = token?.ToObject<WebOrderingGiftCard>();
            if (string.IsNullOrWhiteSpace(request?.CardNumber))
            {
                throw new InvalidOperationException(CommonResource.webordering_invalid_gift_card_number);
            }

            // Site.DeviceId is read with .Value, so a site configuration without a device id
            // throws here before any lookup.
            var deviceId = _orderEntryConfiguration.Site.DeviceId.Value;
            // Unwrap's callback receives the factory's error message and rethrows it as
            // InvalidOperationException, so a failed lookup stops here with that text.
            var giftCardController = _giftCardControllerFactory.GetControllerForBinRange(deviceId, request.CardNumber).Unwrap(errorMessage => { throw new InvalidOperationException(errorMessage); });

            // The first two arguments are Guid.Empty. The inquiry carries the site's device and a
            // GiftCard holding only the number.
            var transaction = giftCardController.BalanceInquiry(Guid.Empty, Guid.Empty, deviceId, new GiftCard { CardNumber = request.CardNumber });
            if (transaction == null || !transaction.Succeeded)
            {
                throw new InvalidOperationException(CommonResource.webordering_gift_card_processing_error);
            }

            // The response echoes the requested number, not one taken from the transaction.
            // GiftCardInfo is read only after the success check above.
            return new WebOrderingGiftCard
            {
                CardNumber = request.CardNumber,
                CardStatus = transaction.GiftCardInfo.CardStatus,
                Balance = transaction.GiftCardInfo.Balance
            };
        }

        object IWebOrderHandler.Handle(JToken token) => Handle(token);
    }
}
