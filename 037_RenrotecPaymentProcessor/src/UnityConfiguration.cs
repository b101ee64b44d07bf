/*
 * Sets up the dependency container once and keeps it for Resolve. Configure stores the first
 * container it receives and has the cache, data and member modules register into it. It then adds
 * the gift card factory and a DataServiceAgent built through its parameterless constructor.
 * Resolve needs Configure to have run first.
 */
using Renrotec.DAL.DTO.Payments;
using Renrotec.MemberManagement;
using Renrotec.PaymentManagement.Enum;
using Renrotec.PaymentProcessor.Adapter.GARNOVO;
using Unity;
using Unity.Injection;

namespace Renrotec.PaymentProcessor
{
    public static class UnityConfiguration
    {
        private static bool _configured;
        private static IUnityContainer _container;

        public static void Configure(IUnityContainer container)
        {
            // The flag is set before any registration, so later calls, even with a different
            // container, are ignored and Resolve keeps using the first one.
            if (_configured) return;

            _configured = true;
            _container = container;

            global::Renrotec.CacheManagement.UnityConfiguration.Configure(container);
            global::Renrotec.DAL.UnityConfiguration.Configure(container);
            global::Renrotec.MemberManagement.UnityConfiguration.Configure(container);
            // register other specialized services here instead of in the UnityConfiguration class within the referenced projects
            container
                .RegisterType<IGiftCardControllerFactory, GiftCardControllerFactory>()
                .RegisterType<DataServiceAgent>(new InjectionConstructor());
        }

        internal static T Resolve<T>()
        {
            return _container.Resolve<T>();
        }
    }
}
