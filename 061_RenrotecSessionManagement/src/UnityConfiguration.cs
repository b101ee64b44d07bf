/*
 * Registers ISessionManager in a Unity container as one container-wide instance built by
 * SessionManager.CreateInstance. It keeps the container so internal code can resolve types later.
 */
using Unity;
using Unity.Lifetime;
using Unity.Injection;

namespace Renrotec.SessionManagement
{
    public static class UnityConfiguration
    {
        private static IUnityContainer _container;

        public static void Configure(IUnityContainer container)
        {
            _container = container;
            container.RegisterType<ISessionManager>(new ContainerControlledLifetimeManager(),
                new InjectionFactory(c =>
                {
                    var sessionManager = SessionManager.CreateInstance();
                    // BuildUp fills Unity injection members on the already-built object, because
                    // the factory, not Unity, constructed it.
                    c.BuildUp(sessionManager.GetType(), sessionManager);
                    return sessionManager;
                }));
        }

        internal static T Resolve<T>()
        {
            return _container.Resolve<T>();
        }
    }
}
