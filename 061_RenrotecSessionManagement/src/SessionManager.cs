/*
 * Keeps one shared SessionManager that holds user sessions, their listener devices and the
 * registered devices. It also builds order-change and update messages and publishes them to
 * subscribers through an Rx subject. CreateInstance loads or creates the shared instance under a
 * lock. Each constructor runs Initialize to build fresh stores and hook their change events, then
 * subscribes to configuration updates from the cache manager and starts a one-minute snapshot
 * timer. AddUserSession checks a session before storing it and registers listeners for the owning
 * device and its customer-display devices. Day-part lookups rank the day parts active at a given
 * time, using the latest configuration the cache pushed.
 */
using Location = Renrotec.DAL.DTO.Configuration.Location;
using AreaDayPartMenu = Renrotec.DAL.AreaDayPartMenu;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Text;
using System.Threading;
using Renrotec.CacheManagement;
using Renrotec.CacheManagement.CALSAVOJsonDAL;
using Renrotec.Common;
using Renrotec.Common.Events;
using Renrotec.Common.Exceptions;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.Common.Messages;
using Renrotec.Common.Restaurant;
using Renrotec.Common.Session;
using Renrotec.Common.Topic;
using Renrotec.Common.Utils;
using Renrotec.Common.Utilities;
using Renrotec.DAL;
using Renrotec.DAL.Configuration;
using Renrotec.DAL.DTO.Configuration;
using Renrotec.DAL.DTO.MenuItems;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.TaxEngine.Management;
using Renrotec.TransactionManagement;
using log4net;
using Unity;
using Newtonsoft.Json;
using NodaTime;
using OrderItem = Renrotec.DAL.DTO.OrderItems.OrderItem;

namespace Renrotec.SessionManagement
{
    [Serializable]
    public partial class SessionManager : ISessionManager, IDisposable, ISerializable
    {
        /// <summary>
        /// Shared instance returned by CreateInstance. It is assigned only there, under the
        /// _keySessionManager lock, and stays null if loading throws, so the next call tries again.
        /// </summary>
        private static SessionManager _sessionManager;
        /// <summary>
        /// Source side of PublishedMessages. PublishMessage feeds it, and subscribers reach it only
        /// through the synchronized wrapper.
        /// </summary>
        private readonly Subject<Tuple<RenrotecTopic, RenrotecMessage>> _publishedMessages;
        /// <summary>
        /// Latest configuration from the cache manager's ConfigurationUpdated stream or from
        /// SetConfigurationForTesting. GetActiveDayPartIds throws InvalidOperationException while
        /// this is null.
        /// </summary>
        private OrderEntryConfiguration _currentConfiguration;
        /// <summary>
        /// Handle for the ConfigurationUpdated subscription made in InitializationAfterConstructor.
        /// </summary>
        private IDisposable _configurationSubscription;
        /// <summary>
        /// Backing field for TaxEngineManager, filled lazily from the Unity container or through
        /// the setter.
        /// </summary>
        private ITaxEngineManager _taxEngineManager;
        private readonly ITransactionManager _transactionManager;
        private bool _blnDisposed;
        /// <summary>
        /// Drives SnapshotSessionToFile on a thread-pool thread once its schedule is set in
        /// InitializationAfterConstructor.
        /// </summary>
        private Timer _timer;
        private int _snapshotRequired;

        /// <summary>
        /// Synchronize makes observers receive notifications one at a time, even when
        /// PublishMessage is called from several threads at once.
        /// </summary>
        public IObservable<Tuple<RenrotecTopic, RenrotecMessage>> PublishedMessages { get; }
        /// <summary>
        /// Replaces the configuration used for day-part lookups. A later ConfigurationUpdated
        /// notification overwrites it again.
        /// </summary>
        internal void SetConfigurationForTesting(OrderEntryConfiguration configuration)
        {
            _currentConfiguration = configuration;
        }

