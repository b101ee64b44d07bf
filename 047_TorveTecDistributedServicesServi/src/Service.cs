#region

using TorveTec.Application.Scheduler;
using log4net;
using Metrics.Core;
using StackExchange.Redis;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Discovery;
using System.ServiceProcess;
using System.Threading.Tasks;
using System.Timers;
using TorveTec.DistributedServices.ServiceHost.Health;
using TorveTec.Application.ServerSyncManager;
using TorveTec.Application.ServerSyncManager.Infrastructure.Common;
using TorveTec.Infrastructure.Storage;
using TorveTec.Application.ConfigurationChangeManager;

#endregion

namespace TorveTec.DistributedServices.ServiceHost
{
    using ServiceHost = System.ServiceModel.ServiceHost;

    /// <summary>
    ///     Server service that delegates to the .net services.
    /// </summary>
    public class Service : ServiceBase
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private static readonly object primaryChkLock = new object();
        internal static readonly ServerSyncProcessor SyncProcessor = new ServerSyncProcessor();
        private readonly List<ServiceHost> serviceHosts = new List<ServiceHost>();
        /// <summary>
        /// 300000 ms is five minutes between synchronization attempts.
        /// </summary>
        private readonly System.Timers.Timer _discoveryTimer = new System.Timers.Timer(SYNCHRONIZE_INTERVAL_MS);

        /// <summary>
        ///     Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        ///     Initializes a new instance of the <see cref="Service" /> class.
        /// </summary>
        public Service()
        {
            InitializeComponent();
        }

        /// <summary>
        ///     The main entry point for the process.
        /// </summary>
        private static void Main()
        {
            Log.Info("APPLICATION STARTING");
            try
            {
                // Applies process-wide to outbound connections made through ServicePointManager.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

                // Check if there is already a Remote running in Primary mode.  If so, 
                // then our configuration said this should be a Backup to that server, so we'll abort.
                if (AppSettings.Mode == InstanceRedundancyMode.Primary)
                {
                    // Returning without Run means the process exits without ever registering with
                    // the service controller.
                    if (ServiceDiscoverer.InstanceIsDetectedOnAnotherMachine(Constants.DISCOVERY_SCOPE_REMOTE) == true)
                    {
                        Log.Fatal("There is already a Remote configured as Primary running.");
                        return;
                    }
                }

                ServiceBase[] servicesToRun = new ServiceBase[] { new Service() };
                // Blocks until the service controller stops the service.
                Run(servicesToRun);
            }
            catch (Exception ex)
            {
                Log.Fatal("EXCEPTION THROWN ON STARTUP", ex);
                throw;
            }
        }


        #region Service Startup/Stop Methods

        /// <summary>
        ///     Fires when the service is starting...
        /// </summary>
        /// <param name="args">   </param>
        protected override void OnStart(string[] args)
        {
            try
            {
                RegisterHealthChecks();
                // Assigned before App.Initialize runs.
                Redis.Multiplexer = CreateConnectionMultiplexer();
                App.Initialize();
                InitializeWcfHosting();
                RunScheduler();
                Log.Info("Startup complete");

                // Start synchronization in the background.
                Task.Run(() => BeginSynchronization(null, null));

                _discoveryTimer.AutoReset = true;
                // The timer runs the handler on the thread pool and does not wait for the async
                // work. A pass that outlasts the interval can overlap the next one.
                _discoveryTimer.Elapsed += BeginSynchronization;
                _discoveryTimer.Start();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                // Rethrowing makes the service controller report the start as failed.
                throw;
            }
        }
        private IScheduleManager _scheduleManager;
        const int SYNCHRONIZE_INTERVAL_MS = 300000;

        protected override void OnStop()
        {
            // Stopping the timer prevents new passes. A pass already running is not cancelled.
            _discoveryTimer.Stop();
            _discoveryTimer.Elapsed -= BeginSynchronization;
            // Null when OnStart failed before RunScheduler ran.
            _scheduleManager?.Stop();
            Log.Info("Service Stopped");
        }
		
		
        private void RegisterHealthChecks()
        {
            // Cleared first, so only the checks for the current mode are reported.
            Metrics.HealthChecks.UnregisterAllHealthChecks();
            if (AppSettings.Mode == InstanceRedundancyMode.Primary)
            {
                // A Primary only checks that a backup has registered. The sync checks apply to a
                // backup.
                Metrics.HealthChecks.RegisterHealthCheck(new BackupServerHasConnectedHealthCheck("Backup Server Connected"));
            }
            else
            {
                Metrics.HealthChecks.RegisterHealthCheck(new DatabaseSyncHealthCheck("Database Sync"));
                Metrics.HealthChecks.RegisterHealthCheck(new FileSyncHealthCheck("File Sync"));
                Metrics.HealthChecks.RegisterHealthCheck(new RedisSyncHealthCheck("Redis Sync"));
            }
        }

