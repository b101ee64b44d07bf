using log4net;
using CyvoFen.OrderEntry.PmsManagement;
using CyvoFen.OrderEntry.PmsManagement.Fidelio;
using CyvoFen.OrderEntry.PmsManagement.Fidelio.Dto;
using System;
using System.Reactive.Disposables;
using System.Reflection;
using System.Threading.Tasks;
using Renrotec.Common.Utils;
using Renrotec.DAL.DTO.Payments;
using Unity;

namespace Renrotec.WebServices.ConfigurationState
{
    /// <summary>
    /// Holds at most one live PMS adapter and rebuilds it whenever system settings change; a null
    /// adapter means PMS is disabled and callers get an exception.
    /// </summary>
    internal class ConfiguredPmsAdapterFactory : IPmsAdapterFactory, IDisposable
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly IDisposable _configurationChangedEvent;

        // default to null - PMS functionality will be disabled
        private IPmsAdapter _adapter;
        private readonly object _adapterSwapLock = new object();
        private bool _disposed = false;

        public ConfiguredPmsAdapterFactory(SystemSettings systemSettings)
        {
            Log.Info("Subscribing to ConfigurationChanged events");
            // Subscribe before the first build so a settings change during construction is not
            // lost; the disposable removes the same handler on Dispose.
            systemSettings.ValuesChanged += BuildPmsAdapter;
            _configurationChangedEvent = Disposable.Create(() => systemSettings.ValuesChanged -= BuildPmsAdapter);

            // Build once immediately so the adapter reflects the settings present at startup, not
            // only later changes.
            BuildPmsAdapter(this, new EventArgs());
        }

        public void Dispose()
        {
            if (_disposed)
                return;

            if (_configurationChangedEvent != null)
            {
                Log.Info("Unsubscribing from ConfigurationChanged events");
                _configurationChangedEvent.Dispose();
            }
            // Take the swap lock so a concurrent rebuild cannot install a new adapter after this
            // one is disposed.
            lock (_adapterSwapLock)
            {
                if (null != _adapter)
                {
                    _adapter.Dispose();
                    _adapter = null;
                }
            }

            // Set only after cleanup; a rebuild that gets the lock after this point throws
            // ObjectDisposedException, which the catch logs.
            _disposed = true;
        }

        private void BuildPmsAdapter(object sender, EventArgs e)
        {
            IDisposable previousAdapter;

            Log.Debug("Building a new PMS adapter");

            try
            {
                // Reading and replacing the adapter under one lock keeps the handover atomic, so
                // each replaced adapter is captured exactly once for disposal.
                lock (_adapterSwapLock)
                {
                    if (_disposed)
                        throw new ObjectDisposedException(typeof(ConfiguredPmsAdapterFactory).Name);

                    // Right now PMS configuration is in a different settings store
                    // It will be in the same place eventually, and we can use the newer settings API for configuration
                    var container = UnityDependencyResolver.Container;
                    // Any value other than the Fidelio case clears the adapter, turning PMS off
                    // while keeping the old one for delayed disposal.
                    switch (PaymentSettings.PmsAdapter)
                    {
                        case PmsInterface.Fidelio:

                            Log.Info("Creating a Fidelio PMS adapter");

                            var adapter = UnityDependencyResolver.Resolve<FidelioPmsAdapter>(container);
                            var settings = new FidelioSettings
                            {
                                FidelioHostName = PaymentSettings.GetPaymentSetting<string>("FidelioHostname"),
                                FidelioPort = PaymentSettings.GetPaymentSetting<int>("FidelioPort"),
                                FidelioUseAltName = PaymentSettings.GetPaymentSetting<bool>("PrintAltName"),
                                FidelioWSHostName = PaymentSettings.GetPaymentSetting<string>("FidelioWsUrl"),
                                FidelioWSUserName = PaymentSettings.GetPaymentSetting<string>("FidelioWsUserName"),
                                FidelioWSPassword = PaymentSettings.GetPaymentSetting<string>("FidelioWsPassword")
                            };
                            // Settings are applied before publishing the adapter so callers never
                            // see an unconfigured instance.
                            adapter.RefreshSettings(settings);

                            previousAdapter = _adapter;
                            _adapter = adapter;
                            break;

                        default:
                            previousAdapter = _adapter;
                            _adapter = null;
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // On failure the previous adapter stays in place and is not disposed.
                Log.Error("Unable to construct PMS adapter", ex);

                // the service will still run without PMS support at start-up
                return;
            }

            // dispose the old adapter after a delay to allow the workers using it to discover their old job is done
            if (previousAdapter != null)
            {
                // Disposal runs on a pool thread five seconds later, outside the lock; faults in
                // Dispose are not observed here.
                Task.Delay(TimeSpan.FromSeconds(5))
                    .ContinueWith(t =>
                    {
                        Log.InfoFormat("Disposing previous PMS adapter of type: {0}", previousAdapter.GetType());
                        previousAdapter.Dispose();
                    });
            }
        }

        public IPmsAdapter GetCurrentPmsAdapter()
        {
            // Reads without the lock, so a caller may get an adapter that is about to be replaced
            // and disposed after the delay.
            if (null == _adapter)
            {
                Log.Error("Requested a PMS adapter when none is specified");
                throw new InvalidOperationException("No PMS system is enabled");
            }

            return _adapter;
        }
    }
}
