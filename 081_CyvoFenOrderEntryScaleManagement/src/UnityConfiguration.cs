/*
 * Registers WeighTronixScaleProtocol and ScaleManager in a Unity container; with no lifetime
 * manager given, each resolve creates a new instance.
 */
using Unity;

namespace CyvoFen.OrderEntry.ScaleManagement
{
    public static class UnityConfiguration
    {
        public static void Configure(IUnityContainer container)
        {
            container.RegisterType<IScaleCommunicator, WeighTronixScaleProtocol>()
                     .RegisterType<IScaleManager, ScaleManager>();
        }
    }
}
