using Renrotec.CacheManagement;
using Unity;
using Unity.Injection;

namespace Renrotec.MemberManagement
{
    /// <summary>
    /// Registers the member management services: the cloud membership service behind the caching
    /// one, and the customer, favorites and loyalty managers over it.
    /// </summary>
    public static class UnityConfiguration
    {
        private static bool _configured;

        public static void Configure(IUnityContainer container)
        {
            if (_configured) return;

            _configured = true;

            container.RegisterType<IMembershipService>(new InjectionFactory(c => new CachingMembershipService(c.Resolve<ICacheManager>(), new MembershipService())));
            container.RegisterType<ICustomerManager, CustomerManager>();
            container.RegisterType<IFavoritesManager, FavoritesManager>();
            container.RegisterType<ILoyalty, LoyaltyManager>();
        }
    }
}
