using System;
using System.Linq;
using System.Reflection;
using AutoMapper;
using log4net;
using CyvoFen.Framework.Core.Logging;
using CyvoFen.OrderEntry.CalculationEngine;
using CyvoFen.OrderEntry.CustomerDisplay;
using CyvoFen.OrderEntry.ScannerManagement;
using Renrotec.AdminManagement;
using Renrotec.CacheManagement;
using Renrotec.Common.Messages;
using Renrotec.Common.Utils;
using Renrotec.ConfigurationManagement;
using Renrotec.DailyManagement;
using Renrotec.DAL.Configuration;
using Renrotec.GuestEngine.GuestManagement;
using Renrotec.KitchenEngine.Interfaces;
using Renrotec.KitchenEngine.KitchenManagement;
using Renrotec.KitchenEngine.Internal;
using Renrotec.KitchenEngine.Transaction;
using Renrotec.MemberManagement;
using Renrotec.MessageManagement;
using Renrotec.OfferManagement.Contracts;
using Renrotec.OrderManagement;
using Renrotec.OrderManagement.Handlers.WebOrdering.MapperProfiles;
using Renrotec.OrderManagement.Services.OrderEntryEvents.Contracts;
using Renrotec.PaymentManagement;
using Renrotec.PrintEngine.PrintManagement;
using Renrotec.ScheduleManagement;
using Renrotec.SessionManagement;
using Renrotec.SocketManagement;
using Renrotec.TableManagement;
using Renrotec.TaxEngine.Management;
using Renrotec.TeamManagement;
using Renrotec.TextMessagingManagement;
using Renrotec.TimeClockManagement;
using Renrotec.TransactionManagement;
using Quartz;
using Quartz.Impl;
using Quartz.Spi;
using Unity;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive;
using System.Reactive.Concurrency;

namespace Renrotec.WebServices.ConfigurationState
{
    internal partial class AppState : IDisposable
    {
        private static readonly ILog Log =
        LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Quartz scheduler owned by this state; it is paused and shut down in Dispose.
        /// </summary>
        private readonly Quartz.IScheduler _scheduler = new StdSchedulerFactory().GetScheduler().GetAwaiter().GetResult();

        private readonly CompositeDisposable _subscriptions = new CompositeDisposable();
        /// <summary>
        /// Published (hot) configuration stream; nothing flows until Start calls Connect, so every
        /// subscriber below sees the same updates.
        /// </summary>
        private readonly IConnectableObservable<OrderEntryConfiguration> _connectionToConfiguration;
        /// <summary>
        /// Signals that UpdateConfiguration finished rebuilding the managers for the latest
        /// configuration.
        /// </summary>
        private readonly Subject<Unit> _updateConfigurationComplete = new Subject<Unit>();

        public DailyManager DailyMgr { get; set; } = null;
        public CacheManager CacheMgr { get; }
        public ConfigurationLogger ConfigurationLogger { get; }
        public SocketCustomerDisplayManager CustomerDisplayMgr { get; }
        public MessageManager MessageMgr { get; }
        public ConfiguredPmsAdapterFactory PmsAdapterFactory { get; }
        public ISessionManager SessionMgr { get; }
        public SocketManager SocketMgr { get;}
        public TableNotificationSubscription TableNotifier { get; }
        public TaxEventGenerator TaxEvents { get; }
        public TimeCardNotificationSubscription TimeCardNotifier { get; }
        public OrderEntryConfiguration CurrentConfiguration { get; private set; }
        public AdjustmentManager AdjustmentMgr { get; private set; }
        public OrderManager OrderMgr { get; private set; }
        public OfflinePaymentThread OfflineCreditCardThread { get; }
        public FileUpdateQueue.AuditLogSessionQueue AuditLogSessionQueue { get; }
        public ReportingService ReportingService { get; private set; }
        public IKitchenSystem KitchenSystem { get; private set; }
        public IKitchenPrintingSystem KitchenPrintingSystem { get; private set; }
        public NotificationManagement.OfflineQueue.OfflineThread OfflineThread { get; }
        public FileUpdateQueue.OfflineOfferRedemptionQueue OfflineOfferRedemptionQueue { get; }

        public DataTransferScheduler DataTransferSchdlr = null;

