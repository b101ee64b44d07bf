/*
 * Wires the module into a Unity container. Configure stores the container and runs the data
 * layer's setup. It registers the manager as a singleton built by RefreshCoinDispensers, along
 * with the TFlex factory. It also reloads dispensers whenever the database parameters change, so
 * it must run before ICoinDispenserManager is resolved.
 */
using Unity;
using Unity.Lifetime;
using Unity.Injection;
using Renrotec.DAL;
using Renrotec.DAL.Connection;
using CyvoFen.OrderEntry.CoinDispenserManagement.Serial.TFlex;


namespace CyvoFen.OrderEntry.CoinDispenserManagement
{
    public static class UnityConfiguration
    {                
        public static IUnityContainer Container { get; private set; }

        public static void Configure(IUnityContainer container)
        {            
            Container = container;
            Renrotec.DAL.UnityConfiguration.Configure(container);            

            // With ContainerControlledLifetimeManager the container keeps one manager, so the
            // factory delegate runs only on the first resolve.
            container.RegisterType<ICoinDispenserManager>(new ContainerControlledLifetimeManager(),
                new InjectionFactory(RefreshCoinDispensers))
                .RegisterType<ICoinDispenserFactory, TFlexSerialCoinDispenserFactory>();

            // A change to the database parameters reloads the dispenser records through the stored
            // Container, and the returned manager is discarded here.
            Renrotec.DAL.Connection.ConfigurationDatabaseParameters.Instance.ValueChanged += (s, a) =>
            {
                RefreshCoinDispensers(Container);
            };
        }

        private static CoinDispenserManager RefreshCoinDispensers(IUnityContainer container)
        {
            var manager = container.Resolve<CoinDispenserManager>();
            
            var repository = container.Resolve<ICoinDispenserRepository>();
            // The repository is cast to IRepository<CoinDispenser> so that GetAll can be called.
            var dtos = ((IRepository<CoinDispenser>)repository).GetAll();

            manager.RegisterCoinDispensers(dtos);

            return manager;
        }        
    }
}
