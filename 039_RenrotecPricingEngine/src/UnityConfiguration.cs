/*
 * Maps the pricing interface to PricingManager, then passes the same container to the data-access
 * layer's configuration.
 */
using Unity;
using Renrotec.DAL;
using Renrotec.PricingEngine;

namespace Renrotec.PricingEngine
{
    public static class UnityConfiguration
    {
        public static void Configure(IUnityContainer container)
        {
           // Business layer
            container.RegisterType<IPricingManager, PricingManager>();
           // DAL layer
            DAL.UnityConfiguration.Configure(container);
        }
    }
}
