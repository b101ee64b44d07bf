/*
 * Adds the data-access layer's registrations and the tax engine's lookup and manager types to a
 * Unity container.
 */
using Unity;

namespace Renrotec.TaxEngine.Management
{
    public static class UnityConfiguration
    {
        private static bool _configured;

        public static void Configure(IUnityContainer container)
        {
            if (_configured)
            {
                return;
            }
            // The flag is static and set before registering, so any later call returns at once,
            // even with another container.
            _configured = true;
            DAL.UnityConfiguration.Configure(container);
            container.RegisterType<ITaxEngineLookup, TaxEngineLookup>();
            container.RegisterType<ITaxEngineManager, TaxEngineManager>();
        }
    }
}
