/*
 * Declares the contract for a disposable session manager covering user sessions and their orders,
 * checks, payments, gratuities, customers, credit cards, devices, locks, listeners, pre-orders,
 * paid-outs and stock levels. It also exposes outgoing topic/message pairs as an observable
 * stream. Many mutating members take a session id together with the calling device's id. Four of
 * the five _Online variants drop the device id; UpdateOrder_Online keeps it. Dates arrive both as
 * System.DateTime and as NodaTime types, so a caller picks the overload that matches what it
 * holds.
 */
using OrderType = Renrotec.DAL.DTO.OrderType;
using Location = Renrotec.DAL.DTO.Configuration.Location;
using User = Renrotec.DAL.DTO.Roles.User;
using Renrotec.DAL.Responses;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.Configuration;
using Renrotec.DAL.DTO.DataCards.CreditCards;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.Payments;
using Renrotec.DAL.DTO.PreOrder;
using Renrotec.DAL.DTO.Roles;
using Renrotec.DAL.DTO.UnavailableItems;
using Renrotec.Common.Events;
using Renrotec.Common.Messages;
using Renrotec.Common.Session;
using Renrotec.Common.Topic;
using Renrotec.DAL.DTO.Customer;
using Renrotec.DAL;

namespace Renrotec.SessionManagement
{
    /// <summary>
    /// Extending IDisposable means every implementation provides Dispose, and whoever owns the
    /// instance can release it through the interface alone.
    /// </summary>
    public interface ISessionManager : IDisposable
    {

        /// <summary>
        /// Each element pairs a topic with a message, the same two values that PublishMessage takes
        /// as arguments.
        /// </summary>
        IObservable<Tuple<RenrotecTopic, RenrotecMessage>> PublishedMessages { get; }

