/*
 * Hosts the order-entry back end as a Windows service: Main upgrades the local database and hands
 * a RenrotecServices instance to the service control manager, which then calls OnStart and OnStop.
 * OnStart first checks redundancy mode over WCF UDP discovery. Only a Primary instance that finds
 * no other primary for the same site continues. It then connects to the local SignalR listener and
 * Redis, loads the cache, builds the WCF hosts from either the config file or database settings,
 * and opens them before starting the MSMQ hosts, AppState, metrics and thread-pool tuning. The
 * static managers, hub connection, Redis multiplexer and serviceHostList are shared state filled
 * by OnStart, and OnStop tears them down in roughly reverse order.
 */
using System;
using System.IO;
using System.Configuration;
using System.Data;
using System.Reflection;
using System.Globalization;
using System.ServiceProcess;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Discovery;
using System.Linq;
using System.Collections.Generic;
using System.Data.Entity.Infrastructure.Interception;
using System.Diagnostics;
using System.Threading;
using System.Xml.Linq;
using Renrotec.WebServices.Performance;
using Owin;
using Microsoft.Owin.Hosting;
using StackExchange.Redis;
using log4net.Appender;
using log4net.Repository;
using System.Net;
using CyvoFen.OrderEntry.PmsManagement;
using CyvoFen.OrderEntry.ScaleManagement;
using CyvoFen.OrderEntry.ScannerManagement;
using CyvoFen.OrderEntry.CoinDispenserManagement;

using Metrics;
using Renrotec.WebServices.Health;
using Renrotec.Common;
using Renrotec.WebServices.ConfigurationState;
using Renrotec.WebServices.WCF;

using Renrotec.AdminManagement;
using Renrotec.AuditLogManagement;
using Renrotec.CacheManagement;
using Renrotec.DailyManagement;
using Renrotec.DAL.ObjectRelationalMapper;
using Renrotec.MessageManagement;
using Renrotec.OfferManagement;
using Renrotec.OnlineOrderManagement;
using Renrotec.OrderManagement;
using Renrotec.PrintEngine;
using Renrotec.PrintEngine.PrintManagement;
using Renrotec.PricingEngine;
using Renrotec.TableManagement;
using Renrotec.VaultManagement;
using Renrotec.PaymentManagement;

using Renrotec.SessionManagement;
using Renrotec.TimeClockManagement;
using Renrotec.TextMessagingManagement;
using Renrotec.ConfigurationManagement;
using Renrotec.CouponManagement;
using Renrotec.JukeboxManagement;
using Renrotec.MemberManagement;
using Renrotec.TeamManagement;
using Renrotec.ServiceAgent.TorveTec;
using Renrotec.MoneyManagement;
using Renrotec.Common.Exceptions;
using Renrotec.SocketManagement;
using Renrotec.Common.Utils;
using Renrotec.DrawerManagement;
using Renrotec.WebServices.SignalR;
using Renrotec.GuestEngine.GuestManagement;
using log4net;
using CyvoFen.Framework.SignalR.Listener;
using Newtonsoft.Json;
using Renrotec.PaymentProcessor;

using Renrotec.DAL.DatabaseUpgrades;
using ConfigurationManager = System.Configuration.ConfigurationManager;

namespace Renrotec.WebServices
{
	internal class RenrotecServices : ServiceBase
	{
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        public const int API_VERSION = 13;

        /// <summary>
        /// These shared managers are assigned in OnStart only after the hosts are built, so they
        /// stay null when start-up stops at the redundancy check or fails earlier; OnStop
        /// null-checks them for that reason.
        /// </summary>
        public static AppState AppState;
        public static MessageManager MessageMgr = null;
        public static ISessionManager SessionMgr = null;
        public static IVaultManager VaultMgr = null;
        /// <summary>
        /// Every opened WCF host and every MSMQ host ends up in this list so
        /// PerformServiceHostCleanup can close them; cleanup sets it to null, and OnStart recreates
        /// it.
        /// </summary>
        public List<ServiceHost> serviceHostList = null;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Started only in the database-configured branch of OnStart, so both can be null at stop
        /// time.
        /// </summary>
        private static IDisposable WebApi;
        private static IDisposable WebAdmin;

        // Singleton Connection Multiplexer
        public static ConnectionMultiplexer Redis;

        /// <summary>
        /// The same element names are written when announcing in AddDiscoverableEndpoint and read
        /// back in PrimaryInstanceDetectedOnNetwork, so the two must stay identical.
        /// </summary>
        const string IPADDRESS_COLLECTION = "ipAddresses";
        const string IPADDRESS = "ipAddress";
        /// <summary>
        /// Serialises discovery probes so two concurrent checks cannot each run a five-second
        /// search at once.
        /// </summary>
        private static readonly object PrimaryChkLock = new object();
        internal static ListenerHubProxy ListenerHubProxy;
        internal static ReconnectingHubConnection MelvavelHubConnection;

