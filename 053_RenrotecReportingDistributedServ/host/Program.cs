using System;
using System.Threading;
using log4net.Config;

namespace Renrotec.Reporting.DistributedServices.ServiceHost
{
    /// <summary>
    /// Starts the reporting services and keeps them open until the process is stopped.
    /// </summary>
    internal static class Program
    {
        private static void Main()
        {
            XmlConfigurator.Configure();
            var service = new Service();
            service.Start();
            Console.WriteLine("Renrotec.Reporting started.");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
