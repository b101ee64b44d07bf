using Unity;

namespace Renrotec.MemberManagement
{
    /// <summary>
    /// Registers the member management services. The favorites manager takes the membership
    /// service from the container; the membership service, the customer manager and the loyalty
    /// service are registered here once their classes are in the build.
    /// </summary>
    public static class UnityConfiguration
    {
        private static bool _configured;

        public static void Configure(IUnityContainer container)
        {
            if (_configured) return;

            _configured = true;

            container.RegisterType<IFavoritesManager, FavoritesManager>();
        }
    }
}