        /// <summary>
        /// The caller supplies the moment as a NodaTime Instant rather than a DateTime.
        /// </summary>
        void CreateEodSnapshotFile(NodaTime.Instant now);
        /// <summary>
        /// Returns the new session's Guid. The business date is a NodaTime LocalDate with no time
        /// or zone.
        /// </summary>
        Guid CreateUserSession(Guid deviceId, Guid locationId, ICollection<Guid> assignedUsers, NodaTime.LocalDate businessDate);
        bool DeleteUserSession(Guid sessionId, bool quiet);
        void ClearArchiveSessions();
        /// <summary>
        /// The ids arrive as a non-generic ICollection, so the compiler does not check their
        /// element type. clearPreOrders defaults to false.
        /// </summary>
        void ClearArchiveSessions(ICollection userSessionIds, bool clearPreOrders = false);
        bool PrepArchiveToStore(Guid deviceId);
        /// <summary>
        /// Both end-of-day methods take a DateTime. Defaults such as isEODTriggered = false apply
        /// only to calls made through this interface; a call through the implementing class uses
        /// that class's own declared default.
        /// </summary>
        void UnparkSessionsPriorToBusinessDayStartTime(DateTime endOfDayProcessTime);
        void ClosePaidSessionsPriorToBusinessDayStartTime(DateTime endOfDayProcessTime, bool isEODTriggered = false);
        UserSession GetUserSession(Guid sessionId);
        UserSession GetUserSessionFromToday(Guid sessionId);
        /// <summary>
        /// The parameterless overload fixes no archive choice, so callers that care about archived
        /// sessions use the bool overload.
        /// </summary>
        List<UserSession> GetAllSessions();
        List<UserSession> GetAllSessions(bool includeArchive);
        /// <summary>
        /// Three filters are required. includeActiveSessions defaults to true, so a call with three
        /// arguments still returns active sessions.
        /// </summary>
        List<UserSession> GetUserSessions(bool includeArchive, bool includeParkedSessions, bool includeTrainingSessions, bool includeActiveSessions = true);
        /// <summary>
        /// The same query has two overloads. A DateTime can carry a time of day, which the NodaTime
        /// LocalDate overload cannot.
        /// </summary>
        List<UserSession> GetUserSessionsforBusinessDate(DateTime businessDate);
        List<UserSession> GetUserSessionsforBusinessDate(NodaTime.LocalDate businessDate);
        List<UserSession> GetAllSessionsThatShouldBeClosedDuringEndOfDay(DateTime endOfDayProcessTime);
        /// <summary>
        /// checkId is nullable, so a customer can be linked without naming a check. This method
        /// takes the whole Customer object, while its disassociate counterpart takes only the
        /// customer's id.
        /// </summary>
        bool AssociateCustomerToSession(Guid sessionId, Guid? checkId, Customer customer);
        bool DisassociateCustomerFromSession(Guid sessionId, Guid customerId);
        /// <summary>
        /// The check-level pair returns void, unlike the session-level pair above, which returns
        /// bool.
        /// </summary>
        void AssociateCustomerWithSessionCheck(Guid sessionId, Guid checkId, Guid customerId);
        void DisassociateCustomerFromSessionCheck(Guid sessionId, Guid checkId, Guid customerId);
        UserSession GetUserSessionByLocationId(Guid locationId);
        /// <summary>
        /// Single-id and list overloads exist for both location and device lookups.
        /// </summary>
        List<UserSession> GetUserSessionsByLocation(Guid locationId);
        List<UserSession> GetUserSessionsByLocation(List<Guid> locationIds);
        List<UserSession> GetUserSessionsByDevices(Guid deviceId);
        List<UserSession> GetUserSessionsByDevices(List<Guid> deviceIds);
        /// <summary>
        /// Both methods look up by check id: the first returns the whole UserSession, the second
        /// only its Guid.
        /// </summary>
        UserSession GetUserSessionIdFromCheckId(Guid checkId);
        Guid GetUserSessionIdByCheckId(Guid checkId);
        /// <summary>
        /// The check number parameter is nullable.
        /// </summary>
        UserSession GetUserSessionFromCheckNumber(int? checkNumber);
        bool IsValidDevice(Guid deviceId);
        bool IsValidSession(Guid sessionId);
        bool IsSessionEditableByDevice(Guid deviceId, Guid sessionId);
        /// <summary>
        /// LockSessionRequest and LockSessionForce share the same arguments.
        /// ReleaseLockSessionRequest takes the same device and session pair.
        /// </summary>
        bool LockSessionRequest(Guid deviceId, Guid sessionId);
        bool LockSessionForce(Guid deviceId, Guid sessionId);
        bool ReleaseLockSessionRequest(Guid deviceId, Guid sessionId);
        bool UpdateSession(Guid deviceId, SessionObject obj);
        bool LoadReferenceCheck(Guid sessionId, Guid deviceId, Check check);
        /// <summary>
        /// Parked sessions are filtered by a list of UserSessionHandling values. GetParkedSessions
        /// below takes no filter.
        /// </summary>
        List<UserSession> GetParkedSessionsByHandling(List<UserSessionHandling> sessionHandlingTypes);
        List<UserSession> GetParkedSessions();
        UserSession GetParkedUserSession(Guid sessionId);
        bool CloseParkedSession(Guid sessionId, bool notifyLastLocation);
        PaidOut CapturePaidOut(PaidOut paidOut);
        List<PaidOut> GetPaidOuts();
        void ClearPaidOuts();
        /// <summary>
        /// Like ClearArchiveSessions, this overload takes a non-generic ICollection of ids.
        /// </summary>
        void ClearPaidOuts(ICollection paidOutIds);
        void ParkUserSession(Guid sessionId);
        void NotifyListenersOfParkedUserSession(Guid deviceId, Guid locationId, Guid sessionId);
        /// <summary>
        /// UnparkUserSession needs device, location and owner ids. UnparkUserSessionWithoutLocation
        /// takes only the location to notify.
        /// </summary>
        bool UnparkUserSession(Guid sessionId, Guid deviceId, Guid locationId, Guid ownerId);
        bool UnparkUserSessionWithoutLocation(Guid sessionId, Guid notifyLocationId);
        /// <summary>
        /// Expediting requires a user id and an expedite reason id; un-expediting takes neither.
        /// Both return order items.
        /// </summary>
        IEnumerable<OrderItem> ExpediteOrderItems(Guid sessionId, Guid deviceId, Guid userId, List<Guid> expeditedItems, Guid expediteReasonId);
        IEnumerable<OrderItem> UnExpediteOrderItems(Guid sessionId, Guid deviceId, List<Guid> expeditedItems);
        /// <summary>
        /// UpdateOrder accepts either a whole Order or a list of items, and optionally a bLockItems
        /// flag. UpdateOrderItems adds supressLocalMessages on top of that flag.
        /// </summary>
        IEnumerable<OrderItem> UpdateOrder(Guid sessionId, Guid deviceId, Order order);
        IEnumerable<OrderItem> UpdateOrder(Guid sessionId, Guid deviceId, List<OrderItem> updatedItems);
        IEnumerable<OrderItem> UpdateOrder(Guid sessionId, Guid deviceId, List<OrderItem> updatedItems, bool bLockItems);
        bool UpdateOrder_Online(Guid sessionId, Guid deviceId, List<OrderItem> updatedItems);
        IEnumerable<OrderItem> UpdateOrderItems(Guid sessionId, Guid deviceId, List<OrderItem> updatedItems,
            bool bLockItems, bool supressLocalMessages);
        /// <summary>
        /// These overloads share a name but differ in return type. One takes full items and returns
        /// nothing; the other takes item ids plus an OrderType and returns items.
        /// </summary>
        void UpdateCheckOrderItems(Guid sessionId, Guid deviceId, Guid checkId, List<OrderItem> updatedItems);
        IEnumerable<OrderItem> UpdateCheckOrderItems(Guid sessionId, Guid deviceId, Guid checkId, List<Guid> items, OrderType type);
        /// <summary>
        /// The overload without bLockItems leaves the lock choice to the implementation.
        /// </summary>
        bool AddOrderItems(Guid sessionId, Guid deviceId, IEnumerable<OrderItem> additionalItems);
        bool AddOrderItems(Guid sessionId, Guid deviceId, IEnumerable<OrderItem> additionalItems, bool bLockItems);
        bool AddOrderItems_Online(Guid sessionId, List<OrderItem> additionalItems);
        /// <summary>
        /// Items can be removed either by their Guids or by the OrderItem objects themselves.
        /// </summary>
        bool RemoveOrderItems(Guid sessionId, Guid deviceId, List<Guid> deletedItems);
        bool RemoveOrderItems(Guid sessionId, Guid deviceId, List<OrderItem> deletedItems);
        IList<OrderItem> RetrieveOrderItems(Guid sessionId);
        bool RemoveOrderItems_Online(Guid sessionId, List<Guid> deletedItems);

