/*
 * Registers the order-management services in a Unity container after first letting each dependent
 * module register its own services. It also keeps that container for later lookups through
 * Resolve. Configure runs its body only once, and Resolve depends on it having run.
 */
using Renrotec.DAL;
using Renrotec.PricingEngine;
using Renrotec.TransactionManagement;
using Unity;

namespace Renrotec.OrderManagement {
  public static class UnityConfiguration {
    private static bool _configured;
    private static IUnityContainer _container;

    public static void Configure(IUnityContainer container) {
      // The flag is set before the dependent modules are configured, so any later or re-entrant
      // call returns at once. A container passed in a later call is neither configured nor stored.
      if (_configured) {
        return;
      }

      _configured = true;

      // Make sure we keep track of the container, so we can resolve dynamically.
      _container = container;

      // Configure dependent managers.
      CacheManagement.UnityConfiguration.Configure(container);
      AdminManagement.UnityConfiguration.Configure(container);
      DAL.UnityConfiguration.Configure(container);
      MemberManagement.UnityConfiguration.Configure(container);
      PaymentManagement.UnityConfiguration.Configure(container);
      PrintEngine.PrintManagement.UnityConfiguration.Configure(container);
      TransactionManagement.UnityConfiguration.Configure(container);

      // Register this manager with the container.
      container
        .RegisterType<IComboManager, ComboManager>()
        .RegisterType<IQualifierEngine, QualifierEngine>()
        .RegisterType<ITransactionManager, TransactionManager>()
        .RegisterType<IPricingManager, PricingManager>();
    }

    /// <summary>
    /// Reads the container stored by the first Configure call; before that call _container is null,
    /// and this throws NullReferenceException.
    /// </summary>
    internal static T Resolve<T>() {
      return _container.Resolve<T>();
    }
  }
}
