/*
 * Registers payment-management dependencies in a Unity container, delegating first to the DAL,
 * payment-processor and transaction-management configurations.
 */
using Unity;

namespace Renrotec.PaymentManagement
{
    public static class UnityConfiguration
    {
        private static bool _configured;

        public static void Configure(IUnityContainer container)
        {
            // Only the first call registers anything; later calls return at once.
            if (_configured)
            {
                return;
            }

            _configured = true;

            DAL.UnityConfiguration.Configure(container);
            PaymentProcessor.UnityConfiguration.Configure(container);
            TransactionManagement.UnityConfiguration.Configure(container);

            container.RegisterType<IGiftCardManagerLegacyMethods, GiftCardManager>();
        }
    }
}
