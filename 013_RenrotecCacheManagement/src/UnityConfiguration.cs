/*
 * Registers the cache manager services in a Unity container and keeps that container in a static
 * property that is built and configured on first use.
 */
using Unity;
using Unity.Lifetime;
using Unity.Injection;

using Renrotec.CacheManagement.WebOrdering.CacheManager;
using Renrotec.CacheManagement.WebOrdering.CacheManager.Contracts;

namespace Renrotec.CacheManagement
{
    public static class UnityConfiguration
    {
        private static bool _configured = false;
        private static readonly object _syncRoot = new object();
        private static IUnityContainer _container;

        public static void Configure(IUnityContainer container)
        {
            // Container is assigned before the _configured check, so a later call still swaps the
            // stored container, but registrations happen only on the first call.
            Container = container;

            if (_configured)
            {
                return;
            }

            _configured = true;

            DAL.UnityConfiguration.Configure(container);

            // The factory runs once per container at the first resolve and returns the shared
            // CacheManager.Instance after calling Startup on it.
            container.RegisterType<ICacheManager>(
                new ContainerControlledLifetimeManager(),
                new InjectionFactory(c =>
                    {
                        var cacheManager = CacheManager.Instance;

                        cacheManager.Startup();

                        return cacheManager;
                    }));

            container.RegisterType<IWebOrderingCacheManager, WebOrderingCacheManager>(
                new ContainerControlledLifetimeManager());
        }

        public static IUnityContainer Container
        {
            get
            {
                // The lock makes concurrent first reads create and configure one single container.
                lock (_syncRoot)
                {
                    if (_container == null)
                    {
                        _container = new UnityContainer();
                        Configure(_container);
                    }
                }

                return _container;
            }

            set
            {
                _container = value;
            }
        }

        internal static T Resolve<T>()
        {
            return Container.Resolve<T>();
        }
    }
}
