/*
 * Keeps the Web Ordering menu in memory and refreshes it whenever the order entry event notifier
 * reports a menu-related cache change. The constructor loads the menu once, synchronously, and
 * then subscribes. Each notification reloads the menu under a lock that GetMenu also takes, so a
 * reader gets either the old menu or the new one. If the event stream faults, a new subscription
 * is scheduled on the background scheduler, unless the service has been disposed.
 */
using System;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Runtime.InteropServices;
using Renrotec.CacheManagement.WebOrdering.CacheManager.Contracts;
using Renrotec.Common.Utilities;
using Renrotec.Common.Utils;
using Renrotec.OrderManagement.Data.WebOrdering;
using Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu;
using Renrotec.OrderManagement.Services.OrderEntryEvents;
using Renrotec.OrderManagement.Services.OrderEntryEvents.Contracts;
using Renrotec.OrderManagement.Services.Menus.Contract;
using CyvoFen.Framework.Core.Extensions;
using CyvoFen.Framework.Core.Logging;
using CyvoFen.Framework.Core.Serialization.Contracts;

namespace Renrotec.OrderManagement.Services.Menus
{
    public class CachedMenuService : ICachedMenuService, IDisposable
    {
        /// <summary>
        /// Static, so every instance shares one lock around its current menu.
        /// </summary>
        private static object _lock = new object();

        private readonly IScheduler _backgroundScheduler;
        private readonly ISerializer _jsonSerializer;
        private readonly IWebOrderingCacheManager _webOrderingCacheManager;
        private readonly IOrderEntryEventNotifier _orderEntryEventNotification;
        private CachedMenu _currentCachedMenu;
        /// <summary>
        /// Holds the active subscription; assigning a new one disposes the previous one.
        /// </summary>
        private SerialDisposable _subscription;
        /// <summary>
        /// Checked by the scheduled resubscribe as well as by Dispose.
        /// </summary>
        private bool disposedValue = false; 

        public CachedMenuService(IOrderEntryEventNotifier orderEntryEventNotification, IWebOrderingCacheManager webOrderingCacheManager, 
                                 ISerializer jsonSerializer, IScheduler backgroundScheduler)
        {
            _orderEntryEventNotification = orderEntryEventNotification.ThrowIfNull(nameof(orderEntryEventNotification));
            _webOrderingCacheManager = webOrderingCacheManager.ThrowIfNull(nameof(webOrderingCacheManager));
            _jsonSerializer = jsonSerializer.ThrowIfNull(nameof(jsonSerializer));
            _backgroundScheduler = backgroundScheduler.ThrowIfNull(nameof(backgroundScheduler));

            this._subscription = new SerialDisposable();

            // Fetch, decode or decompress errors thrown here are not caught, so construction
            // fails; a deserialization failure only leaves the menu null.
            _currentCachedMenu = GetCachedMenu();
            this.SubscribeToMenuChanged();
        }

        /// <summary>
        /// May return null when the last load could not deserialize the menu, or after disposal.
        /// </summary>
        public CachedMenu GetMenu()
        {
            lock(_lock)
            {
                return this._currentCachedMenu;
            }            
        }

        private void SubscribeToMenuChanged()
        {
            Guid siteGuid = ApplicationSettings.SiteServerId;
            this._subscription.Disposable = this._orderEntryEventNotification.ObserveMenuChangedNotifications(siteGuid).Subscribe(
            (orderEntryEvent) =>
            {
                lock(_lock)
                {
                    try
                    {
                        // A deserialization failure returns null, which replaces the menu; only
                        // exceptions from fetching, decoding or decompressing keep the previous
                        // menu.
                        _currentCachedMenu = this.GetCachedMenu();
                    }
                    catch (Exception ex)
                    {
                        this.Log().Error("Unable to reload cached menu for Web Ordering requests", ex);
                    }
                }
            },
            (ex) =>
            {
                this.Log().Error("Error subscribing to Menu Changed Event in MenuCacheHandler", ex);
                // The faulted sequence has ended, so a fresh subscription is needed; the
                // disposedValue check keeps this from reviving a disposed service.
                _backgroundScheduler.Schedule(() =>
                {
                    if (!disposedValue)
                    {
                        this.SubscribeToMenuChanged();
                    }
                });
            });
        }

        private CachedMenu GetCachedMenu()
        {
            // The cache holds the menu as Base64 text of compressed JSON, so it is decoded, then
            // decompressed, then deserialized.
            string json = ObjUtils.DecompressString(Convert.FromBase64String(_webOrderingCacheManager.GetWebOrderingMenu()));
            CachedMenu cachedMenu = null;
                    
            try
            {
                cachedMenu = _jsonSerializer.Deserialize<CachedMenu>(json);
            }
            catch (Exception ex)
            {
                this.Log().Error("Unable to deserialize cached menu for Web Ordering requests", ex);
            }

            return cachedMenu;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Setting null disposes the current subscription through the SerialDisposable.
                    this._subscription.Disposable = null;
                }

                _currentCachedMenu = null;

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
    }
}
