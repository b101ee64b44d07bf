using OrderType = Renrotec.DAL.DTO.OrderType;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Threading;
using Renrotec.Common;
using Renrotec.Common.Exceptions;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.Common.Messages;
using Renrotec.Common.Session;
using Renrotec.Common.Topic;
using Renrotec.Common.Utilities;
using Renrotec.DAL;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.Payments;
using Renrotec.DAL.DTO.PreOrder;
using Renrotec.TaxEngine.Management;
using log4net;
using NodaTime;
using Renrotec.Common.Utils;
using Renrotec.DAL.Configuration;

namespace Renrotec.SessionManagement
{
    public partial class SessionManager : ISessionManager, IDisposable, ISerializable
    {
        /// <summary>
        /// Removes the order items associated to the given user session
        /// </summary>
        /// <param name="sessionId">The User Session Id</param>
        /// <param name="deviceId">The device Id</param>
        /// <param name="deletedItems">The order items to be deleted</param>
        /// <returns>boolean indicating the success or failure of the operation</returns>
        public bool RemoveOrderItems(Guid sessionId, Guid deviceId, List<OrderItem> deletedItems)
        {
            var ret = false;
            try
            {
                // When the session is not valid and editable for this device, nothing is removed
                // and false is returned.
                if (IsValidEditableSession(deviceId, sessionId))
                {
                    // Returns true only when the store reports at least one removed item.
                    ret = ObjectStore.RemoveSessionOrderItems(deviceId, sessionId, deletedItems).Count > 0;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }

            return ret;
            
        }

        /// <summary>
        /// Retrieves the latests order items in the session
        /// </summary>
        /// <param name="sessionId">The Session to be retrieved</param>
        /// <returns>An IEnumerable list of order items</returns>
        public IList<OrderItem> RetrieveOrderItems(Guid sessionId)
        {
            return ObjectStore.RetrieveSessionOrderItems(sessionId);
        }

        /// <summary>
        /// Adds order items to the given user checks in the SessionManager 
        /// and returns an IEnumerable containing order items associated to the session when successful.
        /// </summary>
        /// <remarks>
        /// Return the items guid
        /// </remarks>
        /// <param name="sessionId">The Session to be updated</param>
        /// <param name="deviceId">The originating Device of the request</param>
        /// <param name="order">The items to add</param>
        /// <returns>An IEnumerable list of order items with updated unique id's if successful, or null if failed.</returns>
        public IEnumerable<OrderItem> UpdateOrder(Guid sessionId, Guid deviceId, Order order)
        {
            IEnumerable<OrderItem> ret = null;

            try
            {
                // An empty session id means the device is not attached to any session, so it is
                // reported as that fault rather than as a locked session.
                if (ObjUtils.IsEmpty(sessionId))
                {
                    throw new FaultException<RenrotecDeviceNotAttachedException>(new RenrotecDeviceNotAttachedException(string.Format(CommonResource.session_invalid_device, deviceId)), CommonResource.faultreason_InvalidSession);
                }

                // Items are written only when this device may edit the session; otherwise the
                // caller gets a session-locked fault.
                if (IsSessionEditable(deviceId, sessionId))
                {
                    ret = ObjectStore.UpdateSessionOrder(deviceId, sessionId, order);
                }
                else
                {
                    throw new FaultException<RenrotecSessionLockedException>(new RenrotecSessionLockedException(string.Format(CommonResource.session_invalid_device_permissions, deviceId)), CommonResource.faultreason_SessionLocked);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }

            return ret;
        }

        /// <summary>
        /// Adds order items to the given user checks in the SessionManager and
        /// returns an IEnumerable containing order items associated to the session when successful.
        /// </summary>
        /// <remarks>
        /// Return the items guid
        /// </remarks>
        /// <param name="sessionId">The Session to be updated</param>
        /// <param name="deviceId">The originating Device of the request</param>
        /// <param name="updatedItems">The items to add</param>
        /// <returns>An IEnumerable list of order items with updated unique id's if successful, or null if failed.</returns>
        public IEnumerable<OrderItem> UpdateOrder(Guid sessionId, Guid deviceId, List<OrderItem> updatedItems)
        {
            IEnumerable<OrderItem> ret = null;

            try
            {
                if (ObjUtils.IsEmpty(sessionId))
                {
                    throw new FaultException<RenrotecDeviceNotAttachedException>(new RenrotecDeviceNotAttachedException(string.Format(CommonResource.session_invalid_device, deviceId)), CommonResource.faultreason_InvalidSession);
                }

                if (IsSessionEditable(deviceId, sessionId))
                {
                    ret = ObjectStore.UpdateSessionOrder(deviceId, sessionId, updatedItems);
                }
                else
                {
                    throw new FaultException<RenrotecSessionLockedException>(new RenrotecSessionLockedException(string.Format(CommonResource.session_invalid_device_permissions, deviceId)), CommonResource.faultreason_SessionLocked);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }

            return ret;
        }

        /// <summary>
        /// Adds order items to the given user checks in the SessionManager and
        /// returns an IEnumerable containing order items associated to the session when successful.
        /// </summary>
        /// <remarks>
        /// Return the items guid
        /// </remarks>
        /// <param name="sessionId">The Session to be updated</param>
        /// <param name="deviceId">The originating Device of the request</param>
        /// <param name="updatedItems">The items to add</param>
        /// <param name="bLockItems">Indicates if order items should be locked after insert/update</param>
        /// <returns>An IEnumerable list of order items with updated unique id's if successful, or null if failed.</returns>
        public IEnumerable<OrderItem> UpdateOrder(Guid sessionId, Guid deviceId, List<OrderItem> updatedItems, bool bLockItems)
        {
            IEnumerable<OrderItem> ret = null;

            try
            {
                // Same check as the other overloads: an empty session id is reported as a device
                // that is not attached.
                if (ObjUtils.IsEmpty(sessionId))
                {
                    throw new FaultException<RenrotecDeviceNotAttachedException>(new RenrotecDeviceNotAttachedException(string.Format(CommonResource.session_invalid_device, deviceId)), CommonResource.faultreason_InvalidSession);    
                }

                if (IsSessionEditable(deviceId, sessionId))
                {
                    List<OrderItem> decreasedItems = new List<OrderItem>();
                    if (updatedItems.Any())
                    {
                        var usrSession = GetUserSession(sessionId);
                        //GetSessionOrderItems returns deep copy of locations stock items
                        foreach (var updateditem in updatedItems)
                        {
                            if (usrSession.Order.Contains(updateditem.OrderItemId))
                            {
                                // A copy of the stored item is taken before the update, so the
                                // quantity that was reserved before the change survives the
                                // update.
                                var originItem = usrSession.Order.GetOrderItem(updateditem.OrderItemId).Copy();

                                // Only items this device may edit have their earlier stock given
                                // back, so stock is returned just for items the update can
                                // actually replace.
                                if (originItem.IsEditable(deviceId))
                                {
                                    decreasedItems.Add(originItem);

                                }
                                // The incoming item keeps the stored sequence number, so an update
                                // does not move the item within the order.
                                updateditem.OrderItemSequenceNumber = originItem.OrderItemSequenceNumber;

                            }
                        }

                    }
                    // Stock is adjusted only after the store accepts the update: the old
                    // quantities are added back, then the returned quantities are taken out. For
                    // example, an item going from 2 to 3 adds 2 back and removes 3, a net change
                    // of one.
                    ret = ObjectStore.UpdateSessionOrder(deviceId, sessionId, updatedItems, bLockItems);
                    
                    if (decreasedItems.Any())
                    {
                        //Increase Previously available count in stockitem
                        IncreaseStockLevels(decreasedItems.ToList());
                    }
                    if (ret.Any())
                    {
                        //Decrease stockLevels
                        DecreaseStockLevels(ret.ToList());
                    }
                }
                else
                {
                    throw new FaultException<RenrotecSessionLockedException>(new RenrotecSessionLockedException(string.Format(CommonResource.session_invalid_device_permissions, deviceId)), CommonResource.faultreason_SessionLocked);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }

            return ret;
        }

        /// <summary>
        /// Adds order items to the given user checks in the SessionManager and
        /// returns an IEnumerable containing order items associated to the session when successful.
        /// </summary>
        /// <param name="sessionId">The Session to be updated</param>
        /// <param name="deviceId">The originating Device of the request</param>
        /// <param name="updatedItems">The items to add</param>
        /// <param name="bLockItems">Indicates if order items should be locked after insert/update</param>
        /// <param name="broadcastLocalMessages">Indicates if we should broadcast a message locally</param>
        /// <returns>An IEnumerable list of order items with updated unique id's if successful, or null if failed.</returns>
        public IEnumerable<OrderItem> UpdateOrderItems(Guid sessionId, Guid deviceId, List<OrderItem> updatedItems, bool bLockItems, bool broadcastLocalMessages)
        {
            IEnumerable<OrderItem> ret = null;

            try
            {
                if (IsValidEditableSession(deviceId, sessionId))
                {
                    List<OrderItem> decreasedItems = new List<OrderItem>();
                    if (updatedItems.Any())
                    {
                        var usrSession = GetUserSession(sessionId);

                        //GetSessionOrderItems returns deep copy of locations stock items
                        foreach (var updateditem in updatedItems)
                        {
                            if (usrSession.Order.Contains(updateditem.OrderItemId))
                            {
                                var originItem = usrSession.Order.GetOrderItem(updateditem.OrderItemId).Copy();

                                if (originItem.IsEditable(deviceId))
                                {
                                    decreasedItems.Add(originItem);
                                    
                                }                                
                            }
                        }

                    }
                    ret = ObjectStore.UpdateSessionOrderItemProperties(deviceId, sessionId, updatedItems, bLockItems, broadcastLocalMessages, _currentConfiguration, TaxEngineManager);

                    // Items are matched by order item, and only the difference is returned to
                    // stock. For example, an original quantity of 5 updated to 3 gives back 2.
                    var oos = (from o in decreasedItems
                        join u in ret on o.OrderItemId equals u.OrderItemId
                        select new OrderItem
                        {
                            MenuItemId = o.MenuItemId,
                            Components = o.Components,
                            Quantity = o.Quantity - u.Quantity
                        }).ToList();

                    // Only the increase side is applied here; no stock is decreased in this
                    // method.
                    if (oos.Any())
                    {
                        // now calculate the increase stock levels
                        IncreaseStockLevels(oos);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }

            return ret;
        }

        /// <summary>
        /// Expedite order items to the given user checks in the SessionManager and
        /// returns an IEnumerable containing order items associated to the session when successful.
        /// </summary>
        /// <param name="sessionId">The Session to be updated</param>
        /// <param name="deviceId"></param>
        /// <param name="userId">The application user</param>
        /// <param name="expeditedItems">List of order items to expedite</param>
        /// <param name="expediteReasonId">The Call Reason Id</param>
        /// <returns>An IEnumerable list of order items with updated unique id's if successful, or null if failed.</returns>
        public IEnumerable<OrderItem> ExpediteOrderItems(Guid sessionId, Guid deviceId,
                                                                  Guid userId, List<Guid> expeditedItems,
                                                                  Guid expediteReasonId)
        {
            IEnumerable<OrderItem> ret = null;

            try
            {
                // If the session is not valid and editable for this device, null is returned and
                // nothing is expedited.
                if (IsValidEditableSession(deviceId, sessionId))
                {
                    ret = ObjectStore.ExpediteOrderItemProperties(deviceId, sessionId, userId, expeditedItems, expediteReasonId);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
            return ret;
        }

        /// <summary>
        /// UnExpedite order items to the given user checks in the SessionManager and
        /// returns an IEnumerable containing order items associated to the session when successful.
        /// </summary>
        /// <param name="sessionId">The Session to be updated</param>
        /// <param name="deviceId">The originating Device of the request</param>
        /// <param name="expeditedItems">List of order items to expedite</param>
        /// <returns>An IEnumerable list of order items with updated unique id's if successful, or null if failed.</returns>
        public IEnumerable<OrderItem> UnExpediteOrderItems(Guid sessionId, Guid deviceId, List<Guid> expeditedItems)
        {
            IEnumerable<OrderItem> ret = null;

            try
            {
                // If the session is not valid and editable for this device, null is returned and
                // nothing changes.
                if (IsValidEditableSession(deviceId, sessionId))
                {
                    ret = ObjectStore.UnExpediteOrderItemProperties(deviceId, sessionId, expeditedItems);
                }
                    
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
            return ret;
        }

        private static SessionManager LoadOrCreateSessionManager()
        {
            Guid sessionManagerId = ApplicationSettings.SessionManagerId;

            SessionManager rehydratedManager;
            // Prefers a persisted instance; a new manager is created only when no saved instance
            // can be loaded.
            if (_persistence.TryLoad(sessionManagerId, out rehydratedManager))
            {
                return rehydratedManager;
            }

            var sessionManager = new SessionManager();
            // A new instance keeps the configured id when one is set, so later snapshots are saved
            // under the same id.
            if (!ObjUtils.IsEmpty(sessionManagerId))
            {
                //existing session, but couldn't load, so create using the original Id
                sessionManager.Id = sessionManagerId;

            }

            Log.DebugFormat("SessionManager Did Not Rehyrdrate but Created New Instance:  {0}", sessionManager.Id);
            return sessionManager;
        }

        #region [ ISerializable ]

        /// <summary>
        /// Deserialization does not run the normal constructor, so the message subject and event
        /// listeners must be rebuilt here before the manager is used.
        /// </summary>
        private SessionManager(SerializationInfo info, StreamingContext context)
        {
            _publishedMessages = new Subject<Tuple<RenrotecTopic, RenrotecMessage>>();
            PublishedMessages = _publishedMessages.Synchronize();

            Log.Debug("Session Manager:  REHYDRATING SESSION...");
            // The id is stored as a string in GetObjectData, so it is parsed back here.
            Id = Guid.Parse((string)info.GetValue("SessionManagerId", typeof(string)));

            ObjectStore = (SessionStore)info.GetValue("ObjectStore", typeof(SessionStore));
            Listeners = (SessionListener)info.GetValue("Listeners", typeof(SessionListener));
            Devices = (SessionDevices)info.GetValue("Devices", typeof(SessionDevices));

            AddEventListeners();
            InitializationAfterConstructor();
        }

        internal void SanitizeAllCurrentSessions()
        {

            // Covers open, archived, pre-order and parked sessions, so every session held by the
            // store is sanitized.
            foreach (var usrSession in ObjectStore.SessionObjects.Values.OfType<UserSession>().Concat(ObjectStore.ArchiveSessions.Values.OfType<UserSession>()).
               Concat(ObjectStore.PreOrderSessions.Values.OfType<UserSession>()).Concat(ObjectStore.ParkedSessions.Values.OfType<UserSession>()))
            {
                UserSessionSanitizer.Sanitize(usrSession);
            }
        }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The keys written here must match those read by the deserialization constructor.
            info.AddValue("SessionManager", this, typeof(SessionManager));
            info.AddValue("SessionManagerId", Id.ToString(), typeof(string));

            // Serialize the POCO's
            info.AddValue("ObjectStore", ObjectStore, typeof(SessionStore));
            info.AddValue("Listeners", Listeners, typeof(SessionListener));
            info.AddValue("Devices", Devices, typeof(SessionDevices));
        }
        #endregion

        #region [ Serialization Related ]
        
        #region [ Old Serialization Methods ]
        /// <summary>
        ///     Marks the current Session Manager for serialization,
        ///     writing it to file at once when requested
        /// </summary>
        private void SnapshotSession(bool immediate)
        {
            Log.Debug("SnapshotSession Immediate Event");

            // Only sets the flag; the file is written later by SnapshotSessionToFile, or at once
            // when immediate is true.
            _snapshotRequired = 1;

            if (immediate)
            {
                SnapshotSessionToFile(null);
            }
        }

        public void SnapshotSession()
        {
            Log.Debug("SnapshotSession Event");

            // Sets the flag only; no file is written until SnapshotSessionToFile runs and finds
            // the flag still set.
            _snapshotRequired = 1;

        }

        private void SnapshotSessionToFile(object state)
        {
            lock (_keySessionSnapshotToFile)
            {
                       
                // The one-second wait lets snapshot requests that arrive close together fold into
                // one periodic save; the flag is read only after the wait.
                Thread.Sleep(1000);

                // Clearing the flag atomically means concurrent callers write at most one file per
                // request burst; if no snapshot was requested since the last write, nothing is
                // saved.
                if (Interlocked.Exchange(ref _snapshotRequired, 0) == 0)
                {
                    return;
                }

                _persistence.SavePeriodicFile(this);
            }
        }


        public void CreateEodSnapshotFile(Instant now)
        {
            // Shares the periodic-snapshot lock, so an end-of-day file and a periodic file are
            // never written at the same time by this instance.
            lock (_keySessionSnapshotToFile)
            {
                _persistence.SaveEodFile(this, now);

            }
        }

        #endregion [ Old Serialization Methods ]
        #endregion

        internal PersistentData Extract()
        {
            // All session kinds are included in the snapshot so Load can rebuild the full store.
            var allUserSessions = ObjectStore.GetUserSessions(true, true, true, true);
            var paidOuts = ObjectStore.RetrievePaidOutItems();
            var preOrders = ObjectStore.PreOrderSessions.Values.OfType<UserSession>().ToList();

            var attachedDevices = Devices.GetAllDeviceLocationAttachments()
                .Select(p => new PersistentData.DeviceLocationAttachment { DeviceId = p.Key, LocationId = p.Value })
                .ToList();

            var devicesWithIpAddresses = Devices.GetAllAttachedDevices().Select(p => new PersistentData.AttachedDevice
            {
                DeviceId = p.Key,
                IPAddressData = p.Value
            }).ToList();

            return new PersistentData
            {
                UserSessions = allUserSessions,
                PaidOuts = paidOuts,
                PreOrders = preOrders,
                DeviceLocationAttachments = attachedDevices,
                AttachedDevices = devicesWithIpAddresses
            };
        }

        internal static SessionManager Load(PersistentData data)
        {
            var ret = new SessionManager();
            ret.Id = ApplicationSettings.SessionManagerId;
            ret.ObjectStore.LoadData(data);

            // Open sessions are grouped by location, so each saved device attachment can be
            // matched to its location's open session.
            var locationMap = ret.ObjectStore.GetOpenUserSessions().ToLookup(s => s.LocationId, s => s.SessionId);
            // A missing attachment list in old data is treated as empty rather than failing the
            // load.
            foreach (var rawMapping in data.DeviceLocationAttachments ?? new List<PersistentData.DeviceLocationAttachment>())
            {
                var possibleSessions = locationMap[rawMapping.LocationId];
                // Only the first open session for a location is used; when the location has none,
                // the attachment is dropped.
                var mapping = possibleSessions.FirstOrDefault();  //only 1 open session per location at any time
                if (mapping != default(Guid))
                {
                    ret.Listeners.Add(rawMapping.DeviceId, mapping);
                    ret.Devices.Add(rawMapping.DeviceId, rawMapping.LocationId, mapping);
                }
            }

            foreach (var rawAttachedDevice in data.AttachedDevices ?? new List<PersistentData.AttachedDevice>())
            {
                // Restores the attached devices from the saved address bytes.
                ret.Devices.Add(rawAttachedDevice.DeviceId, new IPAddress(rawAttachedDevice.IPAddressData));
            }
            return ret;
        }

        public PreOrder MoveToPreOrder(Guid deviceId, UserSession session, string customerName, LocalDate newSessionBusinessDate)
        {
            var sessionId = session.SessionId;
            var locationId = session.LocationId;

            // A blank or null customer name is stored as an empty string.
            if (string.IsNullOrWhiteSpace(customerName))
            {
                customerName = string.Empty;
            }

            // The editable check applies only to sessions created at this site; sessions from
            // another site skip it.
            if (session.OriginatingSiteId == ApplicationSettings.ServerSite.SiteId)
            {
                //Adding from local
                if (!IsSessionEditable(deviceId, sessionId))
                {
                    throw new FaultException<RenrotecSessionLockedException>(new RenrotecSessionLockedException(string.Format(CommonResource.session_invalid_device_permissions, deviceId)), CommonResource.faultreason_SessionLocked);
                }

            }

            // Call the datastore 
            var newPreOrder = AddSessionToPreOrder(session, deviceId, customerName);

            Log.DebugFormat("Creating User Session:  deviceId = {0}, locationId = {1}", deviceId, locationId);
            // After the session is moved away, the device is attached again, which can give it a
            // new session dated to the given business date.
            AttachDevice(deviceId, locationId, true, newSessionBusinessDate, new List<Guid>());

            return newPreOrder;
        }

        public PreOrder AddSessionToPreOrder(UserSession session, Guid deviceId, string customerName)
        {
            Guid siteId = ApplicationSettings.ServerSite.SiteId;
            Log.DebugFormat("AddSessionToPreOrder called: sessionId = {0}, originatingSiteId = {1}, siteId = {2}",
                session.SessionId, session.OriginatingSiteId, siteId);
            var sessionId = session.SessionId;

            if (string.IsNullOrWhiteSpace(customerName))
            {
                customerName = string.Empty;
            }

            if (session.OriginatingSiteId == siteId)
            {
                //Adding from local
                if (session.CheckCount > 0)
                { 
                    Log.DebugFormat("AddSessionToPreOrder Error: Check Count > 0, sessionId = {0}", session.SessionId);
                    throw new FaultException<RenrotecPreOrderException>(new RenrotecPreOrderException(CommonResource.faultreason_ActiveCheck), CommonResource.faultreason_ActiveCheck);
                }
                
                if (session.OrderItemCount == 0)
                {
                    Log.DebugFormat("AddSessionToPreOrder Error: suspense items == 0, sessionId = {0}", session.SessionId);
                    throw new FaultException<RenrotecPreOrderException>(new RenrotecPreOrderException(CommonResource.faultreason_EmptyPreOrder), CommonResource.faultreason_EmptyPreOrder);
                }
            }

            // The order type and handling are set before the session is moved, so the session no
            // longer shows in the normal lists.
            session.MasterCheck.OrderType = OrderType.PreOrder;

            //set the session status to PreOrder so it will not appear in the lists.
            session.SessionHandling = UserSessionHandling.PRE_ORDER;

            int newId = -1;
            Log.DebugFormat("AddSessionToPreOrder moving to preorder bucket");
            // Only the originating site assigns the pre-order number from the store and removes
            // the live session; other sites keep the session and use their local number.
            if (session.SiteId == session.OriginatingSiteId)
            {
                newId = ObjectStore.AddSessionToPreOrder(sessionId, customerName);

                //Delete the User session normally
                Log.DebugFormat("Deleting User Session:  sessionId = {0}", sessionId);
                // The session was copied into the pre-order bucket first, so deleting it here does
                // not lose the order.
                DeleteUserSession(sessionId, false);
            }
            else
            {
                //If the local manager is not primary, it will not update the preorder number. Use the local one.
                newId = ObjectStore.AddSessionToPreOrder(session, customerName);
            }

            Log.DebugFormat("Publishing PreOrder Submitted :  CustomerName = {0}, PreOrderId = {1}, SessionId = {2}", customerName, newId, session.SessionId);
            return new PreOrder()
                   {
                       CustomerName = customerName,
                       PreOrderId = newId,
                       IsLocal = (session.OriginatingSiteId == ApplicationSettings.ServerSite.SiteId),
                       SessionId = session.SessionId,
                       LastModifiedDate = DateTime.Now,
                       OrderItems = session.Order.GetOrderItemList()
                   };
        }

        public List<PreOrder> GetPreOrderByName(string customerName)
        {
            var session = ObjectStore.RetrievePreOrderByCustomerName(customerName);
            // Returns null, not an empty list, when the store finds no pre-orders.
            List<PreOrder> preOrders = null;

            if (session != null)
            {
                //convert to new PreOrder class
                preOrders = new List<PreOrder>();
                foreach (var us in session)
                {
                    preOrders.Add(new PreOrder
                                  {
                                      CustomerName = us.CustomerName,
                                      PreOrderId = us.TransactionId,
                                      IsLocal = (us.OriginatingSiteId == ApplicationSettings.ServerSite.SiteId),
                                      SessionId = us.SessionId,
                                      LastModifiedDate = us.ModifiedDate,
                                      OrderItems = us.Order.GetOrderItemList()
                                  });
                }
            }

            return preOrders;
        }

        public PreOrder GetPreOrderById(int id)
        {
            var session = ObjectStore.RetrievePreOrderById(id);
            PreOrder preOrder = null;

            if (session != null)
            {
                //convert to new PreOrder class
                preOrder = new PreOrder()
                    {
                        CustomerName = session.CustomerName,
                        PreOrderId = session.TransactionId,
                        SessionId = session.SessionId,
                        IsLocal = (session.OriginatingSiteId == ApplicationSettings.ServerSite.SiteId),
                        LastModifiedDate = session.ModifiedDate,
                        OrderItems = session.Order.GetOrderItemList()
                    };
            }

            return preOrder;
        }

        public UserSession GetPreOrderSessionBySessionId(Guid preOrderSessionId)
        {
            return ObjectStore.RetrievePreOrderBySessionId(preOrderSessionId);
        }

        public UserSession GetPreOrderSessionById(int id)
        {
            return ObjectStore.RetrievePreOrderById(id);
        }

        public  List<PreOrder> GetAllPreOrders()
        {
            var sessions = ObjectStore.RetrievePreOrderItems();
            // Null means the store returned no list; an empty store list gives an empty list.
            List<PreOrder> preOrders = null;

            if (sessions != null)
            {
                //convert to new PreOrder class
                preOrders = new List<PreOrder>();
                foreach (var us in sessions)
                {
                    preOrders.Add(new PreOrder
                                  {
                                      CustomerName = us.CustomerName,
                                      PreOrderId = us.TransactionId,
                                      IsLocal = (us.OriginatingSiteId == ApplicationSettings.ServerSite.SiteId),
                                      SessionId = us.SessionId,
                                      LastModifiedDate = us.ModifiedDate,
                                      OrderItems = us.Order.GetOrderItemList()
                                  });
                }
            }

            return preOrders;
        }

        public List<UserSession> GetAllPreOrderSessions()
        {
            return ObjectStore.RetrievePreOrderItems();
        }

        public List<PreOrder> GetAllPreOrdersByArea(Guid areaId)
        {
            var locations = new LocationDal().SelectRecordByAreaId(areaId).ToList();

            var sessions = ObjectStore.RetrievePreOrderItems()
                .Join(locations, poi => poi.LocationId, al => al.LocationId, (poi, al) => poi);
            List<PreOrder> preOrders = null;
            if (sessions != null)
            {
                //convert to new PreOrder class
                preOrders = new List<PreOrder>();
                foreach (var us in sessions)
                {
                    preOrders.Add(new PreOrder
                    {
                        CustomerName = us.CustomerName,
                        PreOrderId = us.TransactionId,
                        IsLocal = (us.OriginatingSiteId == ApplicationSettings.ServerSite.SiteId),
                        SessionId = us.SessionId,
                        LastModifiedDate = us.ModifiedDate,
                        OrderItems = us.Order.GetOrderItemList()
                    });
                }
            }
            return preOrders;
        }

    }
}