        internal static AzureWindowsPerformanceCounters metricCollector;

		/// <summary>
		/// Only sets up the component container and service name; all real start-up work waits for
		/// OnStart.
		/// </summary>
		public RenrotecServices()
		{
			InitializeComponent();
		}

        /// <summary>
        /// The order is deliberate: the culture and TLS settings are applied before any network or
        /// database work, and the schema upgrade runs before Run. If UpdateDatabase throws, the
        /// exception leaves Main and the service is never handed to the service control manager.
        /// </summary>
        public static void Main()
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            FileVersionInfo fileVersion = FileVersionInfo.GetVersionInfo(assembly.Location);

            RenrotecServices.Log.InfoFormat("=================================================================");
            RenrotecServices.Log.InfoFormat("                      APPLICATION START                          ");
            RenrotecServices.Log.InfoFormat("  Process ID:         {0,-43}", Process.GetCurrentProcess().Id);
            RenrotecServices.Log.InfoFormat("  Process Name:       {0,-43}", Process.GetCurrentProcess().ProcessName);
            RenrotecServices.Log.InfoFormat("  FileVersion:        {0,-43}", fileVersion.FileVersion);
            RenrotecServices.Log.InfoFormat("  ProductVersion:     {0,-43}", fileVersion.ProductVersion);
            RenrotecServices.Log.InfoFormat("=================================================================");

            // Sets only the default culture for threads that have not been given one explicitly,
            // so worker threads created later format numbers and dates in the machine's locale.
            RenrotecServices.SetDefaultThreadCurrentCulture();
            // Limits outgoing ServicePointManager connections to TLS 1.0, 1.1 and 1.2.
            System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

            String connString = ConfigurationManager.AppSettings["LocalDatabaseConnectionString"];
            CyvoFenDatabaseUpdater.UpdateDatabase(connString);
             // Blocks until the service is stopped by the service control manager.
             Run(new RenrotecServices());
        }

