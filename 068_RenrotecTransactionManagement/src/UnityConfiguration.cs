/*
 * Registers the transaction manager and its dependent layers with a Unity container. This happens
 * once per process.
 */
using Renrotec.CacheManagement;
using Unity;

namespace Renrotec.TransactionManagement
{
    public static class UnityConfiguration
    {
        #region Private Member Variables

        /// <summary>
        /// The flag is static, so any later call with a different container is ignored.
        /// </summary>
        private static bool _configured;

        #endregion

        #region Public Methods

        public static void Configure(IUnityContainer container)
        {
            if (_configured)
            {
                return;
            }
            // The flag is set before the nested calls, so a re-entrant call returns at once.
            _configured = true;

            // The data access and cache layers are configured before this project's own
            // registration.
            DAL.UnityConfiguration.Configure(container);
            CacheManagement.UnityConfiguration.Configure(container);

            container.RegisterType<ITransactionManager, TransactionManager>();
            
        }

        #endregion
    }
}
