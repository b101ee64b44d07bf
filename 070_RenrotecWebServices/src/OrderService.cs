/*
 * Exposes order-entry operations as a WCF service with one instance per client session, and hands
 * each call on to session, order and check managers. The constructor stores the injected
 * collaborators in readonly fields, and those fields live as long as the session's service
 * instance. GetSiteData sends web-ordering request types to handler objects. Most other methods
 * follow one path: validate the session and device, call the static RenrotecServices.SessionMgr,
 * copy the returned items into response objects, and log and rethrow any exception.
 * UpdateOrderItems2 and AddItems2 run the base update or add first and then read tax totals from
 * the user session, so the order of those two steps matters.
 */
namespace Renrotec.WebServices
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Security.Permissions;
    using System.ServiceModel;
    using System.ServiceModel.Description;
    using System.Transactions;

    using AutoMapper;

    using Renrotec.CacheManagement;
    using Renrotec.Common.Session;
    using Renrotec.Common.Utils;
    using Renrotec.DailyManagement;
    using Renrotec.DAL;
    using Renrotec.DAL.Configuration;
    using Renrotec.DAL.DTO;
    using Renrotec.DAL.DTO.OrderItems;
    using Renrotec.DAL.DTO.Payments;
    using Renrotec.DAL.Mapper.OrderItem;
    using Renrotec.MemberManagement;
    using Renrotec.OrderManagement;
    using Renrotec.OrderManagement.Data.WebOrdering;
    using Renrotec.OrderManagement.Handlers.WebOrdering.Checks;
    using Renrotec.OrderManagement.Handlers.WebOrdering.Sites;
    using Renrotec.PaymentManagement;
    using Renrotec.SessionManagement;
    using Renrotec.TableManagement;
    using Renrotec.TransactionManagement;
    using Renrotec.WebServices.Data;
    using Renrotec.WebServices.Performance;
    using Renrotec.WebServices.WCF;

    using log4net;

    using CyvoFen.Framework.Core.Serialization;
    using CyvoFen.Framework.Core.Serialization.Contracts;
    using CyvoFen.OrderEntry.ScaleManagement;
    using OrderType = Renrotec.DAL.DTO.OrderType;

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession)]
    [SaveOperationContextInSynchronizationContext]
    [LogUnhandledExceptions]

    [PerformanceCounters(
        "Renrotec.WebServices.OrderService", 
        "RENROTEC Order web service API")]
    public partial class OrderService : IOrderService
    {
        private readonly OrderEntryConfiguration _configuration;
        private readonly ITransactionManager _transactionManager;
        private readonly ICustomerManager _customerManager;
        private readonly IGiftCardManagerLegacyMethods _giftCardManager;
        private readonly IOrderManager _orderManager;
        private readonly ILocationService _locationService;
        private readonly IComboManager _comboManager;
        private readonly IAdjustmentManager _adjustmentManager;
        private readonly IQualifierEngine _qualifierEngine;
        private readonly IAdminService _adminService;
        private readonly ICacheManager _cacheManager;
        private readonly DailyManager _dailyManager;
        private readonly IScaleManager _scaleManager;
        private readonly ISessionManager _sessionManager;
        private readonly ITableManager _tableManager;
        private readonly ISessionService _sessionService;
        private readonly PricingEngine.IPricingManager _pricingManager;
        private readonly Renrotec.OrderManagement.Services.Checks.Contracts.ICheckService _checkService;
        private readonly Renrotec.AlertManagement.Interfaces.IAlertManager _alertManager;
        private readonly Renrotec.CouponManagement.ICouponManager _couponManager;
        private readonly Renrotec.OrderManagement.Services.Checks.Contracts.IWebOrderingCompatibilityManager _webOrderingCompatibilityManager;
        /// <summary>
        /// Resolved from the Unity container when the field is initialised, which runs before the
        /// constructor body, rather than being injected; it is passed to the site transaction-log
        /// handler.
        /// </summary>
        private readonly ISerializer _serializer = UnityDependencyResolver.Resolve<CyvoFen.Framework.Core.Serialization.JsonSerializer>(UnityDependencyResolver.Container);

        /// <summary>
        /// Receives every collaborator from the caller. Most arguments are null-checked and throw
        /// ArgumentNullException naming the parameter, so a bad registration fails when the
        /// instance is built rather than on the first service call.
        /// </summary>
        public OrderService(
            OrderEntryConfiguration configuration,
            ITransactionManager transactionManager,
            ICustomerManager customerManager,
            IGiftCardManagerLegacyMethods giftCardManager,
            IOrderManager orderManager,
            ILocationService locationService,
            IComboManager comboManager,
            IAdjustmentManager adjustmentManager,
            IQualifierEngine qualifierEngine,
            IAdminService adminService,
            ISessionService sessionService,
            ICacheManager cacheManager,
            DailyManager dailyManager,
            ISessionManager sessionManager,
            ITableManager tableManager,
            IScaleManager scaleManager,
            PricingEngine.IPricingManager pricingManager,
            OrderManagement.Services.Checks.Contracts.ICheckService checkService,
            AlertManagement.Interfaces.IAlertManager alertManager,
            CouponManagement.ICouponManager couponManager,
            OrderManagement.Services.Checks.Contracts.IWebOrderingCompatibilityManager webOrderingCompatibilityManager)
        {
            if (transactionManager == null)
            {
                throw new ArgumentNullException("transactionManager");
            }

            if (customerManager == null)
            {
                throw new ArgumentNullException("customerManager");
            }

            if (giftCardManager == null)
            {
                throw new ArgumentNullException("giftCardManager");
            }

            if (orderManager == null)
            {
                throw new ArgumentNullException("orderManager");
            }

            if (locationService == null)
            {
                throw new ArgumentNullException("locationService");
            }

            if (comboManager == null)
            {
                throw new ArgumentNullException("comboManager");
            }

            if (adjustmentManager == null)
            {
                throw new ArgumentNullException("adjustmentManager");
            }

            if (qualifierEngine == null)
            {
                throw new ArgumentNullException("qualifierEngine");
            }

            if (adminService == null)
            {
                throw new ArgumentNullException("adminService");
            }

            if (sessionService == null)
            {
                throw new ArgumentNullException("sessionService");
            }

            if (cacheManager == null)
            {
                throw new ArgumentNullException("cacheManager");
            }

            if (dailyManager == null)
            {
                throw new ArgumentNullException("dailyManager");
            }

            if (sessionManager == null)
            {
                throw new ArgumentNullException("sessionManager");
            }

            if (tableManager == null)
            {
                throw new ArgumentNullException("tableManager");
            }

            if (scaleManager == null)
            {
                throw new ArgumentNullException("scaleManager");
            }

            if (alertManager == null)
            {
                throw new ArgumentNullException("alertManager");
            }

            if (webOrderingCompatibilityManager == null)
            {
                throw new ArgumentNullException("webOrderingCompatibilityManager");
            }

            // Fields are set only after every guard has passed, so a null guarded argument throws
            // before any field is assigned.
            _configuration = configuration;
            _transactionManager = transactionManager;
            _customerManager = customerManager;
            _giftCardManager = giftCardManager;
            _orderManager = orderManager;
            _locationService = locationService;
            _comboManager = comboManager;
            _adjustmentManager = adjustmentManager;
            _qualifierEngine = qualifierEngine;
            _adminService = adminService;
            _cacheManager = cacheManager;
            _dailyManager = dailyManager;
            _sessionManager = sessionManager;
            _tableManager = tableManager;
            _scaleManager = scaleManager;
            _sessionService = sessionService;
            _pricingManager = pricingManager;
            _checkService = checkService;
            _alertManager = alertManager;
            _couponManager = couponManager;
            _webOrderingCompatibilityManager = webOrderingCompatibilityManager;
        }

        /// <summary>
        /// Copies the incoming rendition into a WebOrderingRequest, lets WebOrderManager produce
        /// the answer, and copies that answer back into a rendition. TransactionReference in the
        /// reply is echoed from the request. CorrelationId, Type, Success, Data and ErrorMessage
        /// all come from the manager's result.
        /// </summary>
        public WebOrderingResponseRendition FakeWebOrderingCall(
            WebOrderingRequestRendition request)
        {
            // Resolved from the container on each call instead of held in a field, so its lifetime
            // follows the container registration and not this session instance.
            var webOrderManager = UnityDependencyResolver.Resolve<WebOrderManager>(UnityDependencyResolver.Container);

            var req = new WebOrderingRequest
            {
                CorrelationId = request.CorrelationId,
                Type = request.Type,
                TransactionReference = request.TransactionReference,
                Success = request.Success,
                Data = request.Data
            };

            var result = webOrderManager.GetResponse(req);

            return new WebOrderingResponseRendition
            {
                CorrelationId = result.CorrelationId,
                Type = result.Type,
                TransactionReference = request.TransactionReference,
                Success = result.Success,
                Data = result.Data,
                ErrorMessage = result.ErrorMessage
            };
        }

        /// <summary>
        /// Routes request.Type to a handler through an exact, case-sensitive string switch. Each
        /// handler is built fresh for the call, and its Handle() result becomes the reply. For
        /// example, "checks/open" builds CheckOpenChecksHandler, while "Checks/Open" falls to the
        /// default branch. An unknown type is logged and returns a failure response without
        /// throwing. An exception thrown by a handler is logged and rethrown.
        /// </summary>
        public WOAPIResponse GetSiteData(WebOrderingRequest request)
        {
            var response = new WOAPIResponse();

            try
            {
                switch (request.Type)
                {
                    case "checks/open":
                        response = new CheckOpenChecksHandler(_checkService, _sessionManager, _cacheManager, _webOrderingCompatibilityManager).Handle();
                        break;

                    case "checks/closed":
                        response = new CheckClosedChecksHandler(_checkService, _sessionManager, _cacheManager, _webOrderingCompatibilityManager).Handle();
                        break;

                    case "checks/since":
                        // This case, "sites/transactions" and "checks/advance" also pass
                        // request.Data to their handler, which interprets the payload. The other
                        // cases ignore Data.
                        response = new CheckModifiedChecksHandler(_checkService, _sessionManager, _cacheManager, _webOrderingCompatibilityManager, request.Data).Handle();
                        break;

                    case "sites/adjustments":
                        response = new SiteAdjustmentsHandler(_configuration).Handle();
                        break;

                    case "sites/get":
                        // Besides the configuration, this handler receives the process-wide
                        // SystemSettings singleton.
                        response = new SiteGetHandler(_configuration, SystemSettings.Instance).Handle();
                        break;

                    case "sites/transactions":
                        response = new SiteTransactionLogHandler(_serializer, request.Data).Handle();
                        break;
                    case "checks/advance":
                        response = new CheckAdvanceChecksHandler(_checkService, _sessionManager, _cacheManager, _webOrderingCompatibilityManager, request.Data).Handle();
                        break;
                    
                    //get all orders ready for dispatching 
                    case "checks/fordispatch":
                        // Unlike the other check handlers, this one needs only the check service,
                        // with no session, cache or compatibility manager.
                        response = new ChecksForDispatchHandler(_checkService).Handle();
                        break;

                    //markAsCustomerArrived
                    case "checks/customerarrived":
                        response = new CheckCustomerArrivedHandler(_checkService, _sessionManager, _webOrderingCompatibilityManager).Handle();
                        break;

                    //markAsDispatched 
                    case "checks/dispatched":
                        response = new CheckDispatchedHandler(_checkService, _sessionManager).Handle();
                        break;
                        
                    // Unknown types do not throw: the caller gets isSuccess false and the message
                    // "Invalid handler.", and the bad type is written to the error log.
                    default:
                        Log.ErrorFormat("Error occurred when processing request of type {0}", request.Type);
                        return new WOAPIResponse { isSuccess = false, Message = "Invalid handler." };
                }
                
            }
            catch (Exception ex)
            {
                Log.ErrorFormat("Error getting json data from package : {0}", ex);
                // A bare throw keeps the original stack trace after the error has been logged.
                throw;
            }

            
            return response;
        }

        /// <summary>
        /// Loads every expedite-reason row through ExpediteReasonDal and converts each one to the
        /// DTO type with AutoMapper, keeping the order that SelectRecordAll returns. An empty table
        /// yields an empty list. Any failure, including a missing mapping, is logged and rethrown.
        /// </summary>
        public List<global::Renrotec.DAL.DTO.OrderItems.ExpediteReason> GetExpediteReasonList()
        {
            try
            {
                Log.DebugFormat("GetExpediteReasonList");
                var expediteReasonDal = new ExpediteReasonDal();
                var expediteReasons = expediteReasonDal.SelectRecordAll();
                var expediteReasonList = new List<global::Renrotec.DAL.DTO.OrderItems.ExpediteReason>();

                foreach (var expediteReason in expediteReasons)
                {
                    // The static AutoMapper Mapper must already have a map configured from
                    // DAL.ExpediteReason to the DTO ExpediteReason; without one, Map throws on the
                    // first row.
                    var item = Mapper.Map<DAL.ExpediteReason, global::Renrotec.DAL.DTO.OrderItems.ExpediteReason>(expediteReason);
                    expediteReasonList.Add(item);
                }
                
                return expediteReasonList;    
            }
            catch (Exception ex)
            {
                 Log.Error(ex);
                 throw;
            }
        }

        /// <summary>
        /// Asks the session manager to expedite the listed order items for this user with the
        /// chosen reason, then builds one response per item it returns. Each response carries the
        /// item id, the requesting user, the request time and a new reason DTO with only the id and
        /// description. A null result from the session manager becomes an empty list.
        /// </summary>
        public List<ExpediteOrderItemResponse> ExpediteOrderItem(Guid sessionId, Guid deviceId, List<Guid> expeditedItems, Guid userId, Guid expediteReasonId)
        {
            try
            {
                Log.DebugFormat("ExpediteOrderItem Called:  sessionId = {0}; deviceID = {1}, expediteReasonId = {2}", sessionId, deviceId, expediteReasonId);
                var expedited = new List<ExpediteOrderItemResponse>();
                // The session manager receives userId before the item list, which differs from the
                // parameter order of this method.
                var expediteOrderItems = RenrotecServices.SessionMgr.ExpediteOrderItems(sessionId, deviceId, userId, expeditedItems, expediteReasonId);

                if (expediteOrderItems != null)
                {
                    foreach (var orderItem in expediteOrderItems)
                    {
                        expedited.Add(new ExpediteOrderItemResponse
                        {
                            OrderItemId = orderItem.OrderItemId,
                            UserId = orderItem.ExpediteDetails.UserId,
                            RequestedOn = orderItem.ExpediteDetails.RequestedOn,
                            ExpediteReason = new global::Renrotec.DAL.DTO.OrderItems.ExpediteReason
                            {
                                // The reason is rebuilt field by field from the item's
                                // ExpediteDetails rather than passed through, so only
                                // ExpediteReasonId and Description reach the caller.
                                ExpediteReasonId = orderItem.ExpediteDetails.ExpediteReason.ExpediteReasonId,
                                Description = orderItem.ExpediteDetails.ExpediteReason.Description
                            }
                        });
                    }
                }

                return expedited;
            }
            catch(Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// Mirrors ExpediteOrderItem without a user or reason. Each response holds only
        /// OrderItemId, so UserId, RequestedOn and ExpediteReason stay at their default values. A
        /// null result from the session manager becomes an empty list.
        /// </summary>
        public List<ExpediteOrderItemResponse> UnExpediteOrderItem(Guid sessionId, Guid deviceId, List<Guid> expeditedItems)
        {
            try
            {
                Log.DebugFormat("UnExpediteOrderItem Called:  sessionId = {0}; deviceID = {1}", sessionId, deviceId);
                var unExpedited = new List<ExpediteOrderItemResponse>();
                var unexpediteOrderItems = RenrotecServices.SessionMgr.UnExpediteOrderItems(sessionId, deviceId, expeditedItems);

                if (unexpediteOrderItems != null)
                {
                    foreach (var orderItem in unexpediteOrderItems)
                    {
                        unExpedited.Add(new ExpediteOrderItemResponse
                        {
                            OrderItemId = orderItem.OrderItemId
                        });
                    }
                }

                return unExpedited;
            }
            catch(Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// Returns the session manager's answer directly. There is no session/device validation and
        /// no local try/catch here, so exceptions reach the caller without being logged by this
        /// method.
        /// </summary>
        public bool CancelOrder(Guid sessionId, Guid deviceId)
        {
            Log.DebugFormat("CancelOrder called:  sessionId = {0}; deviceID = {1}", sessionId, deviceId);
            return RenrotecServices.SessionMgr.CancelOrder(sessionId, deviceId);
        }

        /// <summary>
        /// The PrincipalPermission demand is checked before the body runs and throws a
        /// SecurityException if it fails. The submit itself goes through the injected order manager
        /// rather than the static SessionMgr.
        /// </summary>
        [PrincipalPermission(SecurityAction.Demand, Role = "")]
        public bool SubmitOrder(Guid sessionId, Guid deviceId, OrderType type, string guestName)
        {
            Log.DebugFormat("SubmitOrder called:  SessionId = {0}, DeviceID = {1}, Type = {2}, Guest Name = {3}", sessionId, deviceId, type,guestName);
            return _orderManager.SubmitOrder(sessionId, deviceId,type,guestName);
        }

        public bool UpdateOrder(Guid sessionId, Guid deviceId, Order order)
        {
            // A null order is logged as Guid.Empty, so the debug line never dereferences a null
            // order.
            Log.DebugFormat("UpdateOrder called:  SessionID = {0}, DeviceID = {1}, OrderID = {2}", sessionId, deviceId, null == order ? Guid.Empty : order.Id);
            var result = false;
            try
            {
                // Passing true makes an invalid session or device pair throw; the catch below logs
                // that exception and rethrows it.
                Validators.ValidateSessionAndDeviceWithThrowExceptionOption(sessionId, deviceId, true);
                var orderResult = RenrotecServices.SessionMgr.UpdateOrder(sessionId, deviceId, order);
                // Success means the session manager returned a non-null collection with at least
                // one element. Null and empty both leave result false, for example when no order
                // line was changed.
                if (orderResult != null && orderResult.Any()) result = true;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }

            return result;
        }

        /// <summary>
        /// Logs the request, validates the session and device, sends the items and the lock flag to
        /// the session manager, and maps each returned item to an UpdateOrderItemResponse with its
        /// item id, menu item id, taxability and tax. A null return becomes an empty list.
        /// </summary>
        public List<Renrotec.OrderManagement.Data.UpdateOrderItemResponse> UpdateOrderItems(Guid sessionId, Guid deviceId, List<OrderItem> orderItems, bool lockItems)
        {
            if (orderItems != null && orderItems.Count > 0)
            {
                // The log shape depends on the count: with two items it logs "idA, idB", with one
                // it logs that single id, and null or empty input falls to the else branch, which
                // logs a count of 0.
                if (orderItems.Count > 1)
                    Log.DebugFormat(
                        "UpdateOrderItems called:  SessionId = {0}, DeviceID = {1}, OrderItems = {2}", 
                        sessionId, 
                        deviceId, 
                        string.Join(", ", orderItems.Select(x => x.OrderItemId.ToString()).ToArray()));
                else
                    Log.DebugFormat(
                        "UpdateOrderItems called:  SessionId = {0}, DeviceID = {1}, OrderItem = {2}", 
                        sessionId, 
                        deviceId, 
                        orderItems[0].OrderItemId);
            }
            else
            {
                Log.DebugFormat("UpdateOrderItems called:  SessionId = {0}, DeviceID = {1}, OrderItemCount = {2}", sessionId, deviceId, (null == orderItems ? 0 : orderItems.Count));
            }

            var updatedOrderItems = new List<Renrotec.OrderManagement.Data.UpdateOrderItemResponse>();
            try
            {
                Validators.ValidateSessionAndDeviceWithThrowExceptionOption(sessionId, deviceId, true);
                // The response is built from the items the session manager returns, not from the
                // caller's list, so the tax values reflect what the manager returned.
                var items = RenrotecServices.SessionMgr.UpdateOrder(sessionId, deviceId, orderItems, lockItems);

                if (items != null)
                {
                    foreach (var item in items)
                    {
                        updatedOrderItems.Add(
                            new Renrotec.OrderManagement.Data.UpdateOrderItemResponse
                            {
                                OrderItemId = item.OrderItemId, 
                                MenuItemId = item.MenuItemId, 
                                IsTaxable = item.IsTaxable, 
                                Tax = item.Tax
                            });
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }

            return updatedOrderItems;
        }

        /// <summary>
        /// Runs UpdateOrderItems first and then reads the order's tax totals from the user session.
        /// The update has to come first because the totals are read from the session afterwards.
        /// Validation and logging are inherited from UpdateOrderItems.
        /// </summary>
        public Renrotec.OrderManagement.Data.UpdateOrderItemsResponse UpdateOrderItems2(Guid sessionId, Guid deviceId, List<OrderItem> order, bool lockItems)
        {
            var updateOrderItemsResponse = new Renrotec.OrderManagement.Data.UpdateOrderItemsResponse();
            updateOrderItemsResponse.UpdateOrderItemResponses = UpdateOrderItems(sessionId, deviceId, order, lockItems);

            // get the taxes
            var userSession = _sessionManager.GetUserSession(sessionId);
            // TaxOwed, TaxForgiven and Tax are copied as scalar values. The per-tax entries are
            // appended with AddRange onto the list the response object already holds.
            updateOrderItemsResponse.TaxOwed = userSession.Order.TaxOwed;
            updateOrderItemsResponse.TaxForgiven = userSession.Order.TaxForgiven;
            updateOrderItemsResponse.Tax = userSession.Order.Tax;
            updateOrderItemsResponse.Taxes.AddRange(userSession.Order.Taxes);

            return updateOrderItemsResponse;
        }

        /// <summary>
        /// Recalculates tax for each supplied item against the target check, passes the items to
        /// the session manager for that check, and then builds the response from the caller's own
        /// item objects after those calls. If the user session or the check cannot be found, the
        /// tax step is skipped but the session-manager update still runs.
        /// </summary>
        public List<Renrotec.OrderManagement.Data.UpdateOrderItemResponse> UpdateCheckOrderItems(Guid sessionId, Guid deviceId, Guid checkId, List<OrderItem> order)
        {
            // The log line enumerates the item ids before the try block starts.
            Log.DebugFormat(
                "UpdateCheckOrderItems called:  SessionId = {0}, DeviceID = {1}, CheckId = {2}, OrderItems = {3}",
                sessionId,
                deviceId,
                checkId,
                string.Join(", ", order.Select(x => x.OrderItemId.ToString()).ToArray()));

            var updatedOrderItems = new List<Renrotec.OrderManagement.Data.UpdateOrderItemResponse>();

            try
            {
                Validators.ValidateSessionAndDeviceWithThrowExceptionOption(sessionId, deviceId, true);

                // update taxes
                var userSession = _orderManager.GetUserSession(sessionId);
                if (userSession != null)
                {
                    // The check is looked up inside the session by id; UpdateOrderItemTax is only
                    // reached when both the session and the check exist.
                    var check = userSession.GetCheckById(checkId);
                    if (check != null)
                    {
                        foreach (OrderItem item in order)
                            _orderManager.UpdateOrderItemTax(item, check);
                    }
                }

                // Runs after the tax pass, so the items it receives have already been through
                // UpdateOrderItemTax for the check.
                RenrotecServices.SessionMgr.UpdateCheckOrderItems(sessionId, deviceId, checkId, order);

                // update tax info
                foreach (var item in order)
                {
                    updatedOrderItems.Add(
                        new Renrotec.OrderManagement.Data.UpdateOrderItemResponse
                        {
                            OrderItemId = item.OrderItemId,
                            MenuItemId = item.MenuItemId,
                            IsTaxable = item.IsTaxable,
                            Tax = item.Tax
                        });
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }

            return updatedOrderItems;
        }

        /// <summary>
        /// Changes the order type of the listed item ids on one check. The response is built from
        /// the items the session manager returns, and a null return gives an empty list. The debug
        /// log records only the item count, with 0 for a null list.
        /// </summary>
        public List<Renrotec.OrderManagement.Data.UpdateOrderItemResponse> UpdateCheckItemOrderType(Guid sessionId, Guid deviceId, Guid checkId, List<Guid> items, OrderType type)
        {
            Log.DebugFormat(
                "UpdateCheckItemOrderType called:  SessionId = {0}, DeviceID = {1}, CheckId = {2}, OrderItemCount = {3}",
                sessionId,
                deviceId,
                checkId,
                null == items ? 0 : items.Count);

            var updatedOrderItems = new List<Renrotec.OrderManagement.Data.UpdateOrderItemResponse>();

            try
            {
                Validators.ValidateSessionAndDeviceWithThrowExceptionOption(sessionId, deviceId, true);
                // This overload takes item ids and an OrderType, unlike the one in
                // UpdateCheckOrderItems, which takes full OrderItem objects.
                var itemResults = RenrotecServices.SessionMgr.UpdateCheckOrderItems(sessionId, deviceId, checkId, items, type);

                if (itemResults != null)
                {
                    foreach (var item in itemResults)
                    {
                        updatedOrderItems.Add(
                            new Renrotec.OrderManagement.Data.UpdateOrderItemResponse
                            {
                                OrderItemId = item.OrderItemId, 
                                MenuItemId = item.MenuItemId, 
                                IsTaxable = item.IsTaxable, 
                                Tax = item.Tax
                            });
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }

            return updatedOrderItems;
        }

        /// <summary>
        /// Validates the session and device, then calls SessionMgr.UpdateOrderItems rather than
        /// UpdateOrder, passing the lock flag and a message from
        /// MessageUtils.GetBroadcastLocalMessage(). Each returned item is mapped to an
        /// UpdateOrderItemResponse, and a null return becomes an empty list.
        /// </summary>
        public List<Renrotec.OrderManagement.Data.UpdateOrderItemResponse> UpdateOrderItemProperties(Guid sessionId, Guid deviceId, List<OrderItem> orderItems, bool lockItems)
        {
            Log.DebugFormat(
                "UpdateOrderItemProperties called:  SessionId = {0}, DeviceID = {1}, OrderItemCount = {2}", 
                sessionId, 
                deviceId, 
                null == orderItems ? 0 : orderItems.Count);

            var updatedOrderItems = new List<Renrotec.OrderManagement.Data.UpdateOrderItemResponse>();

            try
            {
                Validators.ValidateSessionAndDeviceWithThrowExceptionOption(sessionId, deviceId, true);
                var items = RenrotecServices.SessionMgr.UpdateOrderItems(sessionId, deviceId, orderItems, lockItems, MessageUtils.GetBroadcastLocalMessage());

                if (items != null)
                {
                    foreach (var item in items)
                    {
                        updatedOrderItems.Add(
                            new Renrotec.OrderManagement.Data.UpdateOrderItemResponse
                            {
                                MenuItemId = item.MenuItemId, 
                                OrderItemId = item.OrderItemId, 
                                IsTaxable = item.IsTaxable, 
                                Tax = item.Tax
                            });
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }

            return updatedOrderItems;
        }

        // this method should not be used anymore, use AddItems2 which update the tax properties in response
        [Obsolete]
        [PrincipalPermission(SecurityAction.Demand, Role = "")]
        public List<OrderItem> AddItems(Guid sessionId, Guid deviceId, List<OrderItem> addItems)
        {
            // Delegates to the four-argument AddItems overload with false and returns only its
            // OrderItems. The null-conditional operator returns null, instead of throwing, when
            // that overload returns null.
            return AddItems(sessionId, deviceId, addItems, false)?.OrderItems;
        }

        /// <summary>
        /// 6/10/16 API calls to add items will now return data for Tax Owed, Tax Forgiven, Tax Total.
        /// </summary>
        [Audit.WCF.AuditBehavior]
        [PrincipalPermission(SecurityAction.Demand, Role = "")]
        public Renrotec.OrderManagement.Data.AddItemsResponse AddItems2(Guid sessionId, Guid deviceId, List<OrderItem> addItems)
        {
            // AddItems2 runs the same four-argument overload with false, then fills the tax fields
            // of the returned response from the session order. The object created on this line is
            // replaced by the overload's result on the next line.
            var addItemsResponse = new Renrotec.OrderManagement.Data.AddItemsResponse();
            addItemsResponse = AddItems(sessionId, deviceId, addItems, false);

            // The session is read after the add call returns, so the totals copied below come from
            // the session order as it stands after the add. The per-tax entries are appended with
            // AddRange onto the response's list.
            var userSession = _sessionManager.GetUserSession(sessionId);
            addItemsResponse.TaxOwed = userSession.Order.TaxOwed;
            addItemsResponse.TaxForgiven = userSession.Order.TaxForgiven;
            addItemsResponse.Tax = userSession.Order.Tax;
            addItemsResponse.Taxes.AddRange(userSession.Order.Taxes);

            return addItemsResponse;
        }
    }
}
