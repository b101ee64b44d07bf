/*
 * Builds one Unity container for the process on first use and adds thin resolve helpers for it.
 * The first read of Container runs Configure. Configure lets each module's UnityConfiguration add
 * its registrations, then adds this service's own mappings, and finally turns on interface
 * interception. Those mappings cover web ordering handlers, SignalR hubs, Service Bus topic
 * publishing, Redis handles, service interfaces, shared application state objects and
 * MsmqServiceHost instances. A later RegisterType with the same type and name replaces the earlier
 * one, so the explicit chain wins over module mappings with the same key, and the extension
 * methods at the end forward to Unity's own resolve calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Concurrency;
using Renrotec.AdminManagement;
using Renrotec.CacheManagement;
using Renrotec.ConfigurationManagement;
using Renrotec.DailyManagement;
using Renrotec.DAL;
using Renrotec.DAL.Configuration;
using Renrotec.JukeboxManagement;
using Renrotec.MemberManagement;
using Renrotec.MoneyManagement;
using Renrotec.OrderManagement;
using Renrotec.OfferManagement;
using Renrotec.CouponManagement;
using Renrotec.PaymentManagement;
using Renrotec.PaymentProcessor;
using Renrotec.PrintEngine.PrintManagement;
using Renrotec.SessionManagement;
using Renrotec.TaxEngine.Management;
using Renrotec.TeamManagement;
using Renrotec.DrawerManagement;
using Renrotec.AlertManagement;
using Renrotec.NotificationManagement;
using Renrotec.TimeClockManagement;
using Renrotec.TransactionManagement;
using Unity;
using Unity.Lifetime;
using Unity.Injection;
using Unity.Interception.ContainerIntegration;
using Unity.Interception.Interceptors.InstanceInterceptors.InterfaceInterception;
using StackExchange.Redis;
using Renrotec.TableManagement;
using Renrotec.TableManagement.Handlers.Contracts;
using Renrotec.TableManagement.WebTable;
using Renrotec.ScheduleManagement;
using Renrotec.SocketManagement;
using Renrotec.Common.Utils;
using Renrotec.Reporting.Application.Interface;
using CyvoFen.OrderEntry.CalculationEngine;
using CyvoFen.OrderEntry.CalculationEngine.Lookups;
using CyvoFen.OrderEntry.CoinDispenserManagement;
using CyvoFen.OrderEntry.PmsManagement;
using CyvoFen.OrderEntry.ScaleManagement;
using CyvoFen.OrderEntry.ScannerManagement;
using Renrotec.WebServices.Aop.Behaviors;
using Renrotec.WebServices.WCF;
using Renrotec.PricingEngine;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.Configuration;
using Renrotec.OrderManagement.Services.Checks.Contracts;
using Renrotec.WebServices.Lookups;
using Renrotec.OrderManagement.Handlers.Contracts;
using Renrotec.OrderManagement.Handlers.WebOrdering.Checks;
using Renrotec.OrderManagement.Handlers.WebOrdering.Chowly;
using Renrotec.OrderManagement.Handlers.WebOrdering.GiftCards;
using Renrotec.OrderManagement.Handlers.WebOrdering.Loyalty;
using Renrotec.OrderManagement.Handlers.WebOrdering.Menus;
using Renrotec.OrderManagement.Handlers.WebOrdering.Membership;
using Renrotec.OrderManagement.Handlers.WebOrdering.Sites;
using Renrotec.CacheManagement.WebOrdering.CacheManager.Contracts;
using CyvoFen.Framework.Azure.ServiceBus.Topics;
using CyvoFen.Framework.Azure.ServiceBus.Topics.Contracts;
using CyvoFen.Framework.Core.Serialization;
using CyvoFen.Framework.Core.Serialization.Contracts;
using CyvoFen.Framework.SignalR.Listener.Services.Connection.Contracts;
using CyvoFen.Framework.SignalR.Listener.Services.Listener;
using CyvoFen.Framework.SignalR.Listener.Services.Listener.Contracts;
using Renrotec.WebServices.SignalR;
using Renrotec.OrderManagement.Services.Menus.Contract;
using Renrotec.OrderManagement.Services.Menus;
using Renrotec.OrderManagement.Data.WebOrdering;
using CyvoFen.Framework.Azure.Configuration;
using CyvoFen.Framework.Azure.ServiceBus.Messages;
using CyvoFen.Framework.Azure.ServiceBus.Messages.Contracts;
using Renrotec.OrderManagement.Services.OrderEntryEvents;
using Renrotec.OrderManagement.Services.OrderEntryEvents.Contracts;
using Renrotec.WebServices.ConfigurationState;
using Renrotec.DAL.Interface;
using Renrotec.OrderManagement.Services.Checks;
using Quartz.Spi;

using Gratuity = Renrotec.DAL.DTO.Configuration.Gratuity;
using AdjustmentReason = Renrotec.DAL.DTO.AdjustmentReason;

namespace Renrotec.WebServices
{
    /// <summary>
    /// Keeps the container behind a Lazy, so setup runs on demand the first time anything asks for
    /// it, and adds resolve helpers as extension methods on IUnityContainer.
    /// </summary>
    public static class UnityDependencyResolver
    {
        /// <summary>
        /// A Lazy built with only a factory uses thread-safe execution-and-publication mode, so
        /// concurrent first readers wait until Configure finishes, and none of them sees a
        /// half-filled container. If Configure throws, Lazy caches that exception and every later
        /// read rethrows it, so a failed setup is never retried for the life of the process. Code
        /// that runs during Configure must not read Container itself, because a recursive read of
        /// Value from inside the factory makes Lazy throw InvalidOperationException.
        /// </summary>
        public static IUnityContainer Container => lazyContainer.Value;

        //
        // Creates and configures the container
        //
        private static readonly Lazy<IUnityContainer> lazyContainer = new Lazy<IUnityContainer>(() =>
        {
            // A root container with no parent. The Interception extension, which the interceptor
            // registrations need, is added only at the end of Configure.
            var container = new UnityContainer();
            // Values wrapped in InjectionParameter are read now, once.
            // OrderEntryConfiguration.Instance, SystemSettings.Instance and
            // ApplicationSettings.SiteServerId are fixed into the registrations, so that state
            // must be ready before Container is first read. InjectionFactory lambdas instead run
            // on each resolve. These include the RenrotecServices.AppState managers, the Redis
            // IDatabase, ISubscriber and ConnectionMultiplexer, and the SystemSettings and
            // OrderEntryConfiguration mappings, and each returns whatever those static members
            // hold at that moment.
            Configure(container);
            // Reached only when Configure returned without throwing. The Interception extension is
            // already in place, so IOrderService, IOfferService and ITimeClockService resolve to
            // interface proxies around their registered classes for every caller.
            return container;
        });

        /// <summary>
        /// Registrations in the chain below that have no lifetime manager are transient, so each
        /// resolve builds a new object or reruns its factory. The event notifier, cached menu
        /// service, web order manager, web table manager and topic publisher use
        /// ContainerControlledLifetimeManager and exist once per container. The topic publisher
        /// reads the connection string and path of the first configured Azure topic when it is
        /// first resolved, and gets null for both if none is configured. Each resolve of a named
        /// IHubConnectionService creates a fresh HubConnectionService with its listener, and
        /// IEnumerable&lt;IHubConnectionService&gt; maps to the array, so a sequence request
        /// returns both hubs.
        /// </summary>
        private static void Configure(IUnityContainer container)
        {
            // Module configurations run in this fixed order, all before the chain below. When two
            // registrations share a type and a name, the later one is what resolves. So any
            // contract the chain maps, such as ICheckService or the ISerializer named
            // JsonSerializer, overrides a module mapping with that same key.
            Renrotec.AdminManagement.UnityConfiguration.Configure(container);
            Renrotec.CacheManagement.UnityConfiguration.Configure(container);
            Renrotec.ConfigurationManagement.UnityConfiguration.Configure(container);
            Renrotec.DailyManagement.UnityConfiguration.Configure(container);
            Renrotec.DAL.UnityConfiguration.Configure(container);
            Renrotec.JukeboxManagement.UnityConfiguration.Configure(container);
            Renrotec.MemberManagement.UnityConfiguration.Configure(container);
            Renrotec.MoneyManagement.UnityConfiguration.Configure(container);
            Renrotec.OrderManagement.UnityConfiguration.Configure(container);
            Renrotec.OfferManagement.UnityConfiguration.Configure(container);
            Renrotec.CouponManagement.UnityConfiguration.Configure(container);
            Renrotec.PaymentManagement.UnityConfiguration.Configure(container);
            Renrotec.PaymentProcessor.UnityConfiguration.Configure(container);
            Renrotec.PrintEngine.PrintManagement.UnityConfiguration.Configure(container);
            Renrotec.SessionManagement.UnityConfiguration.Configure(container);
            Renrotec.TaxEngine.Management.UnityConfiguration.Configure(container);
            Renrotec.TeamManagement.UnityConfiguration.Configure(container);
            Renrotec.DrawerManagement.UnityConfiguration.Configure(container);
            Renrotec.AlertManagement.UnityConfiguration.Configure(container);
            Renrotec.NotificationManagement.UnityConfiguration.Configure(container);
            Renrotec.TimeClockManagement.UnityConfiguration.Configure(container);
            Renrotec.TransactionManagement.UnityConfiguration.Configure(container);
            Renrotec.PricingEngine.UnityConfiguration.Configure(container);
            CyvoFen.OrderEntry.CalculationEngine.UnityConfiguration.Configure(container);
            CyvoFen.OrderEntry.CoinDispenserManagement.UnityConfiguration.Configure(container);
            CyvoFen.OrderEntry.PmsManagement.UnityConfiguration.Configure(container);
            CyvoFen.OrderEntry.ScaleManagement.UnityConfiguration.Configure(container);
            CyvoFen.OrderEntry.ScannerManagement.UnityConfiguration.Configure(container);
            CyvoFen.OrderEntry.CustomerDisplay.PX7.UnityConfiguration.Configure(container);

            // ICheckService's ResolvedParameter arguments are looked up on each resolve, but its
            // ScheduleManager is constructed once here, from CacheManager.Instance, and every
            // CheckService shares that one object. Each IWebOrderHandler has a name because
            // WebOrderManager asks for IWebOrderHandler[], and Unity fills arrays only from named
            // registrations. A handler registered without a name, or under a name already used,
            // would therefore be left out or would replace another. Each MsmqServiceHost is
            // registered as its concrete generic type and again as a named IMsmqServiceHost that
            // resolves it. Queue names arrive through lambdas, and the dead-letter readers get
            // null as the second one.
            container
                 
            .RegisterType<ICheckService, CheckService>(new InjectionConstructor(new ResolvedParameter<IAdjustmentManager>(), new ResolvedParameter<IGiftCardControllerFactory>(), new ResolvedParameter<IOrderManager>(), new ResolvedParameter<ITaxEngineManager>(),
                new InjectionParameter<OrderEntryConfiguration>(OrderEntryConfiguration.Instance), new InjectionParameter<ScheduleManager>(new ScheduleManager(CacheManager.Instance)), new InjectionParameter<SystemSettings>(SystemSettings.Instance), new ResolvedParameter<ICustomerManager>(), new ResolvedParameter<ISessionManager>(), new ResolvedParameter<ICacheManager>(), new ResolvedParameter<IComboManager>()))
                .RegisterType<IOrderEntryEventNotifier, OrderEntryEventNotifier>(new ContainerControlledLifetimeManager(), new InjectionConstructor(new ResolvedParameter<ICacheManager>(), new ResolvedParameter<ISessionManager>(), TaskPoolScheduler.Default))
                .RegisterType<IWebOrderingValidationService, WebOrderingValidationService>(new InjectionConstructor(new InjectionParameter<OrderEntryConfiguration>(OrderEntryConfiguration.Instance), new InjectionParameter<SystemSettings>(SystemSettings.Instance), new ResolvedParameter<ICheckService>(), new ResolvedParameter<ICacheManager>(), new ResolvedParameter<ISessionManager>()))
                .RegisterType<IWebOrderingCompatibilityManager, WebOrderingCompatibilityManager>(new InjectionConstructor(new ResolvedParameter<ICacheManager>(), new ResolvedParameter<ISessionManager>()))
                .RegisterType<ICachedMenuService, CachedMenuService>(new ContainerControlledLifetimeManager(), new InjectionConstructor(new ResolvedParameter<IOrderEntryEventNotifier>(),
                    new ResolvedParameter<IWebOrderingCacheManager>(), new ResolvedParameter<ISerializer>("JsonSerializer"), TaskPoolScheduler.Default))
                .RegisterType<IWebOrderHandler, CheckAddPaymentHandler>("CheckAddPaymentHandler")
                .RegisterType<IWebOrderHandler, CheckAddPaymentReceiptHandler>("CheckAddPaymentReceiptHandler")
                .RegisterType<IWebOrderHandler, CheckAddCheckMemoHandler>("CheckAddCheckMemoHandler")
                .RegisterType<IWebOrderHandler, CheckNSPayLockHandler>("CheckNSPayLockHandler")
                .RegisterType<IWebOrderHandler, CheckNSPayUnlockHandler>("CheckNSPayUnlockHandler")
                .RegisterType<IWebOrderHandler, CheckAddAdjustmentsHandler>("CheckAddAdjustmentsHandler")
                .RegisterType<IWebOrderHandler, CheckCancelHandler>("CheckCancelHandler")
                .RegisterType<IWebOrderHandler, CheckCreateHandler>("CheckCreateHandler")
                .RegisterType<IWebOrderHandler, CheckGetHandler>("CheckGetHandler")
                .RegisterType<IWebOrderHandler, CheckNumberSearchHandler>("CheckNumberSearchHandler")
                .RegisterType<IWebOrderHandler, CheckClosedChecksHandler>("CheckClosedChecksHandler")
                .RegisterType<IWebOrderHandler, CheckOpenChecksHandler>("CheckOpenChecksHandler")
                .RegisterType<IWebOrderHandler, CheckModifiedChecksHandler>("CheckModifiedChecksHandler")
                .RegisterType<IWebOrderHandler, ChecksForDispatchHandler>("ChecksForDispatchHandler")
                .RegisterType<IWebOrderHandler, CheckSubmitHandler>("CheckSubmitHandler")
                .RegisterType<IWebOrderHandler, CheckAddItemsAndSubmitHandler>("CheckAddItemsAndSubmitHandler")
                .RegisterType<IWebOrderHandler, CheckFinalizeHandler>("CheckFinalizeHandler")
                .RegisterType<IWebOrderHandler, CheckUpdateHandler>("CheckUpdateHandler")
                .RegisterType<IWebOrderHandler, CheckValidationHandler>("CheckValidationHandler")
                .RegisterType<IWebOrderHandler, ChowlyOrderHandler>("ChowlyOrderHandler")
                .RegisterType<IWebOrderHandler, CheckCustomerArrivedHandler>("CheckCustomerArrivedHandler")
                .RegisterType<IWebOrderHandler, CheckDispatchedHandler>("CheckDispatchedHandler")
                .RegisterType<IWebOrderHandler, GiftCardGetHandler>("GiftCardGetHandler")
                .RegisterType<IWebOrderHandler, LoyaltyGetHandler>("LoyaltyGetHandler")
                .RegisterType<IWebOrderHandler, LoyaltyRedeemHandler>("LoyaltyRedeemHandler")
                .RegisterType<IWebOrderHandler, MembershipAuthenticateHandler>("MembershipAuthenticateHandler")
                .RegisterType<IWebOrderHandler, MembershipCreateHandler>("MembershipCreateHandler")
                .RegisterType<IWebOrderHandler, MembershipGetHandler>("MembershipGetHandler")
                .RegisterType<IWebOrderHandler, MembershipGetByEmailAddressHandler>("MembershipGetByEmailAddressHandler")
                .RegisterType<IWebOrderHandler, MembershipGetByCardNumberHandler>("MembershipGetByCardNumberHandler")
                .RegisterType<IWebOrderHandler, MembershipGetByPhoneNumberHandler>("MembershipGetByPhoneNumberHandler")
                .RegisterType<IWebOrderHandler, MembershipResetPasswordHandler>("MembershipResetPasswordHandler")
                .RegisterType<IWebOrderHandler, MembershipUpdateHandler>("MembershipUpdateHandler")
                .RegisterType<IWebOrderHandler, MenuCategoriesHandler>("MenuCategoriesHandler")
                .RegisterType<IWebOrderHandler, MenuCategoryItemsHandler>("MenuCategoryItemsHandler")
                .RegisterType<IWebOrderHandler, MenuItemComponentCategoriesHandler>("MenuItemComponentCategoriesHandler")
                .RegisterType<IWebOrderHandler, MenuItemComponentsHandler>("MenuItemComponentsHandler")
                .RegisterType<IWebOrderHandler, MenuItemsHandler>("MenuItemsHandler")
                .RegisterType<IWebOrderHandler, MenuItemServingOptionCategoriesHandler>("MenuItemServingOptionCategoriesHandler")
                .RegisterType<IWebOrderHandler, MenuItemServingOptionsHandler>("MenuItemServingOptionsHandler")
                .RegisterType<IWebOrderHandler, SiteGetHandler>("SiteGetHandler", new InjectionConstructor(new InjectionParameter<OrderEntryConfiguration>(OrderEntryConfiguration.Instance), new InjectionParameter<SystemSettings>(SystemSettings.Instance)))
                .RegisterType<IWebOrderHandler, SiteAdjustmentsHandler>("SiteAdjustmentsHandler")
                .RegisterType<IWebOrderHandler, SiteGratuitiesHandler>("SiteGratuitiesHandler")
                .RegisterType<IWebOrderHandler, SiteLoyaltyProgramsHandler>("SiteLoyaltyProgramsHandler")
                .RegisterType<IWebOrderHandler, SiteMenuHandler>("SiteMenuHandler")
                .RegisterType<IWebOrderHandler, SiteComponentsHandler>("SiteComponentsHandler")
                .RegisterType<IWebOrderHandler, SiteComponentCategoriesHandler>("SiteComponentCategoriesHandler")
                .RegisterType<IWebOrderHandler, SiteMenuItemCategoriesHandler>("SiteMenuItemCategoriesHandler")
                .RegisterType<IWebOrderHandler, SiteMenuItemsHandler>("SiteMenuItemsHandler")
                .RegisterType<IWebOrderHandler, SiteServingOptionCategoriesHandler>("SiteServingOptionCategoriesHandler")
                .RegisterType<IWebOrderHandler, SiteServingOptionsHandler>("SiteServingOptionsHandler")
                .RegisterType<IWebOrderHandler>("SiteTransactionLogHandler", new InjectionFactory(c => new SiteTransactionLogHandler(c.Resolve<ISerializer>("JsonSerializer"))))
                .RegisterType<IWebOrderHandler, SiteUnavailableItemsHandler>("SiteUnavailableItemsHandler")
                .RegisterType<IWebOrderHandler, SiteStockLevelsHandler>("SiteStockLevelsHandler")
                .RegisterType<IWebOrderHandler, SitePublishStockLevelsHandler>("SitePublishStockLevelsHandler")
                .RegisterType<IWebOrderHandler, SiteGenerateTransactionIdHandler>("SiteGenerateTransactionIdHandler")
                .RegisterType<IWebOrderManager>(new ContainerControlledLifetimeManager(), new InjectionFactory(c => new WebOrderManager(c.Resolve<IWebOrderHandler[]>(), c.Resolve<ISerializer>("JsonSerializer"), c.Resolve<ISessionManager>())))
                .RegisterType<IWebTableHandler, ResetTableHandler>("ResetTableHandler")
                .RegisterType<IWebTableManager>(new ContainerControlledLifetimeManager(), new InjectionFactory(c => new WebTableManager(c.Resolve<IWebTableHandler[]>(), c.Resolve<ISerializer>("JsonSerializer"), c.Resolve<ISessionManager>())))
                .RegisterType<IMessagePublisher<WebOrderingResponse>>(new ContainerControlledLifetimeManager(), new InjectionFactory(c => new TopicClientService<WebOrderingResponse>(
                    AzureConfigurationManager.Configuration.Namespace.Topics.ElementAtOrDefault(0)?.ConnectionString, 
                    AzureConfigurationManager.Configuration.Namespace.Topics.ElementAtOrDefault(0)?.Path)))
                .RegisterType<IMessageSplitter, StandardTierMessageSplitter>(new InjectionConstructor(
                    new ResolvedParameter<ISerializer>("JsonSerializer"),
                    new InjectionParameter<ushort>((ushort)192),
                    new InjectionParameter<ushort>((ushort)100)))
                .RegisterType<IHubListener, WOAPIHubListener>("WOAPIHubListener", new InjectionConstructor(
                    new ResolvedParameter<IWebOrderManager>(),
                    new ResolvedParameter<IWebTableManager>(),
                    TaskPoolScheduler.Default,
                    new ResolvedParameter<IMessagePublisher<WebOrderingResponse>>(),
                    new ResolvedParameter<IMessageSplitter>(),
                    new InjectionParameter<string>("PushMessage"),
                    new InjectionParameter<string>("GetResponse")))
                .RegisterType<IHubListener, OrderEntryEventHubNotifier>("OrderEntryEventHubNotifier", new InjectionConstructor(
                                                                        new ResolvedParameter<IOrderEntryEventNotifier>(), 
                                                                        TaskPoolScheduler.Default,
                                                                        new InjectionParameter<Guid>(ApplicationSettings.SiteServerId),
                                                                        new InjectionParameter<string>("Notify")))
                .RegisterType<IHubConnectionService>(
                    "BroadcastHub", 
                    new InjectionFactory(c => new HubConnectionService("BroadcastHub", ApplicationSettings.SiteServerId.ToString(), TaskPoolScheduler.Default, "JoinGroup", "LeaveGroup")
                    .Register(c.Resolve<IHubListener>("WOAPIHubListener"))))   
                .RegisterType<IHubConnectionService>(
                    "OrderEntryEventHub",
                    new InjectionFactory(c => new HubConnectionService("OrderEntryEventHub", ApplicationSettings.SiteServerId.ToString(), TaskPoolScheduler.Default, "JoinGroup", "LeaveGroup")
                    .Register(c.Resolve<IHubListener>("OrderEntryEventHubNotifier"))))
                .RegisterType<IEnumerable<IHubConnectionService>, IHubConnectionService[]>()
                .RegisterType<IWOAPISubscriber, WOAPISubscriber>(new InjectionConstructor(
                    new ResolvedParameter<IHubConnectionService[]>(),
                    new InjectionParameter<SystemSettings>(SystemSettings.Instance)))
                .RegisterType<ISerializer, CyvoFen.Framework.Core.Serialization.JsonSerializer>("JsonSerializer")
                .RegisterType<ICheckSearchManagerFactory, CheckSearchFactory>()
                .RegisterType<IDataAccess<MenuItemCategory>, MenuItemCategoryDal>()
                .RegisterType<HouseKeeping>()
                .RegisterType<IJobFactory>(new InjectionFactory(c => new UnityJobFactory(c)))

                .RegisterType<IDatabase>(new InjectionFactory(_ => RenrotecServices.Redis.GetDatabase()))
                .RegisterType<ISubscriber>(new InjectionFactory(_ => RenrotecServices.Redis.GetSubscriber()))
                .RegisterType<ConnectionMultiplexer>(new InjectionFactory(_ => RenrotecServices.Redis))
                .RegisterType<IAdminService, AdminService>()
                .RegisterType<IConfigurationService, ConfigurationService>()
                .RegisterType<ICreditCardService, CreditCardService>()
                .RegisterType<ICustomerService, CustomerService>()
                .RegisterType<IDataTransferService, DataTransferService>()
                .RegisterType<IDeviceService, DeviceService>()
                .RegisterType<IGiftCardService, GiftCardService>()
                .RegisterType<IHealthService, HealthService>()
                .RegisterType<IJukeboxService, JukeboxService>()
                .RegisterType<ILocationService, LocationService>()
                .RegisterType<IMoneyManagementService, MoneyManagementService>()
                .RegisterType<IOrderService, OrderService>()
                .RegisterType<IOfferService, OfferService>()
                .RegisterType<IPaymentService, PaymentService>()
                .RegisterType<IPmsService, PmsService>()
                .RegisterType<IReportService, ReportService>()
                .RegisterType<ISessionService, SessionService>()
                .RegisterType<ITableService, TableService>()
                .RegisterType<ITeamService, TeamService>()
                .RegisterType<IDrawerService, DrawerService>()
                .RegisterType<ITimeClockService, TimeClockService>(new Interceptor<InterfaceInterceptor>(), new InterceptionBehavior<SetDateTimeKindToLocalBehavior>())
                .RegisterType<SystemSettings>(new InjectionFactory(_ => SystemSettings.Instance))
                .RegisterType<OrderEntryConfiguration>(new InjectionFactory(_ => OrderEntryConfiguration.Instance))

                .RegisterType<IAdjustmentManager>(new InjectionFactory(_ => RenrotecServices.AppState.AdjustmentMgr))
                .RegisterType<IPmsAdapterFactory>(new InjectionFactory(_ => RenrotecServices.AppState.PmsAdapterFactory))
                .RegisterType<DailyManager>(new InjectionFactory(_ => RenrotecServices.AppState.DailyMgr))
                .RegisterType<IOrderManager>(new InjectionFactory(_ => RenrotecServices.AppState.OrderMgr))
                .RegisterType<ISocketManager>(new InjectionFactory(_ => RenrotecServices.AppState.SocketMgr))
                .RegisterType<ITableManager, TableManager>()
                .RegisterType<TableNotificationSubscription>(new InjectionFactory(_ => RenrotecServices.AppState.TableNotifier))
                .RegisterType<TaxEventGenerator>(new InjectionFactory(_ => RenrotecServices.AppState.TaxEvents))
                .RegisterType<IReportHandlerService>(new InjectionFactory(c => RenrotecServices.AppState.ReportingService.CreateService()))
                .RegisterType<ILookup<Gratuity>, GratuityDefinitionLookup>()
                .RegisterType<ILookup<AdjustmentReason>, AdjustmentReasonLookup>()

          .RegisterType<MsmqServiceHost<Renrotec.DataService.Bridge.GuestSession.IGuestSessionService, Renrotec.DataService.Bridge.GuestSession.GuestSessionService>>(new InjectionFactory(a => new MsmqServiceHost<Renrotec.DataService.Bridge.GuestSession.IGuestSessionService, Renrotec.DataService.Bridge.GuestSession.GuestSessionService>(() => SystemSettingsHelper.GetDataServiceGuestSessionQueueName(), () => SystemSettingsHelper.GetDataServiceGuestSessionDeadLetterQueueName())))
          .RegisterType<MsmqServiceHost<Renrotec.DataService.Bridge.GuestSession.IGuestSessionService, Renrotec.DataService.Bridge.GuestSession.GuestSessionServiceDeadLetterReader>>(new InjectionFactory(a => new MsmqServiceHost<Renrotec.DataService.Bridge.GuestSession.IGuestSessionService, Renrotec.DataService.Bridge.GuestSession.GuestSessionServiceDeadLetterReader>(() => SystemSettingsHelper.GetDataServiceGuestSessionDeadLetterQueueName(), null)))
          .RegisterType<MsmqServiceHost<Renrotec.DataService.Bridge.TimecardSession.ITimecardService, Renrotec.DataService.Bridge.TimecardSession.TimecardService>>(new InjectionFactory(a => new MsmqServiceHost<Renrotec.DataService.Bridge.TimecardSession.ITimecardService, Renrotec.DataService.Bridge.TimecardSession.TimecardService>(() => SystemSettingsHelper.GetDataServiceTimecardSessionQueueName(), () => SystemSettingsHelper.GetDataServiceTimecardSessionDeadLetterQueueName())))
          .RegisterType<MsmqServiceHost<Renrotec.DataService.Bridge.TimecardSession.ITimecardService, Renrotec.DataService.Bridge.TimecardSession.TimecardServiceDeadLetterReader>>(new InjectionFactory(a => new MsmqServiceHost<Renrotec.DataService.Bridge.TimecardSession.ITimecardService, Renrotec.DataService.Bridge.TimecardSession.TimecardServiceDeadLetterReader>(() => SystemSettingsHelper.GetDataServiceTimecardSessionDeadLetterQueueName(), null)))
          .RegisterType<MsmqServiceHost<Renrotec.DataService.Bridge.PaidoutSession.IPaidoutService, Renrotec.DataService.Bridge.PaidoutSession.PaidoutService>>(new InjectionFactory(a => new MsmqServiceHost<Renrotec.DataService.Bridge.PaidoutSession.IPaidoutService, Renrotec.DataService.Bridge.PaidoutSession.PaidoutService>(() => SystemSettingsHelper.GetDataServicePaidoutSessionQueueName(), () => SystemSettingsHelper.GetDataServicePaidoutSessionDeadLetterQueueName())))
          .RegisterType<MsmqServiceHost<Renrotec.DataService.Bridge.PaidoutSession.IPaidoutService, Renrotec.DataService.Bridge.PaidoutSession.PaidoutServiceDeadLetterReader>>(new InjectionFactory(a => new MsmqServiceHost<Renrotec.DataService.Bridge.PaidoutSession.IPaidoutService, Renrotec.DataService.Bridge.PaidoutSession.PaidoutServiceDeadLetterReader>(() => SystemSettingsHelper.GetDataServicePaidoutSessionDeadLetterQueueName(), null)))
          .RegisterType<MsmqServiceHost<Renrotec.DataService.Bridge.CashoutSession.ICashoutService, Renrotec.DataService.Bridge.CashoutSession.CashoutService>>(new InjectionFactory(a => new MsmqServiceHost<Renrotec.DataService.Bridge.CashoutSession.ICashoutService, Renrotec.DataService.Bridge.CashoutSession.CashoutService>(() => SystemSettingsHelper.GetDataServiceCashoutSessionQueueName(), () => SystemSettingsHelper.GetDataServiceCashoutSessionDeadLetterQueueName())))

          .RegisterType<IMsmqServiceHost>("GuestSessionService",     new InjectionFactory(c => c.Resolve<MsmqServiceHost<Renrotec.DataService.Bridge.GuestSession.IGuestSessionService, Renrotec.DataService.Bridge.GuestSession.GuestSessionService>>()))
          .RegisterType<IMsmqServiceHost>("GuestSessionServiceDLQ", new InjectionFactory(c => c.Resolve<MsmqServiceHost<Renrotec.DataService.Bridge.GuestSession.IGuestSessionService, Renrotec.DataService.Bridge.GuestSession.GuestSessionServiceDeadLetterReader>>()))
          .RegisterType<IMsmqServiceHost>("TimecardService",       new InjectionFactory(c => c.Resolve<MsmqServiceHost<Renrotec.DataService.Bridge.TimecardSession.ITimecardService, Renrotec.DataService.Bridge.TimecardSession.TimecardService>>()))
          .RegisterType<IMsmqServiceHost>("TimecardServiceDLQ", new InjectionFactory(c => c.Resolve<MsmqServiceHost<Renrotec.DataService.Bridge.TimecardSession.ITimecardService, Renrotec.DataService.Bridge.TimecardSession.TimecardServiceDeadLetterReader>>()))
          .RegisterType<IMsmqServiceHost>("PaidoutService",         new InjectionFactory(c => c.Resolve<MsmqServiceHost<Renrotec.DataService.Bridge.PaidoutSession.IPaidoutService, Renrotec.DataService.Bridge.PaidoutSession.PaidoutService>>()))
          .RegisterType<IMsmqServiceHost>("PaidoutServiceDLQ", new InjectionFactory(c => c.Resolve<MsmqServiceHost<Renrotec.DataService.Bridge.PaidoutSession.IPaidoutService, Renrotec.DataService.Bridge.PaidoutSession.PaidoutServiceDeadLetterReader>>()))
          .RegisterType<IMsmqServiceHost>("CashoutService",         new InjectionFactory(c => c.Resolve<MsmqServiceHost<Renrotec.DataService.Bridge.CashoutSession.ICashoutService, Renrotec.DataService.Bridge.CashoutSession.CashoutService>>()))


                ;
            //-----------------------
            //          AOP
            //-----------------------
            container.AddNewExtension<Interception>()
                .Configure<Interception>().SetInterceptorFor<IOrderService>(new InterfaceInterceptor())
                .SetInterceptorFor<IOfferService>(new InterfaceInterceptor());
            //-----------------------
        }

        /// <summary>
        /// These extension methods live in the Renrotec.WebServices namespace. So calls such as
        /// c.Resolve&lt;T&gt;() from code in that namespace, including the factory lambdas in
        /// Configure, bind here before Unity's imported UnityContainerExtensions. Each wrapper
        /// forwards without resolver overrides.
        /// </summary>
        public static TResolved Resolve<TResolved>(this IUnityContainer c)
        {
            // The Unity class is named explicitly because an unqualified c.Resolve<TResolved>()
            // here would bind back to this same wrapper and recurse without end. A contract that
            // cannot be built surfaces as Unity's ResolutionFailedException.
            return UnityContainerExtensions.Resolve<TResolved>(c);
        }

        /// <summary>
        /// Resolves the registration stored under name, as Configure does for the JsonSerializer
        /// serializer and the named hub listeners. If no registration has that name, Unity tries to
        /// build TResolved directly, which fails when TResolved is an interface.
        /// </summary>
        public static TResolved Resolve<TResolved>(this IUnityContainer c, string name)
        {
            return UnityContainerExtensions.Resolve<TResolved>(c, name);
        }

        /// <summary>
        /// Returns one instance for each named registration of TResolved, and the unnamed default
        /// registration is left out. For IWebOrderHandler that means every named handler in
        /// Configure, each built anew because those registrations are transient.
        /// </summary>
        public static IEnumerable<TResolved> ResolveAll<TResolved>(this IUnityContainer c)
        {
            return UnityContainerExtensions.ResolveAll<TResolved>(c);
        }

        /// <summary>
        /// Non-generic form for callers that only have a Type at run time. It resolves the unnamed
        /// registration and returns it as object, so the caller must cast.
        /// </summary>
        public static object Resolve(this IUnityContainer c, Type type)
        {
            return UnityContainerExtensions.Resolve(c, type);
        }
    }
}
