/*
 * Writes a short debug summary each time an order-entry configuration is pushed from an observable
 * source. The subscription is made in the constructor and held until Dispose ends it.
 */
using System;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using Renrotec.Common;
using Renrotec.DAL.Configuration;
using log4net;

namespace Renrotec.WebServices.ConfigurationState
{
    internal class ConfigurationLogger : IDisposable
    {
        private readonly IDisposable _subscription;
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public ConfigurationLogger(IObservable<OrderEntryConfiguration> configurationSource)
        {
            Log.DebugFormat("SUBSCRIBING");
            // The subscription starts here, so the source can push right away. ObserveOn moves
            // each Handle call onto the task pool, off the publisher's thread. Handle reads both
            // counts with no null checks, so a configuration without Definitions or Menu throws on
            // that pool thread.
            _subscription = configurationSource
                .ObserveOn(TaskPoolScheduler.Default)
                .Subscribe(Handle);
        }

        public void Dispose()
        {
            _subscription.Dispose();
        }

        void Handle(OrderEntryConfiguration configuration)
        {
            Log.DebugFormat("ConfigurationChanged fired");
            Log.DebugFormat("configuration.Definitions.AdjustmentReasons.Count = {0}", configuration.Definitions.AdjustmentReasons.Count);
            Log.DebugFormat("Configuration.Menu.MenuItems.Count = {0}", configuration.Menu.MenuItems.Count);
           
        }
    }
}
