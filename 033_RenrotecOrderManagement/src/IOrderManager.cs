/*
 * Declares the order operations a caller performs on user sessions: submitting orders and checks,
 * sending items to the kitchen, parking and vaulting sessions, adjustments, gratuities, refunds,
 * program and coupon redemption, loyalty rewards and provider menu item pricing. Some members find
 * their target through session, device and check ids, while others take a loaded UserSession or
 * Check directly, so callers holding either have an entry point. The interface fixes no call
 * order. Its members hand back success flags, response objects or updated item lists.
 */
using Renrotec.Common.Session;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.Configuration.Programs;
using Renrotec.DAL.DTO.Customer;
using Renrotec.DAL.DTO.DataCards.Loyalty;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.Payments;
using Renrotec.OnlineOrderManagement;
using Renrotec.OrderManagement.Data;
using ProviderMenuItem = Renrotec.DAL.EntityFramework.ProviderMenuItem;
using System;
using System.Collections.Generic;

namespace Renrotec.OrderManagement
{
    public interface IOrderManager
    {
        //Order methods
        bool SubmitOrder(Guid sessionId, Guid deviceId, OrderType type, string guestName);
        /// <summary>
        /// Adds a MealCourse to the check given by checkId within the session and reports the
        /// outcome as a bool.
        /// </summary>
        bool AddCourseToCheck(Guid sessionId, Guid deviceId, Guid checkId, Guid userId, MealCourse mealCourse);
        /// <summary>
        /// Returns a list of OrderItem built from addOrderItems; lockItems is passed straight
        /// through as a flag.
        /// </summary>
        List<OrderItem> AddOrderItemsToSuspenseList(Guid sessionId, Guid deviceId, Guid userId, List<OrderItem> addOrderItems, bool lockItems);
        /// <summary>
        /// Takes purchased item ids rather than OrderItem objects and yields one response list;
        /// submitToKitchen lets the same call add items without sending them on.
        /// </summary>
        List<AddCheckOrderItemResponse> AddItemsToCheckAndSubmit(Guid sessionId, Guid deviceId, Guid checkId, List<Guid> purchasedItemIds, OrderType type, KitchenPriority priority, string guestName, Guid userId, bool submitToKitchen);
        /// <summary>
        /// Single-item form of the call above, taking a full OrderItem instead of ids and having no
        /// order type, priority or guest name.
        /// </summary>
        List<AddCheckOrderItemResponse> AddOrderItemToCheckAndSubmit(Guid sessionId, Guid deviceId, Guid checkId, Guid userId, OrderItem orderItem, bool submitToKitchen);
        /// <summary>
        /// Needs no session or device id: the tax update is computed from the item and its check
        /// alone, and the item is returned.
        /// </summary>
        OrderItem UpdateOrderItemTax(OrderItem orderItem, Check check);
        /// <summary>
        /// All inputs arrive bundled in one SubmittedOrder instead of separate session, device and
        /// check ids.
        /// </summary>
        List<AddCheckOrderItemResponse> AddOrderItemsToCheckAndSubmitToKitchen(SubmittedOrder orderToSubmit);
        /// <summary>
        /// Parameter order here is sessionId, userId, check, deviceId, with deviceId last unlike
        /// its neighbours, so positional callers must keep that order.
        /// </summary>
        bool AddCheck(Guid sessionId, Guid userId, Check check, Guid deviceId);
        /// <summary>
        /// Takes the UserSession object rather than a session id.
        /// </summary>
        bool SubmitCheck(UserSession us, Guid deviceId, Guid checkId);
        /// <summary>
        /// Returns a Guid instead of a bool.
        /// </summary>
        Guid SubmitScheduledSessionToKitchen(UserSession userSession, Guid deviceId);
        void SendKitchenVoid(UserSession userSession, OrderItem oi);
        /// <summary>
        /// Acts on every check whose id appears in checkIds.
        /// </summary>
        void OrganizeCheckItemsBySeat(Guid sessionId, Guid userId, Guid deviceId, List<Guid> checkIds);

