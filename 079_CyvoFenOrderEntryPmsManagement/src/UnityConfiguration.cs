using CyvoFen.OrderEntry.PmsManagement.Fidelio;
using Unity;
using Unity.Injection;

namespace CyvoFen.OrderEntry.PmsManagement
{
    public static class UnityConfiguration
    {
        public static void Configure(IUnityContainer container)
        {
            // Each adapter gets its own connection to the PMS host.
            container
                .RegisterType<IRemoteCommunicator, TcpRemoteCommunicator>(new InjectionConstructor())
                .RegisterType<FidelioPmsAdapter>();
        }
    }
}
