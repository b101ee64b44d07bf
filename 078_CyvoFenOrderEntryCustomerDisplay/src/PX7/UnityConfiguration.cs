/*
 * Keeps one Unity container for the display module. The first Configure call stores it and runs
 * the pricing engine's configuration on it, and Resolve pulls services from that stored container.
 * Later Configure calls are ignored, even with a different container. Resolve needs Configure to
 * have run first.
 */
using System.Collections.Concurrent;

using Renrotec.PricingEngine;

using Unity;

using CyvoFen.OrderEntry.CustomerDisplay.Epson;
using CyvoFen.OrderEntry.CustomerDisplay.HttpDisplay;
using CyvoFen.OrderEntry.CustomerDisplay.MessageHandling;
using CyvoFen.OrderEntry.CustomerDisplay.MessageHandling.Dispatchers;
using CyvoFen.OrderEntry.CustomerDisplay.PX7;

namespace CyvoFen.OrderEntry.CustomerDisplay.PX7
{
    public static class UnityConfiguration
    {
        private static bool _configured;
        private static IUnityContainer _container;

        public static void Configure(IUnityContainer container)
        {
            if (_configured)
            {
                return;
            }

            _configured = true;
            _container = container;

            Renrotec.PricingEngine.UnityConfiguration.Configure(container);
        }

        internal static T Resolve<T>()
        {
            return _container.Resolve<T>();
        }
    }
}