		protected override void OnStart(string[] args)
		{
            // Folder layout created here: <log dir>/auditLog with auditLogQueue and auditLogSent
            // beneath it; CreateDirectory would also create missing parents, and the Exists checks
            // only skip work already done.
            string cacheLogDir = Path.GetFullPath(Path.Combine(FileCache.GetLogDirectory(), "auditLog"));
            if (!Directory.Exists(cacheLogDir))
                Directory.CreateDirectory(cacheLogDir);

			string logQueueDir = Path.GetFullPath(Path.Combine(cacheLogDir, "auditLogQueue"));
			if (!Directory.Exists(logQueueDir))
				Directory.CreateDirectory(logQueueDir);

			string logSentDir = Path.GetFullPath(Path.Combine(cacheLogDir, "auditLogSent"));
			if (!Directory.Exists(logSentDir))
				Directory.CreateDirectory(logSentDir);

			// Mappings are registered before any service host can receive a call that relies on
			// them.
			AutoMapperFactory.CreateMaps();

			// The interceptor is added to Entity Framework globally, so when metrics are enabled
			// it observes every DbContext in the process.
			if (ApplicationSettings.ServicePerformanceMetricsEnabled)
				DbInterception.Add(new AzureEntityPerformanceInterceptor());

			// make sure the UnityDependencyResolver is instantiated.
			GC.KeepAlive(UnityDependencyResolver.Container);

			// When this returns false, OnStart returns normally without opening any host, so the
			// service reports as started but serves nothing.
			if (OrderEntryMayRunDueToRedundancyMode())
			{
				// Closes any hosts left from an earlier start; cleanup leaves the list null, which
				// is why it is recreated just below.
				PerformServiceHostCleanup();

				if (serviceHostList == null)
				{
					serviceHostList = new List<ServiceHost>();
				}

                Log.Info("Starting connection to Listener...");
                // The proxy is attached to the connection before Start is called.
                MelvavelHubConnection = new ReconnectingHubConnection("http://localhost:8071/", "");
                ListenerHubProxy = new ListenerHubProxy(MelvavelHubConnection);
                MelvavelHubConnection.Start();

				// Redis must be connected before BusinessDateStorage is built on its database and
				// before the Redis health check is registered.
				Redis = CreateConnectionMultiplexer();
				ApplicationSettings.BusinessDateStorage = new RedisBusinessDateStorage(Redis.GetDatabase());

				HealthChecks.RegisterHealthCheck(new RedisHealthCheck("Redis"));
                HealthChecks.RegisterHealthCheck(new SignalRHealthCheck("SignalR"));

				// Measures only the cache load; the elapsed milliseconds are logged, for example
				// 1520ms for a load that takes a second and a half.
				DateTime start = DateTime.Now;
				CacheManager.Instance.Startup();
				Log.InfoFormat("Cache load completed in {0}ms.", DateTime.Now.Subtract(start).TotalMilliseconds);

				var auditLogSessionManager = new AuditLogSessionManager(CacheManager.Instance);

				try
				{
					// Assigned in both branches so it is definitely set when
					// AddDiscoverableEndpoint runs after the if/else.
					ServiceHost healthServiceHost;

					// With parameters in the config file, each ServiceHost reads its endpoints
					// from the system.serviceModel section. This branch starts neither WebApi nor
					// WebAdmin and does not host ReportService.
					if (ApplicationSettings.IsWcfParamsInDatabase == false)
					{
						Log.Info("Using System.ServiceModel parameters from configuration file.");

						serviceHostList.Add(new ServiceHost(typeof(AdminService)));
						serviceHostList.Add(new ServiceHost(typeof(ConfigurationService)));
						serviceHostList.Add(new ServiceHost(typeof(OrderService)));
						serviceHostList.Add(new ServiceHost(typeof(OfferService)));
						serviceHostList.Add(new ServiceHost(typeof(LocationService)));
						serviceHostList.Add(new ServiceHost(typeof(PaymentService)));
						serviceHostList.Add(new ServiceHost(typeof(TableService)));
						serviceHostList.Add(new ServiceHost(typeof(DeviceService)));
						serviceHostList.Add(new ServiceHost(typeof(CustomerService)));
						serviceHostList.Add(new ServiceHost(typeof(PmsService)));
						serviceHostList.Add(new ServiceHost(typeof(SessionService)));
						serviceHostList.Add(new ServiceHost(typeof(TimeClockService)));
						serviceHostList.Add(new ServiceHost(typeof(GiftCardService)));
						serviceHostList.Add(new ServiceHost(typeof(JukeboxService)));
						serviceHostList.Add(new ServiceHost(typeof(CreditCardService)));
                        serviceHostList.Add(new ServiceHost(typeof(MoneyManagementService)));
						serviceHostList.Add(new ServiceHost(typeof(TeamService)));
						serviceHostList.Add(new ServiceHost(typeof(DrawerService)));
						healthServiceHost = new ServiceHost(typeof(HealthService));
						serviceHostList.Add(healthServiceHost);
					}
					else
					{
						Log.Info("Using System.ServiceModel parameters from database.");

						// An empty or missing host name falls back to localhost.
						string hostName = SystemSettings.Instance.GetSettingValue("WCF", "ServiceHostName");

						if (string.IsNullOrEmpty(hostName))
							hostName = "localhost";

						int portNumber = ApplicationSettings.ServicePortNumber;
						int adminPortNumber = ApplicationSettings.WebAdminServicePortNumber;
						// Defaults to 443 when the setting is absent, but a present value that
						// fails to parse makes TryParse write 0; for example "abc" gives a secure
						// port of 0, not 443.
						int securePortNumber = 443;
						string strSecurePortNumber = SystemSettings.Instance.GetSettingValue("WCF", "SecuredServicePortNumber");
						if (!String.IsNullOrEmpty(strSecurePortNumber)) int.TryParse(strSecurePortNumber, out securePortNumber);

						Log.InfoFormat("Web Service Host Name: {0}", hostName);
						Log.InfoFormat("Web Service Port Number: {0}", portNumber);
						Log.InfoFormat("Web Service Port Number (SSL): {0}", securePortNumber);

						// The Admin, Configuration, Order and Offer hosts pass an extra true
						// argument that the other hosts omit.
						serviceHostList.Add(ServiceHostHelper.CreateWebServiceHost(typeof(AdminService), typeof(IAdminService), hostName, portNumber, securePortNumber, UnityDependencyResolver.Container, true));
						serviceHostList.Add(ServiceHostHelper.CreateWebServiceHost(typeof(ConfigurationService), typeof(IConfigurationService), hostName, portNumber, securePortNumber, UnityDependencyResolver.Container, true));
						serviceHostList.Add(ServiceHostHelper.CreateWebServiceHost(typeof(OrderService), typeof(IOrderService), hostName, portNumber, securePortNumber, UnityDependencyResolver.Container, true));
						serviceHostList.Add(ServiceHostHelper.CreateWebServiceHost(typeof(OfferService), typeof(IOfferService), hostName, portNumber, securePortNumber, UnityDependencyResolver.Container, true));
						serviceHostList.Add(ServiceHostHelper.CreateWebServiceHost(typeof(LocationService), typeof(ILocationService), hostName, portNumber, securePortNumber, UnityDependencyResolver.Container));
						serviceHostList.Add(ServiceHostHelper.CreateWebServiceHost(typeof(PaymentService), typeof(IPaymentService), hostName, portNumber, securePortNumber, UnityDependencyResolver.Container));
						serviceHostList.Add(ServiceHostHelper.CreateWebServiceHost(typeof(TableService), typeof(ITableService), hostName, portNumber, securePortNumber, UnityDependencyResolver.Container));
						serviceHostList.Add(ServiceHostHelper.CreateWebServiceHost(typeof(DeviceService), typeof(IDeviceService), hostName, portNumber, securePortNumber, UnityDependencyResolver.Container));
						serviceHostList.Add(ServiceHostHelper.CreateWebServiceHost(typeof(CustomerService), typeof(ICustomerService), hostName, portNumber, securePortNumber, UnityDependencyResolver.Container));
						serviceHostList.Add(ServiceHostHelper.CreateWebServiceHost(typeof(PmsService), typeof(IPmsService), hostName, portNumber, securePortNumber, UnityDependencyResolver.Container));
						serviceHostList.Add(ServiceHostHelper.CreateWebServiceHost(typeof(SessionService), typeof(ISessionService), hostName, portNumber, securePortNumber, UnityDependencyResolver.Container));
						serviceHostList.Add(ServiceHostHelper.CreateWebServiceHost(typeof(TimeClockService), typeof(ITimeClockService), hostName, portNumber, securePortNumber, UnityDependencyResolver.Container));
						serviceHostList.Add(ServiceHostHelper.CreateWebServiceHost(typeof(GiftCardService), typeof(IGiftCardService), hostName, portNumber, securePortNumber, UnityDependencyResolver.Container));
						serviceHostList.Add(ServiceHostHelper.CreateWebServiceHost(typeof(JukeboxService), typeof(IJukeboxService), hostName, portNumber, securePortNumber, UnityDependencyResolver.Container));
						serviceHostList.Add(ServiceHostHelper.CreateWebServiceHost(typeof(CreditCardService), typeof(ICreditCardService), hostName, portNumber, securePortNumber, UnityDependencyResolver.Container));
						serviceHostList.Add(ServiceHostHelper.CreateWebServiceHost(typeof(ReportService), typeof(IReportService), hostName, portNumber, securePortNumber, UnityDependencyResolver.Container));
                        serviceHostList.Add(ServiceHostHelper.CreateWebServiceHost(typeof(MoneyManagementService), typeof(IMoneyManagementService), hostName, portNumber, securePortNumber, UnityDependencyResolver.Container));
						serviceHostList.Add(ServiceHostHelper.CreateWebServiceHost(typeof(TeamService), typeof(ITeamService), hostName, portNumber, securePortNumber, UnityDependencyResolver.Container));
						serviceHostList.Add(ServiceHostHelper.CreateWebServiceHost(typeof(DrawerService), typeof(IDrawerService), hostName, portNumber, securePortNumber, UnityDependencyResolver.Container));
						healthServiceHost = ServiceHostHelper.CreateWebServiceHost(typeof(HealthService), typeof(IHealthService), hostName, portNumber, securePortNumber, UnityDependencyResolver.Container);
						serviceHostList.Add(healthServiceHost);
					    
					    // The "+" wildcard binds every host name on the port; WebApi shares the
					    // WCF port under its own path, while WebAdmin uses the separate admin
					    // port.
					    WebApi = WebApp.Start<WebApiStartup>(string.Format("http://+:{0}/RenrotecWebApi/", portNumber));
                        WebAdmin = WebApp.Start<WebAdminStartup>(string.Format("http://+:{0}/WebAdmin/", adminPortNumber));
					}

					// Discovery behaviors and endpoints must be added to the description before
					// the host opens, because WCF does not allow the description to change after
					// Open.
					AddDiscoverableEndpoint(healthServiceHost);

					// The managers are set after the hosts are built but before any host opens, so
					// service calls arriving after Open see them populated.
					MessageMgr = MessageManager.Instance;
					SessionMgr = UnityDependencyResolver.Resolve<ISessionManager>(UnityDependencyResolver.Container);
					VaultMgr = VaultManager.Instance;
					AppState = new AppState(SessionMgr);

					CreditCardManager.CreateInstance();

					// If any Open throws, the exception reaches the catch blocks below; hosts
					// already opened stay in serviceHostList until OnStop cleans them up.
					foreach (var serviceHost in serviceHostList)
					{
						OpenServiceHost(serviceHost);
					}

					// Must come AFTER the service host is fully open
					TryStartMsmqEndpoints();

					AppState.Start();

					// Resolved only so the container constructs the scanner manager now; the
					// returned instance is not kept here.
					UnityDependencyResolver.Resolve<IScannerManager>(UnityDependencyResolver.Container);

                    Manager.StartTableEventListener();
                    
					// Always created and started; the first argument carries whether performance
					// metrics are enabled, and the second is the sampling interval in seconds from
					// settings.
					metricCollector = new AzureWindowsPerformanceCounters(
						ApplicationSettings.ServicePerformanceMetricsEnabled,
						TimeSpan.FromSeconds(ApplicationSettings.ServicePerformanceMetricsIntervalSeconds));

					metricCollector.Start();

					// adjust the minimum threads in the Thread Pool.
					int minWorkerThreads, minCompletionPorts;

					// Reads the current minimums so the completion-port minimum is written back
					// unchanged; only the worker minimum is replaced.
					ThreadPool.GetMinThreads(out minWorkerThreads, out minCompletionPorts);

					minWorkerThreads = GetMinThreadPoolWorker();      // set minimum threads
					// SetMinThreads returns false for values it rejects, such as a negative count
					// or one above the pool's maximum; in that case the old minimums remain.
					if (ThreadPool.SetMinThreads(minWorkerThreads, minCompletionPorts))
					{
						Log.InfoFormat("Thread Pool Settings [ Minimum Work Threads = {0}, Minimum Completion Ports = {1} ]",
							minWorkerThreads, minCompletionPorts);
					}
					else
					{
						Log.Warn("Not able to change the minimum work threads in the thread pool.");
					}
				}
				catch (System.Data.Entity.Core.EntityException dbEx)
				{
					// A SQL CE "database file cannot be found" error is logged as a warning and
					// swallowed, so OnStart returns normally with whatever hosts were already
					// opened. This keeps the process alive for deploys, while any other Entity
					// Framework error is rethrown and fails the start.
					if (dbEx.InnerException != null)
					{
						Log.DebugFormat(string.Format("Inner Exception: {0}, Inner Exception Message: {1}", dbEx.InnerException, dbEx.InnerException.Message));

                        if (dbEx.InnerException is System.Data.SqlServerCe.SqlCeException && dbEx.InnerException.Message.Contains("The database file cannot be found."))
						{
							Log.Warn("=================================================================");
							Log.Warn("RENROTEC CALSAVO NOT FOUND. SERVICE WILL CONTINUE TO RUN TO ALLOW DEPLOYS");
							Log.Warn("=================================================================");
						}
						else
						{
							Log.Error(dbEx);
							throw;
						}
					}
					else
					{
						Log.Error(dbEx);
						throw;
					}
				}
				catch (Exception ex)
				{
					Log.Error(ex);
					throw;
				}
			}
		}

