/*
 * Registers the offer manager with a Unity container once per process, and later calls return at
 * once. The factory reads OrderEntryConfiguration.Instance at each resolve and builds a new
 * OfferManager.
 */
using Renrotec.DAL.Configuration;
using Renrotec.OfferManagement.Contracts;
using Unity;
using Unity.Injection;

namespace Renrotec.OfferManagement
{
    public static class UnityConfiguration
    {
        private static bool _configured;

        public static void Configure(IUnityContainer container)
        {
            if (_configured) return;
            _configured = true;
            container.RegisterType<IOfferManager>(new InjectionFactory(c => new OfferManager(OrderEntryConfiguration.Instance)));
        }
    }
}
