/*
 * Registers the configuration manager with a Unity container and keeps the container's cache
 * manager in a static field. CacheManager stays null until Configure runs.
 */
using Renrotec.CacheManagement;
using Unity;

namespace Renrotec.ConfigurationManagement
{
    public static class UnityConfiguration
    {
        static ICacheManager _cacheManager { get; set; }

        public static ICacheManager CacheManager
        {
            get { return _cacheManager; }
        }

        static bool _configured;

        public static void Configure(IUnityContainer container)
        {
            // Later calls return early, so only the first container passed is used.
            if (_configured) return;
            _configured = true;
            container.RegisterType<IConfigurationManager, ConfigurationManager>();
            _cacheManager = container.Resolve<ICacheManager>();
        }
    }
}
