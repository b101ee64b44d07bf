/*
 * Builds a single shared Unity container the first time Container is read. The calculation
 * engine's registrations run first, and this application's lookup mappings are added after them.
 * Lazy<T> runs the build once, even under concurrent first reads.
 */
using System;
using Renrotec.ManagementInspector.Lookups;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.Configuration;
using Unity;
using CyvoFen.OrderEntry.CalculationEngine.Lookups;

namespace Renrotec.ManagementInspector
{
    public static class UnityConfiguration
    {

        public static IUnityContainer Container
        {
            get
            {
                return lazyContainer.Value;
            }
        }


        private static void Configure(IUnityContainer container)
        {
            CyvoFen.OrderEntry.CalculationEngine.UnityConfiguration.Configure(container);

            // Because these come after the engine's registrations, they override any unnamed
            // mappings it made for the same lookup interfaces.
            container.RegisterType<ILookup<AdjustmentReason>, AdjustmentReasonLookup>();
            container.RegisterType<ILookup<Gratuity>, GratuityDefinitionLookup >();
        }



        private static Lazy<IUnityContainer> lazyContainer = new Lazy<IUnityContainer>(
            () =>
            {
                var container = new UnityContainer();
                Configure(container);
                return container;
            });
    }
}
