// Stand-in for Metrics.NET: health checks, their results and the registry that runs them.
using System;
using System.Collections.Concurrent;
using System.Linq;
using Metrics.Core;

namespace Metrics
{
    public struct HealthCheckResult
    {
        public readonly bool IsHealthy;
        public readonly string Message;

        private HealthCheckResult(bool isHealthy, string message)
        {
            IsHealthy = isHealthy;
            Message = message;
        }

        public static HealthCheckResult Healthy() => new HealthCheckResult(true, "OK");

        public static HealthCheckResult Unhealthy(string message, params object[] values)
        {
            return new HealthCheckResult(false, values == null || values.Length == 0 ? message : string.Format(message, values));
        }

        public static HealthCheckResult Unhealthy(Exception exception)
        {
            return new HealthCheckResult(false, $"EXCEPTION: {exception.GetType().Name} - {exception.Message}");
        }
    }

    public struct HealthStatus
    {
        public readonly bool IsHealthy;
        public readonly HealthCheck.Result[] Results;

        public HealthStatus(HealthCheck.Result[] results)
        {
            Results = results;
            IsHealthy = results.All(r => r.Check.IsHealthy);
        }
    }

    public static class HealthChecks
    {
        private static readonly ConcurrentDictionary<string, HealthCheck> Checks = new ConcurrentDictionary<string, HealthCheck>();

        /// <summary>A check registered under a name already taken replaces the earlier one.</summary>
        public static void RegisterHealthCheck(HealthCheck healthCheck)
        {
            Checks[healthCheck.Name] = healthCheck;
        }

        public static void UnregisterAllHealthChecks()
        {
            Checks.Clear();
        }

        /// <summary>Runs every registered check now.</summary>
        public static HealthStatus GetStatus()
        {
            return new HealthStatus(Checks.Values.Select(c => c.Execute()).ToArray());
        }
    }
}

namespace Metrics.Core
{
    public class HealthCheck
    {
        public struct Result
        {
            public readonly string Name;
            public readonly HealthCheckResult Check;

            public Result(string name, HealthCheckResult check)
            {
                Name = name;
                Check = check;
            }
        }

        protected HealthCheck(string name)
        {
            Name = name;
        }

        public string Name { get; }

        protected virtual HealthCheckResult Check() => HealthCheckResult.Healthy();

        /// <summary>A check that throws counts as unhealthy.</summary>
        public Result Execute()
        {
            try
            {
                return new Result(Name, Check());
            }
            catch (Exception ex)
            {
                return new Result(Name, HealthCheckResult.Unhealthy(ex));
            }
        }
    }
}
