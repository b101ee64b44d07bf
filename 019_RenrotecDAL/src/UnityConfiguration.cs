/*
 * Holds the single Unity container for the data layer. Configure stores the container once and
 * registers each repository and data access interface against its concrete class. Resolve builds
 * instances from it for parameterless constructors such as those of TaxDal and LaborCategoryDal.
 * Calling Resolve before Configure fails, because the container field is still null.
 */
using Renrotec.DAL.EntityFramework.LocalDatabase;
using Unity;

namespace Renrotec.DAL
{
    public static class UnityConfiguration
    {
        private static bool _configured;
        private static IUnityContainer _container;
        private static readonly object _syncRoot = new object();

        /// <summary>
        /// Only the first call has any effect; later calls return at once and keep the first
        /// container, even if a different one is passed.
        /// </summary>
        public static void Configure(IUnityContainer container)
        {
            if (_configured)
                return;

            // The flag is set before registering, so a call that fails during registration is not
            // retried by a later call.
            _configured = true;

            // The registrations below carry no lifetime manager, so under Unity's default each
            // Resolve builds a new instance. Each parameterless TaxDal therefore gets its own unit
            // of work.
            _container = container;

            // Database
            _container.RegisterType<IConfigurationUnitOfWork, SqlConfigurationUnitOfWork>();
            _container.RegisterType<ICoinDispenserRepository, CoinDispenserRepository>();

            _container.RegisterType<ICustomerDisplayRepository, CustomerDisplayRepository>();

            _container.RegisterType<Renrotec.DAL.Mapper.Payment.IPaymentOptionDal, Renrotec.DAL.Mapper.Payment.PaymentOptionDal>();
            _container.RegisterType<Renrotec.DAL.Mapper.Configuration.IProgramDal, Renrotec.DAL.Mapper.Configuration.ProgramDal>();

            _container.RegisterType<IAdjustmentReasonDal, AdjustmentReasonDal>();
            _container.RegisterType<IDeviceDal, DeviceDal>();
            _container.RegisterType<IMenuItemDal, MenuItemDal>();
            _container.RegisterType<IComponentDal, ComponentDal>();
            _container.RegisterType<IServingOptionDal, ServingOptionDal>();
            _container.RegisterType<IScannerRepository, ScannerRepository>();
            _container.RegisterType<IAreaLocationRouteOverrideRepository, AreaLocationRouteOverrideRepository>();
            _container.RegisterType<ISiteMenuItemLocationRouteRepository, SiteMenuItemLocationRouteRepository>();
            _container.RegisterType<IComponentSiteLocationRouteRepository, ComponentSiteLocationRouteRepository>();

            _container.RegisterType<IPaymentOptionRepository, PaymentOptionRepository>();
            _container.RegisterType<ISiteDal, SiteDal>();
            _container.RegisterType<ITaxDal, TaxDal>();
            _container.RegisterType<IJobDal, JobDal>();
            _container.RegisterType<IBreakDal, BreakDal>();

            _container.RegisterType<IDataStoreUnitOfWork, SqlDataStoreUnitOfWork>();
            _container.RegisterType<ICashoutRepository, CashoutRepository>();
            _container.RegisterType<IProviderMenuItemRepository, ProviderMenuItemRepository>();
        }

        /// <summary>
        /// Internal, so only this assembly resolves through the static container.
        /// </summary>
        internal static TResolved Resolve<TResolved>()
        {
            return _container.Resolve<TResolved>();
        }
    }
}
