/*
 * Registers TeamManager as the ITeamManager implementation in the Unity container.
 */
using Unity;

namespace Renrotec.TeamManagement
{
    public static class UnityConfiguration
    {
        public static void Configure(IUnityContainer container)
        {
            container.RegisterType<ITeamManager, TeamManager>();
        }
    }
}
