/*
 * Wraps a SignalR hub connection that logs state changes, slow-connection warnings and errors,
 * adds bearer authorization headers, and reconnects on its own. Start(func) subscribes to Closed,
 * connects and then runs func; each later close waits 30 seconds and connects again without func.
 * Stop unsubscribes before stopping, so a deliberate stop stays stopped.
 */
using System;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Renrotec.Common.Utils;
using log4net;
using Microsoft.AspNet.SignalR.Client;

namespace Renrotec.WebServices.SignalR
{
    public sealed class ReconnectingHubConnection : HubConnection
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public ReconnectingHubConnection(string url) : base(url)
        {
            StateChanged += state => Log.InfoFormat("State changed from {0} to {1}, ConnectionId = {2}", state.OldState, state.NewState, ConnectionId);
            ConnectionSlow += () => Log.WarnFormat("Slow connection to MELVAVEL Web Services");
            Error += ex => Log.Error(ex);
        }

        public ReconnectingHubConnection(string url, string queryString) : base(url, queryString)
        {
            StateChanged += state => Log.InfoFormat("State changed from {0} to {1}, ConnectionId = {2}", state.OldState, state.NewState, ConnectionId);
            ConnectionSlow += () => Log.WarnFormat("Slow connection to MELVAVEL Web Services");
            Error += ex => Log.Error(ex);
        }

        /// <summary>
        /// Value of the service header sent by both authorization methods.
        /// </summary>
        private const string CyvoFenServiceOrderEntry = "0";

        /// <summary>
        /// Besides the token, sends the site ID and the redundancy mode as its integer value, not
        /// its name.
        /// </summary>
        public void AddAuthorizationV1(Guid siteId, string accessToken, InstanceRedundancyMode instanceType)
        {
            Headers["Authorization"] = string.Format("Bearer {0}", accessToken);
            Headers["X-NS-SiteId"] = siteId.ToString();
            Headers["X-NS-InstanceType"] = ((int)instanceType).ToString();
            Headers["X-NS-CyvoFenService"] = CyvoFenServiceOrderEntry;
        }

        public void AddAuthorizationV2(string token)
        {
            if (token == null) throw new ArgumentNullException("token");

            Headers["Authorization"] = "Bearer " + token;
            Headers["X-NS-CyvoFenService"] = CyvoFenServiceOrderEntry;
        }

        /// <summary>
        /// Subscribing before connecting means a close of even the first connection triggers a
        /// reconnect; faults from connecting or from func are only logged.
        /// </summary>
        public void Start(Func<CancellationToken, Task> func)
        {
            Closed += ReconnectAfterDelay;
            ReconnectAsync(func).ContinueWith(t => Log.Error(t.Exception), TaskContinuationOptions.OnlyOnFaulted);
        }

        public void Stop()
        {
            // Unsubscribed first so the Closed event raised by stopping does not start a
            // reconnect.
            Closed -= ReconnectAfterDelay;
            base.Stop();
        }

        private void ReconnectAfterDelay()
        {
            Log.Info(@"Waiting 30 seconds before reconnecting");
            // Blocks the thread running the Closed handler for the full delay; the reconnect task
            // below is not awaited.
            Task.Delay(TimeSpan.FromSeconds(30)).Wait();
            ReconnectAsync();
        }

        /// <summary>
        /// The async continuation is unwrapped, so the returned task completes when func finishes
        /// and a fault in Start or func is surfaced through it.
        /// </summary>
        private Task ReconnectAsync(Func<CancellationToken, Task> func = null)
        {
            Log.Info(@"Reconnecting");
            return Start().ContinueWith(async t =>
            {
                // Rethrows a connection failure, so func runs only after a successful start.
                await t;
                if (func != null)
                    await func(CancellationToken.None);
            }).Unwrap();
        }
    }
}
