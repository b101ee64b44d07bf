/*
 * Declares the WCF contract for an order service: each member marked OperationContract is a
 * remotely callable operation, and nearly all of them also carry WebInvoke, so they are reached by
 * HTTP POST with a wrapped request body and a JSON response. Most operations are scoped by a
 * session id and a device id and declare typed faults from Common.Exceptions, which lets a client
 * tell a detached device, a locked session, an invalid device or an invalid check apart from a
 * plain false result. Several operations exist side by side in numbered or renamed variants, and
 * overloads carry an explicit Name because one contract cannot publish two operations under the
 * same name. The few members without OperationContract must still be implemented, but WCF does not
 * expose them. The using aliases fix which namespace supplies OrderType, ExpediteReason,
 * MoveOrCopyPreOrderToLocationResponse and ProviderMenuItem, so these names resolve to one type
 * even though many namespaces are imported.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using Renrotec.CouponManagement.Contracts;
using Renrotec.DAL;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.DataCards.GiftCards;
using Renrotec.DAL.DTO.DataCards.Loyalty;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.Payments;
using Renrotec.DAL.DTO.PreOrder;
using Renrotec.OnlineOrderManagement;
using Renrotec.OnlineOrderManagement.Messages;
using Renrotec.OrderManagement;
using Renrotec.OrderManagement.Data;
using Renrotec.OrderManagement.Data.WebOrdering;
using Renrotec.ScheduleManagement;
using OrderType = Renrotec.DAL.DTO.OrderType;
using ExpediteReason = Renrotec.DAL.DTO.OrderItems.ExpediteReason;
using MoveOrCopyPreOrderToLocationResponse = Renrotec.DAL.Responses.MoveOrCopyPreOrderToLocationResponse;
using ProviderMenuItem = Renrotec.DAL.EntityFramework.ProviderMenuItem;

namespace Renrotec.WebServices
{
    /// <summary>
    /// ServiceContract sets no Name or Namespace, so WCF takes the contract name from the interface
    /// name and uses its default namespace; renaming the interface changes the contract that
    /// generated clients bind to.
    /// </summary>
    [ServiceContract]
    public interface IOrderService
    {
        /// <summary>
        /// Its request and response types are nested inside OrderService. Because the body style is
        /// WrappedRequest, the JSON body must be an object whose single member is named "request",
        /// since wrapped bodies name each member after its parameter.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        OrderService.WebOrderingResponseRendition FakeWebOrderingCall(OrderService.WebOrderingRequestRendition request);

        /// <summary>
        /// The body follows the same wrapping rule as the call above: an object with a "request"
        /// member holding a WebOrderingRequest. The WOAPIResponse comes back serialized as JSON.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        WOAPIResponse GetSiteData(WebOrderingRequest request);

        /// <summary>
        /// A single round trip carries a whole Check, the purchased item ids, the order type, the
        /// guest name, a submitToKitchen flag and an audit action. The groupBySeat default of false
        /// only helps C# callers; a wrapped JSON body that omits the member gets default(bool),
        /// which is also false, so both paths agree.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidCheckException))]
        AddCheckAndSubmitItemsWithComboCheckResponse AddCheckAndSubmitItemsWithComboCheck(Guid sessionId, Guid deviceId,
            Check check, List<Guid> purchasedItemIds, OrderType type, string guestName, Guid? userId,
            bool submitToKitchen, Renrotec.AuditLogManagement.AddItemsToCheckAction addItemsToCheckAction, bool groupBySeat = false);

        /// <summary>
        /// Sends a complete Check object, whereas CreateCheck sends only an id. Besides the bool
        /// result, the two declared fault types let an unattached device or an invalid check reach
        /// the client as typed faults.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidCheckException))]
        bool AddCheck(Guid sessionId, Guid deviceId, Check check);

        /// <summary>
        /// The caller supplies checkId instead of receiving one, so it knows the new check's key
        /// before the call returns; the result is only a bool.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidCheckException))]
        bool CreateCheck(Guid sessionId, Guid deviceId, Guid checkId);

        /// <summary>
        /// Overload of CreateCheck that adds an OrderType. Because an overload cannot share an
        /// operation name within one contract, it is published as CreateCheckEx, and JSON clients
        /// must post to that name.
        /// </summary>
        [OperationContract(Name = "CreateCheckEx")]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidCheckException))]
        bool CreateCheck(Guid sessionId, Guid deviceId, Guid checkId, OrderType type);

        /// <summary>
        /// This third overload adds a CheckTransactionType but has no OperationContract, so WCF
        /// does not publish it. Only code that holds an IOrderService reference directly can call
        /// it.
        /// </summary>
        bool CreateCheck(Guid sessionId, Guid deviceId, Guid checkId, OrderType orderType, CheckTransactionType checkType);

        /// <summary>
        /// Finds a check by the pair of integer transaction number and business date rather than by
        /// Guid. It needs no session or device, and no fault type is declared for it.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        Check GetCheck(int transactionId, DateTime businessDate);

        /// <summary>
        /// Returns the checks for one business date as a JSON array. With WCF's JSON serializer,
        /// the DateTime argument travels in its "/Date(...)/" form, so clients must send dates in
        /// that shape.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        List<Check> GetChecksByBusinessDate(DateTime businessDate);

        /// <summary>
        /// The balance comes back as a decimal, located by session and check id; no device id is
        /// needed, and no faults are declared.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        decimal GetCheckBalanceDue(Guid sessionId, Guid checkId);

        /// <summary>
        /// Has no parameters, so the wrapped request body is just an empty JSON object.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        List<Check> GetOpenChecks();

        /// <summary>
        /// Deletion is scoped by session, device and check, and declares the same two typed faults
        /// as the other check mutations.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidCheckException))]
        bool DeleteCheck(Guid sessionId, Guid deviceId, Guid checkId);

        /// <summary>
        /// Divides one purchased item into a left and a right quantity, both floats, so fractional
        /// quantities can be sent. It returns the resulting order items rather than a flag, and it
        /// declares RenrotecInvalidOrderOperationException as a third fault type. userId is
        /// nullable, so JSON null is accepted.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidCheckException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidOrderOperationException))]
        List<OrderItem> SplitCheckItem(Guid sessionId, Guid deviceId, Guid checkId, Guid purchasedItemId,
                                        float leftQuantity, float rightQuantity, Guid? userId);

        /// <summary>
        /// Batch form of SplitCheckItem: each SplitOrderItemRequest carries an item with its
        /// counts. It declares the same three fault types and also returns order items.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidCheckException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidOrderOperationException))]
        List<OrderItem> SplitCheckItems(Guid sessionId, Guid deviceId, Guid checkId, List<SplitOrderItemRequest> itemsWithCounts, Guid? userId);

        /// <summary>
        /// Adds purchased items by id to an existing check and returns a list of
        /// AddCheckOrderItemResponse. The audit action type is written fully qualified from
        /// Renrotec.AuditLogManagement, whose namespace is not among the using directives.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidCheckException))]
        List<AddCheckOrderItemResponse> AddItemsToCheckAndSubmit(Guid sessionId, Guid deviceId, Guid checkId,
            List<Guid> purchasedItemIds, OrderType type, string guestName, Guid? userId,
            bool submitToKitchen, Renrotec.AuditLogManagement.AddItemsToCheckAction addItemsToCheckAction);

        /// <summary>
        /// Overload published as AddItemsToCheckAndSubmit2. It replaces the audit action with a
        /// KitchenPriority placed between type and guestName. Wrapped JSON binds arguments by
        /// member name, so parameter position only matters to C# callers.
        /// </summary>
        [OperationContract(Name = "AddItemsToCheckAndSubmit2")]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidCheckException))]
        List<AddCheckOrderItemResponse> AddItemsToCheckAndSubmit(Guid sessionId, Guid deviceId, Guid checkId,
            List<Guid> purchasedItemIds, OrderType type, KitchenPriority priority, string guestName, Guid? userId,
            bool submitToKitchen);

        /// <summary>
        /// The explicit Name equals the method name, so the published operation name is the same as
        /// it would be without it.
        /// </summary>
        [OperationContract(Name = "AddCourseToCheck")]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidCheckException))]
        bool AddCourseToCheck(Guid sessionId, Guid deviceId, Guid checkId, Guid? userId, MealCourse mealCourse);

        /// <summary>
        /// Takes the same parameters as the first AddItemsToCheckAndSubmit but returns a single
        /// AddCheckOrderItemsResponse instead of a list. Its different method name means it needs
        /// no explicit Name.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidCheckException))]
        AddCheckOrderItemsResponse AddItemsToCheckAndSubmit3(Guid sessionId, Guid deviceId, Guid checkId,
            List<Guid> purchasedItemIds, OrderType type, string guestName, Guid? userId,
            bool submitToKitchen, Renrotec.AuditLogManagement.AddItemsToCheckAction addItemsToCheckAction);

        /// <summary>
        /// Carries WebInvoke and FaultContract but no OperationContract. WCF builds the contract
        /// only from OperationContract members, so this method is not published, and its attributes
        /// do not affect the wire.
        /// </summary>
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidCheckException))]
        List<AddCheckOrderItemResponse> AddOrderItemToCheck(Guid sessionId, Guid deviceId, Guid checkId, Guid? userId, OrderItem orderItem, bool sendToKitchen);

        /// <summary>
        /// Returns a Task, which WCF handles as the task-based asynchronous pattern: the response
        /// body is the list produced when the task completes, not a Task wrapper, and the service
        /// thread is not held while it awaits.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidCheckException))]
        System.Threading.Tasks.Task<List<GiftCardTransactionResponse>> AddGiftCardItemsToCheckAndActivate(Guid sessionId, Guid deviceId, Guid checkId, List<OrderItem> items, Guid? userId);

        /// <summary>
        /// Single-item gift card call, also task-based, that returns one
        /// GiftCardTransactionResponse rather than a list.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidCheckException))]
        System.Threading.Tasks.Task<GiftCardTransactionResponse> AddGiftCardItemToCheckAndReload(Guid sessionId, Guid deviceId, Guid checkId, OrderItem item, Guid? userId);

        /// <summary>
        /// Has exactly the same signature as AddGiftCardItemToCheckAndReload; on the wire only the
        /// operation name tells cashout and reload apart.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidCheckException))]
        System.Threading.Tasks.Task<GiftCardTransactionResponse> AddGiftCardItemToCheckAndCashout(Guid sessionId, Guid deviceId, Guid checkId, OrderItem item, Guid? userId);

        /// <summary>
        /// Adds one deposit item and reports a bool, with the same device and check fault types as
        /// the other check item calls.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidCheckException))]
        bool AddDepositItemToCheck(Guid sessionId, Guid deviceId, Guid checkId, OrderItem item, Guid? userId);

        /// <summary>
        /// Takes the same parameters as AddDepositItemToCheck, so only the operation name selects a
        /// refund.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidCheckException))]
        bool AddDepositRefundItemToCheck(Guid sessionId, Guid deviceId, Guid checkId, OrderItem item, Guid? userId);

        /// <summary>
        /// The Data prefix on the response type is resolved through the enclosing namespaces, not
        /// through the using directives, because using directives import types but not nested
        /// namespaces.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidCheckException))]
        Data.AddRefundItemsToCheckResponse AddRefundItemToCheck(Guid sessionId, Guid deviceId, Guid checkId, OrderItem item, Guid? userId);

        /// <summary>
        /// Batch counterpart of AddRefundItemToCheck; it returns a list of the same Data response
        /// type.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidCheckException))]
        List<Data.AddRefundItemsToCheckResponse> AddRefundItemsToCheck(Guid sessionId, Guid deviceId, Guid checkId, List<OrderItem> items, Guid? userId);

        /// <summary>
        /// Changes the guest name on one check. The bool and the two declared faults are the only
        /// outcome signals.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidCheckException))]
        bool UpdateCheckGuestName(Guid sessionId, Guid deviceId, Guid checkId, string guestName);

        /// <summary>
        /// Takes no check id, so it is scoped by session and device alone. Being void, the HTTP
        /// response has no body, and only the absence of a fault signals success.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidCheckException))]
        void UpdateGuestIdentifier(Guid sessionId, Guid deviceId, string identifier, string phoneNumber);

        /// <summary>
        /// PaymentSplitType is an enum, and WCF's JSON serializer sends enum values as their
        /// underlying numbers rather than as names.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidCheckException))]
        bool UpdateSplitPaymentMethod(Guid sessionId, Guid deviceId, Guid checkId, PaymentSplitType splitType);

        /// <summary>
        /// The FaultContract attributes are listed in a different order than on neighbouring calls;
        /// their order has no effect on the contract.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidCheckException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecDeviceNotAttachedException))]
        bool SubmitCheck(Guid sessionId, Guid deviceId, Guid checkId);

        /// <summary>
        /// Works on several checks at once and takes no device id, so it declares only the
        /// invalid-check fault; it returns the checks rather than a flag.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidCheckException))]
        List<Check> OrganizeCheckItemsBySeat(Guid sessionId, List<Guid> checkIds);

        /// <summary>
        /// Applies one memo string to each check id in the list and returns a list of
        /// UpdateCheckMemoResponse.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidCheckException))]
        List<UpdateCheckMemoResponse> UpdateCheckMemo(Guid sessionId, Guid deviceId, List<Guid> checks, string memo);

        /// <summary>
        /// The memo is attached at session level: no check id is passed, only session and device.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidCheckException))]
        bool UpdateSessionMemo(Guid sessionId, Guid deviceId, string memo);

        /// <summary>
        /// Returns a Guid rather than a bool. The setSessionStateParked flag travels with the
        /// request as a plain bool.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidCheckException))]
        Guid ParkSession(Guid sessionId, Guid deviceId, bool setSessionStateParked);

        /// <summary>
        /// Unparking names a location and an owner in addition to session and device. The
        /// task-based signature returns the resulting Guid once the work completes.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidCheckException))]
        System.Threading.Tasks.Task<Guid> UnparkSession(Guid sessionId, Guid deviceId, Guid locationId, Guid ownerId);

        /// <summary>
        /// Same parameters as UnparkSession but returns a Data.UnparkSessionResponse. Both are
        /// published, so clients that expect the bare Guid keep working.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidCheckException))]
        System.Threading.Tasks.Task<Data.UnparkSessionResponse> UnparkSession2(Guid sessionId, Guid deviceId, Guid locationId, Guid ownerId);

        /// <summary>
        /// seatNumber and doNotValidate have defaults of 0 and false. A JSON body that omits them
        /// gets default(int) and default(bool), which are the same values, so HTTP and C# callers
        /// see the same behaviour.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidCheckException))]
        bool CreateComboWithOrderItemsAndAddToCheck(Guid sessionId, Guid deviceId, Guid checkId, Guid dayPartId, Guid comboId, List<Guid> orderItemIds, Guid? userId, int seatNumber = 0, bool doNotValidate = false);

        /// <summary>
        /// Ungroups a combo identified by its order item id within a specific check.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidCheckException))]
        bool UngroupCombo(Guid sessionId, Guid deviceId, Guid checkId, Guid orderItemId);

        /// <summary>
        /// Unlike UngroupCombo, it takes no check id; the session and the order item id alone
        /// identify the combo.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidCheckException))]
        bool UngroupUnsentCombo(Guid sessionId, Guid deviceId, Guid orderItemId);

        /// <summary>
        /// The groupBySeat default of false matches what an omitted JSON member deserializes to.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidCheckException))]
        List<AvailableCombo> GetAvailableCombos(Guid sessionId, Guid deviceId, Guid checkId, bool groupBySeat = false);

        /// <summary>
        /// Same parameters and faults as GetAvailableCombos; only the operation name selects the
        /// bypass behaviour.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidCheckException))]
        List<AvailableCombo> GetAvailableCombosWithBypass(Guid sessionId, Guid deviceId, Guid checkId, bool groupBySeat = false);

        /// <summary>
        /// The barcode arrives as a string, and a single AvailableCombo is returned rather than a
        /// list.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidCheckException))]
        AvailableCombo GetAvailableComboFromBarcode(Guid sessionId, Guid deviceId, Guid checkId, string comboMenuBarCode);

        /// <summary>
        /// Lists the programs available for one check, scoped by session and device, with the usual
        /// device and check faults.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidCheckException))]
        List<AvailableProgram> GetAvailablePrograms(Guid sessionId, Guid deviceId, Guid checkId);

        /// <summary>
        /// Same signature as GetAvailablePrograms, published as a separate operation name.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidCheckException))]
        List<AvailableProgram> GetAvailableProgramsWithCombo(Guid sessionId, Guid deviceId, Guid checkId);

        /// <summary>
        /// Takes no parameters at all and is not scoped by session. It still declares the
        /// device-not-attached fault.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecDeviceNotAttachedException))]
        List<ExpediteReason> GetExpediteReasonList();

        /// <summary>
        /// Needs only the expedited item ids. Compare ExpediteOrderItem, which also requires a user
        /// and a reason.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecDeviceNotAttachedException))]
        List<Data.ExpediteOrderItemResponse> UnExpediteOrderItem(Guid sessionId, Guid deviceId, List<Guid> expeditedItems);

        /// <summary>
        /// userId and expediteReasonId are non-nullable Guids here, so JSON null cannot be sent for
        /// them; a missing member deserializes to Guid.Empty.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecDeviceNotAttachedException))]
        List<Data.ExpediteOrderItemResponse> ExpediteOrderItem(Guid sessionId, Guid deviceId, List<Guid> expeditedItems, Guid userId, Guid expediteReasonId);

        /// <summary>
        /// Cancels using only the session and device; no order id is passed.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecDeviceNotAttachedException))]
        bool CancelOrder(Guid sessionId, Guid deviceId);

        /// <summary>
        /// The Obsolete message on SubmitPreOrder points callers to this call, with the order type
        /// chosen through the type argument.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecDeviceNotAttachedException))]
        bool SubmitOrder(Guid sessionId, Guid deviceId, OrderType type, string guestName);

        /// <summary>
        /// Submits the Pre order.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="deviceId">The device id.</param>
        /// <param name="customerName">Name of the customer.</param>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecDeviceNotAttachedException))]
        [Obsolete("Use SubmitOrder(Type=PreOrder")]
        PreOrder SubmitPreOrder(Guid sessionId, Guid deviceId, string customerName, Guid languageId);

        /// <summary>
        /// Declares session-locked and invalid-device faults in addition to device-not-attached,
        /// and returns the added items as OrderItem objects.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecSessionLockedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidDeviceException))]
        List<OrderItem> AddItems(Guid sessionId, Guid deviceId, List<OrderItem> addItems);

        /// <summary>
        /// Same inputs as AddItems but returns one AddItemsResponse wrapper instead of a bare list.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecSessionLockedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidDeviceException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecDeviceNotAttachedException))]
        AddItemsResponse AddItems2(Guid sessionId, Guid deviceId, List<OrderItem> addItems);

        /// <summary>
        /// Takes no device id: the combo item, the day part and the child items are enough.
        /// doNotValidate has no default, but an omitted JSON member still deserializes to false.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecSessionLockedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidDeviceException))]
        List<OrderItem> AddComboItems(Guid sessionId, OrderItem comboItem, Guid dayPartId, List<OrderItem> items, bool doNotValidate);

        /// <summary>
        /// Same parameter list as AddComboItems, published under its own name for updating an
        /// existing combo.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecSessionLockedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidDeviceException))]
        List<OrderItem> UpdateComboItems(Guid sessionId, OrderItem comboItem, Guid dayPartId, List<OrderItem> items, bool doNotValidate);

        /// <summary>
        /// Removes items by Guid and reports only a bool alongside the three declared fault types.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecSessionLockedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidDeviceException))]
        bool RemoveItems(Guid sessionId, Guid deviceId, List<Guid> removeItems);

        /// <summary>
        /// Same inputs as RemoveItems but returns a RemoveItemsResponse object instead of a bool.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecSessionLockedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidDeviceException))]
        RemoveItemsResponse RemoveItems2(Guid sessionId, Guid deviceId, List<Guid> removeItems);

        /// <summary>
        /// Sends the entire Order object in the body rather than individual items.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecSessionLockedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidDeviceException))]
        bool UpdateOrder(Guid sessionId, Guid deviceId, Order order);

        /// <summary>
        /// The lockItems flag travels with the item list. One UpdateOrderItemResponse list is
        /// returned for the batch.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidDeviceException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecSessionLockedException))]
        List<UpdateOrderItemResponse> UpdateOrderItems(Guid sessionId, Guid deviceId, List<OrderItem> order, bool lockItems);

        /// <summary>
        /// Same inputs as UpdateOrderItems, returning a single UpdateOrderItemsResponse wrapper.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecSessionLockedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidDeviceException))]
        UpdateOrderItemsResponse UpdateOrderItems2(Guid sessionId, Guid deviceId, List<OrderItem> order, bool lockItems);

        /// <summary>
        /// Same signature and return type as UpdateOrderItems, published under a distinct operation
        /// name.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidDeviceException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecSessionLockedException))]
        List<UpdateOrderItemResponse> UpdateOrderItemProperties(Guid sessionId, Guid deviceId, List<OrderItem> order, bool lockItems);

        /// <summary>
        /// Scoped to one check and takes no lockItems flag, unlike the session-level update calls.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecSessionLockedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidDeviceException))]
        List<UpdateOrderItemResponse> UpdateCheckOrderItems(Guid sessionId, Guid deviceId, Guid checkId, List<OrderItem> order);

        /// <summary>
        /// Declares no fault types at all. Items are identified by Guid and moved to the given
        /// OrderType.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        List<UpdateOrderItemResponse> UpdateCheckItemOrderType(Guid sessionId, Guid deviceId, Guid checkId,
            List<Guid> items, OrderType type);

        /// <summary>
        /// Returns a list, so a name lookup can yield zero, one or several pre-orders.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecSessionLockedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidDeviceException))]
        List<PreOrder> GetPreOrderByName(Guid sessionId, Guid deviceId, string customerName);

        /// <summary>
        /// Looks a pre-order up by integer id and returns a single PreOrder.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecSessionLockedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidDeviceException))]
        PreOrder GetPreOrderById(Guid sessionId, Guid deviceId, int id);

        /// <summary>
        /// Printing takes a languageId in addition to the pre-order id.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecSessionLockedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidDeviceException))]
        bool PrintPreOrderById(Guid sessionId, Guid deviceId, int id, Guid languageId);

        /// <summary>
        /// deviceId comes before sessionId here, the reverse of most calls. Wrapped JSON binds by
        /// member name, so only C# callers are affected by the order.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecSessionLockedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidDeviceException))]
        Guid MovePreOrderToLocation(Guid deviceId, Guid sessionId, Guid destinationLocationId);

        /// <summary>
        /// Returns the DAL.Responses type chosen by the using alias at the top, not any same-named
        /// type from the other imported namespaces.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidDeviceException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecSessionLockedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecDeviceNotAttachedException))]
        MoveOrCopyPreOrderToLocationResponse MovePreOrderToLocation2(Guid deviceId, Guid sessionId, Guid destinationLocationId);

        /// <summary>
        /// Declares RenrotecInvalidSessionException along with the session, device and attachment
        /// faults, and returns a response type named for recalculation.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidSessionException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecSessionLockedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidDeviceException))]
        AddOrderItemAdjustmentRecalculationResponse AddOrderItemAdjustmentWithRecalculation(Guid sessionId, Guid deviceId, OrderAdjustment adjustment);

        /// <summary>
        /// Same inputs and fault set as the recalculation variant, but returns the plain
        /// AddOrderItemAdjustmentResponse.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidDeviceException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecSessionLockedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidSessionException))]
        AddOrderItemAdjustmentResponse AddOrderItemAdjustment(Guid sessionId, Guid deviceId, OrderAdjustment adjustment);

        /// <summary>
        /// Applies one adjustment to a check together with a list of order item ids.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidDeviceException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecSessionLockedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidSessionException))]
        AddCheckAdjustmentResponse AddCheckAdjustment(Guid sessionId, Guid deviceId, Guid checkId, List<Guid> orderItemIds, OrderAdjustment adjustment);

        /// <summary>
        /// Same inputs as AddCheckAdjustment, returning AddCheckAdjustmentResponse2.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidSessionException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecSessionLockedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidDeviceException))]
        AddCheckAdjustmentResponse2 AddCheckAdjustment2(Guid sessionId, Guid deviceId, Guid checkId, List<Guid> orderItemIds, OrderAdjustment adjustment);

        /// <summary>
        /// Parameters are ordered deviceId, userId, sessionId; clients that post JSON must use
        /// these member names, whatever their order.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidSessionException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecSessionLockedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidDeviceException))]
        bool UpdateCheckAdjustmentMemo(Guid deviceId, Guid userId, Guid sessionId, Guid checkId, Guid adjustmentId, string memo);

        /// <summary>
        /// checkId is a nullable Guid placed last. A JSON body may send null or omit it, and an
        /// omitted member deserializes to null.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidDeviceException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecSessionLockedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidSessionException))]
        bool UpdateOrderItemAdjustmentMemo(Guid deviceId, Guid userId, Guid sessionId, Guid orderItemId, Guid adjustmentId, string memo, Guid? checkId);

        /// <summary>
        /// The list parameter is named adjustment in the singular, so the JSON member must be
        /// "adjustment" even though it holds several adjustments.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecSessionLockedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidDeviceException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidSessionException))]
        List<AddOrderItemAdjustmentResponse> AddOrderItemAdjustments(Guid sessionId, Guid deviceId, List<OrderAdjustment> adjustment);

        /// <summary>
        /// Also expects the list under the JSON member name "adjustment", and returns a single
        /// recalculation response for the whole batch.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidSessionException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecSessionLockedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidDeviceException))]
        AddOrderItemAdjustmentRecalculationResponse AddOrderItemAdjustmentsWithRecalculation(Guid sessionId, Guid deviceId, List<OrderAdjustment> adjustment);

        /// <summary>
        /// Task-based removal of one adjustment that returns a list of
        /// Data.RemoveOrderItemAdjustmentResponse.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidDeviceException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecSessionLockedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidSessionException))]
        System.Threading.Tasks.Task<List<Data.RemoveOrderItemAdjustmentResponse>> RemoveOrderItemAdjustment(Guid sessionId, Guid deviceId, OrderAdjustment adjustment);

        /// <summary>
        /// Same inputs as RemoveOrderItemAdjustment, returning a single recalculation response.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidSessionException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecSessionLockedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidDeviceException))]
        System.Threading.Tasks.Task<Data.RemoveOrderItemAdjustmentRecalculationResponse> RemoveOrderItemAdjustmentRecalculation(Guid sessionId, Guid deviceId, OrderAdjustment adjustment);

        /// <summary>
        /// Declares object as its task result and no fault types. The serializer gets no shape from
        /// the declared type, so whatever runtime type is returned must be one it knows.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        System.Threading.Tasks.Task<object> RemoveCheckAdjustment(Guid sessionId, Guid deviceId, Guid checkId, Guid checkAdjustmentId);

        /// <summary>
        /// Adds RenrotecInvalidAdjustmentTransaction to the fault set. Its list parameter is named
        /// adjustments, plural, unlike the add calls.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidAdjustmentTransaction))]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidDeviceException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecSessionLockedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidSessionException))]
        System.Threading.Tasks.Task<List<Data.RemoveOrderItemAdjustmentResponse>> RemoveOrderItemAdjustments(Guid sessionId, Guid deviceId, List<OrderAdjustment> adjustments);

        /// <summary>
        /// Batch removal with the same five fault types as RemoveOrderItemAdjustments, returning
        /// one recalculation response.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidAdjustmentTransaction))]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidDeviceException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecSessionLockedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidSessionException))]
        System.Threading.Tasks.Task<Data.RemoveOrderItemAdjustmentRecalculationResponse> RemoveOrderItemAdjustmentsRecalculation(Guid sessionId, Guid deviceId, List<OrderAdjustment> adjustments);

        /// <summary>
        /// Identifies the loyalty card by a PaymentCard object rather than a card number string;
        /// the amount is a decimal, and no faults are declared.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        LoyaltyTransactionResponse AddRewardByEncryptedTrackData(Guid sessionId, Guid userId, Guid deviceId, Guid programId, PaymentCard paymentCard, decimal amount);

        /// <summary>
        /// Same as AddRewardByEncryptedTrackData except that the card is given as a plain card
        /// number string.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        LoyaltyTransactionResponse AddReward(Guid sessionId, Guid userId, Guid deviceId, Guid programId,
            string cardNumber, decimal amount);

        /// <summary>
        /// Drops sessionId from AddRewardByEncryptedTrackData, so a reward can be added without a
        /// session.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        LoyaltyTransactionResponse AddRewardByEncryptedTrackData2(Guid userId, Guid deviceId, Guid programId, PaymentCard paymentCard, decimal amount);

        /// <summary>
        /// Card-number form of the session-less reward call.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        LoyaltyTransactionResponse AddReward2(Guid userId, Guid deviceId, Guid programId,
            string cardNumber, decimal amount);

        /// <summary>
        /// Needs only user, device and coupon code; no session or check is involved.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        CouponUsage ValidateCouponUsage(Guid userId, Guid deviceId, string couponCode);

        /// <summary>
        /// One of six redeem calls. The order item forms take a list of adjustments plus an isCombo
        /// flag, and the check forms take one adjustment; each identifies the program holder by
        /// customer id, card number or coupon id.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        RedeemProgramAdjustmentResponse RedeemOrderItemProgramAdjustmentByCustomerId(Guid sessionId, Guid userId, Guid deviceId, List<OrderAdjustment> adjustments, Guid customerId, bool isCombo);

        /// <summary>
        /// Check-level redemption by customer id, taking a single adjustment and no isCombo flag.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        RedeemProgramAdjustmentResponse RedeemCheckProgramAdjustmentByCustomerId(Guid sessionId, Guid userId, Guid deviceId, OrderAdjustment adjustment, Guid customerId);

        /// <summary>
        /// Order item redemption keyed by card number string instead of customer id.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        RedeemProgramAdjustmentResponse RedeemOrderItemProgramAdjustmentByCardNumber(Guid sessionId, Guid userId, Guid deviceId, List<OrderAdjustment> adjustments, string cardNumber, bool isCombo);

        /// <summary>
        /// Check-level redemption keyed by card number string.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        RedeemProgramAdjustmentResponse RedeemCheckProgramAdjustmentByCardNumber(Guid sessionId, Guid userId, Guid deviceId, OrderAdjustment adjustment, string cardNumber);

        /// <summary>
        /// Order item redemption keyed by integer coupon id; it has no isCombo flag, unlike the
        /// other two order item forms.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        RedeemProgramAdjustmentResponse RedeemOrderItemProgramAdjustmentForCoupon(Guid sessionId, Guid userId, Guid deviceId, List<OrderAdjustment> adjustments, int couponId);

        /// <summary>
        /// Check-level redemption keyed by integer coupon id.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        RedeemProgramAdjustmentResponse RedeemCheckProgramAdjustmentForCoupon(Guid sessionId, Guid userId, Guid deviceId, OrderAdjustment adjustment, int couponId);

        /// <summary>
        /// Takes only a session id and returns nothing; the invalid-site fault is the only declared
        /// failure signal.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidSiteException))]
        void SubmitScheduledOrderToKitchen(Guid sessionId);

        /// <summary>
        /// Takes the proposed pickup time and answers with a bool; only the invalid-device fault is
        /// declared.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidDeviceException))]
        bool CheckOrderTimeAvailability(Guid sessionId, Guid deviceId, DateTime newPickUpTime);

        /// <summary>
        /// Void call that sets an OrderTransactionType on the session; the enum travels as its
        /// numeric value in JSON.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidDeviceException))]
        void SetSuspenseListOrderTransactionType(Guid sessionId, Guid deviceId, OrderTransactionType type);

        /// <summary>
        /// Obsolete produces a compile-time warning only for C# callers; the operation stays
        /// published and callable over HTTP.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [Obsolete("Please use ProcessCoupon2 instead, which optionally accepts expired coupon when CyvoFen Offer Service is in use.")]
        System.Threading.Tasks.Task<ProcessCouponResponse> ProcessCoupon(Guid deviceId, Guid userId, Guid sessionId, string couponCode, Guid dayPartId, Guid? checkId, bool groupBySeat = false);

        /// <summary>
        /// Adds acceptExpiredCoupon with a default of false. An omitted JSON member also yields
        /// false, so expired coupons are refused unless the flag is sent as true.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        System.Threading.Tasks.Task<ProcessCouponResponse> ProcessCoupon2(Guid deviceId, Guid userId, Guid sessionId, string couponCode, Guid dayPartId, Guid? checkId, bool groupBySeat = false, bool acceptExpiredCoupon = false);

        /// <summary>
        /// Takes one request object, so the wrapped body is an object with a single
        /// "processCouponRequest" member.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        System.Threading.Tasks.Task<ProcessCouponResponse> ProcessCoupon3(ProcessCouponRequest processCouponRequest);

        /// <summary>
        /// offerId is a nullable long, so JSON null or an omitted member leaves it null, while
        /// couponId is a required int.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        System.Threading.Tasks.Task<ProcessCouponResponse> AddOrderItemAdjustmentForCoupon(Guid deviceId, Guid sessionId, Guid adjustmentReasonId, Guid checkId, int couponId, long? offerId, string couponCode, Guid orderItemId );

        /// <summary>
        /// Redeems the program for coupon.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        ProcessCouponResponse RedeemProgramForCoupon(Guid deviceId, Guid sessionId, Guid userId, Guid checkId,
            Guid dayPartId, int couponId, string couponCode, Guid programId, Guid adjustmentReasonId, bool groupBySeat = false);

        /// <summary>
        /// Returns a Guid and declares the invalid-session fault along with the device faults.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidSessionException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidDeviceException))]
        Guid FinalizeAdvanceOrder(Guid sessionId, Guid deviceId, string guestName);

        /// <summary>
        /// Returns advance orders in a business date range for one device; no session is needed.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidDeviceException))]
        List<ScheduledOrderDetail> GetAdvanceOrderDetails(Guid deviceId, DateTime businessStartDate, DateTime businessEndDate);

        /// <summary>
        /// Task-based lookup by integer transaction id that yields a Guid.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidDeviceException))]
        System.Threading.Tasks.Task<Guid> RetrieveAdvanceOrderByTransactionId(Guid deviceId, int transactionId);

        /// <summary>
        /// Same lookup keyed by session id; the task yields a Guid.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidDeviceException))]
        System.Threading.Tasks.Task<Guid> RetrieveAdvanceOrderBySessionId(Guid deviceId, Guid sessionId);

        /// <summary>
        /// Same inputs as RetrieveAdvanceOrderBySessionId, returning a Data response object instead
        /// of a bare Guid.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidDeviceException))]
        System.Threading.Tasks.Task<Data.RetrieveAdvanceOrderBySessionIdResponse> RetrieveAdvanceOrderBySessionId2(Guid deviceId, Guid sessionId);

        /// <summary>
        /// The session parameter is named session, not sessionId, so the JSON body must use the
        /// member name "session".
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidDeviceException))]
        System.Threading.Tasks.Task<Guid> AbandonOrder(Guid session, Guid deviceId);

        /// <summary>
        /// Locks a set of order items within a session. RenrotecOrderItemsLockedException is
        /// declared so that a conflicting lock can arrive as a typed fault.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidDeviceException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecSessionLockedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecOrderItemsLockedException))]
        bool RequestItemLock(Guid sessionId, Guid deviceId, List<Guid> orderItemIds);

        /// <summary>
        /// Releases item locks, with the same four fault types as RequestItemLock.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecOrderItemsLockedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidDeviceException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecSessionLockedException))]
        bool RescindItemLock(Guid sessionId, Guid deviceId, List<Guid> orderItemIds);

        /// <summary>
        /// Locks a whole order by its Guid instead of listing its items.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecSessionLockedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecOrderItemsLockedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidDeviceException))]
        bool RequestOrderLock(Guid sessionId, Guid deviceId, Guid orderId);

        /// <summary>
        /// Releases an order lock, with the same fault set as RequestOrderLock.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidDeviceException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecSessionLockedException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecOrderItemsLockedException))]
        bool RescindOrderLock(Guid sessionId, Guid deviceId, Guid orderId);

        /// <summary>
        /// Scoped only by device, with no session or date range; no faults are declared.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        List<ScheduledOrderDetail> GetScheduledOrderDetails(Guid deviceId);

        /// <summary>
        /// Takes no device id: a session and a pickup time are enough to schedule the order.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        bool SubmitTakeOutSessionToSchedule(Guid sessionId, DateTime pickupTime);

        /// <summary>
        /// Sets the pickup time and returns a PickupResponse rather than a bool.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        PickupResponse SetScheduledOrderTime(Guid sessionId, Guid deviceId, DateTime newPickUpTime);

        /// <summary>
        /// Same inputs and return type as SetScheduledOrderTime, published under its own name.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        PickupResponse UpdateScheduledOrderTime(Guid sessionId, Guid deviceId, DateTime newPickUpTime);

        /// <summary>
        /// Pause, resume and cancel of a scheduled order all take only session and device and
        /// return a bool.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        bool PauseScheduledOrder(Guid sessionId, Guid deviceId);

        /// <summary>
        /// Counterpart of PauseScheduledOrder with an identical signature.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        bool ResumeScheduledOrder(Guid sessionId, Guid deviceId);

        /// <summary>
        /// Same signature as pause and resume; only the operation name selects cancellation.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        bool CancelScheduledOrder(Guid sessionId, Guid deviceId);

        /// <summary>
        /// The _Online calls address sessions by remote or site ids instead of a device id; this
        /// one maps a remote session and site to a local integer transaction number.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        int GetLocalTransactionNumber_Online(Guid remoteSessionId, Guid remoteSiteId);

        /// <summary>
        /// Returns StatusTypes from OnlineOrderManagement, imported through the using directives,
        /// instead of a bool.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        StatusTypes SubmitPreOrder_Online(Guid sessionId, Guid siteId);

        /// <summary>
        /// Like SubmitPreOrder_Online, but also carries the pickup time.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        StatusTypes SubmitTakeOutOrder_Online(Guid sessionId, Guid siteId, DateTime pickupTime);

        /// <summary>
        /// Adds items by session alone; no device id or fault types are declared.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        bool AddItems_Online(Guid sessionId, List<OrderItem> orderItems);

        /// <summary>
        /// Unlike AddItems_Online, it takes a device id in addition to the session.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        bool UpdateOrderItems_Online(Guid sessionId, Guid deviceId, List<OrderItem> orderItems);

        /// <summary>
        /// Fetches a single order item by Guid within a session.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        OrderItem GetOrderItem_Online(Guid sessionId, Guid deviceId, Guid orderItemId);

        /// <summary>
        /// Returns the resulting Check after removal rather than a flag.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        Check RemoveItems_Online(Guid sessionId, List<Guid> orderItems);

        /// <summary>
        /// Declares only the invalid-site fault, and associates a customer by Guid.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidSiteException))]
        bool AssociateCustomerToSession_Online(Guid sessionId, Guid customerId);
        
        /// <summary>
        /// Inverse of AssociateCustomerToSession_Online, with the same parameters and fault.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidSiteException))]
        bool DisassociateCustomerFromSession_Online(Guid sessionId, Guid customerId);

        /// <summary>
        /// Parameter order is sessionId, checkId, deviceId, unlike most calls, but JSON binds by
        /// name. Returns one CheckGratuityResponse for the added gratuity.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        CheckGratuityResponse AddCheckGratuity(Guid sessionId, Guid checkId, Guid deviceId, Guid gratuityId, decimal amount);

        /// <summary>
        /// Returns a list of CheckGratuityResponse for the check; no gratuity id is passed.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        List<CheckGratuityResponse> GetUpdatedCheckGratuity(Guid sessionId, Guid checkId, Guid deviceId);

        /// <summary>
        /// Removes one gratuity by its id and returns the remaining gratuity responses as a list.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        List<CheckGratuityResponse> RemoveCheckGratuity(Guid sessionId, Guid checkId, Guid deviceId, Guid checkGratuityId);

        /// <summary>
        /// Published weight query that returns a bare decimal.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        decimal GetNetWeight(Guid sessionId, Guid deviceId, Guid menuItemId);

        /// <summary>
        /// Returns a richer Weight but has no OperationContract, so only direct callers of the
        /// interface can use it; over HTTP only GetNetWeight is available.
        /// </summary>
        Weight GetScaleNetWeight(Guid sessionId, Guid deviceId, Guid menuItemId);

        /// <summary>
        /// doNotValidate has no default here, so an omitted JSON member deserializes to false.
        /// Three fault types are declared: session, device and check.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidSessionException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidDeviceException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidCheckException))]
        bool ValidateAllAdjustments(Guid sessionId, Guid deviceId, Guid checkId, bool doNotValidate);

        /// <summary>
        /// Has OperationContract but no WebInvoke, so its message uses WCF defaults rather than the
        /// wrapped JSON style of its neighbours. It takes one OnlineOrderMessage and returns the
        /// qualified OnlineOrderManagement.StatusTypes.
        /// </summary>
        [OperationContract]
        OnlineOrderManagement.StatusTypes ReceiveOrder_Online(OnlineOrderMessage msg);

        /// <summary>
        /// ProviderMenuItem here is the EntityFramework type chosen by the using alias. A single
        /// scan code can return several items.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidSessionException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidDeviceException))]
        List<ProviderMenuItem> GetProviderMenuItemsByScanCode(Guid sessionId, Guid deviceId, string scanCode);

        /// <summary>
        /// The integer quantity travels with the scan code, and the call returns a list of the
        /// affected ProviderMenuItem entries.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, ResponseFormat = WebMessageFormat.Json)]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidSessionException))]
        [FaultContract(typeof(Common.Exceptions.RenrotecInvalidDeviceException))]
        List<ProviderMenuItem> UpdateProviderMenuItemPriceByQuantity(Guid sessionId, Guid deviceId, string scanCode, int quantity);
    }
}
