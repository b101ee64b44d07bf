/*
 * Wraps a WCF transaction service for gift card operations. Each public method builds a HeaderInfo
 * with a fresh Guid TransactionId and makes one ITransaction call. GetCardBalances and the
 * stored-value and exchange methods branch on RequiresDecryption: when it is set,
 * CreateEncryptedTrackData packs the card's swipe data and the WithEncryptedTrackData variant is
 * called; otherwise the plain card number is sent. The service is either injected or built from
 * system settings by CreateStandardClientEndpoint, with the site server id and an access token as
 * username credentials. GetCardNumber, GetTrack2 and GetCardBalances log and rethrow failures,
 * while the other methods let exceptions propagate without logging.
 */
namespace Renrotec.PaymentProcessor.Adapter.GARNOVO
{
    using Common.Utils;
    using Common.WCF;
    using DAL.DTO.Payments;
    using DAL.DTO.DataCards.GiftCards;
    using DataServiceTransaction;
    using System;
    using System.Reflection;
    using System.ServiceModel;

    public sealed class DataServiceAgent
    {
        /// <summary>
        /// Static, so one logger is shared by all instances. It is keyed on the declaring type,
        /// found through reflection.
        /// </summary>
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Every operation goes through this service. It is set once in a constructor and never
        /// replaced.
        /// </summary>
        private readonly ITransaction _transaction;

        /// <summary>
        /// Takes any ITransaction implementation in place of the client built from settings.
        /// </summary>
        public DataServiceAgent(ITransaction transactionService)
        {
            _transaction = transactionService;
        }

        /// <summary>
        /// Builds the WCF client from settings, so construction itself throws ArgumentNullException
        /// when the URL or token setting is blank.
        /// </summary>
        public DataServiceAgent()
            : this(CreateStandardClientEndpoint())
        {
        }

        /// <summary>
        /// Ignores RequiresDecryption and always sends encrypted track data, so
        /// giftCard.CardSwipeInfo must be set. CheckNumber is fixed at 0 because no check is
        /// involved, and no TransactionNumber is sent.
        /// </summary>
        public string GetCardNumber(GiftCard giftCard, int userNumber)
        {
            Log.DebugFormat("userNumber={0}, cardNumber={1}", userNumber, giftCard.CardNumber);

            try
            {
                // A new Guid is made on each call, so calling again sends a different
                // TransactionId.
                var header = new HeaderInfo
                {
                    CheckNumber = 0,
                    UserNumber = userNumber,
                    TransactionId = Guid.NewGuid()
                };

                Log.Debug("Calling GetCardNumber");
                EncryptedTrackData track = CreateEncryptedTrackData(giftCard.CardSwipeInfo, giftCard.CardNumber);
                var result = _transaction.GetCardNumber(header, track);

                return result;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                // A bare throw keeps the original exception and stack trace after it has been
                // logged.
                throw;
            }
        }

