/*
 * Keeps a set of SignalR hub connection services connected or disconnected to match cached system
 * settings. ConnectToHub reads WebOrderingEnabled from the cache. When it is "true", each
 * disconnected service is connected to the WebOrderingApiUrl address, and any service whose
 * reconnect flag is set rejoins its hub group. When it is not, every service is disconnected. The
 * same check runs again, synchronously, whenever the injected SystemSettings raise ValuesChanged.
 * The most recently constructed instance is exposed through the static Instance property.
 */
using Renrotec.CacheManagement;
using Renrotec.Common.Utils;
using Renrotec.DAL.DTO;
using Microsoft.AspNet.SignalR.Client;
using Newtonsoft.Json;
using CyvoFen.Framework.Core.Extensions;
using CyvoFen.Framework.Core.Logging;
using CyvoFen.Framework.SignalR.Listener.Services.Connection.Contracts;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Renrotec.WebServices.ConfigurationState
{
    public class WOAPISubscriber : IWOAPISubscriber
    {
        #region Private attributes
        private IHubConnectionService[] _hubConnectionServices;
        /// <summary>
        /// Shared cache singleton. Both settings are read from its SystemSettings list on every
        /// call, not from the injected SystemSettings object.
        /// </summary>
        private static readonly CacheManager _cacheManager = CacheManager.Instance;
        private readonly SystemSettings _systemSettings;
        /// <summary>
        /// Each constructor call overwrites this field, so Instance returns the latest subscriber,
        /// or null before any has been built.
        /// </summary>
        static WOAPISubscriber _woapiSubscriber = null;
        #endregion
        #region CTOR
        public WOAPISubscriber(IHubConnectionService[] hubConnectionServices, SystemSettings systemSettings)
        {
            _hubConnectionServices = hubConnectionServices.ThrowIfNull("hubConnectionServices");
            _systemSettings = systemSettings.ThrowIfNull("systemSettings");
            systemSettings.ValuesChanged += settings_ValuesChanged;
            _woapiSubscriber = this;
        }
        #endregion

        #region Public methods
        public static WOAPISubscriber Instance
        {
            get
            {
                return _woapiSubscriber;
            }
        }
        private void settings_ValuesChanged(object sender, EventArgs e)
        {
            // Blocks the thread that raised the event until all connect or disconnect work has
            // finished. An exception such as the missing-URL ArgumentException surfaces here
            // wrapped in an AggregateException from Wait.
            ConnectToHub(CancellationToken.None).Wait();
        }

        public IHubConnectionService[] GetHubConnectionServices()
        {
            return _hubConnectionServices;
        }

        public bool IsWOAPIEnabled()
        {
            // Takes the first setting with exactly this name. A missing setting or a null value
            // becomes an empty string. Only text that lowercases to "true" enables the feature, so
            // "True" and "TRUE" both count.
            var webOrderingEnabled = _cacheManager.CALSAVOJson.CacheData.SystemSettings.Where(ss => ss.Name == "WebOrderingEnabled").FirstOrDefault()?.Value ?? "";
            return webOrderingEnabled.ToLower() == "true";
        }

        public async Task ConnectToHub(CancellationToken ct)
        {
            if (IsWOAPIEnabled())
            {
                var webApiUrlSetting = _cacheManager.CALSAVOJson.CacheData.SystemSettings.Where(ss => ss.Name == "WebOrderingApiUrl").FirstOrDefault()?.Value;
                // A missing, null or whitespace-only URL counts as empty and stops the whole pass
                // before any service is touched.
                if ((webApiUrlSetting?.Trim() ?? "") == "")
                {
                    this.Log().Error("Unable to determine Web Ordering API url address");
                    throw new ArgumentException("Unable to determine Web Ordering API url address");
                }

                // Services are handled one at a time in array order. A failure in one is logged,
                // and the loop carries on with the next.
                foreach (IHubConnectionService hubConnectionService in _hubConnectionServices)
                {
                    try
                    {
                        // Only a Disconnected service is connected again; a service in any other
                        // state is left as it is. Every service, whatever its state, can still
                        // rejoin its group below if its reconnect flag is set.
                        if (hubConnectionService.GetConnectionState() == ConnectionState.Disconnected)
                        {
                            await hubConnectionService.Connect(ct, webApiUrlSetting, true);
                        }
                        if (hubConnectionService.GetReconnectFlag())
                        {
                            await hubConnectionService.ReJoinHubGroup(ct);
                        }
                    }
                    catch (Exception ex)
                    {
                        this.Log().ErrorFormat("Error connecting to Hub {0}", ex, hubConnectionService.GetType().FullName);
                    }
                }
            }
            else
            {
                // When the feature is off, this path disconnects the services and passes the same
                // cancellation token through.
                DisconnectFromHub(ct);
            }
        }

        public void DisconnectFromHub(CancellationToken ct)
        {
            foreach (IHubConnectionService hubConnectionService in _hubConnectionServices)
            {
                try
                {
                    // Every service is asked to disconnect whatever its current state, and an
                    // exception from one does not stop the rest.
                    hubConnectionService.Disconnect(ct);
                }
                catch (Exception ex)
                {
                    this.Log().ErrorFormat("Error disconnecting to Hub {0}", ex, hubConnectionService.GetType().FullName);
                }
            }
        }
        #endregion
    }

}
