/*
 * Maps INotificationManager to NotificationManager in a Unity container. With no lifetime manager
 * given, each resolve builds a new instance.
 */
using Renrotec.NotificationManagement;
using Renrotec.NotificationManagement.Interface;
using Unity;

namespace Renrotec.NotificationManagement
{
    public static class UnityConfiguration
    {
        public static void Configure(IUnityContainer container)
        {
            container.RegisterType<INotificationManager, NotificationManager>();
        }
    }
}
