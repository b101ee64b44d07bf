/*
 * Registers the scanner manager once per process, after running the data-layer configuration on
 * the same container; later calls do nothing.
 */
using Unity;

namespace CyvoFen.OrderEntry.ScannerManagement
{
    public static class UnityConfiguration
    {
        private static bool _configured;

        public static void Configure(IUnityContainer container)
        {
            if (_configured) return;
            _configured = true;
            Renrotec.DAL.UnityConfiguration.Configure(container);
            container.RegisterType<IScannerManager, ScannerManager>();
        }
    }
}