        /// <summary>
        /// Unlike the id-based order methods, the gratuity methods take the UserSession and Check
        /// objects themselves. Adding takes a whole CheckGratuity; removing takes only its id.
        /// </summary>
        void AddGratuityToCheck(UserSession session, Check check, Guid deviceId, CheckGratuity gratuity, bool supressSocket);
        void RemoveGratuityFromCheck(UserSession session, Check check, Guid deviceId, Guid checkGratuityId, bool supressSocket);

        bool AddPayment(Guid sessionId, Guid deviceId, Payment paymentItem);
        bool AddPayment_Online(Guid sessionId, Payment paymentItem);


        /// <summary>
        /// [Obsolete()] carries no message, so calls compile with a warning only. Each of the three
        /// obsolete members has a Session-named successor that takes the same arguments plus a
        /// leading session id.
        /// </summary>
        [Obsolete()]
        bool UpdatePayment(Guid deviceId, Payment info);
        bool UpdateSessionPayment(Guid sessionId, Guid deviceId, Payment info);
        [Obsolete()]
        bool UpdatePendingPayment(Guid deviceId, Payment info);
        bool UpdateSessionPendingPayment(Guid sessionId, Guid deviceId, Payment info);
        [Obsolete()]
        bool RemovePendingPayment(Guid deviceId, Payment info);
        bool RemoveSessionPendingPayment(Guid sessionId, Guid deviceId, Payment info);

