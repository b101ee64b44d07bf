using System;
using log4net;
using Metrics;
using Metrics.Core;
using System.Reflection;

namespace TorveTec.DistributedServices.ServiceHost.Health
{
    using HealthCheckResult = Metrics.HealthCheckResult;

    internal class RedisSyncHealthCheck : HealthCheck
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private static readonly TimeSpan THRESHOLD = TimeSpan.FromMinutes(30);

        public RedisSyncHealthCheck(string name)
            : base(name)
        {
        }

        protected override HealthCheckResult Check()
        {
            try
            {
                var instance = Service.SyncProcessor;

                if(!instance.RedisSync.IsSlaved())
                {
                    Log.WarnFormat("Redis is not slaved");

                    return HealthCheckResult.Unhealthy("Redis is not slaved");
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