		/// <summary>
		/// Stop sequence: listener connection, session save, AppState, WCF hosts, web apps,
		/// metrics, then a log flush. An exception at any step skips the rest, logs it as fatal and
		/// exits the process with code -1.
		/// </summary>
		protected override void OnStop()
		{
            try
            {
                Log.Info("Stopping connection to Listener ...");
                // MelvavelHubConnection and AppState are null when start-up stopped at the redundancy
                // check, so they are only stopped when present.
                if (MelvavelHubConnection != null)
                    MelvavelHubConnection.Stop();

                if (SessionMgr != null)
                {
                    Log.Info("Saving session data ...");

                    try
                    {
                        // Asks the service control manager for 60 more seconds before saving
                        // sessions, so the stop is not cut short while the save runs.
                        base.RequestAdditionalTime(60000);
                    }
                    catch (Exception ex) when (ex is InvalidOperationException || ex is NotImplementedException) // Mono's ServiceBase has no service control manager to ask
                    {
                        // ignore
                    }

                    SessionMgr.SaveSessionData();
                }

                Log.Info("Disposing application state ...");
                if (AppState != null)
                    AppState.Dispose();

                Log.Info("Stopping WCF Services...");
                // Each host gets up to 30 seconds to close, and the service requests 30 more
                // seconds per host.
                PerformServiceHostCleanup();

                Log.Info("Stopping Web API and web admin...");
                if (WebApi != null)
                    WebApi.Dispose();
                if (WebAdmin != null)
                    WebAdmin.Dispose();

                if (metricCollector != null)
                    metricCollector.Dispose();

                // The Unity container is deliberately left undisposed; only this log line marks
                // the step.
                Log.Info("SKIPPING: Disposing the Unity container...");

                Log.Info("Flushing all appenders");
                // Pushes out events held by buffering appenders so the last stop messages reach
                // their targets before the process ends.
                FlushBuffers();

                Log.Info("RenrotecWindowsService has stopped!");
            }
            catch (Exception ex)
            {
                Log.Fatal(ex);
                Environment.Exit(-1);
            }
		}