        /// <summary>
        /// Follows the same pattern as GetCardNumber: always encrypted track data, CheckNumber 0,
        /// log and rethrow on failure.
        /// </summary>
        public string GetTrack2(GiftCard giftCard, int userNumber)
        {
            Log.DebugFormat("userNumber={0}, cardNumber={1}", userNumber, giftCard.CardNumber);

            try
            {
                var header = new HeaderInfo
                {
                    CheckNumber = 0,
                    UserNumber = userNumber,
                    TransactionId = Guid.NewGuid()
                };

                Log.Debug("Calling GetTrack2");
                EncryptedTrackData track = CreateEncryptedTrackData(giftCard.CardSwipeInfo, giftCard.CardNumber);
                var result = _transaction.GetTrack2(header, track);

                return result;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }

        public CardBalances GetCardBalances(GiftCard giftCard, int userNumber)
        {
            Log.DebugFormat("userNumber={0}, cardNumber={1}", userNumber, giftCard.CardNumber);

            try
            {
                var header = new HeaderInfo
                {
                    CheckNumber = 0,
                    UserNumber = userNumber,
                    TransactionId = Guid.NewGuid()
                };

                // Only a card flagged RequiresDecryption uses its swipe data. Any other card is
                // looked up by its plain CardNumber.
                if (giftCard.RequiresDecryption)
                {
                    Log.Debug("Calling GetGiftCardBalancesWithEncryptedTrackData");
                    EncryptedTrackData track = CreateEncryptedTrackData(giftCard.CardSwipeInfo, giftCard.CardNumber);
                    var result = _transaction.GetGiftCardBalancesWithEncryptedTrackData(header, track);
                    return result;
                }

                Log.Debug("Calling GetGiftCardBalances");
                return _transaction.GetGiftCardBalances(header, giftCard.CardNumber);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// The caller supplies the check, user and transaction numbers, and the header carries all
        /// three. There is no try/catch here, unlike the lookups.
        /// </summary>
        public CardTransactionResult RedeemStoredValue(GiftCard giftCard, int checkNumber, int userNumber, int transactionNumber, decimal redeemAmount)
        {
            var header = new HeaderInfo
            {
                CheckNumber = checkNumber,
                UserNumber = userNumber,
                TransactionNumber = transactionNumber,
                TransactionId = Guid.NewGuid()
            };

            if (giftCard.RequiresDecryption)
            {
                Log.Debug("Calling RedeemStoredValueWithEncryptedTrackData");
                EncryptedTrackData track = CreateEncryptedTrackData(giftCard.CardSwipeInfo, giftCard.CardNumber);
                return _transaction.RedeemStoredValueWithEncryptedTrackData(header, track, redeemAmount);
            }

            Log.Debug("Calling RedeemStoredValue");
            return _transaction.RedeemStoredValue(header, giftCard.CardNumber, redeemAmount);
        }

        /// <summary>
        /// This header has no TransactionNumber. The activation being voided is identified by
        /// referenceCode and authorizationCode, which are sent with the card number and amount.
        /// </summary>
        public CardTransactionResult VoidActivateStoredValue(string cardNumber, int checkNumber, int userNumber, string referenceCode, string authorizationCode, decimal activateAmount)
        {
            var header = new HeaderInfo
            {
                TransactionId = Guid.NewGuid(),
                UserNumber = userNumber,
                CheckNumber = checkNumber
            };

            Log.Debug("Calling VoidActivateStoredValue");
            return _transaction.VoidActivateStoredValue(header, cardNumber, referenceCode, authorizationCode, activateAmount);
        }

        public CardTransactionResult VoidAddStoredValue(string cardNumber, int checkNumber, int userNumber, string referenceCode, string authorizationCode, decimal addAmount)
        {
            var header = new HeaderInfo
            {
                TransactionId = Guid.NewGuid(),
                UserNumber = userNumber,
                CheckNumber = checkNumber
            };

            Log.Debug("Calling VoidAddStoredValue");
            return _transaction.VoidAddStoredValue(header, cardNumber, referenceCode, authorizationCode, addAmount);
        }

        /// <summary>
        /// userLookup runs while the header is built, before any service call, and any exception it
        /// throws propagates. The plain card number is always sent, whatever RequiresDecryption
        /// says.
        /// </summary>
        public CardTransactionResult VoidRedeemStoredValue(GiftCardVoidRedeemRequest request, Func<Guid, int> userLookup)
        {
            var header = new HeaderInfo
            {
                TransactionId = Guid.NewGuid(),
                TransactionNumber = request.NewTransactionNumber,
                UserNumber = userLookup(request.UserId),
                CheckNumber = request.CheckNumber
            };

            Log.Debug("Calling VoidRedeemStoredValue");
            return _transaction.VoidRedeemStoredValue(header, request.GiftCard.CardNumber, request.OriginalReferenceCode,
                request.OriginalAuthorizationCode, request.Amount);
        }

        /// <summary>
        /// The value passed as redeemAmount is the amount sent to AddStoredValue.
        /// </summary>
        public CardTransactionResult AddStoredValue(GiftCard giftCard, int checkNumber, int userNumber, int transactionNumber, decimal redeemAmount)
        {
            var header = new HeaderInfo
            {
                CheckNumber = checkNumber,
                UserNumber = userNumber,
                TransactionNumber = transactionNumber,
                TransactionId = Guid.NewGuid()
            };

            if (giftCard.RequiresDecryption)
            {
                Log.Debug("Calling AddStoredValueWithEncryptedTrackData");
                EncryptedTrackData track = CreateEncryptedTrackData(giftCard.CardSwipeInfo, giftCard.CardNumber);
                return _transaction.AddStoredValueWithEncryptedTrackData(header, track, redeemAmount);
            }

            Log.Debug("Calling AddStoredValue");
            return _transaction.AddStoredValue(header, giftCard.CardNumber, redeemAmount);
        }

        /// <summary>
        /// Same branching as AddStoredValue. The redeemAmount value is the amount sent for
        /// activation.
        /// </summary>
        public CardTransactionResult ActivateStoredValue(GiftCard giftCard, int checkNumber, int userNumber, int transactionNumber, decimal redeemAmount)
        {
            var header = new HeaderInfo
            {
                CheckNumber = checkNumber,
                UserNumber = userNumber,
                TransactionNumber = transactionNumber,
                TransactionId = Guid.NewGuid()
            };

            if (giftCard.RequiresDecryption)
            {
                Log.Debug("Calling ActivateStoredValueWithEncryptedTrackData");
                EncryptedTrackData track = CreateEncryptedTrackData(giftCard.CardSwipeInfo, giftCard.CardNumber);
                return _transaction.ActivateStoredValueWithEncryptedTrackData(header, track, redeemAmount);
            }

            Log.Debug("Calling ActivateStoredValue");
            return _transaction.ActivateStoredValue(header, giftCard.CardNumber, redeemAmount);
        }

        /// <summary>
        /// The header carries only the user number and id. oldCardNumber always goes as plain text,
        /// and only the new card can be sent as encrypted track data.
        /// </summary>
        public CardBalances ExchangeCard(int userNumber, string oldCardNumber, GiftCard giftCard)
        {
            var header = new HeaderInfo
            {
                TransactionId = Guid.NewGuid(),
                UserNumber = userNumber
            };

            if (giftCard.RequiresDecryption)
            {
                Log.Debug("Calling ExchangeCardNumberWithEncryptedTrackData");
                EncryptedTrackData track = CreateEncryptedTrackData(giftCard.CardSwipeInfo, giftCard.CardNumber);
                return _transaction.ExchangeCardNumberWithEncryptedTrackData(header, oldCardNumber, track);
            }

            Log.Debug("Calling ExchangeCardNumber");
            return _transaction.ExchangeCardNumber(header, oldCardNumber, giftCard.CardNumber);
        }

        private static ITransaction CreateStandardClientEndpoint()
        {
            var systemSettings = SystemSettings.Instance;
            var url = systemSettings.GetSettingValue("DataService", "TransactionService3Url");
            var siteId = ApplicationSettings.SiteServerId.ToString();
            var dataServiceToken = systemSettings.GetSettingValue("DataService", "DataServiceAccessToken");

            // Both settings are checked before any binding or client is created, so a blank value
            // never produces a half-built client.
            if (string.IsNullOrWhiteSpace(url))
            {
                Log.Error("System Setting 'TransactionService3Url' must be populated.");
                throw new ArgumentNullException("System Setting 'TransactionService3Url' must be populated.");
            }

            if (string.IsNullOrWhiteSpace(dataServiceToken))
            {
                Log.Error("System Setting 'DataServiceAccessToken' must be populated.");
                throw new ArgumentNullException("System Setting 'DataServiceAccessToken' must be populated.");
            }

            // TransportWithMessageCredential uses HTTPS for transport and carries the username and
            // password in the SOAP message.
            var binding = BindingFactory.CreateBasicHttpBinding(BasicHttpSecurityMode.TransportWithMessageCredential);
            var endpoint = new EndpointAddress(url);
            var client = new TransactionClient(binding, endpoint);

            // Credentials are assigned only when ClientCredentials is non-null.
            if (client.ClientCredentials != null)
            {
                client.ClientCredentials.UserName.UserName = siteId;
                client.ClientCredentials.UserName.Password = dataServiceToken;
            }

            return client;
        }

        /// <summary>
        /// Copies the swipe's encrypted tracks, MagnePrint data, KSN and device serial into the
        /// service DTO. The separate cardNumber argument becomes MaskedCardNumber. A null swipe
        /// throws NullReferenceException here.
        /// </summary>
        private static EncryptedTrackData CreateEncryptedTrackData(PaymentCardSwipe swipe, string cardNumber)
        {
            return new EncryptedTrackData
            {
                DeviceSerialNumber = swipe.DeviceSerialNumber,
                EncryptedMagnePrint = swipe.EncryptedMP,
                EncryptedTrack1 = swipe.EncryptedTrack1,
                EncryptedTrack2 = swipe.EncryptedTrack2,
                EncryptedTrack3 = swipe.EncryptedTrack3,
                KeySerialNumber = swipe.KSN,
                MagnePrintStatus = swipe.MPStatus,
                MaskedCardNumber = cardNumber
            };
        }
    }
}