        /// <summary>
        ///     Initialize all services that serves the client remote application.
        /// </summary>
        private void InitializeWcfHosting()
        {
            // Create a list of normal service hosts, and then configure endpoints to be discoverable.
            // Only publish to discovery the services which the client is permited to discover.  Most 
            // are for inter-server use only.
            this.serviceHosts.Add(new ServiceHost(typeof(NotificationHandlerService)));
            // These hosts get no discovery behavior. They are reachable only at their configured
            // addresses.
            this.serviceHosts.Add(new ServiceHost(typeof(DataPackageService)));
            this.serviceHosts.Add(new ServiceHost(typeof(MELVAVELCommunicationService)));
            this.serviceHosts.Add(new ServiceHost(typeof(POSEventService)));
            this.serviceHosts.Add(new ServiceHost(typeof(SqlSyncService)));
            this.serviceHosts.Add(new ServiceHost(typeof(TorveTec.Application.FileSyncServices.FileTransfer)));

            // Publish the Health Service to discovery
            ServiceHost healthServiceHost = new ServiceHost(typeof(HealthService));
            // Backups still announce the health endpoint, but it is marked as not consumable.
            bool enabled = AppSettings.Mode == InstanceRedundancyMode.Primary;
            AddDiscoverableEndpoint(healthServiceHost, Constants.DISCOVERY_SCOPE_REMOTE, enabled);
            this.serviceHosts.Add(healthServiceHost);

            foreach (ServiceHost serviceHost in this.serviceHosts)
            {
                Log.DebugFormat("Starting Service Host:  {0}", serviceHost.Description.Name);
                // Hosts open in list order. If one throws, the remaining hosts stay closed and
                // OnStart fails.
                serviceHost.Open();
            }
        }

        private void RunScheduler()
        {
            _scheduleManager = new ScheduleManager();
            _scheduleManager.Start();
        }

        /// <summary>
        /// Enables the ServiceHost to be discovered via the WCF Discovery/Announcement
        /// endpoints.
        /// </summary>
        /// <remarks>
        /// The <paramref name="scopeId"/> provides a way to logically segregate the services
        /// on the network.  Only services advertised under the same <paramref name="scopeId"/>
        /// will be discoverable.  However, the actual scope id value is meaningless with
        /// regards to the Server being able to connect to discovered services.  It is up to
        /// the caller to decide which services they are interested in connecting to. See
        /// https://windowsitpro.com/tools/scoping-wcf-discovery for more.
        /// </remarks>
        /// <param name="serviceHost">The ServiceHost to make discoverable.</param>
        /// <param name="scopeId">The logical scope in which to be discoverable.</param>
        /// <param name="enabled">
        /// If <value>true/value>, the client will be allowed to consume the services.  Otherwise,
        /// the client will not be able to connect (but it will still be discoverable).
        /// </param>
        private void AddDiscoverableEndpoint(ServiceHost serviceHost, Uri scopeId, bool enabled)
        {
            // The discovery behavior is attached only to endpoints already in the description. The
            // UDP discovery endpoint added at the end does not receive it.
            foreach (ServiceEndpoint endpoint in serviceHost.Description.Endpoints)
            {
                EndpointDiscoveryBehavior discoveryBehavior = ServiceDiscoverer.CreateDiscoveryBehavior(
                    enabled,
                    scopeId);
                endpoint.Behaviors.Add(discoveryBehavior);
            }

            // Mono's WCF has no UDP discovery or announcement endpoint: the service stays at its configured address.
            if (Type.GetType("Mono.Runtime") != null)
                return;

            ServiceDiscoveryBehavior sdb = new ServiceDiscoveryBehavior();
            sdb.AnnouncementEndpoints.Add(new UdpAnnouncementEndpoint());
            serviceHost.Description.Behaviors.Add(sdb);

            serviceHost.AddServiceEndpoint(new UdpDiscoveryEndpoint());
        }

        #endregion

        #region Synchronization Methods