		/// <summary>
		/// Uses the "Redis" connection string if present, otherwise localhost:6379.
		/// AbortOnConnectFail = false makes Connect return even when the server is unreachable,
		/// with the multiplexer retrying in the background. AllowAdmin = false blocks admin
		/// commands, and ClientName labels this connection on the server.
		/// </summary>
		private ConnectionMultiplexer CreateConnectionMultiplexer()
		{
			ConnectionStringSettings redisConnectionString = ConfigurationManager.ConnectionStrings["Redis"];

			ConfigurationOptions config = redisConnectionString != null ?
				ConfigurationOptions.Parse(redisConnectionString.ConnectionString) :
				ConfigurationOptions.Parse("localhost:6379");

            config.AbortOnConnectFail = false;
            config.AllowAdmin = false;
            config.ClientName = "OrderEntry";

			ConnectionMultiplexer result = ConnectionMultiplexer.Connect(config);

			// Connection events go to a separate "Redis" logger; ConnectionRestored is logged at
			// Error level like ConnectionFailed, so both show up in error-filtered logs.
			var redisLog = log4net.LogManager.GetLogger("Redis");

			result.ConnectionFailed += (_, e) =>
				redisLog.ErrorFormat("ConnectionFailed: EndPoint = {0}, ConnectionType = {1}, FailureType = {2}", e.EndPoint, e.ConnectionType, e.FailureType);
			result.ConnectionRestored += (_, e) =>
				redisLog.ErrorFormat("ConnectionRestored: EndPoint = {0}, ConnectionType = {1}, FailureType = {2}", e.EndPoint, e.ConnectionType, e.FailureType);
			result.ConfigurationChanged += (_, e) =>
				redisLog.InfoFormat("ConfigurationChanged: EndPoint = {0}", e.EndPoint);
			result.ConfigurationChangedBroadcast += (_, e) =>
				redisLog.InfoFormat("ConfigurationChangedBroadcast: EndPoint = {0}", e.EndPoint);
			result.ErrorMessage += (_, e) =>
				redisLog.ErrorFormat("ErrorMessage: EndPoint = {0}, Message = {1}", e.EndPoint, e.Message);

			return result;
		}