        /// <summary>
        /// This method executes code necessary to complete the construction of a SessionManager instance that is
        /// externally visible.
        /// It should only be called immediately after having constructed a new instance.
        /// All calls should be made in this private method themselves to execute in the constructor so that new instances
        /// always get fully constructioned.
        /// </summary>
        private void InitializationAfterConstructor()
        {
            // Each configuration pushed by the cache replaces the field as a whole, so day-part
            // lookups use the most recent one received.
            _configurationSubscription = _cacheManager.ConfigurationUpdated.Subscribe((c) =>
            {
                _currentConfiguration = c;
            });
            // A Timer built from just a callback has an infinite due time and stays idle until
            // Change gives it a schedule.
            _timer = new Timer(SnapshotSessionToFile);
            //Saving the snapshot file every minute is fine as the user of the system will still have to restore
            // to their session even if the snapshot time is set to be 1 minute since the last receipt was created
            _timer.Change(TimeSpan.FromMinutes(1), TimeSpan.FromMinutes(1));
        }

        /// <summary>
        /// Makes the store add and the listener registrations after it in AddUserSession run as one
        /// step, so two sessions being added at once cannot interleave.
        /// </summary>
        private readonly object _createSessionLock = new object();

        private readonly object _keySessionSnapshotToFile = new object();

        /// <summary>
        /// Injects the transaction manager; otherwise it takes the same steps as the parameterless
        /// constructor.
        /// </summary>
        private SessionManager(ITransactionManager transactionManager)
        {
            _transactionManager = transactionManager;

            // multiple clients could subscribe to this simultaneously which would be a lot of clients.
            _publishedMessages = new Subject<Tuple<RenrotecTopic, RenrotecMessage>>();
            // Subscribers get only the synchronized wrapper, never the raw subject.
            PublishedMessages = _publishedMessages.Synchronize();

            Id = Guid.NewGuid();
            // Initialize runs before InitializationAfterConstructor, so the stores exist and their
            // events are hooked before the timer's first tick a minute later. ShutdownInitiated is
            // cleared afterwards so the instance starts in the running state.
            Initialize();
            ShutdownInitiated = false;

            InitializationAfterConstructor();
        }

        private SessionManager()
        {
            // Creates its own TransactionManager instead of taking one from the caller.
            _transactionManager = new TransactionManager();
            // multiple clients could subscribe to this simultaneously which would be a lot of clients.
            _publishedMessages = new Subject<Tuple<RenrotecTopic, RenrotecMessage>>();
            PublishedMessages = _publishedMessages.Synchronize();

            Id = Guid.NewGuid();
            Initialize();
            ShutdownInitiated = false;

            InitializationAfterConstructor();
        }

        public ITaxEngineManager TaxEngineManager
        {
            get
            {
                // Resolution happens on the first get only; later gets return the cached instance
                // until the setter replaces it.
                if (_taxEngineManager == null)
                {
                    _taxEngineManager = UnityConfiguration.Resolve<ITaxEngineManager>();
                    if (_taxEngineManager == null)
                    {
                        // A container that yields null is reported at once here rather than at a
                        // later call on the tax engine.
                        throw new NullReferenceException(nameof(TaxEngineManager));
                    }
                }
                return _taxEngineManager;
            }
            // Setting a value bypasses container resolution entirely.
            set { _taxEngineManager = value; }
        }

        /// <summary>
        /// Builds an instance outside the shared singleton. Each call gets its own stores,
        /// configuration subscription and snapshot timer.
        /// </summary>
        public static SessionManager CreateEmptySessionManagerForTesting(ITransactionManager transactionManager)
        {
            return new SessionManager(transactionManager);
        }

