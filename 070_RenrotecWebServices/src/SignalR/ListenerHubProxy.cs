using System;
using System.Reflection;
using System.Threading.Tasks;
using Renrotec.Common.Exceptions;
using Renrotec.Common.Utils;
using log4net;
using Microsoft.AspNet.SignalR.Client;
using CyvoFen.Device.Messages;

namespace Renrotec.WebServices.SignalR
{
    /// <summary>
    /// Thin wrapper over the "HealthHub" proxy; calls made while the connection is not Connected
    /// are dropped rather than queued.
    /// </summary>
    class ListenerHubProxy
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        readonly ReconnectingHubConnection _hubConnection;

        readonly IHubProxy _healthHub;

        public ListenerHubProxy(ReconnectingHubConnection hubConnection)
        {
            _hubConnection = hubConnection;
            _healthHub = _hubConnection.CreateHubProxy("HealthHub");
        }

        public Task SetDeviceDiagnosticsAsync(DeviceDiagnostics deviceDiagnostics)
        {
            return InvokeSafe(_healthHub, "SetDeviceDiagnostics", deviceDiagnostics);
        }

        /// <summary>
        /// Returns false, never throws: any hub failure is logged and reported as an unsuccessful
        /// ping.
        /// </summary>
        public async Task<bool> PingAsync()
        {
            try
            {
                var result = await _healthHub.Invoke<string>("Ping").ConfigureAwait(false);

                // The reply must equal "Pong" ignoring case; a null or other reply counts as
                // failure.
                return string.Equals(result, "Pong", StringComparison.InvariantCultureIgnoreCase);
            }
            catch (Exception ex)
            {
                Log.Error("Error during Ping", ex);
                return false;
            }
        }

        /// <summary>
        /// Asynchronously log the an exception externals devices and servers to the appropriate infrastructure (listener).
        /// </summary>
        /// <param name="source">Source of the exception that occurred. Typically the class name.</param>
        /// <param name="timeStamp">The UTC time when the exception occurred.</param>
        /// <param name="level">The priority of the log entry, represented as an integer.</param>
        /// <param name="message">The exception Message.</param>
        /// <param name="stackTrace">The exception Stacktrace.</param>
        public Task LogErrorAsync(string source, DateTimeOffset timeStamp, int level, string message, string stackTrace = "")
        {
            // Nulls become empty strings so the hub call always receives non-null text arguments.
            source = source ?? "";
            message = message ?? "";
            stackTrace = stackTrace ?? "";

            try
            {
                if (_hubConnection.State == ConnectionState.Connected)
                {
                    Log.DebugFormat("Sending exception to Listener. Message = {0}", message);

                    // The returned task has ObserveErrors applied, so a failed send is observed
                    // rather than left unobserved.
                    return _healthHub.Invoke("LogError", "orderentry", source, timeStamp, level, message, stackTrace).ObserveErrors();
                }

                Log.WarnFormat("Not sending message to Listener because the connection's state is {0}", _hubConnection.State);
            }
            catch (Exception)
            {
                // suppress known exceptions that might be thrown here
            }

            // Reached when disconnected or when the invoke throws synchronously; callers get a
            // completed task either way.
            return Task.FromResult(0);
        }

        private Task InvokeSafe(IHubProxy hubProxy, string methodName, params object[] arguments)
        {
            if (_hubConnection.State != ConnectionState.Connected)
            {
                return Task.FromResult(0);
            }

            try
            {
                Task task = hubProxy.Invoke(methodName, arguments);

                // The returned task is the continuation, so callers never see the invoke fault; on
                // success the continuation runs and completes without logging.
                return task.ContinueWith(t => { if (t.IsFaulted) Log.Error(t.Exception.InnerException); });
            }
            catch (Exception e)
            {
                Log.Error(e);
                return Task.FromResult(0);
            }
        }
    }
}