        /// <summary>
        /// Returns a plain bool. When omitted, clearExistingOrder is true and
        /// finalizeWithBalanceDue is false.
        /// </summary>
        bool FinalizeActiveSessionBySessionIdAsync(Guid sessionId, Guid deviceId, Guid userId, bool clearExistingOrder = true, bool finalizeWithBalanceDue = false);
        //Session methods
        // Clears the session from the active session list
        void ParkSession(Guid sessionId, bool sessionStateParked = false);
        // Moves a parked session back into the active session list
        bool UnparkSession(Guid sessionId, Guid deviceId, Guid locationId, Guid ownerId);
        /// <summary>
        /// scheduledSession is passed by ref, so an implementation can reassign the caller's
        /// variable as well as return a UserSession; callers should not assume the two are the same
        /// object.
        /// </summary>
        UserSession ProcessScheduledSession(ref UserSession scheduledSession, Guid deviceId, bool putOrderInVault);
        void SetPickupTimeToTodaysBusinessDate(UserSession userSession);
        /// <summary>
        /// Overload keyed by ownerId; the other overload takes site, vault and an explicit amount.
        /// Both return a Guid.
        /// </summary>
        Guid DepositCredit(UserSession userSession, Guid ownerId);
        Guid DepositCredit(Guid siteId, Guid vaultId, UserSession userSession, decimal amount);
        /// <summary>
        /// Argument order is siteId, userSession, vaultId, amount, unlike DepositCredit's siteId,
        /// vaultId, userSession, amount; swapping them by habit still compiles when the Guids line
        /// up.
        /// </summary>
        void DepositDebit(Guid siteId, UserSession userSession, Guid vaultId, decimal amount);
        /// <summary>
        /// Overloads are told apart by the key's type: an int transactionId here, a Guid sessionId
        /// below.
        /// </summary>
        UserSession RetrieveVaultedSession(Guid siteId, Guid deviceId, int transactionId);
        UserSession RetrieveVaultedSession(Guid siteId, Guid deviceId, Guid sessionId);
        void RetrieveAndRescheduleVaultSessions(Guid siteId, Guid deviceId);

        /// <summary>
        /// Takes a batch of adjustments and returns a list of per-item responses.
        /// </summary>
        List<AddOrderItemAdjustmentResponse> AddOrderItemAdjustments(Guid sessionId, Guid deviceId, List<OrderAdjustment> adjustments);
        /// <summary>
        /// Unlike the id-based overload below, this form takes a UserSession, has no orderItemIds
        /// and returns a list of per-item responses.
        /// </summary>
        List<AddOrderItemAdjustmentResponse> AddCheckAdjustment(UserSession session, Guid checkId, Guid deviceId, OrderAdjustment adjustment);
        AddCheckAdjustmentResponse AddCheckAdjustment(Guid sessionId, Guid deviceId, Guid checkId, List<Guid> orderItemIds, OrderAdjustment adjustment);
        /// <summary>
        /// Same parameters as AddCheckAdjustment above but returns AddCheckAdjustmentResponse2, so
        /// the two differ only in result type.
        /// </summary>
        AddCheckAdjustmentResponse2 AddCheckAdjustment2(Guid sessionId, Guid deviceId, Guid checkId, List<Guid> orderItemIds, OrderAdjustment adjustment);
        /// <summary>
        /// The id order here starts deviceId, userId, sessionId, unlike most members, which lead
        /// with sessionId.
        /// </summary>
        bool UpdateCheckAdjustmentMemo(Guid deviceId, Guid userId, Guid sessionId, Guid checkId, Guid adjustmentId, string memo);
        bool UpdateOrderItemAdjustmentMemo(Guid deviceId, Guid userId, Guid sessionId, Guid checkId, Guid orderItemId, Guid adjustmentId, string memo);
        /// <summary>
        /// checkId comes last here, after the adjustment id. The affected items are returned as a
        /// list.
        /// </summary>
        List<OrderItem> RemoveOrderItemAdjustment(Guid sessionId, Guid deviceId, Guid orderItemId, Guid adjustmentId, Guid checkId);

