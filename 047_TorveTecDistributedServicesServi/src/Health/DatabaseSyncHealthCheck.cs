using System;
using log4net;
using Metrics;
using Metrics.Core;
using System.Reflection;

namespace TorveTec.DistributedServices.ServiceHost.Health
{
    using HealthCheckResult = Metrics.HealthCheckResult;

    internal class DatabaseSyncHealthCheck : HealthCheck
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private static readonly TimeSpan THRESHOLD = TimeSpan.FromMinutes(30);

        public DatabaseSyncHealthCheck(string name)
            : base(name)
        {
        }

        protected override HealthCheckResult Check()
        {
            try
            {
                var now = DateTimeOffset.Now;
                var instance = Service.SyncProcessor;

                var timeSinceLastSync = (now - instance.DatabaseSync.LastSyncTime);
                if(timeSinceLastSync > THRESHOLD)
                {
                    Log.WarnFormat("Database sync last completed: {0}", instance.DatabaseSync.LastSyncTime);

                    return HealthCheckResult.Unhealthy("Database sync last completed: {0}", instance.DatabaseSync.LastSyncTime);
                }

                Log.Info("Healthy");

                return HealthCheckResult.Healthy();
            }
            catch(Exception e)
            {
                Log.Error(e);
                return HealthCheckResult.Unhealthy("Check failed: {0}", e.Message);
            }
        }
    }
}
