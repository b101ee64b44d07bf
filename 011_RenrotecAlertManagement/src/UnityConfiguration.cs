using Unity;
using Renrotec.AlertManagement.Interfaces;

namespace Renrotec.AlertManagement
{
    public static class UnityConfiguration
    {
        /// <summary>
        /// Configures the container.
        /// </summary>
        /// <param name="container">The container.</param>
        public static void Configure(IUnityContainer container)
        {
            // Each resolve of IAlertManager builds a new AlertManager, because no lifetime manager
            // is given.
            container.RegisterType<IAlertManager, AlertManager>();
        }
    }
}