		/// <summary>
		/// Each MSMQ host from the container is cast to ServiceHost, so a registration that is not
		/// a ServiceHost throws here. The fault handler is attached before opening, and the host is
		/// added to the list even when the data service is off and it stays unopened, so cleanup
		/// still closes it.
		/// </summary>
		private void TryStartMsmqEndpoints()
		{
			// Start MSMQ Services...
			var msmqHosts = UnityDependencyResolver.ResolveAll<IMsmqServiceHost>(UnityDependencyResolver.Container);

			foreach (var msmqHost in msmqHosts)
			{
				ServiceHost serviceHost = (ServiceHost)msmqHost;
				serviceHost.Faulted += OnDataServiceEndpointFaulted;
				TryOpenDataServiceEndpoint(serviceHost);
				serviceHostList.Add(serviceHost);
			}
		}

		/// <summary>
		/// Rebuilds a faulted MSMQ host. It sends an error email, aborts the host and detaches the
		/// handler so the dead host cannot call back in, then drops it from the list. A fresh
		/// instance is resolved from the container by the host's runtime type, so that concrete
		/// type must be registered there. Any failure while doing this is emailed and logged, with
		/// no retry.
		/// </summary>
		private void OnDataServiceEndpointFaulted(object sender, EventArgs e)
		{
			ServiceHost serviceHost = (ServiceHost)sender;
			Type serviceType = serviceHost.GetType();

			Log.FatalFormat("Critical Error:  The data service channel ({0}) is broken", serviceType.Name);

			try
			{
				ErrorMailer.Instance.SendEmail(serviceType.Name, "Warning: The data service channel is broken.  The MSMQ Service will be restarted.");

				// release service host resources
				serviceHost.Abort();

				// detach from fault event
				serviceHost.Faulted -= OnDataServiceEndpointFaulted;

				// remove from service host list
				serviceHostList.Remove(serviceHost);

				Log.InfoFormat("Restarting Service: {0}", serviceType.Name);

				// re-create service host (types registered in container)
				serviceHost = (ServiceHost)UnityDependencyResolver.Resolve(UnityDependencyResolver.Container, serviceType);

				// attach to the fault event
				serviceHost.Faulted += OnDataServiceEndpointFaulted;

				// restart a new service host
				TryOpenDataServiceEndpoint(serviceHost);
			}
			catch (Exception ex)
			{
				ErrorMailer.Instance.SendEmail(serviceType.Name, "Fatal Error, Failed to restart " + serviceType.Name);
				Log.Error(ex);
			}
		}

		/// <summary>
		/// The host is opened only when the cloud data service setting is enabled; otherwise it
		/// remains created but unopened.
		/// </summary>
		private void TryOpenDataServiceEndpoint(ServiceHost host)
		{
			if (SystemSettingsHelper.IsDataServiceCloudEnabled())
			{
				OpenServiceHost(host);
			}
			else
				Log.Warn("Data Service is turned off");
		}