        /// <summary>
        /// One overload takes the affected items alone; the other also takes a list of
        /// OrderAdjustment.
        /// </summary>
        void SendOnOrderChangedMessage(UserSession session, Guid deviceId, OrderChangedEventType eventType, List<OrderItem> affectedItems);
        void SendOnOrderChangedMessage(UserSession session, Guid deviceId, OrderChangedEventType eventType, List<OrderItem> affectedItems, List<OrderAdjustment> adjustments);
        /// <summary>
        /// Across the check-changed overloads, one takes a check id, one takes adjustments, and two
        /// take a prebuilt CheckChangedEventArgs, with or without a device id.
        /// </summary>
        void SendOnCheckChangedMessage(UserSession session, Guid deviceId, CheckChangedEventType eventType, List<OrderItem> affectedItems, Guid checkId);
        void SendOnCheckChangedMessage(UserSession session, Guid deviceId, CheckChangedEventType eventType, List<OrderItem> affectedItems, List<OrderAdjustment> adjustments);
        void SendOnCheckChangedMessage(UserSession session, Guid deviceId, CheckChangedEventArgs args);
        void SendOnCheckChangedMessage(UserSession session, CheckChangedEventArgs args);
        /// <summary>
        /// AddListener and RemoveListener take the same device and session pair. GetListeners
        /// narrows the result to one session, while GetAllListeners returns every id.
        /// </summary>
        bool AddListener(Guid deviceId, Guid sessionId);
        List<Guid> GetAllListeners();
        List<Guid> GetListeners(Guid sessionId);
        bool RemoveListener(Guid deviceId, Guid sessionId);

        /// <summary>
        /// Devices are registered against an IPAddress. GetDeviceId and GetIPAddress below map in
        /// each direction. RegisterServerDevice takes no input and returns a Guid.
        /// </summary>
        bool RegisterDevice(Guid deviceId, IPAddress ipAddr);
        Guid RegisterServerDevice();
        bool RemoveRegisteredDevice(Guid deviceId);
        Guid AttachDevice(Guid deviceId, Guid locationId, bool createSessionIfNull);
        /// <summary>
        /// The business date comes before assignedUsers here, the reverse of the argument order in
        /// CreateUserSession.
        /// </summary>
        Guid AttachDeviceAndCreateSession(Guid deviceId, Guid locationId, NodaTime.LocalDate businessDate, ICollection<Guid> assignedUsers);
        bool DetachDevice(Guid deviceId);
        UserSession GetUserSessionByDeviceId(Guid deviceId);
        Guid GetLocationByDevice(Guid deviceId);
        Location GetUnassignedLocationByOrderType(OrderType orderType);
        IList<Guid> GetDevicesByLocation(Guid locationId);
        IList<LocationDevices> GetLocationDeviceList();
        Guid GetDeviceId(IPAddress ipAddr);
        IPAddress GetIPAddress(Guid deviceId);

        /// <summary>
        /// The item-lock pair takes the same session, device and item-id list.
        /// </summary>
        bool LockItemRequest(Guid sessionId, Guid deviceId, List<Guid> orderItemIds);

        bool ReleaseLockItemRequest(Guid sessionId, Guid deviceId, List<Guid> orderItemIds);

        /// <summary>
        /// broadcast is passed with the items; the submitted Check is returned.
        /// </summary>
        Check SubmitOrder(Guid sessionId, Guid deviceId, IList<OrderItem> items, bool broadcast);


        /// <summary>
        /// This follows the Try pattern: an implementation must assign check before every return,
        /// including a false one, because out parameters must be definitely assigned.
        /// </summary>
        bool TrySubmitOrder(Guid sessionId, Guid deviceId, OrderType type, string guestName, out Check check);
        bool CancelOrder(Guid sessionId, Guid deviceId);
        bool CancelOrder_Online(Guid sessionId);
        /// <summary>
        /// MoveOrderItemsToCheck further down has identical parameters but returns IEnumerable
        /// instead of IList.
        /// </summary>
        IList<OrderItem> MoveItemsToCheck(Guid sessionId, Guid deviceId, Guid checkId, List<Guid> purchasedItemIds);
        bool MoveSuspenseItems(Guid sessionId, Guid destinationSessionId, Guid deviceId);
        bool MoveDepositChecks(Guid sourceSessionId, Guid destinationSessionId, Guid deviceId);
        bool MoveCardOnFile(Guid sourceId, Guid targetId, Guid deviceId);
        IEnumerable<OrderItem> AddRefundItemsToCheck(Guid sessionId, Guid deviceId, Guid checkId, List<OrderItem> items);
        bool AddCourseToCheck(Guid sessionId, Guid deviceId, Guid checkId, MealCourse mealCourse);
        bool AddItemsToCheck(Guid sessionId, Guid deviceId, Guid checkId, List<OrderItem> items);

