/*
 * Declares the WCF contract for gift card lookup, printed balance requests, card exchange and comp
 * card activation, each a JSON POST whose wrapped body binds values by parameter name. Card
 * details arrive as a GiftCard object, a bare card number string or a PaymentCardSwipe. All
 * operations except the balance print request return CardInformationResponse.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Threading.Tasks;
using Renrotec.DAL.DTO.Customer;
using Renrotec.DAL.DTO.DataCards.GiftCards;
using Renrotec.DAL.DTO.Payments;
using Renrotec.WebServices.Data;

namespace Renrotec.WebServices
{
    [ServiceContract]
    public interface IGiftCardService
    {
        /// <summary>
        /// Returning a Task lets the implementation run asynchronously, while the result on the
        /// wire is the CardInformationResponse itself. The default for cardInfoReference applies
        /// only to callers compiled against this interface.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Wrapped,
            ResponseFormat = WebMessageFormat.Json, Method = "POST")]
        Task<CardInformationResponse> GetCardInformation(Guid deviceId, Guid sessionId, GiftCard giftCard, Guid userId, Guid languageId, CardInfoReference cardInfoReference = CardInfoReference.GiftCardInquiry);
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Wrapped,
            ResponseFormat = WebMessageFormat.Json, Method = "POST")]
        bool RequestPrintedGiftCardBalance(Guid sessionId, Guid deviceId, GiftCard giftCard, List<ProgramEnrollment> enrollments, Guid userId, Guid languageId);

        /// <summary>
        /// Wrapped bodies bind by name, so the device id must be sent under the key devicedId as
        /// spelled here. Renaming the parameter changes the request format.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Wrapped,
            ResponseFormat = WebMessageFormat.Json, Method = "POST")]
        CardInformationResponse ExchangeCardByCardNumber(Guid devicedId, String oldCardNumber, String newCardNumber, Guid userId);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Wrapped,
            ResponseFormat = WebMessageFormat.Json, Method = "POST")]
        CardInformationResponse ExchangeCardByCardSwipe(Guid deviceId, String oldCardNumber, GiftCard newCard, Guid userId);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Wrapped,
            ResponseFormat = WebMessageFormat.Json, Method = "POST")]
        CardInformationResponse ActivateCompCard(String cardNumber);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Wrapped,
            ResponseFormat = WebMessageFormat.Json, Method = "POST")]
        CardInformationResponse ActivateCompCardWithSwipe(PaymentCardSwipe swipe);
    }
}
