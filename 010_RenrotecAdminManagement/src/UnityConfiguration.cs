using Unity;

namespace Renrotec.AdminManagement
{
    public static class UnityConfiguration
    {
        public static void Configure(IUnityContainer container)
        {
            // Registered with Unity's default lifetime, so each resolve gets a new AdminManager.
            container.RegisterType<IAdminManager, AdminManager>();
        }
    }
}
