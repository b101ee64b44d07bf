/*
 * Adapts gift card operations (activate, redeem, reload, voids, cancel, card exchange and balance
 * inquiry) to calls on a DataServiceAgent, then turns the agent's results into
 * GiftCardTransactionResponse objects. Each public operation checks its inputs, resolves the
 * user's external number from the labor configuration, and calls one agent method. The returned
 * CardTransactionResult or CardBalances then goes through ProcessGiftCardTransactionResult and
 * ProcessCardBalances. Those two methods fill in the response, decide from the stored value
 * balance whether the card counts as a gift card, and attach program enrollments found in the
 * configuration. A final pass also copies card and enrollment data into the AccountInformation and
 * Customer objects for older clients.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using AutoMapper;
using Renrotec.DAL.Configuration;
using Renrotec.DAL.DTO.Configuration;
using Renrotec.DAL.DTO.Customer;
using Renrotec.DAL.DTO.DataCards;
using Renrotec.DAL.DTO.DataCards.GiftCards;
using Renrotec.DAL.DTO.Payments;
using Renrotec.DAL.DTO.Roles;
using log4net;

namespace Renrotec.PaymentProcessor.Adapter.GARNOVO
{
    /// <summary>
    /// Implements IGiftCardController on top of DataServiceAgent. Payment option, program and user
    /// lookups are read from the OrderEntryConfiguration given at construction.
    /// </summary>
    public class DataServiceGiftCardController : IGiftCardController
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// AutoMapper mapper built once in the static constructor and shared by every instance. It
        /// only knows the enrollment and expiration date maps registered there.
        /// </summary>
        private static readonly IMapper _mapper;

        /// <summary>
        /// Registers the maps from the agent's nested DataServiceTransaction enrollment types to
        /// the DTO ProgramEnrollment types. ProcessCardBalances relies on these maps when it calls
        /// _mapper.Map.
        /// </summary>
        static DataServiceGiftCardController()
        {
            var config = new MapperConfiguration(cfg => {
                cfg.CreateMap<DataServiceTransaction.ProgramEnrollment, ProgramEnrollment>();
                cfg.CreateMap<DataServiceTransaction.ProgramEnrollment.ProgramEnrollmentExpirationDate, ProgramEnrollmentExpirationDate>();
            });

            _mapper = config.CreateMapper();
        }

        /// <summary>
        /// Source of users, programs and payment options. GetUserNumber, GetProgramByProgramId and
        /// GetGiftCardPaymentOptionId all read from it.
        /// </summary>
        private readonly OrderEntryConfiguration _configuration;

        private readonly DataServiceAgent _dataServiceAgent;
        
        /// <summary>
        /// Builds its own DataServiceAgent. The second constructor lets a caller supply the agent
        /// instead.
        /// </summary>
        public DataServiceGiftCardController(OrderEntryConfiguration configuration)
            : this(configuration, new DataServiceAgent())
        {
        }

        public DataServiceGiftCardController(OrderEntryConfiguration configuration, DataServiceAgent agent)
        {
            _configuration = configuration;
            _dataServiceAgent = agent;
        }

        /// <summary>
        /// Activates a card for the amount held in giftCard.Balance, not the payment amount. The
        /// payment supplies only the check, user and payment numbers and the ids copied into the
        /// response.
        /// </summary>
        public GiftCardTransactionResponse Activate(Payment giftCardActivationPayment, GiftCard giftCard)
		{
		    // Only an exact zero balance is rejected here, and this check runs before the gift
		    // card null check in ValidateArguments.
		    if (giftCard.Balance == 0)
	        {
	            throw new ArgumentException("Amount cannot be 0");
	        }

            // A missing UserId becomes Guid.Empty. GetUserNumber then finds no user for it, unless
            // one is keyed by the empty Guid, and returns 0.
            ValidateArguments(giftCardActivationPayment.SessionId, giftCardActivationPayment.DeviceId, giftCardActivationPayment.UserId ?? Guid.Empty, giftCard);	
			
			var cardTransactionResult = _dataServiceAgent.ActivateStoredValue(giftCard, giftCardActivationPayment.CheckNumber, GetUserNumber(giftCardActivationPayment.UserId ?? Guid.Empty), giftCardActivationPayment.PaymentNumber, giftCard.Balance);
            return ProcessGiftCardTransactionResult(cardTransactionResult, giftCard, giftCardActivationPayment.PaymentId, giftCardActivationPayment.PaymentNumber,giftCardActivationPayment.SessionId, giftCardActivationPayment.DeviceId);
        }

		/// <summary>
		/// Redeems the payment amount plus tip from the card. Cashout also uses this path.
		/// </summary>
		public GiftCardTransactionResponse Redeem(Payment payment, GiftCard giftCard)
        {
            var userId = payment.UserId ?? Guid.Empty;

	        // Only the card is validated here. Session, device and user ids are not checked on
	        // this path.
	        ValidateGiftCard(giftCard);

		    // Tip is included in the charge, for example Amount 20.00 and TipAmount 3.00 give
		    // 23.00. Only an exact total of zero is rejected below.
		    var amount = payment.Amount + payment.TipAmount;

            if (amount == 0)
            {
                throw new ArgumentException("Amount cannot be 0");
            }

            var userNumber = GetUserNumber(userId);
			var cardTransactionResult = _dataServiceAgent.RedeemStoredValue(giftCard, payment.CheckNumber, userNumber, payment.PaymentNumber, amount);
			return ProcessGiftCardTransactionResult(cardTransactionResult, giftCard, payment.PaymentId, payment.PaymentNumber, payment.SessionId, payment.DeviceId);
        }

		/// <summary>
		/// Reverses an activation using the reference and approval codes stored on
		/// payment.ParentPayment, so the payment must have a parent.
		/// </summary>
		public GiftCardTransactionResponse VoidActivate(Payment payment, GiftCard giftCard)
		{
			var userId = payment.UserId ?? Guid.Empty;
			var origRef = payment.ParentPayment.ReferenceCode;
			var origAppr = payment.ParentPayment.ApprovalCode;
			// Void payments may carry negative amounts, so the absolute value is sent. For
			// example, Amount -25.00 with TipAmount 0 sends 25.00.
			var amount = Math.Abs(payment.Amount + payment.TipAmount);

			// Throws ArgumentNullException if the parent's approval or reference code is null,
			// before any call to the agent.
			ValidateVoidArguments(origAppr, origRef, payment.SessionId, payment.DeviceId, userId, giftCard);
			var cardTransactionResult = _dataServiceAgent.VoidActivateStoredValue(giftCard.CardNumber, payment.CheckNumber, GetUserNumber(userId), origRef, origAppr, amount);
			return ProcessGiftCardTransactionResult(cardTransactionResult, giftCard, payment.PaymentId, payment.PaymentNumber, payment.SessionId, payment.DeviceId);
		}

		/// <summary>
		/// Same steps as VoidActivate, but reverses an added value through VoidAddStoredValue.
		/// </summary>
		public GiftCardTransactionResponse VoidAddValue(Payment payment, GiftCard giftCard)
		{
			var userId = payment.UserId ?? Guid.Empty;
			var origRef = payment.ParentPayment.ReferenceCode;
			var origAppr = payment.ParentPayment.ApprovalCode;
			var amount = Math.Abs(payment.Amount + payment.TipAmount);

			ValidateVoidArguments(origAppr, origRef, payment.SessionId, payment.DeviceId, userId, giftCard);
			var cardTransactionResult = _dataServiceAgent.VoidAddStoredValue(giftCard.CardNumber, payment.CheckNumber, GetUserNumber(userId), origRef, origAppr, amount);
			return ProcessGiftCardTransactionResult(cardTransactionResult, giftCard, payment.PaymentId, payment.PaymentNumber, payment.SessionId, payment.DeviceId);
		}

		/// <summary>
		/// GetUserNumber is passed as a delegate, so the agent resolves the user number from the
		/// request's UserId itself. The response is keyed to the original payment id and
		/// transaction number.
		/// </summary>
		public GiftCardTransactionResponse VoidRedeem(GiftCardVoidRedeemRequest request)
		{
			var cardTransactionResult = _dataServiceAgent.VoidRedeemStoredValue(request, GetUserNumber);
			return ProcessGiftCardTransactionResult(cardTransactionResult, request.GiftCard, request.OriginalPaymentId, request.OriginalTransactionNumber, request.SessionId, request.DeviceId);
        }

		/// <summary>
		/// Adds payment.Amount to the card. Unlike Redeem, TipAmount is not included, and only the
		/// amount itself is checked for zero.
		/// </summary>
		public GiftCardTransactionResponse Reload(Payment payment, GiftCard giftCard)
        {
            if (payment.Amount == 0)
            {
                throw new ArgumentException("Amount cannot be 0");
            }

            ValidateArguments(payment.SessionId, payment.DeviceId, payment.UserId ?? Guid.Empty, giftCard);
            var userId = payment.UserId ?? Guid.Empty;
            var userNumber = GetUserNumber(userId);
            var cardTransactionResult = _dataServiceAgent.AddStoredValue(giftCard, payment.CheckNumber, userNumber, payment.PaymentNumber, payment.Amount);
            return ProcessGiftCardTransactionResult(cardTransactionResult, giftCard, payment.PaymentId, payment.PaymentNumber, payment.SessionId, payment.DeviceId);
            
        }

        /// <summary>
        /// GetErrorCode returns int.MaxValue when the error message is empty, so that value means
        /// no error. CardNotActive also counts as success, which lets inactive gift cards pass
        /// through.
        /// </summary>
        private bool Success(GiftCardTransactionResponse response)
        {
            return (int)response.ErrorCode == int.MaxValue || response.ErrorCode == GiftCardErrorType.CardNotActive; // Return success even if Card Not Active, that's what we use for gift cards.
        }

        /// <seealso cref="IGiftCardController.Cashout"/>
        public GiftCardTransactionResponse Cashout(Payment payment, GiftCard giftCard)
        {
            // Cashout is handled exactly like a redemption of amount plus tip.
            return Redeem(payment, giftCard);
        }

        /// <summary>
        /// Reverses an earlier transaction from explicit values instead of a Payment. The
        /// authorization and reference codes are required, and a null check number is sent as 0.
        /// </summary>
        public GiftCardTransactionResponse Cancel(GiftCardTransactionType type,
            int previousTransactionNumber,
            string authorizationCode,
            string referenceCode,
            Guid id,
            int? check,
            Guid userId,
            Guid sessionId,
            Guid deviceId,
            GiftCard giftCard,
            decimal amount)
        {
            ValidateVoidArguments(authorizationCode, referenceCode, sessionId, deviceId, userId, giftCard);

            GiftCardTransactionResponse response;

            switch (type)
            {
                // Activation is reversed directly. The response uses the original id and
                // transaction number passed in.
                case GiftCardTransactionType.Activate:
	                var cardTransactionResult = _dataServiceAgent.VoidActivateStoredValue(giftCard.CardNumber,
		                check ?? 0,
						GetUserNumber(userId),
		                referenceCode,
		                authorizationCode,
		                amount);

	                response = ProcessGiftCardTransactionResult(cardTransactionResult, giftCard, id, previousTransactionNumber, sessionId, deviceId);
                    break;

                // Redeem reversals are packed into a GiftCardVoidRedeemRequest and sent through
                // VoidRedeem, so both entry points share one path.
                case GiftCardTransactionType.Redeem:
                    var request = new GiftCardVoidRedeemRequest
                    {
                        OriginalPaymentId = id,
                        OriginalTransactionNumber = previousTransactionNumber,
                        OriginalAuthorizationCode = authorizationCode,
                        OriginalReferenceCode = referenceCode,
                        Amount = amount,
                        UserId = userId,
                        CheckNumber = check ?? 0,
                        SessionId = sessionId,
                        DeviceId = deviceId,
                        GiftCard = giftCard
                    };

                    response = VoidRedeem(request);
                    break;
                // Every other transaction type throws NotSupportedException with the type in the
                // message.
                default:
                    throw new NotSupportedException(string.Format("CANCEL ( {0} )", type));
            }

            return response;
        }


        /// <summary>
        /// Moves a card to a new card number. Any non-blank error message from the agent is raised
        /// as a FaultException instead of being returned in the response.
        /// </summary>
        public GiftCardTransactionResponse ExchangeCard(Guid id, int transactionNumber, Guid userId, Guid deviceId, string oldCardNumber, GiftCard newCard)
        {
            var userNumber = GetUserNumber(userId);
            // A null result is not treated as an error here. ProcessCardBalances then returns a
            // response holding only newCard.
            var result = _dataServiceAgent.ExchangeCard(userNumber, oldCardNumber, newCard);

            if (result != null && !String.IsNullOrWhiteSpace(result.ErrorMessage))
            {
                throw new System.ServiceModel.FaultException(result.ErrorMessage);
            }

            // Call to obtain card balance info, which is returned by ExchangeCard()
            var response = ProcessCardBalances(result, newCard, id, transactionNumber, Guid.Empty, deviceId);
            // Succeeded is forced to true, whatever error code ProcessCardBalances derived. The
            // session id is passed as Guid.Empty, so the response carries no session.
            response.Succeeded = true;

            return response;
        }

        /// <summary>
        /// Void paths need the original authorization and reference codes. They are checked for
        /// null before the common card checks run.
        /// </summary>
        private void ValidateVoidArguments(string authorizationCode,
            string referenceCode,
            Guid sessionId,
            Guid deviceId,
            Guid userId,
            GiftCard giftCard)
        {
            if (authorizationCode == null)
            {
                throw new ArgumentNullException("authorizationCode");
            }

            if (referenceCode == null)
            {
                throw new ArgumentNullException("referenceCode");
            }

            ValidateArguments(sessionId, deviceId, userId, giftCard);
        }

        /// <summary>
        /// Only the gift card is checked. The session, device and user ids are accepted as they
        /// are.
        /// </summary>
        private void ValidateArguments(Guid sessionId, Guid deviceId, Guid userId, GiftCard giftCard)
        {
            if (giftCard == null)
            {
                throw new ArgumentNullException("giftCard");
            }

            ValidateGiftCard(giftCard);
        }

		/// <summary>
		/// A card number may be null only when the card was swiped or dipped, or keyed from secure
		/// storage. In those cases the number is presumably obtained another way, so only other
		/// entry types need it.
		/// </summary>
		private void ValidateGiftCard(GiftCard giftCard)
		{
			if (giftCard == null)
			{
				throw new ArgumentNullException("giftCard");
			}

			if (giftCard.EnteredHow != EntryType.SwipeOrDip && giftCard.EnteredHow != EntryType.KeyedSecureStorage && giftCard.CardNumber == null)
		    {
		        throw new ArgumentException("giftCard.CardNumber cannot be null");
            }
		}

        /// <summary>
        /// Looks up balances without moving money. A fresh transaction id is generated and the
        /// transaction number is 0.
        /// </summary>
        public GiftCardTransactionResponse BalanceInquiry(Guid sessionId, Guid userId, Guid deviceId, GiftCard giftCard)
        {
            var transactionId = Guid.NewGuid();

            ValidateArguments(sessionId, deviceId, userId, giftCard);

            Log.DebugFormat("id={0}, sessionId={1}, deviceId={2}", transactionId, sessionId, deviceId);
            Log.Debug("Calling GetCardBalances");

            var result = _dataServiceAgent.GetCardBalances(giftCard, GetUserNumber(userId));

            Log.DebugFormat("Calling ProcessCardBalances");
            // When Success is false the response is returned with Succeeded left at its default.
            // Otherwise it is set to true below.
            var response = ProcessCardBalances(result, giftCard, transactionId, 0, sessionId, deviceId);
            if (!Success(response))
            {
                Log.DebugFormat("Transaction was not successful");
                return response;
            }
            Log.DebugFormat("Transaction successful");

            response.Succeeded = true;

            return response;
        }

        /// <summary>
        /// Turns an agent transaction result into a response. When balances are present, the
        /// response is rebuilt from them first, and a failed balance check stops here.
        /// </summary>
        private GiftCardTransactionResponse ProcessGiftCardTransactionResult(DataServiceTransaction.CardTransactionResult cardTransactionResult, GiftCard giftCard, Guid transactionId, int transactionNumber, Guid sessionId, Guid deviceId)
        {
            // With no CardBalances this bare response is what gets returned. It has only this
            // error code plus the fields set below, and no transaction or session id.
            var response = new GiftCardTransactionResponse
            {
                ErrorCode = GetErrorCode(cardTransactionResult.ErrorMessage)
            };

            // Get balance info to determine if card is a gift card.
            if (cardTransactionResult.CardBalances != null)
            {
                response = ProcessCardBalances(cardTransactionResult.CardBalances, giftCard, transactionId, transactionNumber, sessionId, deviceId);
                if (!Success(response))
                {
                    return response;
                }
            }

            // Outcomes: a balance change gives Complete with its absolute value as the approved
            // amount, for example -15.50 approves 15.50. Full authorization without a change gives
            // Authorized with no approved amount. Partial authorization without a change throws.
            // No authorization gives Failure.
            if (cardTransactionResult.FullyAuthorized || cardTransactionResult.PartiallyAuthorized)
            {
                if (cardTransactionResult.StoredValueBalanceChange.HasValue)
                {
                    response.Succeeded = true;
                    response.ApprovedAmount = Math.Abs(cardTransactionResult.StoredValueBalanceChange.Value);
                    response.TransactionStatus = GiftCardTransactionState.Complete;
                    response.AuthorizationCode = cardTransactionResult.AuthorizationCode;
                    response.ReferenceCode = cardTransactionResult.ReferenceCode;
                }
                else
                {
                    if (cardTransactionResult.FullyAuthorized)
                    {
                        response.Succeeded = true;
                        response.TransactionStatus = GiftCardTransactionState.Authorized;
                    }
                    else if (cardTransactionResult.PartiallyAuthorized)
                    {
                        throw new Exception("transaction was partially authorized for an unknown amount. Programming error: StoredValueBalanceChange is null and transactoin was partially authorized.");
                    }
                }
            }
            else
            {
                response.Succeeded = false;
                response.ApprovedAmount = 0.00m;
                response.TransactionStatus = GiftCardTransactionState.Failure;
                // When the agent gives no error message, a fixed text is used so the failure still
                // has a reason.
                response.ResponseText = cardTransactionResult.ErrorMessage ?? "Transaction was not authorized.";
            }

            return response;
        }

        /// <summary>
        /// Starts a response with ids only. An empty transaction id is replaced by a new Guid, so
        /// the response always carries an id. deviceId is accepted but not stored.
        /// </summary>
        private static GiftCardTransactionResponse GenerateGenericGiftCardTransactionResponse(Guid transactionId, int transactionNumber, Guid sessionId, Guid deviceId)
        {
            return new GiftCardTransactionResponse
            {
                TransactionId = transactionId != Guid.Empty ? transactionId : Guid.NewGuid(),
                TransactionNumber = transactionNumber,
                SessionId = sessionId
            };            
        }

        /// <summary>
        /// Builds a response from card balances. It attaches the caller's GiftCard object and
        /// updates its fields directly, so the caller's instance sees the new balance, number and
        /// status.
        /// </summary>
        private GiftCardTransactionResponse ProcessCardBalances(DataServiceTransaction.CardBalances balances, GiftCard giftCard, Guid transactionId, int transactionNumber, Guid sessionId, Guid deviceId)
        {
            Log.DebugFormat("transactionId={0}, transactionNumber={1}, sessionId={2}, deviceId={3}", transactionId, transactionNumber, sessionId, deviceId);
            var response = GenerateGenericGiftCardTransactionResponse(transactionId, transactionNumber, sessionId, deviceId);
            response.GiftCardInfo = giftCard;

            // With no balances, the response holds only the ids and the unchanged card.
            if (balances == null)
            {
                Log.DebugFormat("balances were null, returning response with passed in giftCard only.");
                return response;
            }

            response.CardNumber = balances.CardNumber;
            response.Description = balances.Description;
            // The raw error message is kept as ResponseText while GetErrorCode reduces it to a
            // category.
            response.ErrorCode = GetErrorCode(balances.ErrorMessage);
            response.ResponseText = balances.ErrorMessage;
            
            // if stored value is null and the card is active, we are making a business decision that this is not a gift card.
            if (balances.StoredValueBalance == null && response.ErrorCode != GiftCardErrorType.CardNotActive)
            {
                Log.DebugFormat("Stored value balance is null and the card is active, business rule assumes this is not a gift card. Setting GiftCardInfo to null ");
                response.GiftCardInfo = null;
            }
            else
            {
                Log.DebugFormat("Stored value data found and will be mapped.");
                // A null balance reaches this branch only when the card is not active, and it is
                // then stored as 0.
                response.GiftCardInfo.Balance = balances.StoredValueBalance ?? 0;
                response.GiftCardInfo.CardNumber = balances.CardNumber;
                // Every card treated as a gift card here is typed as Visa.
                response.GiftCardInfo.Type = GiftCardType.Visa;
                // Inactive cards become Authorized and active ones AuthorizedAndActive.
                // CardNotActive responses still count as success in Success.
                response.GiftCardInfo.CardStatus = balances.CardIsActive ? CardState.AuthorizedAndActive : CardState.Authorized;
                response.GiftCardInfo.Description = balances.Description;
                // Throws InvalidOperationException when the configuration has no gift card payment
                // option, so the whole balance call fails.
                response.GiftCardInfo.PaymentOptionId = GetGiftCardPaymentOptionId();

                Log.DebugFormat("GiftCardInfo data: CardNumber={0}, Type={1}, CardStatus={2}, Descriptoin={3}, PaymentOptionId={4}", 
                    response.GiftCardInfo.CardNumber, response.GiftCardInfo.Type, response.GiftCardInfo.CardStatus, 
                    response.GiftCardInfo.Description, response.GiftCardInfo.PaymentOptionId);
            }

            var enrollments = new List<ProgramEnrollment>();
            if (balances.ProgramEnrollments != null)
            {
                // Each enrollment is mapped with AutoMapper and kept only if its ProgramId exists
                // in the configuration. Unknown programs are logged and dropped.
                foreach (var enrollment in balances.ProgramEnrollments)
                {
                    var responseEnrollment = _mapper.Map<ProgramEnrollment>(enrollment);
                    var program = GetProgramByProgramId(enrollment.ProgramId);
                    if (program != null)
                    {
                        responseEnrollment.Program = program;
                        enrollments.Add(responseEnrollment);
                    }
                }

                Log.DebugFormat("ProgramEnrollments mapped={0}", enrollments.Count);
            }
            else
            {
                Log.DebugFormat("balances.Programenrollments was null");
            }

            // response.ProgramEnrollments is assigned only when at least one enrollment survived.
            // Otherwise it keeps its default.
            if (enrollments.Any())
            {
                Log.DebugFormat("Adding enrollments to response.ProgramEnrollments");
                response.ProgramEnrollments = new List<ProgramEnrollment>();
                response.ProgramEnrollments.AddRange(enrollments);
                Log.DebugFormat("Enrollments added to response.ProgramEnrollments={0}", response.ProgramEnrollments.Count());
            }            
          
            Log.DebugFormat("Calling ProcessCardBalancesObsolete");
            // Runs last because it reads the ErrorCode and filtered enrollments set above.
            ProcessCardBalancesObsolete(balances, response, enrollments);

            Log.DebugFormat("Returning response");
            return response;
        }

        /// <summary>
        /// Maps the agent's error text to an error type. Null or empty gives the int.MaxValue
        /// no-error value that Success checks for. Only the exact, case-sensitive text "Card Not
        /// Active" gives CardNotActive, and any other text gives GenericError.
        /// </summary>
        private static GiftCardErrorType GetErrorCode(string errorMessage)
        {
            if (string.IsNullOrEmpty(errorMessage))
            {
                return (GiftCardErrorType)Int32.MaxValue;
            }

            if (errorMessage == "Card Not Active")
            {
                return GiftCardErrorType.CardNotActive;
            }
            
            return GiftCardErrorType.GenericError;
        }

        private Guid GetGiftCardPaymentOptionId()
        {
            var giftCard = (int)PaymentType.GiftCard;
            // Picks the first payment option whose type value equals PaymentType.GiftCard. Options
            // with no type compare as -1.
            var cashPaymentOption = _configuration.Definitions.PaymentOptions.Values.FirstOrDefault(
                po => (po.PaymentOptionType?.EnumValue ?? -1) == giftCard);
            if (cashPaymentOption == null)
            {
                Log.Error("No gift card payment option found.");
                throw new InvalidOperationException("No gift card payment option found.");
            }

            return cashPaymentOption.PaymentOptionId;
        }

        /// <summary>
        /// Returns null instead of throwing for an unknown program and logs an error. Callers
        /// decide whether to drop or keep the enrollment.
        /// </summary>
        private Program GetProgramByProgramId(Guid programId)
        {
	        Program program;
	        if (_configuration.Definitions.Programs.TryGetValue(programId, out program))
            {
                return program;
            }

            Log.ErrorFormat("Unable to find Program by programId, can't find program with programId == {0}", programId);
            return null;
        }

        /// <summary>
        /// Converts an internal user id to the user's external code. An unknown id gives 0 rather
        /// than an error.
        /// </summary>
        private int GetUserNumber(Guid userId)
        {
            User user;
            return _configuration.Labor.Users.TryGetValue(userId, out user) ? user.ExternalCode : 0;
        }


        /// <summary>
        /// Copies card and enrollment data into AccountInformation and Customer for older clients.
        /// It receives non-null balances, since ProcessCardBalances returns early otherwise.
        /// </summary>
        [Obsolete]
        private void ProcessCardBalancesObsolete(DataServiceTransaction.CardBalances balances, GiftCardTransactionResponse response, List<ProgramEnrollment> enrollments)
        {
            Log.DebugFormat("Obsolete method called to support older client versions.");

            #region Maps properties to support obsolete AccountInformation object
            
            // CustomerName is the fixed text "GIFT CARD". Number and MaskedNumber both receive
            // balances.CardNumber.
            if (response.AccountInformation == null)
            {
                Log.DebugFormat("Creating new AccountInformation object");
                response.AccountInformation = new Account {
                    CustomerName = "GIFT CARD",
                    Number = balances.CardNumber,
                    Description = balances.Description,
                    LoyaltyDescription = balances.Description,
                    MaskedNumber = balances.CardNumber
                };
            }
            else
            {
                response.AccountInformation.CustomerName = "GIFT CARD";
                response.AccountInformation.Number = balances.CardNumber;
                response.AccountInformation.Description = balances.Description;
                response.AccountInformation.LoyaltyDescription = balances.Description;
                response.AccountInformation.MaskedNumber = balances.CardNumber;
            }

            Log.DebugFormat("AccountInformation created CustomerName={0}, Number={1}, Description={2}, LoyaltyDescription={3}, MaskedNumber={4}",
                response.AccountInformation.CustomerName,
                response.AccountInformation.Number,
                response.AccountInformation.Description,
                response.AccountInformation.LoyaltyDescription, 
                response.AccountInformation.MaskedNumber);

            if (response.AccountInformation.Enrollments == null)
            {
                Log.DebugFormat("Creating new AccountInformation.Enrollments object");
                response.AccountInformation.Enrollments = new List<ProgramEnrollment>();
            }

            // Put program enrollments mapping into obsolete method for backward compat.
            // if stored value is null and the card is active, we are making a business decision that this is not a gift card.
            if (balances.StoredValueBalance == null && response.ErrorCode != GiftCardErrorType.CardNotActive)
            {
                Log.DebugFormat("Stored value balance is null and the card is active, business rule assumes this is not a gift card. Setting GiftCardInfo to null ");
                response.GiftCardInfo = null;
            }

            if (balances.ProgramEnrollments != null)
            {
                Log.DebugFormat("ProgramEnrollments found, mapping to response.AccountInformation.Enrollments");

                // Unlike the filtered list, this copies every enrollment, including those whose
                // program was not found. Those entries get a null Program.
                foreach (var enrollment in balances.ProgramEnrollments)
                {
                    if (response.AccountInformation.Enrollments == null)
                    {
                        response.AccountInformation.Enrollments = new List<ProgramEnrollment>();
                    }
                
                    response.AccountInformation.Enrollments.Add(new ProgramEnrollment
                    {
                        Points = enrollment.Points,
                        PointName = enrollment.PointName,
                        ProgramId = enrollment.ProgramId,
                        Program = GetProgramByProgramId(enrollment.ProgramId)
                    });
                }

                Log.DebugFormat("Mapping complete, response.AccountInformation.Enrollments={0}", response.AccountInformation.Enrollments.Count);
            }

            #endregion

            #region Map to previously used Customer object

            // Customer is always replaced with a new object, so any earlier Customer on the
            // response is discarded.
            response.Customer = new Customer();
            response.Customer.LoyaltyCardNumber = balances.CardNumber;
            response.Customer.LoyaltyDescription = balances.Description;
            if (response.Customer.ProgramEnrollments == null)
            {
                Log.DebugFormat("response.Customer.ProgramEnrollments is null, creating new object");
                response.Customer.ProgramEnrollments = new List<ProgramEnrollment>();
            }

            // Only the filtered enrollments, whose programs were found, go to the Customer. When
            // the Customer has a LoyaltyAccount, they are added there too.
            if (enrollments.Any())
            {
                Log.DebugFormat("enrollments found, mapping to response.Customer.ProgramEnrollments");

                response.Customer.ProgramEnrollments.AddRange(enrollments);

                if (response.Customer.LoyaltyAccount != null)
                {
                    response.Customer.LoyaltyAccount.ProgramEnrollments.AddRange(enrollments);
                }

                Log.DebugFormat("Mapping complete, response.Customer.ProgramEnrollments={0}", response.Customer.ProgramEnrollments.Count);
            }
            #endregion
            
            Log.Debug("Method Complete");
        }
    }
}
