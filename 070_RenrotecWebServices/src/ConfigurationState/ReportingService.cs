/*
 * Builds the report handler service. At construction the configuration and the sales dependencies
 * are wrapped in in-memory data holders. CreateService picks one of three results: an in-memory
 * service, a WCF channel, or a service that combines the WCF channel with an in-memory one. With
 * both local flags false, as written, it returns the plain WCF channel.
 */
using System;
using Renrotec.CacheManagement;
using Renrotec.DAL.Configuration;
using Renrotec.Reporting.Application.Interface;
using Renrotec.SessionManagement;
using Renrotec.TimeClockManagement;
using Renrotec.WebServices.ReportingService;  

namespace Renrotec.WebServices.ConfigurationState
{
    internal class ReportingService
    {
        private readonly InMemoryConfigurationData _config;
        private readonly InMemorySalesData _sales;

        public ReportingService(OrderEntryConfiguration config, ISessionManager sessionManager, ICacheManager cacheManager, ITimeClockFactory timeClockFactory)
        {
            _config = new InMemoryConfigurationData(config);
            _sales = new InMemorySalesData(config, sessionManager, cacheManager, timeClockFactory);
        }
       
        public IReportHandlerService CreateService()
        {
            // Both flags are compile-time constants, so the in-memory branches run only if the
            // code is edited. If both are true, the in-memory-only branch wins because it is
            // checked first.
            const Boolean useScientificService = false; 
            const Boolean useUnitTestService = false;

            if (useUnitTestService)
            {
                return new InMemoryReportingService(_config, _sales);
            } 

            // Each call constructs a new WCF client and opens a new channel from its factory.
            var client = WcfReportingServiceClient.Construct(); 
            var wcfService = client.ChannelFactory.CreateChannel();

            if (useScientificService)
            {
                var memoryService = new InMemoryReportingService(_config, _sales);
                return new ScientificReportingService(wcfService, memoryService); 
            }

            return wcfService; 
        }
    }
}