        public static SessionManager CreateInstance()
        {
            try
            {
                // The null check and assignment both run under the lock, so concurrent first
                // callers all receive the same instance and LoadOrCreateSessionManager runs once.
                lock (_keySessionManager)
                {
                    if (_sessionManager == null)
                    {
                        _sessionManager = LoadOrCreateSessionManager();
                    }
                    return _sessionManager;
                }
            }
            catch (Exception ex)
            {
                // The failure is logged and rethrown, and _sessionManager is left unchanged.
                Log.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// Set by Shutdown so a second Shutdown call returns without touching the stores again.
        /// </summary>
        private bool ShutdownInitiated { get; set; }

        public Guid Id { get; set; }

        internal SessionStore _sessionStore;

        /// <summary>
        /// Creates an empty store on first access if none exists. Initialize normally sets the
        /// field before any other use.
        /// </summary>
        private SessionStore ObjectStore
        {
            get
            {
                if (_sessionStore == null)
                {
                    _sessionStore = new SessionStore();
                }
                return _sessionStore;
            }
            set { _sessionStore = value; }
        }

        private SessionListener _sessionListeners;

        private SessionListener Listeners
        {
            get
            {
                if (_sessionListeners == null)
                {
                    _sessionListeners = new SessionListener();
                }
                return _sessionListeners;
            }
            set { _sessionListeners = value; }
        }

        private SessionDevices _sessionDevices;

        private SessionDevices Devices
        {
            get
            {
                if (_sessionDevices == null)
                {
                    _sessionDevices = new SessionDevices();
                }
                return _sessionDevices;
            }
            set { _sessionDevices = value; }
        }

        /// <summary>
        /// Returns null when no cached location has this id or the location has no default order
        /// type; otherwise the enum value is cast to int.
        /// </summary>
        private static int? GetDefaultOrderTypeOfLocation(Guid locationId)
        {
            int? operationMode = null;
            Location location = _cacheManager.Locations.FirstOrDefault(l => l.LocationId == locationId);

            if (location != null)
            {
                if (location.DefaultOrderType.HasValue)
                {
                    operationMode = (int)location.DefaultOrderType.Value;
                }
            }

            return operationMode;
        }

        /// <summary>
        /// Returns the new SessionId when the store accepts the session. Returns Guid.Empty when
        /// ObjectStore.Add reports false. Every validation or store failure is logged and rethrown
        /// to the caller.
        /// </summary>
        private Guid AddUserSession(UserSession userSession)
        {
            try
            {
                if (userSession == null)
                {
                    throw new ArgumentNullException("userSession is null");
                }
                // MasterCheck must carry a check number before the session may be stored.
                if (userSession.MasterCheck.CheckNumber == null)
                {
                    throw new Exception("MasterCheck.CheckNumber cannot be null");
                }
                // A TransactionId of 0 is rejected.
                if (userSession.TransactionId == 0)
                {
                    throw new Exception("TransactionId cannot be 0");
                }

                // The device must already be registered in Devices; the system user id is the one
                // device id allowed without registration.
                if (!Devices.Contains(userSession.DeviceId) && userSession.DeviceId != SystemSettings.RenrotecSystemUserId)
                {
                    var exception = new RenrotecInvalidDeviceException(string.Format(CommonResource.session_invalid_device, userSession.DeviceId));
                    // Wrapped as a typed WCF fault so service clients receive the device error as
                    // a fault contract.
                    throw new FaultException<RenrotecInvalidDeviceException>(exception, CommonResource.faultreason_InvalidDevice);
                }

                lock (_createSessionLock)
                {
                    // Listeners are registered only if the store accepted the session.
                    if (ObjectStore.Add(userSession))
                    {
                        // The owning device listens first, then every customer-display device that
                        // GetCustomerDisplayDeviceIds returns for it.
                        AddListener(userSession.DeviceId, userSession.SessionId);

                        var cdDeviceIds = GetCustomerDisplayDeviceIds(userSession.DeviceId);
                        foreach (Guid deviceId in cdDeviceIds)
                        {
                            AddListener(deviceId, userSession.SessionId);
                        }
                        return userSession.SessionId;
                    }
                }

            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
            return Guid.Empty;
        }

        /// <summary>
        /// First cannot throw here, because GetActiveDayPartIds falls back to a single Guid.Empty
        /// when no day part is active.
        /// </summary>
        private Guid GetDayPartId(DateTime dt)
        {
            return GetActiveDayPartIds(dt).First();
        }

        /// <summary>
        /// Ranks the day parts active at the given time: lowest DayPartLayerNumber first, then the
        /// longest span first within a layer. Returns a list holding only Guid.Empty when none are
        /// active.
        /// </summary>
        private List<Guid> GetActiveDayPartIds(DateTime dt)
        {
            if (_currentConfiguration == null)
            {
                throw new InvalidOperationException("No configuration is available");
            }
            var dto  = OffsetDateTime.FromDateTimeOffset(dt.ToDateTimeOffsetSafely());
            var i = dto.ToInstant();
            // A span that crosses midnight gets a day added. For example, 22:00 to 02:00 is −20
            // hours plus one day, which gives 4 hours. A start equal to its end counts as zero
            // length.
            return new BusinessCalendar(_currentConfiguration).ActiveDayPartsForTime(i)
                        .OrderBy(d => d.DayPartLayerNumber)
                        .ThenByDescending(d => d.StartTimeOfDay <= d.EndTimeOfDay ? Period.Between(d.StartTimeOfDay, d.EndTimeOfDay).ToDuration() : (Period.FromDays(1) + Period.Between(d.StartTimeOfDay, d.EndTimeOfDay)).ToDuration())
                        .Select(dp => dp.DayPartId)
                        .DefaultIfEmpty(Guid.Empty)
                        .ToList();
        }

        // Gather all the AreaDayPartMenus within the WebOrdering Menu all belonging to the WebOrdering Area
        private List<AreaDayPartMenu> GetAreaDayPartMenusByMenuIdAndAreaId(Guid menuId, Guid areaId)
        {
            // Reads from the CALSAVOJson cache data already held by the cache manager.
            return _cacheManager.CALSAVOJson.CacheData.AreaDayPartMenus.GetAllItemsByDayMenuIdAndAreaId(menuId, areaId);
        }


        /// <summary>
        /// Returns the day part of the first area menu entry, in the order the cache returns them,
        /// that is active at the given time. Returns Guid.Empty when none match.
        /// </summary>
        public Guid GetApplicableDayPartId(DateTime submitToKitchenTime, Guid webOrderingMenuId, Guid areaId)
        {
            var activeDayPartID = Guid.Empty;
            // When nothing is active this list is just [Guid.Empty], so only a menu entry whose
            // DayPartId is Guid.Empty could match.
            var dayPartIds = GetActiveDayPartIds(submitToKitchenTime);
            // The cache's entry order decides between several active matches, not the layer and
            // length ranking of dayPartIds.
            foreach (var dayPartMenu in GetAreaDayPartMenusByMenuIdAndAreaId(webOrderingMenuId, areaId))
            {
                if (dayPartIds.Contains(dayPartMenu.DayPartId))
                {
                    activeDayPartID = dayPartMenu.DayPartId;
                    break;
                }
            }

            return activeDayPartID;
        }

        /// <summary>
        /// Initialize internal objects and start listeners
        /// </summary>
        private void Initialize()
        {
            Log.Debug("Session Manager:  Initialize called");

            // In both constructors the store is still null at this point, so this branch runs only
            // when Initialize is called on an instance that already holds sessions.
            if (_sessionStore != null && _sessionStore.Count > 0)
            {
                // Restoring previous snapshot file, need to dispose the objects
                Shutdown();
            }
            // Fresh stores replace any previous ones; event handlers are then attached to these
            // new objects.
            _sessionStore = new SessionStore();
            _sessionListeners = new SessionListener();
            _sessionDevices = new SessionDevices();
            AddEventListeners();
        }

        /// <summary>
        /// Shutdown and cleanup internal objects
        /// </summary>
        private void Shutdown()
        {
            Log.Info("Session Manager:  Shutdown called");
            // Guard against running the teardown twice.
            if (ShutdownInitiated)
            {
                return;
            }

            ShutdownInitiated = true;

            // Handlers are detached before the store is disposed.
            RemoveEventListeners();
            ObjectStore.Dispose();
        }

        /// <summary>
        /// Add listeners and start event subscribers
        /// </summary>
        private void AddEventListeners()
        {
            Log.Debug("Session Manager:  AddEventListeners called");
            // Attaches this manager's handlers to the store, listener and device change events
            // created in Initialize.
            ObjectStore.CheckChanged += OnCheckChanged;
            ObjectStore.SessionChanged += OnSessionChanged;
            ObjectStore.ParkedSessionChanged += OnParkedSessionChanged;
            ObjectStore.OrderChanged += OnOrderChanged;
            Listeners.ListenersChanged += OnListenersChanged;
            Devices.DeviceLocationChanged += OnDevicesChanged;
        }
        /// <summary>
        /// Remove listeners and stop event subscribers
        /// </summary>
        private void RemoveEventListeners()
        {
            Log.Info("Session Manager:  Removing listeners and subscribers");
            ObjectStore.SessionChanged -= OnSessionChanged;
            ObjectStore.ParkedSessionChanged -= OnParkedSessionChanged;
            ObjectStore.OrderChanged -= OnOrderChanged;
            Listeners.ListenersChanged -= OnListenersChanged;
            Devices.DeviceLocationChanged -= OnDevicesChanged;
        }

        #region IsEditable method

        private bool IsSessionEditable(Guid deviceId, Guid sessionId)
        {
            // Editability is decided entirely by the session store for this device and session
            // pair.
            return ObjectStore.IsEditable(deviceId, sessionId);
        }

        #endregion

        #region GetOwnedItems method

        private List<SessionObject> GetOwnedItems(Guid deviceId)
        {
            return ObjectStore.GetOwnedItems(deviceId);
        }

        #endregion

        #region GetLocationItems method

        private List<SessionObject> GetLocationItems(Guid locationId)
        {
            return ObjectStore.GetLocationItems(locationId);
        }

        #endregion

        #region SessionToUserSession method

        /// <summary>
        /// Returns null for a null input or for any session object that is not a UserSession.
        /// </summary>
        private static UserSession GenericSessionToUserSession(SessionObject so)
        {
            return so as UserSession;
        }

        #endregion

        #region Publish message method

        /// <summary>
        /// Subject.OnNext runs subscribers inline, so an exception thrown by a subscriber would
        /// reach this method. It is logged instead, and the publisher never sees it.
        /// </summary>
        public void PublishMessage(RenrotecTopic t, RenrotecMessage renrotecMsg)
        {
            try
            {
                _publishedMessages.OnNext(Tuple.Create(t, renrotecMsg));
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Sends the message once to every other location in the same area as locationId. The
        /// originating location is excluded.
        /// </summary>
        private void PublishMessageForAreaLocations(RenrotecTopic t, RenrotecMessage message, Guid locationId)
        {
            Log.DebugFormat("Publish message for areas in same area as locationId = {0}", locationId);
            // An empty or unknown location id publishes nothing.
            if (locationId != Guid.Empty)
            {
                Location currentLocation = _cacheManager.Locations.FirstOrDefault(l => l.LocationId == locationId);
                if (currentLocation != null)
                {
                    IEnumerable<Location> areaLocations =
                        _cacheManager.Locations.Where(l => l.AreaId == currentLocation.AreaId && l.LocationId != currentLocation.LocationId);

                    if (areaLocations != null)
                    {
                        Log.DebugFormat("publishing change message to {0} locations", areaLocations.Count());
                        foreach (Location location in areaLocations)
                        {
                            // The same message instance is re-stamped on each pass. After the
                            // loop, its LocationId holds the last location published to.
                            message.LocationId = location.LocationId;
                            PublishMessage(t, message);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds a PendingUpdatesAvailable message for one device, scoped InstanceOnly, with the
        /// payload wrapped under the UpdateData topic.
        /// </summary>
        private static RenrotecMessage CreatePendingUpdatesAvailableMessage(Guid deviceId, List<Guid> packages)
        {
            var message = new RenrotecMessage
            {
                SourceId = deviceId,
                SessionId = Guid.Empty,
                Event = RenrotecEvent.PendingUpdatesAvailable,
                Priority = MessagePriorityType.Normal,
                MessageScope = MessageScopeType.InstanceOnly
            };
            // The Source node carries the originating device id as a DeviceId attribute.
            var info = new MessageInfo { Name = "Source", Value = string.Empty };
            var att = new MessageInfoAttrib { Name = "DeviceId", Value = deviceId.ToString() };
            info.MessageAttrbutes.Add(att);

            // The ConfigurationUpdateArrived container holds a single PackageId child.
            var container = new MessageContainer { Name = "ConfigurationUpdateArrived" };
            container.Children.Add(new MessageInfo { Name = "PackageId", Value = Guid.Empty.ToString() });
            info.Containers.Add(container);

            var msg = RenrotecMessage.PrepareRenrotecMessageTree(RenrotecTopic.UpdateData, RenrotecEvent.PendingUpdatesAvailable, MessagePriorityType.Normal, info, true);
            message.Payload = msg;

            return message;
        }

        /// <summary>
        /// Turns an order-change event into a SessionData message. The container is named after the
        /// action, and one child per order item is named after the item's runtime type.
        /// </summary>
        private RenrotecMessage CreateOrderChangedMessage(OrderChangedEventArgs e)
        {
            var message = new RenrotecMessage
            {
                BroadcastLocalMessages = e.Destination.BroadcastLocalMessages,
                SourceId = e.DeviceId,
                LocationId = e.LocationId,
                Event = RenrotecEvent.OrderChange,
                Priority = MessagePriorityType.Normal,
                MessageScope = MessageScopeType.ObjectScope,
                SessionId = e.SessionId
            };

            // The Source node carries the originating device id as a DeviceId attribute.
            var info = new MessageInfo { Name = "Source", Value = string.Empty };
            var att = new MessageInfoAttrib { Name = "DeviceId", Value = e.DeviceId.ToString() };
            info.MessageAttrbutes.Add(att);

            var container = new MessageContainer { Name = e.ActionPerformed.ToString() };
            // Children are built only when OrderItemIds has entries, though the loops walk
            // OrderItems. Otherwise the container is sent empty.
            if (e.OrderItemIds != null && e.OrderItemIds.Count > 0)
            {
                // A selection carries each item's id, plus expedite reason, description, request
                // time and requesting user when expedite details exist.
                if (e.ActionPerformed == OrderChangedEventType.OrderItemsSelected)
                {
                    foreach (var item in e.OrderItems)
                    {
                        var attributes = new List<MessageInfoAttrib>
                        {
                            new MessageInfoAttrib
                            {
                                Name = "Object",
                                Value = item.OrderItemId.ToString()
                            }
                        };
                        if (item.ExpediteDetails != null)
                        {
                            attributes.Add(new MessageInfoAttrib
                            {
                                Name = "ExpediteReasonId",
                                Value = item.ExpediteDetails.ExpediteReason.ExpediteReasonId.ToString()
                            });
                            attributes.Add(new MessageInfoAttrib
                            {
                                Name = "ExpediteDescription",
                                Value = item.ExpediteDetails.ExpediteReason.Description
                            });
                            attributes.Add(new MessageInfoAttrib
                            {
                                Name = "ExpediteRequestedOn",
                                Value = item.ExpediteDetails.RequestedOn.ToString(CultureInfo.InvariantCulture)
                            });
                            attributes.Add(new MessageInfoAttrib
                            {
                                Name = "ExpediteRequestedByUserId",
                                Value = item.ExpediteDetails.UserId.ToString()
                            });
                        }
                        container.Children.Add(new MessageInfo
                        {
                            Name = item.GetType().Name,
                            MessageAttrbutes = attributes
                        });
                    }
                }
                else if (e.ActionPerformed == OrderChangedEventType.OrderItemsSelectionCleared)
                {
                    foreach (var item in e.OrderItems)
                    {
                        var attributes = new List<MessageInfoAttrib>
                        {
                            new MessageInfoAttrib
                            {
                                Name = "Object",
                                Value = item.OrderItemId.ToString()
                            }
                        };
                        container.Children.Add(new MessageInfo
                        {
                            Name = item.GetType().Name,
                            MessageAttrbutes = attributes
                        });
                    }
                }
                else if (e.ActionPerformed == OrderChangedEventType.OrderItemRemoved)
                {
                    // A removal sends only the item ids.
                    foreach (var item in e.OrderItems)
                    {
                        var attInfo = new MessageInfo { Name = item.GetType().Name };
                        attInfo.MessageAttrbutes.Add(
                            new MessageInfoAttrib
                            {
                                Name = "Object",
                                Value = item.OrderItemId.ToString()
                            }
                        );
                        container.Children.Add(attInfo);
                    }
                }
                else if (e.ActionPerformed == OrderChangedEventType.OrderRecallItem)
                {
                    // A recall sends the full item serialized as UTF-8 JSON, not just its id.
                    foreach (var item in e.OrderItems)
                    {
                        var attInfo = new MessageInfo { Name = item.GetType().Name };
                        attInfo.MessageAttrbutes.Add(
                            new MessageInfoAttrib
                            {
                                Name = "Object",
                                Value = JsonSerializationUtility.SerializeObject(Encoding.UTF8, item)
                            }
                        );
                        container.Children.Add(attInfo);
                    }
                }
                else
                {
                    // Every other action also sends the full item as JSON.
                    foreach (var item in e.OrderItems)
                    {
                        var attInfo = new MessageInfo { Name = item.GetType().Name };
                        attInfo.MessageAttrbutes.Add(
                            new MessageInfoAttrib
                            {
                                Name = "Object",
                                Value = JsonSerializationUtility.SerializeObject(Encoding.UTF8, item)
                            }
                        );
                        container.Children.Add(attInfo);
                    }
                }
            }
            // The container is attached even when it has no children, so receivers always see the
            // action name.
            info.Containers.Add(container);

            var msg = RenrotecMessage.PrepareRenrotecMessageTree(RenrotecTopic.SessionData, RenrotecEvent.OrderChange, MessagePriorityType.Normal, info, true);
            message.Payload = msg;

            return message;
        }

        /// <summary>
        /// Builds the customer-display variant: an Acknowledge envelope around an OrderChange tree
        /// on the CDSessionData topic, with no per-item children.
        /// </summary>
        private RenrotecMessage CreateOrderChangedMessageForCustomerDisplay(OrderChangedEventArgs e)
        {
            var message = new RenrotecMessage
            {
                BroadcastLocalMessages = e.Destination.BroadcastLocalMessages,
                SourceId = e.DeviceId,
                LocationId = e.LocationId,
                Event = RenrotecEvent.Acknowledge,
                Priority = MessagePriorityType.Normal,
                MessageScope = MessageScopeType.ObjectScope,
                SessionId = e.SessionId
            };

            var info = new MessageInfo { Name = "Source", Value = string.Empty };
            var att = new MessageInfoAttrib { Name = "DeviceId", Value = e.DeviceId.ToString() };
            info.MessageAttrbutes.Add(att);

            // When the session is found, the whole UserSession is serialized as one attribute
            // named after its runtime type. When it is not found, only the device id is sent.
            var msgUserSession = GetUserSession(e.SessionId);

            if (msgUserSession != null)
            {
                att = new MessageInfoAttrib
                {
                    Name = msgUserSession.GetType().Name,
                    Value = JsonConvert.SerializeObject(msgUserSession)
                };
                info.MessageAttrbutes.Add(att);
            }

            // The container carries only the action name, with no children.
            var container = new MessageContainer { Name = e.ActionPerformed.ToString() };
            info.Containers.Add(container);

            var msg = RenrotecMessage.PrepareRenrotecMessageTree(RenrotecTopic.CDSessionData, RenrotecEvent.OrderChange, MessagePriorityType.Normal, info, true);
            message.Payload = msg;

            return message;
        }

        #endregion

        #region Adjust Stock Levels For OrderItems methods

        /// <summary>
        /// Both stock methods pass through to UpdateStockLevels; true means increase and false
        /// means decrease.
        /// </summary>
        public void IncreaseStockLevels(List<OrderItem> orderItems)
        {
            UpdateStockLevels(orderItems, true);
        }

        public void DecreaseStockLevels(List<OrderItem> orderItems)
        {
            UpdateStockLevels(orderItems, false);
        }

        #endregion
    }
}
