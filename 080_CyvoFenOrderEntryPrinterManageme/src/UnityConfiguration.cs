/*
 * Configure runs once per process: it keeps the container, registers PrintServer for IPrintServer
 * and creates the PrintQueue-to-QueueState map.
 */
using System.Printing;
using AutoMapper;
using Unity;

namespace CyvoFen.OrderEntry.PrinterManagement
{
    public static class UnityConfiguration
    {
        private static bool _configured;

        private static IUnityContainer _container;
        internal static IUnityContainer Container
        {
            get
            {
                return _container;
            }
        }
        public static void Configure(IUnityContainer container)
        {
            // Later calls return early, keeping the first container even if another is passed.
            if (_configured)
                return;

            _configured = true;
            _container = container;

            container.RegisterType<IPrintServer, PrintServer>();
            Mapper.CreateMap<PrintQueue, QueueState>();
        }
    }
}