        /// <summary>
        /// Wires managers and message streams in dependency order; configuration-driven managers
        /// are only built when Start connects the configuration stream.
        /// </summary>
        public AppState(ISessionManager sessionManager)
        {
            // The job factory must be set before the scheduler starts so jobs are created through
            // the container.
            _scheduler.JobFactory = UnityDependencyResolver.Resolve<IJobFactory>(UnityDependencyResolver.Container);

            SessionMgr = sessionManager;
            MessageMgr = MessageManager.Instance;
            TaxEvents = new TaxEventGenerator();
            CacheMgr = CacheManager.Instance;
            _connectionToConfiguration = CacheMgr.ConfigurationUpdated.Publish();
            // Registered first so UpdateConfiguration runs before the other subscribers to the
            // same stream.
            _connectionToConfiguration.Subscribe(UpdateConfiguration).DisposeWith(_subscriptions);

            // Pairs each configuration with its completion signal, so subscribers see a
            // configuration only after the managers were rebuilt for it; pairing is by position,
            // one completion per update.
            var configReady = Observable.Zip(
                _connectionToConfiguration,
                _updateConfigurationComplete,
                (configuration, unit) => configuration);

            // The daily manager waits on configReady rather than the raw configuration, so it
            // never reads half-built order or adjustment managers.
            DailyMgr = new DailyManager(configReady, RenrotecServices.SessionMgr, _scheduler);

            SocketMgr = new SocketManager(ApplicationSettings.SocketPort, TaskPoolScheduler.Default, MessageMgr.DispatchedMessages);

            TableNotifier = new TableNotificationSubscription(
                () => UnityDependencyResolver.Resolve<TableManager>(UnityDependencyResolver.Container),
                MessageMgr.SentReceivedMessages);

            CustomerDisplayMgr = new SocketCustomerDisplayManager(
                _connectionToConfiguration,
                UnityDependencyResolver.Container,
                MessageMgr.DispatchedMessages);

            TimeCardNotifier = new TimeCardNotificationSubscription(
                () => UnityDependencyResolver.Resolve<TimeCardManager>(UnityDependencyResolver.Container),
                MessageMgr.SentReceivedMessages);

            TimeCardManager.StartBreakChecker(sessionManager, TimeCardNotifier, SocketMgr, CacheMgr);

            // Every published-message source is funnelled through one handler; messages are moved
            // to the task pool so publishers are not blocked.
            SubscribeToPublishedMessages(AdminManager.PublishedMessages);
            SubscribeToPublishedMessages(CacheMgr.PublishedMessages);

            SubscribeToPublishedMessages(HouseKeeping.PublishedMessages);
            SubscribeToPublishedMessages(Manager.PublishedMessages);
            SubscribeToPublishedMessages(PaymentMessaging.PublishedMessages);
            SubscribeToPublishedMessages(PrintEngineManager.Instance.PublishedMessages);
            SubscribeToPublishedMessages(ScheduleManager.PublishedMessages);
            SubscribeToPublishedMessages(SessionMgr.PublishedMessages);

            SubscribeToPublishedMessages(TableNotifier.PublishedMessages);
            SubscribeToPublishedMessages(TaxEvents.PublishedMessages);
            SubscribeToPublishedMessages(TimeCardNotifier.PublishedMessages);

            this.ConfigurationLogger = new ConfigurationLogger(CacheMgr.ConfigurationUpdated);
            this.PmsAdapterFactory = new ConfiguredPmsAdapterFactory(SystemSettings.Instance);

            // Must run on the constructing thread because the mapper profile registration inside
            // it is not thread-safe.
            WebOrderingApiStart(configReady);

            SubscribeToPublishedMessages(DailyMgr.PublishedMessages);
            SubscribeToMenuChangedNotifications();

            // The server device id is shared by both offline queues started below.
            var deviceId = sessionManager.RegisterServerDevice();

            OfflineCreditCardThread = new OfflinePaymentThread(CreditCardManager.Instances, sessionManager, deviceId);
            OfflineCreditCardThread.Start();
            AuditLogSessionQueue = FileUpdateQueue.AuditLogSessionQueue.Instance;
            OfflineOfferRedemptionQueue = FileUpdateQueue.OfflineOfferRedemptionQueue.Instance;
            OfflineThread = new Renrotec.NotificationManagement.OfflineQueue.OfflineThread(
                sessionManager,
                CacheMgr,
                deviceId);
            OfflineThread.Start();

            // This scheduler is to handle some of the Delta and Data transfers to cloud //
            DataTransferSchdlr = DataTransferScheduler.Instance;
            DataTransferSchdlr.SessionManager = SessionMgr;
            DataTransferSchdlr.Start();

            // Started last, after every dependency its jobs may resolve has been built.
            _scheduler.Start().GetAwaiter().GetResult();
        }