		/// <summary>
		/// Prints the first base address, or the first endpoint's address when there is none; First
		/// throws if the host has neither. Open throws on failure, and that exception propagates to
		/// the caller.
		/// </summary>
		private void OpenServiceHost(ServiceHost host)
		{
			Log.InfoFormat("Opening service host: {0}", host.GetType().Name);

			Console.WriteLine(host.BaseAddresses.Any()
				? host.BaseAddresses.First().ToString()
				: host.Description.Endpoints.First().Address.ToString());
            
			host.Open();
		}

		/// <summary>
		/// Closes hosts one by one; a failure on one host is logged and the loop moves on to the
		/// next. The debug arguments read Endpoints[0] before each close. An empty list is left as
		/// is, and a non-empty one is cleared and set to null, which OnStart relies on to build a
		/// new list.
		/// </summary>
		private void PerformServiceHostCleanup()
		{
			Log.Info("Performing host cleanup ...");

			if (serviceHostList != null && serviceHostList.Count > 0)
			{
				foreach (ServiceHost serviceHost in serviceHostList)
				{
					Log.DebugFormat(
						"Closing Service: {0}, Endpoint {1}",
						serviceHost.Description.Name,
						serviceHost.Description.Endpoints[0].Name
					);

					try
					{
						base.RequestAdditionalTime(30000);
						serviceHost.Close(TimeSpan.FromSeconds(30));
					}
					catch (Exception ex)
					{
						Log.Error(ex);
					}
				}

				serviceHostList.Clear();
				serviceHostList = null;
			}
		}

		/// <summary>
		/// Starts from the processor count, so a 4-core machine with no setting gives 4. A setting
		/// of "16" yields 16, while a non-numeric value makes TryParse write 0, and an exception
		/// during the lookup restores the processor count.
		/// </summary>
		private static int GetMinThreadPoolWorker()
		{
			int minWorkerThreads = Environment.ProcessorCount;

			try
			{
				Renrotec.DAL.DTO.Configuration.Setting systemSetting = SystemSettings.Instance.GetSetting("", "MinThreadPoolWorker");

				if (systemSetting != null)
				{
					if (!String.IsNullOrEmpty(systemSetting.Value)) int.TryParse(systemSetting.Value, out minWorkerThreads);
				}

				Log.InfoFormat("GetMinThreadPoolWorker:  {0}", minWorkerThreads);
			}
			catch (Exception ex)
			{
				Log.WarnFormat("Reading Configuration from System Settings, Unexpected Exception: {0}", ex.Message);

				// reset back to default.
				minWorkerThreads = Environment.ProcessorCount;
			}

			return minWorkerThreads;
		}

		/// <summary>
		/// Only Primary mode can proceed, and then only when no other primary for the same site
		/// answers discovery; every other mode returns false.
		/// </summary>
		private static bool OrderEntryMayRunDueToRedundancyMode()
		{
			InstanceRedundancyMode redundancyMode = EnvironmentSettings.InstanceType;
			Log.DebugFormat("Started with RedundancyMode = {0}", redundancyMode);
			if (redundancyMode == InstanceRedundancyMode.Primary)
			{
				if (PrimaryInstanceDetectedOnNetwork(ApplicationSettings.SiteServerId))
				{
					Log.Fatal("Another Primary instance of Order Entry was detected on the network");
					Log.Fatal("Order Entry will shut down to prevent data corruption");
					return false;
				}
				else
				{
					Log.Info("No primary instance detected, Order Entry will start");
					return true;
				}
			}
			else
			{
				Log.FatalFormat("Order Entry must not run with RedundancyMode = {0}", redundancyMode);
				Log.Fatal("Order Entry will shut down to prevent data corruption");
				return false;
			}
		}

		/// <summary>
		/// Tags each existing endpoint with the site scope plus an ipAddresses element listing this
		/// machine's IPv4 addresses, so PrimaryInstanceDetectedOnNetwork on another machine can
		/// find and log it. An announcement endpoint is added as a behavior. The UDP discovery
		/// endpoint is added after the loop, so it does not get the tagging behavior itself.
		/// </summary>
		private void AddDiscoverableEndpoint(ServiceHost serviceHost)
		{
			// Mono's WCF discovery rejects the UDP discovery endpoint and fails to announce when the
			// host opens, so under Mono this instance is not discoverable by other instances.
			if (Environment.OSVersion.Platform == PlatformID.Unix)
			{
				Log.Warn("WCF UDP discovery is not available under Mono; this instance is not announced.");
				return;
			}

			// Produces an ipAddresses element with one ipAddress child per IPv4 address, for
			// example two children on a machine with two network adapters.
			var extension = new XElement(IPADDRESS_COLLECTION,
				(from address in GetMachineIPv4Addresses()
				select new XElement(IPADDRESS, address.ToString())).ToArray());

			var scope = WcfDiscoveryScope(ApplicationSettings.SiteServerId);

			foreach (var endpoint in serviceHost.Description.Endpoints)
			{
				var extensionBehavior = new EndpointDiscoveryBehavior()
				{
					Enabled = true,
					Scopes = { scope },
					Extensions = { extension }
				};
				endpoint.Behaviors.Add(extensionBehavior);
			}

			var discoveryBehavior = new ServiceDiscoveryBehavior();
			discoveryBehavior.AnnouncementEndpoints.Add(new UdpAnnouncementEndpoint());
			serviceHost.Description.Behaviors.Add(discoveryBehavior);

			serviceHost.AddServiceEndpoint(new UdpDiscoveryEndpoint());
		}

