/*
 * Registers the money-management types, then ITimeClockFactory. The factory's TimeClockFactory
 * receives a delegate that resolves ICashoutManager from the container whenever it is invoked.
 */
using Renrotec.MoneyManagement;
using Unity;
using Unity.Injection;

namespace Renrotec.TimeClockManagement
{
    public static class UnityConfiguration
    {
        public static void Configure(IUnityContainer container)
        {
            MoneyManagement.UnityConfiguration.Configure(container);
            container.RegisterType<ITimeClockFactory>(new InjectionFactory(c =>
            {
                return new TimeClockFactory(() => c.Resolve<ICashoutManager>());
            }));
        }
    }
}