        private void WebOrderingApiStart(IObservable<OrderEntryConfiguration> configurationUpdatedAndAppStateReconfigured)
        {
            // The mapper is not thread-safe - need this to happen early on main thread
            AutoMapper.Mapper.Configuration.AddProfile(new WebOrderApiMapperProfile());

            // This is something we want to do once for the life of the application

            // In the scenario for cloud, when we turn on our cloud licenses, the result is a 
            // ConfigUpdated event, which then results in this code re-running, but because 
            // we only care about the first in the sequence, this code will only run once 
            // to initialize our WebOrderingApi functionality.  If there is a license change, 
            // it won't impact the web ordering api.  If there is a change to some other configuration
            // then we will react to that change too, but the WebOrderingApi won't be impacted because
            // we don't want to rebuild the connection clients, just because a printer has changed.
            // Yes, that would technically be the correct thing to do, but it would introduce a lot 
            // of complexity into this change that is not really needed.  If that level of changes
            // ever become needed, then we can address it then.
            Observable.Merge(configurationUpdatedAndAppStateReconfigured.Select(_ => Unit.Default))
                .FirstAsync()
                .Select(_ => UnityDependencyResolver.Resolve<IWOAPISubscriber>(UnityDependencyResolver.Container))
                .SelectMany(apiSubscriber => Observable.FromAsync(ct => apiSubscriber.ConnectToHub(ct), TaskPoolScheduler.Default))
                .Subscribe(_ => { }, ex => this.Log().Error("Error subscribing to OrderEntryConfiguration observable, unable to connect to Web Ordering Api", ex))
                .DisposeWith(_subscriptions);
        }

        private void SubscribeToPublishedMessages(IObservable<Tuple<Common.Topic.RenrotecTopic, RenrotecMessage>> source)
        {
            // Errors end only that source's subscription; other sources keep flowing.
            source.ObserveOn(TaskPoolScheduler.Default)
                .Subscribe(DispatchPublishedMessage, ex => Log.Error("PublishedMessages ended with error", ex))
                .DisposeWith(_subscriptions);
        }

        private void SubscribeToMenuChangedNotifications()
        {
            var offerManager = UnityDependencyResolver.Resolve<IOfferManager>(UnityDependencyResolver.Container);
            var menuChangedNotifier = UnityDependencyResolver.Resolve<IOrderEntryEventNotifier>(UnityDependencyResolver.Container);

            // The first upload runs at startup and each menu change triggers another; each branch
            // falls back to false on error, and a failed change-driven upload does not stop later
            // change-driven uploads.
            Observable.FromAsync(ct => offerManager.UploadMenu(ct), TaskPoolScheduler.Default)
                .Catch<bool, Exception>(ex =>
                {
                    this.Log().Error("Error on initial upload of the Menu data for OfferProvider.", ex);
                    return Observable.Return(false);
                })
                .Merge(menuChangedNotifier.ObserveMenuChangedNotifications(CacheMgr.CurrentSite.SiteId)
                    .SelectMany(_ => Observable.FromAsync(ct => offerManager.UploadMenu(ct), TaskPoolScheduler.Default)
                        .Catch<bool, Exception>(ex =>
                        {
                            this.Log().Error("Error uploading Menu data for OfferProvider.", ex);
                            return Observable.Return(false);
                        })))
                .Subscribe(isUploaded =>
                {
                    if (!isUploaded)
                    {
                        this.Log().Warn("Menu data was not uploaded for OfferProvider.");
                    }
                }, ex => this.Log().Error("Error subscribing to Menu changes for OfferProvider.", ex))
                .DisposeWith(_subscriptions);
        }

        public void Start()
        {
            SocketMgr.StartListener();
            // Connecting here releases configuration updates; the listener starts first so clients
            // can connect before configuration-driven messages are sent.
            _connectionToConfiguration.Connect()
                .DisposeWith(_subscriptions);
        }

        public void Dispose()
        {
            // Subscriptions go first so no configuration update or message reaches components
            // while they are being disposed.
            _subscriptions.Dispose();

            _scheduler.PauseAll().GetAwaiter().GetResult();
            DataTransferSchdlr.Dispose();
            CustomerDisplayMgr.Dispose();
            OfflineCreditCardThread.Dispose();
            DailyMgr.Dispose();
            SocketMgr.Dispose();
            TableNotifier.Dispose();
            this.ConfigurationLogger.Dispose();
            this.PmsAdapterFactory.Dispose();
            this.OfflineThread.Dispose();
            _scheduler.Shutdown().GetAwaiter().GetResult();
        }

