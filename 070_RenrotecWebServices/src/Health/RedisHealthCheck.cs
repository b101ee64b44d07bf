/*
 * Reports whether the shared Redis connection from RenrotecServices works by writing a fresh value
 * under a fixed key and reading it back. Check returns early when the connection is missing or
 * disconnected, and any exception along the way becomes an unhealthy result carrying that
 * exception.
 */
using System;
using Metrics;
using Metrics.Core;
using StackExchange.Redis;

namespace Renrotec.WebServices.Health
{
    class RedisHealthCheck : HealthCheck
    {
        private static readonly TimeSpan EXPIRY = TimeSpan.FromSeconds(10);
        private const string TEST_KEY = "__REDIS_HEALTH_CHECK_KEY__";

        public RedisHealthCheck(string name) : base(name)
        {
        }

        protected override HealthCheckResult Check()
        {
            try
            {
                var redis = RenrotecServices.Redis;

                if (redis == null)
                    return HealthCheckResult.Unhealthy("Redis has not been instantiated.");

                if (!redis.IsConnected)
                    return HealthCheckResult.Unhealthy("Redis is not connected.");

                var database = redis.GetDatabase();

                // A new GUID per run stops a value left by an earlier check from making the
                // comparison pass.
                var testValue = Guid.NewGuid().ToString();
                database.StringSet(TEST_KEY, testValue, EXPIRY);
                var result = database.StringGet(TEST_KEY);

                // A missing key reads back as a null value and fails this match.
                if ((RedisValue)testValue == result)
                {
                    return HealthCheckResult.Healthy();
                }

                return HealthCheckResult.Unhealthy(
                    "Value returned did not match expected value (Expected = '{0}', Returned = '{1}').",
                    testValue, result);
            }
            catch (Exception ex)
            {
                return HealthCheckResult.Unhealthy(ex);
            }
        }
    }
}
