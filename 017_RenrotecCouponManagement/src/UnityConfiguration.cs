/*
 * Registers the coupon manager and transaction manager in a Unity container after first
 * configuring the modules they depend on.
 */
using Renrotec.TransactionManagement;
using Unity;

namespace Renrotec.CouponManagement
{
    public static class UnityConfiguration
    {
        private static bool _configured;

        public static void Configure(IUnityContainer container)
        {
            // The static flag is set before the dependent configurations run, so a re-entrant call
            // returns at once; only the first container passed in ever receives these
            // registrations.
            if (_configured) return;
            _configured = true;
            // Configure project dependent on this (project organization lifting)
            DAL.UnityConfiguration.Configure(container);
            SessionManagement.UnityConfiguration.Configure(container);
            CyvoFen.OrderEntry.CalculationEngine.UnityConfiguration.Configure(container);
            OfferManagement.UnityConfiguration.Configure(container);
            OrderManagement.UnityConfiguration.Configure(container);

            container.RegisterType<ICouponManager, CouponManager>()
                .RegisterType<ITransactionManager, TransactionManager>();
        }
    }
}
