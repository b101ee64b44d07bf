/*
 * Central entry point for Application Insights telemetry. It wraps one lazily created
 * TelemetryClient and builds request, metric and dependency items stamped with the current time
 * and identifying properties. Each Track method builds its item through a Create overload, checks
 * the client's IsEnabled, and sends nothing when telemetry is disabled. The generic
 * TrackDependency accepts an Entity Framework command interception context. Flush pushes buffered
 * items under the same guard.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Entity.Infrastructure.Interception;
using System.Diagnostics;
using System.Net;
using System.Reflection;
using System.ServiceModel.Dispatcher;
using Microsoft.ApplicationInsights;
using Microsoft.ApplicationInsights.DataContracts;
using log4net;
using Renrotec.Common.Utils;

namespace Renrotec.WebServices.Performance
{
    /// <summary>
    /// A factory class for creating ApplicationInsight performance monitoring.
    /// </summary>
    public static class PerformanceCounterFactory
    {
        /// <summary>
        /// Computed once when the class is first used: the site server id, the current process
        /// name, and the version info of the executing assembly's file.
        /// </summary>
        private static string _siteServerId = ApplicationSettings.SiteServerId.ToString();
        private static string _processName = Process.GetCurrentProcess().ProcessName;
        private static readonly FileVersionInfo _fileinfo = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
        private static TelemetryClient _telemetryClient = null;

        private const string DependencyKind_SQL = "SQL";
        private const string PerformanceLog4NetName = "Perfmonitor";

        /// <summary>
        /// Each call asks log4net for the same named logger, so every performance class writes to
        /// one shared log.
        /// </summary>
        public static ILog Logger { get { return LogManager.GetLogger(PerformanceLog4NetName); } }

        /// <summary>
        /// Is Performance monitoring enabled.
        /// </summary>
        public static bool IsEnabled { get { return ApplicationTelemetry.IsEnabled(); } }

        /// <summary>
        /// Gets the TelemetryClient for this application.
        /// </summary>
        public static TelemetryClient ApplicationTelemetry
        {
            get
            {
                // Created on first access. The operating system string is set once on the shared
                // context, so every item sent through this client carries it.
                if (_telemetryClient == null)
                {
                    _telemetryClient = new TelemetryClient();
                    _telemetryClient.Context.Device.OperatingSystem = Environment.OSVersion.ToString();
                }
                return _telemetryClient;
            }
        }

        /// <summary>
        /// Returns a new inspector for each call, so each instrumented operation gets its own.
        /// </summary>
        public static IParameterInspector CreateEndpointCounters(string categoryName, string instanceName, string[] inputParams, string[] outputParams)
        {
            return new AzurePerformanceCounters(categoryName, instanceName, inputParams, outputParams);
        }

        /// <summary>
        /// Duration comes from milliseconds, for example 250 gives 0.25 seconds. ResponseCode is
        /// the enum name, so HttpStatusCode.OK becomes "OK", not "200".
        /// </summary>
        public static RequestTelemetry Create(string eventName, long durationInMS, HttpStatusCode responseCode, bool success,
            IDictionary<string, string> additionalProperties = null)
        {
            var requestMetric = new RequestTelemetry
            {
                Name = eventName,
                Duration = TimeSpan.FromMilliseconds(durationInMS),
                ResponseCode = responseCode.ToString(),
                Success = success,
                Timestamp = DateTimeOffset.Now
            };

            // The four standard keys are added first with Add. Caller-supplied properties must
            // therefore use other names, because a standard dictionary's Add rejects a key that is
            // already present.
            AddStandardProperties(requestMetric.Properties);

            if (additionalProperties != null && additionalProperties.Count > 0)
            {
                foreach (var key in additionalProperties.Keys) requestMetric.Properties.Add(key, additionalProperties[key]);
            }

            return requestMetric;
        }
        public static MetricTelemetry Create(string metricName, double metricValue,
            IDictionary<string, string> additionalProperties = null)
        {
            // Each item describes a single sample: Count is 1 and Min is 0 regardless of the
            // value.
            var value = new MetricTelemetry
            {
                Name = metricName,
                Value = metricValue,
                Count = 1,                
                Min = 0,
                Timestamp = DateTimeOffset.Now
            };

            AddStandardProperties(value.Properties);

            if (additionalProperties != null && additionalProperties.Count > 0)
            {
                foreach (var key in additionalProperties.Keys) value.Properties.Add(key, additionalProperties[key]);
            }

            return value;
        }
        public static DependencyTelemetry Create(string metricName, string cmdName, string dependencyKind, TimeSpan tsDuration,
            bool success,IDictionary<string, string> additionalProperties = null)
        {
            var value = new DependencyTelemetry
            {
                Name = metricName,
                CommandName = cmdName,
                DependencyKind = dependencyKind,
                Duration = tsDuration,
                Timestamp = DateTimeOffset.Now,
                Success = success
            };

            // Dependencies carry only the site server id, not the process or version properties
            // that AddStandardProperties adds to requests and metrics.
            value.Properties.Add("SiteServerId", _siteServerId);

            if (additionalProperties != null && additionalProperties.Count > 0)
            {
                foreach (var key in additionalProperties.Keys) value.Properties.Add(key, additionalProperties[key]);
            }

            return value;
        }

        public static void TrackMetric(string metricName, long metricValue)
        {
            // Converts long values, such as queue lengths and thread counts, so they go through
            // the same double path.
            TrackMetric(metricName, Convert.ToDouble(metricValue));
        }
        /// <summary>
        /// With two arguments C# picks this overload over the next one, because it needs no
        /// optional parameter filled in.
        /// </summary>
        public static void TrackMetric(string metricName, double metricValue)
        {
            if (! ApplicationTelemetry.IsEnabled()) return;

            ApplicationTelemetry.TrackMetric(Create(metricName, metricValue, null));
        }

        public static void TrackMetric(string metricName, double metricValue, IDictionary<string, string> additionalProperties = null)
        {
            if (!ApplicationTelemetry.IsEnabled()) return;

            ApplicationTelemetry.TrackMetric(Create(metricName, metricValue, additionalProperties));
        }

        public static void TrackRequest(string eventName, long durationInMS, HttpStatusCode responseCode, bool success,
            IDictionary<string, string> additionalProperties = null)
        {
            // The item is built even when telemetry is disabled; the enabled check happens in the
            // overload it delegates to.
            RequestTelemetry requestMetric = Create(eventName, durationInMS, responseCode, success, additionalProperties);
            TrackRequest(requestMetric);
        }

        public static void TrackRequest(RequestTelemetry requestMetric)
        {
            if (!ApplicationTelemetry.IsEnabled()) return;
            ApplicationTelemetry.TrackRequest(requestMetric);
        }

        public static void TrackDependency<T>(DbCommand command, DbCommandInterceptionContext<T> interceptionContext, TimeSpan elapsedTimeSpan)
        {
            // Command.Connection is null in mocked test cases, so we should handle these.
            string url = DependencyKind_SQL;
            // With no connection the dependency name falls back to "SQL", and the DBVersion
            // property below is null.
            if (command.Connection != null) url = command.Connection.ToString();

            // Success is true exactly when the interception context records no exception for the
            // command.
            var value = Create(url, command.CommandText, DependencyKind_SQL, elapsedTimeSpan, (interceptionContext.Exception == null),
                new Dictionary<string, string>() { { "DBVersion", command.Connection != null ? command.Connection.ServerVersion : null } });
            TrackDependency(value);
        }

        public static void TrackDependency(DependencyTelemetry requestMetric)
        {
            if (!ApplicationTelemetry.IsEnabled()) return;
            ApplicationTelemetry.TrackDependency(requestMetric);
        }

        public static void Flush()
        {
            // Skipped when disabled, so Dispose on the collector does not flush a disabled client.
            if (ApplicationTelemetry.IsEnabled()) ApplicationTelemetry.Flush();
        }

        private static void AddStandardProperties(IDictionary<string, string> props)
        {
            // A null property bag is ignored rather than throwing.
            if (props != null)
            {
                props.Add("SiteServerId", _siteServerId);
                props.Add("ProcessName", _processName);
                props.Add("FileVersion", _fileinfo.FileVersion);
                props.Add("ProductVersion", _fileinfo.ProductVersion);
            }
        }
    }
}
