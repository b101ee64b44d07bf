/*
 * Exposes gift card and comp card operations as a WCF service: balance or phone-number lookup,
 * card exchange, comp card activation and printing a balance slip. The lookup, print and exchange
 * methods first reject users enlisted in training mode. They then hand the work to the injected
 * gift card or loyalty manager. Each manager response is turned into a CardInformationResponse by
 * one of three GetCardInformationResponse overloads. Failed or null gift card responses become
 * FaultExceptions, while comp card responses are copied as they are.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using System.Data.Entity.Core;
using System.Linq;
using System.ServiceModel;
using Renrotec.Common.Exceptions;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.Common.Session;
using Renrotec.Common.WCF;
using Renrotec.DAL.Configuration;
using Renrotec.DAL.DTO.Customer;
using Renrotec.DAL.DTO.DataCards.GiftCards;
using Renrotec.DAL.DTO.DataCards.Loyalty;
using Renrotec.DAL.DTO.Payments;
using Renrotec.DAL.DTO.Roles;
using Renrotec.DAL.Mapper.ApplicationMessage;
using Renrotec.DAL.Mapper.Payment;
using Renrotec.MemberManagement;
using Renrotec.PrintEngine.PrintManagement;
using Renrotec.WebServices.WCF;
using Renrotec.DAL;
using Renrotec.PaymentManagement;
using Renrotec.SessionManagement;
using Renrotec.CacheManagement;
using Renrotec.WebServices.Data;
using log4net;
using Renrotec.WebServices.Performance;
using System.Data.SqlClient;
using System.Threading.Tasks;
using User = Renrotec.DAL.DTO.Roles.User;

namespace Renrotec.WebServices
{
    [SaveOperationContextInSynchronizationContext]
    [LogUnhandledExceptions]
    [PerformanceCounters("Renrotec.WebServices.GiftCardService", "RENROTEC Gift Card web service API")]
    public class GiftCardService : IGiftCardService
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly IGiftCardManagerLegacyMethods _giftCardManager;
        private readonly ILoyalty _loyaltyManager;
        private readonly ISessionManager _sessionManager;
        private readonly ICacheManager _cacheManager;
        /// <summary>
        /// Set only in the constructor; the configuration is passed to the phone-number and balance
        /// lookups.
        /// </summary>
        private readonly OrderEntryConfiguration _configuration;

        public GiftCardService(IGiftCardManagerLegacyMethods giftCardManager, ICacheManager cacheManager, ISessionManager sessionManager, ILoyalty loyaltyManager, OrderEntryConfiguration configuration)
        {
            _giftCardManager = giftCardManager;
            _cacheManager = cacheManager;
            _sessionManager = sessionManager;
            _loyaltyManager = loyaltyManager;
            _configuration = configuration;
        }

        /// <summary>
        /// Users in training mode are rejected before anything is logged or the manager is called.
        /// Only CardInfoReference.PhoneNumber fetches the phone number; the default value and every
        /// other reference run a balance inquiry.
        /// </summary>
        public async Task<CardInformationResponse> GetCardInformation(Guid deviceId, Guid sessionId, GiftCard giftCard, Guid userId, Guid languageId, CardInfoReference cardInfoReference = default(CardInfoReference))
        {
            if (OrderEntryInstanceContext.UserIsEnlistedInTraining) throw RenrotecExceptionWrapper.Throw(new RenrotecInvalidUserStateException(CommonResource.user_state_training_mode));

            Log.DebugFormat("DeviceId={0}, sessionId={1}, userId={2}, Enteredhow={3}", deviceId, sessionId, userId, giftCard.EnteredHow);

            switch (cardInfoReference)
            {
                case CardInfoReference.PhoneNumber:
                    {
                        var phoneNumber = await _giftCardManager.GetPhoneNumberAsync(_configuration, sessionId, userId, deviceId, giftCard).ConfigureAwait(false);
                        return GetCardInformationResponse(phoneNumber);
                    }
                default:
                    {
                        // A failed or null inquiry result makes GetCardInformationResponse throw a
                        // FaultException instead of returning.
                        var giftCardTransactionResponse = await _giftCardManager.BalanceInquiryAsync(_configuration, sessionId, userId, deviceId, giftCard).ConfigureAwait(false);
                        return GetCardInformationResponse(giftCardTransactionResponse);
                    }
            }
        }

        /// <summary>
        /// Validates the session and device, then prints a balance slip with the card number
        /// masked. When printing reports success, it also sends a gift card receipt request for the
        /// session's location with the card balance. Returns whether printing succeeded; any
        /// exception is logged and rethrown unchanged.
        /// </summary>
        public bool RequestPrintedGiftCardBalance(Guid sessionId, Guid deviceId, GiftCard giftcard, List<ProgramEnrollment> enrollments, Guid userId, Guid languageId)
        {
            if (OrderEntryInstanceContext.UserIsEnlistedInTraining) throw RenrotecExceptionWrapper.Throw(new RenrotecInvalidUserStateException(CommonResource.user_state_training_mode));

            try
            {
                Log.DebugFormat("RequestPrintedGiftCardBalance Called: SessionId={0}, DeviceId={1}, GCBalance = {2}", sessionId, deviceId, giftcard.Balance);

                if (enrollments != null)
                {
                    foreach (var enrollment in enrollments)
                    {
                        Log.DebugFormat("RequestPrintedGiftCardBalance Enrollment: Program.Name={0}, Points Value={1}", enrollment.Program.Name, enrollment.Points);
                    }
                }

                var userSession = RenrotecServices.SessionMgr.GetUserSession(sessionId);
                Validators.ValidateSessionAndDeviceWithThrowExceptionOption(userSession, deviceId, true);

                var keepCardNumber = giftcard.CardNumber;
                // Only the text before the first '=' is masked and printed; for example,
                // 6006491234=2512 prints as ******1234. This changes the caller's GiftCard object
                // in place, so the original value is saved first.
                giftcard.CardNumber = MaskGiftCardNumber(giftcard.CardNumber.Split('=')[0]);

                bool returnval;

                // A non-empty enrollment list selects the print overload that also receives the
                // enrollments. A null or empty list prints the balance alone.
                if (enrollments != null && enrollments.Any())
                {
                    returnval = PrintEngineManager.Instance.PrintGiftCardBalance(sessionId, deviceId, giftcard, enrollments, languageId);
                }
                else
                {
                    returnval = PrintEngineManager.Instance.PrintGiftCardBalance(sessionId, deviceId, giftcard, languageId);
                }

                // Puts the unmasked number back on the caller's object before the receipt request
                // and the return.
                giftcard.CardNumber = keepCardNumber;

                if (returnval)
                {
                    // Passes an empty Guid list and the card balance. The location comes from the
                    // injected session manager, while the session validated above came from
                    // RenrotecServices.SessionMgr.
                    PaymentService.RequestPrintedReceiptSDS(ApplicationMessageCode.MELDEVOCodeGiftCardReceipt, sessionId, deviceId,
                                                            _sessionManager.GetUserSession(sessionId).LocationId,
                                                            new List<Guid>(), giftcard.Balance);
                }

                return returnval;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// Replaces all but the last four characters with '*', so 1234567890 becomes ******7890.
        /// Strings of four or fewer characters come back unchanged, and a null argument throws when
        /// Length is read.
        /// </summary>
        public string MaskGiftCardNumber(string cardNumber)
        {
            var maskedCardNumber = cardNumber;

            if (cardNumber.Length > 4)
            {
                var maskedPart = string.Empty.PadLeft(cardNumber.Length - 4, '*');
                var unMaskedPart = cardNumber.Substring(cardNumber.Length - 4);
                maskedCardNumber = maskedPart + unMaskedPart;
            }

            return maskedCardNumber;
        }

        public CardInformationResponse ExchangeCardByCardNumber(Guid devicedId, string oldCardNumber, string newCardNumber,
                                                                Guid userId)
        {
            if (OrderEntryInstanceContext.UserIsEnlistedInTraining) throw RenrotecExceptionWrapper.Throw(new RenrotecInvalidUserStateException(CommonResource.user_state_training_mode));

            // Builds a manually entered card from the new number, while ExchangeCardByCardSwipe
            // passes the caller's card as it is. Both results go through the gift card response
            // mapping, which throws on failure.
            var giftCardTransactionResponse = _giftCardManager.ExchangeCard(userId, devicedId, oldCardNumber, new GiftCard
            {
                CardNumber = newCardNumber,
                EnteredHow = EntryType.Manual
            });

            return GetCardInformationResponse(giftCardTransactionResponse);
        }

        public CardInformationResponse ExchangeCardByCardSwipe(Guid deviceId, string oldCardNumber, GiftCard newCard, Guid userId)
        {
            if (OrderEntryInstanceContext.UserIsEnlistedInTraining) throw RenrotecExceptionWrapper.Throw(new RenrotecInvalidUserStateException(CommonResource.user_state_training_mode));

            var giftCardTransactionResponse = _giftCardManager.ExchangeCard(userId, deviceId, oldCardNumber, newCard);
            return GetCardInformationResponse(giftCardTransactionResponse);
        }

        private User GetUserOrThrow()
        {
            // SingleOrDefault throws InvalidOperationException if more than one cached user has
            // the id. No match is logged and turned into an invalid-user exception.
            var user = _cacheManager.Users.SingleOrDefault(u => u.UserId == OrderEntryInstanceContext.UserId);
            if (user == null)
            {
                Log.ErrorFormat("No user found with UserId = {0}", OrderEntryInstanceContext.UserId);
                throw RenrotecExceptionWrapper.Throw(new RenrotecInvalidUserException(CommonResource.faultreason_InvalidUser));
            }

            return user;
        }

        public CardInformationResponse ActivateCompCard(string cardNumber)
        {
            var user = GetUserOrThrow();

            // CardNumberOrSwipe takes the typed number here or the swipe object in
            // ActivateCompCardWithSwipe. The comp card response is mapped without checking any
            // success flag.
            CompCardTransactionResponse compCardTransactionResponse = this._loyaltyManager.CompCardActivateOnly(
                new ActivateOnlyCommand
                {
                    User = user,
                    CardNumberOrSwipe = cardNumber
                });

            return GetCardInformationResponse(compCardTransactionResponse);
        }

        public CardInformationResponse ActivateCompCardWithSwipe(PaymentCardSwipe swipe)
        {
            try
            {
                var user = GetUserOrThrow();

                CompCardTransactionResponse compCardTransactionResponse = this._loyaltyManager.CompCardActivateOnly(
                    new ActivateOnlyCommand
                    {
                        User = user,
                        CardNumberOrSwipe = swipe
                    });

                return GetCardInformationResponse(compCardTransactionResponse);
            }
            catch (Exception ex)
            {
                // Logged here and rethrown with its original stack.
                Log.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// Copies the total, PIN and entry method from the request and looks up the gift card
        /// payment option in the database. The account identifier is cast to CardSwipe or
        /// CardNumber according to EnteredHow, so a mismatched identifier type throws
        /// InvalidCastException. Other entry types leave CardNumber unset.
        /// </summary>
        private static GiftCard BuildGiftCardFromRequest(GiftCardTransactionRequest request)
        {
            GiftCard giftCard = new GiftCard();

            giftCard.Balance = request.Total;
            giftCard.PinCode = request.AccountIdentifier.PinCode;
            giftCard.EnteredHow = request.AccountIdentifier.EnteredHow;
            giftCard.PaymentOptionId = GetGiftCardPaymentOptionId();

            switch (giftCard.EnteredHow)
            {
                case EntryType.Swipe:
                    giftCard.CardSwipeInfo = ((CardSwipe)request.AccountIdentifier).Swipe;
                    giftCard.CardNumber = ((CardSwipe)request.AccountIdentifier).CardNumber;
                    break;
                case EntryType.Manual:
                    giftCard.CardNumber = ((CardNumber)request.AccountIdentifier).PrintedCardNumber;
                    break;
            }

            return giftCard;
        }

        private static Guid GetGiftCardPaymentOptionId()
        {
            // Each call creates a DAL object and queries the database. If no payment option
            // matches, it throws ObjectNotFoundException.
            var paymentOptionDal = new PaymentOptionDal();
            var record = paymentOptionDal.SelectRecordByPaymentType((byte)PaymentType.GiftCard);

            if (record == null) throw new ObjectNotFoundException("PaymentOption Record Not Found For Type: " + PaymentType.GiftCard);
            return record.PaymentOptionId;
        }

        private CardInformationResponse GetCardInformationResponse(GiftCardTransactionResponse giftCardTransactionResponse)
        {
            if (giftCardTransactionResponse != null)
            {
                if (giftCardTransactionResponse.Succeeded)
                {
                    CardInformationResponse cardInformationResponse = new CardInformationResponse();
                    // Drops everything from the first '=' on, so a value like 6006491234=2512 is
                    // returned as 6006491234. A null number becomes an empty string.
                    cardInformationResponse.CardNumber = giftCardTransactionResponse.CardNumber != null ? giftCardTransactionResponse.CardNumber.Split('=')[0] : string.Empty;
                    cardInformationResponse.Description = giftCardTransactionResponse.Description;
                    cardInformationResponse.GiftCard = giftCardTransactionResponse.GiftCardInfo;
                    cardInformationResponse.ProgramEnrollments = giftCardTransactionResponse.ProgramEnrollments;

                    return cardInformationResponse;
                }
                else
                {
                    Log.Error(giftCardTransactionResponse.ResponseText);
                    // The manager's response text becomes the fault reason the client sees.
                    throw new FaultException(giftCardTransactionResponse.ResponseText);
                }
            }
            else
            {
                Log.Error("giftCardTransactionResponse is null");
                // A null response gets a generic internal-error reason instead.
                throw new FaultException(CommonResource.faultreason_internal_error);
            }
        }

        private CardInformationResponse GetCardInformationResponse(CompCardTransactionResponse compCardTransactionResponse)
        {
            CardInformationResponse cardInformationResponse = new CardInformationResponse();

            // A null comp card response yields an empty response object rather than a fault.
            if (compCardTransactionResponse != null)
            {
                cardInformationResponse.CardNumber = compCardTransactionResponse.CardNumber;
                cardInformationResponse.Description = compCardTransactionResponse.Description;
                cardInformationResponse.ProgramEnrollments = compCardTransactionResponse.ProgramEnrollments;
            }

            return cardInformationResponse;
        }

        /// <summary>
        /// Used for phone-number lookups; every other field of the response keeps its default
        /// value.
        /// </summary>
        private CardInformationResponse GetCardInformationResponse(string phoneNumber)
        {
            CardInformationResponse cardInformationResponse = new CardInformationResponse();
            cardInformationResponse.PhoneNumber = phoneNumber;
            return cardInformationResponse;
        }
    }
}
