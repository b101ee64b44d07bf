/*
 * Start sets up what the reporting services depend on and then opens the two WCF hosts, and Stop
 * closes them. The DAL maps and the Redis-backed business date storage are set before either host
 * opens, so no request arrives before ApplicationSettings can answer the business date.
 */
using System.Configuration;
using System.Reflection;
using log4net;
using Renrotec.Common.Utils;
using Renrotec.DAL.ObjectRelationalMapper;
using StackExchange.Redis;

namespace Renrotec.Reporting.DistributedServices.ServiceHost
{
    public partial class Service
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private System.ServiceModel.ServiceHost _reportHandlerServiceHost;
        private System.ServiceModel.ServiceHost _healthServiceHost;

        public void Start()
        {
            // The DAL's maps, as 070's start makes them (the site record, read for the pay period, is mapped).
            AutoMapperFactory.CreateMaps();
            // The business date is the order-entry server's, which it keeps in Redis.
            var redis = ConfigurationManager.ConnectionStrings["Redis"];
            // Without a Redis connection string, the default local port is used.
            var options = ConfigurationOptions.Parse(redis != null ? redis.ConnectionString : "localhost:6379");
            // With AbortOnConnectFail off, Connect returns even when Redis is unreachable and
            // keeps retrying, so the host still starts.
            options.AbortOnConnectFail = false;
            ApplicationSettings.BusinessDateStorage = new RedisBusinessDateStorage(ConnectionMultiplexer.Connect(options).GetDatabase());

            _reportHandlerServiceHost = new System.ServiceModel.ServiceHost(typeof(ReportHandlerService));
            _reportHandlerServiceHost.Open();
            _healthServiceHost = new System.ServiceModel.ServiceHost(typeof(HealthService));
            _healthServiceHost.Open();
            Log.Info("Renrotec.Reporting services started.");
        }

        public void Stop()
        {
            // The hosts close in reverse order of opening. The null checks let Stop run even when
            // Start failed before a host was created.
            _healthServiceHost?.Close();
            _reportHandlerServiceHost?.Close();
            Log.Info("Renrotec.Reporting services stopped.");
        }
    }
}