        /// <summary>
        ///     This method runs in a thread initiated by the Timer firing.  It will try to discover the Remote
        ///     partner based on the settings in the configuration file.  When it finds it, it configures the
        ///     necessary URLs for synchronization, and then initiates a POST (the solution used to potentially
        ///     jump firewalls) to the partner for synchronization.  The partner will then initiate an outbound
        ///     communications back.
        /// </summary>
        /// <param name="sender">     </param>
        /// <param name="e">          </param>
        private async void BeginSynchronization(object sender, System.Timers.ElapsedEventArgs e)
        {
            // A Primary is the partner that backups discover, so it never starts a pass itself.
            // The timer still fires on a Primary but returns here.
            if (AppSettings.Mode == InstanceRedundancyMode.Primary)
            {
                Log.Debug("Skipping synchronization because we are running as a Primary");
                return;
            }

            try
            {
                Log.Info("Discovering synchronization endpoint");
                // ConfigureAwait(false) lets the rest of the pass continue on any pool thread.
                // Nothing below depends on the calling context.
                var uri = await ServiceDiscoverer.FindSyncServiceAsync(Constants.DISCOVERY_SCOPE_REMOTE)
                    .ConfigureAwait(false);

                if (uri == null)
                {
                    Log.Warn("No primary server found");
                    return;
                }

                UriBuilder remotePOSEventServiceUriBuilder =
                    new UriBuilder(uri) { Path = "TorveTec/POSEventService" };
                ServiceDiscoverer.RegisterToPrimaryRemote(remotePOSEventServiceUriBuilder.Uri);

                var remoteSyncServiceUriBuilder = new Dictionary<SyncServiceType, UriBuilder>();
                remoteSyncServiceUriBuilder.Add(
                    SyncServiceType.SqlSyncService,
                    new UriBuilder(uri) { Path = "TorveTec/SqlSyncService" });
                remoteSyncServiceUriBuilder.Add(
                    SyncServiceType.FileSyncService,
                    new UriBuilder(uri) { Path = "TorveTec/FileTransferService" });
                Log.InfoFormat("Starting synchronization with remote URL = {0}", uri);

                SyncProcessor.StartSyncProcess(remoteSyncServiceUriBuilder);
            }
            catch (Exception ex)
            {
                // Every failure is caught here. An exception escaping an async void method would
                // be rethrown on the thread pool and end the process.
                Log.Error("Synchronization attempt failed", ex);
            }
        }

        #endregion

        private static ConnectionMultiplexer CreateConnectionMultiplexer()
        {
            string redisConnectionString = AppSettings.RedisConnectionString;
            ConfigurationOptions config = ConfigurationOptions.Parse(redisConnectionString);
            config.ClientName = "CyvoFenRemote";
            // Connect returns even if Redis is unreachable, and the multiplexer keeps retrying in
            // the background instead of failing startup.
            config.AbortOnConnectFail = false;
            // Enables admin-only Redis commands on this connection.
            config.AllowAdmin = true;
            var redisLog = LogManager.GetLogger("Redis");
            redisLog.InfoFormat("Creating new ConnectionMultiplexer. ConnectionString = {0}", config.ToString());
            var multiplexer = ConnectionMultiplexer.Connect(config);

            multiplexer.ConnectionFailed +=
                (_, e) => redisLog.ErrorFormat("ConnectionFailed: EndPoint = {0}, ConnectionType = {1}, FailureType = {2}",
                                               e.EndPoint,
                                               e.ConnectionType,
                                               e.FailureType);

            multiplexer.ConnectionRestored +=
                (_, e) => redisLog.ErrorFormat("ConnectionRestored: EndPoint = {0}, ConnectionType = {1}, FailureType = {2}",
                                               e.EndPoint,
                                               e.ConnectionType,
                                               e.FailureType);

            multiplexer.ConfigurationChanged +=
                (_, e) => redisLog.InfoFormat("ConfigurationChanged: EndPoint = {0}", e.EndPoint);

            multiplexer.ConfigurationChangedBroadcast +=
                (_, e) => redisLog.InfoFormat("ConfigurationChangedBroadcast: EndPoint = {0}", e.EndPoint);

            multiplexer.ErrorMessage +=
                (_, e) => redisLog.ErrorFormat("ErrorMessage: EndPoint = {0}, Message = {1}", e.EndPoint, e.Message);

            return multiplexer;
        }

        #region Designer code

        /// <summary>
        ///     Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">     </param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        ///     Required method for Designer support - do not modify
        ///     the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ServiceName = "Service1";
        }

        #endregion
    }
}