        IList<Check> GetChecksBySessionId(Guid sessionId);
        IList<Check> GetChecksByDeviceId(Guid deviceId);

        IList<Check> GetChecksByLocationId(Guid deviceId);

        /// <summary>
        /// includeTraining defaults to false.
        /// </summary>
        IEnumerable<UserSession> GetOpenUserSessions(bool includeTraining = false);
        /// <summary>
        /// A session can be matched by owner id or by any of the given integer team numbers.
        /// </summary>
        IEnumerable<UserSession> GetActiveUserSessionsByOwnerIdOrTeamNumbers(Guid userId, List<int> teamNumbers);

        IEnumerable<UserSession> GetActiveUserSessions();
        IEnumerable<User> GetUsersWithActiveSessions();
        IEnumerable<UserSession> GetActiveUserSessionsByAssignedId(Guid userId);

        Check GetMasterCheck(Guid sessionId);
        Check GetCheckById(Guid sessionId, Guid checkId);
        bool UpdateTaxForSession(Guid sessionId, Guid deviceId);

        /// <summary>
        /// Close takes the device and two flags. CloseSession takes quiet and isEODTriggered, the
        /// latter defaulting to false.
        /// </summary>
        bool Close(Guid sessionId, Guid deviceId, bool removeExternalSessions, bool finalizeWithBalanceDue);
        bool CloseSession(Guid sessionId, bool quiet, bool isEODTriggered = false);

        /// <summary>
        /// The three foreign-session methods share arguments. The first two return a Guid; the park
        /// variant returns bool.
        /// </summary>
        Guid AddForeignSession(UserSession userSession, OrderType orderType);
        Guid AddForeignSessionAttachToLocation(UserSession userSession, OrderType orderType);
        bool AddForeignSessionAndPark(UserSession userSession, OrderType orderType);
        /// <summary>
        /// Pre-orders are identified by an int id, while their sessions use a Guid.
        /// </summary>
        PreOrder MoveToPreOrder(Guid deviceId, UserSession session, String customerName, NodaTime.LocalDate newSessionBusinessDate);
        PreOrder AddSessionToPreOrder(UserSession session, Guid deviceId, string customerName);
        List<PreOrder> GetPreOrderByName(string customerName);
        PreOrder GetPreOrderById(int id);
        UserSession GetPreOrderSessionById(int id);
        UserSession GetPreOrderSessionBySessionId(Guid preOrderSessionId);
        List<UserSession> GetAllPreOrderSessions();
        List<PreOrder> GetAllPreOrders();
        List<PreOrder> GetAllPreOrdersByArea(Guid areaId);
        List<PreOrder> GetAllForeignPreOrders();
        /// <summary>
        /// CopyPreOrderToLocation2 takes the same arguments as CopyPreOrderToLocation but returns a
        /// MoveOrCopyPreOrderToLocationResponse instead of a Guid.
        /// </summary>
        Guid CopyPreOrderToLocation(Guid requestingDeviceId, Guid preOrderSessionId, Guid destinationLocationId);
        MoveOrCopyPreOrderToLocationResponse CopyPreOrderToLocation2(Guid requestingDeviceId, Guid preOrderSessionId, Guid destinationLocationId);
        Guid MovePreOrderToLocation(Guid requestingDeviceId, Guid preOrderSessionId, Guid destinationLocationId);
        bool MovePreOrderSessionToArchive(UserSession preOrderSession);
        /// <summary>
        /// A check can be added either as a built Check or from its id, order type and transaction
        /// type.
        /// </summary>
        bool AddCheck(Guid sessionId, Guid deviceId, Check check);
        bool AddCheck(Guid sessionId, Guid deviceId, Guid checkId, OrderType orderType, CheckTransactionType checkTransType);
        bool DeleteCheck(Guid sessionId, Guid deviceId, Guid checkId);

