/*
 * Applies a scanned coupon code to the session's check as a discount. ProcessCoupon picks a
 * parsing scheme from client app settings, resolves a customer and/or an adjustment reason from
 * configuration or the offer service, makes sure a check holds the session's order items, and
 * hands off to a loyalty-program, combo or plain-adjustment path. Those paths build
 * OrderAdjustment records and submit them through the order and combo managers. When a later step
 * fails they void a redeemed offer or restore combo item prices. The returned Status tells the
 * client whether the coupon was redeemed, rejected, or needs a prompt and a resubmitted request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;

using Renrotec.CouponManagement.Contracts;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.Configuration;
using Renrotec.DAL.DTO.Customer;
using Renrotec.DAL.DTO.DataCards.Loyalty;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.Payments;
using Renrotec.MemberManagement;
using Renrotec.OfferManagement.Contracts;
using Renrotec.OrderManagement;
using Renrotec.OrderManagement.Data;
using Renrotec.ConfigurationManagement;
using Renrotec.SessionManagement;
using Renrotec.Common.Session;
using Renrotec.Common.Exceptions;
using Renrotec.Common.Utilities;
using CyvoFen.OrderEntry.CalculationEngine;

using log4net;
using Renrotec.Common.Utils;
using Renrotec.DAL.DTO.Offers;
using Renrotec.TransactionManagement;
using ProcessCouponResponse = Renrotec.CouponManagement.Contracts.ProcessCouponResponse;
using OrderType = Renrotec.DAL.DTO.OrderType;

namespace Renrotec.CouponManagement
{
    /// <summary>
    /// Any changes to this code should also be made to the POS Tablet version.
    /// </summary>
    public class CouponManager : ICouponManager


    {
        /// <summary>
        /// Services supplied through the constructor. The class holds no mutable fields, so each
        /// ProcessCoupon call works only from its arguments, the session store reached through
        /// _sessionManager, and these collaborators.
        /// </summary>
        private readonly ICustomerManager _customerManager;
        private readonly ISessionManager _sessionManager;
        private readonly IOrderManager _orderManager;
        private readonly IConfigurationManager _configurationManager;
        /// <summary>
        /// Finds the combos the check's items can form, turns chosen items into a combo order item
        /// and adds that combo to the check. Its combo list also decides whether an adjustment
        /// reason is handled as a combo.
        /// </summary>
        private readonly IComboManager _comboManager;
        /// <summary>
        /// Only ProcessLoyaltyCoupon uses this. It lists the programs the check's order items
        /// qualify for when the program has no combo.
        /// </summary>
        private readonly IQualifierEngine _qualifierEngine;
        /// <summary>
        /// Passed into check calculations. These are the expected check total, used to detect a
        /// fully paid check, and subtotal recomputation after combo changes are undone.
        /// </summary>
        private readonly CheckCalculationHandler _checkCalculationHandler;
        /// <summary>
        /// Gives the offer provider name and makes the validate, redeem and void calls for
        /// offer-backed coupons. Each of those calls here passes CancellationToken.None, so this
        /// class cannot cancel them.
        /// </summary>
        private readonly Renrotec.OfferManagement.Contracts.IOfferManager _offerManager;
        /// <summary>
        /// Used only to number the checks that CreateNewCheck builds.
        /// </summary>
        private readonly ITransactionManager _transactionManager;
        /// <summary>
        /// Configuration holding the Programs and AdjustmentReasons dictionaries. Every program and
        /// adjustment reason lookup in this class scans their values.
        /// </summary>
        private readonly Renrotec.DAL.Configuration.OrderEntryConfiguration _orderEntryConfiguration;
        /// <summary>
        /// Validates an adjustment against a check before any redemption. It also voids redemptions
        /// when a loyalty combo cannot be added to its check.
        /// </summary>
        private readonly IAdjustmentManager _adjustmentManager;
        /// <summary>
        /// One logger shared by all instances, named after this class through reflection.
        /// </summary>
        private static readonly ILog _logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Separates the parts of the compound code read when the coupon parsing engine setting is
        /// INTERNALTEST. The parts are card number, coupon code, adjustment reason barcode and
        /// offer code, in that order.
        /// </summary>
        private const char COUPON_CODE_DELIMITER_INTERNALTEST = '|';
        /// <summary>
        /// Separates an offer code from the external (offline) code that may follow it. For
        /// example, ABCDEF_7 splits into ABCDEF and 7.
        /// </summary>
        private const char COUPON_CODE_DELIMITER_GFR = '_';
        /// <summary>
        /// Set as Warning on a successful response when the offer service reports that it validated
        /// or redeemed the offer offline.
        /// </summary>
        private const string OFFER_PROCESSED_OFFLINE_WARNING_MSG = "Coupon processed offline.";
        /// <summary>
        /// Stores each collaborator as given; the constructor does no other work.
        /// </summary>
        public CouponManager(ICustomerManager customerManager,
                             ISessionManager sessionManager,
                             IOrderManager orderManager,
                             IConfigurationManager configurationManager,
                             IComboManager comboManager,
                             IQualifierEngine qualifierEngine,
                             Renrotec.DAL.Configuration.OrderEntryConfiguration orderEntryConfiguration,
                             IAdjustmentManager adjustmentManager,
                             CheckCalculationHandler checkCalculationHandler,
                             Renrotec.OfferManagement.Contracts.IOfferManager offerManager,
                             ITransactionManager transactionManager)
        {
            _customerManager = customerManager;
            _sessionManager = sessionManager;
            _orderManager = orderManager;
            _configurationManager = configurationManager;
            _comboManager = comboManager;
            _qualifierEngine = qualifierEngine;
            _orderEntryConfiguration = orderEntryConfiguration;
            _adjustmentManager = adjustmentManager;
            _checkCalculationHandler = checkCalculationHandler;
            _offerManager = offerManager;
            _transactionManager = transactionManager;
        }

        /// <summary>
        /// 1. Parse coupon to figure out what the customer is requesting. (card number/internal code/GFR/PFC)
        /// 2. Based on info from step 1 find the customer/adjustment reason/offer id.
        /// 3. Here the actions can go different ways. If the order is empty and 
        ///    the coupon code has a card number (loyalty coupon), we'll try to 
        ///    create a check applicable adjustment. If all the conditions for a 
        ///    combo adjustment is met then all the items needed for the combo 
        ///    will be combined to create a combo order item. Then the check 
        ///    applicable adjustment will be applied to this combo order item. 
        ///    If there are items in the order it will find all the adjustments 
        ///    the customer is entitled then it will apply that adjustment if 
        ///    only one adjustment eligible else it will return a list of programs.
        /// 4. If the adjustment fails for any reason an error is returned to the client. 
        ///    client will process the response based on the value of status set 
        ///    and will resubmit another request with updated information.
        /// </summary>
        /// <param name="userId">UserId of the person requesting the process.</param>
        /// <param name="deviceId">DeviceId where the request is coming from.</param>
        /// <param name="session">Session</param>
        /// <param name="couponCode">Customer's coupon code</param>
        /// <param name="dayPartId">DayPart Id used to map combos if required.</param>
        /// <param name="checkId">Check Id to apply the adjustment to if any</param>
        /// <param name="groupBySeat">Is that meal/combo applicable per person or per check</param>
        /// <param name="acceptExpiredCoupon">Include expired offers in determination if an offer code is valid or not</param>
        /// <param name="applyToAllItems">Whether to apply an applicable offer to all items in the check</param>
        /// <returns>Returns a response with info about wether to prompt the user 
        /// for anything if the coupon processing was successful.</returns>
        public async Task<ProcessCouponResponse> ProcessCoupon(
            Guid userId,
            Guid deviceId,
            UserSession session,
            string couponCode,
            Guid dayPartId,
            Guid checkId,
            bool groupBySeat,
            bool acceptExpiredCoupon,
            bool? applyToAllItems)
        {
            // Kept once because many session-manager calls below are keyed by this id.
            var sessionId = session.SessionId;
            Check check = null;
            List<ProgramEnrollment> programEnrollments = null;
            // Progress flags read by the catch blocks at the end. checkCreated and
            // sessionDataUpdated tell the client what it must clear. customerAssociated together
            // with requestedOfferFound decides whether the code itself is reported as invalid.
            bool checkCreated = false;
            bool customerAssociated = false;
            bool requestedOfferFound = false;
            bool sessionDataUpdated = false;
            // couponId comes from coupon-usage translation and offerId from the offer service.
            // Both stay null unless a branch sets them. When passed on they become 0 through
            // GetValueOrDefault, which later code reads as no coupon or no offer.
            int? couponId = null;
            long? offerId = null;
            // Holds either an early error to return or a pending prompt (apply to all items, or
            // offer expired). A pending prompt is merged into the final result after redemption.
            ProcessCouponResponse response = null;
            // Filled only by the provider rewrite further down. It carries the redeemed offer's
            // amount, code and eligible items into the non-loyalty path.
            OfferAdjustment offerAdjustment = null;
            // Read before parsing. An empty name makes an unknown barcode fatal in the fallback
            // branch, and one specific name triggers the offer-provider rewrite after the check is
            // ready.
            var offerProviderName = _offerManager.GetOfferProvider().Name;

            Customer customer = null;
            AdjustmentReason requestedOffer = null;

            try
            {
                // The scheme is chosen by exact, case-sensitive comparison of a client setting.
                // Any value other than the three named ones falls through to a plain barcode
                // lookup.
                if(Renrotec.Common.Utils.ClientAppConfigurationSettings.CouponParsingEngine == "PFC")
                {
                    // The whole scanned code is sent for coupon-usage validation. The result can
                    // name a customer, an adjustment reason and a coupon id.
                    var res = TranslateCouponCodeForPFC(
                        sessionId,
                        userId,
                        deviceId,
                        couponCode);

                    // Missing ids collapse to Guid.Empty, so the checks below treat them as absent
                    // rather than failing on null.
                    var customerId = res.CustomerId ?? Guid.Empty;
                    var reasonId = res.AdjustmentReasonId ?? Guid.Empty;
                    couponId = res.CouponId;
                    if(customerId != Guid.Empty)
                    {
                        // A check that already belongs to another customer is refused before the
                        // customer lookup. A check with no customer, or with this same customer,
                        // passes.
                        check = _sessionManager.GetCheckById(sessionId, checkId);
                        if (check != null && 
                            check.CustomerId.GetValueOrDefault() != Guid.Empty && 
                            check.CustomerId != customerId)
                        {

                            response = new ProcessCouponResponse
                            {
                                Status = ProcessCouponStatus.Error,
                                Error = "The coupon cannot be redeemed. A customer is already attached to the check."
                            };
                            return response;
                        }

                        try
                        {
                            // Only a fault whose message is exactly the not-found text counts as
                            // no customer. Any other fault is rethrown and ends in the outer catch
                            // blocks.
                            customer = _customerManager.GetCustomerByCustomerId(customerId, userId);
                        }
                        catch (FaultException e)
                        {
                            if (string.Equals(e.Message, "No matching customer was found."))
                                customer = null;
                            else
                                throw;
                        }
                        // An unknown customer stops processing before the session or any check is
                        // touched.
                        if (customer == null)
                        {
                            response = new ProcessCouponResponse
                            {
                                Status = ProcessCouponStatus.Error,
                                Error = "The coupon cannot be redeemed. Invalid account number."
                            };
                            return response;
                        }
                        customerAssociated = true;
                    }
                    if (reasonId != Guid.Empty)
                    {
                        // The id must exist in the configured adjustment reasons; otherwise the
                        // coupon is reported as an invalid offer code.
                        requestedOffer = GetAdjustmentReasonById(reasonId);
                        if (requestedOffer == null)
                        {
                            response = ErrorResponseInvalidOfferCode();
                            return response;
                        }
                        requestedOfferFound = true;
                    }
                }
                else if (Renrotec.Common.Utils.ClientAppConfigurationSettings.CouponParsingEngine == "INTERNALTEST")
                {
                    // A compound barcode format is expected - CardNumber|PaytronixCouponCode|AdjustmentReasonBarcode|OfferCode_OfflineCode,
                    // where any part can have an explicitly empty value.
                    // If it is not compound, treat it as a regular adjustment reason barcode.
                    string cardNumber = null;
                    string paytronixCouponCode = null;
                    string adjustmentReasonBarcode = null;
                    string gfrOfflineCode = null;

                    if(couponCode.Contains(COUPON_CODE_DELIMITER_INTERNALTEST))
                    {
                        // Split always yields at least one element, so the first segment is always
                        // read. For example, 1234||BRG|ABCDEF_7 gives card 1234, an empty coupon
                        // segment, barcode BRG and offer segment ABCDEF_7. Missing trailing
                        // segments stay null.
                        var coupons = couponCode.Split(COUPON_CODE_DELIMITER_INTERNALTEST);
                        if (coupons.Length >= 1)
                            cardNumber = coupons[0];
                        if (coupons.Length >= 2)
                            paytronixCouponCode = coupons[1];
                        if (coupons.Length >= 3)
                            adjustmentReasonBarcode = coupons[2];
                        if (coupons.Length >= 4)
                            gfrOfflineCode = coupons[3];

                        // Tries the coupon segment first and the barcode segment second. It
                        // returns null when both are empty, and then both values below stay null.
                        var validOfferParams = GetRequestedOfferWithPFC(userId, deviceId, sessionId, paytronixCouponCode, adjustmentReasonBarcode);
                        requestedOffer = validOfferParams?.Item1;
                        couponId = validOfferParams?.Item2;

                        if (!String.IsNullOrEmpty(cardNumber))
                        {
                            try
                            {
                                // Looks the customer up by card number rather than by id. The same
                                // not-found fault rule applies as in the PFC branch.
                                customer = _customerManager.GetCustomerByCardNumber(cardNumber, userId);
                            }
                            catch (FaultException e)
                            {
                                if (String.Equals(e.Message, "No matching customer was found."))
                                    customer = null;
                                else
                                    throw;
                            }

                            // Rejects both an unknown card and a customer that has no loyalty
                            // account, because the enrollment logic below reads that account.
                            if (customer?.LoyaltyAccount == null)
                            {
                                response = new ProcessCouponResponse
                                {
                                    Status = ProcessCouponStatus.Error,
                                    Error = "The coupon cannot be redeemed. Invalid account number."
                                };
                                return response;
                            }
                            // Applies the same guard against a check owned by another customer,
                            // run only after the card resolves to a customer.
                            check = _sessionManager.GetCheckById(sessionId, checkId);
                            if (check != null &&
                                check.CustomerId.GetValueOrDefault() != Guid.Empty &&
                                check.CustomerId != customer.CustomerId)
                            {

                                response = new ProcessCouponResponse
                                {
                                    Status = ProcessCouponStatus.Error,
                                    Error = "The coupon cannot be redeemed. A customer is already attached to the check."
                                };
                                return response;
                            }
                            customerAssociated = true;
                        }

                        // If GFR coupon, parse and get adjustment reason from server.
                        // WARNING: Offerman intentionally avoids redeeming offer here.
                        if (!String.IsNullOrEmpty(gfrOfflineCode))
                        {
                            // Under this engine ParseGFROfferCode returns the segment unchanged,
                            // since the segment holds no '|'. The step that matters is the split
                            // on '_' into offer code and external code.
                            var gfrResult = ParseGFROfflineCode(ParseGFROfferCode(gfrOfflineCode));
                            var gfrOfferCode = gfrResult.Item1;
                            var gfrOfferExternalCode = gfrResult.Item2;
                            // The offer code must be 6, 14 or 16 characters long. For example,
                            // ABCDEF passes, while ABCDEFG (7 characters) is rejected before the
                            // offer service is called.
                            if (string.IsNullOrEmpty(gfrOfferCode) || (gfrOfferCode.Length != 6 && gfrOfferCode.Length != 14 && gfrOfferCode.Length != 16))
                            {
                                response = ErrorResponseInvalidOfferCode();
                                return response;
                            }

                            // Passes the whole segment, suffix included, as the coupon code, and
                            // the part after '_' as the offline code. The service only validates
                            // here; it does not redeem.
                            var requestedOfferInfo = await GetRequestedOfferAndOfferIdWithGFR(deviceId, sessionId, gfrOfflineCode, gfrOfferExternalCode, acceptExpiredCoupon, applyToAllItems);
                            // A non-empty ErrorMessage from validation is shown to the user as is.
                            // This includes the already-applied-to-all case.
                            if (!string.IsNullOrEmpty(requestedOfferInfo.ErrorMessage))
                            {
                                response = ErrorResponseInvalidOfferCode(requestedOfferInfo.ErrorMessage);
                                return response;
                            }

                            requestedOffer = requestedOfferInfo.AdjustmentReason;
                            offerId = requestedOfferInfo.OfferId;

                            if (requestedOffer == null)
                            {
                                response = ErrorResponseInvalidOfferCode();
                                return response;
                            }

                            // A prompt does not stop processing. It is kept in response and merged
                            // into the redemption result later, where it also decides whether
                            // redemption runs at all.
                            if (requestedOfferInfo.ProcessCouponStatus == ProcessCouponStatus.PromptApplyToAllItems ||
                                requestedOfferInfo.ProcessCouponStatus == ProcessCouponStatus.PromptOfferExpired)
                            {
                                response = PromptCouponValidation(requestedOfferInfo.ProcessCouponStatus, requestedOfferInfo.PromptMessage);
                            }
                        }
                    }
                    else
                    {
                        // Without the delimiter, the whole code is treated as an adjustment reason
                        // barcode.
                        requestedOffer = GetAdjustmentReasonByBarcode(couponCode);
                    }

                    // Whatever the sub-path, the offer counts as found only when an adjustment
                    // reason was resolved.
                    requestedOfferFound = requestedOffer != null;
                }
                else if (Renrotec.Common.Utils.ClientAppConfigurationSettings.CouponParsingEngine == "GFR")
                {
                    // If the coupon is GFR, check if it is OfferCode_OfflineCode and parse and get adjustment reason from server.
                    // WARNING: Offerman intentionally avoids redeeming offer here.
                    var gfrResult = ParseGFROfflineCode(couponCode);
                    // For example, ABCDEF_7 yields offer code ABCDEF and external code 7. A code
                    // with no '_' yields the whole code and a null external code.
                    var gfrOfferCode = gfrResult.Item1;
                    var gfrOfferExternalCode = gfrResult.Item2;
                    if (string.IsNullOrEmpty(gfrOfferCode) || (gfrOfferCode.Length != 6 && gfrOfferCode.Length != 14 && gfrOfferCode.Length != 16))
                    {
                        response = ErrorResponseInvalidOfferCode();
                        return response;
                    }

                    // Under this engine ParseGFROfferCode leaves the code unchanged. So the full
                    // scanned string, suffix included, is sent to validation as the offer code.
                    var requestedOfferInfo = await GetRequestedOfferAndOfferIdWithGFR(deviceId, sessionId, couponCode, gfrOfferExternalCode, acceptExpiredCoupon, applyToAllItems);
                    if (!string.IsNullOrEmpty(requestedOfferInfo.ErrorMessage))
                    {
                        response = ErrorResponseInvalidOfferCode(requestedOfferInfo.ErrorMessage);
                        return response;
                    }

                    requestedOffer = requestedOfferInfo.AdjustmentReason;
                    offerId = requestedOfferInfo.OfferId;

                    if (requestedOffer == null)
                    {
                        response = ErrorResponseInvalidOfferCode();
                        return response;
                    }

                    // Validation returns a single status, so at most one of the two checks below
                    // matches. Whichever matches is held as the pending prompt.
                    if (requestedOfferInfo.ProcessCouponStatus == ProcessCouponStatus.PromptApplyToAllItems)
                    {
                        response = PromptCouponValidation(ProcessCouponStatus.PromptApplyToAllItems, requestedOfferInfo.PromptMessage);
                    }

                    if (requestedOfferInfo.ProcessCouponStatus == ProcessCouponStatus.PromptOfferExpired)
                    {
                        response = PromptCouponValidation(ProcessCouponStatus.PromptOfferExpired, requestedOfferInfo.PromptMessage);
                    }

                    // Reached only with a non-null reason, so the flag is set unconditionally.
                    requestedOfferFound = true;
                }
                else
                {
                    // a regular barcode is looked up as an adjustment reason barcode
                    requestedOffer = GetAdjustmentReasonByBarcode(couponCode);
                    // A missing barcode is fatal only when no offer provider is configured. With a
                    // provider, processing continues with a null reason so the provider rewrite
                    // can supply one.
                    if (requestedOffer == null && String.IsNullOrEmpty(offerProviderName))
                    {
                        response = ErrorResponseInvalidOfferCode();
                        return response;
                    }

                    // Set even when the barcode matched nothing. A code left to the provider is
                    // therefore not reported as invalid by the catch blocks.
                    requestedOfferFound = true;
                }

                // With neither a customer nor an offer, ErrorResponse replaces the empty message
                // with its invalid-coupon-code text.
                if (!customerAssociated && !requestedOfferFound)
                {
                    response = ErrorResponse(false, false, checkId, true, string.Empty);
                    return response;
                }

                //must have turned out to be a customer facing loyalty coupon
                if (customer != null)
                {
                    // A card-identified customer drives the choice of program, taken from the
                    // loyalty account's enrollments.
                    programEnrollments = customer.LoyaltyAccount.ProgramEnrollments;

                    // Only enrollments with points left count. None left means every program was
                    // used, which is reported as already redeemed.
                    var filteredProgramEnrollments = programEnrollments.Where(o => o.Points > 0).ToList();
                    if (filteredProgramEnrollments.Count == 0)
                    {
                        response = ErrorResponseOffersAlreadyRedeemed(false, checkId);
                        return response;
                    }

                    // Exactly one usable program replaces whatever offer the code named with that
                    // program's adjustment reason. With two or more, the requested offer is kept.
                    // If that offer is null, the user is later offered the list of programs.
                    if (filteredProgramEnrollments.Count == 1)
                    {
                        requestedOffer =
                            GetAdjustmentReasonById(
                                filteredProgramEnrollments.Single().Program.AdjustmentReasonId);
                    }
                }

                //get all the items in the order if the current session has an order which 
                //means that an adjustment will be applied...either a loyalty adjustment 
                //or a non-loyalty adjustment..either way we will want to look for combos
                //or any kind of qualifying things that need to be combined.
                var currentOrderIds = session.Order.OrderItems?.Select(p => p.OrderItemId).ToList();
                // False when the session order has no item list, as well as when the list is
                // empty.
                bool checkCurrentOrderIsNotEmpty = session.Order.OrderItems?.Any() ?? false;

                //if checkId is not empty meaning that this coupon needs to be applied to existing check instead of 
                //creating a new check then we need to check to see if the existing check is a check in the data store
                //if its a check in the data store and it is fully paid then we can't apply the coupon
                //so return an error..otherwise if its in the data store but not fully paid we have to make sure that the order
                //items for the session are part of that check...so try to add those order items to that check in session/data store
                if (checkId != Guid.Empty)
                {
                    // The check is read again here. If it is not found, nothing in this block runs
                    // and processing goes on with checkCreated still false.
                    check = _sessionManager.GetCheckById(sessionId, checkId);
                    if (check != null)
                    {
                        // True only when the session holds exactly one check.
                        bool checkNotEmpty = session.Checks.Count == 1;

                        //we have to make sure that the check is not already paid in full, that would result into a mess
                        var totalCheckMoney = check.GetExpectedCheckTotal(_checkCalculationHandler);
                        // Fully paid means the applied payments sum exactly to the expected total.
                        // For example, payments of 5.00 and 7.50 against a total of 12.50 count as
                        // paid. With no payment list the sum is null, and the lifted comparison is
                        // false.
                        bool checkFullyPaid = (check.AppliedPayments?.Sum(p => p.Amount) == totalCheckMoney);
                            // A paid check that is the session's only check gets a fresh check for
                            // the session items. A paid check among several is refused. An unpaid
                            // check receives the session items. With no session items, the
                            // existing check is used unchanged.
                            if (checkFullyPaid && checkNotEmpty && checkCurrentOrderIsNotEmpty)
                            {
                                //need a unique check id so treat it like a new check to be safe.
                                checkId = Guid.NewGuid();

                                // The fresh id becomes the target of every later step, including
                                // customer association and redemption.
                                if (!MakeSureCheckIsCreated(deviceId, checkId, userId, session, currentOrderIds))
                                {
                                response = new ProcessCouponResponse
                                {
                                    Status = ProcessCouponStatus.Error,
                                    Error = "The coupon cannot be redeemed. Unable to create check."
                                };
                                return response;
                                }

                                checkCreated = true;
                            }
                            else if (checkFullyPaid && checkCurrentOrderIsNotEmpty)
                            {
                                // Reached when the paid check is not the session's only check, so
                                // no new check is opened.
                                response = new ProcessCouponResponse
                                {
                                    Status = ProcessCouponStatus.Error,
                                    Error = "The coupon cannot be redeemed. Check is already fully paid."
                                };
                                return response;
                            }
                            else if (checkCurrentOrderIsNotEmpty)
                            {
                                //so not fully paid in full which means that there will be a remaining balance
                                //make sure that the inflight order/session order items are on this check
                                var check1 = AddItemsToCheck(
                                    deviceId,
                                    userId,
                                    check,
                                    session,
                                    currentOrderIds);

                                //if check is null we had a problem with trying to put the order items on the check indicate that 
                                //this check was not eligible for this coupon
                                if (check1 == null)
                                {
                                    // A null item response means the session items could not be
                                    // submitted onto this check.
                                    response = new ProcessCouponResponse
                                    {
                                        Status = ProcessCouponStatus.Error,
                                        Error = string.Format("The coupon cannot be redeemed. Cannot add items to check {0}.", check.CheckId)
                                    };
                                    return response;
                                }

                                // Marked as created so that an error response tells the client the
                                // check changed.
                                checkCreated = true;
                            }
                        }
                    }
                else
                {
                    // Without an existing check, a coupon needs session items to put on a new one.
                    if (!checkCurrentOrderIsNotEmpty)
                    {
                        response = new ProcessCouponResponse
                        {
                            Status = ProcessCouponStatus.Error,
                            Error = "The coupon cannot be redeemed. There's no order items."
                        };
                        return response;
                    }

                    // A new id is generated here. MakeSureCheckIsCreated both adds the check and
                    // submits the session items to it.
                    checkId = Guid.NewGuid(); //new check guid
                    //if check id equals to empty guid then we need to create a new check and items currently
                    //associated with the current session.
                    if (!MakeSureCheckIsCreated(deviceId, checkId, userId, session, currentOrderIds))
                    {
                        response = new ProcessCouponResponse
                        {
                            Status = ProcessCouponStatus.Error,
                            Error = "The coupon cannot be redeemed. Unable to create check."
                        };
                        return response;
                    }

                    checkCreated = true;
                    }


                    //if customer exists on the session, Then we need to set the customerId to the check 
                    //before sending it up to the server so that way they can apply offers, rewards and loyalty
                    //points as expected.
                    if (customerAssociated)
                    {
                    //check to see if the current session has a customer id, if the session does not have a cust id and this
                    //coupon is a loyalty coupon.
                    if (session.CustomerId == Guid.Empty || 
                        (session.CustomerId != customer.CustomerId && 
                         session.Customers.FirstOrDefault(c => c.CustomerId == customer.CustomerId) == null))
                        {
                            // Associates the customer when the session has none, or has a
                            // different customer and this one is not yet in its Customers list. A
                            // repeat scan therefore does not associate twice.
                            _sessionManager.AssociateCustomerToSession(sessionId, checkId, customer);
                        }

                        //Check the customer Id on the current check we are working with and see if its assigned to this check
                        //we don't want to repeatedly call this function.
                        if (check?.CustomerId.GetValueOrDefault() == Guid.Empty && check.CustomerId.GetValueOrDefault() != customer.CustomerId)
                        {
                            //for the offerman side of things they want to know what the customer id was on the check so they can't reuse the coupon
                            _sessionManager.AssociateCustomerWithSessionCheck(sessionId, checkId, customer.CustomerId);
                        }

                        //if by chance this errors out we need to indicate that the customer was successfully attached to the session/check
                        //so that the device can clear all info so the next person doesn't have to.
                        sessionDataUpdated = true;

                    // Uses every enrollment, including those without points. For example, a code
                    // naming reason R, while the customer's programs use only S and T, is refused
                    // as already redeemed.
                    var customerEnrolledPrograms = programEnrollments.Select(p => p.Program).ToList();
                    if (requestedOffer != null &&
                           customerEnrolledPrograms.All(p => p.AdjustmentReasonId != requestedOffer.AdjustmentReasonId))
                        {
                            response = ErrorResponseOffersAlreadyRedeemed(checkCreated, checkId);
                            return response;
                        }
                    }

                    //---------------------- If it comes back from offerman rewrite the adjusment reason id ----------------------------------
                    if (offerProviderName == "Fishbowl")
                    {
                        // Redeems the whole scanned code with the provider against the current
                        // check. The first returned adjustment, when present, overrides the
                        // requested reason and is carried to the non-loyalty path.
                        var offerManagementResponse = await TranslateCouponCodeWithFishbowl(deviceId, sessionId, checkId, couponCode);
                        offerAdjustment = offerManagementResponse?.Adjustments?.FirstOrDefault();
                        if (offerAdjustment != null)
                            requestedOffer = GetAdjustmentReasonById(offerAdjustment.AdjustmentReasonId);
                    }
                    //------------------- END If it comes back from offerman rewrite the adjusment reason ------------------------------------

                if (requestedOffer != null)
                {
                    // A reason that belongs to a configured program takes the loyalty path. When
                    // nothing matches, FirstOrDefault on the dictionary yields a default pair
                    // whose Value is null.
                    var program = _orderEntryConfiguration.Definitions.Programs.FirstOrDefault(p => p.Value.AdjustmentReasonId == requestedOffer.AdjustmentReasonId).Value;
                    var result = new ProcessCouponResponse();
                    if (program != null)
                    {
                        // First check existence of the program to avoid looking up combos unnecessarily
                        // If the requested adjustment is a program, process it as loyalty coupon (might be a combo as well)

                        if (response == null || response?.Status == ProcessCouponStatus.PromptApplyToAllItems)
                        {
                            // Runs only when there is no pending prompt or the pending prompt is
                            // apply-to-all. With an offer-expired prompt the redemption call is
                            // skipped, and the prompt is merged below into the fresh result
                            // instead.
                            result = ProcessLoyaltyCoupon(
                                deviceId,
                                userId,
                                sessionId,
                                checkId,
                                dayPartId,
                                session,
                                couponId.GetValueOrDefault(),
                                couponCode,
                                program,
                                requestedOffer,
                                groupBySeat,
                                checkCreated);
                        }

                        // Copies the pending prompt onto a successful or fresh result. An error
                        // result is returned as it is.
                        if (response != null && result.Status != ProcessCouponStatus.Error)
                        {
                            result.PromptMessage = response.PromptMessage;
                            result.Status = response.Status;
                            result.CheckCreated = checkCreated;
                            result.CheckId = checkId;

                            // An apply-to-all prompt has nothing to offer when at most one combo
                            // can be formed, so the result is reported as redeemed instead.
                            if (result.Status == ProcessCouponStatus.PromptApplyToAllItems && result.ComboCount <= 1)
                            {
                                result.Status = ProcessCouponStatus.AutoRedeemed;
                                result.PromptMessage = string.Empty;
                            }
                        }

                        // Repeats are made when the caller chose apply-to-all, or declined it but
                        // the reason always applies to all eligible items, and the reason is not
                        // exclusive. A null choice never repeats.
                        if ((applyToAllItems == true || (applyToAllItems == false && requestedOffer.AlwaysApplyToAllEligibleItems)) &&
                            !requestedOffer.IsExclusive)
                        {
                            if (result.ComboCount > 1)
                            {
                                // Runs ComboCount minus one more redemptions. For example,
                                // ComboCount 3 gives passes for i = 2 and i = 1, two more in all.
                                for (var i = result.ComboCount - 1; i > 0; i--)
                                {
                                    result = ProcessLoyaltyCoupon(
                                                    deviceId,
                                                    userId,
                                                    sessionId,
                                                    checkId,
                                                    dayPartId,
                                                    session,
                                                    couponId.GetValueOrDefault(),
                                                    couponCode,
                                                    program,
                                                    requestedOffer,
                                                    groupBySeat,
                                                    checkCreated);
                                    // A failed repeat ends the loop. Because at least one combo
                                    // was already redeemed, it is reported as AutoRedeemed without
                                    // the error text.
                                    if (result.Error != null)
                                    {
                                        result = new ProcessCouponResponse
                                        {
                                            Status = ProcessCouponStatus.AutoRedeemed
                                        };
                                        break;
                                    }
                                }
                            }
                        }

                        // Returns the result of the last pass, so a prompt merged earlier is
                        // replaced when repeats ran.
                        return result;
                    }
                    else if (_comboManager.GetComboByAdjustmentReasonId(requestedOffer.AdjustmentReasonId) != null)
                    {
                        // We did not get any program match, look for a combo based on the requested adjustment
                        // If any combos are available based on the order items, apply the combo to the order!!
                        if(response == null || response?.Status == ProcessCouponStatus.PromptApplyToAllItems)
                        {
                            // Uses the same gating as the program path: an offer-expired prompt
                            // skips combo creation and is returned for confirmation.
                            result = await ProcessComboForCoupon(deviceId, userId, checkId, sessionId, dayPartId, offerId, couponCode,
                                session, requestedOffer, groupBySeat, acceptExpiredCoupon, checkCreated);
                        }

                        // As in the program path, an error result here is returned as it is
                        // rather than being overwritten by the prompt.
                        if (response != null && result.Status != ProcessCouponStatus.Error)
                        {
                            result.PromptMessage = response.PromptMessage;
                            result.Status = response.Status;
                            result.CheckCreated = checkCreated;
                            result.CheckId = checkId;

                            if (result.Status == ProcessCouponStatus.PromptApplyToAllItems && result.ComboCount <= 1)
                            {
                                result.Status = ProcessCouponStatus.AutoRedeemed;
                                result.PromptMessage = string.Empty;
                            }
                        }

                        if ((applyToAllItems == true || (applyToAllItems == false && requestedOffer.AlwaysApplyToAllEligibleItems)) && 
                            !requestedOffer.IsExclusive && result.ComboCount > 1)
                        {
                            // Makes ComboCount minus one more attempts. For example, ComboCount 3
                            // means two further combos from the remaining items.
                            var remainingCount = result.ComboCount - 1;
                            for (var i = 0; i < remainingCount; i++)
                            {
                                result = await ProcessComboForCoupon(deviceId, userId, checkId, sessionId, dayPartId, offerId, couponCode,
                                                session, requestedOffer, groupBySeat, acceptExpiredCoupon, checkCreated);

                                if (result.Error != null)
                                {
                                    result = new ProcessCouponResponse
                                    {
                                        Status = ProcessCouponStatus.AutoRedeemed
                                    };
                                    break;
                                }
                            }                        
                        }

                        return result;
                    }
                    else
                    {
                        // A reason that is neither a program nor a combo is applied as an ordinary
                        // check or item adjustment.
                        return await ProcessNonLoyaltyAdjustmentForCoupon(deviceId, userId, checkId, sessionId, requestedOffer, couponId.GetValueOrDefault(), offerId, couponCode, checkCreated, offerAdjustment);
                    }
                }

                // Reached when no single reason was settled, such as a customer with two programs
                // holding points and no reason in the code. The client shows the programs and
                // resubmits with a choice.
                return PromptForAdjustmentResponse(
                        checkId,
                        programEnrollments?.Select(l => l.Program).ToList(),
                        couponId.GetValueOrDefault(),
                        checkCreated,
                        true);
            }
            catch (FaultException ex) when (ex is FaultException<RenrotecInvalidAdjustmentException> ||
                                            ex is FaultException<RenrotecInvalidUserStateException> ||
                                            ex is FaultException<RenrotecInvalidDataException> ||
                                            ex is FaultException<RenrotecInvalidComboException> ||
                                            ex is FaultException<RenrotecInvalidComboOperationException>)
            {
                // Faults of these known types carry a message meant for the user. It is passed on
                // unless the code itself was unrecognized.
                LogError(couponCode, deviceId, checkId, sessionId, ex);
                // The code counts as invalid only when parsing found neither a customer nor an
                // offer.
                var isCouponCodeInvalid = !customerAssociated && !requestedOfferFound;
                return ErrorResponse(checkCreated, sessionDataUpdated, checkId, isCouponCodeInvalid, ex.Message);
            }
            catch (Exception ex)
            {
                // Any other exception is logged with the code and ids and reported with a generic
                // message.
                LogError(couponCode, deviceId, checkId, sessionId, ex);
                var isCouponCodeInvalid = !customerAssociated && !requestedOfferFound;
                return ErrorResponse(checkCreated, sessionDataUpdated, checkId, isCouponCodeInvalid, "Unable to process coupon at this time.");
            }
        }


        /// <summary>
        /// This is the method that does the work for the check applicable coupon processing
        /// of a loyalty related coupon.  If it turns out that the adjustment being requested 
        /// with the check applicable adjustment is a combo adjustment, we will look for a 
        /// qualifying item in the order and if found, create a combo order item and then 
        /// apply that check applicable adjustment to this newly created combo order item 
        /// and then ceate a check.  If no combos are avilable then we will locate the 
        /// adjustment reason id from the program and then create a check and apply the 
        /// adjustment to the check, return a constructed process coupon response object 
        /// so we can indicate to the clients that the coupon has successfully processed.
        /// </summary>
        /// <param name="deviceId">DeviceId where the request is coming from.</param>
        /// <param name="userId">UserId of the person requesting the process.</param>
        /// <param name="sessionId">Session Id</param>
        /// <param name="checkId">Check that we need to apply the adjustment to.</param>
        /// <param name="dayPartId">DayPart Id used to map combos if required.</param>
        /// <param name="session">Session</param>
        /// <param name="couponId">CouponId of the loyalty coupon so we can update the usage</param>
        /// <param name="couponCode">Customer's coupon code</param>
        /// <param name="offer">Program configured to apply to a check if no combos found</param>
        /// <param name="adjustmentReason">Adjustment reason being redeemed.</param>
        /// <param name="groupBySeat">Is that meal/combo applicable per person or per check</param>
        /// <param name="checkCreated">Whether or not the check has been located/created</param>
        /// <returns>A response indicating to product team that coupon processing was successful.</returns>
        public ProcessCouponResponse ProcessLoyaltyCoupon(
            Guid deviceId,
            Guid userId,
            Guid sessionId,
            Guid checkId,
            Guid dayPartId,
            UserSession session,
            int couponId,
            string couponCode,
            Program offer,
            AdjustmentReason adjustmentReason,
            bool groupBySeat,
            bool checkCreated = false)
        {
            // The check is read from the session store by id, so this path sees the items and
            // customer as ProcessCoupon left them.
            var check = _sessionManager.GetCheckById(sessionId, checkId);
            // Any exception raised while validating propagates to ProcessCoupon's catch blocks.
            _adjustmentManager.ValidateAdjustment(adjustmentReason, check, false);

            // A program whose qualifier menu items include a combo's menu item is redeemed as that
            // combo. Otherwise the program applies to the check or its items.
            var combo = GetProgramCombo(offer);
            if (combo == null)
            {
                // Asks which programs the check's items qualify for. Only the entry for this
                // program is used, and that entry also lists the qualifying item ids.
                var availablePrograms = _qualifierEngine.GetAvailableProgramsForOrderItems(check.OrderItems, null);
                var eligibleProgram = availablePrograms.FirstOrDefault(p => p.ProgramId == offer.ProgramId);

                // A program the items do not qualify for is reported with the terms-and-conditions
                // text.
                if (eligibleProgram == null)
                {
                    return ErrorResponseNoQualifyingItem(checkCreated, checkId);
                }

                // A check-applicable reason discounts the whole check; otherwise only the
                // qualifying items are adjusted.
                if (adjustmentReason.CheckApplicable)
                {
                    return RedeemLoyaltyCheckApplicableCoupon(
                        userId,
                        deviceId,
                        eligibleProgram.ProgramId,
                        adjustmentReason,
                        check,
                        couponId,
                        session,
                        couponCode);
                }

                // Narrows the items to those the qualifier engine named. The ids are copied into
                // nullable Guids because RedeemLoyaltyCouponByOrderItem takes a List<Guid?>.
                var qualifyingOrderItems = check.OrderItems.Where(c => eligibleProgram.QualifyingOrderItemIds.Contains(c.OrderItemId)).ToList();
                var orderItemIdsToAdjust = new List<Guid?>();
                qualifyingOrderItems.ForEach(o => orderItemIdsToAdjust.Add(o.OrderItemId));

                return RedeemNonCheckApplicableLoyaltyCoupon(
                    userId,
                    deviceId,
                    offer.ProgramId,
                    adjustmentReason,
                    check,
                    couponId,
                    session,
                    couponCode,
                    orderItemIdsToAdjust,
                    checkCreated);        //indicates that this request created the given checkid as part of the process.
            }

            // Programs tied to a combo first build the combo from the check's items, then redeem
            // against the combo item.
            return ProcessLoyaltyComboCoupon(
                deviceId,
                userId,
                check,
                couponId,
                couponCode,
                dayPartId,
                session,
                groupBySeat,
                offer,
                combo,
                checkCreated);
        }

        /// <summary>
        /// Applies an item-level adjustment for a reason that is neither a program nor a combo.
        /// Offer-backed coupons, with a non-zero offer id or a provider adjustment, go through the
        /// offer service first. The rest are applied directly at the reason's default amount.
        /// </summary>
        public async Task<ProcessCouponResponse> RedeemNonCheckApplicableNonLoyaltyCoupon(Guid deviceId, Guid sessionId, AdjustmentReason adjustmentReason, Check check, int couponId, long? offerId, List<OrderItem> orderItems, string couponCode, bool checkCreated = false, OfferAdjustment offerAdjustment = null)
        {
            if (offerId.GetValueOrDefault() != 0 || offerAdjustment != null)
            {
                return await RedeemOrApplyOfferAsync(deviceId, sessionId, check.CheckId, check.CheckNumber.GetValueOrDefault(), couponCode, check, couponId, offerId, orderItems, checkCreated, offerAdjustment);
            }

            var result = RedeemNonLoyaltyCouponByOrderItem(deviceId, sessionId, adjustmentReason, check, couponId, offerId, null, orderItems, couponCode,
                string.Empty, check.CheckNumber.GetValueOrDefault());
            // Success means every returned response refers to one of the requested items. An empty
            // response list also passes, because All is true when there are no elements.
            if (result != null && result.All(a => orderItems.Select(o => o.OrderItemId).ToList().Contains(a.OrderItemId)))
            {
                return new ProcessCouponResponse
                {
                    Status = ProcessCouponStatus.AutoRedeemed
                };
            }

            return ErrorResponseUnableToProcessCoupon(checkCreated, check.CheckId);
        }

        /// <summary>
        /// Extracts the offer segment of a coupon code. Only under the INTERNALTEST engine, and
        /// only with four or more '|' segments, is the fourth segment taken; for example,
        /// 1||BRG|ABCDEF_7 gives ABCDEF_7. Any other input is returned unchanged.
        /// </summary>
        private static string ParseGFROfferCode(string couponCode)
        {
            var offerCode = couponCode;
            if (Renrotec.Common.Utils.ClientAppConfigurationSettings.CouponParsingEngine == "INTERNALTEST")
            {
                var coupons = couponCode.Split(COUPON_CODE_DELIMITER_INTERNALTEST);
                if (coupons.Length >= 4)
                    offerCode = coupons[3];
            }
            return offerCode;
        }

        /// <summary>
        /// Splits an offer string on '_' into offer code and external code. Only the first two
        /// pieces are used, so A_B_C gives (A, B). Without '_' the result is (whole string, null).
        /// </summary>
        private static Tuple<string, string> ParseGFROfflineCode(string offerCode)
        {
            var coupons = offerCode.Split(COUPON_CODE_DELIMITER_GFR);
            return coupons.Length >= 2 ? new Tuple<string, string>(coupons[0], coupons[1]) : new Tuple<string, string>(offerCode, null);
        }

        /// <summary>
        /// Resolves the offer from a compound code's coupon segment first and barcode segment
        /// second. It returns the reason with its coupon id, or null when both segments are empty.
        /// </summary>
        private Tuple<AdjustmentReason, int?> GetRequestedOfferWithPFC(
            Guid userId,
            Guid deviceId,
            Guid sessionId,
            string paytronixCouponCode,
            string adjustmentReasonBarcode)
        {
            // A coupon segment that translates to no reason id falls through to the barcode
            // segment rather than failing.
            if (!paytronixCouponCode.IsNullOrEmpty())
            {
                var pResult = TranslateCouponCodeForPFC(sessionId, userId, deviceId, paytronixCouponCode);
                var reasonId = pResult.AdjustmentReasonId ?? Guid.Empty;
                if (reasonId != Guid.Empty)
                {
                    // The reason may still be null if the id is absent from configuration; the
                    // coupon id is returned either way.
                    return new Tuple<AdjustmentReason, int?>(
                        GetAdjustmentReasonById(reasonId),
                        pResult.CouponId);
                }
            }

            if (!adjustmentReasonBarcode.IsNullOrEmpty())
            {
                // Barcode matches carry no coupon id.
                return new Tuple<AdjustmentReason, int?>(GetAdjustmentReasonByBarcode(adjustmentReasonBarcode), null);
            }

            return null;
        }

        /// <summary>
        /// Validates a GFR code with the offer service and decides whether the client must be
        /// prompted. The returned RequestedOffer holds the reason, the offer id, any service error,
        /// and the prompt status and text.
        /// </summary>
        private async Task<RequestedOffer> GetRequestedOfferAndOfferIdWithGFR(
            Guid deviceId,
            Guid sessionId,
            string couponCode,
            string offlineCode,
            bool acceptExpiredCoupon,
            bool? applyToAllItems)
        {
            var validOfferResponse = await TranslateCouponCodeForGFR(deviceId, sessionId, couponCode, offlineCode, acceptExpiredCoupon);
            // The reason is looked up by the id returned from validation. It can be null when
            // configuration lacks that id.
            var requestedOffer = GetAdjustmentReasonById(validOfferResponse.AdjustmentReasonId);

            // Prompts for apply-to-all only when the client has not yet answered, the offer is
            // multi-use with at least two uses left, and the reason is not exclusive. For example,
            // three uses left with no answer yields the prompt, while an answer of false skips it.
            if (!applyToAllItems.HasValue && validOfferResponse.IsMultiUse && validOfferResponse.RemainingUsageCount >= 2 && !requestedOffer.IsExclusive)
            {
                var result = new RequestedOffer
                {
                    AdjustmentReason = requestedOffer,
                    OfferId = validOfferResponse.OfferId,
                    ErrorMessage = validOfferResponse.ErrorMessage,
                    ProcessCouponStatus = ProcessCouponStatus.PromptApplyToAllItems,
                    PromptMessage = "Apply the same offer to all eligible items?",
                };

                // A reason that always applies to all eligible items turns the prompt into an
                // error, reported as already applied to all items.
                if (requestedOffer.AlwaysApplyToAllEligibleItems)
                {
                    result.ErrorMessage = "Offer has already been applied to all eligible items.";
                    result.ProcessCouponStatus = ProcessCouponStatus.Error;
                    result.PromptMessage = null;
                }

                return result;
            }

            // Both expired prompt types map to the offer-expired prompt. Anything else gets
            // Default, with the service's prompt text passed along.
            var status = validOfferResponse.PromptType == PromptType.OfferExpired ||
                         validOfferResponse.PromptType == PromptType.OfflineRedeemableOfferExpired ? ProcessCouponStatus.PromptOfferExpired : ProcessCouponStatus.Default;

            return new RequestedOffer
            {
                AdjustmentReason = requestedOffer,
                OfferId = validOfferResponse.OfferId,
                ErrorMessage = validOfferResponse.ErrorMessage,
                ProcessCouponStatus = status,
                PromptMessage = validOfferResponse.PromptMessage
            };
        }

        /// <summary>
        /// Validates coupon usage with the order manager and maps the returned wallet code to a
        /// program by its ExternalCode. The response gets the program's reason id and the coupon id
        /// only when a program matches; otherwise its ids stay unset.
        /// </summary>
        private CouponTranslationResponse TranslateCouponCodeForPFC(Guid sessionId, Guid userId, Guid deviceId, string couponCode)
        {
            var ret = new CouponTranslationResponse();

            var res = _orderManager.ValidateCouponUsage(
                sessionId,
                userId,
                deviceId,
                couponCode);
            var prg = _orderEntryConfiguration.Definitions.Programs.FirstOrDefault(
                    p => p.Value.ExternalCode == res.WalletCode).Value;
            if(prg != null)
            {
                ret.AdjustmentReasonId = prg.AdjustmentReasonId;
                ret.CouponId = res.CouponId;
            }
            return ret;
        }

        /// <summary>
        /// Builds a validation request. Its offer code is the parsed offer segment, its external
        /// code is the given offline code, and acceptExpiredCoupon is forwarded from the caller.
        /// </summary>
        private async Task<ValidateOfferResponse> TranslateCouponCodeForGFR(
            Guid deviceId,
            Guid sessionId,
            string couponCode,
            string offlineCode,
            bool acceptExpiredCoupon)
        {
            var offerCode = ParseGFROfferCode(couponCode);
            var request = new ValidateOfferRequest
            {
                OfferCode = offerCode,
                AdjustmentReasonExternalCode = offlineCode,
                AcceptExpiredCoupon = acceptExpiredCoupon
            };
            var response = await _offerManager.ValidateOffer(CancellationToken.None, deviceId, sessionId, request);
            return response;
        }

        /// <summary>
        /// Redeems the scanned code with the offer provider against the current check. The full
        /// code is used as both offer code and scanned code, and every item on the check is listed.
        /// </summary>
        private async Task<RedeemOfferResponse> TranslateCouponCodeWithFishbowl(Guid deviceId, Guid sessionId, Guid checkId, string couponCode)
        {
            // This variable holds the check. Its CheckNumber must have a value, because .Value is
            // read.
            var session = _sessionManager.GetCheckById(sessionId, checkId);
            var request = new RedeemOfferRequest
            {
                CheckNumber = session.CheckNumber.Value,
                OfferCode = couponCode,
                ScannedCouponCode = couponCode,
                OrderItemIds = session.OrderItems?.Select(oi => oi.OrderItemId).ToArray()
            };
            // ProcessCoupon reads the response's adjustments, and the first one replaces the
            // requested reason.
            var response = await _offerManager.RedeemOffer(CancellationToken.None, deviceId, sessionId, request);
            return response;
        }

        /// <summary>
        /// Applies a plain adjustment reason. Check-applicable reasons discount the check; the
        /// others need a qualifying item, chosen automatically or by the user.
        /// </summary>
        private async Task<ProcessCouponResponse> ProcessNonLoyaltyAdjustmentForCoupon(
            Guid deviceId,
            Guid userId,
            Guid checkId,
            Guid sessionId,
            AdjustmentReason adjustmentReason,
            int couponId,
            long? offerId,
            string couponCode,
            bool checkCreated = false,
            OfferAdjustment offerAdjustment = null)
        {
            var sessionCheck = _sessionManager.GetCheckById(sessionId, checkId);
            // Validation runs against the stored check before any choice below, and its exceptions
            // reach ProcessCoupon.
            _adjustmentManager.ValidateAdjustment(adjustmentReason, sessionCheck, false);

            //if adjustment is check applicable all we need is a check in this case
            if (adjustmentReason.CheckApplicable)
            {
                return await RedeemCheckApplicableNonLoyaltyCoupon(deviceId, sessionId, adjustmentReason, sessionCheck, couponId, offerId, couponCode, checkCreated, offerAdjustment);
            }
            else
            {
                //if the check has more than one item, prompt with qualifying items for user selection
                if (sessionCheck.OrderItems.Count > 1 && !adjustmentReason.AlwaysApplyToAllEligibleItems)
                {
                    // With several items and no apply-to-all rule, the user picks. Every item on
                    // the check is listed, and the coupon and offer ids are returned so the
                    // resubmitted request can use them.
                    return PromptForOrderItemResponse(checkId, adjustmentReason, sessionCheck.OrderItems, couponId, offerId, checkCreated);
                }

                // With one item, or with an apply-to-all reason, the first item whose menu
                // category the reason includes decides eligibility.
                var orderItem = sessionCheck.OrderItems.FirstOrDefault(oi => adjustmentReason.IncludedMenuItemCategoryIds.Contains(oi.MenuItemCategoryId));
                if (orderItem != null)
                {
                    var orderItems = new List<OrderItem>();
                    // An apply-to-all, non-exclusive reason adjusts every item in an included
                    // category. For example, two included drinks and one excluded side means both
                    // drinks are adjusted. Otherwise only the first match is adjusted.
                    if (adjustmentReason.AlwaysApplyToAllEligibleItems && !adjustmentReason.IsExclusive)
                    {
                        orderItems.AddRange(sessionCheck.OrderItems.Where(oi => adjustmentReason.IncludedMenuItemCategoryIds.Contains(oi.MenuItemCategoryId)));
                    }
                    else
                    {
                        orderItems.Add(orderItem);
                    }

                    return await RedeemNonCheckApplicableNonLoyaltyCoupon(deviceId, sessionId, adjustmentReason, sessionCheck, couponId, offerId, orderItems, couponCode, checkCreated, offerAdjustment);
                }

                // No item in an included category means the coupon does not fit this order.
                return ErrorResponseNoQualifyingItem(checkCreated, checkId);
            }
        }

        /// <summary>
        /// Redeems a combo-based offer. It validates the offer, turns the needed items into a combo
        /// order item, redeems the offer when an offer id is known, records the redemption on the
        /// combo adjustment and adds the combo to the check. Any exception undoes the item changes
        /// and voids a redeemed offer.
        /// </summary>
        private async Task<ProcessCouponResponse> ProcessComboForCoupon(
            Guid deviceId,
            Guid userId,
            Guid checkId,
            Guid sessionId,
            Guid dayPartId,
            long? offerId,
            string couponCode,
            UserSession session,
            AdjustmentReason adjustmentReason,
            bool groupBySeat,
            bool acceptExpiredCoupon,
            bool checkCreated = false)
        {
            var offerCode = string.Empty;
            var sessionCheck = _sessionManager.GetCheckById(sessionId, checkId);
            // Any exception from validation propagates to ProcessCoupon, because validation runs
            // before the try block below.
            _adjustmentManager.ValidateAdjustment(adjustmentReason, sessionCheck, false);

            // The combos that pass the combo manager's validation. This is null when the check has
            // no available items.
            var availableCombos = GetAvailableCombos(deviceId, session, checkId, groupBySeat);

            // The combo is matched by adjustment reason: the first available combo that grants the
            // requested reason.
            var eligibleCombo = availableCombos?.FirstOrDefault(c => c.AdjustmentReason.AdjustmentReasonId == adjustmentReason.AdjustmentReasonId);
            if (eligibleCombo == null)
            {
                return ErrorResponseNoQualifyingItem(checkCreated, checkId);
            }

            // The combo must be set to apply as menu item discounts. Otherwise a configuration
            // error is returned before any item changes.
            if (!_comboManager.GetAllCombos().First(combo => combo.ComboId == eligibleCombo.ComboId).ApplyAsMenuItemDiscounts)
            {
                return ErrorDiscountNotConfiguredCorrectly(checkCreated, checkId);
            }

            bool isOfflineRedemption = false;
            // Set once items are changed, so the failure path can restore them. It stays null if
            // an exception comes earlier, when there is nothing to restore.
            Action revertComboOrderItems = null;
            // Set after a successful redemption so the failure path can void it.
            OfferAdjustment offerAdjustment = null;

            try
            {
                // Offer code and external code are parsed as in ProcessCoupon, so the validation
                // here sees the same values.
                offerCode = ParseGFROfferCode(couponCode);
                var gfrResult = ParseGFROfflineCode(offerCode);
                var offerExternalCode = gfrResult.Item2;

                var validateOfferRequest = new ValidateOfferRequest
                {
                    AcceptExpiredCoupon = acceptExpiredCoupon,
                    AdjustmentReasonExternalCode = offerExternalCode,
                    OfferCode = offerCode
                };
                var validateOfferResponse = await _offerManager.ValidateOffer(CancellationToken.None, deviceId, session.SessionId, validateOfferRequest);
                // No uses left is reported as redeemed with no combo built. A repeat loop in
                // ProcessCoupon therefore goes on without an error.
                if (validateOfferResponse.RemainingUsageCount == 0)
                {
                    return new ProcessCouponResponse
                    {
                        Status = ProcessCouponStatus.AutoRedeemed,
                        Warning = validateOfferResponse.IsOfflineValidation ? OFFER_PROCESSED_OFFLINE_WARNING_MSG : string.Empty
                    };
                }

                // How many times this combo could be formed from the check's items. It is reported
                // back as ComboCount for the repeat logic.
                var eligibleComboQuantityFromOrderItems = GetEligibleComboQuantityFromOrderItems(deviceId, userId, dayPartId, session, sessionCheck, eligibleCombo);

                //grab items in the amount of quantity required to avoid splitting of items
                var orderItemIdsToCombo = GetSelectedComboOrderItemsFromQuantityRequired(deviceId, userId, session, sessionCheck, eligibleCombo);

                // A price snapshot of the items about to become combo children, taken before the
                // combo manager changes them.
                var unmodifiedOrderItems = sessionCheck.OrderItems.Where(oi => orderItemIdsToCombo.Contains(oi.OrderItemId)).Select(i => new { OrderItemId = i.OrderItemId, Price = i.Price }).ToList();

                var createdComboOrderItems = _comboManager.CreateComboFromOrderItems(session, checkId, dayPartId, deviceId, userId, eligibleCombo.ComboId, orderItemIdsToCombo);
                // Undoes the changes to the child items. It restores each snapshot price, detaches
                // the item from the combo, drops the combo's adjustment and recomputes the
                // subtotal. Only items in the snapshot are touched.
                revertComboOrderItems = () =>
                {
                    createdComboOrderItems
                        .Where(oi => unmodifiedOrderItems.Any(uoi => uoi.OrderItemId == oi.OrderItemId))
                        .ToList()
                        .ForEach(oi =>
                        {
                            oi.Price = unmodifiedOrderItems.First(uoi => uoi.OrderItemId == oi.OrderItemId).Price;
                            oi.ParentOrderItemId = null;
                            oi.IsChildItem = false;
                            oi.OrderItemAdjustments.RemoveAll(adj => adj.AdjustmentReasonId == eligibleCombo.AdjustmentReason.AdjustmentReasonId);
                        });
                    sessionCheck.UpdateSubtotal(_checkCalculationHandler);
                };
                // The combo item is the created item whose menu item is the combo's. First throws
                // when none exists, and that exception lands in the catch below.
                var comboOrderItem = createdComboOrderItems.First(oi => oi.MenuItemId == eligibleCombo.MenuItemId);
                var comboOrderItemAdjustment = comboOrderItem.OrderItemAdjustments.FirstOrDefault(adj => adj.AdjustmentReasonId == eligibleCombo.AdjustmentReason.AdjustmentReasonId);

                // The scanned code is recorded on the combo's own adjustment.
                comboOrderItemAdjustment.ScannedCode = couponCode;

                // Without an offer id no redemption happens, and the combo is added with its
                // adjustment alone.
                if (offerId.GetValueOrDefault() != 0)
                {
                    var redeemOfferRequest = new RedeemOfferRequest
                    {
                        CheckNumber = sessionCheck.CheckNumber.GetValueOrDefault(),
                        OfferCode = offerCode,
                        ScannedCouponCode = couponCode,
                        AdjustmentReasonExternalCode = offerExternalCode,
                        OrderItemIds = createdComboOrderItems.Select(o => o.OrderItemId).ToArray()
                    };

                    var redeemOfferResponse = await _offerManager.RedeemOffer(CancellationToken.None, deviceId, sessionId, redeemOfferRequest);
                    // A null adjustment list means the redemption failed. The items are restored
                    // before the error is returned.
                    if (redeemOfferResponse.Adjustments == null)
                    {
                        revertComboOrderItems();
                        return ErrorResponseUnableToProcessCoupon(checkCreated, checkId);
                    }

                    offerAdjustment = redeemOfferResponse.Adjustments.FirstOrDefault();
                    // A returned offline redemption id marks the redemption as offline, which adds
                    // the warning to the response.
                    isOfflineRedemption = redeemOfferResponse.OfflineOfferRedemptionId.HasValue;

                    //Since we got the response from the offline/online redemption already and adjusted all items, it needs to be recorded.
                    var orderItemPrice = Math.Min(comboOrderItem.ExtendedPrice, adjustmentReason.DefaultAmount);
                    // The recorded amount is capped at the combo item's extended price. For
                    // example, an 8.99 combo with a 10.00 default amount records 8.99.
                    comboOrderItemAdjustment.CouponTransactions = new List<CouponTransaction>
                    {
                        new CouponTransaction
                        {
                            OfferId = offerId.GetValueOrDefault(),
                            OfflineOfferRedemptionId = redeemOfferResponse.OfflineOfferRedemptionId,
                            OfferRedemptionId = offerAdjustment?.OfferRedemptionId,
                            DeviceId = deviceId,
                            CheckNumber = sessionCheck.CheckNumber.GetValueOrDefault(),
                            OfferCode = offerCode,
                            Succeeded = true,
                            OfferTransactionSate = OfferTransactionState.Redeemed,
                            Amount = orderItemPrice
                        }
                    };
                }

                // Adding the combo is the last step. If it throws, the catch restores the items
                // and voids any redeemed offer.
                _comboManager.AddComboOrderItemToCheck(deviceId, sessionCheck, session.SiteId, createdComboOrderItems);
                return new ProcessCouponResponse
                {
                    Status = ProcessCouponStatus.AutoRedeemed,
                    Warning = isOfflineRedemption ? OFFER_PROCESSED_OFFLINE_WARNING_MSG : string.Empty,
                    ComboCount = eligibleComboQuantityFromOrderItems
                };
            }
            catch (Exception ex)
            {
                LogError(couponCode, deviceId, checkId, sessionId, ex);
            }

            // Reached only after an exception, because every other path returns inside the try.
            revertComboOrderItems?.Invoke();

            if (offerAdjustment != null)
            {
                // Releases an offer already redeemed for a combo that was not added.
                await VoidOfferAsync(sessionCheck.CheckNumber.GetValueOrDefault(), offerAdjustment);
            }

            return ErrorResponseUnableToProcessCoupon(checkCreated, checkId);
        }

        /// <summary>
        /// Redeems a loyalty program tied to a combo. It builds the combo from the check's items,
        /// reports coupon usage or redeems by customer, then adds the combo to the check. A failed
        /// redemption restores the items; a failed add voids the redemption and rethrows.
        /// </summary>
        private ProcessCouponResponse ProcessLoyaltyComboCoupon(
            Guid deviceId,
            Guid userId,
            Check check,
            int couponId,
            string couponCode,
            Guid dayPartId,
            UserSession session,
            bool groupBySeat,
            Program program,
            Combo combo,
            bool checkCreated = false)
        {
            // Checked before any item is touched.
            if (!combo.ApplyAsMenuItemDiscounts)
            {
                return ErrorDiscountNotConfiguredCorrectly(checkCreated, check.CheckId);
            }

            // Validation runs only when some combo is available. With none, eligibleCombo below is
            // null and the no-qualifying-item error is returned.
            var availableCombos = GetAvailableCombos(deviceId, session, check.CheckId, groupBySeat);
            if (availableCombos != null && availableCombos.Any())
            {
                var sessionCheck = _sessionManager.GetCheckById(session.SessionId, check.CheckId);
                _adjustmentManager.ValidateAdjustment(combo.AdjustmentReason, sessionCheck, false);
            }
            // Matched by combo id, whereas ProcessComboForCoupon matches by adjustment reason.
            var eligibleCombo = availableCombos?.FirstOrDefault(c => c.ComboId == combo.ComboId);

            if (eligibleCombo == null)
            {
                return ErrorResponseNoQualifyingItem(checkCreated, check.CheckId);
            }

            var eligibleComboQuantityFromOrderItems = GetEligibleComboQuantityFromOrderItems(deviceId, userId, dayPartId, session, check, eligibleCombo);

            var orderItemIdsToCombo = GetSelectedComboOrderItemsFromQuantityRequired(deviceId, userId, session, check, eligibleCombo);

            //need to keep track of order items that will later become the child items of the combo(unmodifier price)
            //if for some reason the combo process fails we will need to revert this prior to the validation of the check
            var unmodifiedOrderItems = check.OrderItems.Where(oi => orderItemIdsToCombo.Contains(oi.OrderItemId)).Select(i => new { OrderItemId = i.OrderItemId, Price = i.Price }).ToList();

            // The items are changed from here on, and failures below restore them.
            var createdComboOrderItems = _comboManager.CreateComboFromOrderItems(session, check.CheckId, dayPartId, deviceId, userId, eligibleCombo.ComboId, orderItemIdsToCombo);
            // The combo parent item is the created item with the combo's menu item; the others are
            // its children.
            var comboOrderItem = createdComboOrderItems.First(oi => oi.MenuItemId == combo.MenuItem.MenuItemId);
            var comboOrderItemAdjustment = comboOrderItem.OrderItemAdjustments.FirstOrDefault(adj => adj.AdjustmentReasonId == combo.AdjustmentReason.AdjustmentReasonId);

            // The adjustment may be missing, so the scanned code is set only when it is present.
            if (comboOrderItemAdjustment != null)
                comboOrderItemAdjustment.ScannedCode = couponCode;

            bool comboCreatedSuccessfully = false;

            try
            {
                // The amount to redeem depends on the program's value type and the combo item. An
                // exception here also counts as a failed redemption.
                var comboOrderItemProgramRedemptionAmount = _orderManager.CalculateOrderItemProgramRedemptionAmount(
                    program.ValueType, comboOrderItemAdjustment, comboOrderItem, check);

                // A known coupon id reports coupon usage, and its return value decides success.
                // Otherwise a customer on the check redeems the program directly. With neither,
                // success stays false.
                if (couponId != 0)
                {
                    comboCreatedSuccessfully = _orderManager.ReportCouponUsage(
                        Guid.NewGuid(),
                        deviceId,
                        check.CheckNumber.Value,
                        userId,
                        program.ProgramId,
                        program.ValueType,
                        couponId,
                        session,
                        comboOrderItemAdjustment,
                        comboOrderItemProgramRedemptionAmount);
                }
                else if (check.CustomerId != null)
                {
                    _orderManager.RedeemProgramAdjustment(
                        Guid.NewGuid(),
                        deviceId,
                        check.CheckNumber.Value,
                        userId,
                        program.ProgramId,
                        program.ValueType,
                        check.CustomerId.Value,
                        session,
                        comboOrderItemAdjustment,
                        comboOrderItemProgramRedemptionAmount,
                        check.SubTotal);

                    // The customer path has no return value to check, so reaching this line counts
                    // as success.
                    comboCreatedSuccessfully = true;
                }
            }
            catch
            {
                // Any exception from calculation or redemption is treated as a failed redemption
                // and is not rethrown.
                comboCreatedSuccessfully = false;
            }

            if (!comboCreatedSuccessfully)
            {
                // A failure is logged at debug level only, then the changes are reverted.
                _logger.DebugFormat("Loyalty coupon redemption failed. Please verify if this is a valid coupon.");

                //undo any changes that would have been done
                //to the order items cause we weren't able to create our combo.
                createdComboOrderItems
                    .Where(oi => oi.OrderItemId != comboOrderItem.OrderItemId)
                    .ToList()
                    .ForEach(oi =>
                    {
                        // Every created item except the combo parent is restored from the
                        // snapshot. Single expects exactly one snapshot entry per child.
                        oi.Price = unmodifiedOrderItems.Single(uoi => uoi.OrderItemId == oi.OrderItemId).Price;
                        oi.ParentOrderItemId = null;
                        oi.IsChildItem = false;
                        oi.OrderItemAdjustments.RemoveAll(adj => adj.AdjustmentReasonId == combo.AdjustmentReason.AdjustmentReasonId);
                    });

                // Recomputes the subtotal after the prices are restored.
                check.UpdateSubtotal(_checkCalculationHandler);
                // Reports session data as updated and the code as invalid, so the client sees the
                // invalid-coupon-code text.
                return ErrorResponse(checkCreated, true, check.CheckId, true, string.Empty);
            }

            try
            {
                // Runs only after a successful redemption. The catch voids that redemption and
                // rethrows, and ProcessCoupon's handlers build the error.
                _comboManager.AddComboOrderItemToCheck(deviceId, check, session.SiteId, createdComboOrderItems);
            }
            catch
            {
                //we failed to add the combo to the order, revert the redemption since the pending adjustment
                //has already been converted to a real adjustment and would cause the check to be underpaid.
                _adjustmentManager.VoidRedemptions(comboOrderItemAdjustment);
                throw;
            }

            // ComboCount tells ProcessCoupon how many more combos it may attempt.
            return new ProcessCouponResponse
            {
                Status = ProcessCouponStatus.AutoRedeemed,
                ComboCount = eligibleComboQuantityFromOrderItems
            };
        }

        /// <summary>
        /// Chooses the items to fold into a combo so each qualifier gets exactly its required
        /// quantity. Items with larger quantities are split through the order manager. With whole
        /// quantities, every returned id belongs to a single-unit item.
        /// </summary>
        private List<Guid> GetSelectedComboOrderItemsFromQuantityRequired(
            Guid deviceId,
            Guid userId,
            UserSession session,
            Check sessionCheck,
            AvailableCombo eligibleCombo)
        {
            // Candidate items from the combo manager, checked against the combo's price qualifier.
            var eligibleComboOrderItemIds = _comboManager.GetValidatedComboOrderItemsByPriceQualifier(eligibleCombo, sessionCheck);
            var orderItems = new List<OrderItem>();

            foreach (var eligibleComboOrderItemId in eligibleComboOrderItemIds)
            {
                var orderItem = sessionCheck.OrderItems.First(oi => oi.OrderItemId == eligibleComboOrderItemId);
                // The required quantity for this menu item is the sum of OrderItemQuantityRequired
                // over every qualifier that lists it. For example, two qualifiers each needing 1
                // give 2.
                var orderItemQuantityRequired = eligibleCombo.Qualifiers
                                                          .Where(q => q.MenuItemIds.Contains(orderItem.MenuItemId))
                                                          .Sum(q => q.OrderItemQuantityRequired);
                // The quantity already collected for the same menu item from earlier candidates.
                var orderItemQuantity = orderItems.Where(oi => oi.MenuItemId == orderItem.MenuItemId).Sum(oi => oi.Quantity);

                // Items beyond what is needed are skipped, so surplus items stay outside the
                // combo.
                if (orderItemQuantity < orderItemQuantityRequired)
                {
                    var orderItemRemainingQuantityRequired = orderItemQuantityRequired - orderItemQuantity;

                    // An item that fits within the remaining need is taken whole. It is split into
                    // single units when its quantity is above 1.
                    if (orderItem.Quantity <= orderItemRemainingQuantityRequired)
                    {
                        if (orderItem.Quantity > 1)
                        {
                            orderItems.AddRange(GetSingleOrderItemsFromQuantity(deviceId, userId, session, sessionCheck, orderItem));
                        }
                        else
                        {
                            orderItems.Add(orderItem);
                        }
                    }
                    else
                    {
                        // An item with more than is needed is split into the needed part and the
                        // rest. For example, needing 2 from a quantity of 3 gives pieces of 2 and
                        // 1, and the piece of 2 is then split into two single units.
                        OrderItem splitOrderItem = _orderManager.SplitCheckItems(session,
                                                                                 deviceId,
                                                                                 sessionCheck.CheckId,
                                                                                 new List<SplitOrderItemRequest>
                                                                                 {
                                                                                     new SplitOrderItemRequest
                                                                                     {
                                                                                         OrderItemId = orderItem.OrderItemId,
                                                                                         SplitCounts = new List<decimal>
                                                                                             { orderItemRemainingQuantityRequired, orderItem.Quantity - orderItemRemainingQuantityRequired }
                                                                                     }
                                                                                 },
                                                                                 userId)
                                                .First(oi => oi.Quantity == orderItemRemainingQuantityRequired);

                        if (splitOrderItem.Quantity > 1)
                        {
                            orderItems.AddRange(GetSingleOrderItemsFromQuantity(deviceId, userId, session, sessionCheck, splitOrderItem));
                        }
                        else
                        {
                            orderItems.Add(splitOrderItem);
                        }
                    }
                }
            }

            // Only ids are returned; the items themselves now live on the check with their split
            // quantities.
            return orderItems.Select(oi => oi.OrderItemId).ToList();
        }

        /// <summary>
        /// Counts how many times the combo could be formed from the check's items without changing
        /// the check. It works on a scratch copy in which every unit is a separate item. The items
        /// used by each formed combo are removed until the combo no longer fits.
        /// </summary>
        private int GetEligibleComboQuantityFromOrderItems(
            Guid deviceId,
            Guid userId,
            Guid dayPartId,
            UserSession session,
            Check check,
            AvailableCombo eligibleCombo)
        {
            var count = 0;
            // The scratch check gets a new id and int.MaxValue as its number. Only its items
            // matter here.
            var checkCopy = new Check
            {
                CheckNumber = int.MaxValue,
                CheckId = Guid.NewGuid(),
                TransactionType = check.TransactionType
            };

            foreach (var item in check.OrderItems)
            {
                // Makes one copy per unit, priced at the base price. The loop runs while i is
                // below Quantity, so a quantity of 3 gives three copies and 1.5 gives two.
                for (var i = 0; i < item.Quantity; i++)
                {
                    checkCopy.OrderItems.Add(new OrderItem
                    {
                        MenuItemId = item.MenuItemId,
                        OrderItemId = Guid.NewGuid(),
                        Price = item.BasePrice,
                        Components = item.Components,
                        GuestName = item.GuestName,
                        Quantity = 1,
                        ParentOrderItemId = item.ParentOrderItemId
                    });
                }
            }

            var orderItems = new List<OrderItem>();

            // Only top-level copies can take part. Copies keep the original ParentOrderItemId, so
            // existing child items are left out.
            orderItems.AddRange(checkCopy.OrderItems.Where(oi => oi.ParentOrderItemId == null));

            // The combo is found again by its menu item among the remaining copies.
            var currentEligibleCombo = _comboManager.AvailableCombosFromOrderItems(orderItems).FirstOrDefault(c => c.MenuItemId == eligibleCombo.MenuItemId);
            while (currentEligibleCombo != null)
            {
                var eligibleComboOrderItemIds = _comboManager.GetValidatedComboOrderItemsByPriceQualifier(currentEligibleCombo, checkCopy);
                var validComboOrderItems = _comboManager.ValidComboOrderItems(checkCopy, eligibleComboOrderItemIds);

                // A pass counts only when both conditions hold: the chosen items validate, and the
                // combo id is still available from the remaining copies.
                var useComboAgainWithRemainingItems = _comboManager.AvailableCombosFromOrderItems(orderItems).Any(c => c.ComboId == eligibleCombo.ComboId);
                if (validComboOrderItems && useComboAgainWithRemainingItems)
                {
                    count++;
                    // Used copies are removed and the scratch check is pointed at the remaining
                    // list, so the next pass sees only unused items.
                    orderItems.RemoveAll(oi => eligibleComboOrderItemIds.Contains(oi.OrderItemId));
                    checkCopy.OrderItems = orderItems;
                    currentEligibleCombo = _comboManager.AvailableCombosFromOrderItems(orderItems).FirstOrDefault(c => c.MenuItemId == eligibleCombo.MenuItemId);
                }
                else
                {
                    break;
                }
            }

            // For example, copies enough for two combos give two passes. The third search finds no
            // combo, and the method returns 2.
            return count;
        }

        /// <summary>
        /// Splits an item into single units through the order manager and returns the resulting
        /// items. Decimal.ToInt32 truncates toward zero, so a quantity of 3 gives three splits of
        /// 1.
        /// </summary>
        private List<OrderItem> GetSingleOrderItemsFromQuantity(
            Guid deviceId,
            Guid userId,
            UserSession session,
            Check sessionCheck,
            OrderItem orderItem)
        {
            return _orderManager.SplitCheckItems(
                session,
                deviceId,
                sessionCheck.CheckId,
                new List<SplitOrderItemRequest>
                {
                    new SplitOrderItemRequest
                    {
                        OrderItemId = orderItem.OrderItemId,
                        SplitCounts = Enumerable.Repeat((decimal)1, Decimal.ToInt32(orderItem.Quantity)).ToList()
                    }
                },
                userId);
        }

        private Combo GetProgramCombo(Program program)
        {
            //check to see if the program being used to retreive the combo has an adjustment reason
            //id associated with one of the menu item id's available in one of the qualifiers used by one of the new combos configured in orderentry
            //if so that combo is then what we have to apply to the current order loaded into the hardware.
            var qualifierMenuItems = program.ProgramQualifiers.Select(p => p.Qualifier.QualifierMenuItems).ToList();
            var qualifierMenuItemIds = qualifierMenuItems
                .SelectMany(q => q.Select(p => p.MenuItemId)).ToList();

            // Takes the first configured combo whose own menu item is among the program's
            // qualifier menu items. Returns null when none match.
            return _comboManager.GetAllCombos().FirstOrDefault(c => qualifierMenuItemIds.Contains(c.MenuItem.MenuItemId));
        }

        /// <summary>
        /// A linear search of the configured reasons by id. An absent id gives a default pair whose
        /// Value is null.
        /// </summary>
        private AdjustmentReason GetAdjustmentReasonById(Guid adjustmentReasonId)
        {
            return _orderEntryConfiguration.Definitions.AdjustmentReasons.FirstOrDefault(a => a.Value.AdjustmentReasonId == adjustmentReasonId).Value;
        }

        /// <summary>
        /// Matches case-insensitively under the invariant culture. Reasons without a barcode never
        /// match, and the first match in dictionary order wins.
        /// </summary>
        private AdjustmentReason GetAdjustmentReasonByBarcode(string barcode)
        {
            return _orderEntryConfiguration.Definitions.AdjustmentReasons.Values.FirstOrDefault(a => a.Barcode?.Equals(barcode, StringComparison.InvariantCultureIgnoreCase) ?? false);
        }

        /// <summary>
        /// Builds a sales check for the session, adds it through the order manager and returns
        /// whether it was added. The check object is handed back through newCheck either way.
        /// </summary>
        private bool CreateNewCheck(Guid checkId, UserSession session, Guid deviceId, Guid userId, out Check newCheck)
        {
            // The guest name numbers checks from the session count. For example, two existing
            // checks give Check #3.
            var guestName = $"Check #{session.Checks.Count + 1}";
            // The order type is parsed from the name of the session's active destination type.
            // Enum.Parse throws when no OrderType has that name.
            var orderType = (OrderType)Enum.Parse(typeof(OrderType), session.ActiveDestinationType.ToString());

            newCheck = new Check
            {
                CheckId = checkId,
                GuestName = guestName,
                OrderType = orderType,
                TransactionType = CheckTransactionType.Sales,
                CheckNumber = _transactionManager.GenerateTransactionNumber()
            };

            // The order manager's result is returned directly as the success flag.
            var checkExists = _orderManager.AddCheck(session.SessionId, userId, newCheck, deviceId);

            return checkExists;
        }

        /// <summary>
        /// Submits the listed session items to the check, under the session's order type and the
        /// check's guest name. The result list comes straight from the order manager.
        /// </summary>
        private List<AddCheckOrderItemResponse> AddItemsToCheck(Guid deviceId, Guid userId, Check check, UserSession session, List<Guid> purchasedItemIds)
        {
            OrderType orderType = (OrderType)Enum.Parse(typeof(OrderType), session.ActiveDestinationType.ToString());

            var location = _configurationManager.GetLocationById(session.LocationId);
            // Items go to the kitchen unless the location is in training mode. An unknown location
            // also sends them.
            var sendOrderToKitchen = (location == null || location.DefaultOperationMode != OperationMode.Training);

            return _orderManager.AddItemsToCheckAndSubmit(session.SessionId, deviceId, check.CheckId, purchasedItemIds, orderType, KitchenPriority.Normal, check.GuestName, userId, sendOrderToKitchen);
        }

        /// <summary>
        /// Returns true only when the check was added and the item submission returned at least one
        /// response.
        /// </summary>
        private bool MakeSureCheckIsCreated(Guid deviceId, Guid checkId, Guid userId, UserSession session, List<Guid> purchaseItemIds)
        {
            Check newCheck;

            if (CreateNewCheck(checkId, session, deviceId, userId, out newCheck))
            {
                var checkItems = AddItemsToCheck(deviceId, userId, newCheck, session, purchaseItemIds);
                if (checkItems == null)
                    return false;

                // An empty response list counts as failure, the same as null.
                return checkItems.Any();
            }

            return false;
        }

        /// <summary>
        /// Lists the combos the check's available items can form, removing any the combo manager
        /// rejects. Returns null when there are no available items or no combo list.
        /// </summary>
        private List<AvailableCombo> GetAvailableCombos(Guid deviceId, UserSession session, Guid checkId, bool groupBySeat)
        {
            var availableOrderItemsFromCheck = _comboManager.GetAvailableOrderItems(session, checkId, null);
            if (availableOrderItemsFromCheck != null && availableOrderItemsFromCheck.Any())
            {
                var availableCombos = _comboManager.AvailableCombosFromOrderItems(availableOrderItemsFromCheck, groupBySeat);
                if (availableCombos != null)
                {
                    // Iterates over a copy because RemoveAll changes the list being filtered.
                    foreach (var availableCombo in availableCombos.ToList())
                    {
                        if (!_comboManager.ValidateAvailableCombo(session.SessionId, deviceId, checkId, availableCombo))
                        {
                            availableCombos.RemoveAll(c => c.ComboId == availableCombo.ComboId);
                        }
                    }
                    return availableCombos;
                }
            }

            // Callers read the null with null-conditional access, and it leads to a
            // no-qualifying-item result.
            return null;
        }

        /// <summary>
        /// Wraps the check-level loyalty redemption: any non-null response counts as redeemed.
        /// </summary>
        private ProcessCouponResponse RedeemLoyaltyCheckApplicableCoupon(
            Guid userId,
            Guid deviceId,
            Guid programId,
            AdjustmentReason adjustmentReason,
            Check check,
            int couponId,
            UserSession session,
            string couponCode,
            bool checkCreated = false)
        {
            var programAdjustmentResponse = RedeemLoyaltyCouponByCheck(userId, deviceId, programId, adjustmentReason, check, couponId, session, couponCode);
            if (programAdjustmentResponse != null)
            {
                return new ProcessCouponResponse
                {
                    Status = ProcessCouponStatus.AutoRedeemed
                };
            }

            return ErrorResponseUnableToProcessCoupon(checkCreated, check.CheckId);
        }

        /// <summary>
        /// Wraps the item-level loyalty redemption: any non-null response counts as redeemed.
        /// </summary>
        private ProcessCouponResponse RedeemNonCheckApplicableLoyaltyCoupon(
            Guid userId,
            Guid deviceId,
            Guid programId,
            AdjustmentReason adjustmentReason,
            Check check,
            int couponId,
            UserSession session,
            string couponCode,
            List<Guid?> orderItemIdsToAdjust,
            bool checkCreated = false)
        {
            var programAdjustmentResponse = RedeemLoyaltyCouponByOrderItem(userId, deviceId, programId, adjustmentReason, check, couponId, orderItemIdsToAdjust, session, couponCode);

            if (programAdjustmentResponse != null)
            {
                return new ProcessCouponResponse
                {
                    Status = ProcessCouponStatus.AutoRedeemed
                };
            }

            return ErrorResponseUnableToProcessCoupon(checkCreated, check.CheckId);
        }

        /// <summary>
        /// Redeems an offer, unless a provider adjustment is already given, then applies the
        /// returned adjustment at check or item level. The adjustment's own reason, looked up by
        /// its id, decides which level.
        /// </summary>
        private async Task<ProcessCouponResponse> RedeemOrApplyOfferAsync(Guid deviceId, Guid sessionId, Guid checkId, int checkNumber, string couponCode, Check check, int couponId, long? offerId, List<OrderItem> orderItems, bool checkCreated, OfferAdjustment offerAdjustment = null)
        {
            // With a provider adjustment, its eligible items and offer code are used as given and
            // no redeem call is made.
            List<Guid> orderItemIds = offerAdjustment?.EligibleOrderItemIds?.ToList();
            string offerCode = offerAdjustment?.OfferCode;
            Guid? offlineOfferRedemptionId = null;

            if (offerAdjustment == null)
            {
                orderItemIds = orderItems.Select(o => o.OrderItemId).ToList();

                offerCode = ParseGFROfferCode(couponCode);
                // Offer code and external code are parsed from the scanned code the same way as
                // during validation.
                var gfrOfferExternalCode = ParseGFROfflineCode(couponCode).Item2;
                var redeemOfferRequest = new RedeemOfferRequest
                {
                    CheckNumber = checkNumber,
                    OfferCode = offerCode,
                    ScannedCouponCode = couponCode,
                    AdjustmentReasonExternalCode = gfrOfferExternalCode,
                    OrderItemIds = orderItemIds.ToArray()
                };

                var redeemOfferResponse = await _offerManager.RedeemOffer(CancellationToken.None, deviceId, sessionId, redeemOfferRequest);

                offerAdjustment = redeemOfferResponse?.Adjustments?.FirstOrDefault();
                // Kept for the coupon transactions and the offline warning. It is null for an
                // online redemption.
                offlineOfferRedemptionId = redeemOfferResponse.OfflineOfferRedemptionId;
            }

            if (offerAdjustment != null)
            {
                var requestedOffer = GetAdjustmentReasonById(offerAdjustment.AdjustmentReasonId);
                // Check applicability is read from the adjustment's own reason, which is looked up
                // separately from the requested one.
                if (requestedOffer.CheckApplicable)
                {
                    // If the coupon contains a check applicable coupon, apply the combined adjustment
                    var result = await ApplyCheckAdjustmentForOffer(deviceId, sessionId, checkId, checkNumber,
                                        couponCode, check, requestedOffer, offerCode, couponId, offerId, offlineOfferRedemptionId,
                                        orderItemIds, checkCreated, offerAdjustment);

                    return result;
                }
                else
                {
                    var offerItemResult = await ApplyOrderItemAdjustmentForOffer(deviceId, sessionId, checkId, checkNumber,
                                             couponCode, check, requestedOffer, offerCode, couponId, offerId, offlineOfferRedemptionId,
                                             orderItems, checkCreated, offerAdjustment);

                    return offerItemResult;
                }
            }

            // No returned adjustment means nothing was redeemed, so there is nothing to void.
            return ErrorResponseUnableToProcessCoupon(checkCreated, checkId);
        }

        /// <summary>
        /// Voids a redemption by check number, offer code and redemption id.
        /// </summary>
        private async Task VoidOfferAsync(int checkNumber, OfferAdjustment offerAdjustment)
        {
            var voidOfferRequest = new VoidOfferRequest
            {
                CheckNumber = checkNumber,
                OfferCode = offerAdjustment.OfferCode,
                OfferRedemptionId = offerAdjustment.OfferRedemptionId
            };

            await _offerManager.VoidOffer(CancellationToken.None, voidOfferRequest);
        }

        /// <summary>
        /// Applies an offer adjustment to the whole check. Success requires a response for the same
        /// check. Any exception is logged, and every failure voids the offer before an error is
        /// returned.
        /// </summary>
        private async Task<ProcessCouponResponse> ApplyCheckAdjustmentForOffer(Guid deviceId, Guid sessionId, Guid checkId, int checkNumber, string couponCode, Check check, AdjustmentReason adjustmentReason, string offerCode, int couponId, long? offerId, Guid? offlineOfferRedemptionId, List<Guid> orderItemIds, bool checkCreated, OfferAdjustment offerAdjustment)
        {
            try
            {
                var adjustmentResponse = RedeemNonLoyaltyCouponByCheck(deviceId, sessionId, adjustmentReason, check, couponId, offerId, offlineOfferRedemptionId, orderItemIds, couponCode, offerCode, check.CheckNumber.GetValueOrDefault(), offerAdjustment);
                if (adjustmentResponse != null && adjustmentResponse.CheckId == check.CheckId)
                {
                    return new ProcessCouponResponse
                    {
                        Status = ProcessCouponStatus.AutoRedeemed,
                        Warning = offlineOfferRedemptionId != null ? OFFER_PROCESSED_OFFLINE_WARNING_MSG : string.Empty
                    };
                }
            }
            catch (Exception ex)
            {
                LogError(couponCode, deviceId, checkId, sessionId, ex);
            }

            await VoidOfferAsync(checkNumber, offerAdjustment);
            return ErrorResponseUnableToProcessCoupon(checkCreated, checkId);
        }

        /// <summary>
        /// Applies an offer adjustment to the given items. Success requires every response to refer
        /// to one of those items. Any exception is logged, and every failure voids the offer.
        /// </summary>
        private async Task<ProcessCouponResponse> ApplyOrderItemAdjustmentForOffer(Guid deviceId, Guid sessionId, Guid checkId, int checkNumber, string couponCode, Check check, AdjustmentReason adjustmentReason, string offerCode, int couponId, long? offerId, Guid? offlineOfferRedemptionId, List<OrderItem> orderItems, bool checkCreated, OfferAdjustment offerAdjustment)
        {
            try
            {
                var adjustmentResponses = RedeemNonLoyaltyCouponByOrderItem(deviceId, sessionId, adjustmentReason, check, couponId, offerId, offlineOfferRedemptionId, orderItems, couponCode, offerCode, checkNumber, offerAdjustment);
                if (adjustmentResponses != null && adjustmentResponses.All(a => orderItems.Select(o => o.OrderItemId).ToList().Contains(a.OrderItemId)))
                {
                    return new ProcessCouponResponse
                    {
                        Status = ProcessCouponStatus.AutoRedeemed,
                        Warning = offlineOfferRedemptionId != null ? OFFER_PROCESSED_OFFLINE_WARNING_MSG : string.Empty
                    };
                }
            }
            catch (Exception ex)
            {
                LogError(couponCode, deviceId, checkId, sessionId, ex);
            }

            await VoidOfferAsync(checkNumber, offerAdjustment);
            return ErrorResponseUnableToProcessCoupon(checkCreated, checkId);
        }

        /// <summary>
        /// Applies a check-level adjustment for a plain reason. Offer-backed coupons go through the
        /// offer service with every item on the check. Others are applied at the default amount
        /// over every item id, with no coupon transaction.
        /// </summary>
        private async Task<ProcessCouponResponse> RedeemCheckApplicableNonLoyaltyCoupon(Guid deviceId, Guid sessionId, AdjustmentReason adjustmentReason, Check check, int couponId, long? offerId, string couponCode, bool checkCreated = false, OfferAdjustment offerAdjustment = null)
        {
            if (offerId.GetValueOrDefault() != 0 || offerAdjustment != null)
            {
                return await RedeemOrApplyOfferAsync(deviceId, sessionId, check.CheckId, check.CheckNumber.GetValueOrDefault(), couponCode, check, couponId, offerId, check.OrderItems, checkCreated, offerAdjustment);
            }

            var orderItemIds = check.OrderItems.Select(o => o.OrderItemId).ToList();
            var result = RedeemNonLoyaltyCouponByCheck(deviceId, sessionId, adjustmentReason, check, couponId, offerId, null, orderItemIds, couponCode,
                string.Empty, check.CheckNumber.GetValueOrDefault());
            if (result != null && result.CheckId == check.CheckId)
                return new ProcessCouponResponse
                {
                    Status = ProcessCouponStatus.AutoRedeemed
                };

            return ErrorResponseUnableToProcessCoupon(checkCreated, check.CheckId);
        }

        /// <summary>
        /// Builds a check-level loyalty adjustment at the reason's default amount, with a coupon
        /// transaction for the program. Returns null when there is neither a coupon id nor a
        /// customer on the check.
        /// </summary>
        private OrderManagement.Data.RedeemProgramAdjustmentResponse RedeemLoyaltyCouponByCheck(
            Guid userId,
            Guid deviceId,
            Guid programId,
            AdjustmentReason adjustmentReason,
            Check check,
            int couponId,
            UserSession session,
            string couponCode)
        {
            OrderManagement.Data.RedeemProgramAdjustmentResponse programAdjustmentResponse = null;

            decimal adjustmentReasonDefaultAmount = adjustmentReason.DefaultAmount;
            // The same amount is used for the adjustment and for its coupon transaction.
            var orderAdjustment = new OrderAdjustment
            {
                AdjustmentId = Guid.NewGuid(),
                AdjustedOn = DateTime.Now,
                AdjustmentReasonId = adjustmentReason.AdjustmentReasonId,
                AdjustmentReasonDescription = adjustmentReason.Description,
                AdjustmentAmount = adjustmentReasonDefaultAmount,
                CheckId = check.CheckId,
                ScannedCode = couponCode,
                IsPercentage = adjustmentReason.IsPercentage,
                CouponTransactions = new List<CouponTransaction>
                {
                    new CouponTransaction
                    {
                        CouponId = couponId,
                        DeviceId = deviceId,
                        Amount = adjustmentReasonDefaultAmount,
                        ProgramId = programId
                    }
                }
            };

            //new paytronix couponing, we already have the coupon id
            if(couponId != 0)
            {
                programAdjustmentResponse = _orderManager.ApplyCheckAdjustmentByCoupon(session, userId, deviceId, orderAdjustment, couponId);
            }
            //legacy paytronix couponing, redeem by customer
            else if(check.CustomerId != null)
            {
                programAdjustmentResponse =
                    _orderManager.RedeemCheckProgramAdjustmentByCustomerId(
                        session,
                        userId,
                        deviceId,
                        orderAdjustment,
                        check.CustomerId.Value);
            }

            return programAdjustmentResponse;
        }

        /// <summary>
        /// The item-level counterpart of RedeemLoyaltyCouponByCheck. It builds one adjustment for
        /// the listed items and redeems it by coupon id, or by customer as a combo program
        /// adjustment, or not at all.
        /// </summary>
        private OrderManagement.Data.RedeemProgramAdjustmentResponse RedeemLoyaltyCouponByOrderItem(Guid userId, Guid deviceId, Guid programId, AdjustmentReason adjustmentReason, Check check, int couponId, List<Guid?> orderItemIdsToAdjust, UserSession session, string couponCode)
        {
            OrderManagement.Data.RedeemProgramAdjustmentResponse programAdjustmentResponse = null;
            var adjustmentReasonDefaultAmount = adjustmentReason.DefaultAmount;
            var orderAdjustment = new OrderAdjustment
            {
                AdjustmentId = Guid.NewGuid(),
                AdjustedOn = DateTime.Now,
                AdjustmentReasonId = adjustmentReason.AdjustmentReasonId,
                AdjustmentReasonDescription = adjustmentReason.Description,
                AdjustmentAmount = adjustmentReasonDefaultAmount,
                CheckId = check.CheckId,
                ScannedCode = couponCode,
                IsPercentage = adjustmentReason.IsPercentage,
                CouponTransactions = new List<CouponTransaction>
                {
                    new CouponTransaction
                    {
                        CouponId = couponId,
                        DeviceId = deviceId,
                        Amount = adjustmentReasonDefaultAmount,
                        ProgramId = programId
                    }
                }
            };

            // A null result here makes the caller report that the coupon could not be processed.
            if (couponId != 0)
                programAdjustmentResponse = _orderManager.ApplyOrderItemAdjustmentByCoupon(session, userId, deviceId, orderAdjustment, orderItemIdsToAdjust, couponId);
            else if (check.CustomerId != null)
                programAdjustmentResponse =
                    _orderManager.RedeemOrderItemsAsComboProgramAdjustmentByCustomerId(
                        session,
                        userId,
                        deviceId,
                        orderAdjustment,
                        orderItemIdsToAdjust,
                        check.CustomerId.Value);

            return programAdjustmentResponse;
        }

        /// <summary>
        /// Builds one check adjustment and submits it over the given item ids. The amount is the
        /// provider's redeem amount when present, otherwise the reason's default amount.
        /// </summary>
        private OrderManagement.Data.AddCheckAdjustmentResponse2 RedeemNonLoyaltyCouponByCheck(Guid deviceId, Guid sessionId, AdjustmentReason adjustmentReason, Check check, int couponId, long? offerId, Guid? offlineOfferRedemptionId, List<Guid> orderItemIds, string couponCode, string offerCode, int checkNumber, OfferAdjustment offerAdjustment = null)
        {
            var redeemAmount = offerAdjustment?.RedeemAmount ?? adjustmentReason.DefaultAmount;
            var orderAdjustment = new OrderAdjustment
            {
                AdjustmentId = Guid.NewGuid(),
                AdjustedOn = DateTime.Now,
                AdjustmentReasonId = adjustmentReason.AdjustmentReasonId,
                AdjustmentReasonDescription = adjustmentReason.Description,
                AdjustmentAmount = redeemAmount,
                CheckId = check.CheckId,
                ScannedCode = couponCode,
                IsPercentage = adjustmentReason.IsPercentage
            };

            // Only offer-backed coupons record a coupon transaction. It is marked redeemed and
            // succeeded, with the same amount.
            if (offerId.GetValueOrDefault() != 0 || offerAdjustment != null)
            {
                orderAdjustment.CouponTransactions = new List<CouponTransaction>
                {
                    new CouponTransaction
                    {
                        OfferId = offerId.GetValueOrDefault(),
                        OfflineOfferRedemptionId = offlineOfferRedemptionId,
                        OfferRedemptionId = offerAdjustment?.OfferRedemptionId,
                        DeviceId = deviceId,
                        CheckNumber = checkNumber,
                        OfferCode = offerCode,
                        Succeeded = true,
                        OfferTransactionSate = OfferTransactionState.Redeemed,
                        Amount = redeemAmount
                    }
                };
            }

            return _orderManager.AddCheckAdjustment2(
                sessionId,
                deviceId,
                check.CheckId,
                orderItemIds,
                orderAdjustment);
        }

        /// <summary>
        /// Builds one adjustment per item, each at the full amount (the provider's redeem amount or
        /// the reason's default), and submits them in a single call. For example, two items at 2.00
        /// give two adjustments of 2.00.
        /// </summary>
        private List<OrderManagement.Data.AddOrderItemAdjustmentResponse> RedeemNonLoyaltyCouponByOrderItem(Guid deviceId, Guid sessionId, AdjustmentReason adjustmentReason, Check check, int couponId, long? offerId, Guid? offlineOfferRedemptionId, List<OrderItem> orderItemsToAdjust, string couponCode, string offerCode, int checkNumber, OfferAdjustment offerAdjustment = null)
        {
            var orderAdjustment = new List<OrderAdjustment>();
            foreach (var orderItem in orderItemsToAdjust)
            {
                var redeemAmount = offerAdjustment?.RedeemAmount ?? adjustmentReason.DefaultAmount;
                var selectedOrderAdjustment = new OrderAdjustment
                {
                    AdjustmentId = Guid.NewGuid(),
                    AdjustedOn = DateTime.Now,
                    AdjustmentReasonId = adjustmentReason.AdjustmentReasonId,
                    AdjustmentReasonDescription = adjustmentReason.Description,
                    AdjustmentAmount = redeemAmount,
                    AdjustmentType = adjustmentReason.AdjustmentType,
                    CheckId = check.CheckId,
                    ScannedCode = couponCode,
                    OrderItemId = orderItem.OrderItemId,
                    IsPercentage = adjustmentReason.IsPercentage
                };
                if (offerId.GetValueOrDefault() != 0 || offerAdjustment != null)
                {
                    selectedOrderAdjustment.CouponTransactions = new List<CouponTransaction>
                    {
                        new CouponTransaction
                        {
                            OfferId = offerId.GetValueOrDefault(),
                            OfflineOfferRedemptionId = offlineOfferRedemptionId,
                            OfferRedemptionId = offerAdjustment?.OfferRedemptionId,
                            DeviceId = deviceId,
                            CheckNumber = checkNumber,
                            OfferCode = offerCode,
                            Succeeded = true,
                            OfferTransactionSate = OfferTransactionState.Redeemed,
                            Amount = redeemAmount
                        }
                    };
                }

                orderAdjustment.Add(selectedOrderAdjustment);
            }

            return _orderManager.AddOrderItemAdjustments(
                sessionId,
                deviceId,
                orderAdjustment);
        }

        /// <summary>
        /// The common error response. When isCouponCodeInvalid is true, the given message is
        /// replaced by the invalid-coupon-code text.
        /// </summary>
        private ProcessCouponResponse ErrorResponse(bool checkCreated, bool sessionDataUpdated, Guid checkId, bool isCouponCodeInvalid, string errorMessage)
        {
            return new ProcessCouponResponse
            {
                Status = ProcessCouponStatus.Error,
                SessionDataUpdated = sessionDataUpdated,
                CheckCreated = checkCreated,
                CheckId = checkId,
                IsCouponCodeInvalid = isCouponCodeInvalid,
                Error = isCouponCodeInvalid ? "Coupon cannot be redeemed. Invalid coupon code." : errorMessage
            };
        }

        /// <summary>
        /// A generic failure with a fixed message. CheckCreated and CheckId let the client find a
        /// check this request created.
        /// </summary>
        private ProcessCouponResponse ErrorResponseUnableToProcessCoupon(bool checkCreated, Guid checkId)
        {
            return new ProcessCouponResponse
            {
                Status = ProcessCouponStatus.Error,
                CheckCreated = checkCreated,
                CheckId = checkId,
                Error = ("Unable to process coupon at this time.")
            };
        }

        /// <summary>
        /// Returned when no item or program on the check qualifies for the coupon.
        /// </summary>
        private ProcessCouponResponse ErrorResponseNoQualifyingItem(bool checkCreated, Guid checkId)
        {
            return new ProcessCouponResponse
            {
                Status = ProcessCouponStatus.Error,
                CheckCreated = checkCreated,
                CheckId = checkId,
                Error = ("Coupon is not valid for this order. See coupon for terms and conditions.")
            };
        }

        /// <summary>
        /// Returned when the customer has no programs with points left, or the code names a reason
        /// outside the customer's programs.
        /// </summary>
        private ProcessCouponResponse ErrorResponseOffersAlreadyRedeemed(bool checkCreated, Guid checkId)
        {
            return new ProcessCouponResponse
            {
                Status = ProcessCouponStatus.Error,
                CheckCreated = checkCreated,
                CheckId = checkId,
                Error = ("Coupon has been redeemed maximum number of times allowed. Cannot be redeemed.")
            };
        }

        /// <summary>
        /// An invalid-offer error that uses the given message when it is non-empty. CheckId and
        /// CheckCreated are left unset because every caller returns it before a check is made.
        /// </summary>
        private ProcessCouponResponse ErrorResponseInvalidOfferCode(string errorMessage = null)
        {
            return new ProcessCouponResponse
            {
                Status = ProcessCouponStatus.Error,
                IsCouponCodeInvalid = true,
                Error = string.IsNullOrEmpty(errorMessage) ? "Coupon cannot be redeemed. Invalid offer code." : errorMessage
            };
        }

        /// <summary>
        /// Carries only a prompt status and text. ProcessCoupon merges it into the redemption
        /// result.
        /// </summary>
        private ProcessCouponResponse PromptCouponValidation(ProcessCouponStatus prompStatus, string promptMessage)
        {
            return new ProcessCouponResponse
            {
                Status = prompStatus,
                PromptMessage = promptMessage
            };
        }

        /// <summary>
        /// The error for a combo that is not set to apply as menu item discounts.
        /// </summary>
        private ProcessCouponResponse ErrorDiscountNotConfiguredCorrectly(bool checkCreated, Guid checkId)
        {
            return new ProcessCouponResponse
            {
                Status = ProcessCouponStatus.Error,
                CheckCreated = checkCreated,
                CheckId = checkId,
                Error = ("Discount not configured correctly. Contact manager.")
            };
        }

        /// <summary>
        /// Logs at error level with the coupon code, the ids needed to trace the request and the
        /// exception attached.
        /// </summary>
        private void LogError(string couponCode, Guid deviceId, Guid checkId, Guid sessionId, Exception ex)
        {
            _logger.Error(string.Format("Unable to process coupon. CouponCode: {0}, DeviceId: {1}, CheckId: {2}, SessionId: {3}.", couponCode, deviceId, checkId, sessionId), ex);
        }

        /// <summary>
        /// Asks the client to pick items for one reason. The coupon and offer ids are echoed so the
        /// next request can finish the redemption.
        /// </summary>
        private ProcessCouponResponse PromptForOrderItemResponse(Guid checkId, AdjustmentReason adjustmentReason, List<OrderItem> qualifyingOrderItems, int couponId, long? offerId, bool checkCreated = false)
        {
            return new ProcessCouponResponse
            {
                Status = ProcessCouponStatus.PromptForOrderItem,
                CouponId = couponId,
                OfferId = offerId,
                CheckId = checkId,
                CheckCreated = checkCreated,
                RedeemedOrAvailableAdjustments = new List<RedeemedOrAvailableAdjustment>
                {
                    new RedeemedOrAvailableAdjustment
                    {
                        AdjustmentReasonId = adjustmentReason.AdjustmentReasonId,
                        AdjustmentName = adjustmentReason.Description,
                        QualifyingOrderItems = qualifyingOrderItems
                    }
                }
            };
        }

        /// <summary>
        /// Lists each program as a choice, with its reason id, reason description and program id.
        /// </summary>
        private ProcessCouponResponse PromptForAdjustmentResponse(Guid checkId, List<Program> programs, int couponId, bool checkCreated = false, bool sessionDataUpdated = false)
        {
            var redeemedOrAvailableAdjustments = new List<RedeemedOrAvailableAdjustment>();
            foreach (var program in programs)
            {
                redeemedOrAvailableAdjustments.Add(new RedeemedOrAvailableAdjustment
                {
                    AdjustmentReasonId = program.AdjustmentReasonId,
                    AdjustmentName = program.AdjustmentReason?.Description,
                    ProgramId = program.ProgramId
                });
            }
            return new ProcessCouponResponse
            {
                CheckId = checkId,
                CheckCreated = checkCreated,
                CouponId = couponId,
                SessionDataUpdated = sessionDataUpdated,
                Status = ProcessCouponStatus.PromptForAdjustment,
                RedeemedOrAvailableAdjustments = redeemedOrAvailableAdjustments
            };
        }
    }

}