        /// <summary>
        /// Returns a single response for the added gratuity, while removal below returns a list.
        /// </summary>
        CheckGratuityResponse AddCheckGratuity(UserSession session, Guid checkId, Guid deviceId, Guid gratuityId, decimal Amount);
        /// <summary>
        /// The first parameter is a Guid session id despite being named session.
        /// </summary>
        List<CheckGratuityResponse> GetUpdatedCheckGratuityAmount(Guid session, Guid checkId, Guid deviceId);
        List<CheckGratuityResponse> RemoveCheckGratuity(UserSession session, Guid checkId, Guid deviceId, Guid checkGratuityId);
        /// <summary>
        /// Takes any IEnumerable of check ids, so a lazy sequence is enumerated by the
        /// implementation.
        /// </summary>
        void AddAutoGratuityToChecks(UserSession us, Guid deviceId, IEnumerable<Guid> affectedCheckIds);

        List<CheckGratuityResponse> GetGratuityResponsesForAdjustments(UserSession session, Guid deviceId, List<OrderAdjustment> adjustments);

        /// <summary>
        /// Returns the item list resulting from the refund of the given items on one check.
        /// </summary>
        List<OrderItem> ProcessOrderItemRefunds(Guid sessionId, Guid deviceId, Guid checkId, List<OrderItem> items);

        // Program Account Methods
        RedeemProgramAdjustmentResponse RedeemOrderItemProgramAdjustmentByCustomerId(UserSession session, Guid userId, Guid deviceId, OrderAdjustment adjustment, Guid customerId);
        /// <summary>
        /// The redemption members come in pairs keyed either by a Guid customerId or by a string
        /// cardNumber, at order item, check or combo level.
        /// </summary>
        RedeemProgramAdjustmentResponse RedeemOrderItemProgramAdjustmentByCardNumber(UserSession session, Guid userId, Guid deviceId, OrderAdjustment adjustment, string cardNumber);
        RedeemProgramAdjustmentResponse RedeemCheckProgramAdjustmentByCustomerId(UserSession session, Guid userId, Guid deviceId, OrderAdjustment adjustment, Guid customerId);
        RedeemProgramAdjustmentResponse RedeemCheckProgramAdjustmentByCardNumber(UserSession session, Guid userId, Guid deviceId, OrderAdjustment adjustment, string cardNumber);
        /// <summary>
        /// Combo forms take the items to adjust as nullable Guid ids.
        /// </summary>
        RedeemProgramAdjustmentResponse RedeemOrderItemsAsComboProgramAdjustmentByCustomerId(UserSession session, Guid userId, Guid deviceId, OrderAdjustment adjustment, List<Guid?> orderItemIdsToBeAdjusted, Guid customerId);
        RedeemProgramAdjustmentResponse RedeemOrderItemsAsComboProgramAdjustmentByCardNumber(UserSession session, Guid userId, Guid deviceId, OrderAdjustment adjustment, List<Guid?> orderItemIdsToBeAdjusted, string cardNumber);


        // Validation methods
        bool ValidateAllAdjustments(Guid sessionId, Guid deviceId, Guid checkId, bool doNotValidate);

        /// <summary>
        /// The first parameter is a UserSession despite being named sessionId. userId is nullable.
        /// </summary>
        List<OrderItem> SplitCheckItems(UserSession sessionId, Guid deviceId, Guid checkId, List<SplitOrderItemRequest> itemsWithCounts, Guid? userId);

        // Supporting
        List<Guid> GenerateSingleOrderItemsFromQuantity(UserSession session, Guid deviceId, Check check, List<Guid> orderItemIds, Guid? userId);

        // SOU Migration Stuff
        UserSession GetUserSession(Guid sessionId);

        // Manage Pick Up Times
        bool ValidatePickUpTime(DateTime? pickUpTime);

        /// <summary>
        /// Takes no input and returns the Guid of the registered device.
        /// </summary>
        Guid RegisterServerDevice();

        /// <summary>
        /// Returns a display name string for the menu item, given its current one.
        /// </summary>
        string FixMenuItemDisplayName(Guid menuItemId, string currentDisplayName);

        /// <summary>
        /// Both online order members report a StatusTypes value rather than throwing or returning a
        /// bool.
        /// </summary>
        StatusTypes SubmitOnlineApiOrder(UserSession userSession);
        StatusTypes ReceiveOnlineOrder(UserSession receivedUserSession);

        // Loyalty methods

