/*
 * Keeps a map from device id to customer display and routes socket messages to it. Each
 * configuration update rebuilds the map. It merges cached customer-display records with payment
 * devices of type 3 or 4 from DeviceDal, builds displays through CustomerDisplayFactory, and keys
 * each one by its first attached device. Incoming socket events are looked up by device id and
 * handed to the dispatcher. The dispatcher resolves the handler type registered for the message's
 * event in the constructor. Exceptions are logged at each stage instead of escaping to the
 * observables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reflection;
using Renrotec.CacheManagement;
using Renrotec.CacheManagement.CALSAVOJsonDAL;
using Renrotec.Common.Events;
using Renrotec.Common.Messages;
using Renrotec.Common.Topic;
using Renrotec.DAL;
using Renrotec.DAL.Configuration;
using Renrotec.DAL.DTO.Configuration;
using Renrotec.DAL.DTO.Interface;
using log4net;
using Unity;
using CyvoFen.OrderEntry.CustomerDisplay.MessageHandling;
using CyvoFen.OrderEntry.CustomerDisplay.MessageHandling.Dispatchers;

namespace CyvoFen.OrderEntry.CustomerDisplay
{
    public class SocketCustomerDisplayManager : IDisposable
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private static readonly ILog CustomerDisplayLog = LogManager.GetLogger("CustomerDisplay");
        /// <summary>
        /// Static, so each constructed manager overwrites the value held for all instances.
        /// </summary>
        private static IObservable<OrderEntryConfiguration> _configurationUpdated;

        private static readonly CacheManager _cacheManager = CacheManager.Instance;

        private readonly IMessageHandlerDispatcher _dispatcher;
        /// <summary>
        /// Keyed by the id of each record's first device; a second record sharing that id makes Add
        /// throw, and the catch in RegisterCustomerDisplays ends the rebuild there.
        /// </summary>
        private readonly IDictionary<Guid, ICustomerDisplay> _displays = new Dictionary<Guid, ICustomerDisplay>();
        private bool _disposed;
        private readonly IDisposable _configurationSubscription;
        private readonly IUnityContainer _container;
        private readonly Subject<Tuple<RenrotecTopic, RenrotecMessage>> _publishedMessages = new Subject<Tuple<RenrotecTopic, RenrotecMessage>>();

        public IObservable<Tuple<RenrotecTopic, RenrotecMessage>> PublishedMessages { get; set; }

        public SocketCustomerDisplayManager(IObservable<OrderEntryConfiguration> configurationUpdated,
            IUnityContainer container, IObservable<RenrotecEventArgs> socketDispatchEvents)
        {
            _configurationUpdated = configurationUpdated;
            _dispatcher = new UnityMessageHandlerDispatcher(container);
            // Handlers registered at the end of the constructor serve messages for whatever
            // displays the refresh has built.
            _configurationSubscription = _configurationUpdated.Subscribe(RefreshCustomerDisplays);

            _container = container;

            socketDispatchEvents.Subscribe(OnReceivedRenrotecMessage);

            RegisterMessageHandling();
        }

        public void Dispose()
        {
            // Repeated calls return at once, so displays are disposed only once.
            if (_disposed)
            {
                return;
            }

            _disposed = true;
            _configurationSubscription.Dispose();

            foreach (KeyValuePair<Guid, ICustomerDisplay> display in _displays)
            {
                var item = display.Value as IDisposable;
                if (item != null)
                    item.Dispose();
            }
        }

        private void RefreshCustomerDisplays(OrderEntryConfiguration configuration)
        {
            try
            {
                List<Renrotec.DAL.CustomerDisplay> config = _cacheManager.CALSAVOJson.CacheData.CustomerDisplays.GetAllItems();

                List<IPaymentDevice> addtionalCustomerDisplays;
                using (var dal = new DeviceDal())
                {
                    addtionalCustomerDisplays =
                        dal.GetPaymentDevices().Where(d => d.DeviceType == 3 || d.DeviceType == 4).ToList();
                }

                // Only PaymentHTTPDevice entries are converted, mapping the port number into
                // ComPort and the host into IpAddress; their device type of 3 or 4 then routes
                // them to PX7 in the factory.
                foreach (IPaymentDevice item in addtionalCustomerDisplays)
                {
                    if (item is PaymentHTTPDevice)
                    {
                        var http = item as PaymentHTTPDevice;
                        if (http == null) continue;
                        config.Add(new Renrotec.DAL.CustomerDisplay
                        {
                            ComPort = http.PortNumber,
                            IpAddress = http.Host,
                            Name = item.Name,
                            CustomerDisplayId = item.PaymentDeviceId,
                            Disabled = http.Disabled,
                            Devices = (ICollection<Renrotec.DAL.Device>)item.Devices,
                            DeviceType = item.DeviceType
                        });
                    }
                }

                RegisterCustomerDisplays(config);
            }
            catch (Exception ex)
            {
                // A failure here skips the rebuild, leaving the previously registered displays in
                // place.
                Log.Warn("Unable to refresh customer display configuration", ex);
                CustomerDisplayLog.Warn("Unable to refresh customer display configuration", ex);
            }
        }

        private void RegisterCustomerDisplays(IEnumerable<Renrotec.DAL.CustomerDisplay> dtos)
        {
            try
            {
                // The map is cleared before the rebuild; displays removed here are disposed first.
                foreach (ICustomerDisplay old in _displays.Values)
                {
                    var item = old as IDisposable;
                    if (item != null)
                        item.Dispose();
                }
                _displays.Clear();

                foreach (Renrotec.DAL.CustomerDisplay dto in dtos)
                {
                    if (dto.Disabled)
                    {
                        Log.WarnFormat("Customer display is disabled. Id: {0} | Name: {1}", dto.CustomerDisplayId, dto.Name);
                        continue;
                    }

                    // Skipped because the map key comes from the first attached device.
                    if (dto.Devices.Any() == false)
                    {
                        Log.WarnFormat("Customer display is not attached to a device. Id: {0} | Name: {1}", dto.CustomerDisplayId, dto.Name);
                        continue;
                    }

                    var tag = CustomerDisplayFactory.Create(dto);
                    // A null from the factory has already been logged there, so it is dropped
                    // without another message.
                    if (tag != null)
                        _displays.Add(dto.Devices.First().DeviceId, tag);
                }
            }
            catch (Exception e)
            {
                Log.Error("An error occurred while register displays.", e);
            }
        }

        private void OnReceivedRenrotecMessage(RenrotecEventArgs e)
        {
            try
            {
                // Exceptions are caught here so they do not propagate back into the event
                // observable's callback.
                ReceivedRenrotecMessage(e.DeviceId, e.Message);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        private void ReceivedRenrotecMessage(Guid deviceId, RenrotecMessage msg)
        {
            // Messages for devices without a registered display are ignored.
            if (_displays.ContainsKey(deviceId))
            {
                var display = _displays[deviceId];

                try
                {
                    _dispatcher.Handle(msg, display);
                }
                catch (Exception e)
                {
                    Log.Error(e);
                }
            }
        }

        /// <summary>
        /// One handler type may serve several events: ClearScreenHandler covers both ClearScreen
        /// and Reset, and PaymentMessageHandler covers seven payment and check events.
        /// </summary>
        private void RegisterMessageHandling()
        {
            _dispatcher.RegisterHandler<OrderChangedMessageHandler>(RenrotecEvent.ModifyItemBatch);
            _dispatcher.RegisterHandler<DeviceLocationMessageHandler>(RenrotecEvent.DeviceTransfer);
            _dispatcher.RegisterHandler<AdjustmentMessageHandler>(RenrotecEvent.ApplyAdjustment);
            _dispatcher.RegisterHandler<ClearScreenHandler>(RenrotecEvent.ClearScreen);
            _dispatcher.RegisterHandler<ClearScreenHandler>(RenrotecEvent.Reset);
            _dispatcher.RegisterHandler<PaymentMessageHandler>(RenrotecEvent.StartNewCheck);
            _dispatcher.RegisterHandler<PaymentMessageHandler>(RenrotecEvent.ReprintReceipt);
            _dispatcher.RegisterHandler<PaymentMessageHandler>(RenrotecEvent.PaymentTransaction);
            _dispatcher.RegisterHandler<PaymentMessageHandler>(RenrotecEvent.AddGratuity);
            _dispatcher.RegisterHandler<PaymentMessageHandler>(RenrotecEvent.RemoveGratuity);
            _dispatcher.RegisterHandler<PaymentMessageHandler>(RenrotecEvent.VoidPayment);
            _dispatcher.RegisterHandler<PaymentMessageHandler>(RenrotecEvent.ExcessPaymentRefunded);
        }
    }
}
