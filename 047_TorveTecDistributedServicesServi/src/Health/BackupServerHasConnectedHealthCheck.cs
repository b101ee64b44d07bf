using System;
using log4net;
using Metrics;
using Metrics.Core;
using TorveTec.Infrastructure.Storage;
using Renrotec.Common;
using System.Reflection;

namespace TorveTec.DistributedServices.ServiceHost.Health
{
    using HealthCheckResult = Metrics.HealthCheckResult;

    internal class BackupServerHasConnectedHealthCheck : HealthCheck
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private static readonly TimeSpan THRESHOLD = TimeSpan.FromMinutes(30);

        public BackupServerHasConnectedHealthCheck(string name)
            : base(name)
        {
        }

        protected override HealthCheckResult Check()
        {
            try
            {
                var database = Redis.Multiplexer.GetDatabase(-1);
                var lastConnectedTicks = (long?)database.StringGet(RedisKeys.RedundancyBackupLastConnectedTicks());
                if(!lastConnectedTicks.HasValue)
                {
                    Log.Debug("Healthy because we are a standalone server");
                    return HealthCheckResult.Healthy();
                }

                var now = DateTimeOffset.Now;
                var lastConnect = new DateTimeOffset(lastConnectedTicks.Value, now.Offset);
                var timeSinceLastSync = (now - lastConnect);
                if(timeSinceLastSync > THRESHOLD)
                {
                    Log.WarnFormat("Backup server has not connected in: {0}", timeSinceLastSync);

                    return HealthCheckResult.Unhealthy("Backup server has not connected in {0} minutes", timeSinceLastSync.TotalMinutes);
                }

                Log.InfoFormat("Healthy: Backup server connected: {0}", timeSinceLastSync);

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