        private void UpdateConfiguration(OrderEntryConfiguration config)
        {
            try
            {
                // A null update falls back to the shared default configuration instance.
                CurrentConfiguration = config ?? OrderEntryConfiguration.Instance;

                ReportingService = new ReportingService(CurrentConfiguration, RenrotecServices.SessionMgr, CacheMgr,
                    UnityDependencyResolver.Resolve<ITimeClockFactory>(UnityDependencyResolver.Container));

                AdjustmentMgr = new AdjustmentManager(
                    CurrentConfiguration,
                    UnityDependencyResolver.Resolve<ILoyalty>(UnityDependencyResolver.Container),
                    UnityDependencyResolver.Resolve<ITaxEngineManager>(UnityDependencyResolver.Container),
                    UnityDependencyResolver.Resolve<CheckCalculationHandler>(UnityDependencyResolver.Container),
                    UnityDependencyResolver.Resolve<IOfferManager>(UnityDependencyResolver.Container));

                // Built before OrderManager because the same kitchen instances are passed into it
                // and its KitchenManager.
                KitchenSystem = CreateKitchenSystemFromSettings();
                KitchenPrintingSystem = CreatePrintingSystemFromSettings();
                OrderMgr = new OrderManager(
                    CurrentConfiguration,
                    UnityDependencyResolver.Resolve<ILoyalty>(UnityDependencyResolver.Container),
                    AdjustmentMgr,
                    UnityDependencyResolver.Resolve<ICustomerManager>(UnityDependencyResolver.Container),
                    UnityDependencyResolver.Resolve<IQualifierEngine>(UnityDependencyResolver.Container),
                    UnityDependencyResolver.Resolve<IAdminManager>(UnityDependencyResolver.Container),
                    UnityDependencyResolver.Resolve<ITransactionManager>(UnityDependencyResolver.Container),
                    UnityDependencyResolver.Resolve<ITaxEngineManager>(UnityDependencyResolver.Container),
                    UnityDependencyResolver.Resolve<IConfigurationManager>(UnityDependencyResolver.Container),
                    new KitchenManager(KitchenSystem, KitchenPrintingSystem, CacheMgr),
                    UnityDependencyResolver.Resolve<ITeamManager>(UnityDependencyResolver.Container),
                    UnityDependencyResolver.Resolve<ICacheManager>(UnityDependencyResolver.Container),
                    UnityDependencyResolver.Resolve<IComboManager>(UnityDependencyResolver.Container),
                    UnityDependencyResolver.Resolve<IOfferManager>(UnityDependencyResolver.Container),
                    UnityDependencyResolver.Resolve<IScannerManager>(UnityDependencyResolver.Container),
                    KitchenSystem,
                    UnityDependencyResolver.Resolve<ISessionManager>(UnityDependencyResolver.Container)
                    );
                UnityDependencyResolver.Resolve<IOfferManager>(UnityDependencyResolver.Container);
            }
            catch (Exception ex)
            {
                // Failures are logged but not rethrown, so the completion signal below still fires
                // and the Zip stays paired with configuration updates.
                Log.Fatal(ex);
                if (System.Diagnostics.Debugger.IsAttached)
                {
                    System.Diagnostics.Debugger.Break();
                }
            }

            try
            {
                // Guarded separately so an exception thrown by a downstream configReady subscriber
                // cannot break the configuration subscription.
                _updateConfigurationComplete.OnNext(Unit.Default);
            }
            catch (Exception ex)
            {
                Log.Fatal(ex);
                if (System.Diagnostics.Debugger.IsAttached)
                {
                    System.Diagnostics.Debugger.Break();
                }
            }
        }

        private IKitchenSystem CreateKitchenSystemFromSettings()
        {
            // The setting is matched case-insensitively; any unrecognised value falls back to the
            // simulator.
            var kms = ServerSystemSetting.KitchenManagementEngine.ToLower();
            switch (kms)
            {
                case "internal":
                    // The internal kitchen system is the same type as the printing system, so a
                    // separate instance is built from the same settings.
                    return CreatePrintingSystemFromSettings();
                case "logiccontrols":
                    return KitchenEngine.LogicControls.KitchenSystem.Instance;
                case "qsr":
                    return KitchenEngine.QSRAdapter.KitchenSystem.Instance;
                case "freshkds":
                    return KitchenEngine.FreshKDS.KitchenSystem.Instance;
                default:
                    return new KitchenEngine.KitchenManagement.Simulator.KitchenSystem();
            }
        }

        private KitchenSystem CreatePrintingSystemFromSettings()
        {
            // A missing setting becomes "not set", which falls through to the default with a
            // warning.
            var ps = SystemSettings.Instance.GetSetting("Kitchen", "PresentationMode")?.Value ?? "not set";
            PresentationMode pm;
            switch (ps.Trim().ToLower())
            {
                case "standard":
                    pm = PresentationMode.StandardReporting;
                    break;
                case "custom":
                    pm = PresentationMode.CustomPresentation;
                    break;
                default:
                    Log.WarnFormat("Unknown PresentationMode.  Using default:  {0}", PresentationMode.CustomPresentation);
                    pm = PresentationMode.CustomPresentation;
                    break;
            }
            return new KitchenEngine.Internal.KitchenSystem(
                pm,
                ServerSystemSetting.NotifyOtherStationsEnabled,
                ServerSystemSetting.KitchenConsolidateLikeItems,
                ServerSystemSetting.SiteInfo.EnableSeatNumber
                );
        }
    }
}
