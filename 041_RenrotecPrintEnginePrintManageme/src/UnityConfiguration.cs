/*
 * Registers the print-management services in a Unity container once and keeps that container for
 * internal lookup. Later calls return at once, even with a different container, so the first
 * container passed stays in Container.
 */
using Renrotec.PrintEngine.HTMLReport;
using Renrotec.PrintEngine.HTMLReport.Interfaces;
using Unity;
using Unity.Injection;
using CyvoFen.OrderEntry.PrinterManagement;

namespace Renrotec.PrintEngine.PrintManagement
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
         if (_configured)
         {
            return;
         }

         _configured = true;
         _container = container;

         container.RegisterType<IPrintManager, PrintManager>();
         container.RegisterType<IPrintableDocument, PrintableDocument>();
         // Every resolve returns the shared PrintEngineManager.Instance rather than a new object.
         container.RegisterType<IPrintEngineManager>(new InjectionFactory(c => PrintEngineManager.Instance));

         CyvoFen.OrderEntry.PrinterManagement.UnityConfiguration.Configure(container);
      }
   }
}
