using Unity;

namespace Renrotec.DailyManagement
{
    /// <summary>
    /// Contains code for configuring the unity container for the Renrotec.DailyManagement assembly.
    /// </summary>
    public static class UnityConfiguration
    {
		static bool _configured;
	    private static IUnityContainer _container;

        /// <summary>
        /// Configures the specified container.
        /// </summary>
        /// <param name="container">The container.</param>
        public static void Configure(IUnityContainer container)
        {
	        // Repeat calls are ignored, so the first container passed in is kept and the dependent
	        // assemblies are registered only once.
	        if (_configured)
	        {
		        return;
	        }

			_configured = true;

	        _container = container;

			Renrotec.CacheManagement.UnityConfiguration.Configure(container);
			Renrotec.ConfigurationManagement.UnityConfiguration.Configure(container);
			Renrotec.DAL.UnityConfiguration.Configure(container);
			Renrotec.OrderManagement.UnityConfiguration.Configure(container);
			Renrotec.SessionManagement.UnityConfiguration.Configure(container);
			Renrotec.TransactionManagement.UnityConfiguration.Configure(container);
		}

	    internal static T Resolve<T>()
	    {
		    // Calling this before Configure fails because the container is still unset.
		    return _container.Resolve<T>();
	    }
    }
}