        void SaveSessionData();
        void SnapshotSession();

        bool SaveCreditCard(Guid sessionId, Guid deviceId, CreditCardFile creditCard);
        bool DeleteCreditCard(Guid sessionId, Guid deviceId, CreditCardFile creditCard);
        /// <summary>
        /// Reopening needs location, device and user ids, and returns the resulting UserSession.
        /// </summary>
        UserSession ReopenSession(Guid sessionId, Guid locationId, Guid deviceId, Guid userId);
        void SetOrderTransactionType(Guid sessionId, Guid deviceId, OrderTransactionType type);
        bool SetUserSessionHandling(Guid sessionId, UserSessionHandling sessionHandling);

        void SendPendingUpdateNotification(Guid deviceId, List<Guid> updates);

        /// <summary>
        /// The result is the items, not a bool as AddOrderItems returns.
        /// </summary>
        IEnumerable<OrderItem> AddSuspenseListItem(Guid sessionId, Guid deviceId, IEnumerable<OrderItem> additionalItems, bool bLockItems);
        IEnumerable<OrderItem> MoveOrderItemsToCheck(Guid sessionId, Guid deviceId, Guid checkId, List<Guid> purchasedItemIds);
        bool SetUserSessionOwners(Guid sessionId, Guid deviceId, IList<Guid> users);

        /// <summary>
        /// A single call assigns one integer team number to many sessions.
        /// </summary>
        void SetSessionsTeam(Guid deviceId, Guid userId, IEnumerable<Guid> sessionIds, int teamNumber);
        bool UpdateSessionOwners(Guid sessionId, Guid deviceId, IList<Guid> users);
        bool UpdateSessionOwnersOnParkedSession(Guid sessionId, Guid deviceId, IList<Guid> users);
        bool UpdateSessionOwnersByCheckId(Guid checkId, Guid deviceId, Guid userId);
        void UpdateSessionLocation(Guid sessionId, Guid deviceId, Guid locationId);
        bool SessionHasCustomer(Guid sessionId, Guid customerId);
        /// <summary>
        /// The business date is derived from a given session and returned as a NodaTime LocalDate.
        /// </summary>
        NodaTime.LocalDate GetBusinessDate(UserSession us);
        List<PaidOut> GetPaidOutsPriorToBusinessDayStartTime(DateTime currentBusinessDayStartDateTime);
        void LogSessionStoreStatistics(string message);
        /// <summary>
        /// IncreaseStockLevels and DecreaseStockLevels take the same item list. CheckStockLevel
        /// returns nothing, while GetItemsWithInsufficientStocks returns an
        /// ItemsWithInsufficientStocks for the same kind of input.
        /// </summary>
        void IncreaseStockLevels(List<OrderItem> orderItems);
        void DecreaseStockLevels(List<OrderItem> orderItems);
        void CheckStockLevel(List<OrderItem> addItems);
        ItemsWithInsufficientStocks GetItemsWithInsufficientStocks(List<OrderItem> addItems);


        RenrotecMessage CreateEmptyMessagePayloadForCustomerDisplay(Guid deviceId, RenrotecEvent renrotecEvent);
        void PublishMessage(RenrotecTopic t, RenrotecMessage renrotecMsg);
        List<Guid> GetCustomerDisplayDeviceIds(Guid deviceId);
        /// <summary>
        /// paymentAmount and tipAmount are decimals that default to 0.
        /// </summary>
        RenrotecMessage CreateSessionUpdatedMessageForCustomerDisplay(Guid deviceId, Guid locationId, Guid sessionId, RenrotecEvent renrotecEvent, string eventName = "", decimal paymentAmount = 0, decimal tipAmount = 0);
        bool PublishMessageForCustomerDisplay(Guid deviceId, string eventName, decimal paymentAmount = 0, decimal tipAmount = 0);


        void UpdateNSPayLink(Check check);
        /// <summary>
        /// The time is a DateTime, and the day part is looked up against a web-ordering menu and an
        /// area.
        /// </summary>
        Guid GetApplicableDayPartId(DateTime submitToKitchenTime, Guid webOrderingMenuId, Guid areaId);
    }
}