        LoyaltyTransactionResponse AddRewardByEncryptedTrackData(Guid sessionId, Guid userId, Guid deviceId, Guid programId, PaymentCard paymentCard, decimal amount);
        /// <summary>
        /// Same as the reward call above but identifies the card by plain number instead of a
        /// PaymentCard.
        /// </summary>
        LoyaltyTransactionResponse AddReward(Guid sessionId, Guid userId, Guid deviceId, Guid programId, string cardNumber, decimal amount);

        /// <summary>
        /// Returns a decimal from the value type, adjustment, item and check alone, with no session
        /// or device id.
        /// </summary>
        decimal CalculateOrderItemProgramRedemptionAmount(ProgramValueType valueType,
                                                          OrderAdjustment adjustment,
                                                          OrderItem orderItem,
                                                          Check check);
        /// <summary>
        /// This overload and the next differ only in the seventh parameter: a string cardNumber
        /// here, a Guid customerId there.
        /// </summary>
        List<ProgramEnrollment> RedeemProgramAdjustment(Guid transactionId,
                                                        Guid deviceId,
                                                        int checkNumber,
                                                        Guid userId,
                                                        Guid programId,
                                                        ProgramValueType programValueType,
                                                        string cardNumber,
                                                        UserSession session,
                                                        OrderAdjustment adjustment,
                                                        decimal redemptionAmount,
                                                        decimal grossSale);

        List<ProgramEnrollment> RedeemProgramAdjustment(Guid transactionId,
                                                        Guid deviceId,
                                                        int checkNumber,
                                                        Guid userId,
                                                        Guid programId,
                                                        ProgramValueType programValueType,
                                                        Guid customerId,
                                                        UserSession session,
                                                        OrderAdjustment adjustment,
                                                        decimal redemptionAmount,
                                                        decimal grossSale);

        /// <summary>
        /// Coupon forms identify the coupon by an int couponId.
        /// </summary>
        RedeemProgramAdjustmentResponse ApplyOrderItemAdjustmentByCoupon(UserSession session,
                                                                         Guid userId,
                                                                         Guid deviceId,
                                                                         OrderAdjustment adjustment,
                                                                         List<Guid?> orderItemIdsToBeAdjusted,
                                                                         int couponId);

        RedeemProgramAdjustmentResponse ApplyCheckAdjustmentByCoupon(UserSession session,
                                                                     Guid userId,
                                                                     Guid deviceId,
                                                                     OrderAdjustment adjustment,
                                                                     int couponId);

        /// <summary>
        /// Validation takes the string coupon code, whereas the apply and report members take an
        /// int couponId.
        /// </summary>
        CouponUsage ValidateCouponUsage(Guid sessionId, Guid userId, Guid deviceId, string couponCode);

        /// <summary>
        /// Gets information about a sku/scancode from ProviderMenuItem cache table.
        /// </summary>
        /// <param name="scanCode">sku / scancode</param>
        /// <returns>List of matching provider menu item</returns>
        List<ProviderMenuItem> GetProviderMenuItemsByScanCode(string scanCode);

        /// <summary>
        /// Gets pricing information about a sku/scancode from ProviderMenuItem cache table.
        /// </summary>
        /// <param name="scanCode">sku / scancode</param>
        /// <param name="quantity">quantity of items</param>
        /// <returns>List of matching provider menu items</returns>
        List<ProviderMenuItem> UpdateProviderMenuItemsPriceByQuantity(string scanCode, int quantity);


        /// <summary>
        /// Updates the deal price of provider menu items if sku/scancode exists in pmm cache table.
        /// </summary>
        void UpdateProviderMenuItemsDealPrice(List<OrderItem> orderItems, Guid sessionId, Guid deviceId);

        /// <summary>
        /// Mirrors RedeemProgramAdjustment's leading parameters with an int couponId in the card or
        /// customer slot and no grossSale, returning a bool.
        /// </summary>
        bool ReportCouponUsage(Guid transactionId,
                               Guid deviceId,
                               int checkNumber,
                               Guid userId,
                               Guid programId,
                               ProgramValueType programValueType,
                               int couponId,
                               UserSession session,
                               OrderAdjustment adjustment,
                               decimal redemptionAmount);
    }
}
