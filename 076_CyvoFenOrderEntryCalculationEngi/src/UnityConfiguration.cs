/*
 * Keeps one process-wide Unity container, set by the first Configure call, and resolves types from
 * it for code in this assembly.
 */
using Unity;

namespace CyvoFen.OrderEntry.CalculationEngine
{
    public static class UnityConfiguration
    {
        private static bool _configured;
        private static IUnityContainer _container;
        public static void Configure(IUnityContainer container)
        {
            // Later calls are ignored, so the first container passed in stays; Resolve depends on
            // Configure having run first.
            if (_configured)
                return;

            _configured = true;
            _container = container;
        }

        internal static TResolved Resolve<TResolved>()
        {
            return _container.Resolve<TResolved>();
        }
    }
}