		/// <summary>
		/// Keeps only InterNetwork entries, so IPv6 addresses of the host are left out.
		/// </summary>
		private static IEnumerable<IPAddress> GetMachineIPv4Addresses()
		{
			var hostName = Dns.GetHostName();
			return Dns.GetHostAddresses(hostName).Where(t => t.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork);
		}

		/// <summary>
		/// Embeds the site GUID in the scope URI; both the announcer and the finder build it here,
		/// so instances of different sites never match each other.
		/// </summary>
		private static Uri WcfDiscoveryScope(Guid siteId)
		{
			return new Uri(String.Format("tag:oe:primary:health:{0}", siteId));
		}

		/// <summary>
		/// Blocks for up to 5 seconds while probing over UDP for an exact scope match. The check
		/// runs in OnStart before this instance opens its own hosts, so it cannot find itself. A
		/// null response or any exception counts as no primary found, which lets start-up continue.
		/// </summary>
		private static bool PrimaryInstanceDetectedOnNetwork(Guid siteId)
		{
			lock (PrimaryChkLock)
			{
				Log.DebugFormat("Finding endpoint for site:{0}", siteId);
				var siteScope = WcfDiscoveryScope(siteId);
				var disco = new DiscoveryClient(new UdpDiscoveryEndpoint());
				var criteria = new FindCriteria()
				{
					ScopeMatchBy = FindCriteria.ScopeMatchByExact,
					Duration = TimeSpan.FromSeconds(5),
				};
				criteria.Scopes.Add(siteScope);

				try
				{
					var findResponse = disco.Find(criteria);
					if (findResponse == null)
						return false;

					var endpoints = findResponse.Endpoints;
					foreach (var ep in endpoints)
					{
						// The addresses are read only for the log line; Distinct drops repeats
						// when the same address appears more than once.
						var ipaddresses = ep.Extensions
							.Where(el => el.Name == IPADDRESS_COLLECTION)
							.SelectMany(el => el.Elements(IPADDRESS))
							.Select(el => (string)el)
							.Distinct();

						Log.InfoFormat("Detected a primary instance of Order Entry on network. Address = {0}, IPAddresses = {1}", ep.Address, string.Join(", ", ipaddresses));
					}

					// Any found endpoint counts as a running primary, whatever addresses it
					// reports.
					return endpoints.Any();
				}
				catch (Exception ex)
				{
					Log.DebugFormat("Searching for primary failed. {0}", ex.Message);
					return false;
				}
			}
		}

		/// <summary>
		/// Only appenders derived from BufferingAppenderSkeleton in the default repository are
		/// flushed; other appenders already write each event as it arrives.
		/// </summary>
		public void FlushBuffers()
		{
			ILoggerRepository repo = LogManager.GetRepository();
			foreach (IAppender appender in repo.GetAppenders())
			{
				BufferingAppenderSkeleton buffer = appender as BufferingAppenderSkeleton;
				if (buffer != null)
				{
					buffer.Flush();
				}
			}
		}

		[System.Runtime.InteropServices.DllImport("kernel32.dll")]
		private static extern uint GetSystemDefaultLCID();
		/// <summary>
		/// On Unix it takes the installed UI culture's LCID; on Windows it asks kernel32 for the
		/// system default. An LCID above int.MaxValue cannot be passed to the CultureInfo
		/// constructor, so the default is left unchanged in that case.
		/// </summary>
		private static void SetDefaultThreadCurrentCulture()
		{
			// kernel32 exists only on Windows; under Mono the system locale is the installed culture.
			uint lcid = Environment.OSVersion.Platform == PlatformID.Unix ? (uint)CultureInfo.InstalledUICulture.LCID : GetSystemDefaultLCID();

			if (lcid <= int.MaxValue)
			{
				CultureInfo newDefault = new CultureInfo((int)lcid);
				Log.InfoFormat("Setting DefaultThreadCurrentCulture to: {0}", newDefault);

				CultureInfo.DefaultThreadCurrentCulture = newDefault;
			}
		}

        /// <summary>
        /// Disposes the component container created in InitializeComponent, then lets ServiceBase
        /// release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates the component container and sets the name this service reports to the service
		/// control manager.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.ServiceName = "RenrotecServices";
		}
	}
}
